using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using Configurator.AM11;
using Configurator.Core.Extensions;
using Configurator.Helpers;
using Configurator.Model;
using Configurator.Properties;
using Configurator.View;
using Configurator.CommonViewModel;
using Languages;
using Newtonsoft.Json;
using NorbeRex.CommonLib.Model;
using NorbeRex.CommonLib.Utils;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace Configurator.ViewModel
{
    public partial class MainWindowViewModel : WorkspaceViewModel
    {
        public void workspace_ItemChange()
        {
            Action action = () =>
            {
                var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
                if (workspace == null)
                {
                    RemoteConfigIsEnable = false;
                    OnPropertyChanged("RemoteConfigIsEnable");

                    GtLinkWriteConfig = "Collapsed";
                    NotGtLinkWriteConfig = "Visible";
                    return;
                }
                if (OperationInProgress)
                {
                    SelectPage = _indexSelectPage;
                    OnPropertyChanged("SelectPage");
                }

                bool gtlink = workspace.DisplayName.Contains(".lfu");
                RemoteConfigIsEnable = !gtlink;
                OnPropertyChanged("RemoteConfigIsEnable");

                ParamsConnectedDevice pcd;
                DeviceType key = workspace.Id;
                _pcd.TryGetValue(key, out pcd);
                if (gtlink) // GtLink
                {
                    if ((key == DeviceType.GTLinkCleanBoot) && ((_connectedDevice.RealAppId == DeviceType.Upgrader) || (_connectedDevice.RealAppId == DeviceType.UpgraderCleanBoot)))
                    {
                        pcd.Status = false;
                        pcd.AppVersion = null;
                        pcd.BootVersion = 0;
                    }
                    else if ((key == DeviceType.UpgraderCleanBoot) && (_connectedDevice.RealAppId == DeviceType.LunFirst))
                    {
                        pcd.Status = false;
                        pcd.AppVersion = null;
                        pcd.BootVersion = 0;
                    }
                    else if (key == DeviceType.UpgraderCleanBoot)
                        key = DeviceType.GTLinkCleanBoot;
                    if ((key == DeviceType.Gt11CCleanBoot) && ((_connectedDevice.RealAppId == DeviceType.CfgLinkTK) || (_connectedDevice.RealAppId == DeviceType.CfgLinkLun11)))
                    {
                        pcd.Status = false;
                        pcd.AppVersion = null;
                        pcd.BootVersion = 0;
                    }
                    else if ((key == DeviceType.CfgLinkTK) && (_connectedDevice.RealAppId == DeviceType.LunFirst))
                    {
                        pcd.Status = false;
                        pcd.AppVersion = null;
                        pcd.BootVersion = 0;
                    }
                    else if (key == DeviceType.CfgLinkTK)
                        key = DeviceType.Gt11CCleanBoot;
                }
                if ((key == DeviceType.CrLink3) && (pcd.DeviceId == DeviceType.LunFirst))
                {
                    if (gtlink)
                    {
                        if (!workspace.DisplayName.Contains(key.ToString()))
                            _pcd.TryGetValue(DeviceType.CrLink3Gt, out pcd);
                    }
                    else
                        _pcd.TryGetValue(DeviceType.CrLink3Gt, out pcd);
                }
                else if ((key == DeviceType.CrLink3CleanBoot) && (pcd.DeviceId == DeviceType.LunFirst))
                {
                    if (workspace.DisplayName.Contains(".lfu"))
                    {
                        if (!workspace.DisplayName.Contains(key.ToString()))
                            _pcd.TryGetValue(DeviceType.CrLink3GtCleanBoot, out pcd);
                    }
                    else
                        _pcd.TryGetValue(DeviceType.CrLink3GtCleanBoot, out pcd);
                }
                else if (pcd.DeviceId == DeviceType.LunFirst)
                {
                    string name = key.ToString();
                    DeviceType dt;
                    try
                    {
                        dt = (DeviceType)DeviceType.Parse(typeof(DeviceType), name.Replace("CleanBoot", ""));
                    }
                    catch (Exception)
                    {
                        dt = DeviceType.LunFirst;
                    }
                    _pcd.TryGetValue(dt, out pcd);
                }
                if (pcd.CleanBoot)
                {
                    _connectedDevice.ID = (DeviceType)DeviceType.Parse(typeof(DeviceType), pcd.DeviceId.ToString() + "CleanBoot");
                }
                else
                {
                    if ((pcd.DeviceId == DeviceType.CrLink3Gt) || (pcd.DeviceId == DeviceType.CrLink3GtCleanBoot))
                        _connectedDevice.ID = pcd.DeviceId;
                    else
                        _connectedDevice.ID = key;
                }
                _connectedDevice.Status = pcd.Status;
                _connectedDevice.Version = pcd.AppVersion;
                _connectedDevice.BootVersion = pcd.BootVersion;
                _connectedDevice.StatusPcnLock = pcd.StatusPcnLock;
                _connectedDevice.Name = workspace.DisplayName;
                OnPropertyChanged("ConnectedDevice");
                OnPropertyChanged("ImagePcnLock");

                if (workspace.Id == DeviceType.GtLinkWrite)
                {
                    GtLinkWriteConfig = "Visible";
                    NotGtLinkWriteConfig = "Collapsed";
                    RemoteConfigIsEnable = false;
                    OnPropertyChanged("RemoteConfigIsEnable");
                }
                else
                {
                    GtLinkWriteConfig = "Collapsed";
                    NotGtLinkWriteConfig = "Visible";
                }

                switch (workspace.Id)
                {
                    case DeviceType.GoodrivePPM9NC:
                    case DeviceType.GoodrivePPM9ExtNC:
                    case DeviceType.GoodrivePPM9NO:
                    case DeviceType.GoodrivePPM9ExtNO:
                    case DeviceType.GoodrivePPM10NC:
                    case DeviceType.GoodrivePPM14NO:
                    case DeviceType.GoodrivePPM14ExtNO:
                    case DeviceType.GoodrivePPM14ExtNC:
                    case DeviceType.GoodrivePPM14NC:
                    case DeviceType.GoodrivePPMCarrier:
                    case DeviceType.ProximityUnitAX47_550_0:
                    case DeviceType.ReaderLinkA71:
                    case DeviceType.MUR_2Device:
                    case DeviceType.VIZIT_K_Reader:
                    case DeviceType.CrLink3Lun11bt:
                    case DeviceType.CrLink3Lun11:
                    case DeviceType.CrLink3LunCanbus:
                    case DeviceType.CrLink3TK:
                    case DeviceType.CrLink3LunRika:
                    case DeviceType.SingleLun19:
                    case DeviceType.MultiplyLun19:
                    case DeviceType.CrLink3Gimli:
                    case DeviceType.CrLink3PpmBt:
                    case DeviceType.TSS351:
                    case DeviceType.TSS351_KN:
                    case DeviceType.Lun10RikaCfg:
                    case DeviceType.UfkECfg:
                    case DeviceType.ConvertCfg:
                    case DeviceType.Lun23:
                    case DeviceType.Lun23CleanBoot:
                    case DeviceType.Lun25:
                    case DeviceType.Lun25CleanBoot:
                        ComVisibile = "Visible";
                        NameComPort = " : " + _rs232PortName;
                        OnPropertyChanged("ComVisibile");
                        OnPropertyChanged("NameComPort");
                        _comPortPage = true;
                        break;
                    default:
                        ComVisibile = "Hidden";
                        OnPropertyChanged("ComVisibile");
                        _comPortPage = false;
                        break;
                }
            };
            MainDispatcher(DispatcherPriority.Normal, action);
            OnPropertyChanged("Lun11Devices");
            OnPropertyChanged("Lun19Device");
            OnPropertyChanged("LunTKDevices");
            OnPropertyChanged("NotLunTKDevices");
            OnPropertyChanged("VisibleSimParamRead");
        }
        #region Private Methods

        private void OnWorkspaceRequestClose(object sender, EventArgs e)
        {
            if (OperationInProgress)
                return;
            WorkspaceViewModel workspace = sender as WorkspaceViewModel;
            if (workspace == null)
                return;
            Action action = () =>
            {
                --WorkSpaceIndex;
                if (Workspaces.Count == 1)
                {
                    _connectedDevice.ID = DeviceType.LunFirst;
                    _connectedDevice.Version = "0";
                    _connectedDevice.BootVersion = 0;
                    _connectedDevice.RemoteDeviceStatus = false;
                    OnPropertyChanged("ConnectedDevice");
                }
                Client client;
                if (connecteClientsDictionary.TryGetValue(workspace.GetHashCode(), out client))
                {
                    client.ClientSocket.Close();
                    client.Dispose();
                    connecteClientsDictionary.Remove(workspace.GetHashCode());
                }
                ConfigurationViewModel selConfiguration = sender as ConfigurationViewModel;
                if (selConfiguration != null)
                {
                    _configurations = selConfiguration.Configurations().ToList();

                    foreach (IConfigurationDto cfg in _configurations)
                    {
                        TypeConfigEnum typeconfig = cfg.TypeConfig;
                        if ((_iRs232CountTabl > 0) &&
                            (((typeconfig != TypeConfigEnum.Additional) &&
                              (selConfiguration.Id != DeviceType.CrLink3Lun11)) ||
                             (selConfiguration.Id == DeviceType.CrLink3TK)))
                        {
                            _iRs232CountTabl--;
                            Debug.Print("iRs232CountTabl <- " + _iRs232CountTabl);
                            if ((_openComPortViewModel != null) &&
                                (_iRs232CountTabl == 0))
                            {
                                _openComPortViewModel.DeviceMonitor.ClosePort();
                                SetAttributeDevice(null, 2);
                                if (Workspaces.Count == 1)
                                {
                                    _connectedDevice.Status = false;
                                    _connectedDevice.WrongDevice = false;
                                    OnPropertyChanged("ConnectedDevice");
                                }
                            }
                            if (_iRs232CountTabl == 0)
                            {
                                ComVisibile = "Visible";
                                NameComPort = "";
                                OnPropertyChanged("ComVisibile");
                                OnPropertyChanged("NameComPort");
                            }
                            break;
                        }
                    }
                }
                workspace.Dispose();
                Workspaces.Remove(workspace);
            };
            MainDispatcher(DispatcherPriority.Normal, action);
        }

        private void ReloadCurrentWorkspace(WorkspaceViewModel newWorkspace)
        {
            Action action = () =>
            {
                if (GetCurrentWorkspace() == null)
                {
                    Workspaces.Add(newWorkspace);
                }
                else
                {
                    Workspaces[GetCurrentWorkspacePosition()] = newWorkspace;
                    SetActiveWorkSpace(newWorkspace);
                }
                SetActiveWorkSpace(newWorkspace);
            };
            MainDispatcher(DispatcherPriority.Normal, action);
        }

        private void SetActiveWorkSpace(WorkspaceViewModel workspace)
        {
            Debug.Assert(Workspaces.Contains(workspace));
            ICollectionView collectionView = CollectionViewSource.GetDefaultView(Workspaces);
            if (collectionView != null)
                collectionView.MoveCurrentTo(workspace);
        }

        private void OnUsBworkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            CurrentStep = e.ProgressPercentage;
            if (_connectedDevice.WrongDevice)
            {
                OperationInProgress = false;
                OnPropertyChanged("OperationInProgress");
            }
            OnPropertyChanged("CurrentStep");
        }

        private void FunReadAfterWrite(object sender, DeviceType id)
        {
            ExecutedDevice(LocalOperation.read_after_write);
        }

        private void OnUsBworkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OperationInProgress = false;
            UndoImeiRead(true);

            Debug.Print(string.Format("CurrentStep:{0} Operation:{1}", CurrentStep, _currentOperation));

            bool flgnowriter = ((_currentOperation == LocalOperation.read) ||
                                          (_currentOperation == LocalOperation.local_load) ||
                                          (_currentOperation == LocalOperation.local_save));

            if ((CurrentStep < 100) && flgnowriter)
            {
                Action action = () =>
                {
                    CloseMsgBoxUpd(1);
                    if (wndWarningWriteLfu == null)
                        MessageBox.Show(Application.Current.MainWindow, Languages.Language.WriteErrorLostConnectionWithDevice,
                            "", MessageBoxButton.OK, MessageBoxImage.Hand);
                };
                MainDispatcher(DispatcherPriority.Normal, action);
                CurrentStep = 0;
                OnPropertyChanged("OperationInProgress");
                OnPropertyChanged("CurrentStep");
            }
            else
            {
                CurrentStep = 0;
                OnPropertyChanged("OperationInProgress");
                OnPropertyChanged("CurrentStep");

                BackgroundWorker backgroundworker = sender as BackgroundWorker;
                if (backgroundworker != null)
                {
                    backgroundworker.CancelAsync();
                }
                if (_connectedDevice.WrongDevice)
                {
                    return;
                }
                if (e.Cancelled)
                    return;
                if (_currentOperation == LocalOperation.journal_read)
                {
                    _JournalWindow = new JournalsWindow();
                    _journalViewModel = new JournalViewModel(journalbuffer, _connectedDevice.ID);
                    _JournalWindow.DataContext = _journalViewModel;
                    _modalDialogHelper.ShowDialog(_JournalWindow, _journalViewModel);
                }
                else if (_currentOperation != LocalOperation.buffer_size && _currentOperation != LocalOperation.EraseJournal)
                {
                    if ((_currentOperation == LocalOperation.read) ||
                        (_currentOperation == LocalOperation.local_load) ||
                        (_currentOperation == LocalOperation.local_save))
                    {
                        _configurations = _currentWorkspace.Configurations().ToList();
                    }
                    if (_currentOperation == LocalOperation.read_after_write)
                    {
                        localConfig = _currentWorkspace.Configurations().ToList();
                    }
                    if (_currentOperation == LocalOperation.write)
                    {
                        if (_configurations[0] != null)
                        {
                            if (_configurations[0].Buffer != null)
                            {
                                Debug.Print(">---<  Crc[0] = 0x{0:X2}", _configurations[0].Buffer[0]);
                                Debug.Print(">---<  Crc[1] = 0x{0:X2}", _configurations[0].Buffer[1]);
                                Debug.Print(">---<  Crc[2] = 0x{0:X2}", _configurations[0].Buffer[2]);
                                Debug.Print(">---<  Crc[3] = 0x{0:X2}", _configurations[0].Buffer[3]);
                                Debug.Print(">---< Size[0] = 0x{0:X2}", _configurations[0].Buffer[4]);
                                Debug.Print(">---< Size[1] = 0x{0:X2}", _configurations[0].Buffer[5]);
                                Debug.Print(">---< Size[2] = 0x{0:X2}", _configurations[0].Buffer[6]);
                                Debug.Print(">---< Size[3] = 0x{0:X2}", _configurations[0].Buffer[7]);
                            }
                        }
                        var ptype = _currentWorkspace.Id;
                        Crc32 crc32 = new Crc32();
                        var lstcfg = _configurations;
                        if ((_currentWorkspace.Id == DeviceType.Gt11CCleanBoot) ||
                            (_currentWorkspace.Id == DeviceType.CrLink3AX60) ||
                            (_currentWorkspace.Id == DeviceType.GTLinkCleanBoot) ||
                            (_currentWorkspace.Id == DeviceType.CrLink3BLE) ||
                            (_currentWorkspace.Id == DeviceType.UFK_12))
                        {
                            if ((lstcfg[0] == null) || (lstcfg[0].Buffer == null) || (lstcfg[1] == null) || (lstcfg[1].Buffer == null))
                                return;
                            {
                                var cfg1 = lstcfg[0].Buffer;
                                var cfg2 = lstcfg[1].Buffer;
                                int lencfg1 = BitConverter.ToInt32(cfg1, 4);
                                if (ptype == DeviceType.CrLink3BLE)
                                {
                                    if (lencfg1 < cfg1.Length)
                                    {
                                        for (int i = lencfg1; i < cfg1.Length; i++)
                                        {
                                            _configurations[0].Buffer[i] = 0xFF;
                                        }
                                    }
                                }
                                int len1 = (uint)lencfg1 > cfg1.Length ? cfg1.Length : lencfg1;
                                lencfg1 = BitConverter.ToInt32(cfg2, 4);
                                int len2 = (uint)lencfg1 > cfg2.Length ? cfg2.Length : lencfg1;
                                if (ptype == DeviceType.CrLink3AX60)
                                {
                                    lencfg1 = BitConverter.ToInt32(cfg1, 4426);
                                    len1 = (uint)lencfg1 > cfg1.Length ? cfg1.Length : lencfg1;
                                    lencfg1 = BitConverter.ToInt32(cfg2, 108);
                                    len2 = (uint)lencfg1 > cfg2.Length ? cfg2.Length : lencfg1;
                                }
                                uint crcfg1Cnt = (crc32.fast_crc32(cfg1, 4, len1 - 4));
                                uint crcfg1Buf = BitConverter.ToUInt32(cfg1, 0);
                                uint crcfg2Cnt = (crc32.fast_crc32(cfg2, 4, len2 - 4));
                                uint crcfg2Buf = BitConverter.ToUInt32(cfg2, 0);
                                var result = MessageBoxResult.OK;
                                var txtzone = "";
                                bool flgShowError = false;
                                if ((crcfg1Cnt != crcfg1Buf) || ((crcfg1Buf == 0) && (crcfg1Cnt == 0)))
                                {
                                    flgShowError = true;
                                    txtzone = " (c)";
                                }
                                else if (crcfg2Cnt != crcfg2Buf)
                                {
                                    flgShowError = true;
                                    txtzone = " (k)";
                                }
                                if (flgShowError)
                                {
                                    result = MessageBox.Show(Application.Current.MainWindow,
                                                             Languages.Language.
                                                                 ChecksumErrorRemote,
                                                             Languages.Language.
                                                                 Attention + txtzone,
                                                             MessageBoxButton.
                                                                 OKCancel,
                                                             MessageBoxImage.
                                                                 Asterisk);
                                }
                                if (result != MessageBoxResult.OK)
                                {
                                    return;
                                }
                            }
                        }
                        else if ((_currentWorkspace.Id == DeviceType.GtLinkWrite) || (_currentWorkspace.Id == DeviceType.A71Point) || (_currentWorkspace.Id == DeviceType.A71Time))
                        {
                            if ((lstcfg[0] == null) || (lstcfg[0].Buffer == null))
                                return;
                            {

                                var cfg1 = lstcfg[0].Buffer;
                                int lencfg1 = BitConverter.ToInt32(cfg1, 4);
                                int len1 = (uint)lencfg1 > cfg1.Length ? cfg1.Length : lencfg1;
                                uint crcfg1Cnt = (crc32.fast_crc32(cfg1, 4, len1 - 4));
                                uint crcfg1Buf = BitConverter.ToUInt32(cfg1, 0);
                                var result = MessageBoxResult.OK;
                                var txtzone = "";
                                bool flgShowError = false;
                                if ((crcfg1Cnt != crcfg1Buf) || ((crcfg1Buf == 0) && (crcfg1Cnt == 0)))
                                {
                                    flgShowError = true;
                                    txtzone = " (c)";
                                }
                                if (flgShowError)
                                {
                                    result = MessageBox.Show(Application.Current.MainWindow,
                                                             Languages.Language.
                                                                 ChecksumErrorRemote,
                                                             Languages.Language.
                                                                 Attention + txtzone,
                                                             MessageBoxButton.
                                                                 OKCancel,
                                                             MessageBoxImage.
                                                                 Asterisk);
                                }
                                if (result != MessageBoxResult.OK)
                                {
                                    return;
                                }
                            }
                        }
                    }
                    _currentWorkspace.LoadFromConfigurationDto(_configurations, _currentOperation);
                    if (_currentOperation == LocalOperation.read_after_write)
                    {
                        ShowCompareConfigsResultDialog();
                    }
                }

                if (((_currentOperation == LocalOperation.read) ||
                    (_currentOperation == LocalOperation.local_load) ||
                    (_currentOperation == LocalOperation.local_save)
                    ) && _connectedDevice.Status.Value)
                {
                    var type = _connectedDevice.ID;
                    bool flgShow = true;
                    switch (type)
                    {
                        case DeviceType.ProximityUnit:
                        case DeviceType.CrLink3BLE:
                        case DeviceType.UFK_12:
                            try
                            {
                                int a = int.Parse(_connectedDevice.Version);
                                if ((type == DeviceType.ProximityUnit) && (a < 5))
                                    flgShow = false;
                                if ((type == DeviceType.CrLink3BLE) && (a < 10))
                                    flgShow = false;
                                if ((type == DeviceType.UFK_12) && (a < 1))
                                    flgShow = false;
                            }
                            catch (Exception)
                            {
                                flgShow = false;
                            }
                            break;
                    }

                    Action action = () =>
                    {
                        if (flgShow)
                        {
                            CloseMsgBoxUpd(1);
                            if (wndWarningWriteLfu == null)
                                MessageBox.Show(Application.Current.MainWindow, Languages.Language.
                                            WriteSuccessfully, "", MessageBoxButton.OK,
                                        MessageBoxImage.Asterisk);
                        }
                    };
                    MainDispatcher(DispatcherPriority.Normal, action);
                }
            }
        }

        public double CurrentStep { get; set; }

        public bool OperationInProgress { get; set; }

        public void CreateNewConfiguration()
        {
            if (OperationInProgress)
                return;

            ItemsListModalView window = new ItemsListModalView();
            _modalDialogHelper.ShowDialog(window, new DevicesDialogViewModel(Language.SpecifyDevice, _devices.ToArray<ConfigurationViewModel>()),
                (vm) =>
                {
                    // the chosen device's view model, fresh, with its factory defaults
                    if (window.DialogResult != true || vm.SelectedItem == null)
                        return;
                    var deviceType = vm.SelectedItem.GetType();
                    var ctor = deviceType.GetConstructor(new[] { typeof(IRequestService) });
                    var device = ctor != null
                        ? (ConfigurationViewModel)ctor.Invoke(new object[] { _requestService })
                        : (ConfigurationViewModel)Activator.CreateInstance(deviceType);
                    var defaults = System.IO.Path.Combine(GetDirectoryToDefaults(), device.DefaultFileName ?? string.Empty);
                    if (!string.IsNullOrEmpty(device.DefaultFileName) && System.IO.File.Exists(defaults))
                        OpenConfiguration(defaults);
                    else
                        ReloadCurrentWorkspace(device);
#if false // former body
                    GT511CConfigurationViewModel cfgvm;
                    if (vm.SelectedDevice.Device.DisplayName == DeviceTypeDictionary.LUN11_TKDevice)
                    {
                        cfgvm = new GT511CConfigurationViewModel(DeviceType.CfgLinkTK) { DisplayName = _patchUserFiles };
                        _devices.Add(cfgvm);
                    }
                    else if (vm.SelectedDevice.Device.DisplayName == DeviceTypeDictionary.LUN11_BTDevice)
                    {
                        cfgvm = new GT511CConfigurationViewModel(DeviceType.CrLink3Lun11bt) { DisplayName = _patchUserFiles };
                        _devices.Add(cfgvm);
                    }
                    else if (vm.SelectedDevice.Device.DisplayName == DeviceTypeDictionary.AM11Device)
                    {
                        cfgvm = new GT511CConfigurationViewModel(DeviceType.AM11Reader) { DisplayName = _patchUserFiles };
                        _devices.Add(cfgvm);
                    }
                    else if (vm.SelectedDevice.Device.DisplayName == DeviceTypeDictionary.ConvertReaderDevice)
                        {
                            cfgvm = new GT511CConfigurationViewModel(DeviceType.ConvertCfg) { DisplayName = _patchUserFiles };
                            _devices.Add(cfgvm);
                        }
                        else if (vm.SelectedDevice.Device.DisplayName == DeviceTypeDictionary.ProximityUnit)
                        {
                            cfgvm = new GT511CConfigurationViewModel(DeviceType.ProximityUnit) { DisplayName = _patchUserFiles };
                            _devices.Add(cfgvm);
                        }
                        else if (vm.SelectedDevice.Device.DisplayName == DeviceTypeDictionary.Mur_2Device)
                        {
                            cfgvm = new GT511CConfigurationViewModel(DeviceType.MUR_2Device) { DisplayName = _patchUserFiles };
                            _devices.Add(cfgvm);
                        }
                        else if (vm.SelectedDevice.Device.DisplayName == DeviceTypeDictionary.Ufk_12Device)
                        {
                            cfgvm = new GT511CConfigurationViewModel(DeviceType.UFK_12) { DisplayName = _patchUserFiles };
                            _devices.Add(cfgvm);
                        }
                        else
                    { 
                        _devices.Add(vm.SelectedDevice.Device);
                    }
                    _devices.First().Save();
                    ReloadCurrentWorkspace(vm.SelectedDevice.Device);
#endif
                });
        }
        #region ComPort

        public string ComVisibile
        {
            get { return _comvisibile; }
            set { _comvisibile = value; }
        }

        public string NameComPort
        {
            get { return _comname; }
            set { _comname = value; }
        }

        private void OnConnectedRs232(object sender, GenericEventArgs<bool> e)
        {
            if (e.Value == false)
            {
                _connectedDevice.Status = false;
                _connectedDevice.WrongDevice = false;
                _connectedDevice.StatusPcnLock = 0;
                SetAttributeDevice(null, 2);
                OnPropertyChanged("ConnectedDevice");
                OnPropertyChanged("ImagePcnLock");
            }
            else
            {
                IDeviceInfo info = _rs232DeviceMonitor.GetDeviceInfo();
                SetAttributeDevice(info, 2);
                NotifyOnConnected(info);
                workspace_ItemChange();
            }

        }

        public void OnNeedCloseComPortWindow(object sender, GenericEventArgs<string> e)
        {
            // Нужно закрыть окно : выбранный ком-порт или умер подключенный
            var arr = e.Value.Split(' ');
            int len = arr.Length;
            if (len > 1)
            {
                _rs232PortName = "";
            }
            else
            {
                _rs232PortName = e.Value;
            }
            Properties.Settings.Default.SetComPort = _rs232PortName;
            Action action = () =>
                {
                    _openComPortWindow.Close();
                };
            _openComPortWindow.Dispatcher.Invoke(DispatcherPriority.Normal, action);
        }

        private void _deviceMonitorRS232_OnCorrectDevice(object sender, EventArgs e)
        {
            _connectedDevice.WrongDevice = false;
        }

        private void _deviceMonitorRS232_OnWrongDevice(object sender, EventArgs e)
        {
            _connectedDevice.WrongDevice = true;
        }
        #endregion

        private void SaveConfiguration(string filename)
        {
            ConfigurationViewModel configuration = GetCurrentWorkspace() as ConfigurationViewModel;
            if (configuration != null)
                if (filename.Contains(".bin"))
                {
                    using (var bw = new BinaryWriter(new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None)))
                    {
                        byte[] buffWrite = configuration.ConfigurationProxy.StructToByteArray();
                        if (AllowedId(configuration.Id))
                        {
                            buffWrite = AddCrcToBuff(0);
                        }
                        var writeBuf = new byte[buffWrite.Count() + Resources.CrcLength + 4 * 256];
                        var str1 = "Size:" + buffWrite.Count() + "\r\n";
                        var str2 = "Ver:" + Assembly.GetExecutingAssembly().GetName().Version + "\r\n";
                        var str3 = "Data:" + DateTime.Now + "\r\n";
                        var str4 = "Id:" + configuration.Id + "\r\n";
                        var strbyte = Encoding.ASCII.GetBytes(str1 + str2 + str3 + str4);
                        var crc32 = new Crc32();
                        int cnt = writeBuf.Count() - Resources.CrcLength;
                        Array.Copy(strbyte, 0, writeBuf, 0, strbyte.Count());
                        Array.Copy(buffWrite, 0, writeBuf, 4 * 256, buffWrite.Count());
                        uint cc = crc32.fast_crc32(writeBuf, 0, cnt);
                        Array.Copy(BitConverter.GetBytes(cc), 0, writeBuf, cnt, Resources.CrcLength);
                        bw.Write(writeBuf);
                    }
                }
                else
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(configuration.Configuration.GetType(),
                                                                    new[]
                                                                                {
                                                                                    configuration.ConfigurationProxy.
                                                                                        GetType(),
                                                                                    configuration.
                                                                                        ConfigurationAdditional.
                                                                                        GetType(),
                                                                                    configuration.
                                                                                        ConfigurationGroupPasswords.
                                                                                        GetType()
                                                                                });
                    using (Stream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        xmlSerializer.Serialize(stream, configuration.Configuration);
                    }

                    XmlDocument document = new XmlDocument();
                    document.Load(filename);
                    var str = document.OuterXml.ToSHA256Hash().ToMD5Hash();
                    var md5Hash = document.SelectSingleNode("//md5Hash");
                    if (md5Hash != null)
                    {
                        var nodeBuff = document.SelectSingleNode("//md5Hash");
                        nodeBuff.ParentNode.RemoveChild(nodeBuff);
                    }
                    var nodeElement = document.CreateElement("md5Hash");
                    nodeElement.InnerText = str;

                    document.DocumentElement.AppendChild(nodeElement);
                    document.Save(filename);
                }
        }

        #endregion Private Methods
    }
}
