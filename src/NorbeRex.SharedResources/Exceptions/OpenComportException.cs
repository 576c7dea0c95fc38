/*
 * ApplicationException subclass with message, inner-exception, parameterless and serialization
 * constructors; it carries no data beyond the base class.
 */
using System;
using System.Runtime.Serialization;
using NorbeRex.SharedResources.Enums;


namespace NorbeRex.SharedResources.Exceptions
{
	[Serializable]
	public class OpenComportException: ApplicationException
	{
		public OpenComportException(string message) : base(message)
		{}

		public OpenComportException()
		{}

		public OpenComportException(string message, Exception innerException) : base(message, innerException)
		{}


		/// <summary>
		/// Needed for deserialization together with the Serializable attribute.
		/// </summary>
		protected OpenComportException(SerializationInfo info, StreamingContext context) : base(info, context)
		{ }
	}
}
