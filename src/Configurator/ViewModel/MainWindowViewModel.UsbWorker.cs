/*
 * Runs one local device operation on a background worker, chosen by _currentOperation: reading or
 * erasing the journal, or reading or writing each entry of _configurations and then, for some
 * devices, sending a reset. The channel depends on the device: the COM-port monitor for RS-232
 * cases, _deviceMonitor for the USB family and _serialPortDeviceMonitor for MSIU devices.
 * _currentLength is reset to 0 and then set or summed with the bytes handled. A refused firmware
 * image shows a message, sets e.Cancel and returns before the reset step. A
 * DeviceNotConnectedException is shown as an error box; other exceptions leave the method.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;
using Configurator.CommonViewModel;
using Configurator.Model;
using Configurator.Properties;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Exceptions;
using NorbeRex.SharedResources.Interfaces;
using RS232Device;
using SerialPortDevice;
using usbdevice;
using Languages;

#endregion

namespace Configurator.ViewModel
{
    /// <summary>
    /// Главная модель представления.
    /// </summary>    
    public partial class MainWindowViewModel
    {
        #region Methods

        /// <summary>
        /// Фоновая операция.
        /// </summary>
        /// <param name="sender">Инициатор события выполнения.</param>
        /// <param name="e">Аргументы события операции.</param>
        private void USBDoWork(object sender, DoWorkEventArgs e)
        {
            // Starts at zero, so a branch that handles nothing, such as a journal read for an
            // unlisted device, reports zero.
            _currentLength = 0;
            // Holds the TypeConfig of the last configuration visited, which the reset step below
            // uses; it stays None when the list is empty.
            var currentConfigurations = TypeConfigEnum.None;
            try
            {
                // Journal reads always start at address 0, and the size depends on the device
                // family. Other devices read nothing and keep journalbuffer as it was.
                if (_currentOperation == LocalOperation.ReadJournal) // Нужно прочитать журнал
                {
                    if (_connectedDevice.ID == DeviceType.HVS3000A_Push_pull || _connectedDevice.ID == DeviceType.Lun19)
                    {
                        journalbuffer = _deviceMonitor
                        .Read(0, Resources.JournalSize, OnUSBDeviceStep, _currentWorkspace.Id, TypeConfigEnum.Journal);
                        _currentLength = Resources.JournalSize;      
                    }
                    // Lun11M3, GRK and the SGA_4T_M3 variants use Lun11M3JournalSize instead of
                    // JournalSize.
                    if (_connectedDevice.ID == DeviceType.Lun11M3 || _connectedDevice.ID == DeviceType.GRK ||
                        _connectedDevice.ID == DeviceType.SGA_4T_M3 ||
                        _connectedDevice.ID == DeviceType.SGA_4T_M3Cascade_PNT_17_2)
                    {
                        journalbuffer = _deviceMonitor
                        .Read(0, Resources.Lun11M3JournalSize, OnUSBDeviceStep, _currentWorkspace.Id, TypeConfigEnum.Journal);
                        _currentLength = Resources.Lun11M3JournalSize;       
                    }
         
                }
                else if (_currentOperation == LocalOperation.EreaseJournal)
                {
                  
                    // The erase command is sent only for these devices, and its boolean result
                    // picks the success or failure text. Other devices get no message.
                    if (_connectedDevice.ID == DeviceType.HVS3000A_Push_pull ||
                        _connectedDevice.ID == DeviceType.Lun11M3 || _connectedDevice.ID == DeviceType.GRK ||
                        _connectedDevice.ID == DeviceType.SGA_4T_M3 ||
                        _connectedDevice.ID == DeviceType.SGA_4T_M3Cascade_PNT_17_2 || _connectedDevice.ID == DeviceType.Lun19)
                    {
                        bool iSjournalErease = _deviceMonitor.SendEraseJournalCommand(_currentWorkspace.Id);                       
                        string comandAnswer = iSjournalErease ? Language.EraseSuccess : Language.EraseFailed;                      
                        Action action = () => MessageBox.Show(Application.Current.MainWindow, comandAnswer, Language.EraseInfo, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        MainDispatcher(DispatcherPriority.Normal, action, true);
                    }
                }
                else
                { 
                // Each configuration passes through every branch below in turn. The branches are
                // separate ifs, so their device tests decide which channel handles it.
                foreach (IConfigurationDto x in _configurations)
                {
                    currentConfigurations = x.TypeConfig;
                    // The RS-232 path needs a COM-port table with entries and the COM-port page
                    // active. It then takes any firmware image, or any configuration of the listed
                    // devices or of Lun23 and Lun25 workspaces.
                    if ((_iRs232CountTabl > 0) && _comPortPage && ((currentConfigurations == TypeConfigEnum.Firmware) || (_connectedDevice.ID == DeviceType.UTS_805A) || (_connectedDevice.ID == DeviceType.UTS_805a_External_Pult) || (_connectedDevice.ID == DeviceType.EXT852_20) || (_connectedDevice.ID == DeviceType.GSM_Modem) || (_currentWorkspace.Id == DeviceType.Lun23) || (_currentWorkspace.Id == DeviceType.Lun25)))
                    {                       
                        // Read, SaveToFile and CompareConfigs all read from the device; any other
                        // operation writes.
                        if ((_currentOperation == LocalOperation.Read) || (_currentOperation == LocalOperation.SaveToFile) || (_currentOperation == LocalOperation.CompareConfigs))
                        {
                            // Firmware can't be read back: the worker shows DeviceReadError,
                            // cancels and stops before the remaining configurations and the reset
                            // step.
                            if (currentConfigurations == TypeConfigEnum.Firmware)
                            {
                                Action action = () => MessageBox.Show(Application.Current.MainWindow, Language.DeviceReadError, "Error!", MessageBoxButton.OK, MessageBoxImage.Error);
                                MainDispatcher(DispatcherPriority.Normal, action, true);
                                e.Cancel = true;
                                return;
                            }
                            // Reads through the COM-port view model's monitor, using the entry's
                            // own base address, length and configuration type.
                            x.Buffer = _openComPortViewModel.DeviceMonitor.Read(x.BaseAddress, x.Length, OnUSBDeviceStep, _currentWorkspace.Id, x.TypeConfig);
                        }
                        else // Записать Rs232
                        {
                            if (currentConfigurations == TypeConfigEnum.Firmware)
                            {
                                // iResult ends as 0 to allow the write. It becomes 1 when the
                                // image's boot version is newer, 2 when the device kinds differ,
                                // and 3 when the boot versions don't match as required or the
                                // device is not supported.
                                byte iResult = 0;
                                bool noUpdate = false;
                                // For these image device types the version comparison below is
                                // skipped. The connected device must still be in the supported
                                // list.
                                switch (_firmware.AppDeviceId)
                                {
                                    case DeviceType.StabilPRORS232:
                                    case DeviceType.StabilPRORS485:
                                    case DeviceType.StabilIZH:
                                    case DeviceType.StabilSPB:
                                    case DeviceType.SDP3M_4U:
                                    case DeviceType.SGA_4T:
                                    case DeviceType.KOIR:
                                    case DeviceType.UTS_805a_External_Pult:
                                    case DeviceType.GSM_Modem:
                                    case DeviceType.MARITA:
                                    case DeviceType.IKTS550_Single:
                                    case DeviceType.IKTS550_Single_FD:
                                    case DeviceType.MSIUCSSP:
                                    case DeviceType.MSIUCSSP_1022: noUpdate = true; break;
                                }


                                // The connected device reports its own ID and boot parameters. Any
                                // ID outside this list sets iResult to 3 before versions are
                                // compared.
                                IDeviceInfo deviceInfoCommandG = _rs232DeviceMonitor.GetDeviceInfo();
                                switch (deviceInfoCommandG.AppDeviceId)
                                {
                                    case DeviceType.StabilPRORS232:
                                    case DeviceType.StabilPRORS232CleanBoot:
                                    case DeviceType.StabilPRORS485:
                                    case DeviceType.StabilPRORS485CleanBoot:
                                    case DeviceType.StabilIZH:
                                    case DeviceType.StabilIZHCleanBoot:
                                    case DeviceType.StabilSPB:
                                    case DeviceType.StabilSPbCleanBoot:
                                    case DeviceType.SDP3M_4U:
                                    case DeviceType.RS232_USB:
                                    case DeviceType.SGA_4T:
                                    case DeviceType.LUN_11:
                                    case DeviceType.KOIR:
                                    case DeviceType.KOIRCleanBoot:
                                    case DeviceType.UTS_805a_External_Pult:
                                    case DeviceType.UTS_805A:
                                    case DeviceType.GSM_Modem:
                                    case DeviceType.EXT852_20:
                                    case DeviceType.MARITA:
                                    case DeviceType.DGD_2_3:
                                    case DeviceType.IKTS550_Single:
                                    case DeviceType.IKTS550_Multi:
                                    case DeviceType.IKTS550_Single_FD:
                                    case DeviceType.IKTS550_Multi_FD:
                                    case DeviceType.MSIUCSSP:
                                    case DeviceType.MSIUCSSP_RS485:
                                    case DeviceType.MSIUCSSP_1022:
                                    case DeviceType.MSIUCSSP_1022_RS485:
                                    case DeviceType.Lun23:
                                    case DeviceType.Lun23CleanBoot:
                                    case DeviceType.Lun25:
                                    case DeviceType.Lun25CleanBoot:
                                        break;
                                    default: iResult = 3; break;
                                }

                                if (iResult == 0)
                                {
                                // Versions are the ParAppBoot values of the image and the device.
                                // With equal IDs, image 5 on device 4 gives 1, image 3 on device 4
                                // gives 3, and equal values pass.
                                int newVersion = _firmware.BootParameters.ParAppBoot;
                                int oldVersion = deviceInfoCommandG.BootParameters.ParAppBoot;

                                if (noUpdate)//Для этих приборов проверка версий не выполняется
                                {

                                }
                                else if (_firmware.AppDeviceId == deviceInfoCommandG.AppDeviceId)
                                {
                                    if (deviceInfoCommandG.AppDeviceId.ToString().Contains("CleanBoot"))
                                    {
                                        //проверка когда устройство в состоянии загрузчика,новая прошивка в любой версии загрузчика заменит его.
                                    }
                                    else if (newVersion > oldVersion) //Если присланная версия новее, то сообщаем о несовместимости.
                                        iResult = 1;
                                    else if (newVersion < oldVersion) //Если версия ниже, то изымают и грозят пальцем.
                                        iResult = 3;
                                }
                                else if (_firmware.AppDeviceId != deviceInfoCommandG.AppDeviceId) //Если ID не совпадает, то...
                                {
                                    // Different IDs are compared by name with CleanBoot removed.
                                    // Image Lun23 on a device reporting Lun23CleanBoot both become
                                    // Lun23, so only an unequal ParAppBoot, giving 3, blocks the
                                    // write. If either name fails to parse, the two fallback
                                    // values differ and the result is 2.
                                    string newDevice = _firmware.AppDeviceId.ToString();   //Получаем версии.
                                    string oldDevice = deviceInfoCommandG.AppDeviceId.ToString();
                                    DeviceType newDeviceName, oldDeviceName;
                                    try
                                    {
                                        newDeviceName = (DeviceType)Enum.Parse(typeof(DeviceType), newDevice.Replace("CleanBoot", string.Empty));
                                        oldDeviceName = (DeviceType)Enum.Parse(typeof(DeviceType), oldDevice.Replace("CleanBoot", string.Empty));
                                    }
                                    catch (Exception)
                                    {
                                        newDeviceName = DeviceType.Unknown;
                                        oldDeviceName = DeviceType.StabilPRO;
                                    }
                                    if (newDeviceName != oldDeviceName) //Если притаскивают разную прошивку, то запрещяем.
                                    {
                                        iResult = 2;
                                    }
                                    else if (newVersion != oldVersion)  //Если они одинаковы, то смотрим на версию загрузчика.
                                    {
                                        iResult = 3;
                                    }

                                }
                                }
                                // Any non-zero result maps to a localized message, cancels the
                                // worker and returns before writing.
                                if (iResult > 0)
                                {
                                    string mes = "";
                                    switch (iResult)
                                    {
                                        case 1: mes = Language.DeviceErrorCompatibile; break;
                                        case 2: mes = Language.DeviceErrorId; break;
                                        case 3: mes = Language.DeviceErrorCompatibileBoot; break;
                                        default: mes = Language.DeviceErrorSupport; break;
                                    }
                                    Action action = () => MessageBox.Show(Application.Current.MainWindow, mes, "Error!", MessageBoxButton.OK, MessageBoxImage.Error);
                                    MainDispatcher(DispatcherPriority.Normal, action, true);
                                    e.Cancel = true;
                                    return;
                                }

                            }
                            // The RS-232 write passes 2048 as its size argument, the same default
                            // the USB path below uses.
                            _openComPortViewModel.DeviceMonitor.Write(x.BaseAddress, x.Buffer, OnUSBDeviceStep, 2048, _currentWorkspace.Id, x.TypeConfig);
                        }
                        // The RS-232 path assigns rather than adds, so _currentLength holds only
                        // the last configuration's length.
                        _currentLength = x.Length;
                    }

                    // ST3 and RS_485 go through the USB monitor, and their writes pass a size
                    // argument of 1024.
                    if (_connectedDevice.ID == DeviceType.ST3 ||
                        _connectedDevice.ID == DeviceType.RS_485)
                    {
                        if (_currentOperation == LocalOperation.Read || _currentOperation == LocalOperation.SaveToFile || _currentOperation == LocalOperation.CompareConfigs)
                            x.Buffer = _deviceMonitor.Read(x.BaseAddress, x.Length, OnUSBDeviceStep, _currentWorkspace.Id, x.TypeConfig);
                        else
                        {
                            _deviceMonitor.Write(x.BaseAddress, x.Buffer, OnUSBDeviceStep, 1024, _currentWorkspace.Id, x.TypeConfig);
                        }

                        _currentLength = x.Length;
                    }
                    // The USB family: the listed devices, or, when the COM-port page is not
                    // active, any workspace whose ID without CleanBoot names a known device.
                    if ((_connectedDevice.ID == DeviceType.HVS) || (_connectedDevice.ID == DeviceType.HVS_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.Lun11M3) || (_connectedDevice.ID == DeviceType.LUN11_M3_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.GRK) || (_connectedDevice.ID == DeviceType.ГРК_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.SGA_4T_M3) || (_connectedDevice.ID == DeviceType.SGA_4T_M3_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.SGA_4T_M3Cascade_PNT_17_2) || (_connectedDevice.ID == DeviceType.SGA_4T_M3Cascade_PNT_17_2_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.Sirius_347) || (_connectedDevice.ID == DeviceType.Sirius_347_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.SIRIUS_347_Name) || (_connectedDevice.ID == DeviceType.SIRIUS_347_Name_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.HVS3000A_Push_pull) ||
                        (_connectedDevice.ID == DeviceType.MARITA_VR_RZ_Modbus) || (_connectedDevice.ID == DeviceType.MARITA_VR_RZ_Modbus_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.VKH_3) || (_connectedDevice.ID == DeviceType.DDL_400) ||
                        (_connectedDevice.ID == DeviceType.OBKUF_DITS_N) || (_connectedDevice.ID == DeviceType.OBKUF_DITS_N_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.RK_5622) || (_connectedDevice.ID == DeviceType.RK_5622_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.VIBROMERITEL_T) || (_connectedDevice.ID == DeviceType.VIBROMERITEL_T_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.HVS3009A_Push_pull) || (_connectedDevice.ID == DeviceType.HVS3009A_Push_pull_external_Pult) ||
                        (_connectedDevice.ID == DeviceType.F2_VIBROCOUSTIC) || (_connectedDevice.ID == DeviceType.F2_VIBROCOUSTIC_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.DITS_N_17_3) || (_connectedDevice.ID == DeviceType.DITS_N_17_3_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.ГРК_1320) || (_connectedDevice.ID == DeviceType.ГРК_1320_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.UTS_805M) || (_connectedDevice.ID == DeviceType.UTS_805m_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.Illy_307_CleanBoot) || (_connectedDevice.ID == DeviceType.Illy_307_CleanBoot_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.RVM_46) || (_connectedDevice.ID == DeviceType.RVM_46_External_Pult) ||
                        (_connectedDevice.ID == DeviceType.IKTS_PLUS) || (_connectedDevice.ID == DeviceType.IKTS_PLUS_External_Pult) ||
                        (_devices.Any(d => d.Id.ToString() == _currentWorkspace.Id.ToString().Replace("CleanBoot", string.Empty)) && !_comPortPage)
                        )
                    {
                        if (_currentOperation == LocalOperation.Read || _currentOperation == LocalOperation.SaveToFile || _currentOperation == LocalOperation.CompareConfigs)
                        {
                            // For HVS3000A_Push_pull the data is copied into the existing buffer,
                            // up to the shorter of the two lengths. With a 256-byte entry, 300
                            // bytes read copy 256, and 200 bytes copy 200 and leave the rest as it
                            // was.
                            if (_connectedDevice.ID == DeviceType.HVS3000A_Push_pull)
                            {
                                byte[] buff = _deviceMonitor.Read(x.BaseAddress, x.Length, OnUSBDeviceStep, _currentWorkspace.Id, x.TypeConfig);
                                int len = buff.Length < x.Length ? buff.Length : x.Length;
                                Array.Copy(buff, 0, x.Buffer, 0, len);
                            }
                            else
                            {
                                // Other USB devices also refuse a firmware read, with the same
                                // cancel and early return.
                                if (currentConfigurations == TypeConfigEnum.Firmware)
                                {
                                    Action action = () => MessageBox.Show(Application.Current.MainWindow, Language.DeviceReadError, "Error!", MessageBoxButton.OK, MessageBoxImage.Error);
                                    MainDispatcher(DispatcherPriority.Normal, action, true);
                                    e.Cancel = true;
                                    return;
                                }
                                x.Buffer = _deviceMonitor.Read(x.BaseAddress, x.Length, OnUSBDeviceStep, _currentWorkspace.Id, x.TypeConfig);
                            }
                        }
                        else
                        {
                            if (currentConfigurations == TypeConfigEnum.Firmware)
                            {
                                // The image's boot parameters carry a boot ID and a device ID.
                                // When they are equal, rz is set, except in a MARITA_VR_RZ_Modbus
                                // workspace, and the device ID becomes the boot ID's name without
                                // CleanBoot, which must parse as a DeviceType.
                                DeviceType bootId = (DeviceType)_firmware.BootParameters.BootId;
                                DeviceType deviceId = (DeviceType)_firmware.BootParameters.DeviceId;
                                bool rz = false;
                                if(bootId == deviceId)
                                {
                                    if (_currentWorkspace.Id != DeviceType.MARITA_VR_RZ_Modbus)
                                    {
                                        rz = true;
                                    }
                                    string s = bootId.ToString();
                                    deviceId = (DeviceType)Enum.Parse(typeof(DeviceType), s.Replace("CleanBoot", string.Empty));
                                }
                                // Devices listed in _notUpdateLfu have minimum versions. With rz,
                                // the image's BootVersion is checked against the stored minimum;
                                // otherwise its AppVersion is. An AppVersion that is not a plain
                                // ushort counts as 0, so "1.2" fails any minimum above 0.
                                if (_notUpdateLfu.ContainsKey(deviceId))
                                {
                                    _notUpdateLfu.TryGetValue(deviceId, out var lfu);
                                    string mes = string.Empty;

                                    ushort newVersion;
                                    try
                                    {
                                        newVersion = ushort.Parse(_firmware.AppVersion);
                                    }
                                    catch
                                    {
                                        newVersion = 0;
                                    }

                                    if (rz)
                                    {
                                        if (_firmware.BootParameters.BootVersion < lfu.BootVersion)
                                        {
                                            mes = Language.OutdatedBootloader;
                                        }
                                    }
                                    else
                                    {
                                        if (newVersion < lfu.AppVersion)
                                        {
                                            mes = Language.OutdatedFirmware;
                                        }
                                    }

                                    if (mes != string.Empty)
                                    {
                                        Action action = () => MessageBox.Show(Application.Current.MainWindow, mes, "Error!!!", MessageBoxButton.OK, MessageBoxImage.Error);
                                        MainDispatcher(DispatcherPriority.Normal, action, true);
                                        e.Cancel = true;
                                        return;
                                    }
                                }
                            }
                            // VIBROMERITEL_T and F2_VIBROCOUSTIC, with their external panels, use
                            // 4096; all other devices use 2048.
                            int updateBufferSize = (_connectedDevice.ID == DeviceType.VIBROMERITEL_T || _connectedDevice.ID == DeviceType.VIBROMERITEL_T_External_Pult ||
                                                    _connectedDevice.ID == DeviceType.F2_VIBROCOUSTIC || _connectedDevice.ID == DeviceType.F2_VIBROCOUSTIC_External_Pult)
                                                    ? 4096
                                                    : 2048;
                            _deviceMonitor.Write(x.BaseAddress, x.Buffer, OnUSBDeviceStep, updateBufferSize, _currentWorkspace.Id, x.TypeConfig);

                            // After a non-firmware write to these devices, their Version text is
                            // parsed as an integer. Below 10 for VIBROMERITEL_T, or below 1 for
                            // the other two, the method returns at once and skips the length
                            // update, later configurations and the reset step. A non-numeric
                            // Version throws out of the method.
                            if ((_connectedDevice.ID == DeviceType.VIBROMERITEL_T || _connectedDevice.ID == DeviceType.HVS3009A_Push_pull || _connectedDevice.ID == DeviceType.F2_VIBROCOUSTIC)
                                && currentConfigurations != TypeConfigEnum.Firmware)
                            {
                                int vers = int.Parse(_connectedDevice.Version);
                                if (_connectedDevice.ID == DeviceType.VIBROMERITEL_T && vers < 10)
                                    return;
                                if (_connectedDevice.ID == DeviceType.HVS3009A_Push_pull && vers < 1)
                                    return;
                                if (_connectedDevice.ID == DeviceType.F2_VIBROCOUSTIC && vers < 1)
                                    return;
                            }
                        }

                        // Lengths are summed across configurations, so 256 and 512 give 768. For
                        // SGA_4T_M3, its cascade and the Sirius workspaces every length counts;
                        // for the rest, a configuration with a null Buffer adds 0.
                        if ((_currentWorkspace.Id == DeviceType.SGA_4T_M3) || (_currentWorkspace.Id == DeviceType.SGA_4T_M3Cascade_PNT_17_2)
                            || (_currentWorkspace.Id == DeviceType.Sirius_347)
                            || (_currentWorkspace.Id == DeviceType.SIRIUS_347_Name))
                        {
                                _currentLength += x.Length;
                        }
                        else
                        {
                            _currentLength += x.Buffer == null ? 0 : x.Length;
                        }
                    }

                    // MSIU devices pass no address or length and move the whole configuration
                    // through the serial port monitor.
                    if (_connectedDevice.ID == DeviceType.MSIU_KS ||
                        _connectedDevice.ID == DeviceType.MSIU_KS_Polietilen) // read and write Msiu
                    {
                        if (_currentOperation == LocalOperation.Read || _currentOperation == LocalOperation.SaveToFile || _currentOperation == LocalOperation.CompareConfigs)
                        {
                            x.Buffer = _serialPortDeviceMonitor.ReadConfig(OnUSBDeviceStep);
                        }
                        else
                        {
                            _serialPortDeviceMonitor.WriteNewConfig(x.Buffer, OnUSBDeviceStep);
                        }

                        _currentLength = x.Length;
                    }
                }

                // The reset step runs once after the loop, using the last configuration's type in
                // currentConfigurations. It tries, in order, the USB monitor for its device list,
                // the RS-232 monitor for the UTS_805A group, a USB reset after firmware for two
                // devices, and the RS-232 monitor for KOIR and MSIUCSSP devices.
                DeviceType connectedId = _connectedDevice.ID;
                // Reset, Preset and RestoreFromFile all end in a reset command.
                bool isResetOperation = (_currentOperation == LocalOperation.SendResetCommand) ||
                                        (_currentOperation == LocalOperation.Preset) ||
                                        (_currentOperation == LocalOperation.RestoreFromFile);

                #region SendResetSuccess_PresetPanelSuccess

                bool resetWithDeviceMonitor;
                switch (connectedId)
                {
                    case DeviceType.HVS3000A_Push_pull:
                    case DeviceType.Lun11M3:
                    case DeviceType.LUN11_M3_External_Pult:
                    case DeviceType.GRK:
                    case DeviceType.ГРК_External_Pult:
                    case DeviceType.SGA_4T_M3:
                    case DeviceType.SGA_4T_M3_External_Pult:
                    case DeviceType.SGA_4T_M3Cascade_PNT_17_2:
                    case DeviceType.SGA_4T_M3Cascade_PNT_17_2_External_Pult:
                    case DeviceType.Sirius_347:
                    case DeviceType.Sirius_347_External_Pult:
                    case DeviceType.SIRIUS_347_Name:
                    case DeviceType.SIRIUS_347_Name_External_Pult:
                    case DeviceType.MARITA_VR_RZ_Modbus:
                    case DeviceType.MARITA_VR_RZ_Modbus_External_Pult:
                    case DeviceType.VKH_3:
                    case DeviceType.DDL_400:
                    case DeviceType.OBKUF_DITS_N:
                    case DeviceType.OBKUF_DITS_N_External_Pult:
                    case DeviceType.RK_5622:
                    case DeviceType.RK_5622_External_Pult:
                    case DeviceType.VIBROMERITEL_T:
                    case DeviceType.VIBROMERITEL_T_External_Pult:
                    case DeviceType.HVS3009A_Push_pull:
                    case DeviceType.HVS3009A_Push_pull_external_Pult:
                    case DeviceType.F2_VIBROCOUSTIC:
                    case DeviceType.F2_VIBROCOUSTIC_External_Pult:
                    case DeviceType.DITS_N_17_3:
                    case DeviceType.DITS_N_17_3_External_Pult:
                    case DeviceType.ГРК_1320:
                    case DeviceType.ГРК_1320_External_Pult:
                    case DeviceType.RVM_46:
                    case DeviceType.RVM_46_External_Pult:
                    case DeviceType.UTS_805M:
                    case DeviceType.UTS_805m_External_Pult:
                        resetWithDeviceMonitor = isResetOperation;
                        break;
                    default:
                        resetWithDeviceMonitor = false;
                        break;
                }

                #endregion

                // For the listed devices a non-reset operation makes this false, and control falls
                // through to the tiers below.
                if (resetWithDeviceMonitor)
                {
                    _deviceMonitor.SendResetCommand(connectedId);
                }
                else
                {
                    #region SendResetSuccess_PresetPanelWithRs232

                    bool resetWithRs232;
                    switch (connectedId)
                    {
                        case DeviceType.UTS_805A:
                        case DeviceType.UTS_805a_External_Pult:
                        case DeviceType.EXT852_20:
                        case DeviceType.GSM_Modem:
                            // The UTS_805A group gets an RS-232 reset only when the last
                            // configuration was not firmware.
                            resetWithRs232 = isResetOperation && (currentConfigurations != TypeConfigEnum.Firmware);
                            break;
                        default:
                            resetWithRs232 = false;
                            break;
                    }

                    #endregion

                    if (resetWithRs232)
                    {
                        _rs232DeviceMonitor.SendResetCommand(connectedId);
                    }
                    else if ((currentConfigurations == TypeConfigEnum.Firmware) &&
                             ((_connectedDevice.ID == DeviceType.MARITA_VR_RZ_Modbus) || (_connectedDevice.ID == DeviceType.VKH_3)))
                    {
                        _deviceMonitor.SendResetCommand(connectedId);
                    }
                    else
                    {
                        #region SendResetSuccess_PresetPanelWithDeviceMonitor

                        bool resetFirmwareWithRs232;
                        switch (connectedId)
                        {
                            case DeviceType.KOIRCleanBoot:
                            case DeviceType.KOIR:
                            case DeviceType.MSIUCSSP_RS485:
                            case DeviceType.MSIUCSSP:
                            case DeviceType.MSIUCSSP_1022_RS485:
                            case DeviceType.MSIUCSSP_1022:
                                // KOIR and MSIUCSSP devices are reset only when the last
                                // configuration was firmware, the opposite of the UTS_805A group.
                                resetFirmwareWithRs232 = isResetOperation && (currentConfigurations == TypeConfigEnum.Firmware);
                                break;
                            default:
                                resetFirmwareWithRs232 = false;
                                break;
                        }

                        #endregion

                        if (resetFirmwareWithRs232)
                        {
                            _rs232DeviceMonitor.SendResetCommand(connectedId);
                        }
                    }
                }
                }
            }
            catch (DeviceNotConnectedException exception)
            {
                // Reports a missing device without rethrowing, so the worker ends normally and
                // e.Cancel keeps its value.
                Action action = () => MessageBox.Show(Application.Current.MainWindow, exception.Message, Language.ErrorMessage, MessageBoxButton.OK, MessageBoxImage.Error);
                MainDispatcher(DispatcherPriority.Normal, action, true);
            }
        }

        #region UpdateModeCommand

        /// <summary>
        /// Очистка журнала.
        /// </summary>
        public ICommand UpdateModeCommand
        {
            // Each read of the property builds a new RelayCommand, and CanUpdateMode decides
            // whether it is enabled.
            get { return new RelayCommand(param => UpdateMode(), param => CanUpdateMode()); }
        }

        /// <summary>
        /// Переключить в режим обновления.
        /// </summary>
        private void UpdateMode()
        {
            // Sends the erase-journal command with the connected device's ID, where the
            // journal-erase operation passes the workspace ID. The returned result is ignored.
            DeviceType deviceId = _connectedDevice.ID;

            _deviceMonitor.SendEraseJournalCommand(deviceId);
        }

        /// <summary>
        /// Можно ли переключить в режим обновления.
        /// </summary>
        /// <returns>Нужно ли переключить устройство в режим обновления.</returns>
        private bool CanUpdateMode()
        {
            // Status is a nullable bool; when it is null the command stays enabled.
            return _connectedDevice.Status ?? true;
        }

        #endregion

        #endregion
    }
}
