/*
 * Builds the main window's menu and toolbar commands and the remote-configuration actions behind
 * them. Each command is a CommandViewModel that pairs an action with a can-execute check, and most
 * are created on first get and then cached in a backing field. Remote key reads and writes split
 * by device type: AM25 and AM10 go through RemoteRabbitCommand and the rabbit configuration
 * window, and every other type goes through CreateRemoteCommand and the remote configuration
 * window. The AM1 commands that work without a PCN look up a connected Client by the workspace's
 * hash. If there is none, they first open the remote configuration window. They then reset
 * progress, build a packet with a PackageManager and send it asynchronously through the client's
 * server. DoUpdate refreshes a bundled updater executable from an embedded resource, starts it
 * elevated and ends this process.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;
using NorbeRex.CommonLib.Infrastucture.Interfaces;
using NorbeRex.CommonLib.Model;
using NorbeRex.CommonLib.Services;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Configurator.CommonViewModel;
using Configurator.Helpers;
using Configurator.Model;
using Configurator.Properties;
using Configurator.Services.RemoteConfiguration;
using Configurator.Services.RemoteConfiguration.Enum;
using Configurator.View;
using Newtonsoft.Json;
using System.Xml.Serialization;
using Configurator.ViewModel;


namespace Configurator.ViewModel
{
    public partial class MainWindowViewModel : WorkspaceViewModel
    {
        /// <summary>
        /// Starts a remote key write for the active workspace and returns quietly when that
        /// workspace is not a ConfigurationViewModel. The remote command object is created first
        /// and the matching window is opened second. The rabbit window gets false and the standard
        /// window gets true.
        /// </summary>
        private void RemoteKeysWrite()
        {
            var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
            if (workspace == null) return;

            // Only AM25 and AM10 take the rabbit path; every other DeviceType falls to the else
            // branch.
            if (workspace.Id == DeviceType.AM25 || workspace.Id == DeviceType.AM10)//если модуль AM25 или AM10
            {
                RemoteRabbitCommand(Services.RemoteConfiguration.Enum.RemoteConfigurationType.WriteKeys, workspace.Id);
                ShowRemoteRabbitConfigWindow(false);
            }
            else
            {
                CreateRemoteCommand(Services.RemoteConfiguration.Enum.RemoteConfigurationType.WriteKeys, workspace.Id);
                ShowRemoteConfigurationWindow(true);
            }
        }
        /// <summary>
        /// Same device split and window arguments as RemoteKeysWrite, but with
        /// RemoteConfigurationType.ReadKeys.
        /// </summary>
        private void RemoteKeysRead()
        {
            var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
            if (workspace == null) return;

            if (workspace.Id == DeviceType.AM25 || workspace.Id == DeviceType.AM10)//если модуль AM25 или AM10
            {
                RemoteRabbitCommand(Services.RemoteConfiguration.Enum.RemoteConfigurationType.ReadKeys, workspace.Id);
                ShowRemoteRabbitConfigWindow(false);
            }
            else
            {
                CreateRemoteCommand(RemoteConfigurationType.ReadKeys, workspace.Id);
                ShowRemoteConfigurationWindow(true);
            }
        }
        public int HeightWindow { get; set; }
        public int WidthWindow { get; set; }

        /// <summary>
        /// Read-only wrapper over _devices, so callers of this property cannot add or remove
        /// devices through it.
        /// </summary>
        public ReadOnlyCollection<ConfigurationViewModel> Devices { get { return _devices; } } 

        /// <summary>
        /// Returns _newCommand when it is set; while it is null, every get builds a new command
        /// bound to CreateNewConfiguration, with no can-execute delegate passed.
        /// </summary>
        public Configurator.CommonViewModel.CommandViewModel NewCommand
        {
            get
            {
                return _newCommand ?? new CommandViewModel(
                        $"{Languages.Language.Create}...",
                        new RelayCommand(param => CreateNewConfiguration()));
            }
        }

        /// <summary>
        /// Built the same way as NewCommand: a fresh command on each get while _openCommand is
        /// null, running OpenFileConfiguration.
        /// </summary>
        public CommandViewModel OpenCommand
        {
            get
            {
                return _openCommand ?? new CommandViewModel(
                           Languages.Language.Open,
                           new RelayCommand(param => OpenFileConfiguration()));
            }
        }

        /// <summary>
        /// Also rebuilt on each get while _saveCommand is null; the save action is gated by
        /// CanSave.
        /// </summary>
        public CommandViewModel SaveCommand
        {
            get
            {
                return _saveCommand ?? new CommandViewModel(
                           Languages.Language.Save,
                           new RelayCommand(
                               param => SaveConfigurationToFile(),
                               param => CanSave()));
            }
        }

        /// <summary>
        /// Built once and cached in _readCommand; reading runs through ExecutedDevice with
        /// LocalOperation.Read and is enabled by CanRead.
        /// </summary>
        public CommandViewModel ReadCommand
        {
            get
            {
                return _readCommand ?? (_readCommand = new CommandViewModel(
                           Languages.Language.Read,
                           new RelayCommand(
                               param => ExecutedDevice(LocalOperation.Read),
                               param => CanRead())));
            }
        }

        /// <summary>
        /// The full write, the main-config write and the keys write all go through ExecutedDevice;
        /// they differ only in the LocalOperation and in the ctrlMode passed to CanWrite.
        /// </summary>
        public CommandViewModel WriteCommand
        {
            get
            {
                return _writeCommand ?? (_writeCommand = new CommandViewModel(
                           Languages.Language.Write,
                           new RelayCommand(
                               param => ExecutedDevice(LocalOperation.Write),
                               param => CanWrite(ctrlMode.All))));
            }
        }

        public CommandViewModel WriteMainConfigCommand
        {
            get
            {
                return _writeMainConfigCommand ?? (_writeMainConfigCommand = new CommandViewModel(
                           Languages.Language.WriteMainConfig,
                           new RelayCommand(
                               param => ExecutedDevice(LocalOperation.WriteMainConfig),
                               param => CanWrite(ctrlMode.MainConfig))));
            }
        }

        public CommandViewModel WriteKeysConfigCommand
        {
            get
            {
                return _writeKeysConfigCommand ?? (_writeKeysConfigCommand = new CommandViewModel(
                           Languages.Language.WriteKeysConfig,
                           new RelayCommand(
                               param => ExecutedDevice(LocalOperation.WriteKeyConfig),
                               param => CanWrite(ctrlMode.Keys))));
            }
        }

        /// <summary>
        /// The cached undo command reverts edits through UndoEditConfiguration and has no
        /// can-execute delegate.
        /// </summary>
        public Configurator.CommonViewModel.CommandViewModel UndoEditCommand
        {
            get
            {
                return m_UndoEditCommand ?? (m_UndoEditCommand = new CommandViewModel(
                            Languages.Language.UndoChanges,
                           new RelayCommand(param => UndoEditConfiguration())));
            }
        }

        /// <summary>
        /// The label is a fixed prefix plus the localized Configurator word lower-cased with the
        /// current culture rules.
        /// </summary>
        public CommandViewModel ShowAM11Config
        {
            get
            {
                return _openAM11Configurator ?? (_openAM11Configurator =
                        new CommandViewModel("AM-11 " + Languages.Language.Configurator.ToLower(), new RelayCommand(param => ShowAM11Configuration())));
            }
        }

        /// <summary>
        /// Enabled only when Lun19Device is true and CanRead passes. EraseJournal below uses the
        /// same gate and the same label text and differs only in the operation it runs.
        /// </summary>
        public CommandViewModel ShowJournal
        {
            get
            {
                return _openJournalWindow ?? (_openJournalWindow =
                       new CommandViewModel(Languages.Language.JournalOfEvent, new RelayCommand(param => ExecutedDevice(LocalOperation.OpenJournal), param => Lun19Device && CanRead())));
            }
        }

        public CommandViewModel EraseJournal
        {
            get
            {
                return _eraseJournal ?? (_eraseJournal =
                    new CommandViewModel(Languages.Language.JournalOfEvent, new RelayCommand(param => ExecutedDevice(LocalOperation.EraseJournal), param => Lun19Device && CanRead())));
            }
        }

        /// <summary>
        /// Runs LocalOperation.CompareConfigs through ExecutedDevice and is enabled under the same
        /// CanRead condition as reading.
        /// </summary>
        public CommandViewModel CompareConfigs
        {
            get
            {
                return _compareConfigs ?? (_compareConfigs =
                    new CommandViewModel(Languages.Language.CompareConfigs, new RelayCommand(param => ExecutedDevice(LocalOperation.CompareConfigs), param => CanRead())));

            }
        }

        /// <summary>
        /// Restores defaults through LoadDefaultSettings; the command is cached after the first
        /// get.
        /// </summary>
        public CommandViewModel DefaultsCommand
        {
            get
            {
                return _defaultsCommand ?? (_defaultsCommand = new CommandViewModel(
                       Languages.Language.DefaultSettingsMessage,
                       new RelayCommand(param => LoadDefaultSettings())));
            }
        }

        public CommandViewModel DefaultsOperators
        {
            get
            {
                return _defaultOperators ?? (_defaultOperators = new CommandViewModel(
                       Languages.Language.UserTemplates,
                       new RelayCommand(param => ShowDefaultOperators())));
            }
        }

        public CommandViewModel OpenFirmwareCommand
        {
            get
            {
                return _openFirmwareCommand ?? (_openFirmwareCommand = new CommandViewModel(
                        Languages.Language.Open,
                        new RelayCommand(param => OpenFirmware())));
            }
        }

        public CommandViewModel SaveFirmwareCommand
        {
            get
            {
                return _saveFirmwareCommand ?? (_saveFirmwareCommand = new CommandViewModel(
                        Languages.Language.Save,
                        new RelayCommand(param => SaveFirmaware())));
            }
        }

        /// <summary>
        /// workspace_ItemChange runs on every get, not only on the first one. Each time a binding
        /// reads this property, that refresh happens before the cached command is returned.
        /// </summary>
        public CommandViewModel RemoteReadCommand
        {
            get
            {
                workspace_ItemChange();

                return _remoteReadCommand ?? (_remoteReadCommand = new CommandViewModel(
                        Languages.Language.ReadConfiguration,
                        new RelayCommand(
                              param => RemoteRead(),
                              param => CanRemoteRead())));
            }
        }

        public CommandViewModel RemoteConnectCommand
        {
            get
            {
                workspace_ItemChange();

                return _remoteConnectCommand ?? (_remoteConnectCommand = new CommandViewModel(
                    Languages.Language.InitiateCCPConnection,
                    new RelayCommand(
                           param => RemoteConnect(),
                           param => CanRemoteConnect())));
            }
        }

        public CommandViewModel RemoteResetCommand
        {
            get
            {
                workspace_ItemChange();

                return _remoteResetCommand ?? (_remoteResetCommand = new CommandViewModel(
                    Languages.Language.CompliteConfigSession,
                    new RelayCommand(
                            param => DoRemoteResetCommand(),
                           param => CanRemoteReadWithoutPCN())));
            }
        }

        /// <summary>
        /// Sends the save-configuration packet for the active workspace's client and does nothing
        /// if no client is connected for it. Progress is reset before the packet is built, and the
        /// client's timer is stopped just before the asynchronous send.
        /// </summary>
        private void DoRemoteResetCommand()
        {
            var client = GetClient();
            if (client == null) return;
            ResetProgress();
            var manager = new PackageManager(new AES128CryptService(), Settings.Default.WebPcnModeEnable);
            var sendPacket = manager.CreateSaveConfigPacket(client.CpIdbytes);

            // Logs the outgoing bytes in hex under this method's name before they are sent.
            ByteArrayDebugPrint(sendPacket, "DoRemoteResetCommand");
            
            client.stopTimer();
            client.Server.OnSendAsynchron(sendPacket, client);
        }

        /// <summary>
        /// Joins the bytes as two-digit uppercase hex separated by single spaces; for example,
        /// {0x0A, 0xFF} becomes "0A FF". The result is printed to debug output with the owner
        /// label. An empty array prints an empty byte list.
        /// </summary>
        private static void ByteArrayDebugPrint(byte[] sendBytes, string owner)
        {
            var str = "";
            foreach (var b in sendBytes)
            {
                if (str.Length > 0) str += " ";
                str += b.ToString("X2");
            }
            Debug.Print("trying send bytes {0} package {1}", owner, str);
        }

        private void RemoteConnect()
        {
        }

        /// <summary>
        /// Passing true to DoRemoteReadWithoutPCN selects the main configuration; the keys variant
        /// below passes false.
        /// </summary>
        public CommandViewModel RemoteReadWithoutPCNCommand
        {
            get
            {
                workspace_ItemChange();

                return _remoteReadWithoutPCNCommand ?? (_remoteReadWithoutPCNCommand = new CommandViewModel(
                        Languages.Language.ReadConfigurationWOPCN,
                        new RelayCommand(
                              param => DoRemoteReadWithoutPCN(true),
                              param => CanRemoteReadWithoutPCN())));
            }
        }

        /// <summary>
        /// True only when at least one workspace exists and the current workspace is a
        /// ConfigurationViewModel whose Id is DeviceType.AM1. All four without-PCN commands (read,
        /// write, read keys and write keys) use this as their can-execute check.
        /// </summary>
        private bool CanRemoteReadWithoutPCN()
        {
            // With no workspaces, the method returns false before GetCurrentWorkspace is called.
            if (!Workspaces.Any()) return false;

            var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
            return workspace != null && workspace.Id == DeviceType.AM1;
        }

        public CommandViewModel RemoteWriteWithoutPCNCommand
        {
            get
            {
                workspace_ItemChange();

                return _remoteWriteWithoutPCNCommand ?? (_remoteWriteWithoutPCNCommand = new CommandViewModel(
                        Languages.Language.WriteConfigWOPCN,
                        new RelayCommand(
                              param => DoRemoteWriteWithoutPCN(true),
                              param => CanRemoteReadWithoutPCN())));
            }
        }

        private bool CanRemoteWriteWithoutPCN()
        {
            if (!Workspaces.Any()) return false;

            var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
            return workspace != null && workspace.Id == DeviceType.AM1;
        }

        /// <summary>
        /// Same path as the main read, but the false argument makes StartRemoteRead build a
        /// ReadKeys packet.
        /// </summary>
        public CommandViewModel RemoteReadKeysWithoutPCNCommand
        {
            get
            {
                workspace_ItemChange();

                return _remoteReadKeysWithoutPCNCommand ?? (_remoteReadKeysWithoutPCNCommand = new CommandViewModel(
                       Languages.Language.ReadKeysWOPCN,
                       new RelayCommand(
                              param => DoRemoteReadWithoutPCN(false),
                              param => CanRemoteReadWithoutPCN())));
            }
        }

        /// <summary>
        /// Writes only the keys block: the false argument makes StartRemoteWrite send configuration
        /// buffer 1 as a WriteKeys packet.
        /// </summary>
        public CommandViewModel RemoteWriteKeysWithoutPCNCommand
        {
            get
            {
                workspace_ItemChange();

                return _remoteWriteKeysWithoutPCNCommand ?? (_remoteWriteKeysWithoutPCNCommand = new CommandViewModel(
                        Languages.Language.WriteKeysWOPCN,
                        new RelayCommand(
                              param => DoRemoteWriteWithoutPCN(false),
                              param => CanRemoteReadWithoutPCN())));
            }
        }

     

        /// <summary>
        /// Standard remote write, gated by CanRemoteWrite rather than by the AM1-only check.
        /// </summary>
        public CommandViewModel RemoteWriteCommand
        {
            get
            {
                workspace_ItemChange();

                return _remoteWriteCommand ?? (_remoteWriteCommand = new CommandViewModel(
                        Languages.Language.WriteConfiguration,
                        new RelayCommand(
                              param => RemoteWrite(),
                              param => CanRemoteWrite())));
            }
        }

        /// <summary>
        /// Enabled by CanRemoteRead. RemoteKeysRead then chooses the rabbit path or the standard
        /// path from the workspace's device type.
        /// </summary>
        public CommandViewModel RemoteReadKeysCommand
        {
            get
            {
                workspace_ItemChange();

                return _remoteReadKeysCommand ?? (_remoteReadKeysCommand = new CommandViewModel(
                        Languages.Language.RemoteReadKeysCommand,
                        new RelayCommand(
                              param => RemoteKeysRead(),
                              param => CanRemoteRead())));
            }
        }

        public CommandViewModel RemoteSimParamReadCommand
        {
            get
            {
                workspace_ItemChange();

                return _remoteSimParamReadCommand ?? (_remoteSimParamReadCommand = new CommandViewModel(
                        Languages.Language.ReadSimParam,
                        new RelayCommand(
                              param => RemoteSimParamRead(),
                              param => CanRemoteRead())));
            }
        }

        /// <summary>
        /// Unlike the key commands, a SIM parameter read has no AM25/AM10 branch. Every
        /// configuration workspace goes through CreateRemoteCommand and the standard remote window.
        /// </summary>
        private void RemoteSimParamRead()
        {
            var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
            if (workspace == null) return;

            CreateRemoteCommand(RemoteConfigurationType.ReadSimParam, workspace.Id);
            ShowRemoteConfigurationWindow(true);
        }

        /// <summary>
        /// This getter, unlike the other remote command getters, does not call
        /// workspace_ItemChange.
        /// </summary>
        public CommandViewModel RemoteWriteKeysCommand
        {
            get
            {
                return _remoteWriteKeysCommand ?? (_remoteWriteKeysCommand = new CommandViewModel(
                        Languages.Language.RemoteWriteKeysCommand,
                        new RelayCommand(
                              param => RemoteKeysWrite(),
                              param => CanRemoteWrite())));
            }
        }

        public CommandViewModel ShowSettingsCommand
        {
            get
            {
                return _showSettingsCommand ?? (_showSettingsCommand = new CommandViewModel(
                    Languages.Language.SettingsMessage,
                    new RelayCommand(param => ShowSettings())));
            }
        }

        public CommandViewModel ShowConnectionSettingsCommand
        {
            get
            {
                return _showConnectionSettingsCommand ?? (_showConnectionSettingsCommand = new CommandViewModel(
                    Languages.Language.ConnectionSettingsMessage,
                    new RelayCommand(param => ShowConnectionSettings())));
            }
        }

        public CommandViewModel ShowAboutCommand
        {
            get
            {
                return _showAboutCommand ?? (_showAboutCommand = new CommandViewModel(
                    Languages.Language.About,
                    new RelayCommand(param => ShowAbout())));
            }
        }

        /// <summary>
        /// Shows the About dialog modally. OnEventKeyPress is subscribed first, so any boolean the
        /// view raises through EventKeyPress lands in _binEnable. The dialog-result callback takes
        /// no action.
        /// </summary>
        private void ShowAbout()
        {
            var aboutView = new AboutView();
            var aboutViewModel = new AboutViewModel();

            aboutView.EventKeyPress += OnEventKeyPress;

            _modalDialogHelper.ShowDialog(aboutView, aboutViewModel, returnedViewModel =>
            {
                if (aboutView.DialogResult == true)
                {

                }
            });

            
        }

        /// <summary>
        /// Copies the event's boolean into _binEnable and logs the new value.
        /// </summary>
        public void OnEventKeyPress(object sender, GenericEventArgs<bool> e)
        {
            _binEnable = e.Value;
            Debug.Print(">>>>>>>>>>>>>>>>>>>>>>>>>> binEnable[" + _binEnable + "]");
        }

        /// <summary>
        /// With a client already connected for the active workspace, the read starts at once.
        /// Otherwise initConfigTask creates the ReadWithoutPcn or ReadKeysWithoutPcn command and
        /// opens the window. After that step returns true, the client is looked up again. If there
        /// is still none, the method returns without sending anything.
        /// </summary>
        private async void DoRemoteReadWithoutPCN(bool IsMainConfiguration)
        {
            var client = GetClient();
            if (client != null)
            {
                StartRemoteRead(IsMainConfiguration, client);
            }
            else
            {
                bool res = await initConfigTask(IsMainConfiguration, (IsMainConfiguration) ? RemoteConfigurationType.ReadWithoutPcn : RemoteConfigurationType.ReadKeysWithoutPcn);
                if (res)
                {
                    client = GetClient();
                    if (client == null) return;
                    StartRemoteRead(IsMainConfiguration, client);
                }

            }
        }

        /// <summary>
        /// Resets progress and builds a ReadData or ReadKeys request for the client's CpIdbytes,
        /// with 0 as the third argument. It then stops the client timer, clears LastPacketReceive
        /// and registers the packet in the retry fields, all before the send, so that state is in
        /// place when sending begins.
        /// </summary>
        private void StartRemoteRead(bool IsMainConfiguration, Client client)
        {
            ResetProgress();
            var manager = new PackageManager(new AES128CryptService(), Settings.Default.WebPcnModeEnable);
            var sendPacket = manager.CreatePacketForSend(client.CpIdbytes,
                                                        IsMainConfiguration ? SendPackageType.ReadData : SendPackageType.ReadKeys,
                                                        0);
            ByteArrayDebugPrint(sendPacket, "RemoteReadWithoutPCN");

            client.stopTimer();
            client.LastPacketReceive = false;
            InitClientRetrySendDataFields(new GenericEventArgs<Client, ConfigPacket>(client, default(ConfigPacket)), 0, sendPacket);

            client.Server.OnSendAsynchron(sendPacket, client);
        }

        /// <summary>
        /// Contains no await, so it completes synchronously. It refreshes workspace state and
        /// returns false when the active workspace is not a ConfigurationViewModel. Otherwise it
        /// creates the remote command of the given type, shows the remote configuration window and
        /// returns true.
        /// </summary>
        private async Task<bool> initConfigTask(bool IsMainConfiguration, RemoteConfigurationType remoteConfigurationType)
        {
            workspace_ItemChange();
            var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
            if (workspace == null) return false;

            CreateRemoteCommand(remoteConfigurationType, workspace.Id);
            ShowRemoteConfigurationWindow(IsMainConfiguration);
            return true;
        }

        /// <summary>
        /// Under _syncObject, it zeroes CurrentStep and _currentLength, marks an operation in
        /// progress, calls UndoImeiRead(false) and raises a change notification for
        /// OperationInProgress so bound views refresh.
        /// </summary>
        private void ResetProgress()
        {
            lock (_syncObject)
            {
                CurrentStep = 0;
                _currentLength = 0;
                OperationInProgress = true;
                UndoImeiRead(false);
                OnPropertyChanged(nameof(OperationInProgress));
            }
        }

        /// <summary>
        /// Returns the client stored in connecteClientsDictionary under the active workspace's
        /// GetHashCode. It returns null when there is no configuration workspace or no entry for
        /// that key.
        /// </summary>
        private Client GetClient()
        {
            var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
            if (workspace == null) return null;
            Client client;
            return !connecteClientsDictionary.TryGetValue(workspace.GetHashCode(), out client) ? null : client;
        }

        /// <summary>
        /// Same flow as DoRemoteReadWithoutPCN. After the setup step the workspace is fetched
        /// again, so the write uses whichever configuration workspace is active at that point.
        /// </summary>
        private async void DoRemoteWriteWithoutPCN(bool IsMainConfiguration)
        {
            var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
            if (workspace == null) return;

            var client = GetClient();
            if (client != null)
            {
                StartRemoteWrite(IsMainConfiguration, client, workspace);
            }
            else
            {
                bool res = await initConfigTask(IsMainConfiguration, (IsMainConfiguration) ? RemoteConfigurationType.WriteWithoutPcn : RemoteConfigurationType.WriteKeysWithoutPcn);
                if (res)
                {
                    workspace = GetCurrentWorkspace() as ConfigurationViewModel;
                    if (workspace == null) return;

                    client = GetClient();
                    if (client == null) return;
                    StartRemoteWrite(IsMainConfiguration, client, workspace);
                }

            }
        }

        /// <summary>
        /// Element 0 of the workspace's configuration list supplies the main buffer and element 1
        /// supplies the keys, so a key write needs at least two entries. The buffer is kept in
        /// client.SendBytes and wrapped into a WriteData or WriteKeys packet. The stop-timer,
        /// clear-flag, retry-register and send order then matches StartRemoteRead.
        /// </summary>
        private void StartRemoteWrite(bool IsMainConfiguration, Client client, ConfigurationViewModel workspace)
        {
            ResetProgress();
            client.SendBytes = IsMainConfiguration
                                ? workspace.Configurations().ToArray()[0].Buffer
                                : workspace.Configurations().ToArray()[1].Buffer;

            var manager = new PackageManager(new AES128CryptService(), Settings.Default.WebPcnModeEnable);
            var sendPacket = manager.CreateWritePacketForSend(client.CpIdbytes,
                                                        IsMainConfiguration ? SendPackageType.WriteData : SendPackageType.WriteKeys,
                                                        0,
                                                        client.SendBytes);
            client.stopTimer();
            client.LastPacketReceive = false;
            InitClientRetrySendDataFields(new GenericEventArgs<Client, ConfigPacket>(client, default(ConfigPacket)), 0, sendPacket);

            client.Server.OnSendAsynchron(sendPacket, client);
        }

        /// <summary>
        /// Loads the current settings into a fresh view model and shows the dialog modally. Values
        /// are saved back only when the dialog result is true; cancelling or closing leaves the
        /// settings unchanged.
        /// </summary>
        private void ShowConnectionSettings()
        {
            var settingsView = new ConnectionSettingsView();
            var settingsViewModel = new ConnectionSettingsViewModel();
            settingsViewModel.LoadFromSettings();

            _modalDialogHelper.ShowDialog(settingsView, settingsViewModel, returnedViewModel =>
            {
                if (settingsView.DialogResult != true) return;
                returnedViewModel.SaveToSettings();
            });
        }

        /// <summary>
        /// Clears the connected device's status and lock only if the serial monitor reports no
        /// device. In either case, ConnectedDevice raises a change notification so bindings read it
        /// again.
        /// </summary>
        private void _serialPortMonitor_OnDisconnected(object sender, EventArgs e)
        {
            Debug.Print("OnDisconected");
            if (!_serialPortDeviceMonitor.IsDeviceConnected)
            {
                _connectedDevice.Status = false;
                _connectedDevice.Locked = 0;
                SetAttributeDevice(null, 3);
            }
            OnPropertyChanged(nameof(ConnectedDevice));
        }

        /// <summary>
        /// Closes the wait window and asks the user whether to update to version str. On OK, it
        /// brings the updater executable up to date, builds the updater's arguments, starts it and
        /// kills this process. Whatever the answer, a still-running _threadUpdateConect is aborted
        /// at the end.
        /// </summary>
        private void DoUpdate(string str)
        {
            OnCloseWaitWindow(this, new EventArgs());
            if (MessageBoxResult.OK == MessageBox.Show(Application.Current.MainWindow,
                     Languages.Language.UpdNewVersion + str + ",\n" +
                     Languages.Language.UpdRunTheUpdate, Languages.Language.UpdTitleWnd,
                     MessageBoxButton.OKCancel, MessageBoxImage.Question))
            {
                // The first updater argument is an archive address whose file name ends with the
                // version passed in str.
                var urlUpd = "ftp://updates.example/softupd/Configurator11_" + str + ".zip";
                var fileName = currentDirExe + "\\UpdateConfig.exe";


                // The updater file is rewritten from Resources.UpdateConfig when it is missing or
                // when its MD5 differs from the resource's MD5. The "1" and "2" starting values
                // are replaced by both computed hashes before the comparison.
                if (File.Exists(fileName))
                {
                    var hash1 = "1"; var hash2 = "2";

                    using (var stream1 = File.OpenRead(fileName))
                    using (var md5 = new MD5CryptoServiceProvider())
                    {
                        byte[] hash = md5.ComputeHash(stream1);
                        // BitConverter yields dash-separated hex such as "0A-FF"; with the dashes
                        // removed this becomes "0AFF", the form both hashes share for comparison.
                        hash1 = BitConverter.ToString(hash).Replace("-", String.Empty);
                    }

                    using (var md5 = new MD5CryptoServiceProvider())
                    {
                        byte[] hash = md5.ComputeHash(Resources.UpdateConfig);
                        hash2 = BitConverter.ToString(hash).Replace("-", String.Empty);
                    }

                    //  сравнение MD5 
                    if (hash1 != hash2)
                    {
                        File.Delete(fileName);
                        FileStream Up = new FileStream(fileName, FileMode.Create);
                        Up.Write(Resources.UpdateConfig, 0, Resources.UpdateConfig.Length);
                        Up.Close();
                    }
                }
                else
                {
                    FileStream Up = new FileStream(fileName, FileMode.Create);
                    Up.Write(Resources.UpdateConfig, 0, Resources.UpdateConfig.Length);
                    Up.Close();
                }
                List<string> el = new List<string>();
                el.Add(Languages.Language.UpdTitleWnd);
                el.Add(Languages.Language.UpdTitleWndErr);
                el.Add(Languages.Language.UpdConnectUpdateServer);
                el.Add(Languages.Language.UpdLossConnectServer);
                el.Add(Languages.Language.UpdErrMasseg00);
                el.Add(Languages.Language.UpdErrMasseg01);


                // Each localized string has its spaces turned into underscores and gets a leading
                // space, so it reaches the updater as one separate argument. For example, "Update
                // error" is appended as " Update_error".
                for (int i = 0; i < el.Count; i++)
                {
                    el[i] = el[i].Replace(" ", "_");
                    el[i] = el[i].Insert(0, " ");
                    urlUpd += el[i];
                }
                Process UpdProcess = new Process();
                UpdProcess.StartInfo.FileName = fileName;
                UpdProcess.StartInfo.Arguments = urlUpd;
                // The runas verb asks Windows to start the updater elevated. If Start throws, for
                // example when the user declines elevation, the exception is swallowed and this
                // process keeps running.
                UpdProcess.StartInfo.Verb = "runas";
                try
                {
                    UpdProcess.Start();
                    Process currentProcess = Process.GetCurrentProcess();
                    currentProcess.Kill();

                }
                catch (Exception)
                {

                }
            }
            // Runs on both the accepted and the declined path.
            if (_threadUpdateConect != null)
            {
                if (_threadUpdateConect.IsAlive) _threadUpdateConect.Abort();
            }
        }

    }
}
