/*
 * Defines an exception type for a rejected password, with the standard constructor set, including
 * the serialization constructor so instances can be rebuilt from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace Configurator.Exceptions
{
    [Serializable]
    public class IncorrectPasswordException : Exception
    {
        public IncorrectPasswordException(string message) : base(message)
        {
        }

        public IncorrectPasswordException()
        {
        }

        public IncorrectPasswordException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Runs during deserialization to restore the base exception's state.
        /// </summary>
        protected IncorrectPasswordException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
