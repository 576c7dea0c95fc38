/*
 * Checks whether the update server offers a newer configurator package, saves the settings and
 * restarts the program to change the interface language, and builds the keys-configuration
 * factories. OnGetVersion starts GetConect on a worker thread and shows a wait dialog. GetConect
 * reads the server listing, compares versions and sends every UI step back through MainDispatcher,
 * closing the wait window with OnCloseWaitWindow. _threadUpdateConect and _waitControlViev are
 * shared between these methods. KeyConfigBuilder picks a factory by device type. Each factory
 * moves one group's block of key data between an output buffer and a buffer from the model's
 * Configurations(); reading bufferWithConfiguration replaces _outbuffer, which changes what
 * configurations later copies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;
using Configurator.CommonViewModel;
using Configurator.Helpers;
using Configurator.Model;
using Configurator.Properties;
using Configurator.View;
using Languages;
using Newtonsoft.Json;
using NorbeRex.CommonLib;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace Configurator.ViewModel
{
    /// <summary>
    /// основное окно конфигуратора
    /// </summary>
    public partial class MainWindowViewModel : WorkspaceViewModel
    {
        /// <summary>
        /// Получение доступа на сервер
        /// </summary>
        /// <param name="ob"></param>
        private void GetConect(object ob)
        {
            // The thread start argument is a boxed bool. OnGetVersion passes true, and only then
            // are the "latest version" message and the exception message shown.
            bool BackGroundVersion = (bool)ob;
            Thread.Sleep(1000); // иначе код не успевает обработать событие
            try
            {
                // Requests the detailed listing of LinkConfig with anonymous credentials. The
                // listing is split into lines below, one entry per line.
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(LinkConfig);
                request.Credentials = new NetworkCredential("anonymous", "user@host.com");
                request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                request.EnableSsl = false;
                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                StreamReader sr = new StreamReader(response.GetResponseStream());
                //Возвращает содержимое каталога .zip 
                var str = sr.ReadToEnd().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                sr.Close();
                response.Close();
                string  nameDevice = "";
                // The first entry that contains FileConfig wins. If none matches, nameDevice stays
                // empty, IndexOf returns -1 and control goes to the failure branch.
                foreach (string s1 in str)
                {
                    if (s1.Contains(FileConfig))
                    {
                        nameDevice = s1;
                        break;
                    }
                }
                int pFrom = nameDevice.IndexOf(FileConfig);
                int pTo = nameDevice.IndexOf(".zip");
                int lastForm = pFrom + (FileConfig.Length);
                // Requires the prefix after position 0 and ".zip" after the end of the prefix. An
                // entry that starts with the prefix, or has no ".zip", falls to the failure
                // message.
                if ((pFrom>0)&&(pTo>pFrom)&&(pTo>lastForm))
                {
                    string strFtp = nameDevice.Substring(lastForm, pTo - lastForm);
                    string currentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    string[] ftpver = strFtp.Split('.');
                    string[] currentVer = currentVersion.Split('.');
                    //проверим на правильность
                    if (ftpver.Length != currentVer.Length)
                    {
                        MainDispatcher(DispatcherPriority.Normal, () =>
                        {
                            OnCloseWaitWindow(this, new EventArgs());
                            MessageBox.Show(Application.Current.MainWindow, Languages.Language.UpdUnableConnectServer,"inconsistency in the number of digits in the configurator version", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }, true
                        );
                        return;
                    }
                    bool isUpdate = false;
                    for (int i = 0; i < 4; i++)
                    {
                        if (int.Parse(ftpver[i]) > int.Parse(currentVer[i]))
                        {
                            isUpdate = true;
                            break;
                        }
                        if (int.Parse(ftpver[i]) < int.Parse(currentVer[i]))
                        {
                            isUpdate = false;
                            break;
                        }
                    }

                    if (isUpdate)
                    {
                        // A newer package hands the extracted version string to DoUpdate on the UI
                        // thread. The wait window is not closed on this path.
                        MainDispatcher(DispatcherPriority.Normal, () => DoUpdate(strFtp), true);
                        
                        return;
                    }
                    // Reached for an equal or older server version. A check that was not started
                    // by the user ends silently.
                    if(BackGroundVersion) MainDispatcher(DispatcherPriority.Normal, () =>
                    {
                        OnCloseWaitWindow(this, new EventArgs());
                        MessageBox.Show(Application.Current.MainWindow, Languages.Language.UpdLatestVersion,Languages.Language.UpdNotRequired, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }, true
                        );
                }
                else
                {
                    // Reached when no entry matched or the prefix and ".zip" positions are not in
                    // order. Unlike the catch block, this message is shown whatever
                    // BackGroundVersion is.
                    MainDispatcher(DispatcherPriority.Normal, () =>
                    {
                        OnCloseWaitWindow(this, new EventArgs());
                        MessageBox.Show(Application.Current.MainWindow, Languages.Language.UpdUnableConnectServer,Languages.Language.UpdUpdateFailed, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }, true
                    );
                    //подключение к серверу не удалось
                }

            }
            catch (Exception ex)
            {
                // Network, parse and index errors all end here. The dialog is shown only for a
                // check the user started; either way the error text goes to the debug output.
                if(BackGroundVersion) MainDispatcher(DispatcherPriority.Normal, () =>
                {
                    OnCloseWaitWindow(this, new EventArgs());
                    MessageBox.Show(Application.Current.MainWindow, Languages.Language.UpdUnableConnectServer,Languages.Language.UpdUpdateFailed, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }, true
                    );

                Debug.Print("Server ftp://updates.example/softupd/ connection error!!![{0}]", ex.Message);
                if (_threadUpdateConect != null)
                {
                    _threadUpdateConect.Abort();
                    _threadUpdateConect = null;
                }
            }

        }
        /// <summary>
        /// Запуск сведений об обновлении конфигуратора
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void OnGetVersion(object sender, EventArgs eventArgs)
        {
            // Kept in a field so that OnCloseWaitWindow can close it from the worker's dispatched
            // callbacks.
            _waitControlViev = new WaitControlView();
            //Анимация - окно ожидания
            WaitControlViewModel viewModel = new WaitControlViewModel();
            viewModel.EventCloseWaitWindow += OnCloseWaitWindow;
            // Stops any earlier check so that only one GetConect thread is stored in the field.
            if (_threadUpdateConect != null)
            {
                _threadUpdateConect.Abort();
                _threadUpdateConect = null;
            }
            _threadUpdateConect = new Thread(GetConect);
            // true marks a check the user asked for, which makes GetConect report "no update
            // needed" and exceptions.
            _threadUpdateConect.Start(true);
            // Closing the wait dialog stops the check thread if it is still stored, so a late
            // result does not pop up after the user has dismissed the dialog.
            _modalDialogHelper.ShowDialog(_waitControlViev, viewModel, ret=>
            {
                if (_threadUpdateConect != null)
                {
                    _threadUpdateConect.Abort();
                    _threadUpdateConect = null;
                }
            });
            
        }
        /// <summary>
        /// Закрытие окна ожидания
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void OnCloseWaitWindow(object sender, EventArgs eventArgs)
        {
            // Called from GetConect's dispatched actions and from the wait view model's close
            // event. Invoke runs Close on the window's own dispatcher. The null check covers calls
            // made before any wait window exists.
            if (_waitControlViev != null)
            {
                Action action = () => _waitControlViev.Close();
                _waitControlViev.Dispatcher.Invoke(DispatcherPriority.Normal, action);
            }
        }
        /// <summary>
        /// Сохранение настроек из Property в Setting
        /// </summary>
        private void SaveSettings()
        {
            // Copies each Settings.Default value listed below into an IniSettings, then writes it
            // as XML to settings.xml beside the executing assembly.
            IniSettings Ini = new IniSettings();
            Ini.RemoteConfigurationComputer = Settings.Default.RemoteConfigurationComputer;
            Ini.RemoteConfigurationPassword = Settings.Default.RemoteConfigurationPassword;
            Ini.InterfaceLanguage = Settings.Default.InterfaceLanguage;
            Ini.ControlCenterPort = Settings.Default.ControlCenterPort;
            Ini.CheckVersionConfig = Settings.Default.CheckVersionConfig;
            Ini.WebPcnModeEnable = Settings.Default.WebPcnModeEnable;
            Ini.SetComPort = Settings.Default.SetComPort;
            Ini.CheckVersionDevice = Settings.Default.CheckVersionDevice;
            Ini.ModeExperChanged = Settings.Default.ModeExperChanged;
            Ini.CheckCloudServer = Settings.Default.CheckCloudServer;
            Ini.CheckQuickStart = Settings.Default.CheckQuickStart;
            Ini.CloudServerAddressName = Settings.Default.CloudServerAddressName;

            var configFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + "settings.xml";
            // FileMode.Create replaces an existing settings.xml completely, so every field must be
            // set above or it is written with its default.
            using (Stream stream = new FileStream(configFileName, FileMode.Create))
            {
                var serializer = new XmlSerializer(typeof(IniSettings));
                serializer.Serialize(stream, Ini);
            }
        }
        public PicClass LanguageMode
        {
            get
            {
                // Both the short code and the culture name map to the same entry of Images.
                // Example: "uk-UA" and "UA" both give Images[7]. Unknown or empty values fall back
                // to Images[1], the same image as English.
                var strLan = Settings.Default.InterfaceLanguage;
                switch (strLan)
                {
                    case "RU":
                    case "ru-RU":
                        return Images[0];
                    case "EN":
                    case "en-US":
                        return Images[1];
                    case "ES":
                    case "es-ES":
                        return Images[2];
                    case "FR":
                    case "fr-FR":
                        return Images[3];
                    case "TR":
                    case "tr-TR":
                        return Images[4];
                    case "PL":
                    case "pl-PL":
                        return Images[5];
                    case "LV":
                    case "lv-LV":
                        return Images[6];
                    case "UA":
                    case "uk-UA":
                        return Images[7];
                    default:
                        return Images[1];

                }
            }
            set
            {
                // Stores the chosen ImgName in Settings and in settings.xml, starts a new
                // Configurator.exe from currentDirExe and then kills this process. Nothing after
                // Kill runs, so both saves must come before it.
                OnPropertyChanged("LanguageMode");
                //Сохранить настройки(язык)
                 // перезагрузить конфигуратор с параметрами языка
                var p = Process.GetCurrentProcess();
                Settings.Default.InterfaceLanguage = value.ImgName;
                Settings.Default.Save();
                SaveSettings();
                Process.Start(currentDirExe + "\\Configurator.exe");
                p.Kill();

            }

        }

        /// <summary>
        /// класс, выбирающий фабрику конфигурации ключей по типу устройства
        /// </summary>
        internal class KeyConfigBuilder
        {
            /// <summary>
            /// Maps the device type to a factory; types not listed return null, which callers must
            /// check. For Rc21108Periphery the group id is parsed as a decimal int and passed as
            /// the Lun19 factory's size, so it must be numeric.
            /// </summary>
            public IAbstractKeysConfigFactory GetConfigFactory(ConfigurationViewModel model, byte[] outBuffer, string groupId)
            {
                switch (model.Id)
                {
                    case DeviceType.Rc21NskP:
                    case DeviceType.Rc20500Linia:
                    case DeviceType.Rc20600Svdom:
                    case DeviceType.Rc20700Axema:
                    case DeviceType.Rc21102Pso:
                    case DeviceType.Rc21101Skd:
                    case DeviceType.Rc21100PsoChip:
                    case DeviceType.Rc20800EsdSecur:
                        return new Lun11KeysConfigFactory(model, outBuffer, groupId);
                    case DeviceType.Rc21103Ammuraty:
                    case DeviceType.Rc21104Mnemo:
                        return new Lun15KeysConfigFactory(model, outBuffer, groupId);
                    case DeviceType.Rc21108Periphery:
                        return new Lun19KeysConfigfactory(model, outBuffer, Int32.Parse(groupId));
                    case DeviceType.Rc21109Ohrana:
                    case DeviceType.Rc21110OhranaRs485:
                    case DeviceType.Rc21111Meteo:
                    case DeviceType.Rc21112Meteo:
                        return new Lun23KeysConfigFactory(model, outBuffer, groupId);
                    case DeviceType.Rc21114M5:
                    case DeviceType.Rc21115M5:
                    case DeviceType.Rc21116M5:
                    case DeviceType.Rc21117M5:
                    case DeviceType.Rc21125Ohranaz:
                    case DeviceType.Rc21126Ohranaz:
                    case DeviceType.Rc21130M5:
                    case DeviceType.Rc21131M5:
                    case DeviceType.Rc21138:
                    case DeviceType.Rc21139:
                    case DeviceType.Rc21135:
                    case DeviceType.Rc21136:
                    case DeviceType.Rc21137:
                    case DeviceType.Rc21140:
                    case DeviceType.Rc21141:
                    case DeviceType.Rc21142:
                    case DeviceType.Rc21143:
                    case DeviceType.Rc21144:
                        return new Lun11M5KeysConfigFactory(model, outBuffer, groupId);
                }
                return null;
            }
        }

        /// <summary>
        /// Конфигурация для контроллера LUN11
        /// </summary>
        internal class Lun11KeysConfigFactory : IAbstractKeysConfigFactory
        {
            private readonly string _groupId;
            private readonly ConfigurationViewModel _model;
            private byte[] _outbuffer;

            public Lun11KeysConfigFactory(ConfigurationViewModel model, byte[] outBuffer, string groupId)
            {
                _model = model;
                _outbuffer = outBuffer;
                _groupId = groupId;
            }

            /// <summary>
            /// groupId is read as a 1-based decimal: group n takes block n-1 of
            /// KeysConfigurationSize bytes from the second configuration buffer and appends it to
            /// _outbuffer. Example: "3" copies from offset 2 * KeysConfigurationSize. "0" gives a
            /// negative offset, which Array.Copy rejects. _outbuffer is replaced, so each read
            /// appends one more block.
            /// </summary>
            public byte[] bufferWithConfiguration
            {
                get
                {
                    var additionalBuffer = AdditionalConfigurationToBuffer();
                    var buf = new byte[_outbuffer.Length + Resources.KeysConfigurationSize];

                    var n = Int32.Parse(_groupId) - 1;
                    Array.Copy(_outbuffer, buf, _outbuffer.Length);
                    var p = n == 0
                        ? 0
                        : Resources.KeysConfigurationSize*n;
                    Array.Copy(additionalBuffer, p, buf, _outbuffer.Length, Resources.KeysConfigurationSize);
                    _outbuffer = buf;
                    return _outbuffer;
                }
            }

            /// <summary>
            /// Here groupId is parsed as hexadecimal and the whole _outbuffer is written back into
            /// the second configuration buffer at 256 * group. Example: "0A" is 10, giving offset
            /// 2560. The length copied is whatever _outbuffer holds at the time of the call.
            /// </summary>
            public IEnumerable<IConfigurationDto> configurations
            {
                get
                {
                    var hex = Convert.ToInt32(_groupId, 16);
                    var index = hex == 0
                        ? 0
                        : 256*hex;
                    var copylist = _model.Configurations().ToList();
                    Array.Copy(_outbuffer, 0, copylist[1].Buffer, index, _outbuffer.Count());
                    return copylist;
                }
            }

            /// <summary>
            /// Returns the buffer of the second element of Configurations(); both properties of
            /// this factory work on that element.
            /// </summary>
            private byte[] AdditionalConfigurationToBuffer()
            {
                return _model.Configurations().ToArray()[1].Buffer;
            }
        }

        /// <summary>
        /// Конфигурация для контроллера LUN11 M5
        /// </summary>
        internal class Lun11M5KeysConfigFactory : IAbstractKeysConfigFactory
        {
            private readonly string _groupId;
            private readonly ConfigurationViewModel _model;
            private byte[] _outbuffer;

            public Lun11M5KeysConfigFactory(ConfigurationViewModel model, byte[] outBuffer, string groupId)
            {
                _model = model;
                _outbuffer = outBuffer;
                _groupId = groupId;
            }

            /// <summary>
            /// Same layout as the LUN11 factory: block group-1 of KeysConfigurationSize bytes from
            /// the second configuration buffer is appended to a copy of _outbuffer, which then
            /// replaces it.
            /// </summary>
            public byte[] bufferWithConfiguration
            {
                get
                {
                    var additinonalBuffer = AdditionalConfigurationToBuffer();
                    var buf = new byte[_outbuffer.Length + Resources.KeysConfigurationSize];

                    var n = Int32.Parse(_groupId) - 1;
                    Array.Copy(_outbuffer, buf, _outbuffer.Length);
                    var p = n == 0
                        ? 0
                        : Resources.KeysConfigurationSize*n;
                    Array.Copy(additinonalBuffer, p, buf, _outbuffer.Length, Resources.KeysConfigurationSize);
                    _outbuffer = buf;
                    return _outbuffer;
                }
            }

            public IEnumerable<IConfigurationDto> configurations
            {
                get
                {
                    // Unlike LUN11, the group is decimal here, so "10" gives offset 2560. When a
                    // 256-byte slot would run past the end of the target buffer, count is cut to
                    // the bytes that remain. Example: length 1024 and group 4 gives index 1024 and
                    // count 0.
                    var hex = Convert.ToInt32(_groupId, 10);
                    var index = hex == 0
                        ? 0
                        : 256*hex;
                    var copylist = _model.Configurations().ToList();
                    var bufLen = copylist[1].Buffer.Length;
                    var  count = _outbuffer.Length;
                    if (index + 256 > bufLen) count = bufLen - index;
                    Array.Copy(_outbuffer, 0, copylist[1].Buffer, index, count);
                    return copylist;
                }
            }

            private byte[] AdditionalConfigurationToBuffer()
            {
                return _model.Configurations().ToArray()[1].Buffer;
            }
        }

        /// <summary>
        /// Конфигурация для контроллера LUN15
        /// </summary>
        internal class Lun15KeysConfigFactory : IAbstractKeysConfigFactory
        {
            private readonly string _groupId;
            private readonly ConfigurationViewModel _model;
            private byte[] _outbuffer;

            public Lun15KeysConfigFactory(ConfigurationViewModel model, byte[] outBuffer, string groupId)
            {
                _model = model;
                _outbuffer = outBuffer;
                _groupId = groupId;
            }

            /// <summary>
            /// The keys area of this controller sits inside the first configuration buffer,
            /// starting at byte 1904; room for two blocks of Lun15KeysConfigurationSize is copied
            /// out from there.
            /// </summary>
            private byte[] AdditionalConfigurationToBuffer()
            {
                var configurationDtos = _model.Configurations().ToArray();
                var buffer = configurationDtos[0].Buffer;
                var outbuffer = new byte[Resources.Lun15KeysConfigurationSize*2];
                Array.Copy(buffer, 1904, outbuffer, 0, outbuffer.Count());
                return outbuffer;
            }

            public byte[] bufferWithConfiguration
            {
                get
                {
                    var addconfbuffer = AdditionalConfigurationToBuffer();

                    var buf = new byte[_outbuffer.Length + Resources.Lun15KeysConfigurationSize];

                    var n = Int32.Parse(_groupId) - 1;
                    Array.Copy(_outbuffer, buf, _outbuffer.Length);
                    // The block step is a fixed 96 bytes rather than the block size. Example:
                    // group "2" reads from offset 96 of the extracted area.
                    var p = n == 0
                        ? 0
                        : 96* n;
                    Array.Copy(addconfbuffer, p, buf, _outbuffer.Length, Resources.Lun15KeysConfigurationSize);
                    _outbuffer = buf;
                    return _outbuffer;
                }
            }

            public IEnumerable<IConfigurationDto> configurations
            {
                get
                {
                    // The group is hexadecimal and the offset is 1904 + 96 * group into the first
                    // configuration buffer. Example: "0" gives 1904 and "2" gives 2096.
                    var hex = Convert.ToInt32(_groupId, 16);
                    var index = hex == 0
                        ? 1904
                        : 96*hex + 1904;
                    var copylist = _model.Configurations().ToList();
                    Array.Copy(_outbuffer, 0, copylist[0].Buffer, index, _outbuffer.Count());
                    return copylist;
                }
            }
        }

        /// <summary>
        /// Конфигурация для контроллера LUN23
        /// </summary>
        internal class Lun23KeysConfigFactory : IAbstractKeysConfigFactory
        {
            private readonly string _group;
            private readonly ConfigurationViewModel _model;
            private byte[] _outbuffer;

            public Lun23KeysConfigFactory(ConfigurationViewModel model, byte[] outBuffer, string groupId)
            {
                _model = model;
                _outbuffer = outBuffer;
                _group = groupId;
            }

            public byte[] bufferWithConfiguration
            {
                get
                {
                    var additionalConfiguratiuon = AdditionalConfigurationToBuffer();

                    // Same append as the LUN11 factory, using the _group field: block i = group-1
                    // of KeysConfigurationSize bytes from the second configuration buffer.
                    var buf = new byte[_outbuffer.Length + Resources.KeysConfigurationSize];

                    var i = Int32.Parse(_group) - 1;

                    Array.Copy(_outbuffer, buf, _outbuffer.Length);
                    var pos = i == 0
                        ? 0
                        : Resources.KeysConfigurationSize* i;
                    Array.Copy(additionalConfiguratiuon, pos, buf, _outbuffer.Length, Resources.KeysConfigurationSize);

                    _outbuffer = buf;
                    return _outbuffer;
                }
            }

            public IEnumerable<IConfigurationDto> configurations
            {
                get
                {
                    // The target offset is the current _outbuffer length times the decimal group.
                    // Example: 256 bytes and group "2" give 512. Once bufferWithConfiguration has
                    // enlarged _outbuffer, the same group maps to a different offset.
                    var pos = _outbuffer.Length*Convert.ToInt32(_group, 10);
                    var clonelist = _model.Configurations().ToList();
                    Array.Copy(_outbuffer, 0, clonelist[1].Buffer, pos, _outbuffer.Count());
                    return clonelist;
                }
            }
            private byte[] AdditionalConfigurationToBuffer()
            {
                return _model.Configurations().ToArray()[1].Buffer;
            }
        }
        
        /// <summary>
        /// Конфигурация для контроллера LUN19
        /// </summary>
        internal class Lun19KeysConfigfactory : IAbstractKeysConfigFactory
        {
            private readonly ConfigurationViewModel _model;
            private byte[] _outbuffer;
            private int configSize;
            public Lun19KeysConfigfactory(ConfigurationViewModel model, byte[] outBuffer, int size)
            {
                _model = model;
                _outbuffer = outBuffer;
                configSize = size;
            }

            public byte[] bufferWithConfiguration
            {
                get
                {
                    // Keeps only the first configSize bytes of _outbuffer, where configSize is the
                    // number parsed from the group id. Example: 300 bytes with configSize 100
                    // leaves 100 bytes. A configSize larger than the buffer makes Array.Copy
                    // throw.
                    var testBuf = new byte[configSize];
                    Array.Copy(_outbuffer, 0, testBuf, 0, configSize);
                    _outbuffer = testBuf;
                    return _outbuffer;
                }
            }

            public IEnumerable<IConfigurationDto> configurations
            {
                get
                {
                    // The whole current _outbuffer is written at offset 0 of the second
                    // configuration buffer.
                    var copylist = _model.Configurations().ToList();
                    Array.Copy(_outbuffer, 0, copylist[1].Buffer, 0, _outbuffer.Count());
                    return copylist;
                }
            }
            private byte[] AdditionalConfigurationToBuffer()
            {
                return _model.Configurations().ToArray()[1].Buffer;
            }
        }


        /// <summary>
        /// Lock для доступа к конфигурации
        /// </summary>
        public static object _syncObject = new object();
    }
}
