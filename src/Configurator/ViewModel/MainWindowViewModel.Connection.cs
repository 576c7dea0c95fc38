/*
 * Handles what the main window does around a device connection: it builds the password prompt that
 * unlocks a device, loads configuration files into workspace tabs, reacts to monitor connect and
 * disconnect events, and opens the matching device tab after a connection. Configuration loading
 * tries the template view models in _devices in turn. It reads .xlf files as XML with an MD5
 * integrity check and schema-based recovery, and .bin files as a 1024-byte text header, a raw
 * configuration block and a 4-byte CRC32 trailer. The shared state is _connectedDevice, the
 * current item of the Workspaces collection view, connecteClientsDictionary, the three device
 * monitors and the RS232 tab counter. LoadDeviceUI must add and activate a workspace before it
 * calls OpenConfiguration, because loading reads the current workspace to decide what to replace.
 * Undo and extended-mode flags are pushed through view model graphs by a reflection walk.
 */
using Configurator.CommonViewModel;
using Configurator.Core.Extensions;
using Configurator.Helpers;
using Configurator.Model;
using Configurator.View;
using NorbeRex.CommonLib.Model;
using NorbeRex.CommonLib.Services;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using NorbeRex.USBLunDevice;
using RabbitConfig;
using RS232Device;
using SerialPortDevice;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using usbdevice;

namespace Configurator.ViewModel
{
    public partial class MainWindowViewModel
    {
        // Lun11M Logging
        private Action LogingLun11M()
        {
            // Nothing is sent to the device here; the method only decides whether a password
            // action exists for the connected type and returns it, or null. The type is captured
            // now, so a later change of _connectedDevice.ID does not change which monitor the
            // action uses.
            var id = _connectedDevice.ID;
            // проверяем, на каком приборе нажали "вход в режим настроек"
            switch (id)
            {
                // Each board listed here, in its normal and CleanBoot form, gets the same password
                // action; any type not listed falls to the default branch and yields null, so the
                // caller gets no prompt for it.
                case DeviceType.Lun11M:
                case DeviceType.Lun11MCleanBoot:
                case DeviceType.LUN1_1M_BOARD_RevB2:
                case DeviceType.LUN1_1M_BOARD_RevB2CleanBoot:
                case DeviceType.LUN1_1M_BOARD_RevB2BOARD_Radiokit:
                case DeviceType.LUN1_1M_BOARD_RevB2BOARD_RadiokitCleanBoot:
                case DeviceType.LUN5_BOARD_RevA3:
                case DeviceType.LUN5_BOARD_RevA3CleanBoot:
                case DeviceType.LUN5_BOARD_RevA3BOARD_Radiokit:
                case DeviceType.LUN5_BOARD_RevA3BOARD_RadiokitCleanBoot:
                case DeviceType.LUN1_1M_BOARD_RADIOKIT:
                case DeviceType.LUN1_1M_BOARD_RADIOKITCleanBoot:
                case DeviceType.OZONE_UAR3_BOARD_RevB0:
                case DeviceType.OZONE_UAR3_BOARD_RevB0CleanBoot:
                case DeviceType.LMU_90_BOARD_RevA1:
                case DeviceType.Discovery4_BOARD_RevD2:
                case DeviceType.Discovery4_BOARD_RevD2CleanBoot:
                case DeviceType.LUN1_3_BOARD_RevA1:
                case DeviceType.LUN1_3_BOARD_RevA1CleanBoot:
                case DeviceType.Discovery5_BOARD_RevE2:
                case DeviceType.Discovery5_BOARD_RevE2CleanBoot:
                case DeviceType.Granat2:
                case DeviceType.Granat2CleanBoot:
                case DeviceType.Discovery5_BOARD_RevE0:
                case DeviceType.Discovery5_BOARD_RevE0CleanBoot:
                case DeviceType.Discovery5_BOARD_RevD7:
                case DeviceType.Discovery5_BOARD_RevD7CleanBoot:
                case DeviceType.LUN4_BOARD_RevB0:
                case DeviceType.LUN4_BOARD_RevB0CleanBoot:
                case DeviceType.Discovery6_BOARD_RevA1:
                case DeviceType.Discovery6_BOARD_RevA1CleanBoot:
                case DeviceType.ExpertGNSS_BOARD_RevA1:
                case DeviceType.ExpertGNSS_BOARD_RevA1CleanBoot:
                case DeviceType.RIM_BOARD_RevA0:
                case DeviceType.RIM_BOARD_RevA0CleanBoot:
                case DeviceType.CLICK_BOARD_RevA0:
                case DeviceType.CLICK_BOARD_RevA0CleanBoot:
                    // All the work runs when the caller invokes this action: it opens a modal
                    // password dialog owned by the main window and handles the answer in the
                    // dialog's callback.
                    return () =>
                    {
                        // A fresh view is created on each invocation, so the DialogResult read in
                        // the callback belongs to this dialog only.
                        PasswordLun11MModalView wnd = new PasswordLun11MModalView();
                        _modalDialogHelper.ShowDialog<PasswordLun11MModalViewModel>(wnd,
                            new PasswordLun11MModalViewModel(Languages.Language.EnterPassword, string.Empty),
                            returnedViewModel =>
                            {
                                // DialogResult is a nullable bool, so both Cancel (false) and
                                // closing the window (null) take this branch. The quick-start
                                // window, if open, is closed and both of its fields are cleared so
                                // the next use builds a new one, and the device lock state is left
                                // untouched.
                                if (wnd.DialogResult != true)
                                {
                                    if (_quickStartGranat2View != null)
                                    {
                                        _quickStartGranat2View.Close();
                                        _quickStartGranat2View = null;
                                        if (_quickStartGranat2ViewModel != null)
                                            _quickStartGranat2ViewModel = null;
                                    }
                                    return;
                                }

                                // The password is passed on as a char array, as both monitors'
                                // GetPasswordInfo take it.
                                char[] password = returnedViewModel.PasswordLun11M.ToCharArray();
                             
                                // The test is against false, so only a device known to be
                                // disconnected stops here; a null Status still goes on to the
                                // password request.
                                if (_connectedDevice.Status == false) return;

                                // RIM and CLICK boards, in either form, are asked over the RS232
                                // monitor and every other listed type over the USB device monitor;
                                // the choice uses the captured id, while the call passes the
                                // current _connectedDevice.ID.
                                uint result =
                                    (id == DeviceType.RIM_BOARD_RevA0 ||
                                    id == DeviceType.RIM_BOARD_RevA0CleanBoot ||
                                    id == DeviceType.CLICK_BOARD_RevA0 ||
                                    id == DeviceType.CLICK_BOARD_RevA0CleanBoot)
                                        ? _rs232DeviceMonitor.GetPasswordInfo(password, _connectedDevice.ID)
                                        : _deviceMonitor.GetPasswordInfo(password, _connectedDevice.ID);
                                // Only a result of 1 marks the device locked; any other value
                                // writes 0. For example, a result of 2 sets Locked to 0 but
                                // neither closes the quick-start window (that needs 0) nor runs
                                // the version check (that needs 1).
                                _connectedDevice.Locked = (result == 1) ? (byte) 1 : (byte) 0;
                                // Raised straight after Locked changes so bindings on
                                // ConnectedDevice show the new lock state.
                                OnPropertyChanged("ConnectedDevice");

                                // A result of 0 closes and clears the quick-start window the same
                                // way a cancelled dialog does.
                                if (result == 0)
                                {
                                    if (_quickStartGranat2View != null)
                                    {
                                        _quickStartGranat2View.Close();
                                        _quickStartGranat2View = null;
                                        if (_quickStartGranat2ViewModel != null)
                                            _quickStartGranat2ViewModel = null;
                                    }  
                                }
                                #region Версия прошивки прибора.
                                // Both connection flags are read once here and used for the
                                // version check below.
                                var boolUSBConnect = _deviceMonitor.IsDeviceConnected;
                                var boolRS232Connect = _rs232DeviceMonitor.IsDeviceConnected;
                                // The firmware version check runs only when the result is 1,
                                // _versionCheckLfu is false and the CheckVersionDevice user
                                // setting is on.
                                if (!_versionCheckLfu && result == 1)
                                {
                                    if (Configurator.Properties.Settings.Default.CheckVersionDevice)
                                    {
                                        // At least one monitor has to report a connection; when
                                        // both do, USB is asked first and the RS232 monitor is not
                                        // asked.
                                        if (boolUSBConnect || boolRS232Connect)
                                        {
                                            IDeviceInfo devinfo = null;
                                            if (boolUSBConnect)
                                                devinfo = _deviceMonitor.GetDeviceInfo();
                                            else if (boolRS232Connect)
                                                devinfo = _rs232DeviceMonitor.GetDeviceInfo();
                                            // A null info raises no event. Otherwise the
                                            // callback's thread waits 300 ms, then raises
                                            // OnVersionCheckEvent with this view model as sender.
                                            if (devinfo != null)
                                            {
                                                System.Threading.Thread.Sleep(300);
                                                OnVersionCheckEvent?.Invoke(this, devinfo);
                                            }
                                        }
                                    }
                                }
                                #endregion Версия прошивки прибора.

                            }, Application.Current.MainWindow);
                    };

                // Types outside the list above get no password action.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Together with OnCheckIsUndo this forms a mutual recursion: it reads every public
        /// instance property of the given view model and hands each value, or each element of an
        /// enumerable value, to OnCheckIsUndo, which recurses again for each ViewModelBase it
        /// finds.
        /// </summary>
        private void ReflectionCheckIsUndo(ViewModelBase viewModelBase, bool undo)
        {
            var tTypeViewModelBase = viewModelBase.GetType();
            // GetProperties also returns indexers, which are filtered out below by their getter
            // name.
            var tPropertyInfoArr = tTypeViewModelBase.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            foreach (var tPropertyInfo in tPropertyInfoArr)
            {
                // A string property also passes this test; its characters reach OnCheckIsUndo and
                // are ignored there because they are not ViewModelBase.
                if (typeof(System.Collections.IEnumerable).IsAssignableFrom(tPropertyInfo.PropertyType))
                {
                    var getMethod = tPropertyInfo.GetGetMethod();
                    // Indexer getters are named get_Item and need an index argument, so they are
                    // skipped rather than invoked with none.
                    if (getMethod.Name == "get_Item")
                        continue;
                    System.Collections.IEnumerable iEnumerableItems;
                    try
                    {
                        // Only a parameter-count mismatch is caught below; an exception thrown
                        // inside the getter comes back from Invoke as TargetInvocationException
                        // and leaves this method.
                        iEnumerableItems = (System.Collections.IEnumerable)getMethod.Invoke(viewModelBase, null);
                    }
                    catch (System.Reflection.TargetParameterCountException ex)
                    {
                        System.Diagnostics.Debug.Print(ex.Message);
                        iEnumerableItems = null;
                    }
                    // A null collection is skipped, and elements of a non-null one are passed on
                    // even when they are null, because OnCheckIsUndo ignores anything that is not
                    // a ViewModelBase.
                    if (iEnumerableItems == null)
                        continue;
                    foreach (var iEnumerableItem in iEnumerableItems)
                        OnCheckIsUndo(iEnumerableItem, undo);
                }
                else
                {
                    // Any exception from reading a plain property is only written to debug output,
                    // so one failing getter does not stop the walk over the other properties.
                    try
                    {
                        var item = tPropertyInfo.GetValue(viewModelBase, null);
                        // Null values are not passed on; every other value is, and OnCheckIsUndo
                        // decides by its type.
                        if (item != null)
                            OnCheckIsUndo(item, undo);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.Print(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Only ViewModelBase items are changed; for every other object this method does nothing
        /// and the walk stops there.
        /// </summary>
        private void OnCheckIsUndo(object item, bool undo)
        {
            if (item is ViewModelBase viewModelBase)
            {
                if (undo)
                {
                    // Both flags are flipped rather than set, so two passes with undo true bring
                    // them back to their starting values; for example IsUndo goes false, then
                    // true, then false.
                    viewModelBase.IsUndo = !viewModelBase.IsUndo;
                    viewModelBase.IsUndoImeiRead = !viewModelBase.IsUndoImeiRead;
                }
                else
                {
                    // The non-undo pass copies the ModeExperChanged user setting into
                    // IsParamsExtend, reading the setting again for each view model it visits.
                    var extMode = Configurator.Properties.Settings.Default.ModeExperChanged;
                    viewModelBase.IsParamsExtend = extMode;
                }
                // The walk continues into this view model's own properties, so nested child view
                // models get the same change.
                ReflectionCheckIsUndo(viewModelBase, undo);
            }
        }

        // получить текущий УИ из коллекции
        private object GetCurrentWorkspace()
        {
            // The current item comes from the default collection view of Workspaces, the same view
            // GetCurrentWorkspacePosition uses; it is null when the view has no current item.
            var collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(Workspaces);
            return collectionView.CurrentItem;
        }

        //map connecteClientsDictionary GetWorkSpaceByConnecntedClient
        private object GetWorkSpaceByConnecntedClient(Client connectedClient)
        {
            // Returns null when the dictionary itself is null; otherwise the result is whatever
            // FindKeyByValue yields for the client. The keys this file adds are workspace
            // GetHashCode values, so a found key is such a number, not the workspace object.
            object key = null;

            if (connecteClientsDictionary != null)
                return key = connecteClientsDictionary.FindKeyByValue(connectedClient);

            return key;
        }

        // получить номер УИ в коллекции
        private int GetCurrentWorkspacePosition()
        {
            // Reads the same default view as GetCurrentWorkspace, so the position and the item
            // returned there refer to the same workspace.
            var collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(Workspaces);
            // CurrentPosition is the property for retrieving the ordinal position of the current item.
            return collectionView.CurrentPosition;
        }

        // прогресс бар
        private void ShowProgress()
        {
            // The progress window is owned by _view and shown modelessly; the reference is kept in
            // pbw.
            pbw = new ProgressBarWindow();
            pbw.Owner = _view;
            pbw.Show();
        }

        // USB
        private void OnUSBDeviceStep(int percent)
        {
            // Adds _currentLength to the step's percent before dividing by _overall, so each step
            // is counted on top of what has already been reported; the cast to int drops the
            // fraction, for example 49.9 reports as 49.
            double current = (percent + _currentLength) / _overall * 100;
            _USBworker.ReportProgress((int)current);
        }

        // каталог с настройками default
        private static string GetDirectoryToDefaults()
        {
            // The Defaults folder is looked up beside the running assembly, not beside the working
            // directory, and joined with a backslash.
            return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) +
                   "\\Defaults";
        }

        // открываем последнюю конфигурацию
        private void OpenConfiguration(string fileName)
        {
            // Each device view model in _devices serves as a template: a serializer is built for
            // its configuration type and the file is read with it. For .xlf files, an exception
            // (such as a root element of the wrong type) falls to the catch at the end and the
            // next template is tried; the first template that succeeds breaks the loop. Any other
            // file is handled once by the .bin code after the using block. If every template
            // fails, nothing is shown to the user.
            object config = null, settings = null;
            foreach (var cnf in _devices)
            {
                System.Xml.Serialization.XmlSerializer serializer = null;
                // For these types the serializer is also given the proxy, additional and
                // group-password configuration types as extra types, so members declared as a base
                // type can be read back as those types.
                if (cnf.Id == DeviceType.Lun11M || 
                    cnf.Id == DeviceType.LUN1_1M_BOARD_RevB2 ||
                    cnf.Id == DeviceType.LUN1_1M_BOARD_RevB2BOARD_Radiokit ||
                    cnf.Id == DeviceType.LUN5_BOARD_RevA3 ||
                    cnf.Id == DeviceType.LUN5_BOARD_RevA3BOARD_Radiokit ||
                    cnf.Id == DeviceType.LUN1_1M_BOARD_RADIOKIT ||
                    cnf.Id == DeviceType.OZONE_UAR3_BOARD_RevB0)
                {
                    serializer = new System.Xml.Serialization.XmlSerializer(cnf.Configuration.GetType(),
                        new[] { cnf.ConfigurationProxy.GetType(), cnf.ConfigurationAdditional.GetType(), 
                                    cnf.ConfigurationGroupPasswords.GetType() });
                }
                else
                {
                    var typeCnf = cnf.Configuration.GetType();
                    serializer = new System.Xml.Serialization.XmlSerializer(typeCnf);
                }

                try
                {
                    // FileShare.ReadWrite lets the file be read while another process has it open
                    // for writing.
                    using (var contentStreamTemp = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                    {
                        // The name test is a substring match, so any name containing .xlf anywhere
                        // takes this path. Every path through this branch ends in continue, break
                        // or an exception, so the .bin code below runs only for other names.
                        if (fileName.Contains(".xlf"))
                        {
                            //deserializate
                            settings = serializer.Deserialize(contentStreamTemp);

                            //проверка hash-кода
                            if (cnf.DefaultFileName != "Lun11MDefault.xlf" &&
                                cnf.DefaultFileName != "Lun11Default.xlf")
                            {
                                #region md5 hash-code check, except Lun1.1M
                                // Templates whose DefaultFileName is Lun11MDefault.xlf or
                                // Lun11Default.xlf skip the integrity check. For all others, the
                                // file is loaded a second time as an XmlDocument to verify the
                                // stored hash.
                                var doc = new System.Xml.XmlDocument();
                                doc.Load(fileName);

                                var md5Node = doc.SelectSingleNode("//md5Hash");
                                // The check hashes the document's OuterXml with the md5Hash node
                                // removed, first with SHA-256 and then MD5 of that text, so the
                                // stored value must have been produced by the same two-step
                                // hashing of the same document without that node.
                                if (md5Node != null)
                                {
                                    //берем хеш
                                    string md5HashFromContent = doc.SelectSingleNode("//md5Hash").InnerText;
                                    //удаляем хеш, чтобы не считать его
                                    md5Node.ParentNode.RemoveChild(md5Node);

                                    //считаем хеш
                                    string calculatedMd5HashFromContent = doc.OuterXml.ToSHA256Hash().ToMD5Hash();

                                    System.Diagnostics.Debug.Print(
                                        "file:       " + md5HashFromContent + "\n" +
                                        "calculated: " + calculatedMd5HashFromContent);

                                    // A mismatch only shows an error. The settings already read
                                    // from the file are kept and loading goes on below.
                                    if (md5HashFromContent != calculatedMd5HashFromContent)
                                    {
                                        MessageBox.Show(
                                            Application.Current.MainWindow,
                                            Languages.Language.WndConfigFileErrors,
                                            Languages.Language.WndConfigError,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Hand);
                                    }
                                    else
                                    {
                                        // The schema file sits in a Schemas folder beside the
                                        // assembly, under the same name as the template's default
                                        // file.
                                        var processPath = System.IO.Path.GetDirectoryName(
                                            System.Reflection.Assembly.GetExecutingAssembly().Location);
                                        var pathSchemas = processPath + "\\Schemas\\" + cnf.DefaultFileName;

                                        // The schema text is hashed and compared with the value
                                        // stored in _filesMd5 for that file name; a missing entry
                                        // leaves md5Schema null, which takes the error branch as
                                        // long as ToMD5Hash returns a non-null string.
                                        string md5SchemaFile = System.IO.File.ReadAllText(pathSchemas).ToMD5Hash();
                                        string md5Schema = string.Empty;
                                        _filesMd5.TryGetValue(cnf.DefaultFileName, out md5Schema);

                                        if (md5SchemaFile != md5Schema)
                                        {
                                            MessageBox.Show(
                                                Application.Current.MainWindow,
                                                Languages.Language.WndMissingSchemaFile,
                                                Languages.Language.WndInternalError,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Hand);
                                        }
                                        else
                                        {
                                            //schema не изменялась, проверка целостности уже загруженного файла
                                            var recXml = new NorbeRex.CommonLib.RecoveryXml(pathSchemas, fileName);
                                            // The recovery helper, built from the schema and the
                                            // configuration file, rebuilds the configuration
                                            // through the same serializer. A non-null result
                                            // replaces the deserialized settings and the user is
                                            // told that missing parameters were filled in; a null
                                            // result keeps the settings as they were read.
                                            var test = recXml.GetSerialize(serializer);

                                            if (test != null)
                                            {
                                                //сохраняем исправленную копию
                                                settings = test;
                                                MessageBox.Show(
                                                    Application.Current.MainWindow,
                                                    Languages.Language.WndMissingConfigParam,
                                                    Languages.Language.WndFixed,
                                                    MessageBoxButton.OK,
                                                    MessageBoxImage.Hand);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A file without an md5Hash node is reported as an outdated
                                    // configuration. The continue then moves on to the next
                                    // template with the same file, skipping the workspace creation
                                    // below.
                                    MessageBox.Show(
                                        Application.Current.MainWindow,
                                        Languages.Language.WndOldVerConfig,
                                        Languages.Language.WndOutdatedVersion,
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Hand);
                                    continue;
                                }
                                #endregion md5 hash-code check, except Lun1.1M
                            }
                            // From here on, config is the template whose serializer read the file
                            // and whose type is used to build the new workspace.
                            config = cnf;
                            //deserialized view model
                            WorkspaceViewModel workspaceViewModel;

                            ConfigurationViewModel configurationViewModelIn =
                                GetCurrentWorkspace() as ConfigurationViewModel;

                            Client clientConnectedByModelView = null;
                            // For an LMU_90 workspace, the connected client registered under the
                            // current workspace's hash code is taken out of the dictionary. It is
                            // added back under the new workspace's hash code further down, so the
                            // link follows the workspace that replaces it.
                            if (configurationViewModelIn != null && 
                                configurationViewModelIn.Id == DeviceType.LMU_90_BOARD_RevA1 &&
                                connecteClientsDictionary.ContainsKey(configurationViewModelIn.GetHashCode()))
                            {
                                connecteClientsDictionary.TryGetValue(configurationViewModelIn.GetHashCode(),
                                                                       out clientConnectedByModelView);
                                connecteClientsDictionary.Remove(configurationViewModelIn.GetHashCode());
                            }

                            // A placeholder device built with null is used to build a first
                            // workspace instance; it is replaced below only when the template's
                            // type matches the connected device.
                            var device = new LocalConnectedDevice(null);
                            var workspaceConfigType = config.GetType();
                            WorkspaceViewModel _workspace = null;
                            // Searches for a constructor taking settings, IConnectedDevice and
                            // IRequestService in that order; the first parameter must accept the
                            // deserialized settings' type. The first matching constructor is used.
                            foreach (var ctor in workspaceConfigType.GetConstructors())
                            {
                                var parameters = ctor.GetParameters();
                                if (parameters.Length != 3)
                                {
                                    continue;
                                }

                                bool deserializedConfigIsCorrectType = parameters[0].ParameterType
                                    .IsAssignableFrom(settings.GetType());
                                Type secondParamType = parameters[1].ParameterType;
                                Type thirdParamType = parameters[2].ParameterType;

                                if ((settings == null || deserializedConfigIsCorrectType) &&
                                    secondParamType == typeof(IConnectedDevice) &&
                                    thirdParamType == typeof(IRequestService))
                                {
                                    _workspace =
                                        (WorkspaceViewModel)ctor.Invoke(new object[]
                                            { settings, device, _requestService });
                                    break;
                                }
                            }

                            // When no three-argument constructor fits, the two-argument form
                            // (settings, device) is used through Activator.
                            if (_workspace == null)
                            {
                                _workspace =
                                    (WorkspaceViewModel) Activator.CreateInstance(workspaceConfigType,
                                        settings, device);
                            }

                            var viewModel = _workspace as ConfigurationViewModel;

                            // Radiokit variants are compared as their base boards. For example, a
                            // connected LUN5_BOARD_RevA3BOARD_Radiokit checks against
                            // LUN5_BOARD_RevA3; NewDeviceType values are cast to DeviceType for
                            // the comparison.
                            var viewModelIDToCheck =
                                _connectedDevice.ID ==
                                (DeviceType) NewDeviceType.LUN1_1M_BOARD_RevB2BOARD_Radiokit
                                    ? DeviceType.LUN1_1M_BOARD_RevB2
                                    : _connectedDevice.ID == (DeviceType) NewDeviceType.LUN5_BOARD_RevA3BOARD_Radiokit
                                    ? DeviceType.LUN5_BOARD_RevA3
                                    : _connectedDevice.ID;

                            // When the loaded template matches the connected device, a second
                            // instance is built with the real _connectedDevice instead of the
                            // placeholder. Otherwise the placeholder workspace is used, so it
                            // stays unbound to the connected device.
                            if (viewModel.Id == viewModelIDToCheck)
                            {
                                if (viewModel.Id == DeviceType.Granat2)
                                {
                                    // For Granat2, the constructor is looked up by the settings'
                                    // own type (object when settings is null),
                                    // LocalConnectedDevice and IRequestService, and the request
                                    // service is passed on; other types use the two-argument
                                    // constructor.
                                    Type settingsConfigType = settings?.GetType() ?? typeof(object);
                                    var workspaceConfigCtor = workspaceConfigType.GetConstructor(new[]
                                    {
                                        settingsConfigType, typeof(LocalConnectedDevice),
                                        typeof(IRequestService)
                                    });
                                    workspaceViewModel =
                                        (WorkspaceViewModel)workspaceConfigCtor.Invoke(new object[]
                                            { settings, _connectedDevice, _requestService });
                                }
                                else
                                    workspaceViewModel =
                                    Activator.CreateInstance(config.GetType(), settings, _connectedDevice) as
                                        WorkspaceViewModel;
                            }
                            else
                            {
                                workspaceViewModel = _workspace;
                            }


                            // The tab shows only the file name, without its folder.
                            workspaceViewModel.DisplayName = System.IO.Path.GetFileName(fileName);
                            workspaceViewModel.CreateOperatorViewModelList(m_Operators);

                            var confViewModel = workspaceViewModel as ConfigurationViewModel;
                            if (confViewModel != null)
                            {
                                #region confViewModel.Monitor

                                // Monitors are assigned in this order and later assignments win.
                                // Any template type gets the USB monitor first; RIM, CLICK, Lun23
                                // and Lun25 are then switched to the RS232 monitor, and
                                // LUN1_2_BOARD_RevA4 to the serial port monitor.
                                if (_devices.Any(d => d.Id == confViewModel.Id))
                                {
                                    confViewModel.Monitor = _deviceMonitor;
                                }
                                if (confViewModel.Id == DeviceType.LUN1_2)
                                {
                                    confViewModel.Monitor = _deviceMonitor;
                                }
                                if (confViewModel.Id == DeviceType.Lun11M ||
                                    confViewModel.Id == DeviceType.Discovery4_BOARD_RevD2 ||
                                    confViewModel.Id == DeviceType.LUN1_3_BOARD_RevA1 ||
                                    confViewModel.Id == DeviceType.Discovery5_BOARD_RevE2 ||
                                    confViewModel.Id == DeviceType.Granat2 ||
                                    confViewModel.Id == DeviceType.Discovery5_BOARD_RevD7 ||
                                    confViewModel.Id == DeviceType.Discovery5_BOARD_RevE0 ||
                                    confViewModel.Id == DeviceType.LUN4_BOARD_RevB0 ||
                                    confViewModel.Id == DeviceType.Discovery6_BOARD_RevA1 ||
                                    confViewModel.Id == DeviceType.ExpertGNSS_BOARD_RevA1 ||
                                    confViewModel.Id == DeviceType.LUN1_1M_BOARD_RevB2 ||
                                    confViewModel.Id == DeviceType.LUN1_1M_BOARD_RevB2BOARD_Radiokit ||
                                    confViewModel.Id == DeviceType.LUN5_BOARD_RevA3 ||
                                    confViewModel.Id == DeviceType.LUN5_BOARD_RevA3BOARD_Radiokit ||
                                    confViewModel.Id == DeviceType.LUN1_1M_BOARD_RADIOKIT ||
                                    confViewModel.Id == DeviceType.OZONE_UAR3_BOARD_RevB0)
                                {
                                    confViewModel.Monitor = _deviceMonitor;
                                }
                                if (confViewModel.Id == DeviceType.LMU_90_BOARD_RevA1)
                                {
                                    confViewModel.Monitor = _deviceMonitor;
                                }
                                if (confViewModel.Id == DeviceType.Discovery5_BOARD_RevD7)
                                {
                                    confViewModel.Monitor = _deviceMonitor;
                                }

                                if (confViewModel.Id == DeviceType.RIM_BOARD_RevA0 ||
                                    confViewModel.Id == DeviceType.CLICK_BOARD_RevA0 ||
                                    confViewModel.Id == DeviceType.Lun23 || confViewModel.Id == DeviceType.Lun25)
                                {
                                    // For RS232 types the COM port controls are made visible and
                                    // the port name is reset to the not-set text, with change
                                    // notifications so the bound view updates.
                                    confViewModel.Monitor = _rs232DeviceMonitor;
                                    ComVisibile = "Visible";
                                    NameComPort = Languages.Language.ComPortNotSet;
                                    OnPropertyChanged("ComVisibile");
                                    OnPropertyChanged("NameComPort");
                                }

                                if (confViewModel.Id == DeviceType.LUN1_2_BOARD_RevA4)
                                    confViewModel.Monitor = _serialPortDeviceMonitor;
                                #endregion confViewModel.Monitor

                                // When Status is known, a connected Radiokit board whose loaded
                                // configuration is not its base board takes the ID, Version and
                                // BootVersion of the loaded configuration. For example,
                                // LUN1_1M_BOARD_RevB2BOARD_Radiokit with a file read as
                                // LUN1_1M_BOARD_RADIOKIT becomes LUN1_1M_BOARD_RADIOKIT.
                                if (_connectedDevice.Status != null)
                                {
                                    if (_connectedDevice.ID == (DeviceType)NewDeviceType.LUN1_1M_BOARD_RevB2BOARD_Radiokit && confViewModel.Id != DeviceType.LUN1_1M_BOARD_RevB2)
                                    {
                                        _connectedDevice.ID = confViewModel.Id;
                                        _connectedDevice.Version = confViewModel.Version;
                                        _connectedDevice.BootVersion = confViewModel.BootVersion;
                                    }
                                    else if (_connectedDevice.ID == (DeviceType)NewDeviceType.LUN5_BOARD_RevA3BOARD_Radiokit && confViewModel.Id != DeviceType.LUN5_BOARD_RevA3)
                                    {
                                        _connectedDevice.ID = confViewModel.Id;
                                        _connectedDevice.Version = confViewModel.Version;
                                        _connectedDevice.BootVersion = confViewModel.BootVersion;
                                    }
                                    OnPropertyChanged("ConnectedDevice");
                                }
                            }

                            // Re-registers the client taken out above, now keyed by the new
                            // workspace's hash code.
                            if (clientConnectedByModelView != null)
                            {
                                connecteClientsDictionary.Add(workspaceViewModel.GetHashCode(),
                                    clientConnectedByModelView);
                            }

                            // The break ends the template loop after the first successful .xlf
                            // load.
                            ReloadCurrentWorkspace(workspaceViewModel);
                            break;
                        }
                    } //using

                    // Reached only for names without .xlf; the whole file is read into memory for
                    // the CRC and header checks.
                    var data = System.IO.File.ReadAllBytes(fileName);
                    var message = string.Empty;
                    if (fileName.Contains(".bin"))
                    {
                        var crc = new NorbeRex.CommonLib.Utils.Crc32();
                        // The CRC covers every byte except the last four, which hold the stored
                        // CRC read in the machine's byte order by BitConverter. A file shorter
                        // than four bytes throws here, and the catch below moves on to the next
                        // template.
                        var realCrc = crc.fast_crc32(data, 0, data.Length - 4);

                        // crc
                        var crcData = new byte[4];
                        System.Array.Copy(data, data.Length - 4, crcData, 0, 4);
                        var fileCrc = BitConverter.ToUInt32(crcData, 0);
                        if (fileCrc == realCrc)
                        {
                            // параметры
                            var arrS = System.Text.RegularExpressions.Regex.Split(System.Text.Encoding.ASCII.GetString(data, 0, 1024), "\r\n");
                            var size = int.Parse(arrS[0].Split(':')[1]);
                            var id = (DeviceType)Enum.Parse(typeof(DeviceType), arrS[3].Split(':')[1]);

                            // Three cases follow: with no configuration tab open, a new tab of the
                            // file's type is opened; a tab of another type gets an error; a tab of
                            // the same type receives the data.
                            var currentCnf = GetCurrentWorkspace() as ConfigurationViewModel;
                            // если УИ не открыт
                            if (currentCnf == null)
                            {
                                #region Открытие нового УИ, если файл с настройками соответствует УИ
                                // есть ли подходящий УИ?
                                var vm = _devices.FirstOrDefault(d => d.Id == id);
                                // An unknown device type returns at once, without a message and
                                // without trying other templates.
                                if (vm == null)
                                    return;
                                // добавим подходящий УИ    
                                var viewModel = Activator.CreateInstance(vm.GetType()) as ConfigurationViewModel;
                                // Only the first RS232 tab opens the COM port dialog; each RS232
                                // tab, first or not, raises _iRs232CountTabl by one. Closing the
                                // dialog calls DoClosePort on its view model.
                                if (viewModel.Id == DeviceType.RIM_BOARD_RevA0 ||
                                    viewModel.Id == DeviceType.CLICK_BOARD_RevA0 ||
                                    viewModel.Id == DeviceType.Lun23 || viewModel.Id == DeviceType.Lun25)
                                {
                                    //если список устройств RS232 равен 0, открываем окно выбора COM-порта
                                    if (_iRs232CountTabl == 0)
                                    {
                                        _iRs232CountTabl++;//счетчик не стоковых вкладок RS232
                                        _openComPortWindow = new OpenComPortView();
                                        _openComPortViewModel = new OpenComPortViewModel(_rs232DeviceMonitor, _rs232PortName);
                                        _openComPortViewModel.EventCloseComPortWindow += OnNeedCloseComPortWindow;

                                        _modalDialogHelper.ShowDialog<OpenComPortViewModel>(_openComPortWindow,
                                        _openComPortViewModel, vm2 => { _openComPortViewModel.DoClosePort(); }, Application.Current.MainWindow);
                                    }
                                    else
                                    {
                                        _iRs232CountTabl++;//счетчик не стоковых вкладок RS232
                                    }
                                }

                                // The new tab is added and made active before the defaults are
                                // loaded, because OpenConfiguration reads the current workspace;
                                // this nested call runs the .xlf path on the defaults file.
                                Workspaces.Add(viewModel);
                                SetActiveWorkSpace(viewModel);
                                // set default
                                var dirToDefaults = GetDirectoryToDefaults();
                                string fileNameDef = $"{dirToDefaults}\\{viewModel.DefaultFileName}";
                                OpenConfiguration(fileNameDef);

                                // загружаем данные из файла 
                                System.Xml.Serialization.XmlSerializer serializerDef = null;
                                // The defaults file is deserialized again here with a serializer
                                // for this template, to build the view model that receives the
                                // .bin data.
                                if (vm.Id == DeviceType.Lun11M || 
                                    vm.Id == DeviceType.Discovery5_BOARD_RevE2 ||
                                    vm.Id == DeviceType.Discovery6_BOARD_RevA1 ||
                                    vm.Id == DeviceType.LUN1_1M_BOARD_RevB2 ||
                                    vm.Id == DeviceType.LUN1_1M_BOARD_RevB2BOARD_Radiokit ||
                                    vm.Id == DeviceType.LUN5_BOARD_RevA3 ||
                                    vm.Id == DeviceType.LUN5_BOARD_RevA3BOARD_Radiokit ||
                                    vm.Id == DeviceType.LUN1_1M_BOARD_RADIOKIT ||
                                    vm.Id == DeviceType.OZONE_UAR3_BOARD_RevB0)
                                {
                                    serializerDef = new System.Xml.Serialization.XmlSerializer(vm.Configuration.GetType(),
                                        new[] { vm.ConfigurationProxy.GetType(), vm.ConfigurationAdditional.GetType(),
                                                    vm.ConfigurationGroupPasswords.GetType() });
                                }
                                else
                                {
                                    var typeCnf = vm.Configuration.GetType();
                                    serializerDef = new System.Xml.Serialization.XmlSerializer(typeCnf);
                                }

                                using (var contentStreamTemp = new System.IO.FileStream(fileNameDef, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                                {
                                    if (fileNameDef.Contains(".xlf"))
                                    {
                                        //deserializate
                                        var settingsDef = serializerDef.Deserialize(contentStreamTemp);
                                        // итоговая view model
                                        WorkspaceViewModel _workspaceViewModel =
                                            Activator.CreateInstance(vm.GetType(), settingsDef, _connectedDevice) as WorkspaceViewModel;
                                        // The view model is built from the defaults with the
                                        // connected device but is named after the .bin file.
                                        _workspaceViewModel.DisplayName = System.IO.Path.GetFileName(fileName);
                                        currentCnf = _workspaceViewModel as ConfigurationViewModel;
                                        // конфигурации view model
                                        var arrCfg = currentCnf.Configurations().ToList();
                                        // копируем данные во view model
                                        System.Array.Copy(data, 1024, arrCfg[0].Buffer, 0, Math.Min(data.Length - 1024 - 4, arrCfg[0].Buffer.Length));
                                        currentCnf.LoadFromConfigurationDto(arrCfg);
                                        ReloadCurrentWorkspace(currentCnf);
                                    }
                                    else
                                    {
                                        // A defaults name without .xlf loads nothing and reports a
                                        // missing settings file.
                                        message = Languages.Language.NoSettingsFile;
                                    }
                                }
                                #endregion Открытие нового УИ, если файл с настройками соответствует УИ
                            }
                            else if (currentCnf.Id != id)
                            {
                                // The file's device type differs from the open tab, so nothing is
                                // copied.
                                message = Languages.Language.ConfigNotDevice;
                            }
                            else
                            {
                                // текущие конфигурации view model
                                var currentConfig = currentCnf.Configurations().ToList();
                                // размер текущей конфигурации view model
                                var len = currentConfig[0].Buffer.Length;
                                // создаем массив соответствующий размеру current configuration
                                var buffer = new byte[len];
                                // заполняем его 0xFF
                                buffer.Fill((byte)0xFF);
                                // копируем в этот массив данные без последних 4 байт crc
                                System.Array.Copy(data, 1024, buffer, 0, Math.Min(data.Length - 1024 - 4, len));
                                // копируем данные в current configuration view model
                                System.Array.Copy(buffer, 0, currentConfig[0].Buffer, 0, len);
                                // The header size is compared with the configuration buffer
                                // length; a larger header size shows an error and the reload is
                                // not run.
                                if (size > len)
                                {
                                    message = Languages.Language.NotSizeConfig;
                                }
                                else
                                {
                                    // скопируем конфигурации во view model с заменой свойств
                                    Action infoAction =
                                        () =>
                                        {
                                            currentCnf.LoadFromConfigurationDto(currentConfig);
                                            ReloadCurrentWorkspace(currentCnf);
                                        };
                                    // The reload is queued on the main dispatcher at Normal
                                    // priority.
                                    MainDispatcher(System.Windows.Threading.DispatcherPriority.Normal, infoAction, true);
                                }
                            }
                        }
                        else
                        {
                            // The stored CRC differs from the one computed over the file body.
                            message = Languages.Language.FileCorrupted;
                        }
                    }
                    else
                    {
                        // Names containing neither .xlf nor .bin are reported as not being a
                        // configuration file.
                        message = Languages.Language.FileNotConfig;
                    }

                    // At most one message box is shown, for whichever case set a message.
                    if (message != string.Empty)
                    {
                        MessageBox.Show(
                            Application.Current.MainWindow,
                            message,
                            Languages.Language.LoadConfigBin,
                            MessageBoxButton.OK,
                            MessageBoxImage.Hand);
                    }

                    // This break means a non-.xlf file is handled once, by the first template
                    // whose serializer could be built.
                    break;
                }
                catch (Exception e)
                {
                    // Exceptions are only written to debug output, and the loop tries the next
                    // template.
                    System.Diagnostics.Debug.Print(e.Message);
                }
            }
        }

        // ConnectedDevice
        public IConnectedDevice ConnectedDevice
        {
            // Read-only view of _connectedDevice; the ConnectedDevice change notifications raised
            // in this file refer to this property.
            get { return _connectedDevice; }
        }

        // OnDisconnected
        private void _deviceMonitor_OnDisconnected(object sender, EventArgs e)
        {
            // The sender is cast to string, so this handler expects the monitor to pass its name
            // as sender. The status is cleared only when neither the USB nor the serial port
            // monitor still reports a device; the RS232 monitor is not checked here.
            System.Diagnostics.Debug.Print("OnDisconected[{0}]", (string)sender);
            if (_quickStartGranat2ViewModel != null)
                _quickStartGranat2ViewModel.DeviceIsConnected = false;
            // если нет ни одного устройства на USB
            _wndErr = false;
            if (!_deviceMonitor.IsDeviceConnected && !_serialPortDeviceMonitor.IsDeviceConnected)
            {
                _connectedDevice.Status = false;
                _connectedDevice.WrongDevice = false;
                // закрываем обновление прошивки если окно есть
                SetAttributeDevice(null, 1);
                string name = (string)sender;
                // Only senders named NotConnected_1, NotConnected_2 or NotConnected_3 also call
                // CloseMsgBoxUpd.
                if (name == "NotConnected_1" || name == "NotConnected_2" || name == "NotConnected_3")
                {
                    CloseMsgBoxUpd(5);
                }
            }
            OnPropertyChanged("ConnectedDevice");
            // The PopupConnectedDevice event is raised through the dispatcher on every disconnect,
            // whether or not another device is still connected; nothing is raised when _bridge is
            // null.
            Action event2Busbar = () => { _bridge?.Raise(AppEventType.PopupConnectedDevice, "GtLink"); };
            MainDispatcher(System.Windows.Threading.DispatcherPriority.Normal, event2Busbar, false);
        }

        // OnGetDeviceInfo
        private void _serialPortDeviceMonitor_OnGetDeviceInfo(object sender, GenericEventArgs<IDeviceInfo> e)
        {
            // Info from the serial port monitor marks the device connected, starts its heartbeat
            // and passes the info on through NotifyOnConnected.
            System.Diagnostics.Debug.Print("_serialPortDeviceMonitor_OnGetDeviceInfo");
            _connectedDevice.Status = true;
            _serialPortDeviceMonitor.StartHeartBeat();
            NotifyOnConnected(e.Value);
        }

        // OnConnected
        private void _serialPortMonitor_OnConnected(object sender, EventArgs e)
        {
            // The device info is read from _deviceMonitor and handed to SetAttributeDevice before
            // the ConnectedDevice notification.
            System.Diagnostics.Debug.Print("OnConnected");
            // GetInfo
            var info = _deviceMonitor.GetDeviceInfo();
            SetAttributeDevice(info, 3);
            OnPropertyChanged("ConnectedDevice");
        }

        // загрузка УИ после коннекта
        private void LoadDeviceUI()
        {
            // Radiokit variants open the tab of their base board, for example
            // LUN5_BOARD_RevA3BOARD_Radiokit opens LUN5_BOARD_RevA3.
            DeviceType id;
            switch (_connectedDevice.ID)
            {
                case DeviceType.LUN1_1M_BOARD_RevB2BOARD_Radiokit:
                    id = DeviceType.LUN1_1M_BOARD_RevB2;
                    break;
                case DeviceType.LUN5_BOARD_RevA3BOARD_Radiokit:
                    id = DeviceType.LUN5_BOARD_RevA3;
                    break;
                default:
                    id = _connectedDevice.ID;
                    break;
            }            
            // Any CleanBoot type uses the tab of the same name without that suffix, for example
            // Granat2CleanBoot becomes Granat2; Enum.Parse throws if the shortened name is not a
            // DeviceType member.
            var name = id.ToString();
            // для tested boot
            if (name.Contains("CleanBoot"))
                id = (DeviceType)Enum.Parse(typeof(DeviceType), name.Replace("CleanBoot", ""));
            // выбираем подходящий УИ
            var vm = _devices.FirstOrDefault(d => d.Id == id);
            // vm может быть null если ID неверный
            if (vm == null)
                return;
            // если УИ текущий вернем его  
            var cnf = GetCurrentWorkspace() as ConfigurationViewModel;
            // When the active tab already has this type, no new tab is opened and no defaults are
            // reloaded.
            if (cnf != null && cnf.Id == id)
            {
                return;
            }
            // создаем представление, тип представления соответствует типу view model
            var ctor = vm.GetType().GetConstructor(new[] { typeof(IRequestService) });
            ConfigurationViewModel viewModel;
            // A constructor taking IRequestService is preferred, and it requires _requestService
            // to be set; otherwise the parameterless constructor is used.
            if (ctor!=null)
            {
                if(_requestService==null)
                    throw new InvalidOperationException("IRequestService is null");
                viewModel = (ConfigurationViewModel)ctor.Invoke(new[] { _requestService });
            }
            else
                viewModel = Activator.CreateInstance(vm.GetType()) as ConfigurationViewModel;

            // для LUN1_2, LUN1_3, LUN1_4
            if (id == DeviceType.LUN1_2 ||
                id == DeviceType.LUN1_2CleanBoot ||
                id == DeviceType.Lun11M ||
                id == DeviceType.Lun11MCleanBoot ||
                id == DeviceType.LMU_90_BOARD_RevA1 ||
                id == DeviceType.Discovery4_BOARD_RevD2 ||
                id == DeviceType.Discovery4_BOARD_RevD2CleanBoot ||
                id == DeviceType.LUN1_3_BOARD_RevA1 ||
                id == DeviceType.LUN1_3_BOARD_RevA1CleanBoot ||
                id == DeviceType.Discovery5_BOARD_RevE2 ||
                id == DeviceType.Discovery5_BOARD_RevE2CleanBoot ||
                id == DeviceType.Granat2 ||
                id == DeviceType.Granat2CleanBoot ||
                id == DeviceType.Discovery5_BOARD_RevD7 ||
                id == DeviceType.Discovery5_BOARD_RevD7CleanBoot ||
                id == DeviceType.Discovery5_BOARD_RevE0 ||
                id == DeviceType.Discovery5_BOARD_RevE0CleanBoot ||
                id == DeviceType.LUN4_BOARD_RevB0 ||
                id == DeviceType.LUN4_BOARD_RevB0CleanBoot ||
                id == DeviceType.Discovery6_BOARD_RevA1 ||
                id == DeviceType.Discovery6_BOARD_RevA1CleanBoot ||
                id == DeviceType.ExpertGNSS_BOARD_RevA1 ||
                id == DeviceType.ExpertGNSS_BOARD_RevA1CleanBoot ||
                id == DeviceType.LUN1_1M_BOARD_RevB2 ||
                id == DeviceType.LUN1_1M_BOARD_RevB2CleanBoot ||
                id == DeviceType.LUN1_1M_BOARD_RevB2BOARD_Radiokit ||
                id == DeviceType.LUN1_1M_BOARD_RevB2BOARD_RadiokitCleanBoot ||
                id == DeviceType.LUN5_BOARD_RevA3 ||
                id == DeviceType.LUN5_BOARD_RevA3CleanBoot ||
                id == DeviceType.LUN5_BOARD_RevA3BOARD_Radiokit ||
                id == DeviceType.LUN5_BOARD_RevA3BOARD_RadiokitCleanBoot ||
                id == DeviceType.LUN1_1M_BOARD_RADIOKIT ||
                id == DeviceType.LUN1_1M_BOARD_RADIOKITCleanBoot ||
                id == DeviceType.OZONE_UAR3_BOARD_RevB0 ||
                id == DeviceType.OZONE_UAR3_BOARD_RevB0CleanBoot)
            {
                // Types in this list use the USB device monitor.
                viewModel.Monitor = _deviceMonitor;
            }

            // для LMU2_1
            else if (_connectedDevice.ID == DeviceType.RIM_BOARD_RevA0 ||
                _connectedDevice.ID == DeviceType.RIM_BOARD_RevA0CleanBoot ||
                _connectedDevice.ID == DeviceType.CLICK_BOARD_RevA0 ||
                _connectedDevice.ID == DeviceType.CLICK_BOARD_RevA0CleanBoot)
            {
                // RIM and CLICK boards are tested on _connectedDevice.ID, so their CleanBoot forms
                // also land here. They take the monitor from _openComPortViewModel, which must
                // already exist, and add one to the RS232 tab counter.
                viewModel.Monitor = _openComPortViewModel.DeviceMonitor;
                _iRs232CountTabl++;
            }
            else
            {
                // Every other type uses the serial port monitor.
                viewModel.Monitor = _serialPortDeviceMonitor;
            }

            // set default
            var dirToDefaults = GetDirectoryToDefaults();
            string fileName = $"{dirToDefaults}\\{viewModel.DefaultFileName}";
            // With the quick-start setting on, a Granat2 device goes to QuickStartGTPanal with the
            // defaults path and view model, instead of being added to Workspaces here.
            if (Configurator.Properties.Settings.Default.CheckQuickStart && id == DeviceType.Granat2)
                QuickStartGTPanal(fileName, viewModel);
            else
            {
                // The tab must be added and made current before OpenConfiguration, which builds
                // its replacement from the current workspace.
                Workspaces.Add(viewModel);
                SetActiveWorkSpace(viewModel);
                OpenConfiguration(fileName);
            }

            // for Lun2.1
            if (_connectedDevice.ID == DeviceType.LUN1_2_BOARD_RevA4)
                _serialPortDeviceMonitor.StartHeartBeat();
            // Logged after the LUN1_2_BOARD_RevA4 heartbeat start above; Status can be true, false
            // or null.
            System.Diagnostics.Debug.Print("Device status " + _connectedDevice.Status);
        }
    }
}
