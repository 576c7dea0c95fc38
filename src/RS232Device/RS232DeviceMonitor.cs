/*
 * Polls a serial port on a timer to find a device that echoes the 0x2C probe, then asks it for a
 * type byte and keeps that byte as `_id`. `GetConcreteDevice` maps `_id` to one of four lazily
 * built device objects and hands each the `ReadData` and `WtiteData` delegates, so device-level
 * reads and writes come back through this class onto the port. `ReadData` and `WtiteData` stop the
 * poll timer for their exchange and, on their normal return paths, restart it with the stored
 * interval. `OnTimer` and both delegates hold the same static lock, which is shared by every
 * instance. `OpenPort` starts the polling and `ClosePort` stops it and clears the connection
 * state.
 */
namespace RS232Device
{
	using System;
	using System.Diagnostics;
	using System.IO.Ports;
	using Configurator.RS232Device;
	using Configurator.RS232Device.Union;
	using Languages;
	using NorbeRex.CommonLib.Utils;
	using NorbeRex.SharedResources;
	using NorbeRex.SharedResources.Enums;
	using NorbeRex.SharedResources.Exceptions;
	using NorbeRex.SharedResources.Interfaces;
	using Timer = System.Timers.Timer;

	/// <summary>
	/// Класс монитора устройств подключенных по Serial Port.
	/// </summary>
	public partial class RS232DeviceMonitor : IMonitor
	{
		#region Fields

		/// <summary>
		/// Событие обнаружения устройства подключенного по Serail Port.
		/// </summary>
		public EventHandler<GenericEventArgs<bool>> EventDeviceConnect;

		/// <summary>
		/// </summary>
		public readonly SerialPort Comport;

		/// <summary>
		/// The sync object.
		/// </summary>
		private static readonly object SyncObject = new object();

		/// <summary>
		/// The time value.
		/// </summary>
		private readonly int _timeValue;

		/// <summary>
		/// The out buf.
		/// </summary>
		private byte[] outBuf = new byte[16];

		/// <summary>
		/// </summary>
		private Timer timeOut2C;

		/// <summary>
		/// The _id.
		/// </summary>
		private DeviceType _id;

		/// <summary>
		/// The _new answer 2C.
		/// </summary>
		private bool _isNewAnswer2C;

		/// <summary>
		/// The _old answer 2C.
		/// </summary>
		private bool _isOldAnswer2C;

		/// <summary>
		/// Объекты классов
		/// </summary>
		private LunRs232DeviceBase _lfuWriteDevice, _lun23Device, _lun25Device, _lun9cM2Device;

		#endregion

		/// <summary>
		/// Конструктор.
		/// </summary>
		public RS232DeviceMonitor(int timer)
		{
			// `_id` starts as `DEF_DEVICE`, which none of `GetConcreteDevice`'s checks match, so
			// it returns null until `OnTimer` has read a type byte from the device.
			this._id = DeviceType.DEF_DEVICE;
			// Byte 0 is the 0x2C probe sent on every tick and on the 32-address check in
			// `WtiteData`. Bytes 10 to 12 are the three-byte type request that `OnTimer` sends
			// after the first good echo.
			this.outBuf[0] = 0x2c;
			this.outBuf[10] = 0x01;
			this.outBuf[11] = 0x12; 
			this.outBuf[12] = 0x00;
			this.outBuf[14] = 0x06;
			this.Comport = new SerialPort();
			this.BBaudRate = 9600;
			this.BParity = Parity.None;
			this.BBitSize = 8;
			this.BStopbits = StopBits.One;
            // The poll interval has a floor of 50 ms: a requested 20 becomes 50, while 200 stays
            // 200. `ReadData` and `WtiteData` reset the timer to this same value when they restart
            // it.
            this._timeValue = timer < 50 ? 50 : timer;
            this.timeOut2C = new Timer(this._timeValue);
            this.timeOut2C.Elapsed += this.OnTimer;
            // With `AutoReset` on, `Elapsed` fires again every interval. It runs on a thread-pool
            // thread, which is why `OnTimer` takes the lock before it touches the port.
            this.timeOut2C.AutoReset = true;
			// Both flags false means no device seen yet. `IsDeviceConnected` reports
			// `_isOldAnswer2C`, and `OnTimer` sends the break sequence while it is false.
			this._isNewAnswer2C = false;
			this._isOldAnswer2C = false;
		}

		/// <summary>
		/// Событие определяющие является устройство, подключенное по Serail Port, правильным или нет.
		/// </summary>
		public event EventHandler EventCorrectDevice;

		/// <summary>
		/// Событие определяющие совметимо ли устройство, подключенное по Serail Port.
		/// </summary>
		public event EventHandler EventWrongDevice;

		/// <summary>
		/// событие определяющие совместимо ли устройство, подключенное по Serail Port.
		/// </summary>
		public event EventHandler EventWrongCapatibility;

		#region Properties

		/// <summary>
		/// Имя COM порта.
		/// </summary>
		public string PortName { get; set; }

		/// <summary>
		/// The b stopbits.
		/// </summary>
		public StopBits BStopbits { get; set; }

		/// <summary>
		/// The b bit size.
		/// </summary>
		public int BBitSize { get; set; }

		/// <summary>
		/// The b parity.
		/// </summary>
		public Parity BParity { get; set; }

		/// <summary>
		/// The b baud rate.
		/// </summary>
		public int BBaudRate { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Creates each device object once, on first need, and calls `Initialize` with the two port
		/// delegates and the `_id` value current at that moment. `Initialize` is not called again
		/// if `_id` later changes. Returns null for any id outside the four groups, such as
		/// `DEF_DEVICE`.
		/// </summary>
		private LunRs232DeviceBase GetConcreteDevice()
		{
            // These ids all share the single `LfuWriteDevice` instance.
            bool b9c = this._id == DeviceType.BVB || this._id == DeviceType.BVB_M2 ||
                    this._id == DeviceType.BVB_NGLONASS_GPS || this._id == DeviceType.BVB_NGLONASS_GPS_M2 ||
                    this._id == DeviceType.Lind25 || this._id == DeviceType.Lind25CleanBoot || this._id == DeviceType.Lind27 || this._id == DeviceType.Lind27CleanBoot ||
                    this._id == DeviceType.Lind29 || this._id == DeviceType.Lind29CleanBoot || this._id == DeviceType.Lind9M3 || this._id == DeviceType.Lind9M3CleanBoot ||
                    this._id == DeviceType.Lind120 || this._id == DeviceType.Lind120CleanBoot || this._id == DeviceType.Lun11E || this._id == DeviceType.Lun11ECleanBoot ||
                    this._id == DeviceType.LanCom || this._id == DeviceType.LanComCleanBoot || 
                    this._id == DeviceType.LanCom14 || this._id == DeviceType.LanCom14CleanBoot || 
                    this._id == DeviceType.Tk17 || this._id == DeviceType.Tk17CleanBoot || 
                    this._id == DeviceType.Lun11H || this._id == DeviceType.Lun11HCleanBoot;

            if (b9c == true)
            {
				if (this._lfuWriteDevice == null)
				{
					this._lfuWriteDevice = new LfuWriteDevice();
					this._lfuWriteDevice.Initialize(this.ReadData, this.WtiteData, this._id);
				}
			}

			// Прибор LUN-9C
			if (this._id == DeviceType.Lun9cM2 || this._id == DeviceType.Lun9cM2CleanBoot)
			{
				if (this._lun9cM2Device == null)
				{
					this._lun9cM2Device = new Lun9cM2RsDevice();
					this._lun9cM2Device.Initialize(this.ReadData, this.WtiteData, this._id);
				}
			}

			if (this._id == DeviceType.Lun23 || this._id == DeviceType.Lun23CleanBoot)
			{
				if (this._lun23Device == null)
				{
					this._lun23Device = new Lun23RsDevice();
					// Инициализация прокси делегатов
					this._lun23Device.Initialize(this.ReadData, this.WtiteData, this._id);
				}
			}

			if (this._id == DeviceType.Lun25 || this._id == DeviceType.Lun25CleanBoot)
			{
				if (this._lun25Device == null)
				{
					this._lun25Device = new Lun25RsDevice();
					// Инициализация прокси делегатов
					this._lun25Device.Initialize(this.ReadData, this.WtiteData, this._id);
				}
			}

			// Не верный тип девайса
			LunRs232DeviceBase retDev = null;

			// Picks the object to return. Each later matching check overwrites `retDev`, and the
			// shared-writer group is checked last.
			if (this._id == DeviceType.Lun9cM2 || this._id == DeviceType.Lun9cM2CleanBoot)
			{
				retDev = this._lun9cM2Device;
			}

			if (this._id == DeviceType.Lun23 || this._id == DeviceType.Lun23CleanBoot)
			{
				retDev = this._lun23Device;
			}

			if (this._id == DeviceType.Lun25 || this._id == DeviceType.Lun25CleanBoot)
			{
				retDev = this._lun25Device;
			}

			if (b9c == true)
			{
				retDev = this._lfuWriteDevice;
			}

			return retDev;
		}

		/// <summary>
		/// Методы установки параметров Serial Port.
		/// </summary>
		/// <param name="portName">
		/// Имя порта.
		/// </param>
		/// <param name="baudRate">
		/// Скорость передачи.
		/// </param>
		/// <param name="parity">
		/// проверка четности.
		/// </param>
		/// <param name="bitSize">
		/// Размер бита.
		/// </param>
		/// <param name="stopBits">
		/// Стоповые биты.
		/// </param>
		private void SetParamComPort(string portName, int baudRate, Parity parity, int bitSize, StopBits stopBits)
		{
			// Copies the settings onto the `SerialPort`. `SerialPort` throws on a `PortName`
			// change while the port is open, so `OpenPort` closes the port before calling this.
			// Any exception is caught there and returned as 0.
			this.Comport.BaudRate = baudRate;
			this.Comport.Parity = parity;
			this.Comport.StopBits = stopBits;
			this.Comport.DataBits = bitSize;
			this.Comport.PortName = portName;
			this.PortName = portName;
		}

		/// <summary>
		/// Закрытие порта
		/// </summary>
		public void ClosePort()
		{
			// Does nothing if the port is not open, so in that case the timer and the flags keep
			// their state.
			if (!this.Comport.IsOpen)
			{
				return;
			}

			// Stops the timer before closing so no new tick starts polling a closed port.
			this.timeOut2C.Stop();
			this.Comport.Close();
			// Clearing both flags makes the next `OpenPort` begin again with the break-and-probe
			// connect sequence and report a fresh connect event.
			this._isNewAnswer2C = false;
			this._isOldAnswer2C = false;
		}

		/// <summary>
		/// методы открытия и закрытия порта Serial Port.
		/// </summary>
		/// <param name="portName">
		/// Имя порта.
		/// </param>
		/// <returns>
		/// The open port.
		/// </returns>
		public int OpenPort(string portName)
		{
			// Returns 1 after a successful open and 0 on any exception. If a step throws, the
			// timer is not started.
			try
			{
				System.Diagnostics.Debug.Print("<<<%%%%%%%%%%%%%%%%%%%>>>Comport.IsOpen:[{0}]", this.Comport.IsOpen);
				System.Diagnostics.Debug.Print("<<<%%%%%%%%%%%%%%%%%%%>>>OpenPort.portName:[{0}]", portName);

				// Closes a port that is already open and waits 200 ms before the settings are
				// applied and the port is reopened.
				if (this.Comport.IsOpen)
				{
					this.Comport.Close();
					System.Threading.Thread.Sleep(200);
				}

				System.Diagnostics.Debug.Print("<<<%%%%%%%%%%%%%%%%%%%>>>Comport.IsOpen:[{0}]", this.Comport.IsOpen);
				if (this.Comport.IsOpen)
				{
					if (string.IsNullOrEmpty(portName))
					{
						return 0;
					}
				}

				// Uses the stored `B*` settings, which default to 9600 baud, 8 data bits, no
				// parity and one stop bit.
				this.SetParamComPort(portName, this.BBaudRate, this.BParity, this.BBitSize, this.BStopbits);

				this.Comport.Open();
				// Drains bytes already waiting on the line so the first probe reply is not mixed
				// with them. These bytes are only logged.
				int cnt = this.Comport.BytesToRead;
				var buf = new byte[cnt];
				this.Comport.Read(buf, 0, cnt);

				for (int i = 0; i < cnt; i++)
				{
					Debug.Print("OpenPort: {0}[{1:X2}]", i, buf[i]);
				}

				// Polling starts only after a successful open.
				this.timeOut2C.Start();
				return 1;
			}
			catch (Exception er)
			{
				Debug.Print("OpenPort exception {0}", er.Message);
				return 0;
			}
		}

		/// <summary>
		/// Обнаружено ли какое либо устройство подключенное по Serail Port.
		/// </summary>
		public bool IsDeviceConnected
		{
			get
			{
				return this._isOldAnswer2C;
			}
		}

		/// <summary>
		/// Событие таймера.
		/// </summary>
		/// <param name="sender">
		/// Отправитель.
		/// </param>
		/// <param name="e">
		/// Аргументы.
		/// </param>
		private void OnTimer(object sender, System.Timers.ElapsedEventArgs e)
		{
			// The shared lock keeps a poll from interleaving its bytes with a command exchange in
			// `ReadData` or `WtiteData`.
			lock (SyncObject)
			{
				// Если раньше не было ответа
				// Это режим установки соединения
				if (this._isOldAnswer2C == false)
				{
					// While no device is known, each tick holds a break on the line for 200 ms,
					// releases it, waits 10 ms and discards any input before probing.
					this.Comport.BreakState = true; // 1
					System.Threading.Thread.Sleep(200);
					this.Comport.BreakState = false; // 0
					System.Threading.Thread.Sleep(10);
					var t = new byte[this.Comport.BytesToRead];
					this.Comport.Read(t, 0, this.Comport.BytesToRead);
				}

				// Sends the single 0x2C probe, waits 50 ms, then reads whatever has arrived.
				this.Comport.Write(this.outBuf, 0, 1);
				System.Threading.Thread.Sleep(50);
				var readCount = 0;
				var bufCount = this.Comport.BytesToRead;
				var bufAns = new byte[bufCount];
				this.Comport.Read(bufAns, 0, bufCount);
				if (bufCount >= 0)
				{
					// The echo counts only if at least two bytes came back and the first two are
					// both 0x2C. For example, 2C 2C gives `readCount` 2 and marks the device
					// present. A lone 2C, or 2C 05, marks it absent.
					if (bufCount > 1)
					{
						if ((bufAns[0] == bufAns[1]) && (bufAns[0] == 0x2c))
						{
							readCount = 2;
							this._isNewAnswer2C = true;
						}
						else
						{
							readCount = 1;
							this._isNewAnswer2C = false;
						}
					}
					else
					{
						this._isNewAnswer2C = false;
					}
				}

				// On this path `_isNewAnswer2C` is false, so the only change possible is true to
				// false, raised once when the device stops answering. Repeated misses raise
				// nothing further.
				if (readCount < 2)
				{
					if (this._isOldAnswer2C != this._isNewAnswer2C)
					{
						this._isOldAnswer2C = this._isNewAnswer2C;

						if (this.EventDeviceConnect != null)
                        {
							this.EventDeviceConnect(this, new GenericEventArgs<bool>(this._isOldAnswer2C));
						}
					}
				}
				else
				{
					// On a change from absent to present, sends the bytes 0x01, 0x12 and 0x00 with
					// 2 ms gaps and waits 15 ms for the reply. If no bytes arrive, `_id` keeps its
					// earlier value, but the connect event is still raised.
					if (this._isOldAnswer2C != this._isNewAnswer2C)
					{
						// Отправить запрос типа
						this._isOldAnswer2C = this._isNewAnswer2C;
                        
						this.Comport.Write(this.outBuf, 10, 1);
						System.Threading.Thread.Sleep(2);
						this.Comport.Write(this.outBuf, 11, 1);
						System.Threading.Thread.Sleep(2);
						this.Comport.Write(this.outBuf, 12, 1);
						System.Threading.Thread.Sleep(15);

						bufCount = this.Comport.BytesToRead;
						var buf = new byte[bufCount];
						this.Comport.Read(buf, 0, bufCount);
						if (bufCount > 0)
						{
							// The last byte received is cast directly to `DeviceType`, and this is
							// what `GetConcreteDevice` later switches on.
							this._id = (DeviceType)buf[bufCount - 1];
						}

						if (this.EventDeviceConnect != null)
						{
							this.EventDeviceConnect(this, new GenericEventArgs<bool>(this._isOldAnswer2C));
						}
					}
				}
			}
		}

		/// <summary>
		/// `param` selects a command. Each case sends its command bytes one at a time, polls
		/// `BytesToRead` a fixed number of times, and returns null if the counter runs out.
		/// Otherwise it returns the payload after the reply's prefix bytes. Read exceptions are
		/// only logged, so the returned buffer may then hold zeros.
		/// </summary>
		private byte[] ReadData(int param, uint currentAddr)
		{
			lock (SyncObject)
			{
				var cmnd = new byte[8];
				this.timeOut2C.Stop();

				switch (param)
				{
					// Command 0x06 expects 129 bytes, waiting up to 10 × 20 ms = 200 ms. The first
					// byte is dropped, so the caller gets 128 bytes.
					case 0x00: // 4 - для версии 4
						cmnd[0] = 0x06;
						this.Comport.Write(cmnd, 0, 1);
						var buf = new byte[128];
						var iCntWaitRead = 10;

						do
						{
							System.Threading.Thread.Sleep(20);
							iCntWaitRead--;
						}
						while (this.Comport.BytesToRead < 129 && iCntWaitRead != 0);

						if (iCntWaitRead == 0)
						{
							this.timeOut2C.Interval = this._timeValue;
							this.timeOut2C.Start();
							return null;
						}

						try
						{
							var ready = new byte[129];
							this.Comport.Read(ready, 0, 129);
							Array.Copy(ready, 1, buf, 0, 128);

						}
						catch (Exception exp)
						{
							Debug.Print("0-ReadData RS232 exeption:" + exp.Message);

						}

						this.timeOut2C.Interval = this._timeValue;
						this.timeOut2C.Start();
						return buf;
					// Command 0x0F is followed by bytes `b0` and `b1` of the address as `UnionDWB`
					// lays them out. The reply is 19 bytes and the first 3 are skipped, so 19 − 3
					// = 16 bytes are returned.
					case 0x01:
						iCntWaitRead = 10;
						var ud = new UnionDWB();
						var retbuf = new byte[16];
						ud.dw = currentAddr;
						cmnd[0] = 0x0F;
						cmnd[1] = ud.b0;
						cmnd[2] = ud.b1;
						this.Comport.Write(cmnd, 0, 1);
						System.Threading.Thread.Sleep(1);
						this.Comport.Write(cmnd, 1, 1);
						System.Threading.Thread.Sleep(1);
						this.Comport.Write(cmnd, 2, 1);

						do
						{
							System.Threading.Thread.Sleep(20);
							iCntWaitRead--;
						}
						while (this.Comport.BytesToRead < 19 && iCntWaitRead != 0);

						if (iCntWaitRead == 0)
						{
							System.Diagnostics.Debug.Print("1-ReadData RS232 iCntWaitRead[{0}]", iCntWaitRead);
							this.timeOut2C.Interval = this._timeValue;
							this.timeOut2C.Start();
							return null;
						}

						try
						{
							var ready = new byte[19];
							this.Comport.Read(ready, 0, 19);
							Array.Copy(ready, 3, retbuf, 0, 16);

						}
						catch (Exception exp)
						{
							Debug.Print("1-ReadData RS232 exeption:" + exp.Message);

						}

						this.timeOut2C.Interval = this._timeValue;
						this.timeOut2C.Start();
						return retbuf;
					// Command 0x02 is followed by two zero bytes. The reply is 7 bytes, polled in
					// 15 ms steps for at most 150 ms, and bytes 3 to 6 are returned as a 4-byte
					// result.
					case 0x02:
						iCntWaitRead = 10;
						var retbuf2 = new byte[4];
						cmnd[0] = 0x02;
						cmnd[1] = cmnd[2] = 0;
						this.Comport.Write(cmnd, 0, 1);
						System.Threading.Thread.Sleep(2);
						this.Comport.Write(cmnd, 1, 1);
						System.Threading.Thread.Sleep(2);
						this.Comport.Write(cmnd, 2, 1);

						do
						{
							System.Threading.Thread.Sleep(15);
							iCntWaitRead--;
						}
						while (this.Comport.BytesToRead < 7 && iCntWaitRead != 0);

						if (iCntWaitRead == 0)
						{
							this.timeOut2C.Interval = this._timeValue;
							this.timeOut2C.Start();
							return null;
						}

						try
						{
							var ready = new byte[7];
							this.Comport.Read(ready, 0, 7);
							Array.Copy(ready, 3, retbuf2, 0, 4);

						}
						catch (Exception exp)
						{
							Debug.Print("2-ReadData RS232 exeption:" + exp.Message);
						}

						this.timeOut2C.Interval = this._timeValue;
						this.timeOut2C.Start();
						return retbuf2;
					// Command 0x0C is followed by all four address bytes. Unlike the other cases,
					// no prefix is stripped: the 6-byte reply is copied whole into a 16-byte
					// buffer, so bytes 6 to 15 stay zero.
					case 0x03:
						iCntWaitRead = 10;
						var ud2 = new UnionDWB();
						var retbuf3 = new byte[16];
						ud2.dw = currentAddr;
						cmnd[0] = 0x0C;
						cmnd[1] = ud2.b0;
						cmnd[2] = ud2.b1;
						cmnd[3] = ud2.b2;
						cmnd[4] = ud2.b3;
						this.Comport.Write(cmnd, 0, 1);
						System.Threading.Thread.Sleep(2);
						this.Comport.Write(cmnd, 1, 1);
						System.Threading.Thread.Sleep(2);
						this.Comport.Write(cmnd, 2, 1);
						System.Threading.Thread.Sleep(2);
						this.Comport.Write(cmnd, 3, 1);
						System.Threading.Thread.Sleep(2);
						this.Comport.Write(cmnd, 4, 1);

						do
						{
							System.Threading.Thread.Sleep(20);
							iCntWaitRead--;
						}
						while (this.Comport.BytesToRead < 6 && iCntWaitRead != 0);

						if (iCntWaitRead == 0)
						{
							this.timeOut2C.Interval = this._timeValue;
							this.timeOut2C.Start();
							return null;
						}

						try
						{
							var ready = new byte[6];
							this.Comport.Read(ready, 0, 6);
							Array.Copy(ready, 0, retbuf3, 0, 6);

						}
						catch (Exception exp)
						{
							Debug.Print("3-ReadData RS232 exeption:" + exp.Message);
						}

						this.timeOut2C.Interval = this._timeValue;
						this.timeOut2C.Start();
						return retbuf3;
					// Command 0x0E expects 17 bytes. The first byte is dropped and 16 bytes are
					// returned.
					case 0x04:
						cmnd[0] = 0x0E;
						this.Comport.Write(cmnd, 0, 1);
						var buf1 = new byte[16];
						iCntWaitRead = 10;

						do
						{
							System.Threading.Thread.Sleep(20);
							iCntWaitRead--;
						}
						while (this.Comport.BytesToRead < 17 && iCntWaitRead != 0);

						if (iCntWaitRead == 0)
						{
							this.timeOut2C.Interval = this._timeValue;
							this.timeOut2C.Start();
							return null;
						}

						try
						{
							var ready = new byte[17];
							this.Comport.Read(ready, 0, 17);
							Array.Copy(ready, 1, buf1, 0, 16);

						}
						catch (Exception exp)
						{
							Debug.Print("4-ReadData RS232 exeption:" + exp.Message);

						}

						this.timeOut2C.Interval = this._timeValue;
						this.timeOut2C.Start();
						return buf1;
					// An unknown `param` only logs, restarts the timer and returns null.
					default:
						Debug.Print("Не существующий параметр ReadData: {0:X2}", param);
						this.timeOut2C.Interval = this._timeValue;
						this.timeOut2C.Start();
						return null;
				}
			}
		}

        /// <summary>
        /// Записывает данные в устройство
		/// </summary>
		/// <param name="param">Дополнительный параметр Адрес/Команда</param> 
		/// <param name="address">Адрес</param> 
		/// <param name="data">Записывемые данные</param>
		/// <returns>Возвращает код операции</returns>
		private byte WtiteData(int param, uint address, byte[] data)
		{
			// The return value is 'S' by default. It is 0xFF when a reply times out or the echo
			// check fails, and for a header write it is the device's last reply byte.
			lock (SyncObject)
			{
				var retCode = (byte)'S';
				var cmnd = new byte[6];
				this.timeOut2C.Stop();
				
				switch (param)
				{
					// LFU_CHECK_HDR
					case 0x07:     
					// LFU_WRITE_CONTENT_FROM
					case 0x0A:     // Запись в озу устройства данных.
						// Sends `param`, address bytes `b0` and `b1`, and only `data[0]`, so each
						// call carries one data byte. It waits up to 10 × 4 ms = 40 ms for a
						// 4-byte reply. On timeout it reports a disconnect and returns 0xFF.
						int iCntWaitRead = 10;
						var ud = new UnionDWB {dw = address};
						cmnd[0] = (byte)param;
						cmnd[1] = ud.b0;
						cmnd[2] = ud.b1;
						cmnd[3] = data[0];
						this.Comport.Write(cmnd, 0, 1);
						System.Threading.Thread.Sleep(1);
						this.Comport.Write(cmnd, 1, 1);
						System.Threading.Thread.Sleep(1);
						this.Comport.Write(cmnd, 2, 1);
						System.Threading.Thread.Sleep(1);
						this.Comport.Write(cmnd, 3, 1);

						do
						{
							System.Threading.Thread.Sleep(4);
							iCntWaitRead--;
						}
						while (this.Comport.BytesToRead < 4 && iCntWaitRead != 0);

						if (iCntWaitRead == 0)
						{
							this.EventDeviceConnect(this, new GenericEventArgs<bool>(false));
							this.timeOut2C.Interval = this._timeValue;
							this.timeOut2C.Start();
							Debug.Print("????? 0x07_0A-WtiteData RS232 Exit Error read[{0}]", this.Comport.BytesToRead);
							return 0xff;
						}

						var wrtbufff = new byte[19];
						this.Comport.Read(wrtbufff, 0, 4);
						// At every address divisible by 32 (0, 32, 64 and so on), re-probes with
						// 0x2C and requires exactly two bytes, both 0x2C. Any other answer reports
						// a disconnect and returns 0xFF.
						if ((address % 32) == 0)
						{
							this.Comport.Write(this.outBuf, 0, 1);
							System.Threading.Thread.Sleep(10);
							int iCntToRead = this.Comport.BytesToRead;
							var ready = new byte[iCntToRead];
							this.Comport.Read(ready, 0, iCntToRead);
							if ((iCntToRead == 2) && ready[0] == ready[1] && ready[0] == 0x2c)

							{
							}
							else
							{
								this.EventDeviceConnect(this, new GenericEventArgs<bool>(false));
								this.timeOut2C.Interval = this._timeValue;
								this.timeOut2C.Start();
								Debug.Print("!!!!! 0x07_0A-WtiteData RS232 Exit Error read[{0}]", this.Comport.BytesToRead);
								return 0xff;
							}
						}

						break;

					// LFU_WRITE_CONTENT:
					// LFU_WRITE_CONTENT_OPT
					case 0x05: // Запись в flash устройства данных.
						// The address bytes come from `BitConverter`, so their order follows the
						// machine's byte order. After `param`, only `arrAddr[0]` and `arrAddr[1]`
						// are sent.
						var dataCount = data.Length;
						var arrAddr = BitConverter.GetBytes(address);
						cmnd[0] = (byte)param;
						cmnd[1] = arrAddr[0];
						cmnd[2] = arrAddr[1];
						cmnd[3] = arrAddr[2];
						cmnd[4] = arrAddr[3];
						this.Comport.Write(cmnd, 0, 1);
						System.Threading.Thread.Sleep(1);
						this.Comport.Write(cmnd, 1, 1);
						System.Threading.Thread.Sleep(1);
						this.Comport.Write(cmnd, 2, 1);
						System.Threading.Thread.Sleep(1);

						// A 128-byte block goes out one byte at a time with 3 ms gaps, which is at
						// least 384 ms. Any other length is written in one call.
						if (dataCount == 128)
						{
							for (int i = 0; i < dataCount; i++)
							{
								this.Comport.Write(data, i, 1);
								System.Threading.Thread.Sleep(3);
							}
						}
						else
						{
							this.Comport.Write(data, 0, dataCount);
						}

						// Считать ответ с устройства
						iCntWaitRead = 100;
						// Waits up to 100 × 25 ms = 2.5 s for 3 + length + 1 bytes. For example, a
						// 1024-byte block needs 1028 bytes, the figure in the log text.
						do
						{
							System.Threading.Thread.Sleep(25);
							iCntWaitRead--;
						}
						while (this.Comport.BytesToRead < 3 + dataCount + 1 && iCntWaitRead != 0);

						if (iCntWaitRead == 0)
						{
							this.EventDeviceConnect(this, new GenericEventArgs<bool>(false));
							this.timeOut2C.Interval = this._timeValue;
							this.timeOut2C.Start();
							Debug.Print("????? 0x05-WtiteData RS232 Exit Error read[{0}] != 1028", this.Comport.BytesToRead);
							return 0xff;
						}

						// Drains the whole reply for logging only. This case still returns 'S',
						// whatever the device sent.
						var wrebuf = new byte[this.Comport.BytesToRead];
						this.Comport.Read(wrebuf, 0, this.Comport.BytesToRead);
						Debug.Print(
							"0x05-WtiteData RS232[{0}][{1:D3}] [{2:X2}{3:X2}] [{4:X2}]",
							wrebuf.Length,
							iCntWaitRead,
							wrebuf[2],
							wrebuf[1],
							wrebuf[wrebuf.Length - 1]);

						break;

					// LFU_WRITE_HEADER
					case 0x09:    // Запись в flash устройства заголовка.
						// Sends `param`, all four address bytes with 1 ms gaps, then the whole
						// header in one write. It waits up to 2.5 s for 5 + length + 1 bytes, so a
						// 2048-byte header needs 2054.
						var hdrCount = data.Length;
						var arrAddrHdr = BitConverter.GetBytes(address);
						cmnd[0] = (byte)param;
						cmnd[1] = arrAddrHdr[0];
						cmnd[2] = arrAddrHdr[1];
						cmnd[3] = arrAddrHdr[2];
						cmnd[4] = arrAddrHdr[3];
						this.Comport.Write(cmnd, 0, 1);
						System.Threading.Thread.Sleep(1);
						this.Comport.Write(cmnd, 1, 1);
						System.Threading.Thread.Sleep(1);
						this.Comport.Write(cmnd, 2, 1);
						System.Threading.Thread.Sleep(1);
						this.Comport.Write(cmnd, 3, 1);
						System.Threading.Thread.Sleep(1);
						this.Comport.Write(cmnd, 4, 1);
						System.Threading.Thread.Sleep(1);
						this.Comport.Write(data, 0, hdrCount);

						// Считать ответ с устройства
						iCntWaitRead = 100;
						do
						{
							System.Threading.Thread.Sleep(25);
							iCntWaitRead--;
						}
						while (this.Comport.BytesToRead < 5 + hdrCount + 1 && iCntWaitRead != 0);

						if (iCntWaitRead == 0)
						{
							this.EventDeviceConnect(this, new GenericEventArgs<bool>(false));
							this.timeOut2C.Interval = this._timeValue;
							this.timeOut2C.Start();
							Debug.Print("????? 0x09-WtiteData RS232 Exit Error read[{0}] != 2054", this.Comport.BytesToRead);
							return 0xff;
						}

						var wrA = new byte[this.Comport.BytesToRead];
						this.Comport.Read(wrA, 0, this.Comport.BytesToRead);
						Debug.Print("0x09-WtiteData RS232[{0}][{1:D3}] [{2:X2}{3:X2}{4:X2}{5:X2}] [{6:X2}]", wrA.Length, iCntWaitRead, wrA[4], wrA[3], wrA[2], wrA[1], wrA[wrA.Length - 1]);
						// The last reply byte becomes the return code, so the caller sees the
						// device's own status for the header write.
						retCode = wrA[wrA.Length - 1];
						break;
					// Sends the single command byte, waits 25 ms and discards any reply. The
					// return code stays 'S'.
					case 0x0b:
                        // сброс флагов перезагрузки
						cmnd[0] = (byte)param;
						this.Comport.Write(cmnd, 0, 1);
						System.Threading.Thread.Sleep(25);
						int cnt = this.Comport.BytesToRead;
						Debug.Print("=== {0}", cnt);
						
                        if (cnt > 0)
						{
							var retbuf = new byte[cnt];
							this.Comport.Read(retbuf, 0, cnt);
						}

						break;
					// Same single-byte exchange as 0x0b; only the reply count is logged.
					case 0x0d:
						// LFU_GCC_RESETDOWNLOAD  + LFU_GCC_CLEANCRC + LFU_GCC_UPDATEDOWNLOAD
						cmnd[0] = (byte)param;
						this.Comport.Write(cmnd, 0, 1);
						System.Threading.Thread.Sleep(25);
						int iCntToRead2 = this.Comport.BytesToRead;
						if (iCntToRead2 > 0)
						{
							var buf1 = new byte[iCntToRead2];
							this.Comport.Read(buf1, 0, iCntToRead2);
						}

						Debug.Print("0x0D: сброс: {0:X2}", iCntToRead2);
						break;
					default:
						Debug.Print("Не существующий параметр WtiteData: {0:X2}", param);
						break;
				}

				// Shared exit for the cases that break: restores the poll interval and resumes
				// polling.
				this.timeOut2C.Interval = this._timeValue;
				this.timeOut2C.Start();

				return retCode;
			}
		}

		/// <summary>
		/// The check is device correct.
		/// </summary>
		/// <param name="id">
		/// The id.
		/// </param>
		/// <returns>
		/// true if check is device correct else false.
		/// </returns>
		/// <exception cref="Exception">
		/// </exception>
		private bool CheckIsDeviceCorrect(DeviceType id)
		{
			// `GetDeviceInfo` returns an all-zero `DeviceInfo` when no device object exists, so
			// the checks below then compare against zero ids.
			IDeviceInfo d = this.GetDeviceInfo();
			bool isBad = false;

			// A mismatch matters only for the four application ids listed, each of which requires
			// one specific requested type. For example, device id `LUN_25U_CU_450_DEVICE` accepts
			// `Lun25` but rejects `Lun23`, which raises `EventWrongDevice` and throws. Any other
			// mismatch leaves `isBad` false and returns true without raising an event.
			if (id != DeviceType.DEF_DEVICE && d.AppDeviceId != id)
			{
				switch (d.AppDeviceId)
				{
					case DeviceType.LUN_23M2_DEVICE:
						isBad = id != DeviceType.Lun23 ? true : false;
						break;
					case DeviceType.LUN_23M2_ST100_DEVICE:
						isBad = id != DeviceType.Lun23CleanBoot ? true : false;
						break;
					case DeviceType.LUN_25U_CU_450_DEVICE:
						isBad = id != DeviceType.Lun25 ? true : false;
						break;
					case DeviceType.LUN_25U_CU_450_ST100_DEVICE:
						isBad = id != DeviceType.Lun25CleanBoot ? true : false;
						break;
				}

				if (isBad)
				{
					EventWrongDevice(this, null);
					throw new DeviceNotConnectedException(Language.DeviceErrorId);
				}
			}
			else
			{
				// Reached when the ids match or when `DEF_DEVICE` is requested. If a capability
				// entry exists, the device's `AppConfigurator` must not exceed the local value:
				// device 3 with local 4 passes, while device 5 raises both wrong-device events and
				// returns false. The two CleanBoot ids skip this comparison, and a missing entry
				// counts as correct.
				ConfigCapatibility cc = new ConfigCapatibility();
				int appConfLocal;
				if (cc.GetCapatibility(d.AppDeviceId, out appConfLocal))
				{
					if ((d.AppDeviceId != DeviceType.Lun23CleanBoot) && (d.AppDeviceId != DeviceType.Lun25CleanBoot))
					{
						if (d.AppConfigurator <= appConfLocal)
						{
							EventCorrectDevice(this, null);
							return true;
						}

						isBad = true;
						EventWrongDevice(this, null);
						EventWrongCapatibility(this, null);
						return false;
					}
					
                    EventCorrectDevice(this, null);
				}
				else
				{
					EventCorrectDevice(this, null);
				}
			}

			return !isBad;
		}

		#endregion
	}
}
