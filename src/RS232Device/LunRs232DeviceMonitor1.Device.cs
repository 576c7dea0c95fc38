namespace RS232Device
{
	using System;
	using NorbeRex.SharedResources;
	using NorbeRex.SharedResources.Enums;
	using NorbeRex.SharedResources.Exceptions;
	using NorbeRex.SharedResources.Interfaces;
	using NorbeRex.SharedResources.Model;

	/// <summary>
	/// The rs232 device monitor.
	/// </summary>
	public partial class RS232DeviceMonitor : IMonitor
	{
		#region Методы: Чтение/Запись устройств

		/// <summary>
		/// Метод чтения с устройства подключенного по USB.
		/// </summary>
		/// <param name="addrFrom">
		/// Адрес начала чтения.
		/// </param>
		/// <param name="configurationLength">
		/// Длинна конфигурационного файла.
		/// </param>
		/// <param name="progress">
		/// Действие прогресса операции.
		/// </param>
		/// <param name="id">
		/// The id.
		/// </param>
		/// <param name="typeConfig">
		/// The type config.
		/// </param>
		/// <returns>
		/// The read rs.
		/// </returns>
		public byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType id, TypeConfigEnum typeConfig)
		{
			lock (SyncObject)
			{
				LunRs232DeviceBase dev = this.GetConcreteDevice();

				if (this.CheckIsDeviceCorrect(id) && dev != null)
				{
					return dev.Read(addrFrom, configurationLength, progress, id, typeConfig);
				}

				System.Diagnostics.Debug.Print("CheckIsDeviceCorrect(ID) = fale || gcd == null");
				return null;
			}
		}

		/// <summary>
		/// Метод записи в устройство подключенного по USB.
		/// </summary>
		/// <param name="addrFrom">
		/// Адрес начала записи.
		/// </param>
		/// <param name="configuration">
		/// Массив байт.
		/// </param>
		/// <param name="progress">
		/// Действие прогресса операции.
		/// </param>
		/// <param name="flashPageSize">
		/// Размер страницы flash памяти.
		/// </param>
		/// <param name="id">
		/// The id.
		/// </param>
		/// <param name="typeConfig">
		/// The type config.
		/// </param>
		public void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize, DeviceType id, TypeConfigEnum typeConfig)
		{
			lock (SyncObject)
			{
				var dev = GetConcreteDevice();

				if (dev == null)
				{
					return;
				}

				if (!CheckIsDeviceCorrect(id))
				{
					return;
				}

				dev.Write(addrFrom, configuration, progress, flashPageSize, id, typeConfig);
			}
		}

		/// <summary>
		/// The get password info.
		/// </summary>
		/// <param name="password">
		/// The password.
		/// </param>
		/// <param name="id">
		/// The id.
		/// </param>
		/// <returns>
		/// The get password info.
		/// </returns>
		public uint GetPasswordInfo(char[] password, DeviceType id)
		{
			lock (SyncObject)
			{
				LunRs232DeviceBase dev = this.GetConcreteDevice();

				if (dev != null)
				{
					return dev.GetPasswordInfo(password, id);
				}

				System.Diagnostics.Debug.Print("GetConcreteDevice() return null");
				return 0x0;
			}
		}

		/// <summary>
		/// The get device info.
		/// </summary>
		/// <returns>
		/// The NorbeRex.SharedResources.Interfaces.IDeviceInfo.
		/// </returns>
		public IDeviceInfo GetDeviceInfo()
		{
			var dev = this.GetConcreteDevice();

			if (dev != null)
			{
				return dev.GetDeviceInfo();
			}

			System.Diagnostics.Debug.Print("GetConcreteDevice() return null");
			var di = new DeviceInfo
			{
				AppConfigurator = 0, 
				AppDeviceId = 0, 
				AppVersion = "0", 
				BootParameters = new DeviceHeader
				{
					BootId = 0, 
					BootVersion = 0, 
					ParAppBoot = 0, 
					DeviceId = 0
				}
			};
			return di;
		}

		/// <summary>
		/// The read key.
		/// </summary>
		/// <returns>
		/// The read key.
		/// </returns>
		public uint ReadKey()
		{
			lock (SyncObject)
			{
				return this.GetConcreteDevice().ReadKey();
			}
		}

		/// <summary>
		/// The send reset command.
		/// </summary>
		/// <param name="id">
		/// The id.
		/// </param>
		public void SendResetCommand(DeviceType id)
		{
			lock (SyncObject)
			{
				this.GetConcreteDevice().SendResetCommand(id);
			}
		}

		/// <summary>
		/// The read zone.
		/// </summary>
		/// <returns>
		/// The NorbeRex.SharedResources.Model.InfoData.
		/// </returns>
		public InfoData ReadZone()
		{
			return new InfoData
			{
				Data = 0x00, 
				Name = 0x00
			};
		}

		/// <summary>
		/// The get zone.
		/// </summary>
		public void GetZone()
		{
		}

		/// <summary>
		/// The read imei.
		/// </summary>
		/// <returns>
		/// The read imei.
		/// </returns>
		public string ReadIMEI()
		{
			var dc = this.GetConcreteDevice();
			return dc.GetIMEI();
		}
		#endregion
	}
}
