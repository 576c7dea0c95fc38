/*
 * Contract for sending commands to a device, either asynchronously with a string reply or without
 * one.
 */
using NorbeRex.SharedResources.Enums;
using System.Threading.Tasks;

namespace NorbeRex.SharedResources.Interfaces
{
    public interface IRequestService
    {
		/// <summary>
		/// Omitting id targets DeviceType.LunFirst.
		/// </summary>
		Task<string> RequestAsync(int num, string command, DeviceType id = DeviceType.LunFirst);
		void Execute(string command, object parameter = null, DeviceType id = DeviceType.LunFirst);
    }
}
