namespace NorbeRex.SharedResources.Interfaces
{
    public interface IConnectedDevice : IDevice
    {
        bool? Status { get; set; }
        byte Locked { get; set; }
        /// <summary>
        /// Отображает, что подключенное устройство не соответствует типу конфигурйтора
        /// </summary>
        bool WrongDevice { get; set; }
		/// <summary>
		/// true - type: UDP Device name: 0x0004 Extented device
		/// </summary>
		bool RemoteDeviceStatus { get; set; }
    }
}
