namespace RS232Device
{
	using System;
	using NorbeRex.SharedResources.Enums;
	using NorbeRex.SharedResources.Interfaces;

	/// <summary>
	/// the device rs232 base.
	/// </summary>
	public abstract class LunRs232DeviceBase
	{
		/// <summary>
		/// The sync object.
		/// </summary>
		public static object _syncObject = new object();

		/// <summary>
		/// The dev id.
		/// </summary>
		protected DeviceType devID;

		/// <summary>
		/// The _process rs read.
		/// </summary>
		protected ProcessRsRead _processRsRead;

		/// <summary>
		/// The _process rs write.
		/// </summary>
		protected ProcessRsWrite _processRsWrite;

		#region Delegates

		/// <summary>
		/// The process rs read.
		/// </summary>
		/// <param name="lParam">
		/// The parameter.
		/// </param>
		/// <param name="addr">
		/// The address.
		/// </param>
		/// <returns>
		/// byte array
		/// </returns>
		public delegate byte[] ProcessRsRead(int lParam, uint addr);

		/// <summary>
		/// The process rs write.
		/// </summary>
		/// <param name="param">
		/// The parameter.
		/// </param>
		/// <param name="addr">
		/// The address.
		/// </param>
		/// <param name="data">
		/// The data.
		/// </param>
		/// <returns>
		/// byte value
		/// </returns>
		public delegate byte ProcessRsWrite(int param, uint addr, byte[] data);
		#endregion

		#region Properties

		/// <summary>
		/// Gets the process read.
		/// </summary>
		public ProcessRsRead ProcessRead
		{
			get
			{
				return _processRsRead;
			}
		}

		/// <summary>
		/// Gets the process write.
		/// </summary>
		public ProcessRsWrite ProcessWrite
		{
			get
			{
				return _processRsWrite;
			}
		}

		/// <summary>
		/// Gets the deviceInformation.
		/// </summary>
		/// <returns>the deviceInformation</returns>
		public abstract IDeviceInfo GetDeviceInfo();

		#endregion

		#region Public Methods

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
		/// ul value
		/// </returns>
		public abstract uint GetPasswordInfo(char[] password, DeviceType id);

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
		/// Байтовый массив.
		/// </returns>
		public abstract byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType id, TypeConfigEnum typeConfig);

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
		public abstract void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize, DeviceType id, TypeConfigEnum typeConfig);

		/// <summary>
		/// The read key.
		/// </summary>
		/// <returns>
		/// u int value.
		/// </returns>
		public abstract uint ReadKey();

		/// <summary>
		/// Отправка команды сброса устройству.
		/// </summary>
		/// <param name="id">
		/// The id.
		/// </param>
		public abstract void SendResetCommand(DeviceType id);

		/// <summary>
		/// The initialize.
		/// </summary>
		/// <param name="read">
		/// The read.
		/// </param>
		/// <param name="write">
		/// The write.
		/// </param>
		/// <param name="dev">
		/// The dev.
		/// </param>
		public void Initialize(ProcessRsRead read, ProcessRsWrite write, DeviceType dev)
		{
			_processRsRead = read;
			_processRsWrite = write;
			devID = dev;
		}

		/// <summary>
		/// The get imei.
		/// </summary>
		/// <returns>
		/// string value
		/// </returns>
		public abstract string GetIMEI();

		#endregion
	}
}
