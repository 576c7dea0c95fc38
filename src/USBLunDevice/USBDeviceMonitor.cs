/*
 * Polls on a timer for one HID device from a vendor ID and a list of product IDs, and passes
 * configuration reads, writes and queries to a handler object chosen by product. Each tick runs
 * EstablishConnection. It takes the first listed product ID that is present, stores it in
 * _receivedProductId, and raises OnConnected or OnDisconnected only when the state flips. Most
 * public operations take the static _syncObject lock and call GetConcreteHidDevice, which reopens
 * the stream and picks the handler for _receivedProductId. Several of them first run
 * CheckIsDeviceCorrect, which compares the device's reported type and configurator version with
 * the caller's expectation and raises the match or mismatch events. Handlers are given
 * ReadDataFromHid and SendDataToHid as callbacks, which use the current stream and throw
 * DeviceNotConnectedException once the poller has marked the device gone.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using HidSharp;
using usbdevice.Properties;
using NorbeRex.CommonLib.Utils;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Consts;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Exceptions;
using NorbeRex.SharedResources.Extensions;
using NorbeRex.SharedResources.Interfaces;
using NorbeRex.SharedResources.Model;
using Timer = System.Timers.Timer;

namespace usbdevice
{
    public class USBDeviceMonitor : IMonitor, IDisposable
    {
        #region Consts

        private const byte ReportFromDeviceSmall = 2;
        /// <summary>
        /// Product IDs that GetConcreteHidDevice compares with _receivedProductId to choose a
        /// handler class; a listed product ID equal to none of these yields no handler.
        /// </summary>
        private const int Lun11ProductID = 0x5750;//22352
        private const int Lun19ProductID = 0x5751;//22353
        private const int Lun21ProductID = 0x5752;//22354
        private const int GtLinkProductID = 0x5753;//22355

        #endregion
        #region Vars
        
        /// <summary>
        /// Product ID of the device found by the last successful poll; it is left unchanged when a
        /// poll finds nothing.
        /// </summary>
        private int _receivedProductId;

        /// <summary>
        /// Static, so every monitor instance in the process shares one lock. C# locks are
        /// re-entrant on the same thread, so locked methods can call GetDeviceInfo, which locks
        /// again.
        /// </summary>
        private static readonly object _syncObject = new object();
        /// <summary>
        /// Result of the latest lookup in EstablishConnection; it becomes null when none of the
        /// product IDs is present.
        /// </summary>
        private HidDevice connectedDev;
        /// <summary>
        /// Reopened by every GetConcreteHidDevice call, which closes the previous stream first; the
        /// read and write callbacks always use whatever stream is current.
        /// </summary>
        private HidStream _stream;
        /// <summary>
        /// Connection state seen by the last poll; events fire only when a poll changes it.
        /// </summary>
        private bool lastState;//Закрываемые устройства
        /// <summary>
        /// Handlers are created lazily, one per product, and reused for later calls.
        /// </summary>
        private LunHidDeviceBase lun11Device;
        private LunHidDeviceBase lun19Device;
        private LunHidDeviceBase lun21Device;
        private LunHidDeviceBase gtLinkDevice;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so polling runs concurrently
        /// with callers; _syncObject serialises the two.
        /// </summary>
        private Timer timer;

        #endregion
        #region Ctor

        /// <summary>
        /// checkTime is the polling interval in milliseconds. With startImmediately false, nothing
        /// is polled until Start is called, and IsDeviceConnected stays false.
        /// </summary>
        public USBDeviceMonitor(int vendorId, int[] productId, int checkTime, bool startImmediately, String currentUserCulture)
        {
            // One CultureInfo object is assigned to both resource classes, so device messages and
            // shared language strings use the same culture; an unknown culture name makes
            // CultureInfo throw here.
            Languages.Language.Culture=Properties.USBDeviceStrings.Culture = new CultureInfo(currentUserCulture);
            VendorId = vendorId;
            ProductId = productId;
            CreateTimer(checkTime, startImmediately);
        }

        /// <summary>
        /// Polls every 200 ms and does not start the timer.
        /// </summary>
        public USBDeviceMonitor(int vendorId, int[] productId, String currentUserCulture) :
            this(vendorId, productId, 200, false, currentUserCulture)
        {
        }

        #endregion
        #region Public

        public int VendorId { get; set; }
        public int[] ProductId { get; set; } //Для LUN и Falcon//for LUN and FALCON
        /// <summary>
        /// When null, EstablishConnection searches DeviceList.Local.
        /// </summary>
        public DeviceList Devices { get; set; } //список HID-устройств (null - DeviceList.Local)

        /// <summary>
        /// Reflects only the last poll, so it can be up to one timer interval out of date.
        /// </summary>
        public bool IsDeviceConnected
        {
            get { return lastState; }
        }


        /// <summary>
        /// Raised with the state text string as sender, not this monitor, and empty EventArgs.
        /// </summary>
        public event EventHandler OnConnected;
        public event EventHandler OnDisconnected;

        /// <summary>
        /// The match and mismatch events are raised by CheckIsDeviceCorrect.
        /// </summary>
        public event EventHandler OnCorrectDevice;
        public event EventHandler OnWrongDevice;
        public event EventHandler OnWrongCapatibility;
        public event EventHandler EventErrorCompatibilityVersion;
        public event EventHandler<GenericEventArgs<String>> EventErrorDeviceType;

        /// <summary>
        /// Finalizer stops the polling timer if the object was never disposed; the stream is not
        /// touched here.
        /// </summary>
        ~USBDeviceMonitor()
        {
            if (timer != null)
                timer.Close();
            if (timer != null)
                timer.Dispose();
        }

        public byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType id, TypeConfigEnum typeConfig)
        {
            lock (_syncObject)
            {
                // Returns null instead of throwing when the check returns false, for example when
                // the firmware version is too old. A type mismatch throws inside the check
                // instead.
                if (!CheckIsDeviceCorrect(id))
                    return null;
                return GetConcreteHidDevice().Read(addrFrom, configurationLength, progress, id, typeConfig);
            }
        }

        /// <summary>
        /// Runs without the device type check.
        /// </summary>
        public void SendResetCommand(DeviceType id)
        {
            lock (_syncObject)
            {
                GetConcreteHidDevice().SendResetCommand(id);
            }
        }

        /// <summary>
        /// false means the type or version check refused the device; otherwise the handler's own
        /// result is returned.
        /// </summary>
        public bool SendEraseJournalCommand(DeviceType id)
        {
            lock (_syncObject)
            {
                if (!CheckIsDeviceCorrect(id))
                    return false;
                return GetConcreteHidDevice().SendClearJournalCommand();
            }
        }

        public void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize, DeviceType id, TypeConfigEnum typeConfig)
        {
            lock (_syncObject)
            {
                // Firmware for Granat2 is written without the type check, since the empty branch
                // falls through to the write.
                if (id == DeviceType.Granat2 && typeConfig == TypeConfigEnum.Firmware)
                {
                }
                else
                {
                    //Устройство не соответствует передаваемым параметрам id!!!!
                    if (!CheckIsDeviceCorrect(id))
                        return;
                }
                GetConcreteHidDevice().Write(addrFrom, configuration, progress, flashPageSize, id, typeConfig);
            }
        }

        /// <summary>
        /// Only Granat2 is served, as a Configuration read; every other type throws
        /// NotImplementedException without touching the device.
        /// </summary>
        public byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType id)
        {
            if (id == DeviceType.Granat2)
            {
                lock (_syncObject)
                {
                    return GetConcreteHidDevice().Read(addrFrom, configurationLength, progress, id, TypeConfigEnum.Configuration);
                }
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Same rule as the untyped Read: Granat2 only, written as Configuration.
        /// </summary>
        public void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize, DeviceType id)
        {
            if (id == DeviceType.Granat2)
            {
                lock (_syncObject)
                {
                    GetConcreteHidDevice().Write(addrFrom, configuration, progress, flashPageSize, id, TypeConfigEnum.Configuration);
                }
            }
            else
                throw new NotImplementedException();
        }

        /// <summary>
        ///     Получить тип и версию устройства
        /// </summary>
        /// <returns></returns>
        public IDeviceInfo GetDeviceInfo()
        {
            lock (_syncObject)
            {
                try
                {
                    // Any failure, including no connected handler, is rethrown as
                    // NotImplementedException with a fixed message, and the original exception is
                    // not attached.
                    return GetConcreteHidDevice().GetDeviceInfo();
                }
                catch (Exception e)
                {
                    throw new NotImplementedException("Функция недоступна.");
                }
            }
        }

        /// <summary>
        /// Чтение ключа
        /// </summary>
        /// <returns></returns>
        public uint ReadKey()
        {
            lock (_syncObject)
            {
                return GetConcreteHidDevice().ReadKey();
            }
        }

        /// <summary>
        /// Запись и чтение зоны
        /// </summary>
        public uint WriteAddrAm11(int addr)
        {
            lock (_syncObject)
            {
                return GetConcreteHidDevice().WriteAddrAm11(addr);
            }
        }

        /// <summary>
        /// Чтение массива данных ресурсов
        /// </summary>
        /// <returns>Массив данных</returns>
        public InfoData ReadZone()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Чтение зоны
        /// </summary>
        public void GetZone()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Чтение IMEI
        /// </summary>
        /// <returns></returns>
        public string ReadIMEI()
        {
            // Does not take the lock and does not compare device types; the overload below does
            // both checks.
            return GetConcreteHidDevice().GetIMEI();
        }


        /// <summary>
        /// Чтение IMEI 
        /// </summary>
        /// <param name="id">id-устройства</param>
        /// <returns></returns>
        public string ReadIMEI(DeviceType id)
        {
            try
            {

                // GetDeviceInfo takes the lock itself. Its failures land in the catch below and
                // are reported through EventErrorDeviceType.
                IDeviceInfo info = GetDeviceInfo();

                Debug.Print(String.Format("Read IMEI [dev:{0} param:{1}]", info.AppDeviceId, id));
                // For a mismatch, the expected type is turned into a display name (Falcon and
                // Granat2 have special spellings), reported through EventErrorDeviceType, and an
                // empty string is returned.
                if (info.AppDeviceId != id)
                {
                    //Принудительный перевод в строку!
                    String log = id.ToString();
                    if (id == DeviceType.FALCON)
                        log = "Falcon";
                    if (id == DeviceType.Granat2)
                        log = ConstDeviseName.Granat2;
                    EventErrorDeviceType(this, new GenericEventArgs<string>(log));
                    return "";
                }
                return GetConcreteHidDevice().GetIMEI();
            }
            catch (Exception e)
            {
                // Errors are reported through the same event with an "Exception:" prefix, so
                // callers only see an empty string.
                EventErrorDeviceType(this, new GenericEventArgs<string>("Exception:" + e.Message));
                return "";
            }
        }

        /// <summary>
        ///     start polling device (if nothing else hooked or started)
        /// </summary>
        public void Start()
        {
            // Polling only; nothing is read from the device until a tick finds it.
            timer.Start();
        }

        /// <summary>
        ///     stop polling device (if nothing else hooked or started)
        /// </summary>
        public void Stop()
        {
            timer.Stop();
        }

        #endregion
        #region Private

        #region Methods

        /// <summary>
        /// Returns null when no device was found or when _receivedProductId matches none of the
        /// four constants. In both cases the open call below is skipped or its result goes unused.
        /// Example: product 0x5752 selects the Lun21 handler.
        /// </summary>
        private LunHidDeviceBase GetConcreteHidDevice()
        {
            LunHidDeviceBase hidDevice = null;
            if (connectedDev == null)
                return hidDevice;
            // Closing before reopening means that only one stream is held at a time.
            if (_stream != null)
                _stream.Close();
            // Opened on every call, including calls where no handler matches.
            _stream = connectedDev.Open();
            if (Lun11ProductID == _receivedProductId)
            {
                // Initialize gets the stream open at creation time. Later calls only replace
                // _stream, which the callbacks read.
                if (lun11Device == null)
                {
                    lun11Device = new Lun11HidDevice();
                    lun11Device.Initialize(ReadDataFromHid, SendDataToHid, connectedDev, _stream);
                }
                hidDevice = lun11Device;
            }
            if (GtLinkProductID == _receivedProductId)
            {
                if (gtLinkDevice == null)
                {
                    gtLinkDevice = new GtLinkHidDevice();
                    gtLinkDevice.Initialize(ReadDataFromHid, SendDataToHid, connectedDev,
                        _stream);
                }
                hidDevice = gtLinkDevice;
            }
            if (Lun19ProductID == _receivedProductId)
            {
                if (lun19Device == null)
                {
                    lun19Device = new Lun19HidDevice();
                    lun19Device.Initialize(ReadDataFromHid, SendDataToHid, connectedDev,
                        _stream);
                }
                hidDevice = lun19Device;
            }

            if (Lun21ProductID == _receivedProductId)
            {
                if (lun21Device == null)
                {
                    lun21Device = new Lun21HidDevice();
                    lun21Device.Initialize(ReadDataFromHid, SendDataToHid, connectedDev,
                        _stream);
                }
                hidDevice = lun21Device;
            }
            return hidDevice;
        }
        #endregion
        /// <summary>
        /// Elapsed is wired before the optional Start, so the first tick always reaches
        /// EstablishConnection.
        /// </summary>
        private void CreateTimer(int interval, bool startImmediately)
        {
            timer = new Timer(interval);
            timer.Elapsed += timer_Elapsed;
            if (startImmediately)
                timer.Start();
        }

        private void timer_Elapsed(object sender, EventArgs e)
        {
            EstablishConnection();
        }

        /// <summary>
        /// The string is passed as the sender, so subscribers get the state text rather than the
        /// monitor.
        /// </summary>
        private void GenerateChangeStateEvent(EventHandler e, string str)
        {
            if (e != null)
                e(str, new EventArgs());
        }

        /// <summary>
        /// Equal states return at once, so repeated polls with the same result raise no events.
        /// </summary>
        private void UpdateChangeState(bool isConnected, string str)
        {
            if (lastState == isConnected)
                return;
            lastState = isConnected;
            Debug.Print("UpdateChangeState---->>> " + str);
            NotifyAboutChangeState(lastState, str);
        }

        private void NotifyAboutChangeState(bool isConnected, string str)
        {
            GenerateChangeStateEvent((isConnected ? OnConnected : OnDisconnected), str);
        }

        /// <summary>
        /// The report is written first. If the poller has meanwhile marked the device disconnected,
        /// the call then raises OnDisconnected if needed and throws.
        /// </summary>
        private void SendDataToHid(byte[] data)
        {
            _stream.Write(data);
            if (!lastState)
            {
                UpdateChangeState(false, "NotConnected_1");
                throw new DeviceNotConnectedException(USBDeviceStrings.NotConnected);
            }
        }

        /// <summary>
        /// Fails before touching the stream when the last poll saw no device.
        /// </summary>
        private byte[] ReadDataFromHid()
        {
            if (!lastState)
            {
                UpdateChangeState(false, "NotConnected_2");
                throw new DeviceNotConnectedException(USBDeviceStrings.NotConnected);
            }

            try
            {

                // The buffer has the device's maximum input report length; Read fills it from the
                // current stream.
                byte[] readBuf = new byte[connectedDev.GetMaxInputReportLength()];
                _stream.Read(readBuf, 0, readBuf.Length);
                // This tests the allocated buffer, not the bytes read, so it applies only when the
                // device's maximum input report is shorter than 2 bytes.
                if (readBuf.Length < 2)
                {
                    UpdateChangeState(false, "NotConnected_3");
                    throw new DeviceNotConnectedException(USBDeviceStrings.NotConnected);
                }
                return readBuf;
            }
            catch (Exception e)
            {
                // Logged and rethrown unchanged, so the handler sees the original exception.
                Debug.Print("Exception with message{0}", e.Message);
                throw;
            }


        }

        /// <summary>
        /// Runs on each timer tick under the shared lock, so a scan never overlaps an operation in
        /// progress.
        /// </summary>
        private bool EstablishConnection()
        {
            lock (_syncObject)
            {
                bool res = false;
                // Order matters: the first product ID present wins. Example: ProductId {0x5750,
                // 0x5752} with only 0x5752 attached gives _receivedProductId 0x5752. An empty
                // array reports disconnected.
                for (int i = 0; i < ProductId.Length; i++)
                {
                    connectedDev = (Devices ?? DeviceList.Local).GetHidDeviceOrNull(vendorID: VendorId, productID: ProductId[i]);
                    if (connectedDev != null)
                    {
                        res = true;
                        _receivedProductId = ProductId[i];
                        break;
                    }
                }
                // The bool text ("True" or "False") becomes the sender of the raised event.
                UpdateChangeState(res, res.ToString());
                return res;
            }
        }

        /// <summary>
        /// Чтение инфо о пароле
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public uint GetPasswordInfo(char[] password, DeviceType id)
        {
            lock (_syncObject)
            {
                //Только для записи
                CheckIsDeviceCorrect(id);
                // The check's false result does not stop this call; only the exception it throws
                // on a type mismatch does.
                return GetConcreteHidDevice().GetPasswordInfo(password, id);
            }
        }

        /// <summary>
        /// Проверка соответствия конфигурации.ver и coнфигурируемого устройства.ver
        /// Конфигуратор анализирует фактический тип устройства и тип устройства записанный в конфигурацию.
        /// Если типы не соответствуют, предупреждать.
        /// Если тип устройства считанный из устройства 3 (GT-301),
        /// а тип уст-ва записанные в конфигурации 5 (GT-501), то считать что конфигурация совпадает с устройствами,
        /// остальные случаи приводящие к расхождению между типом уст-ва из конфигурации и фактическим типом уст-ва - 
        /// вызывать предупреждение.
        /// </summary>
        /// <param name="id"></param>
        private bool CheckIsDeviceCorrect(DeviceType id)
        {
            // Asks the device for its type, version and configurator number. The first branch
            // handles a caller type that differs from the reported one; the second checks
            // capability when they agree or when id is NONE.
            IDeviceInfo receivedDevice = GetDeviceInfo();

            Debug.Print(String.Format("Проверка соответствия конфигурации  rd={0}@{1} < id={2}@{3}",
                                receivedDevice.AppVersion,
                                receivedDevice.AppDeviceId, DevicesSupported.Configs[id],
                                id));
            bool mismatch = false;
            if (id != DeviceType.NONE && receivedDevice.AppDeviceId != id)
            {
                // Clean-boot and normal variants of one model accept each other. Example: device
                // Lun11CleanBoot with id Lun11 gives mismatch false, so the method returns true
                // without raising OnCorrectDevice.
                switch (receivedDevice.AppDeviceId)
                {
                    case DeviceType.Lun11CleanBoot: // 0x4f//79
                        mismatch = !(id == DeviceType.Lun11); //0x50?//80
                        break;
                    case DeviceType.Lun11:
                        mismatch = !(id == DeviceType.Lun11CleanBoot); //не является GT_U7_1? То расхождение
                        break;
                    case DeviceType.Lun11MCleanBoot: //0x6b//107
                        mismatch = !(id == DeviceType.Lun11M); //0x6c //108
                        break;
                    case DeviceType.Lun11M:
                        mismatch = !(id == DeviceType.Lun11MCleanBoot); // и наоборот 
                        break;

                    case DeviceType.Lun11M3CleanBoot: //0x85 //133
                        mismatch = !(id == DeviceType.Lun11M3);//0x86 //134
                        break;
                    case DeviceType.Lun11M3:
                        mismatch = !(id == DeviceType.Lun11M3CleanBoot); // и наоборот 
                        break;
                    case DeviceType.Lun11M4CleanBoot: //136
                        mismatch = !(id == DeviceType.Lun11M4); //137
                        break;
                    case DeviceType.Lun11M4:
                        mismatch = !(id == DeviceType.Lun11M4CleanBoot); // и наоборот 
                        break;
                    //GT-170
                    case DeviceType.Lun11M5CleanBoot: //0x94  //148
                        mismatch = !(id == DeviceType.Lun11M5);//0x95 //149
                        break;
                    case DeviceType.Lun11M5:
                        mismatch = !(id == DeviceType.Lun11M5CleanBoot);
                        break;
                    //GT-170+
                    case DeviceType.Lun11M6CleanBoot: //150
                        mismatch = !(id == DeviceType.Lun11M6);//0x97 //151
                        break;
                    case DeviceType.Lun11M6:
                        mismatch = !(id == DeviceType.Lun11M6CleanBoot);
                        break;

                    //FALCON
                    case DeviceType.FALCON:
                        // A FALCON device never matches a different requested type.
                        mismatch = true;
                        break;
                    //HYDRA-2 
                    case DeviceType.Granat2:
                        // A Granat2 device accepts any requested type, and types not listed here
                        // leave mismatch false.
                        break;
                }

                // Raises OnWrongDevice and then throws, so callers get an exception rather than a
                // false return.
                if (mismatch)
                {
                    OnWrongDevice(this, null);
                    throw new DeviceNotConnectedException(USBDeviceStrings.connected_device_not_suitable_for_configuration);
                }
            }
            else
            {
                ConfigCapatibility cp = new ConfigCapatibility();
                int config = 0;
                // Looks up the highest configurator number allowed for this device type. When the
                // lookup fails, no event fires and the method returns true.
                if (cp.GetCapatibility(receivedDevice.AppDeviceId, out config))
                {
                    // The types listed here skip the version and configurator checks and only
                    // raise OnCorrectDevice.
                    if (receivedDevice.AppDeviceId != DeviceType.Lun11CleanBoot &&
                        receivedDevice.AppDeviceId != DeviceType.Lun11MCleanBoot &&
                        receivedDevice.AppDeviceId != DeviceType.Lun11M3CleanBoot &&
                        receivedDevice.AppDeviceId != DeviceType.GT_VT_Z &&
                        receivedDevice.AppDeviceId != DeviceType.Lun11M4CleanBoot &&
                        receivedDevice.AppDeviceId != DeviceType.Lun11M5CleanBoot &&
                        receivedDevice.AppDeviceId != DeviceType.Lun11M6CleanBoot &&
                        receivedDevice.AppDeviceId != DeviceType.GT_BZ &&
                        receivedDevice.AppDeviceId != DeviceType.GT_DL &&
                        receivedDevice.AppDeviceId != DeviceType.GT_VGN &&
                        receivedDevice.AppDeviceId != DeviceType.GT_NL &&
                        receivedDevice.AppDeviceId != DeviceType.GT_DL2 &&
                        receivedDevice.AppDeviceId != DeviceType.Lun11M4 &&
                        receivedDevice.AppDeviceId != DeviceType.GT_TV &&
                        receivedDevice.AppDeviceId != DeviceType.SG2 &&
                        receivedDevice.AppDeviceId != DeviceType.KDU &&
                        receivedDevice.AppDeviceId != DeviceType.WAYI &&
                        receivedDevice.AppDeviceId != DeviceType.STXBTGSM &&
                        receivedDevice.AppDeviceId != DeviceType.BL &&
                        receivedDevice.AppDeviceId != DeviceType.GT_DL4)
                    {
                        // These types must report an application version of at least the minimum:
                        // ConstVerApp.Granat2 for Granat2, and 1 for CF20V2 and FALCON.
                        if ((receivedDevice.AppDeviceId == DeviceType.Granat2 || 
                             receivedDevice.AppDeviceId == DeviceType.CF20V2) ||
                            receivedDevice.AppDeviceId == DeviceType.FALCON)
                        {//Предыдущие версии отваливаются - требуем 1.0
                            int iver = 0;
                            // AppVersion is parsed as a whole decimal integer. Example: "0"
                            // against a minimum of 1 fails.
                            int version = int.Parse(receivedDevice.AppVersion);
                            if (receivedDevice.AppDeviceId == DeviceType.Granat2)
                                iver = ConstVerApp.Granat2;
                            if (receivedDevice.AppDeviceId == DeviceType.CF20V2)
                                iver = 1;
                            if (receivedDevice.AppDeviceId == DeviceType.FALCON)
                                iver = 1;
                            // Too old: raises EventErrorCompatibilityVersion if anyone subscribes
                            // and returns false without throwing.
                            if (version < iver)
                            {
                                if (EventErrorCompatibilityVersion != null)
                                    EventErrorCompatibilityVersion(this, null);
                                return false;
                            }
                        }
                        // The device's configurator number must not exceed the allowed one.
                        // Example: allowed 3, device 4 means wrong device; device 3 is correct.
                        if (!(receivedDevice.AppConfigurator > config))
                        {
                            OnCorrectDevice(this, null);
                            return true;
                        }
                        // Both mismatch events fire; the method then returns false, not an
                        // exception.
                        mismatch = true;
                        OnWrongDevice(this, null);
                        OnWrongCapatibility(this, null);
                    }
                    else
                        OnCorrectDevice(this, null);
                }
            }
            // Reached on an accepted type pair in the first branch, on the capability paths above
            // that do not return early, or after a capability mismatch.
            return !mismatch;
        }

        #endregion
        #region IDispose

        public void Dispose()
        {
            OnDispose();
        }

        /// <summary>
        /// Stops polling and closes the stream. Handlers created by GetConcreteHidDevice are not
        /// touched here.
        /// </summary>
        protected virtual void OnDispose()
        {
            timer.Dispose();
            if (_stream != null)
                _stream.Close();
        }

        #endregion
    }
}
