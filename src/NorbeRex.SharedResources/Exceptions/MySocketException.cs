/*
 * Exception type derived directly from Exception, unlike the other two here, with the usual four
 * constructors.
 */
using System;
using System.Runtime.Serialization;
using NorbeRex.SharedResources.Enums;


namespace NorbeRex.SharedResources.Exceptions
{
	[Serializable]
	public class MySocketException : Exception
	{
		public MySocketException(string message) : base(message)
		{ }

		public MySocketException()
		{ }

		public MySocketException(string message, Exception innerException) : base(message, innerException)
		{ }


		/// <summary>
		/// Rebuilds the exception from serialized data; no extra state is stored.
		/// </summary>
		protected MySocketException(SerializationInfo info, StreamingContext context) : base(info, context)
		{ }
	}
}
