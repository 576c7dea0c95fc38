using System.Collections.Generic;
using DotRas;
using NorbeRex.CommonLib.Services;
using Xunit;

namespace Configurator.Tests.RemoteConfiguration
{
    /// <summary>
    /// Dial-up (RAS) through RasComunication, as UDPServer uses it, on the DotRas stand-in: no dial-up entry exists.
    /// </summary>
    public class DialUpTests
    {
        [Fact]
        public void DialUp_FindsNoEntryAndAFailedDialDoesNotReachTheCaller()
        {
            var ras = new RasComunication();

            Assert.Empty(ras.GetListRasEntry());
            ras.RasReconnect();
            // an entry the phone book does not hold: hanging up finds no connection, dialing fails inside
            var missing = new List<RasEntry> { new RasEntry("Orlan 1") };
            ras.RasDisconnect(missing);
            ras.RasConnect(missing);
        }
    }
}
