using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Configurator.CommonViewModel;
using Configurator.Infrastructure;
using Configurator.Model;
using Configurator.Properties;
using Configurator.Services.RemoteConfiguration;
using Configurator.Services.RemoteConfiguration.Enum;
using Configurator.View;
using Microsoft.Win32;
using NorbeRex.CommonLib.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using LOCALIZE = Languages.Language;

namespace Configurator.ViewModel
{
    public partial class MainWindowViewModel : WorkspaceViewModel
    {
        private void ShowCompareConfigsResultDialog()
        {
            var id = _currentWorkspace.Id;

            var loadConfigs = localConfig.ToList();
            var loadConfigs1 = _configurations.ToList();

            for (int i = 0; i < Math.Min(loadConfigs[0].Buffer.Length, loadConfigs1[0].Buffer.Length); i++)
            {
                if (loadConfigs[0].Buffer[i] != loadConfigs1[0].Buffer[i])
                {
                    Debug.Print("---------------- Err ind[{0}] 0x{1:X2} - 0x{2:X2}", i, loadConfigs[0].Buffer[i], loadConfigs1[0].Buffer[i]);
                }
            }

            int num = 0;

            if (id == DeviceType.MiniTracker
                || id == DeviceType.VehicleMonitorM
                || id == DeviceType.AM4
                || id == DeviceType.MiniTrackerM
                || id == DeviceType.TrackerGsmGps
                || id == DeviceType.TrackerM
                || id == DeviceType.TrackerGsmGpsM
                || id == DeviceType.VehicleMonitor)
            {
                num = 8;
            }

            var equal = true;

            var t1SequenceEqual = loadConfigs[0].Buffer.Skip(num).SequenceEqual(loadConfigs1[0].Buffer.Skip(num));

            if (loadConfigs1.Count > 1)
                equal = loadConfigs[1].Buffer.Skip(num).SequenceEqual(loadConfigs1[1].Buffer.Skip(num));

            var vm = (GetCurrentWorkspace() as ConfigurationViewModel);
            if (vm == null) return;
            object test = vm.ConfigurationProxy;
            object test2 = vm.ConfigurationProxy;

            loadConfigs[0].Buffer.ByteArrayToStruct(ref test);
            loadConfigs1[0].Buffer.ByteArrayToStruct(ref test2);

            if (t1SequenceEqual && equal)
            {
                MainDispatcher(DispatcherPriority.Normal, () => MessageBox.Show(System.Windows.Application.Current.MainWindow, LOCALIZE.ConfigurationsAreEquals, "", MessageBoxButton.OK, MessageBoxImage.Asterisk));
            }

            else
            {
                MainDispatcher(DispatcherPriority.Normal, () => MessageBox.Show(System.Windows.Application.Current.MainWindow, LOCALIZE.ConfigurationsDifferent, "", MessageBoxButton.OK, MessageBoxImage.Hand));
            }
        }

        private bool GetDeviceWriteLfu()
        {
            var typDevice = _connectedDevice.ID;

            switch (typDevice)
            {
                case DeviceType.Tracker:
                case DeviceType.FuelLevel:
                case DeviceType.FuelLevelBoot:
                case DeviceType.FuelLevelM:
                case DeviceType.FuelLevelMBoot:
                case DeviceType.ERA_GLONASS:
                case DeviceType.ERA_GLONASSBoot:
                case DeviceType.ERA_GLONASSM:
                case DeviceType.ERA_GLONASSMBoot:
                case DeviceType.SignalizerPro:
                case DeviceType.SignalizerProBoot:
                case DeviceType.SignalizerPro2CAN:
                case DeviceType.SignalizerPro2CANBoot:
                case DeviceType.SignalizerGsmM:
                case DeviceType.SignalizerStandard:
                case DeviceType.TrackerGsmGpsM:
                case DeviceType.TrackerGsmGpsMBoot:
                case DeviceType.VehicleMonitorM:
                case DeviceType.VehicleMonitorMBoot:
                case DeviceType.MiniTracker:
                case DeviceType.MiniTrackerBoot:
                case DeviceType.TrackerGsmGps:
                case DeviceType.TrackerGsmGpsBoot:
                case DeviceType.TrackerM:
                case DeviceType.TrackerMBoot:
                case DeviceType.VehicleMonitor:
                case DeviceType.VehicleMonitorBoot:
                case DeviceType.AM4:
                case DeviceType.AM4Boot:
                case DeviceType.MiniTrackerM:
                case DeviceType.MiniTrackerMBoot:
                case DeviceType.Pilot:
                case DeviceType.PilotBoot:
                case DeviceType.Pilot2:
                case DeviceType.Pilot2Boot:
                case DeviceType.BlockingAM4:
                case DeviceType.BlockingAM4Boot:
                case DeviceType.PilotPlus:
                case DeviceType.PilotPlusBoot:
                case DeviceType.PilotPlus2:
                case DeviceType.PilotPlus2Boot:
                case DeviceType.SignalizerRadioMAX:
                case DeviceType.SignalizerRadioMAXBoot:
                    return true;
            }

            return false;
        }

        private void MakeOperation(LocalOperation operation)
        {
            _currentOperation = operation;

            OperationInProgress = false;

            if (!_USBworker.IsBusy)
            {
                OperationInProgress = true;

                UndoImeiRead(false);

                _indexSelectPage = _selectPage;

                _USBworker.RunWorkerAsync();
            }

            OnPropertyChanged("OperationInProgress");
        }

        private bool CanRead()
        {
            return _connectedDevice.Status.HasValue ? _connectedDevice.Status.Value : true;
        }

        public bool CanWrite(int n)
        {
            var btn = _connectedDevice.Status.HasValue ? _connectedDevice.Status.Value : true;
            if (btn)
            {
                var vm = GetCurrentWorkspace() as ConfigurationViewModel;
                if (vm == null) return false;
                if ((vm.DisplayName.Contains(".lfu")) && (n > 1)) return false;

                if (vm.Id == DeviceType.FuelLevel
                || vm.Id == DeviceType.FuelLevelM
                || vm.Id == DeviceType.ERA_GLONASS
                || vm.Id == DeviceType.ERA_GLONASSM)
                {
                    if (!vm.DisplayName.Contains(".lfu")) return !_wndErr;
                }
            }

            return btn;
        }

        private bool CanRemoteRead()
        {
            if (Workspaces.Count() <= 0) return false;

            var vm = GetCurrentWorkspace() as ConfigurationViewModel;
            return vm != null && vm.Id != DeviceType.Tracker;
        }

        private bool CanRemoteConnect()
        {
            if (Workspaces.Count() <= 0) return false;

            var vm = GetCurrentWorkspace() as ConfigurationViewModel;
            return vm != null && vm.Id == DeviceType.Tracker;
        }

        public bool CanSave()
        {
            return Workspaces.Count > 0;
        }

        public void OpenFirmware()
        {
            var openFileDialog = new OpenFileDialog { Filter = LOCALIZE.LfuFilterDialog };
            var result = openFileDialog.ShowDialog();

            if (result == true)
            {
                _firmware = new FirmwareProxy();
                var ret = _firmware.LoadFromFile(openFileDialog.FileName);

                if (ret &&
                    (_firmware.AppDeviceId == DeviceType.Pilot
                    || _firmware.BootParameters.BootId == (int)DeviceType.PilotBoot
                    || _firmware.AppDeviceId == DeviceType.Pilot2
                    || _firmware.BootParameters.BootId == (int)DeviceType.Pilot2Boot
                    || _firmware.AppDeviceId == DeviceType.Pilot3
                    || _firmware.BootParameters.BootId == (int)DeviceType.Pilot3Boot
                    || _firmware.AppDeviceId == DeviceType.PilotMini
                    || _firmware.BootParameters.BootId == (int)DeviceType.PilotMiniBoot
                    || _firmware.AppDeviceId == DeviceType.PilotMini2
                    || _firmware.BootParameters.BootId == (int)DeviceType.PilotMini2Boot
                    || _firmware.AppDeviceId == DeviceType.PilotPlus
                    || _firmware.BootParameters.BootId == (int)DeviceType.PilotPlusBoot
                    || _firmware.AppDeviceId == DeviceType.PilotPlus2
                    || _firmware.BootParameters.BootId == (int)DeviceType.PilotPlus2Boot
                    || _firmware.AppDeviceId == DeviceType.AV1
                    || _firmware.BootParameters.BootId == (int)DeviceType.AV1Boot
                    || _firmware.AppDeviceId == DeviceType.AV2
                    || _firmware.BootParameters.BootId == (int)DeviceType.AV2Boot
                    || _firmware.AppDeviceId == DeviceType.Azimut
                    || _firmware.BootParameters.BootId == (int)DeviceType.AzimutBoot
                    || _firmware.AppDeviceId == DeviceType.AzimutM
                    || _firmware.BootParameters.BootId == (int)DeviceType.AzimutMBoot
                    || _firmware.AppDeviceId == DeviceType.BlockingAM4
                    || _firmware.BootParameters.BootId == (int)DeviceType.BlockingAM4Boot
                    || _firmware.AppDeviceId == DeviceType.BlockingAM4M
                    || _firmware.BootParameters.BootId == (int)DeviceType.BlockingAM4MBoot
                    || _firmware.AppDeviceId == DeviceType.AM4B
                    || _firmware.BootParameters.BootId == (int)DeviceType.AM4BBoot
                    || _firmware.AppDeviceId == DeviceType.Lun23
                    || _firmware.BootParameters.BootId == (int)DeviceType.Lun23CleanBoot
                    || _firmware.AppDeviceId == DeviceType.Lun25
                    || _firmware.BootParameters.BootId == (int)DeviceType.Lun25CleanBoot
                    ))
                {
                    if (_iRs232CountTabl == 0)
                    {
                        _iRs232CountTabl++;

                        _openComPortWindow = new OpenComPortView();
                        _openComPortViewModel = new OpenComPortViewModel(_rs232DeviceMonitor, _rs232PortName);
                        _openComPortViewModel.EventCloseComPortWindow += OnNeedCloseComPortWindow;

                        _modalDialogHelper.ShowDialog(_openComPortWindow, _openComPortViewModel, _ =>
                        {
                            if (!_openComPortViewModel.openPort) _iRs232CountTabl--;
                            _openComPortViewModel.DoClosePort();
                        },
                        System.Windows.Application.Current.MainWindow);
                    }
                    else _iRs232CountTabl++;

                    Debug.Print("ParApp[{0}] ParBoot[{1}] AppId[{2}] BootId[{3}]", _firmware.AppConfigurator, _firmware.BootParameters.ParAppBoot, _firmware.AppDeviceId, _firmware.BootParameters.BootId);
                }

                var wm = new FirmwareViewModel(_firmware, _firmware.BaseAddress) { DisplayName = Path.GetFileName(openFileDialog.FileName) };
                _deviceMonitor_OnCorrectDevice(this, null);
                if (ret) ReloadCurrentWorkspace(wm);
            }
        }

        private void SaveFirmaware()
        {
            var saveDialog = new SaveFileDialog { Filter = LOCALIZE.LfuFilterDialog };
            var vm = GetCurrentWorkspace() as FirmwareViewModel;
            if (vm == null) return;

            var result = saveDialog.ShowDialog();
            if (result == true)
            {
                _firmware = vm.Configuration as FirmwareProxy ?? _firmware;
                _firmware.SaveToFile(saveDialog.FileName);
            }
        }

        private bool CanRemoteWrite()
        {
            if (Workspaces.Count() <= 0) return false;

            ConfigurationViewModel vm;
            return (vm = GetCurrentWorkspace() as ConfigurationViewModel) != null && vm.Id != DeviceType.Tracker;
        }

        private bool CanDoRemoteOperation()
        {
            return _canDoRemoteOperation;
        }

        private void OnRemoteConfigurationError(object sender, GenericEventArgs<RemoteConfigurationError> e)
        {
            _timerRemoteConf.Stop();

            var message = _resorceManager.GetResourceByRemoteConfigurationErrorCode(e.Value);
            _canDoRemoteOperation = true;
            MainDispatcher(DispatcherPriority.Normal, () => MessageBox.Show(System.Windows.Application.Current.MainWindow, message, LOCALIZE.RemoteConfiguration, MessageBoxButton.OK, MessageBoxImage.Hand));
        }

        private void OnRemoteConfigurationReceived(object sender, GenericEventArgs<byte[], string> e)
        {
            if (String.IsNullOrEmpty(e.Value2)) LoadMainConfiguration(e.Value);
            else
            {
                LoadKeysConfiguration(e.Value, e.Value2);
            }

            CloseRemoteConfigurationWindow();
        }

        private void CloseRemoteConfigurationWindow()
        {
            if (_remoteConfigWindow != null)
            {
                Action action = () => _remoteConfigWindow.Close();
                _remoteConfigWindow.Dispatcher.Invoke(DispatcherPriority.Normal, action);
            }
        }

        private void OnRemoteConfigurationStatusChanged(object sender, GenericEventArgs<string> e)
        {
            _remoteConfigurationViewModel.Status = e.Value;
        }

        private void OnRemoteConfigurationChangeProgress(object sender, GenericEventArgs<bool> e)
        {
            _remoteConfigurationViewModel.ShowProgress = e.Value;
        }

        private void OnRemoteConfigurationWriteAccepted(object sender, EventArgs e)
        {
            var message = _resorceManager.GetResourceByRemoteConfigurationErrorCode(RemoteConfigurationError.WriteAccepted);
            MainDispatcher(DispatcherPriority.Normal, () => MessageBox.Show(System.Windows.Application.Current.MainWindow, message, LOCALIZE.RemoteConfiguration, MessageBoxButton.OK, MessageBoxImage.Asterisk));
            CloseRemoteConfigurationWindow();
        }

        private void OnRemoteActionComplete(Client client)
        {
            if (!client.LastPacketReceive) MessageBox.Show(System.Windows.Application.Current.MainWindow, LOCALIZE.RemoteActionComplete, LOCALIZE.RemoteConfiguration, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        private void OnRemoteConfigurationServerNameReceived(object sender, GenericEventArgs<string, string> e)
        {
            Action action = () =>
            {
                var serverName = e.Value;

                if(Settings.Default.WebPcnModeEnable)
                    serverName = Settings.Default.RemoteConfigurationComputer;

                if (serverName != string.Empty)
                {
                    Debug.Print("@0 " + serverName);
                    _remoteConfigurationSocket.Connect(serverName, Settings.Default.ControlCenterPort);
                    _remoteConfigurationSocket.BeginReceive(ReceiveData);
                }

                var answer = e.Value2;
                var nextCommand = _remoteConfiguration.GetNextCommand(answer, _remoteConfiguration.Type,
                    _remoteConfigurationUserArgs.DeviceIp,
                    _remoteConfigurationUserArgs.PanelId,
                    _remoteConfigurationUserArgs.GroupId,
                    _connectedDevice.ID);
                Debug.Print("@9 " + nextCommand);

                byte[] buffer = Encoding.GetEncoding(1251).GetBytes(nextCommand);

                if (_remoteConfiguration.Type == RemoteConfigurationType.Write &&
                    !nextCommand.Contains(":M"))
                    buffer = GetConfigurationFromCurrentWorkspace(buffer);

                if (_remoteConfiguration.Type == RemoteConfigurationType.WriteKeys && !nextCommand.Contains(":M"))
                {
                    nextCommand += ":";
                    buffer = Encoding.GetEncoding(1251).GetBytes(nextCommand);
                    buffer = GetKeysConfigurationFromCurrentWorkspace(buffer, _remoteConfigurationUserArgs.GroupId);
                }

                _remoteConfigurationSocket.Send(buffer);

            };
            MainDispatcher(DispatcherPriority.Normal, action);
        }

        private byte[] GetConfigurationFromCurrentWorkspace(byte[] outBuffer)
        {
            var inBuffer = MainConfigurationToBuffer();
            var temp = new byte[outBuffer.Length + inBuffer.Length];
            Array.Copy(outBuffer, temp, outBuffer.Length);
            Array.Copy(inBuffer, 0, temp, outBuffer.Length, inBuffer.Length);

            return temp;
        }

        private byte[] GetKeysConfigurationFromCurrentWorkspace(byte[] outBuffer, string groupID)
        {
            var cvm = GetCurrentWorkspace() as ConfigurationViewModel;

            var keysFactory = new KeyConfigBuilder().GetConfigFactory(cvm, outBuffer, groupID);

            return keysFactory.bufferWithConfiguration;
        }

#if false // duplicate: ReceiveData is built from MainWindowViewModel.RemoteReceive.cs; this copy calls members that exist nowhere (ResponseReceived, CurrentStep, RemoteConfigurationStep, RemoteConfigurationArgs.Count)
        private void ReceiveData(object sender, RemoteConfigurationArgs e)
        {
            MainDispatcher(DispatcherPriority.Normal, () =>
            {
                _remoteConfiguration.ResponseReceived(Encoding.GetEncoding(1251).GetString(e.Buffer, 0, e.Count));

                if (_remoteConfiguration.Type == RemoteConfigurationType.Read)
                {
                    if (_remoteConfiguration.CurrentStep == RemoteConfigurationStep.SendResult)
                        CloseRemoteConfigurationWindow();
                    else
                        _canDoRemoteOperation = false;
                }
                else
                {
                    if (_remoteConfiguration.CurrentStep ==
                        RemoteConfigurationStep.SendAccepted)
                        CloseRemoteConfigurationWindow();
                }
            });
        }
#endif

        private bool AllowedId(DeviceType id)
        {
            return (id == DeviceType.MiniTracker
                    || id == DeviceType.TrackerGsmGps
                    || id == DeviceType.TrackerM
                    || id == DeviceType.TrackerGsmGpsM
                    || id == DeviceType.VehicleMonitor
                    || id == DeviceType.VehicleMonitorM
                    || id == DeviceType.MiniTrackerM
                    || id == DeviceType.AM4);
        }

        private byte[] StrHexToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        private void ReceiveDataRs232(object sender, RemoteConfigurationArgs e)
        {
            MainDispatcher(DispatcherPriority.Normal, () =>
            {

                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "Corrupted data on request M")
                {
                    CloseRemoteConfigurationWindow();
                    MessageBox.Show(System.Windows.Application.Current.MainWindow, "Corrupted data on request M", LOCALIZE.RemoteConfiguration,
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "DeviceNotCompatible")
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.WrongDevice));
                    return;
                }
                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "Lun25M2_smaller_v29")
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.Lun25M2_smaller_v29));
                    return;
                }
                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "ErrorWritingToDevice")
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.ErrorWritingToDevice));
                    return;
                }
                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "ForbiddenInConfiguration")
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.ForbiddenInConfiguration));
                    return;
                }
                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "LossCommunicationWithDevice")
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.LossCommunicationWithDevice));
                    return;
                }
                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "UnknownWriteErrorCode")
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.WriteErrUnknownCode));
                    return;
                }

                OnRemoteConfigurationChangeProgress(this, new GenericEventArgs<bool>(false));

                var percent = BitConverter.ToDouble(e.Buffer, 0);
                _remoteConfigurationViewModel.RemoteCurrentStep = percent;
                _remoteConfigurationViewModel.Status = (percent / 100).ToString("P1");

                Debug.Print("Percent: " + percent);

                if (percent >= 200)
                {
                    CloseRemoteConfigurationWindow();

                    if (percent >= 777)
                    {
                        OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.DeviceArmed));
                        return;
                    }

                    LoadMainConfiguration(e.Buffer);
                }
            });
        }

        private void TransmitRs232(object sender, RemoteConfigurationArgs e)
        {
            Action action = () =>
            {
                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "Corrupted data on request M")
                {
                    CloseRemoteConfigurationWindow();
                    MessageBox.Show(System.Windows.Application.Current.MainWindow, "Corrupted data on request M", LOCALIZE.RemoteConfiguration,
                                MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "DeviceNotCompatible")
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.WrongDevice));
                    return;
                }
                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "Lun25M2_smaller_v29")
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.Lun25M2_smaller_v29));
                    return;
                }
                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "ErrorWritingToDevice")
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.ErrorWritingToDevice));
                    return;
                }
                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "ForbiddenInConfiguration")
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.ForbiddenInConfiguration));
                    return;
                }
                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "LossCommunicationWithDevice")
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.LossCommunicationWithDevice));
                    return;
                }
                if (System.Text.Encoding.ASCII.GetString(e.Buffer) == "UnknownWriteErrorCode")
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.WriteErrUnknownCode));
                    return;
                }

                OnRemoteConfigurationChangeProgress(this, new GenericEventArgs<bool>(false));

                var percent = BitConverter.ToDouble(e.Buffer, 0);
                _remoteConfigurationViewModel.RemoteCurrentStep = percent;
                _remoteConfigurationViewModel.Status = (percent / 100).ToString("P1");
                if (percent >= 200)
                {
                    CloseRemoteConfigurationWindow();

                    if (percent >= 777)
                    {
                        OnRemoteConfigurationError(this, new GenericEventArgs<RemoteConfigurationError>(RemoteConfigurationError.DeviceArmed));
                        return;
                    }
                }
            };
            MainDispatcher(DispatcherPriority.Normal, action);
        }

        /// <summary>
        /// Проверка значения в пришедшем эл. конфиге :1(0)W или :0W
        /// </summary>
        /// <param name="nextCommand">Строка с конфигом</param>
        private bool CheckNeedWriteData(string nextCommand)
        {
            return nextCommand.Contains(":1W") || nextCommand.Contains(":1w");
        }
    }
}
