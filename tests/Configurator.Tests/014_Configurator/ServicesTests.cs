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
        public void RemoteConfiguration_ReadRunsServerThenParametersThenConfiguration()
        {
            var service = new RemoteConfigurationService { Type = RemoteConfigurationType.Read };
            var events = new List<string>();
            byte[] received = null;
            service.OnServerNameReceived += (s, e) => events.Add("server " + e.Value);
            service.OnConfigurationReceived += (s, e) => { received = e.Value; events.Add("config " + e.Value2); };

            Assert.Equal("GetConfigurator:1234:10.0.0.5", Encoding.ASCII.GetString(service.GetGetConfiguratorCommand("10.0.0.5", "1234")));
            service.Analyze(Encoding.ASCII.GetBytes("Configurator:SERVER|127.0.0.1"));
            var first = service.GetNextCommand("Configurator:SERVER|127.0.0.1", service.Type, "", "1234");
            Assert.Equal("1234:1234:M", first);
            var m = "Configurator:NEWPACK:M01" + string.Concat(Enumerable.Repeat("0A", 30));
            service.Analyze(Encoding.ASCII.GetBytes(m));
            Assert.Equal(Enumerable.Repeat((byte)10, 30), service.DeviceParameters);
            Assert.Equal("1234:1234:1R", service.GetNextCommand(m, service.Type, "", "1234"));
            var answer = Encoding.ASCII.GetBytes("Configurator:CONFIG|0102FF");
            Assert.True(service.IsConfiguration(answer));
            service.Analyze(answer);

            Assert.Equal(new[] { "server 127.0.0.1", "config " }, events);
            Assert.Equal(new byte[] { 1, 2, 0xFF }, received);
            Assert.Equal(string.Empty, service.GetNextCommand("Configurator:CONFIG|0102FF", service.Type, "", "1234"));
        }

        [Fact]
        public void RemoteConfiguration_WritesCarryDataAndErrorsReachTheUser()
        {
            var service = new RemoteConfigurationService();
            var m = "Configurator:NEWPACK:M01" + string.Concat(Enumerable.Repeat("00", 30));
            // MainWindowViewModel.CheckNeedWriteData sends the configuration after commands with ":1W"/":1w"
            Assert.EndsWith(":1W", service.GetNextCommand(m, RemoteConfigurationType.Write, "10.0.0.5", "1234"));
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

            Assert.Equal(1, accepted);
            Assert.True(errors.SequenceEqual(new[] { RemoteConfigurationError.DeviceArmed, RemoteConfigurationError.WrongDevice, RemoteConfigurationError.DeviceNotPresent }), string.Join(",", errors));
            Assert.Equal(3, closed);
        }

        [Fact]
        public void Journal_RecordsUpToTheErasedFlash()
        {
            var journal = Enumerable.Repeat((byte)0xFF, 3 * JournalViewModel.RecordSize).ToArray();
            var record = new byte[] { 7, 0, 0, 0, 24, 12, 26, 13, 45, 5, 0x30, 0x11, 2, 9, 0, 1 };
            Array.Copy(record, journal, record.Length);

            var vm = new JournalViewModel(journal, DeviceType.Lun19);

            var e = vm.Records.Single();
            Assert.Equal(7u, e.Index);
            Assert.Equal("24.12.2026", e.EventDate);
            Assert.Equal("13:45:05", e.EventTime);
            Assert.Equal("E130", e.CIDCode);
            Assert.Equal(2, e.GroupNo);
            Assert.Equal(9, e.ZoneNo);
        }

        [Fact]
        public void ParamsConnectedDevice_MissedInTheDictionaryReadsAsNoDevice_AndAChangeToACopyStaysInIt()
        {
            // a tab switch reads the parameters of the workspace's device straight after a TryGetValue that may miss
            var pcd = new Dictionary<DeviceType, ParamsConnectedDevice> { { DeviceType.Granat2, new ParamsConnectedDevice { DeviceId = DeviceType.Granat2, Status = true } } };

            Assert.False(pcd.TryGetValue(DeviceType.Lun27C, out var missed));
            Assert.Equal(DeviceType.LunFirst, missed.DeviceId);
            pcd.TryGetValue(DeviceType.Granat2, out var copy);
            copy.Status = false;
            Assert.True(pcd[DeviceType.Granat2].Status);
        }
    }
}
