// Stand-in for the Windows-only DotRas library (RAS dial-up, not on NuGet): only the members
// NorbeRex.CommonLib.Services.RasComunication calls. No dial-up entry exists here: the phone book is empty,
// no connection is active and dialing fails with an exception.

using System;
using System.Net;

namespace DotRas
{
    public sealed class RasDialer : IDisposable
    {
        public NetworkCredential Credentials { get; set; }
        public RasEapOptions EapOptions { get; set; }
        public RasDialOptions Options { get; set; }
        public string EntryName { get; set; }
        public string PhoneBookPath { get; set; }

        /// <summary>
        /// Dials the entry: no dial-up entry exists here, so dialing always fails.
        /// </summary>
        public RasHandle Dial()
        {
            throw new InvalidOperationException(
                string.Format("The dial-up entry '{0}' does not exist in the phone book '{1}' (RAS dial-up is not available).",
                    EntryName, PhoneBookPath));
        }

        public void Dispose()
        {
        }
    }
}
