namespace RS232Device
{
	using System;
	using NorbeRex.SharedResources.Enums;
	using NorbeRex.SharedResources.Interfaces;

	/// <summary>
	/// The rs232 device monitor: members of IMonitor without the configuration type.
	/// </summary>
	public partial class RS232DeviceMonitor : IMonitor
	{
		/// <summary>
		/// Чтение основной конфигурации с устройства подключенного по Serial Port.
		/// </summary>
		public byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType id)
		{
			return this.Read(addrFrom, configurationLength, progress, id, TypeConfigEnum.Configuration);
		}

		/// <summary>
		/// Запись основной конфигурации в устройство подключенное по Serial Port.
		/// </summary>
		public void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize, DeviceType id)
		{
			this.Write(addrFrom, configuration, progress, flashPageSize, id, TypeConfigEnum.Configuration);
		}

		/// <summary>
		/// Чтение IMEI, если подключено устройство указанного типа.
		/// </summary>
		/// <returns>
		/// IMEI или пустая строка.
		/// </returns>
		public string ReadIMEI(DeviceType id)
		{
			lock (SyncObject)
			{
				LunRs232DeviceBase dev = this.GetConcreteDevice();

				if (dev != null && this.CheckIsDeviceCorrect(id))
				{
					return dev.GetIMEI();
				}

				System.Diagnostics.Debug.Print("ReadIMEI: CheckIsDeviceCorrect(ID) = false || gcd == null");
				return string.Empty;
			}
		}

		/// <summary>
		/// Запись адреса AM-11: у приборов RS-232 такой команды нет (адрес AM-11 пишется через Configurator.AM11.TanLib).
		/// </summary>
		public uint WriteAddrAm11(int addr)
		{
			throw new NotSupportedException();
		}
	}
}
