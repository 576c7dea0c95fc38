/*
 * Reads and writes device configuration remotely through a cloud messaging client, and keeps an
 * encrypted local copy of the security-company list. RemoteRabbitCommand creates a fresh
 * RemoteRabbitConfig, a socket and a dialog view model whose command calls DoRemoteRabbitRead or
 * DoRemoteRabbitWrite. ShowRemoteRabbitConfigWindow relies on these objects, so the command must
 * be built first. Both operations check the password, ask the control center for the device's id
 * over the socket, set up the client and subscribe the handlers. Read chunks are assembled in
 * mainConfigBuf by OnEndReceiveRead, checked with CRC32 and loaded. Write progress arrives in
 * OnEndReceiveWrite. Failure events close the window and raise errors on the UI thread through
 * MainDispatcher.
 */
using Configurator.CommonViewModel;
using Configurator.Core;
using Configurator.Core.Extensions;
using Configurator.Exceptions;
using Configurator.Helpers;
using Configurator.Infrastructure;
using Configurator.Model;
using Configurator.Properties;
using Configurator.Services.RemoteConfiguration;
using Configurator.Services.RemoteConfiguration.Enum;
using Configurator.View;
using Languages;
using ListCompanies;
using Newtonsoft.Json;
using NorbeRex.CommonLib.Services;
using NorbeRex.CommonLib.Utils;
using Configurator.Services.RemoteReadKey;
using NorbeRex.DevicesSystem;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using RabbitConfig;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Timer = System.Timers.Timer;

namespace Configurator.ViewModel
{
    public partial class MainWindowViewModel : WorkspaceViewModel
    {

        #region RabbitConfigf=used
        #region Fields 
        private RemoteRabbitConfig _remoteRabbitConfig;
        private RemoteRabbitConfigView _remoteRabbitConfigWindow;
        private RemoteRabbitConfigViewModel _remoteRabbitConfigViewModel;
        private Thread _threadGetListCompanies;
        private bool _comPortPage;
        private int _cntUpdLunTk;
        private bool _notShowUpdateWindow;
        private QuickStartGranat2ViewModel _quickStartGranat2ViewModel;
        private QuickStartGranat2View _quickStartGranat2View;
        private Dictionary<DeviceType, NotUpdateLfu> _notUpdateLfu;
        private int _iRs232CountTabl;
        /// <summary>
        /// Folder name relative to the executable directory; OnGetList builds the same folder path
        /// for CompanyList.txt directly.
        /// </summary>
        private const string DirLfu = "\\DevicesLfu\\";
        private List<string> modelFilesLfu;
        private static Mutex _notRestartMutex;
        /// <summary>
        /// Name of the mutex held in _notRestartMutex.
        /// </summary>
        private const string _notRestartName = "{02FE11E4-3E0D-4a80-9dCD-5d0b1223921bf1e6}";
        private AppEventBridge _bridge;
        private string currentDirExe;
        private string currentDirXlf;
        private BitmapImage[] _pcnLock;
        private int _selectPage;
        private bool _remoteConfigIsEnable;
        private string _gtLinkWriteConfig;
        private string _notGtLinkWriteConfig;
        private readonly BackgroundWorker _USBworker;
        /// <summary>
        /// Current configurations list, in the same IConfigurationDto form that the key factories
        /// return.
        /// </summary>
        private IList<IConfigurationDto> _configurations;
        private double _currentLength;
        private LocalOperation _currentOperation;
        private ConfigurationViewModel _currentWorkspace;
        private double _overall;
        private int _indexSelectPage;
        private readonly IConfigurationService _remoteConfiguration;
        private Am11ConfigurationViewModel _am11ConfigurationViewModel;
        private AM11ConfigurationView _am11ConfigurationWindow;
        private OpenComPortViewModel _openComPortViewModel;
        private OpenComPortView _openComPortWindow;
        private bool _canDoRemoteOperation;
        private RemoteConfigurationView _remoteConfigWindow;
        private RemoteConfigurationSocket _remoteConfigurationSocket;
        private RemoteConfigurationViewModel _remoteConfigurationViewModel;
        private int _cntBlocks;
        private int _amountBlocks;
        private double _delta;
        private string[] strErrRemote;
        private GET_M _getM;
        private bool _versionCheckLfu;
        private bool _wndErr;
        private Timer _timerRemoteConf;
        private Timer _timerUpdateLunTk;
        private int _lun19ReadSizeConf;
        private Dictionary<string, string> _filesMd5;
        private readonly Dispatcher _dispatcher;
        private readonly Window _view;
        private FirmwareProxy _firmware;
        private ObservableCollection<WorkspaceViewModel> _workspaces;
        private string _rs232PortName;
        private readonly ModalDialogHelper _modalDialogHelper;
        private readonly ConfiguratorResourceManager _resorceManager;
        private OperatorViewModel[] m_Operators;
        private ProgressBarWindow pbw;
        private readonly ReadOnlyCollection<ConfigurationViewModel> _devices;
        private RequestService _requestService;
        private readonly NorbeRex.DevicesSystem.DevicesSystem devicesSystem;
        private CommandViewModel _defaultOperators;
        private CommandViewModel _defaultsCommand;
        private CommandViewModel _newCommand;
        private CommandViewModel _openAM11Configurator;
        private CommandViewModel _openCommand;
        private CommandViewModel _openFirmwareCommand;
        private CommandViewModel _readCommand;
        private CommandViewModel _remoteReadCommand;
        private CommandViewModel _remoteReadKeysCommand;
        private CommandViewModel _remoteSimParamReadCommand;
        private CommandViewModel _remoteReadKeysWithoutPCNCommand;
        private CommandViewModel _remoteReadWithoutPCNCommand;
        private CommandViewModel _remoteWriteCommand;
        private CommandViewModel _remoteWriteKeysCommand;
        private CommandViewModel _remoteWriteKeysWithoutPCNCommand;
        private CommandViewModel _remoteWriteWithoutPCNCommand;
        private CommandViewModel _saveCommand;
        private CommandViewModel _saveFirmwareCommand;
        private CommandViewModel _showConnectionSettingsCommand;
        private CommandViewModel _showSettingsCommand;
        private CommandViewModel _writeCommand;
        private CommandViewModel _writeMainConfigCommand;
        private CommandViewModel _writeKeysConfigCommand;
        private CommandViewModel _showAboutCommand;
        private CommandViewModel m_UndoEditCommand;
        private CommandViewModel _openJournalWindow;
        private JournalsWindow _JournalWindow;
        private JournalViewModel _journalViewModel;
        private byte[] journalbuffer;
        private CommandViewModel _remoteConnectCommand;
        private CommandViewModel _remoteResetCommand;
        private int _workSpaceIndex;
        private CommandViewModel _eraseJournal;
        private CommandViewModel _compareConfigs;
        private List<IConfigurationDto> localConfig;
        private bool _binEnable;
        /// <summary>
        /// Worker running GetConect. Both OnGetVersion and its dialog-close callback stop it and
        /// clear the field.
        /// </summary>
        private Thread _threadUpdateConect;
        /// <summary>
        /// Wait window closed by OnCloseWaitWindow once GetConect has a result.
        /// </summary>
        private WaitControlView _waitControlViev;
        /// <summary>
        /// Server directory whose detailed listing GetConect searches for update packages.
        /// </summary>
        private const string LinkConfig = "ftp://updates.example/softupd/";
        /// <summary>
        /// Package name prefix. The version text starts right after it and ends at ".zip".
        /// </summary>
        private const string FileConfig = "Configurator11_";
        #endregion

        #region Private members
        /// <summary>
        /// Получить список компаний 
        /// </summary>
        /// <param name="ob"></param>
        private void GetListCompanies(object ob)
        {
            // The list arrives through events: OnGetList receives the companies and
            // OnGetLisException receives errors. Both dispatch their work to the UI thread.
            _pcnListCompanies.EventGetLisException += OnGetLisException;
            _pcnListCompanies.EventList += OnGetList;
            _pcnListCompanies.RunReadList();
        }
        private void OnGetList(object sender, GenericEventArgs<SecurityCompany[]> e)
        {
            Action x = () =>
            {
                DictionarySingleton dictionary = DictionarySingleton.Instance;
                Crypto crypto = new Crypto("CRYPTO_KEY_PLACEHOLDER");
                string exeFolder = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);//корневая папка откуда запускается программа
                String path = exeFolder + @"\DevicesLfu\CompanyList.txt";
                // An empty server answer falls back to the cached file. DataFrom records the
                // source: 0 means fresh from the server, 3 means loaded from the cache, 2 means
                // the cache did not deserialize, and 1 means there is no cache file.
                if ((e.Value.Length) == 0)
                {
                    if (path != null && File.Exists(path))
                    {
                        string st = "";
                        using (FileStream fs = new FileStream(path, FileMode.Open))
                        {
                            using (StreamReader reader = new StreamReader(fs))
                            {
                                try
                                {
                                    // The cache is Base64 text of the encrypted JSON. Decode or
                                    // decrypt errors are only printed, which leaves st empty.
                                    byte[] encrypted = Convert.FromBase64String(reader.ReadToEnd());
                                    st = crypto.Decrypt(encrypted);
                                }
                                catch (Exception ex)
                                {
                                    Debug.Print(ex.Message);
                                }
                            }
                        }
                        DictionarySingleton saved = JsonConvert.DeserializeObject<DictionarySingleton>(st);
                        if (saved != null)
                        {
                            // Cached pairs overwrite entries with the same key in the singleton;
                            // other keys are kept.
                            foreach (KeyValuePair<string, string> pair in saved.Data)
                            {
                                dictionary.Data[pair.Key] = pair.Value;
                            }
                            dictionary.DataFrom = 3;
                        }
                        else
                            dictionary.DataFrom = 2;
                    }
                    else
                        dictionary.DataFrom = 1;
                }
                else
                {
                    // Server entries are merged by company Id. The whole singleton is then
                    // serialized, encrypted and written, and FileMode.Create replaces the previous
                    // cache. The reader above decodes Base64, so Encrypt's output must be Base64
                    // text for the cache to load again.
                    foreach (SecurityCompany company in e.Value)
                    {
                        dictionary.Data[company.Id] = company.Name;
                    }
                    dictionary.DataFrom = 0;
                    string st = JsonConvert.SerializeObject(dictionary);
                    using (FileStream fs = new FileStream(path, FileMode.Create))
                    {
                        using (StreamWriter writer = new StreamWriter(fs))
                        {
                            writer.Write(crypto.Encrypt(st));
                        }
                    }
                }
            };
            MainDispatcher(DispatcherPriority.Normal, x, false);
        }
        private void OnGetLisException(object sender, GenericEventArgs<string> e)
        {
            Action x = () =>
            {
                // Thrown inside the dispatched action so that the error surfaces on the UI thread
                // rather than on the thread that raised the event.
                throw new RemoteConfigurationException(e.Value);
            };
            MainDispatcher(DispatcherPriority.Normal, x, false);
        }
        private void RemoteRabbitCommand(RemoteConfigurationType remoteConfigurationType, DeviceType id)
        {
            // A new client and socket are made for each command, so the handlers that
            // DoRemoteRabbitRead or Write subscribe attach to this instance only. The flag set
            // here is cleared by those methods once their checks pass.
            _canDoRemoteOperation = true;
            _remoteRabbitConfig = new RemoteRabbitConfig();
            _remoteConfigurationSocket = new RemoteConfigurationSocket();

            Visibility modemViewModelVisibility = Visibility.Collapsed;
            Action<Object> actionRemote;
            string strStatus;
            // Read and ReadKeys share DoRemoteRabbitRead, and the type decides which size is
            // requested. Write and WriteKeys share DoRemoteRabbitWrite. Any other type falls back
            // to a plain configuration read.
            switch (remoteConfigurationType)
            {
                case RemoteConfigurationType.Read:
                    actionRemote = _ => DoRemoteRabbitRead(remoteConfigurationType);
                    strStatus = Languages.Language.ReadConfig;
                    break;
                case RemoteConfigurationType.ReadKeys:
                    actionRemote = _ => DoRemoteRabbitRead(remoteConfigurationType);
                    strStatus = Languages.Language.ReadKeyConfiguration;
                    break;
                case RemoteConfigurationType.Write:
                    actionRemote = _ => DoRemoteRabbitWrite(remoteConfigurationType);
                    strStatus = Languages.Language.WriteConfig;
                    break;
                case RemoteConfigurationType.WriteKeys:
                    actionRemote = _ => DoRemoteRabbitWrite(remoteConfigurationType);
                    strStatus = Languages.Language.WriteKeyConfiguration;
                    break;
                default:
                    actionRemote = _ => DoRemoteRabbitRead(RemoteConfigurationType.Read);
                    strStatus = Languages.Language.ReadConfig;
                    break;
            }
            // The dialog's single command carries the status text chosen above and runs
            // actionRemote when CanDoRemoteOperation allows it.
            _remoteRabbitConfigViewModel = new RemoteRabbitConfigViewModel(new CommandViewModel(strStatus, new RelayCommand(actionRemote, param => CanDoRemoteOperation())), modemViewModelVisibility, _remoteRabbitConfigParam);
        }

        private void ShowRemoteRabbitConfigWindow(bool ifreadwriteKeys)
        {
            _remoteRabbitConfigWindow = new RemoteRabbitConfigView();
            _remoteRabbitConfigViewModel.IsEnabledCancel = true;
            _remoteRabbitConfigViewModel.HeightRemoteRequest = 0;
            // Closing the dialog cancels the client's token and closes the socket. This is the
            // only cancellation path for a transfer that is still running.
            _modalDialogHelper.ShowDialog(_remoteRabbitConfigWindow, _remoteRabbitConfigViewModel, (_) =>
            {
                _remoteRabbitConfig.CancelTokenSource.Cancel();
                if (_remoteConfigurationSocket != null)
                    _remoteConfigurationSocket.Close();
            },
                Application.Current.MainWindow);
        }

        /// <summary>
        /// The handlers run on other threads, so Close is invoked on the window's dispatcher. The
        /// null check covers a call made before the window has been shown.
        /// </summary>
        private void CloseRemoteRabbitConfigWindow()
        {
            if (_remoteRabbitConfigWindow != null)
            {
                Action x = () => _remoteRabbitConfigWindow.Close();
                _remoteRabbitConfigWindow.Dispatcher.Invoke(DispatcherPriority.Normal, x);
            }
        }

        private void DoRemoteRabbitRead(RemoteConfigurationType remoteConfigType)
        {
            Action x = () =>
            {
                DeviceType id = _connectedDevice.ID;
                // The entered password plus the salt is MD5-hashed and compared with the stored
                // hash. A mismatch throws before any network access.
                string remotePass = _remoteRabbitConfigParam.RemotePassword + SettingsViewModel.PasswordSalt;
                string checkRemotepass = Lun11Extensions.ToMD5Hash(remotePass);
                if (checkRemotepass != Settings.Default.RemoteConfigurationPassword)
                {
                    throw new IncorrectPasswordException(Language.IncorrectPassword);
                }
                string deviceId = _remoteRabbitConfigParam.DeviceId;
                if (string.IsNullOrEmpty(deviceId))
                {
                    throw new RemoteConfigurationException(Language.DeviceNotFound);
                }
                _canDoRemoteOperation = false;

                // The control center is asked for the device's id. The reply prefix is stripped,
                // and an empty remainder means the device is unknown; the raw reply goes to
                // Analyze before the exception.
                _remoteConfigurationSocket.Connect(Settings.Default.RemoteConfigurationComputer, Settings.Default.ControlCenterPort);


                _remoteConfigurationSocket.Send("GetDeviceIPorCpId:" + deviceId);
                var buffer = _remoteConfigurationSocket.Receive();
                string cpidstr = System.Text.Encoding.ASCII.GetString(buffer);
                cpidstr = cpidstr.Replace("Configurator:DeviceIPorCpId|", "");


                if (cpidstr == string.Empty)
                {
                    _remoteConfiguration.Analyze(buffer);
                    throw new RemoteConfigurationException(Language.DeviceNotFound);
                }
                _remoteRabbitConfigViewModel.ShowProgress = true;
                _remoteRabbitConfigViewModel.Status = Language.WaitingRemote;
                // Exactly one size is set: the main-configuration length for Read, otherwise the
                // keys length. The client uses it to know how much to request.
                _remoteRabbitConfig.ReadCnfgSize = 0;
                _remoteRabbitConfig.ReadKeysSize = 0;
                if (remoteConfigType == RemoteConfigurationType.Read)
                    _remoteRabbitConfig.ReadCnfgSize = MainConfigurationToBuffer().Length;
                else
                    _remoteRabbitConfig.ReadKeysSize = AdditionalConfigurationToBuffer().Length;
                // The device id is "lun_" plus the returned id. CheckCloudServer chooses the
                // built-in cloud host; otherwise the host comes from CloudServerAddressName.
                _remoteRabbitConfig.Config.DeviceId = "lun_" + cpidstr;
                string HostTemp = Settings.Default.CheckCloudServer ? "iot.cloud.example" : Settings.Default.CloudServerAddressName;

                _remoteRabbitConfig.Config.Host = HostTemp;
                _remoteRabbitConfig.DevId = id;
                // Subscribes to the client created by RemoteRabbitCommand. RunRead starts the
                // transfer, and results come back through OnEndReceiveRead.
                _remoteRabbitConfig.EventIncorrectDeviceType += OnIncorrectDeviceType;
                _remoteRabbitConfig.EventErrorCompatibilityParamM += _deviceMonitor_OnWrongCapatibility;
                _remoteRabbitConfig.EventErrorCompatibilityVersion += OnErrorCompatibilityVersion;
                _remoteRabbitConfig.EndReceiveRead += OnEndReceiveRead;
                _remoteRabbitConfig.EventWorkerException += OnWorkerException;
                _remoteRabbitConfig.RunRead();
            };
            MainDispatcher(DispatcherPriority.Normal, x, true);
        }

        private void DoRemoteRabbitWrite(RemoteConfigurationType remoteConfigType)
        {
            Action x = () =>
            {
                DeviceType id = _connectedDevice.ID;
                string remotePass = _remoteRabbitConfigParam.RemotePassword + SettingsViewModel.PasswordSalt;
                string checkRemotepass = Lun11Extensions.ToMD5Hash(remotePass);
                if (checkRemotepass != Settings.Default.RemoteConfigurationPassword)
                {
                    throw new IncorrectPasswordException(Language.IncorrectPassword);
                }
                string deviceId = _remoteRabbitConfigParam.DeviceId;
                if (string.IsNullOrEmpty(deviceId))
                {
                    throw new RemoteConfigurationException(Language.DeviceNotFound);
                }
                _canDoRemoteOperation = false;

                _remoteConfigurationSocket.Connect(Settings.Default.RemoteConfigurationComputer, Settings.Default.ControlCenterPort);
                _remoteConfigurationSocket.Send("GetDeviceIPorCpId:" + deviceId);
                var buffer = _remoteConfigurationSocket.Receive();
                string cpidstr = System.Text.Encoding.ASCII.GetString(buffer);
                cpidstr = cpidstr.Replace("Configurator:DeviceIPorCpId|", "");

                if (cpidstr == string.Empty)
                {
                    _remoteConfiguration.Analyze(buffer);
                    throw new RemoteConfigurationException(Language.DeviceNotFound);
                }
                _remoteRabbitConfigViewModel.ShowProgress = true;
                _remoteRabbitConfigViewModel.Status = Language.WaitingRemote;
                // Write type 0 means the main configuration and 1 means the keys. The same byte
                // tells AddCrcToBuff which buffer to build and the client which kind of write it
                // is.
                byte remoteType = (byte)(remoteConfigType == RemoteConfigurationType.Write ? 0 : 1);
                _remoteRabbitConfig.WriteType = remoteType;
                byte[] writeBuffer = AddCrcToBuff(remoteType);

                _remoteRabbitConfig.Config.DeviceId = "lun_" + cpidstr;
                string tmpHost = Settings.Default.CheckCloudServer ? "iot.cloud.example" : Settings.Default.CloudServerAddressName;
                _remoteRabbitConfig.Config.Host = tmpHost;

                _remoteRabbitConfig.DevId = id;
                _remoteRabbitConfig.EventIncorrectDeviceType += OnIncorrectDeviceType;
                _remoteRabbitConfig.EventErrorCompatibilityParamM += _deviceMonitor_OnWrongCapatibility;
                _remoteRabbitConfig.EventErrorCompatibilityVersion += OnErrorCompatibilityVersion;
                _remoteRabbitConfig.EndReceiveWrite += OnEndReceiveWrite;
                _remoteRabbitConfig.EventWorkerException += OnWorkerException;
                // Sends the buffer that AddCrcToBuff built. Progress and the result come back
                // through OnEndReceiveWrite.
                _remoteRabbitConfig.RunWrite(writeBuffer);
            };
            MainDispatcher(DispatcherPriority.Normal, x, false);
        }

        private void OnIncorrectDeviceType(object sender, GenericEventArgs<string> e)
        {
            Action x = () =>
            {
                _remoteRabbitConfigViewModel.ShowProgress = false;
                CloseRemoteRabbitConfigWindow();
                // Reported as WrongDevice after the progress display and the window are closed.
                OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.WrongDevice));
            };

            MainDispatcher(DispatcherPriority.Normal, x, false);
        }

        private void OnWorkerException(object sender, GenericEventArgs<string> e)
        {
            Action x = () =>
            {
                _remoteRabbitConfigViewModel.ShowProgress = false;
                CloseRemoteRabbitConfigWindow();
                // A device that reports itself armed gets a dedicated message. Unreachable cloud
                // endpoints inside "Error in MainTask:" also get one. Other MainTask errors are
                // shown in the exception dialog, and any other text is thrown as it stands.
                if (e.Value.Contains("DeviceError:") && e.Value.Contains("is armed"))
                    throw new RemoteConfigurationException(Language.ReadErrorDeviceArmed);
                if (e.Value.Contains("Error in MainTask:"))
                {
                    if (e.Value.Contains("None of the specified endpoints were reachable"))
                        throw new RemoteConfigurationException(Language.NoConnectCloudServe);
                    ShowRabbitConfigException(e.Value);
                }
                else
                    throw new RemoteConfigurationException(e.Value);
            };
            MainDispatcher(DispatcherPriority.Normal, x, false);
        }

        private void ShowRabbitConfigException(string str)
        {
            var exceptionView = new ExceptionRabbitConfigView();
            var vm = new ExceptionRabbitConfigViewModel(str);
            // Only displays the error text. The dialog result does not change any state.
            _modalDialogHelper.ShowDialog(exceptionView, vm, returnedViewModel =>
            {
                if (exceptionView.DialogResult != true)
                { }
            });
        }
        private void OnEndReceiveWrite(object sender, RemoteConfigurationArgs e)
        {
            Action x = () =>
            {
                _remoteRabbitConfigViewModel.ShowProgress = false;
                // The first 8 bytes carry a double progress value. Example: 45 shows "45.0%" with
                // the P1 format. A value of 200 or more closes the window, and 777 or more also
                // reports DeviceArmed.
                double i = BitConverter.ToDouble(e.Buffer, 0);
                _remoteRabbitConfigViewModel.RemoteCurrentStep = i;
                _remoteRabbitConfigViewModel.Status = (i / 100).ToString("P1");
                if (i >= 200)
                {
                    CloseRemoteRabbitConfigWindow();
                    if (i >= 777)
                    {
                        OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.DeviceArmed));
                    }
                }
            };
            MainDispatcher(DispatcherPriority.Normal, x, true);
        }
        private void OnEndReceiveRead(object sender, RemoteConfigurationArgs e)
        {
            Action x = () =>
            {
                _remoteRabbitConfigViewModel.ShowProgress = false;
                var data = e.Buffer;
                // Packet layout: byte 0 is the kind (1 for the main configuration, 3 for the
                // keys), bytes 1-4 the offset, bytes 5-6 the chunk length, and the data starts at
                // byte 9. Other kinds are ignored.
                if (data[0] == 1 || data[0] == 3)
                { //read OK
                    uint offset = BitConverter.ToUInt32(data, 1);
                    ushort bytecount = BitConverter.ToUInt16(data, 5);
                    // Offset 0 starts a new transfer. The buffer is sized from the local main or
                    // keys configuration length, depending on the kind.
                    if (offset == 0)
                    {
                        mainConfigSize = data[0] == 1 ? MainConfigurationToBuffer().Length : AdditionalConfigurationToBuffer().Length;
                        mainConfigBuf = new byte[mainConfigSize];
                        Debug.Print("[{0}][{1}]", offset + bytecount, mainConfigSize);
                    }
                    if (mainConfigBuf != null && mainConfigSize > 0)
                    {
                        Array.Copy(data, 9, mainConfigBuf, offset, bytecount);
                        // The transfer is complete when offset + count reaches the expected size.
                        // Example: a 1024-byte buffer ends with the chunk at offset 768 with 256
                        // bytes.
                        if (offset + bytecount >= mainConfigSize)
                        {
                            // The assembled buffer holds its CRC32 in bytes 0-3 and a block size
                            // in bytes 4-7. The CRC covers blockSize - 4 bytes starting at byte 4;
                            // for example, blockSize 1000 checks bytes 4 through 999.
                            int pos = 4;
                            uint blockSize = BitConverter.ToUInt32(mainConfigBuf, pos);
                            Crc32 crc32 = new Crc32();
                            uint crc32calc = crc32.fast_crc32(mainConfigBuf, 4, (int)blockSize - 4);
                            uint crc32inFile = BitConverter.ToUInt32(mainConfigBuf, 0);
                            MessageBoxResult result = MessageBoxResult.OK;
                            // On a checksum mismatch the user decides. Cancel skips loading but
                            // still closes the window.
                            if (crc32calc != crc32inFile)
                            {
                                result = MessageBox.Show(Application.Current.MainWindow, Language.ChecksumErrorRemote, Language.RemoteConfiguration, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
                            }
                            if (result == MessageBoxResult.OK)
                            {
                                if (data[0] == 1)
                                {
                                    // For Granat2, bytes past the stored block size are set to
                                    // 0xFF before loading, so only the first blockSize bytes keep
                                    // received data.
                                    if (_remoteRabbitConfig.DevId == DeviceType.Granat2)
                                    {
                                        if (blockSize < mainConfigBuf.Length)
                                        {
                                            for (uint i = blockSize; i < mainConfigBuf.Length; i++)
                                            {
                                                mainConfigBuf[i] = 0xff;
                                            }
                                        }
                                    }
                                    LoadMainConfiguration(mainConfigBuf);
                                }
                                else
                                    LoadKeysConfiguration(mainConfigBuf,"newProtocol");
                            }
                            CloseRemoteRabbitConfigWindow();
                        }
                        // Progress is the received share in percent. Example: offset 512 plus 256
                        // of 1024 bytes gives 75, shown as "75.0%".
                        _delta = 100.0 * ((double)(offset + bytecount) / mainConfigSize);
                        _remoteRabbitConfigViewModel.RemoteCurrentStep = _delta;
                        _remoteRabbitConfigViewModel.Status = (_remoteRabbitConfigViewModel.RemoteCurrentStep / 100).ToString("P1");
                    }
                }
            };
            MainDispatcher(DispatcherPriority.Normal, x, true);
        }
        #endregion
        #region public & protected members
        public string strData;
        #endregion

        #region Private & internal methods 

        /// <summary>
        /// Reassembly buffer for chunked remote reads. It is reallocated whenever a chunk with
        /// offset 0 arrives.
        /// </summary>
        private byte[] mainConfigBuf;
        private int mainConfigSize;
        /// <summary>
        /// Replaces prm with ':', takes the text after the first ':', joins every run of hex digits
        /// and turns each pair into a byte. Example: prm "R", input "R 01 0A ff" gives "010Aff" and
        /// so {0x01, 0x0A, 0xFF}. An odd digit count or no ':' throws.
        /// </summary>
        private byte[] ConversionReceivedData(string input, string prm, byte type)
        {
            try
            {
                var str = input.Replace(prm, ":");
                var str1 = str.Split(':');
                string strPatern = @"[A-Fa-f0-9]+";
                MatchCollection mc = Regex.Matches(str1[1], strPatern);
                string[] ss = mc.Cast<Match>().Select(m => m.Value).ToArray();
                string resultString = String.Join("", ss);
                return resultString.Where((x, i) => i % 2 == 0)
                    .Select((x, i) => Convert.ToByte(resultString.Substring(i * 2, 2), 16))
                    .ToArray();
            }
            catch (Exception)
            {
                Debug.Print("??? Exception remout ConversionReceivedData[{0}]", input);
                // Any failure returns a fixed 8-byte reply: the type byte, six zero bytes and 3 at
                // the end.
                return new byte[] {
                    type,
                    0,
                    0,
                    0,
                    0,
                    0,
                    0,
                    3
                };

            }
        }
        #endregion
        #endregion
    }
}
