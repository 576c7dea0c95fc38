/*
 * Builds the main window's view model. The constructor holds a named mutex so only one instance
 * can run. It then loads language flags, remote error texts, operators, server settings and device
 * configuration models, and attaches handlers to the USB, serial-port, RS232 and
 * remote-configuration services before starting the USB and serial monitors. Monitor callbacks
 * update one shared connected-device object, and its lock status drives the ImagePcnLock picture
 * and text. The Workspaces collection is created lazily; it hooks each added workspace's close
 * request on the dispatcher and raises change notices for the device-type flags, which read the
 * current workspace's Id.
 */
#pragma warning disable IDE0060 // Удалите неиспользуемый параметр
#region using

using NorbeRex.CommonLib.Services;
using NorbeRex.DevicesSystem;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using RS232Device;
using SerialPortDevice;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using usbdevice;

using Configurator.CommonViewModel;
using Configurator.Core;
using Configurator.Helpers;
using Configurator.Model;
using Configurator.Properties;
using Configurator.Services.RemoteConfiguration;
using Configurator.Services.RemoteConfiguration.Enum;
using Configurator.View;

using Configurator.Services.RemoteReadKey;
using Microsoft.Win32;

using NorbeRex.CommonLib.Model;
using System.IO;

#endregion

namespace Configurator.ViewModel
{
    public partial class MainWindowViewModel : WorkspaceViewModel
    {
        /// <summary>
        /// This config worker is handed to the RequestService built in the constructor as its
        /// Config, so both share the same instance.
        /// </summary>
        private RabbitConfig.ConfigWorker _remoteRabbitConfigParam = new RabbitConfig.ConfigWorker();
        private ListCompanies.PcnListCompanies _pcnListCompanies = new ListCompanies.PcnListCompanies();
        /// <summary>
        /// Guard so only one compatibility dialog shows at a time. The handler clears it before
        /// opening the modal dialog and sets it again after the dialog returns, so a
        /// wrong-compatibility event arriving in between is skipped.
        /// </summary>
        private bool _errCompatibility = true;
        private bool _updateTowLunTk = false;

        private bool quickStartAlreadyUse = false;
        private Dictionary<int, Client> connecteClientsDictionary = new Dictionary<int, Client>();

        private WarningMsgBox wndWarningWriteLfu = null;

        /// <summary>
        /// The base gets the window title: the localized product name, GetNameAdd's suffix, a
        /// period and the localized version label, with the executing assembly version put in place
        /// of {0}.
        /// </summary>
        public MainWindowViewModel(string devicesPath,
                                   Dispatcher dispatcher,
                                   string arg) : base(string.Format(Languages.Language.Configurator + GetNameAdd() + ". " + Languages.Language.Version + ": {0}",
                                   System.Reflection.Assembly.GetExecutingAssembly().GetName().Version))
        {
            // Creating the mutex with initial ownership reports through notRestart whether this
            // process got it. False means another instance already holds the name, so this one
            // shows a notice and kills its own process, and none of the setup below runs.
            _notRestartMutex = new Mutex(true, _notRestartName, out bool notRestart);
            if (!notRestart)
            {
                var cur = System.Diagnostics.Process.GetCurrentProcess();
                string mess = string.Format(Languages.Language.AlreadyRunning, Languages.Language.Configurator, "\n");
                MessageBox.Show(Application.Current.MainWindow, mess, Languages.Language.Attention, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                cur.Kill();
            }
            else
            {
                if (_pcnListCompanies != null)
                {
                    // The company list is fetched on its own thread, started with false as its
                    // argument. The constructor then blocks the calling thread for one second
                    // before going on.
                    _threadGetListCompanies = new Thread(GetListCompanies);
                    _threadGetListCompanies.Start(false);
                    Thread.Sleep(1000);
                }

                currentDirExe = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // Any UpdateConfig.exe beside the executable is deleted at each start. File.Delete
                // does not throw when the file is absent.
                System.IO.File.Delete(currentDirExe + @"\UpdateConfig.exe");
                // An argument containing .xlf anywhere is kept as the configuration path opened at
                // the end of the constructor. Any other argument leaves the path empty, so nothing
                // is opened.
                if (arg.Contains(@".xlf"))
                    currentDirXlf = arg;
                else
                    currentDirXlf = string.Empty;

                _iRs232CountTabl = 0;
                // Each flag icon is paired with a two-letter language code, and the entries appear
                // in Images in the order added here.
                Images = new ObservableCollection<PicClass>();
                Images.Add(new PicClass { Img = new BitmapImage(new Uri("pack://application:,,,/Configurator;component/images/FlgRus.ico")), ImgName = "RU" });
                Images.Add(new PicClass { Img = new BitmapImage(new Uri("pack://application:,,,/Configurator;component/images/FlgUk.ico")), ImgName = "EN" });
                Images.Add(new PicClass { Img = new BitmapImage(new Uri("pack://application:,,,/Configurator;component/images/FlgSpain.ico")), ImgName = "ES" });
                Images.Add(new PicClass { Img = new BitmapImage(new Uri("pack://application:,,,/Configurator;component/images/FlgFran.ico")), ImgName = "FR" });
                Images.Add(new PicClass { Img = new BitmapImage(new Uri("pack://application:,,,/Configurator;component/images/FlgTurke.ico")), ImgName = "TR" });
                Images.Add(new PicClass { Img = new BitmapImage(new Uri("pack://application:,,,/Configurator;component/images/FlgPoland.ico")), ImgName = "PL" });   //29.01.21+
                Images.Add(new PicClass { Img = new BitmapImage(new Uri("pack://application:,,,/Configurator;component/images/FlgLatvia.ico")), ImgName = "LV" });   //26.05.21+
                Images.Add(new PicClass { Img = new BitmapImage(new Uri("pack://application:,,,/Configurator;component/images/FlgUkr.ico")), ImgName = "UA" });      // 10.08.23+

                // Remote error texts are indexed by error code 0 to 7. Code 0 maps to an empty
                // string, codes 3, 6 and 7 use fixed non-localized text, and the rest come from
                // localized resources.
                strErrRemote = new string[8];     //08.11.2016
                strErrRemote[0] = "";
                strErrRemote[1] = Languages.Language.ReadErrorDeviceArmed;
                strErrRemote[2] = Languages.Language.UnknownAddress;
                strErrRemote[3] = @"(code_3)Corrupted data";
                strErrRemote[4] = Languages.Language.ForbiddenInConfiguration;
                strErrRemote[5] = Languages.Language.ErrorWritingToDevice;
                strErrRemote[6] = @"(code_6) ???";
                strErrRemote[7] = @"(code_7) ???";

                // Window size is restored from the saved settings.
                HeightWindow = Settings.Default.WindowHeight;
                WidthWindow = Settings.Default.WindowWidth;

                OnReadAfterWriteEvent += FunReadAfterWrite;    //16.12.2019
                OnVersionCheckEvent += FunVersionCheck;    //09.04.2020
                OnVisibilParamsExtendEvent += OnParamsExtend;                           //11.04.2023

                LoadOperators();

                LoadServersConfig();

                _modalDialogHelper = new ModalDialogHelper();
                _resorceManager = new ConfiguratorResourceManager();
                _bridge = new AppEventBridge();

                // The device system receives the event bridge created just above. The request
                // service must exist before LoadDevices, which takes it as an argument; the loaded
                // models are then wrapped in a read-only collection.
                devicesSystem = new DevicesSystem(_bridge);

                _requestService = new RequestService { Config = _remoteRabbitConfigParam };

                _devices = new ReadOnlyCollection<ConfigurationViewModel>(devicesSystem.LoadDevices(devicesPath, _requestService).ToList());

                _dispatcher = dispatcher;

                // The version-check thread starts only when the CheckVersionConfig setting is on.
                if (Settings.Default.CheckVersionConfig)       //17.08.2020  проверка версий через сайт разработчика
                {
                    _threadUpdateConect = new Thread(GetConect);
                    _threadUpdateConect.Start(false);
                }

                // Handlers are attached before Start, so no connect, device-check or compatibility
                // event raised once monitoring begins arrives without a handler.
                _deviceMonitor.OnConnected += _deviceMonitor_OnConnected;       //19.09.2019
                _deviceMonitor.OnDisconnected += _deviceMonitor_OnDisconnected;
                _deviceMonitor.OnWrongDevice += _deviceMonitor_OnWrongDevice;
                _deviceMonitor.OnCorrectDevice += _deviceMonitor_OnCorrectDevice;
                _deviceMonitor.OnWrongCapatibility += _deviceMonitor_OnWrongCapatibility;
                _deviceMonitor.EventErrorCompatibilityVersion += OnErrorCompatibilityVersion;    // 12.11.2019:
                _deviceMonitor.EventErrorDeviceType += OnEventErrorDeviceType;

                _deviceMonitor.Start();

                _serialPortDeviceMonitor.OnConnected += _serialPortMonitor_OnConnected;       //03.03.2020
                _serialPortDeviceMonitor.OnDisconnected += _serialPortMonitor_OnDisconnected;
                _serialPortDeviceMonitor.OnGetDeviceInfo += _serialPortDeviceMonitor_OnGetDeviceInfo;

                _serialPortDeviceMonitor.Start();

                _rs232DeviceMonitor.EventDeviceConnect += OnConnectedRs232;         //21.08.2020
                _rs232DeviceMonitor.EventCorrectDevice += _deviceMonitorRS232_OnCorrectDevice;
                _rs232DeviceMonitor.EventWrongDevice += _deviceMonitorRS232_OnWrongDevice;
                // The RS232 monitor shares the USB wrong-compatibility handler, as does the remote
                // configuration service. Unlike the USB and serial monitors, it is not started in
                // this constructor.
                _rs232DeviceMonitor.EventWrongCapatibility += _deviceMonitor_OnWrongCapatibility;

                // SetComPort is split on spaces. A single entry such as "COM3" becomes the port
                // name; two or more entries such as "COM3 COM4" clear the name instead.
                string sCom = Settings.Default.SetComPort;
                string[] comList = sCom.Split(' ');
                int count = comList.Length;
                if (count > 1)
                    _rs232PortName = "";        //выбор порта по умолчанию (самый верхний)
                else
                    _rs232PortName = sCom;

                _remoteConfiguration = new RemoteConfigurationService();
                _remoteConfiguration.OnChangeStatus += OnRemoteConfigurationStatusChanged;              // 01.07.2020
                _remoteConfiguration.OnConfigurationReceived += OnRemoteConfigurationReceived;
                _remoteConfiguration.OnError += OnRemoteConfigurationError;
                _remoteConfiguration.OnServerNameReceived += OnRemoteConfigurationServerNameReceived;
                _remoteConfiguration.OnWriteAccepted += OnRemoteConfigurationWriteAccepted;
                _remoteConfiguration.OnProgressChanged += OnRemoteConfigurationChangeProgress;
                _remoteConfiguration.OnWrongCapatibility += _deviceMonitor_OnWrongCapatibility;
                _remoteConfiguration.OnNeedCloseRemoteConfigWindow += OnNeedCloseRemoteConfigWindow;

                //RabbitConfig           
                _USBworker = new BackgroundWorker();
                // USBDoWork runs on a pool thread. The progress and completion handlers are
                // marshalled to the starting thread when it has a synchronization context, and the
                // worker accepts cancellation requests.
                _USBworker.DoWork += USBDoWork;
                _USBworker.ProgressChanged += OnUsBworkerProgressChanged;
                _USBworker.RunWorkerCompleted += OnUsBworkerCompleted;
                _USBworker.WorkerReportsProgress = true;
                _USBworker.WorkerSupportsCancellation = true;

                Initialization();

                // Each unobserved task exception is flattened, every inner message is written to
                // the console, and the whole exception is marked observed with SetObserved.
                System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (sender, args) =>
                {
                    foreach (var exception in args.Exception.Flatten().InnerExceptions)
                    {
                        Console.WriteLine(@"Observed exception: " + exception.Message);
                    }
                    args.SetObserved();
                };

                // 4 * 60000 ms is a four-minute interval. Both timers repeat through AutoReset,
                // but they are only created here, not started.
                _timerUpdateLunTk = new System.Timers.Timer(4 * 60000);     //240000 мс измен. 14.10.24  обновление замка для ТК
                _timerUpdateLunTk.Elapsed += OnTimerUpdateLunTk;
                _timerUpdateLunTk.AutoReset = true;

                // 3 * 60000 ms gives a three-minute repeat interval for the remote-configuration
                // timer.
                _timerRemoteConf = new System.Timers.Timer(3 * 60000);      //180000 мс
                _timerRemoteConf.Elapsed += OnTimerRemoteConf;
                _timerRemoteConf.AutoReset = true;

                // Holds a boot and application version pair per device type. For example, LunTK
                // maps to boot version 2 and app version 4.
                _notUpdateLfu = new Dictionary<DeviceType, NotUpdateLfu>() { //Boot,  App
                    { DeviceType.LST_1T_SUPRIM_AB, new NotUpdateLfu { BootVersion = 4, AppVersion = 6}} ,
                    { DeviceType.LST_1TR, new NotUpdateLfu { BootVersion = 11, AppVersion = 20}},
                    { DeviceType.LunTK, new NotUpdateLfu { BootVersion = 2, AppVersion = 4}} };

                //ImagePcnLock[0] 'белый'                                                     
                Bitmap bm = new Bitmap(32, 32);
                // The blank 32x32 bitmap is encoded to PNG in memory, and the stream is rewound to
                // 0 so BitmapImage reads it from the start. The result is the default lock
                // picture.
                var memoryStream = new MemoryStream();
                bm.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                memoryStream.Position = 0;

                var bitmapimage = new BitmapImage();
                bitmapimage.BeginInit();
                bitmapimage.StreamSource = memoryStream;
                bitmapimage.EndInit();

                // Index 0 is shown for any status not listed in ImagePcnLock, index 1 for banned
                // statuses and index 2 for locked ones.
                _pcnLock = new BitmapImage[3];
                _pcnLock[0] = bitmapimage;
                _pcnLock[1] = new BitmapImage(new Uri("pack://application:,,,/Configurator;component/images/bannedPcn.jpg"));
                _pcnLock[2] = new BitmapImage(new Uri("pack://application:,,,/Configurator;component/images/lockedPcn.ico"));

                // The .xlf file is opened last, after devices, monitors, services and images all
                // exist.
                if (currentDirXlf.Contains(@".xlf"))
                {
                    OpenConfiguration(currentDirXlf);
                    System.Diagnostics.Debug.Print("dir >>> " + currentDirXlf + " <<<");
                }

                // The write-config link starts collapsed; its string is the name of the Visibility
                // value.
                GtLinkWriteConfig = Visibility.Collapsed.ToString();
            }
        }

        private Dictionary<DeviceType, ParamsConnectedDevice> _pcd = new Dictionary<DeviceType, ParamsConnectedDevice>();

        /// <summary>
        /// A single connected-device object shared by the monitor handlers. They set its
        /// WrongDevice flag, and ImagePcnLock reads its StatusPcnLock.
        /// </summary>
        private readonly Configurator.Model.LocalConnectedDevice _connectedDevice = new Configurator.Model.LocalConnectedDevice(null);     // 05.10.2020
        /// <summary>
        /// Field initializers run before the constructor body, so these monitors already exist when
        /// their handlers are attached. The USB monitor also receives the current UI culture name.
        /// </summary>
        private readonly USBDeviceMonitor _deviceMonitor = new USBDeviceMonitor(1155, new[] { 22352, 22353, 22354, 22355 }, Thread.CurrentThread.CurrentUICulture.Name);
        private readonly SerialPortDeviceMonitor _serialPortDeviceMonitor = new SerialPortDeviceMonitor(3725, 35);
        private readonly RS232DeviceMonitor _rs232DeviceMonitor = new RS232DeviceMonitor(250);
        #region Null state
        private RemoteConfigurationUserArgs _remoteConfigurationUserArgs = new RemoteConfigurationUserArgs();
        #endregion

        #region Timers

        private MyMessageBox _waitUpdLunTk = null;

        #endregion
        #region Final state

        private String _comname = "";
        private String _comvisibile = Visibility.Hidden.ToString();

        private void OnNeedCloseRemoteConfigWindow(object sender, EventArgs e)
        {
            CloseRemoteConfigurationWindow();
        }

        private void _deviceMonitor_OnWrongCapatibility(object sender, EventArgs e)
        {
            // The dialog runs inside an action passed to MainDispatcher at Normal priority.
            // Showing it and closing both remote windows therefore go through the dispatcher,
            // whichever thread raised the event.
            Action action = () =>    // 12.11.2019
            {
                if (_errCompatibility)
                {
                    _errCompatibility = false;

                    // ShowDialog is modal, so the flag is restored and the two remote windows are
                    // closed only after the user dismisses the dialog.
                    _modalDialogHelper.ShowDialog<GoToDownloadNewVersionViewModel>(new GoToDownloadNewVersionView(), new GoToDownloadNewVersionViewModel());

                    _errCompatibility = true;
                    CloseRemoteRabbitConfigWindow();
                    CloseRemoteConfigurationWindow();
                }
            };
            MainDispatcher(DispatcherPriority.Normal, action, true);
        }

        private void _deviceMonitor_OnCorrectDevice(object sender, EventArgs e)
        {
            // Correct-device and wrong-device events only toggle WrongDevice on the shared
            // connected-device object.
            _connectedDevice.WrongDevice = false;       //25.09.2020
        }

        private void _deviceMonitor_OnWrongDevice(object sender, EventArgs e)
        {
            _connectedDevice.WrongDevice = true;     //25.09.2020
        }

        public ObservableCollection<WorkspaceViewModel> Workspaces
        {
            get
            {
                // Created on first access. The CollectionChanged handler is attached once, when
                // the collection is created.
                if (_workspaces == null)
                {
                    _workspaces = new ObservableCollection<WorkspaceViewModel>();
                    _workspaces.CollectionChanged += OnWorkspacesChanged;
                }

                return _workspaces;
            }
        }
        public int WorkSpaceIndex
        {
            get
            {
                // Reads CurrentPosition from the default collection view, stores it in
                // _workSpaceIndex and returns a fresh read of the same position. The setter stores
                // the value and then calls workspace_ItemChange.
                _workSpaceIndex = GetworkSpaceIndex();
                return GetworkSpaceIndex();
            }
            set
            {
                _workSpaceIndex = value;
                workspace_ItemChange();
            }
        }

        public string TextPcnLock { get; set; }
        public bool VisibleTextPcnLock { get; set; }

        public BitmapImage ImagePcnLock
        {
            get
            {
                // Status 0xAA, 0xBB or 0xCC gives the locked picture, with 0xBB choosing the
                // voice-off wording. 0x55 and 0x77 give the banned picture. Any other value hides
                // the text and returns the blank image. The lock cases also set TextPcnLock and
                // raise its change notice.
                var stLock = _connectedDevice.StatusPcnLock;

                switch (stLock)
                {
                    case 0xAA:
                    case 0xBB:
                    case 0xCC:
                        VisibleTextPcnLock = true;
                        TextPcnLock = stLock == 0xBB ? Languages.Language.PcnLockedVoiceOff : Languages.Language.PcnLocked;
                        OnPropertyChanged(@"TextPcnLock");
                        return _pcnLock[2];

                    case 0x55:
                    case 0x77:
                        VisibleTextPcnLock = true;
                        TextPcnLock = Languages.Language.PcnBanned;
                        OnPropertyChanged(@"TextPcnLock");
                        return _pcnLock[1];

                    default:
                        VisibleTextPcnLock = false;
                        return _pcnLock[0];
                }
            }
        }

        public bool Lun11Devices
        {
            get
            {
                // True only when the current workspace is a ConfigurationViewModel whose Id is one
                // of the listed types; false when the current workspace is not one.
                var vm = GetCurrentWorkspace() as ConfigurationViewModel;
                return vm != null && (vm.Id == DeviceType.LST_1T_A || vm.Id == DeviceType.LST_1T_S ||
                                      vm.Id == DeviceType.LST_1T_A5 || vm.Id == DeviceType.LST_1T_S5 ||
                                      vm.Id == DeviceType.LST_1T_A_V20 || vm.Id == DeviceType.LST_1T_S_V20 ||
                                      vm.Id == DeviceType.LST_1T_A5_V20 || vm.Id == DeviceType.LST_1T_S5_V20 ||
                                      vm.Id == DeviceType.LST_1T_C5 || vm.Id == DeviceType.LST_1T_C ||
                                      vm.Id == DeviceType.LST_2TKV_SA || vm.Id == DeviceType.LST_2TKV_CA ||
                                      vm.Id == DeviceType.LST_1TK_S || vm.Id == DeviceType.LST_1TK_A ||
                                      vm.Id == DeviceType.LST_1TK_S5 || vm.Id == DeviceType.LST_1TK_A5 ||
                                      vm.Id == DeviceType.LunTK || vm.Id == DeviceType.RFU ||
                                      vm.Id == DeviceType.LunTKm2 || vm.Id == DeviceType.LST_1TK_C ||
                                      vm.Id == DeviceType.LST_1T_SUPRIM_AB || vm.Id == DeviceType.LST_1T_ACC ||
                                      vm.Id == DeviceType.LST_1T_A_RB || vm.Id == DeviceType.LST_1T_A5_RB ||
                                      vm.Id == DeviceType.LST_1T_A_V20_RB || vm.Id == DeviceType.LST_1T_A5_V20_RB ||
                                      vm.Id == DeviceType.LST_1T_A_V20_GS || vm.Id == DeviceType.LST_1T_A5_V20_GS ||
                                      vm.Id == DeviceType.LST_1T_A_GS || vm.Id == DeviceType.LST_1T_A5_GS ||
                                      vm.Id == DeviceType.LST_1T_A_RB_GS || vm.Id == DeviceType.LST_1T_A5_RB_GS ||
                                      vm.Id == DeviceType.LST_1T_A_V20_RB_GS || vm.Id == DeviceType.LST_1T_A5_V20_RB_GS ||
                                      vm.Id == DeviceType.LST_1TK_S_KVANT || vm.Id == DeviceType.LST_1TK_S5_KVANT ||
                                      vm.Id == DeviceType.LST_1TR || vm.Id == DeviceType.LST_2TV);
            }
        }

        public bool Lun19Device
        {
            get
            {
                var vm = GetCurrentWorkspace() as ConfigurationViewModel;
                return vm != null && (vm.Id == DeviceType.Lun19);
            }
        }

        public bool LunTKDevices
        {
            get
            {
                var vm = GetCurrentWorkspace() as ConfigurationViewModel;
                // True for a configuration workspace whose Id is neither LunTK nor LunTKm2.
                // NotLunTKDevices below gives the opposite for configuration workspaces, and both
                // are false when there is none.
                return vm != null && (vm.Id != DeviceType.LunTK && vm.Id != DeviceType.LunTKm2);
            }
        }

        public bool NotLunTKDevices
        {
            get
            {
                var vm = GetCurrentWorkspace() as ConfigurationViewModel;
                return vm != null && ((vm.Id == DeviceType.LunTK) || (vm.Id == DeviceType.LunTKm2));
            }
        }

        public bool VisibleSimParamRead
        {
            get
            {
                var vm = GetCurrentWorkspace() as ConfigurationViewModel;
                // True only for configuration workspaces of type LST_1TK_S or LST_1T_A_RB_GS.
                return vm != null && ((vm.Id == DeviceType.LST_1TK_S) || (vm.Id == DeviceType.LST_1T_A_RB_GS));
            }
        }

        public int SelectPage { get => _selectPage; 
            set
            {
                _selectPage = value;
                // The extended-params event is raised for any page except -1; setting -1 only
                // stores the value.
                if (_selectPage != -1)
                {
                    if (OnVisibilParamsExtendEvent != null) OnVisibilParamsExtendEvent(this, new EventArgs());//11.04.2023
                }
            }
        }
        public bool RemoteConfigIsEnable { get => _remoteConfigIsEnable; set => _remoteConfigIsEnable = value; }
        public string GtLinkWriteConfig { get => _gtLinkWriteConfig; set { _gtLinkWriteConfig = value; OnPropertyChanged("GtLinkWriteConfig"); } }
        public string NotGtLinkWriteConfig { get => _notGtLinkWriteConfig; set { _notGtLinkWriteConfig = value; OnPropertyChanged("NotGtLinkWriteConfig"); } }

        private int GetworkSpaceIndex()
        {
            // CurrentPosition is -1 when the view has no current item, for example before anything
            // is selected.
            var collectionView = CollectionViewSource.GetDefaultView(Workspaces);
            return collectionView.CurrentPosition;
        }

        private void OnWorkspacesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // For each added workspace, attaching the close handler and bumping the index are
            // dispatched together. WorkSpaceIndex++ reads the view position and sets it plus one
            // (for example 0 becomes 1), so workspace_ItemChange runs once per added workspace.
            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (WorkspaceViewModel workspace
                    in e.NewItems)
                {
                    Action action = () =>    // 12.11.2019
                    {
                                    workspace.RequestClose += OnWorkspaceRequestClose;
                                    WorkSpaceIndex++;
                    };
                    MainDispatcher(DispatcherPriority.Normal, action, true);
                }
            }

            // These notices follow every collection change, removals included, because each flag
            // is computed from whichever workspace is current.
            OnPropertyChanged(@"Lun11Devices");     //09.01.2018
            OnPropertyChanged(@"Lun19Device");      //09.01.2018 
            OnPropertyChanged(@"LunTKDevices");     //29.04.2020
            OnPropertyChanged(@"NotLunTKDevices");  //03.12.2020 

            OnPropertyChanged(@"VisibleSimParamRead");
        }

        #endregion
    }
}
