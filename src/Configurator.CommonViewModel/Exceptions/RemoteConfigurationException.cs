/*
 * Exception with the usual four constructors. Serializable and the protected info/context
 * constructor let serialization rebuild it, restoring only the base Exception state, since no
 * fields are added.
 */
using System;
using System.Runtime.Serialization;

namespace Configurator.Exceptions
{
    [Serializable]
    public class RemoteConfigurationException : Exception
    {
        public RemoteConfigurationException(string message) : base(message)
        {
        }

        public RemoteConfigurationException()
        {
        }

        public RemoteConfigurationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected RemoteConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
