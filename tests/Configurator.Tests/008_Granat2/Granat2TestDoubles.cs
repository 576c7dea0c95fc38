using System.Threading.Tasks;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace Configurator.Tests.Granat2
{
    /// <summary>
    /// In-test IRequestService: answers every remote request with a fixed reply and records the last request.
    /// </summary>
    internal class TestRequestService : IRequestService
    {
        public string Reply = "1234";
        public int LastNum = -1;
        public string LastCommand;

        public Task<string> RequestAsync(int num, string command, DeviceType id = DeviceType.LunFirst)
        {
            LastNum = num;
            LastCommand = command;
            return Task.FromResult(Reply);
        }

        public void Execute(string command, object parameter = null, DeviceType id = DeviceType.LunFirst)
        {
            LastCommand = command;
        }
    }

    /// <summary>
    /// In-test IConnectedDevice, as the program's LocalConnectedDevice(null) is when a file is opened.
    /// </summary>
    internal class TestConnectedDevice : IConnectedDevice
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public int BootVersion { get; set; }
        public DeviceType ID { get; set; }
        public DeviceType RealAppId { get; set; }
        public DeviceType RealBootId { get; set; }
        public bool? Status { get; set; }
        public byte Locked { get; set; }
        public bool WrongDevice { get; set; }
        public bool RemoteDeviceStatus { get; set; }
    }
}
