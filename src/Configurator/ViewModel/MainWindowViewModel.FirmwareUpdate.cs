/*
 * Checks a connected device against firmware files in the LFU folder next to the executable and
 * offers an upgrade. It also supports a quick-start flow that clones a configuration file into a
 * Granat2 structure. FunVersionCheck maps the device to a file-name prefix and compares its boot
 * version with the newest boot_ file. It then scans .lfu and .bin files for the highest version,
 * checks boot compatibility and queues dialogs on the main dispatcher, which run
 * LocalOperation.Upgrade when the user agrees. LunTK102 devices go through a one- or two-pass
 * sequence counted by _cntUpdLunTk. QuickStartGTPanal holds quickStartAlreadyUse while it runs,
 * and FunVersionCheck honours that flag. The finalizer releases timers and the wait window, then
 * ends the process.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using Configurator.CommonViewModel;
using Configurator.Helpers;
using Configurator.Model;
using Configurator.QkStGranat2.Model;
using Configurator.View;
using Configurator.Services.RemoteReadKey;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using usbdevice;
using Clipboard = System.Windows.Clipboard;
using MessageBox = System.Windows.MessageBox;
using Configurator.Core.Extensions;
using Configurator.Properties;
using Languages;
using Microsoft.Win32;
using static System.Windows.Application;

namespace Configurator.ViewModel
{
    /// <summary>
    /// Вью-модель главного окна программы
    /// </summary>
    public partial class MainWindowViewModel : WorkspaceViewModel
    {
        /// <summary>
        /// Returns at once while an operation is running, while quick start holds
        /// quickStartAlreadyUse, or when OnVersionCheckEvent has no subscribers.
        /// </summary>
        private void FunVersionCheck(object sender, IDeviceInfo deviceInfo)
        {
            if (OperationInProgress)
            {
                Debug.Print("<<<<<<< 12345678901234567890 >>>>>>>>>>>");
                return;
            } 
            if (quickStartAlreadyUse)
            {
                Debug.Print("<<<<<<< quickStartAlreadyUse >>>>>>>>>>>");
                return;
            }
            if (OnVersionCheckEvent != null)
            {
                // appVer will hold the device's application version as one number, compared later
                // with the firmware file's version.
                ushort appVer = 0;
                string defName = deviceInfo.AppDeviceId.ToString();
                // Granat2 and Falcon, with their CleanBoot variants, get fixed prefixes; every
                // other device starts from its enum name.
                if (deviceInfo.AppDeviceId == DeviceType.Granat2 || deviceInfo.AppDeviceId == DeviceType.Granat2CleanBoot || deviceInfo.AppDeviceId == DeviceType.Falcon || deviceInfo.AppDeviceId == DeviceType.FalconCleanBoot)
                {
                    if (deviceInfo.AppDeviceId == DeviceType.Granat2)
                        defName = "GTPanel";
                    if (deviceInfo.AppDeviceId == DeviceType.Granat2CleanBoot)
                        defName = "GTPanelCleanBoot";
                    if(deviceInfo.AppDeviceId == DeviceType.Falcon)
                        defName = "Falcon";
                    if (deviceInfo.AppDeviceId == DeviceType.FalconCleanBoot)
                        defName = "FalconCleanBoot";

                }
                // A positive RealAppId overrides the prefix, with underscores turned into hyphens.
                if (deviceInfo.RealAppId > 0)
                    defName = deviceInfo.RealAppId.ToString().Replace('_', '-');
                // Lun11M12 versions are dotted major.minor strings packed little-endian, with
                // minor in the low byte and major in the high byte. For example, "2.5" gives bytes
                // {5, 2}, which is 0x0205 = 517.
                if (deviceInfo.AppDeviceId == DeviceType.Lun11M12)
                {
                    string[] appVersion = deviceInfo.AppVersion.Split('.');
                    byte[] bytesVers = new byte[2];
                    bytesVers[0] = byte.Parse(appVersion[1]);
                    bytesVers[1] = byte.Parse(appVersion[0]);
                    appVer = BitConverter.ToUInt16(bytesVers, 0);
                }
                else
                {
                    // Other devices carry a plain integer version. A CleanBoot prefix is reduced
                    // to its base name and appVer is set to 0, so any firmware above 0 counts as
                    // newer. Prefixes not listed in modelFilesLfu end the check.
                    appVer = ushort.Parse(deviceInfo.AppVersion);
                    if (defName.Contains("CleanBoot"))
                    {
                        defName = defName.Replace("CleanBoot", "");
                        appVer = 0;
                    }
                    if (!modelFilesLfu.Contains(defName))
                    {
                        Debug.Print(defName + " данное устройство не содержиться в списке для обновлений");
                        return;
                    }
                }
                string dirFilesLfu = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + DirLfu;
                string fileMaxVersion = string.Empty;
                string filePatchLunTk = string.Empty;
                StFileVer bootMaxVer = GetFileMaxVer(dirFilesLfu, defName, "boot_");

                // An empty file field in bootMaxVer is treated as no boot file, and the check
                // skips to the application files.
                if (bootMaxVer.file != string.Empty)
                {
                    int bootDevice = deviceInfo.BootParameters.BootVersion;
                    // LunTK102 devices below application version 4, and all Lun11M12 devices,
                    // never get the boot upgrade offer.
                    bool noFilterDev = deviceInfo.AppDeviceId == DeviceType.LunTK102 && ushort.Parse(deviceInfo.AppVersion) < 4;
                    // A device boot version below the newest boot file's version leads to a boot
                    // upgrade offer. The method then returns without looking at application files.
                    if (bootDevice < bootMaxVer.ver && deviceInfo.AppDeviceId != DeviceType.Lun11M12 && !noFilterDev)
                    {
                        // _notShowUpdateWindow stops a second offer from being queued while one is
                        // pending; the dialog action clears it once the user answers.
                        if (_notShowUpdateWindow) return;
                        _notShowUpdateWindow = true;

                        System.Action action = delegate
                        {
                            string dirNotif = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + DirLfu;
                            string notification = string.Empty;
                            string[] lunName = new string[0];
                            try
                            {
                                lunName = Path.GetFileName(bootMaxVer.file).Split('_');
                                // Lun11M3boot through Lun11M6boot share one change-notes file, so
                                // their prefix is mapped to Lun11M3boot first.
                                switch(lunName[0])
                                {
                                    case "Lun11M3boot":
                                    case "Lun11M4boot":
                                    case "Lun11M5boot":
                                    case "Lun11M6boot":
                                        lunName[0] = "Lun11M3boot";
                                        break;
                                }
                                string intLng = Settings.Default.InterfaceLanguage;
                                // The notes file is named prefix_language.txt in the LFU folder.
                                // If it cannot be read, the exception is only logged and
                                // notification stays empty, which switches the caption to the
                                // generic update text.
                                string filePatch = dirNotif + lunName[0] + "_" + intLng + ".txt";
                                notification = File.ReadAllText(filePatch, Encoding.UTF8);
                            }
                            catch (Exception e)
                            {
                                Debug.Print(e.Message);
                            }

                            string list = notification == string.Empty ? Language.UpdateDeviceConnected : Language.ChangeList;
                            bool? dialogResult = false;
                            var scr = new ScrollMessageBox(notification, Language.NewVersionAvailable + " " + Path.GetFileName(bootMaxVer.file) + "\n" + list, Language.UpdateDeviceConnected);
                            dialogResult = scr.ShowDialog();
                            _notShowUpdateWindow = false;
                            if (dialogResult == true)
                            {
                                _firmware = new FirmwareProxy();
                                bool load = _firmware.LoadFromFile(bootMaxVer.file);
                                if (!load)
                                {
                                    MessageBox.Show(Current.MainWindow, Language.LfuFileBroken, Language.UpdateError, MessageBoxButton.OK, MessageBoxImage.Error);
                                    return;
                                }
                                // The upgrade runs through a FirmwareViewModel set as the current
                                // workspace. MakeOperation(Upgrade) runs only if the device is
                                // still connected, and GetDeviceWriteLfu decides whether a warning
                                // window follows.
                                WorkspaceViewModel workspace = new FirmwareViewModel(_firmware, _firmware.BaseAddress);
                                _currentWorkspace = (ConfigurationViewModel)workspace;
                                PrepareValuesForOperation(LocalOperation.Upgrade, _connectedDevice.ID, false);
                                if (_connectedDevice.Status == true)
                                {
                                    MakeOperation(LocalOperation.Upgrade);
                                    if (GetDeviceWriteLfu())
                                    {
                                        wndWarningWriteLfu = new WarningMsgBox(Language.WarningText);
                                        wndWarningWriteLfu.ShowDialog();
                                    }
                                }
                            }

                            if (scr != null)
                            {
                                scr.Close();
                                scr = null;
                            }
                        };
                        // The offer dialog is handed to MainDispatcher as an action, the same way
                        // every message box in this method is shown.
                        MainDispatcher(DispatcherPriority.Normal, action, true);
                        return;
                    }
                }
                // The trailing underscore stops a prefix such as Lun11M3 from matching file names
                // like Lun11M3boot_….
                defName += '_';
                try
                {
                    string[] files = Directory.GetFiles(dirFilesLfu);
                    ushort verFwLocal = 0;
                    ushort verFmModel = 0;
                    uint fullVerLocal = 0;
                    foreach (string file in files)
                    {
                        string extension = Path.GetExtension(file);
                        // An .lfu version is one 32-bit value: the number after "a" in the second
                        // underscore segment fills the low 16 bits, and the XML AppVersion fills
                        // the high 16 bits. For example, segment "v1a3" with AppVersion 12 gives
                        // 12 × 65536 + 3 = 786435. A file that fails to parse is logged and
                        // skipped.
                        if (file.Contains(defName) && extension == ".lfu")
                        {
                            var xmlDoc = new XmlDocument();
                            try
                            {
                                xmlDoc.Load(file);
                                ushort verFile = ushort.Parse(xmlDoc.DocumentElement.GetAttribute("AppVersion"));
                                string[] verFm = Path.GetFileName(file).Split('_');
                                string[] patV4 = verFm[1].Split('a');
                                // A LunTK file whose second segment starts with v4 is remembered
                                // separately for the two-pass LunTK102 sequence.
                                if (verFm != null && patV4 != null && verFm[0] == "LunTK" && patV4[0] == "v4")
                                {
                                    filePatchLunTk = file;
                                }
                                byte[] fullVerArr = new byte[4];
                                byte[] verPat = BitConverter.GetBytes(ushort.Parse(patV4[1]));
                                fullVerArr[0] = verPat[0];
                                fullVerArr[1] = verPat[1];
                                byte[] verMove = BitConverter.GetBytes(verFile);
                                fullVerArr[2] = verMove[0];
                                fullVerArr[3] = verMove[1];
                                uint loadVer = BitConverter.ToUInt32(fullVerArr,0);
                                Debug.Print("+++++++ " + file + "[{0}]", loadVer);
                                if (loadVer > fullVerLocal)
                                {
                                    fullVerLocal = loadVer;
                                    fileMaxVersion = file;
                                    xmlDoc.Load(file);
                                    // verFmModel keeps the AppVersion of the highest .lfu file;
                                    // the LunTK102 check below compares against it.
                                    verFmModel = ushort.Parse(xmlDoc.DocumentElement.GetAttribute("AppVersion"));
                                    Debug.Print("------- " + fileMaxVersion + "[{0}]", fullVerLocal);
                                }
                                
                            }
                            catch (Exception e)
                            {
                                Debug.Print("File *.lfu >>> " + e.Message);
                            }
                        }
                        else if (file.Contains(defName) && extension == ".bin")
                        {
                            try
                            {
                                FileStream modifiedImageStream = new FileStream(file, FileMode.Open, FileAccess.Read);
                                BinaryReader modifiedImageReader = new BinaryReader(modifiedImageStream);
                                // A .bin file starts with a 256-byte header. Its first 252 bytes
                                // are read as text with NULs removed and split into CRLF lines.
                                // The values after "=" on the first two lines become major and
                                // minor and are packed as major × 256 + minor; for example, 3 and
                                // 1 give 769.
                                string header = Encoding.Default.GetString(modifiedImageReader.ReadBytes(256), 0, 252).Replace("\0", string.Empty);
                                string[] revHead = header.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                                string[] mayor = revHead[0].Split('=');
                                string[] minor = revHead[1].Split('=');
                                byte[] bytesVers = new byte[2];
                                bytesVers[0] = byte.Parse(minor[1]);
                                bytesVers[1] = byte.Parse(mayor[1]);
                                ushort verF = BitConverter.ToUInt16(bytesVers, 0);
                                if (verF > verFwLocal)
                                {
                                    verFwLocal = verF;
                                    fileMaxVersion = file;
                                }
                            }
                            catch (Exception e)
                            {
                                Debug.Print("File *.bin >>> " + e.Message);
                            }
                        }
                    }

                    // For LunTK102 below version 4, _cntUpdLunTk becomes 2 and the two paths are
                    // swapped, so the remembered v4 file is loaded now and the highest file is
                    // held in filePatchLunTk; _updateTowLunTk marks this two-pass start. A version
                    // of 4 or more that is still below verFmModel needs one pass.
                    if (deviceInfo.AppDeviceId == DeviceType.LunTK102)
                    {
                        _cntUpdLunTk = 0;
                        int vIntAppFF = int.Parse(deviceInfo.AppVersion);
                        if (vIntAppFF < 4)
                        {
                            _cntUpdLunTk = 2;
                            string tmt = filePatchLunTk;
                            filePatchLunTk = fileMaxVersion;
                            fileMaxVersion = tmt;
                            _updateTowLunTk = true;
                        }
                        else if (vIntAppFF < verFmModel)
                        {
                            _cntUpdLunTk = 1;
                        }
                    }

                    // No matching firmware file ends the check without any message.
                    if (fileMaxVersion == string.Empty) return;
                    _firmware = new FirmwareProxy();
                    bool loadFile = _firmware.LoadFromFile(fileMaxVersion);
                    int bootFwAppId = _firmware.BootParameters.ParAppBoot;
                    int bootMdAppId = deviceInfo.BootParameters.ParAppBoot;
                    // A file that fails to load, or whose ParAppBoot differs from the device's, is
                    // reported as an error instead of offered.
                    if (!loadFile || bootFwAppId != bootMdAppId)
                    {
                        string strErr = Language.BootNotCompatibleFirmware;
                        if (!loadFile)
                            strErr = Language.LfuFileBroken;
                        System.Action action = delegate
                        {
                            System.Windows.MessageBox.Show(Current.MainWindow, strErr, Language.UpdateError, MessageBoxButton.OK, MessageBoxImage.Error);
                        };
                        MainDispatcher(DispatcherPriority.Normal, action, true);
                    }
                    else if (_firmware.AppVersion != null)
                    {
                        // The firmware version is parsed the same way as the device version, so
                        // the two numbers can be compared directly.
                        ushort fwVersion = 0;
                        if (deviceInfo.AppDeviceId == DeviceType.Lun11M12)
                        {
                            string[] appVersion = _firmware.AppVersion.Split('.');
                            byte[] bytesVers = new byte[2];
                            bytesVers[0] = byte.Parse(appVersion[1]);
                            bytesVers[1] = byte.Parse(appVersion[0]);
                            fwVersion = BitConverter.ToUInt16(bytesVers, 0);
                        }
                        else
                        {
                            fwVersion = ushort.Parse(_firmware.AppVersion);
                        }

                        // Newer firmware is offered. Older firmware means the device is ahead of
                        // this program, and the user is told to update it. Equal versions close a
                        // pending LunTK wait box with a success message once no further pass is
                        // counted.
                        if (fwVersion > appVer)
                        {
                            if (_notShowUpdateWindow) return;
                            _notShowUpdateWindow = true;

                            System.Action action = delegate
                            {
                                string dirNotif = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + DirLfu;
                                string notification = string.Empty;
                                string[] lunName = new string[0];
                                try
                                {
                                    lunName = Path.GetFileName(fileMaxVersion).Split('_');
                                    switch (lunName[0])
                                    {
                                        // Lun11M3 through Lun11M9 share one notes file, and
                                        // UpdateLun19 firmware uses the Lun19 notes.
                                        case "Lun11M3":
                                        case "Lun11M4":
                                        case "Lun11M5":
                                        case "Lun11M6":
                                        case "Lun11M9":
                                            lunName[0] = "Lun11M3";
                                            break;
                                        case "UpdateLun19":
                                            lunName[0] = "Lun19";
                                            break;
                                    }
                                    string intLng = Settings.Default.InterfaceLanguage;
                                    string filePatch = dirNotif + lunName[0] + "_" + intLng + ".txt";
                                    notification = File.ReadAllText(filePatch, Encoding.UTF8);
                                }
                                catch (Exception e)
                                {
                                }

                                string list = notification == string.Empty ? Language.UpdateDeviceConnected : Language.ChangeList;
                                bool? dialogResult = false;
                                // When two LunTK passes are counted, the dialog names
                                // filePatchLunTk, the path set aside by the swap above.
                                string fileName = (lunName[0] == "LunTK" && _cntUpdLunTk == 2) ? filePatchLunTk : fileMaxVersion;
                                var scr = new ScrollMessageBox(notification, Language.NewVersionAvailable + " " + Path.GetFileName(fileName) + "\n" + list, Language.UpdateDeviceConnected);
                                // For LunTK, a one-pass run that follows a two-pass start is
                                // accepted without asking: _updateTowLunTk is cleared and
                                // dialogResult is forced to true.
                                if (lunName[0] == "LunTK")
                                {
                                    if (_cntUpdLunTk == 2)
                                    {
                                        CloseMsgBoxUpd(2);
                                        dialogResult = scr.ShowDialog();
                                    }
                                    else if (_cntUpdLunTk == 1)
                                    {
                                        if (_updateTowLunTk)
                                        {
                                            _updateTowLunTk = false;
                                            scr.Close();
                                            dialogResult = true;
                                        }
                                        else
                                        {
                                            CloseMsgBoxUpd(3);
                                            dialogResult = scr.ShowDialog();
                                        }
                                    }
                                }
                                else
                                {
                                    dialogResult = scr.ShowDialog();
                                }

                                _notShowUpdateWindow = false;

                                if (dialogResult == true)
                                {
                                    WorkspaceViewModel workspace = new FirmwareViewModel(_firmware, _firmware.BaseAddress);
                                    _currentWorkspace = (ConfigurationViewModel)workspace;
                                    PrepareValuesForOperation(LocalOperation.Upgrade, _connectedDevice.ID, false);
                                    if (_connectedDevice.Status == true)
                                    {
                                        MakeOperation(LocalOperation.Upgrade);
                                        if (GetDeviceWriteLfu())
                                        {
                                            wndWarningWriteLfu = new WarningMsgBox(Language.WarningText);
                                            wndWarningWriteLfu.ShowDialog();
                                        }
                                    }

                                    // While LunTK passes remain, _timerUpdateLunTk is restarted
                                    // and a modal wait box is shown if none exists; the
                                    // equal-version branch closes it later.
                                    if (lunName[0] == "LunTK" && _cntUpdLunTk > 0)
                                    {
                                        DateTime obDateT = DateTime.Now;
                                        Debug.Print("Start timer ????????? [{0}]", obDateT.ToString());
                                        _timerUpdateLunTk.Stop();
                                        _timerUpdateLunTk.Start();
                                        if (_waitUpdLunTk == null)
                                        {
                                            _waitUpdLunTk = new MyMessageBox(Language.UpdatingFirmware, Language.FirmwareUpgrade, MessageBoxButton.OK, 2, 0d);
                                            _waitUpdLunTk.ShowDialog();
                                        }
                                    }
                                }

                                if (scr != null)
                                {
                                    scr.Close();
                                    scr = null;
                                }
                            };
                            MainDispatcher(DispatcherPriority.Normal, action, true);
                        }
                        else if (fwVersion < appVer)
                        {
                            System.Action action = delegate
                            {
                                System.Windows.MessageBox.Show(Current.MainWindow, Language.UpdateConfiguratorToWork, Language.UpdateError, MessageBoxButton.OK, MessageBoxImage.Error);
                            };
                            MainDispatcher(DispatcherPriority.Normal, action, true);
                        }
                        else if (_cntUpdLunTk == 0 && _waitUpdLunTk != null)
                        {
                            System.Action action = delegate
                            {
                                _timerUpdateLunTk.Stop();
                                CloseMsgBoxUpd(0);
                                MessageBox.Show(Current.MainWindow, Language.WriteSuccessfully, "", MessageBoxButton.OK, MessageBoxImage.Information);
                            };
                            MainDispatcher(DispatcherPriority.Normal, action, true);
                        }
                    }
                }
                catch (Exception e)
                {
                    System.Action action = delegate
                    {
                        System.Windows.MessageBox.Show(Current.MainWindow, e.Message, Language.UpdateError, MessageBoxButton.OK, MessageBoxImage.Error);
                    };
                    MainDispatcher(DispatcherPriority.Normal, action, true);
                }
            }
        }

        /// <summary>
        /// Returns true when the buffers have equal length and differ in at least one byte, logging
        /// every differing position. It returns false when they are identical and also when their
        /// lengths differ. OpenConfigurationQuickStart renames the workspace on a true result.
        /// </summary>
        private bool CompareBuffers(byte[] buffer1, byte[] buffer2)
        {
            if (buffer1.Length != buffer2.Length)
            {
                Debug.Print($"Буферы разной длины: {buffer1.Length} и {buffer2.Length}");
                return false;
            }
            bool resCmp = false;
            for (int i = 0; i < buffer1.Length; i++)
            {
                if (buffer1[i] != buffer2[i])
                {
                    resCmp = true; 
                    Debug.Print($"Различие в позиции {i}: buffer1 = {buffer1[i]}, buffer2 = {buffer2[i]}");
                }
            }
            if(!resCmp)
            {
                Debug.Print("Буферы идентичны.");
            }
            return resCmp;
        }

        /// <summary>
        /// Verifies an .xlf file by comparing its md5Hash text with ToMD5Hash applied to
        /// ToSHA256Hash of the document's XML once that element is removed. On a match, it also
        /// checks the MD5 of the schema file named by cvm.DefaultFileName against the entry in
        /// _filesMd5. A missing hash element or either mismatch only shows an error box; nothing is
        /// returned.
        /// </summary>
        void SignatureVerification(string file, ConfigurationViewModel cvm)
        {
            var document = new XmlDocument();
            document.Load(file);
            XmlNode checksumNode = document.SelectSingleNode("//md5Hash");
            if (checksumNode != null)
            {
                string hashLfc = document.SelectSingleNode("//md5Hash").InnerText;
                // The element is removed before hashing because the stored hash cannot be part of
                // the content it covers.
                checksumNode.ParentNode.RemoveChild(checksumNode);
                string hashConfig = document.OuterXml.ToSHA256Hash().ToMD5Hash();
                Debug.Print("file:       " + hashLfc + "\ncalculated: " + hashConfig);
                if (hashLfc != hashConfig)
                {
                    MessageBox.Show(Current.MainWindow, Language.WndConfigFileErrors, Language.WndConfigError + "2", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    string exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    exePath = exePath + "\\Schemas\\" + cvm.DefaultFileName;
                    string hashSchema = File.ReadAllText(exePath).ToMD5Hash();
                    string hashFileSchemas = string.Empty;
                    // A schema name missing from _filesMd5 leaves hashFileSchemas null before the
                    // comparison.
                    _filesMd5.TryGetValue(cvm.DefaultFileName, out hashFileSchemas);
                    if (hashSchema != hashFileSchemas)
                    {
                        MessageBox.Show(Current.MainWindow, Language.WndMissingSchemaFile, Language.WndInternalError + "2", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            else
            {
                MessageBox.Show(Current.MainWindow, Language.WndOldVerConfig, Language.WndOutdatedVersion + "2", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// For a path containing ".xlf", deserializes the file as the workspace's configuration
        /// type, verifies it, and uses reflection to build a new view model of the same type
        /// through a (configuration, LocalConnectedDevice, IRequestService) constructor. The
        /// clone's first buffer is decoded as a Granat2Configuration and stored with the original
        /// workspace in prm. Exceptions are only logged, and null is returned when the clone was
        /// not built.
        /// </summary>
        private ConfigurationViewModel CreateCloneConfig(string file, ConfigurationViewModel workspace, QuickStartGranat2ViewModel prm)
        {
            object typeViewModel = null;
            object newConfigInStruct = null;
            WorkspaceViewModel workspaceReturn = null;
            ConfigurationViewModel returnVM = null;

            // The device monitor is assigned to the original workspace before cloning.
            workspace.Monitor = _deviceMonitor;
            typeViewModel = workspace;
            Type typeModel = workspace.Configuration.GetType();
            var serializer = new System.Xml.Serialization.XmlSerializer(typeModel);
            try
            {
                using (Stream xmlStream = new FileStream(file, FileMode.Open, FileAccess.Read,
                    FileShare.ReadWrite))
                {
                    if (file.Contains(".xlf"))
                    {
                        newConfigInStruct = serializer.Deserialize(xmlStream);
                        SignatureVerification(file, workspace);
                        var device = new LocalConnectedDevice(null);
                        Type modelVM = typeViewModel.GetType();
                        Type modelM = newConfigInStruct?.GetType() ?? typeof(object);
                        // If the view-model type has no such constructor, GetConstructor gives
                        // null and the Invoke call throws into the catch below.
                        var myCons = modelVM.GetConstructor(new Type[] { modelM, typeof(LocalConnectedDevice), typeof(IRequestService) });
                        workspaceReturn = (WorkspaceViewModel)myCons.Invoke(new object[] { newConfigInStruct, device, _requestService });
                        returnVM = workspaceReturn as ConfigurationViewModel;
                        returnVM.DisplayName = Path.GetFileName(file);
                        List<IConfigurationDto> configurationsReturn = returnVM.Configurations().ToList();
                        object buf = workspace.ConfigurationProxy;
                        configurationsReturn[0].Buffer.ByteArrayToStruct(ref buf);
                        byte[] testBuf = configurationsReturn[0].Buffer;
                        var confGranat2 = testBuf.ByteArrayToStruct<Granat2Configuration>();
                        prm.CnfgClon = confGranat2;
                        prm.Workspace = workspace;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Print("CreateCloneConfig: " + e.Message);
            }
            return returnVM;
        }

        /// <summary>
        /// Serializes the edited prm.CnfgClon back to bytes, puts them in the first configuration
        /// buffer and reloads the workspace from the updated list. When CompareBuffers reports a
        /// difference, the workspace is renamed QuickStartGTPanal. Errors are only logged.
        /// </summary>
        private void OpenConfigurationQuickStart(ConfigurationViewModel workspace, QuickStartGranat2ViewModel prm)
        {
            try
            {
                List<IConfigurationDto> configurations = workspace.Configurations().ToList();
                byte[] testBuf = prm.CnfgClon.StructToByteArray();
                var compare = CompareBuffers(testBuf, configurations[0].Buffer);
                configurations[0].Buffer = testBuf;
                workspace.LoadFromConfigurationDto(configurations);
                if (compare)
                    workspace.DisplayName = "QuickStartGTPanal";
                workspace.Monitor = _deviceMonitor;
                ReloadCurrentWorkspace(workspace);
            }
            catch (Exception e)
            {
                Debug.Print("OpenConfigurationQuickStart: " + e.Message);
            }
        }

        /// <summary>
        /// quickStartAlreadyUse allows only one run at a time and also makes FunVersionCheck return
        /// early while set. The method reads the Granat2 connection state from _pcd, prepares the
        /// clone and shows the quick-start dialog over the main window. It then adds and activates
        /// either the clone or the original workspace.
        /// </summary>
        private void QuickStartGTPanal(string file, ConfigurationViewModel workspace)
        {
            if (quickStartAlreadyUse) return;
            quickStartAlreadyUse = true;
            _quickStartGranat2View = new QuickStartGranat2View();
            _quickStartGranat2ViewModel = new QuickStartGranat2ViewModel();
            _pcd.TryGetValue(DeviceType.Granat2, out var value);
            _quickStartGranat2ViewModel.DeviceIsConnected = value.Status;
            var cvm1 = workspace;
            var cvm2 = CreateCloneConfig(file, workspace, _quickStartGranat2ViewModel);
            var resultQkStartGranat2Model = false;
            _modalDialogHelper.ShowDialog(_quickStartGranat2View, _quickStartGranat2ViewModel, delegate
            {
                var result = _quickStartGranat2View.DialogResult;
                if (result == true)
                    resultQkStartGranat2Model = true;
            }, Current.MainWindow);
            // A clone that failed to build forces the original workspace even if the dialog was
            // accepted.
            if (cvm2 == null)
                resultQkStartGranat2Model = false;
            var cvm = resultQkStartGranat2Model ? cvm2 : cvm1;
            Workspaces.Add(cvm);
            SetActiveWorkSpace(cvm);
            // The accepted path applies the quick-start values to the clone; otherwise the file is
            // opened the normal way.
            if (resultQkStartGranat2Model)
                OpenConfigurationQuickStart(cvm, _quickStartGranat2ViewModel);
            else
                OpenConfiguration(file);
            quickStartAlreadyUse = false;
            // After the flag is released, a connected Granat2 triggers OnVersionCheckEvent when
            // device version checking is enabled in settings.
            if (Settings.Default.CheckVersionDevice && _deviceMonitor.IsDeviceConnected)
            {
                var stDev = _connectedDevice.Status;
                var deviceInfo = _deviceMonitor.GetDeviceInfo();
                if ((deviceInfo.AppDeviceId == DeviceType.Granat2) && (stDev == true) && (OnVersionCheckEvent != null))
                    OnVersionCheckEvent(this, deviceInfo);
            }
        }

        public ObservableCollection<PicClass> Images { get; set; }

        /// <summary>
        /// Splits FileConfig at "Configurator" or "11_" into at most two non-empty parts and
        /// returns the first with a leading space. For example, "AbcConfigurator11_v" gives " Abc".
        /// With no parts, it returns an empty string.
        /// </summary>
        public static string GetNameAdd()
        {
            string[] parts = FileConfig.Split(new string[] { "Configurator", "11_" }, 2, StringSplitOptions.RemoveEmptyEntries);
            if(parts.Length > 0)
                return parts[0].Insert(0, " ");
            return "";
        }

        /// <summary>
        /// Closes and disposes both timers, closes the LunTK wait box if one exists and logs any
        /// failure there, then kills the current process.
        /// </summary>
        ~MainWindowViewModel()
        {
            if (_timerRemoteConf != null) _timerRemoteConf.Close();
            if (_timerRemoteConf != null) _timerRemoteConf.Dispose();
            if (_timerUpdateLunTk != null) _timerUpdateLunTk.Close();
            if (_timerUpdateLunTk != null) _timerUpdateLunTk.Dispose();
            try
            {
                if (_waitUpdLunTk != null)
                {
                    _waitUpdLunTk.Close();
                    _waitUpdLunTk = null;
                }
            }
            catch (Exception e)
            {
                Debug.Print("<><><>" + e.Message);
            }
            var proc = Process.GetCurrentProcess();
            proc.Kill();
        }
    }
}
