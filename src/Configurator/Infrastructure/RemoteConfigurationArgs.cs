/*
 * Event arguments that carry either a raw byte buffer or a string, depending on which constructor
 * built them.
 */
using System;

namespace Configurator.Infrastructure
{
    public class RemoteConfigurationArgs : EventArgs
    {
        public RemoteConfigurationArgs(byte[] buffer)
        {
            Buffer = buffer;
        }

        public byte[] Buffer { get; private set; }

        /// <summary>
        /// Leaves Buffer null, just as the byte constructor leaves Str null.
        /// </summary>
        public RemoteConfigurationArgs(string str)
        {
            Str = str;
        }
        public string Str { get; private set; }
    }
}
