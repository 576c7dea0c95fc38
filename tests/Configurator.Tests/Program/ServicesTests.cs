/*
 * Checks the command strings the remote configuration service builds and how it turns server
 * replies into events. Also reads a LUN-19 journal whose flash holds one record followed by erased
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Configurator.Model;
using Configurator.Services.RemoteConfiguration;
using Configurator.Services.RemoteConfiguration.Enum;
using Configurator.ViewModel;
using NorbeRex.SharedResources.Enums;
using Xunit;

namespace Configurator.Tests.Program
{
    public class ServicesTests
    {
        [Fact]
        public void RemoteConfiguration_WritesCarryDataAndErrorsReachTheUser()
        {
            var service = new RemoteConfigurationService();
            // A NEWPACK server message with 60 hex zeros after the M01 field, passed as the last
            // reply for both command types.
            var m = "Configurator:NEWPACK:M01" + string.Concat(Enumerable.Repeat("00", 30));
            // MainWindowViewModel.CheckNeedWriteData sends the configuration after commands with ":1W"/":1w"
            Assert.EndsWith(":1W", service.GetNextCommand(m, RemoteConfigurationType.Write, "10.0.0.5", "1234"));
            // WriteKeys joins the address, the port, the lower-case 1w command and its extra
            // argument with colons.
            Assert.Equal("10.0.0.5:1234:1w:2", service.GetNextCommand(m, RemoteConfigurationType.WriteKeys, "10.0.0.5", "1234", "2"));

            var errors = new List<RemoteConfigurationError>();
            int accepted = 0, closed = 0;
            service.OnError += (s, e) => errors.Add(e.Value);
            service.OnWriteAccepted += (s, e) => accepted++;
            service.OnNeedCloseRemoteConfigWindow += (s, e) => closed++;
            service.Analyze(Encoding.ASCII.GetBytes("Configurator:ACCEPTED"));
            service.Analyze(Encoding.ASCII.GetBytes("Configurator:ERROR|DeviceArmed"));
            service.Analyze(Encoding.ASCII.GetBytes("DeviceNotCompatible"));
            service.Analyze(Encoding.ASCII.GetBytes("Configurator:SERVER|"));

            // There is one acceptance, three errors in order and three window closings: a reply
            // without the Configurator prefix maps to WrongDevice and an empty SERVER reply maps
            // to DeviceNotPresent.
            Assert.Equal(1, accepted);
            Assert.True(errors.SequenceEqual(new[] { RemoteConfigurationError.DeviceArmed, RemoteConfigurationError.WrongDevice, RemoteConfigurationError.DeviceNotPresent }), string.Join(",", errors));
            Assert.Equal(3, closed);
        }

        [Fact]
        public void Journal_RecordsUpToTheErasedFlash()
        {
            // Three records' worth of 0xFF, the erased flash value, of which only the start of the
            // first is overwritten.
            var journal = Enumerable.Repeat((byte)0xFF, 3 * JournalViewModel.RecordSize).ToArray();
            var record = new byte[] { 7, 0, 0, 0, 24, 12, 26, 13, 45, 5, 0x30, 0x11, 2, 9, 0, 1 };
            Array.Copy(record, journal, record.Length);

            var vm = new JournalViewModel(journal, DeviceType.Lun19);

            // Reading stops at the erased records, so exactly one entry results.
            var e = vm.Records.Single();
            // The first four bytes form the little-endian index 7, and the next six give the date
            // 24.12.26 and the time 13:45:05 that the assertions read.
            Assert.Equal(7u, e.Index);
            Assert.Equal("24.12.2026", e.EventDate);
            Assert.Equal("13:45:05", e.EventTime);
            Assert.Equal("E130", e.CIDCode);
            Assert.Equal(2, e.GroupNo);
            Assert.Equal(9, e.ZoneNo);
        }
    }
}
