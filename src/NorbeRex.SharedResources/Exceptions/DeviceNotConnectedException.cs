/*
 * Exception type derived from ApplicationException, with the standard message, inner-exception and
 * serialization constructors.
 */
using System;
using System.Runtime.Serialization;
using NorbeRex.SharedResources.Enums;


namespace NorbeRex.SharedResources.Exceptions
{
    [Serializable]
    public class DeviceNotConnectedException : ApplicationException
    {
        public DeviceNotConnectedException(string message) : base(message)
        {}

        public DeviceNotConnectedException()
        {}

        public DeviceNotConnectedException(string message, Exception innerException) : base(message, innerException)
        {}


        /// <summary>
        /// Used when a serialized instance is rebuilt; it adds no fields of its own.
        /// </summary>
        protected DeviceNotConnectedException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
