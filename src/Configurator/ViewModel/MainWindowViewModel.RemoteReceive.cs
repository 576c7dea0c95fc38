using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Configurator.CommonViewModel;
using SharedResources = NorbeRex.SharedResources;
using CommonLib = NorbeRex.CommonLib;

namespace Configurator.ViewModel
{
    public partial class MainWindowViewModel : WorkspaceViewModel
    {
        #region Delegates

        private delegate void VisibilParamsExtendEvent(object sender, EventArgs e);
        private delegate void ReadAfterWriteEvent(object sender, SharedResources.Enums.DeviceType id);
        private delegate void VersionCheckEvent(object sender, SharedResources.Interfaces.IDeviceInfo deviceInfo);

        #endregion

        #region Interfaces

        internal interface IAbstractKeysConfigFactory
        {
            byte[] bufferWithConfiguration { get; }
            System.Collections.Generic.IEnumerable<SharedResources.Interfaces.IConfigurationDto> configurations { get; }
        }

        #endregion

        #region Private Structures
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        struct GET_M
        {
            public SharedResources.Enums.DeviceType id;
            public string verApp;
            public byte verBoot;
        }

#if false // duplicate: StFileVer is built from MainWindowViewModel.CommandHandlers.cs (used by GetFileMaxVer)
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        private struct StFileVer
        {
            public string file;
            public uint ver;
        }
#endif
        #endregion

        #region CommonModule

        private void ReceiveDataRs(object sender, Infrastructure.RemoteConfigurationArgs e)
        {
            try
            {
                var str = System.Text.Encoding.ASCII.GetString(e.Buffer);
                if (str == "Corrupted data on request M")
                {
                    CloseRemoteConfigurationWindow();
                    MessageBox.Show(Application.Current.MainWindow, "Corrupted data on request M", Languages.Language.RemoteConfiguration, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else if (str.Contains("Configurator:NEWPACK:M"))
                {
                    var bufInt = StrHexToByteArray(str.Substring(Services.RemoteConfiguration.RemoteConfigurationService.ParametersDataIndex, 60));
                    _getM.id = (SharedResources.Enums.DeviceType)bufInt[0];
                    _getM.verApp = bufInt[1].ToString();
                    _getM.verBoot = bufInt[25];
                }
                else if (str == "DeviceNotCompatible" || str == "ErrorSendToDevice")
                {
                    CloseRemoteConfigurationWindow();
                    var err = str == "DeviceNotCompatible" ? Services.RemoteConfiguration.Enum.RemoteConfigurationError.DeviceNotCompatible : Services.RemoteConfiguration.Enum.RemoteConfigurationError.ErrorSendToDevice;
                    OnRemoteConfigurationError(this, new SharedResources.GenericEventArgs<Services.RemoteConfiguration.Enum.RemoteConfigurationError>(err));
                }
                else if (str == "Lun25M2_smaller_v29")
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this,
                            new SharedResources.GenericEventArgs<Services.RemoteConfiguration.Enum.RemoteConfigurationError>(Services.RemoteConfiguration.Enum.RemoteConfigurationError.Lun25M2_smaller_v29));
                }
                else if (str == "errRemoteSize")
                {
                    CloseRemoteConfigurationWindow();
                    MessageBox.Show(Application.Current.MainWindow, Languages.Language.UpdateConfiguratorToWork, Languages.Language.RemoteConfiguration,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else if (e.Buffer[0] == 0xff && e.Buffer[1] == 0xff)
                {
                    CloseRemoteConfigurationWindow();
                    OnRemoteConfigurationError(this, new SharedResources.GenericEventArgs<Services.RemoteConfiguration.Enum.RemoteConfigurationError>(Services.RemoteConfiguration.Enum.RemoteConfigurationError.DeviceArmedRead));
                }
                else
                {
                    OnRemoteConfigurationChangeProgress(this, new SharedResources.GenericEventArgs<bool>(false));
                    var devType = _connectedDevice.ID;
                    if (!str.Contains("nfiguration") && (devType == SharedResources.Enums.DeviceType.Lun25M2 ||
                        devType == SharedResources.Enums.DeviceType.Lun27C ||
                        devType == SharedResources.Enums.DeviceType.Lun29Cm2 ||
                        devType == SharedResources.Enums.DeviceType.Lun29C ||
                        devType == SharedResources.Enums.DeviceType.Lun11M5 ||
                        devType == SharedResources.Enums.DeviceType.Lun11M6 ||
                        devType == SharedResources.Enums.DeviceType.Lun11M9 ||
                        devType == SharedResources.Enums.DeviceType.Lun11M10_5G))
                    {
                        var buffer = e.Buffer;
                        if (buffer[0] == 1 || buffer[0] == 3)
                        {
                            var addr = BitConverter.ToUInt32(buffer, 1);
                            var cnt = BitConverter.ToUInt16(buffer, 5);
                            var rs = buffer[7];

                            if (rs != 0)
                            {
                                MessageBox.Show(Application.Current.MainWindow, strErrRemote[rs & 0x07], Languages.Language.RemoteConfiguration,
                            MessageBoxButton.OK, MessageBoxImage.Error);
                                CloseRemoteConfigurationWindow();
                                return;
                            }

                            if (addr == 0 && rs == 0)
                            {
                                mainConfigSize = buffer[0] == 1 ? MainConfigurationToBuffer().Length : AdditionalConfigurationToBuffer().Length;
                                if (devType == SharedResources.Enums.DeviceType.Lun11M5
                                    || devType == SharedResources.Enums.DeviceType.Lun11M6
                                    || devType == SharedResources.Enums.DeviceType.Lun11M9
                                    || devType == SharedResources.Enums.DeviceType.Lun11M10_5G)
                                {
                                    mainConfigSize += TwoAdditionalConfigToBuffer().Length;
                                }

                                mainConfigBuf = new byte[mainConfigSize];
                            }

                            Debug.Print("[{0}][{1}]", addr + cnt, mainConfigSize);

                            if (mainConfigBuf != null && mainConfigSize > 0)
                            {
                                if ((long)addr + cnt > mainConfigBuf.Length || 8 + cnt > buffer.Length)
                                {
                                    CloseRemoteConfigurationWindow();
                                    return;
                                }
                                Array.Copy(buffer, 8, mainConfigBuf, addr, cnt);
                                if ((addr + cnt) >= mainConfigSize)
                                {
                                    if (devType == SharedResources.Enums.DeviceType.Lun11M5 ||
                                        devType == SharedResources.Enums.DeviceType.Lun11M6 ||
                                        devType == SharedResources.Enums.DeviceType.Lun11M9 ||
                                        devType == SharedResources.Enums.DeviceType.Lun11M10_5G)
                                    {
                                        LoadKeysConfiguration(mainConfigBuf, "newProtocol");
                                    }
                                    else
                                    {
                                        var iAdr = 0x04;
                                        if (devType == SharedResources.Enums.DeviceType.Lun27C)
                                        {
                                            if (buffer[0] == 0x01) { iAdr = 0x114A; }
                                            else { iAdr = 0x6C; }
                                        }
                                        //Checksum
                                        var lenCfg = BitConverter.ToUInt32(mainConfigBuf, iAdr);
                                        var crc32 = new CommonLib.Utils.Crc32();
                                        var crcInBuf = BitConverter.ToUInt32(mainConfigBuf, 0);

                                        var flag = MessageBoxResult.OK;
                                        if (lenCfg < 4 || lenCfg > mainConfigBuf.Length ||
                                            crc32.fast_crc32(mainConfigBuf, 4, (int)lenCfg - 4) != crcInBuf)
                                        {
                                            flag = MessageBox.Show(Application.Current.MainWindow, Languages.Language.ChecksumErrorRemote,
                                                            Languages.Language.RemoteConfiguration, MessageBoxButton.OKCancel, MessageBoxImage.Information);
                                        }

                                        if (flag == MessageBoxResult.OK)
                                        {
                                            if (buffer[0] == 1) LoadMainConfiguration(mainConfigBuf);
                                            else LoadKeysConfiguration(mainConfigBuf, "newProtocol");
                                        }
                                    }

                                    CloseRemoteConfigurationWindow();
                                }

                                _delta = 100 * ((double)(addr + cnt) / mainConfigSize);
                                _remoteConfigurationViewModel.RemoteCurrentStep = _delta;
                                _remoteConfigurationViewModel.Status = (_remoteConfigurationViewModel.RemoteCurrentStep / 100).ToString("P1");
                            }
                        }
                    }
                    else
                    {
                        if (_remoteConfiguration.Type == Services.RemoteConfiguration.Enum.RemoteConfigurationType.Read)
                        {
                            if (str.Contains("Configurator:NEWPACK:C00"))
                            {
                                _cntBlocks = 0;
                                _amountBlocks = MainConfigurationToBuffer().Length / 0x100;
                                if ((MainConfigurationToBuffer().Length % 0x100) > 0) _amountBlocks++;
                                _delta = 100.0 / _amountBlocks;
                                strData = "";
                            }

                            var tmpBuffer = e.Buffer.Skip(24).ToArray();
                            strData += System.Text.Encoding.ASCII.GetString(tmpBuffer);
                            _cntBlocks++;
                            Debug.Print("------ [{0}] ------ <{1}>[{2}]",
                                         str.Substring(0, 25), _cntBlocks, _amountBlocks);

                            _remoteConfigurationViewModel.RemoteCurrentStep += _delta;
                            _remoteConfigurationViewModel.Status = (_remoteConfigurationViewModel.RemoteCurrentStep / 100).ToString("P1");
                            if (_cntBlocks >= _amountBlocks)
                            {
                                var len = (MainConfigurationToBuffer().Length) * 2;
                                var bufTmp = Enumerable.Range(0, len).Where(x => x % 2 == 0).Select(x => Convert.ToByte(strData.Substring(x, 2), 16)).ToArray();
                                Debug.Print("strData.Length[{0}][{1}]", strData.Length, bufTmp.Length);
                                if (devType == SharedResources.Enums.DeviceType.LunTKm2)
                                {
                                    //Checksum
                                    var crc32 = new CommonLib.Utils.Crc32();
                                    var lenCfg = BitConverter.ToUInt32(bufTmp, 4);
                                    var crcInBuf = BitConverter.ToUInt32(bufTmp, 0);
                                    var flag = MessageBoxResult.OK;
                                    if (lenCfg < 4 || lenCfg > bufTmp.Length ||
                                        crc32.fast_crc32(bufTmp, 4, (int)lenCfg - 4) != crcInBuf)
                                    {
                                        flag = MessageBox.Show(Application.Current.MainWindow, Languages.Language.ChecksumErrorRemote,
                                            Languages.Language.RemoteConfiguration, MessageBoxButton.OKCancel, MessageBoxImage.Information);
                                    }

                                    if (flag == MessageBoxResult.OK)
                                    {
                                        LoadMainConfiguration(bufTmp);
                                    }
                                }
                                else LoadMainConfiguration(bufTmp);
                                CloseRemoteConfigurationWindow();
                            }
                        }
                        else
                        {
                            byte close = 1;
                            double step = 50.0;
                            var id = (SharedResources.Enums.DeviceType)e.Buffer[0];
                            switch (id)
                            {
                                case SharedResources.Enums.DeviceType.Lun11M5:
                                case SharedResources.Enums.DeviceType.Lun11M6:
                                case SharedResources.Enums.DeviceType.Lun11M9:
                                case SharedResources.Enums.DeviceType.Lun11M10_5G:
                                    step = 4.0;
                                    close = 24;
                                    break;
                                case SharedResources.Enums.DeviceType.Lun27C:
                                    step = 100.0;
                                    close = 0;
                                    break;
                                default:
                                    break;
                            }
                            _remoteConfigurationViewModel.RemoteCurrentStep += step;
                            _remoteConfigurationViewModel.Status = (_remoteConfigurationViewModel.RemoteCurrentStep / 100).ToString("P1");

                            var cnt = id == SharedResources.Enums.DeviceType.Lun23 ? (e.Buffer[1] < 18 ? 120 : 256) : 256;
                            Debug.Print("Read keys id[{0}] num[{1}] groupId[{2}] step[{3}] close[{4}]",
                                (SharedResources.Enums.DeviceType)e.Buffer[0], cnt, e.Buffer[19], step, close);
                            byte[] buf = new byte[cnt];
                            Array.Copy(e.Buffer, 20, buf, 0, cnt);
                            LoadKeysConfiguration(buf, e.Buffer[19].ToString());

                            if (e.Buffer[19] == close)
                                CloseRemoteConfigurationWindow();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Application.Current.MainWindow, "[" + ex.Message + "]", "remote Exception ReceiveDataRs???", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        //##############################################################################
        private void ReceiveData(object sender, Infrastructure.RemoteConfigurationArgs e)
        {
            Debug.Print("@10 ReceiveData ");
            _remoteConfiguration.Analyze(e.Buffer);
            Debug.Print("@ >>>>>>>>>>>>>>>>>>>>>>>>>");
            var str = System.Text.Encoding.ASCII.GetString(e.Buffer);
            if (str.Contains("Configurator:NEWPACK:M") &&
                (_remoteConfiguration.Type == Services.RemoteConfiguration.Enum.RemoteConfigurationType.Synchronization ||
                _remoteConfiguration.Type == Services.RemoteConfiguration.Enum.RemoteConfigurationType.Write))
            {
                var bufInt = StrHexToByteArray(str.Substring(Services.RemoteConfiguration.RemoteConfigurationService.ParametersDataIndex, 60));
                var devType = (SharedResources.Enums.DeviceType)bufInt[0];
                if (devType == _connectedDevice.ID)
                {
                    int compCapatibility;
                    var cap = new CommonLib.Utils.ConfigCapatibility();
                    if (cap.GetCapatibility(_connectedDevice.ID, out compCapatibility))
                    {
                        if (bufInt[8] > compCapatibility)
                        {
                            _deviceMonitor_OnWrongCapatibility(this, null);
                            return;
                        }
                    }
                }

                if (_remoteConfiguration.Type == Services.RemoteConfiguration.Enum.RemoteConfigurationType.Read)
                {
                    _getM.id = (SharedResources.Enums.DeviceType)bufInt[0];
                    _getM.verApp = bufInt[1].ToString();
                    _getM.verBoot = bufInt[25];
                }

                byte v = bufInt[24] == 0xCC ? (byte)0xAA : bufInt[24] == 0x77 ? (byte)0x55 : bufInt[24];
                if (v == 0xAA || v == 0xBB || v == 0x55)
                {
                    string msg =
                        v == 0x55 ? Languages.Language.PcnBanned : (v == 0xAA ? Languages.Language.PcnLocked : Languages.Language.PcnLockedVoiceOff);
                    var messageBoxWindow = new View.MyMessageBox(msg, Languages.Language.Warning, MessageBoxButton.OKCancel,
                        (v == 0xAA || v == 0xBB) ? 1 : 0, 0d);
                    if (messageBoxWindow.ShowDialog() == false)
                    {
                        CloseRemoteConfigurationWindow();
                        return;
                    }
                }
            }

            var snd = _remoteConfiguration.GetNextCommand(str, _remoteConfiguration.Type, _remoteConfigurationUserArgs.DeviceIp,
                                                    _remoteConfigurationUserArgs.PanelId,
                                                    _remoteConfigurationUserArgs.GroupId, _connectedDevice.ID);

            Debug.Print("@11 ReceiveData " + snd);
            if (CheckNeedWriteData(snd))
            {
                var buf = System.Text.Encoding.GetEncoding(1251).GetBytes(snd);
                if (_remoteConfiguration.Type == Services.RemoteConfiguration.Enum.RemoteConfigurationType.Write && !snd.EndsWith(":M"))
                {
                    buf = GetConfigurationFromCurrentWorkspace(buf);
                }

                if (_remoteConfiguration.Type == Services.RemoteConfiguration.Enum.RemoteConfigurationType.WriteKeys && !snd.EndsWith(":M"))
                {
                    snd += ":";
                    buf = System.Text.Encoding.GetEncoding(1251).GetBytes(snd);
                    buf = GetKeysConfigurationFromCurrentWorkspace(buf, _remoteConfigurationUserArgs.GroupId);
                }

                _remoteConfigurationSocket.Send(buf);
            }
            else if (snd != string.Empty)
                _remoteConfigurationSocket.Send(snd);
        }

#if false // duplicate: strData is built from MainWindowViewModel.RabbitConfig.cs
        private string strData;
#endif

        #endregion
    }
}
