using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Configurator.Infrastructure;
using Configurator.Properties;
using NorbeRex.SharedResources.Enums;
using Stubs.ControlCentre;
using Stubs.RabbitCloud;
using Xunit;

namespace Configurator.Tests.Rabbit
{
    /// <summary>
    /// Remote configuration through the RabbitMQ cloud as MainWindowViewModel runs it (DoRemoteRabbitRead/Write):
    /// the panel's CPID comes from the control-centre stand-in the settings point at, RemoteRabbitConfig takes the
    /// token from it, and its Worker connects to the real broker (.ci/run starts it on 127.0.0.1) at
    /// CloudServerAddressName, where the panel stand-in answers.
    /// </summary>
    public sealed class RabbitConfigReadTests : IDisposable
    {
        private const string PanelId = "1234";
        private const string CpId = "00A1B2";
        private const int Timeout = 30000;
        private readonly int _port = Settings.Default.ControlCenterPort;
        private readonly ControlCentreServer _centre = new ControlCentreServer(new RemotePanel(PanelId, CpId, (byte)DeviceType.Lun11M5, 3, new byte[0]));
        private readonly CloudPanel _panel;
        private readonly List<string> _errors = new List<string>();

        public RabbitConfigReadTests()
        {
            Settings.Default.ControlCenterPort = _centre.Start();
            var token = _centre.CloudToken.Split(';');
            _panel = new CloudPanel("127.0.0.1", token[1], token[2], token[0], "lun_" + CpId) { AppId = "149", AppVer = "3", ConfComp = "6" };
        }

        public void Dispose()
        {
            Settings.Default.ControlCenterPort = _port;
            _centre.Dispose();
            _panel.Dispose();
        }

        private static byte[] Pattern(int length)
        {
            return Enumerable.Range(0, length).Select(i => (byte)(i * 7 + 3)).ToArray();
        }

        /// <summary>As DoRemoteRabbitRead/Write ask it: the panel's IP or CPID from the control centre, empty when unknown.</summary>
        private static string DeviceIPorCpId(string panelId)
        {
            var socket = new RemoteConfigurationSocket();
            socket.Connect(Settings.Default.RemoteConfigurationComputer, Settings.Default.ControlCenterPort);
            socket.Send("GetDeviceIPorCpId:" + panelId);
            var cpid = Encoding.ASCII.GetString(socket.Receive()).Replace("Configurator:DeviceIPorCpId|", "");
            socket.Close();
            return cpid;
        }

        /// <summary>Set up as DoRemoteRabbitRead/Write do: "lun_" + CPID, the broker host from the settings.</summary>
        private RemoteRabbitConfig Remote()
        {
            var remote = new RemoteRabbitConfig { DevId = DeviceType.Lun11M5 };
            remote.Config.DeviceId = "lun_" + DeviceIPorCpId(PanelId);
            Assert.False(Settings.Default.CheckCloudServer);
            Assert.Equal("127.0.0.1", Settings.Default.CloudServerAddressName);
            remote.Config.Host = Settings.Default.CloudServerAddressName;
            remote.EventWorkerException += (s, e) => _errors.Add(e.Value);
            remote.EventIncorrectDeviceType += (s, e) => _errors.Add(e.Value);
            return remote;
        }

        private byte[] Read(int size)
        {
            var read = new byte[size];
            var remote = Remote();
            remote.ReadCnfgSize = size;
            // each block: 0x01 (configuration), address (4), size (4), data
            remote.EndReceiveRead += (s, e) => Array.Copy(e.Buffer, 9, read, BitConverter.ToInt32(e.Buffer, 1), BitConverter.ToInt32(e.Buffer, 5));
            Assert.True(remote.RunRead().Wait(Timeout));
            return read;
        }

        [Fact]
        public void CloudRead_AssemblesThePanelConfigurationFromItsBlocks()
        {
            _panel.Config = Pattern(2600);

            var read = Read(2600);

            Assert.Empty(_errors);
            Assert.Equal(_panel.Config, read);
            // an unknown panel: empty after "|", which DoRemoteRabbitRead reports as DeviceNotFound
            Assert.Equal(string.Empty, DeviceIPorCpId("999"));
        }

        [Fact]
        public void CloudWrite_StoresTheConfigurationInThePanelAndReportsTheEnd()
        {
            var configuration = Pattern(1300);
            var progress = new List<double>();
            var remote = Remote();
            remote.EndReceiveWrite += (s, e) => progress.Add(BitConverter.ToDouble(e.Buffer, 0));

            Assert.True(remote.RunWrite(configuration).Wait(Timeout));

            Assert.Empty(_errors);
            Assert.Equal(configuration, _panel.Config.Take(1300));
            Assert.Equal(200d, progress.Last());
        }

        [Fact]
        public void CloudRead_ReportsAnArmedPanelAndABrokerRefusingTheToken()
        {
            _panel.Armed = true;
            Read(1024);
            // OnWorkerException shows this as ReadErrorDeviceArmed
            Assert.Equal(new[] { "DeviceError: device is armed" }, _errors);

            _errors.Clear();
            _centre.CloudToken = "c42;configurator;wrong";
            Read(1024);
            Assert.StartsWith("WorkerError: Broker unreachable", Assert.Single(_errors));
        }
    }
}
