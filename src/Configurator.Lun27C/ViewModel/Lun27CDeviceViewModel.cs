/*
 * Wraps a Lun27C configuration proxy for the configurator UI. The constructor fills in missing
 * arrays and fixed values, and the overridden properties expose the proxy and its parts.
 * Configurations serialises the main and additional structures into two buffers, and the load
 * methods deserialise them in the same order and repair defaults. The category tree is built
 * lazily on first access, and each node's Updated event refreshes the whole tree. On Windows
 * platforms the constructor uses reflection to create a DataTemplate and a DataTemplateKey for
 * this type, which Template and DataTemplateKey return.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Windows.Input;

using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun27C.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;

namespace NorbeRex.Lun27C.ViewModel
{
    public class Lun27CDeviceViewModel : ConfigurationViewModel
    {
        /// <summary>
        /// DataTemplate created by reflection; stays null off Windows or when loading
        /// PresentationFramework fails.
        /// </summary>
        object m_template;
        /// <summary>
        /// DataTemplateKey built with this view-model type as its argument; null under the same
        /// conditions as m_template.
        /// </summary>
        object m_dtk;

        //constructors
        public Lun27CDeviceViewModel()
            : base(Language.Lun27C)
        {
            DefaultFileName = Lun27CDefaultFileName;
            // Any of the four Windows platform IDs sets pltId, which gates the reflection load
            // below.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT ||
                Environment.OSVersion.Platform == PlatformID.Win32S ||
                Environment.OSVersion.Platform == PlatformID.Win32Windows || Environment.OSVersion.Platform == PlatformID.WinCE)
                pltId = true;
            else
                pltId = false;

            if (pltId == true)
            {

                try
                {
                    // The DLL is loaded by file path from the executing assembly's folder; the
                    // path is joined with a backslash separator.
                    string dllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\PresentationFramework.dll";
                    Assembly assembly = Assembly.LoadFrom(dllPath);
                    Type[] types = assembly.GetExportedTypes();
                    // The scan stops as soon as both objects exist; if either type is absent the
                    // loop runs through every exported type.
                    foreach (Type t in types)
                    {
                        if (t.IsClass)
                        {
                            if (t.FullName == "System.Windows.DataTemplate")
                                m_template = Activator.CreateInstance(t);
                            if (t.FullName == "System.Windows.DataTemplateKey")
                                m_dtk = Activator.CreateInstance(t, new object[] { typeof(Lun27CDeviceViewModel) });
                            if (m_template != null && m_dtk != null)
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any load or activation failure only goes to debug output, so one or both of
                    // the template fields may stay null.
                    Debug.Print(ex.Message);
                }
            }

            // The command passes its parameter straight to UpdateCategory, which ignores anything
            // that is not a HierarchicalCommandViewModel.
            CategoryChangeCommand = new RelayCommand(UpdateCategory);
        }

        /// <summary>
        /// UInt32.MaxValue means no key read yet; polling stops on the first other value or after
        /// 20 tries. Each try sleeps 100 ms, including the successful one, so the worst case is
        /// about 2 s and returns MaxValue.
        /// </summary>
        protected uint DoReadKey()
        {
            uint key = UInt32.MaxValue;

            int idx = 0;
            while (key == UInt32.MaxValue && idx < 20)
            {
                key = Monitor.ReadKey();
                ++idx;
                System.Threading.Thread.Sleep(100);
            }
            Debug.Print("Monitor.ReadKey: 0x" + key.ToString("X8"));
            return key;
        }

        private string DoReadIMEI()
        {
            // Passed as a delegate to PcnViewModel, so the IMEI is read only when that view asks
            // for it.
            var imei = Monitor.ReadIMEI(DeviceType.Lun27C);
            return imei;
        }

        /// <summary>
        /// Every category view model built in CreateCategories receives this same proxy instance,
        /// so they all edit shared state; it is replaced only by a non-null constructor argument.
        /// </summary>
        private readonly Lun27CConfigurationProxy _confProxy = new Lun27CConfigurationProxy();
       
        /// <summary>
        /// Chains to the parameterless constructor first, so template loading and command setup run
        /// before the configuration is normalised.
        /// </summary>
        public Lun27CDeviceViewModel(Lun27CConfigurationProxy configuration, IConnectedDevice _connectedDevice)
            : this()
        {
            // A null configuration keeps the default proxy and skips all normalisation, including
            // copying the connected device's identity.
            if (configuration == null) return;
            _confProxy = configuration;
            // Only null arrays get fixed-length defaults; existing arrays are kept whatever their
            // length.
            if (_confProxy.Configuration.Outs == null)
            {
                _confProxy.Configuration.Outs = new OutConfiguration[2];
            }
            if (_confProxy.Configuration.GprsUpdates == null) _confProxy.Configuration.GprsUpdates = new GprsUpdate[2];
            // Every zone's debounce values are forced to 350, overwriting loaded values; Zones
            // must be non-null here.
            for (int i = 0; i < _confProxy.Configuration.Zones.Length; i++)
            {
                _confProxy.Configuration.Zones[i].Line.DebounceValue = 350;
                _confProxy.Configuration.Zones[i].Line.ReturnToNormaDebounce = 350;
            }
            // An empty ChannelPrior is replaced too, not just a null one.
            if (_confProxy.Configuration.ChannelPrior == null || _confProxy.Configuration.ChannelPrior.Count() == 0)
            {
                _confProxy.Configuration.ChannelPrior = new byte[3];
            }
            if (_confProxy.Configuration.SmsConfig.Phone_numbers == null) _confProxy.Configuration.SmsConfig.Phone_numbers = new DialNumber[5];
            if (_confProxy.Configuration.SmsConfig.FilterSet == null) _confProxy.Configuration.SmsConfig.FilterSet = new uint[5];
            if (_confProxy.Configuration.SmsConfig.CheckBalansCmd == null) _confProxy.Configuration.SmsConfig.CheckBalansCmd = new DialNumber[2];
            if (_confProxy.Configuration.SmsMessageOuts == null) _confProxy.Configuration.SmsMessageOuts = new TextSmsMessage[2];
            if (_confProxy.Configuration.DescriptionPanelZone == null) _confProxy.Configuration.DescriptionPanelZone = new TextSmsMessage[64];
            if (_confProxy.Configuration.DescriptionMyZone == null) _confProxy.Configuration.DescriptionMyZone = new TextSmsMessage[2];
            if (_confProxy.Configuration.DescriptionPanelGroup == null) _confProxy.Configuration.DescriptionPanelGroup = new TextSmsMessage[8];
            if (_confProxy.Configuration.DescriptionMyGroup == null) _confProxy.Configuration.DescriptionMyGroup = new byte[40];
            if (_confProxy.Configuration.panelName == null) _confProxy.Configuration.panelName = new byte[40];
            // Device ID and versions are copied only when Status is true; a null or false status
            // leaves the proxy's values unchanged. _connectedDevice itself must not be null.
            if (_connectedDevice.Status.HasValue && _connectedDevice.Status.Value)
            {
                _confProxy.DeviceId = (int)_connectedDevice.ID;
                _confProxy.Version = _connectedDevice.Version;
                _confProxy.BootVersion = _connectedDevice.BootVersion;
            }
            // 0x34 is 52 entries, the count that ProcessingLoadFromConfiguration walks when
            // restoring SMS texts.
            if (_confProxy.Configuration.SmsMessage == null) _confProxy.Configuration.SmsMessage = new TextSmsMessage[0x34];
            if (_confProxy.Configuration.DescriptionUser == null) _confProxy.Configuration.DescriptionUser = new TextDescriptionUser[64];
            if (_confProxy.Configuration.mainNumZone == null) _confProxy.Configuration.mainNumZone = new byte[2];
            // Forced to 254/255 on every construction, even when the array already existed.
            _confProxy.Configuration.mainNumZone[0] = 254;
            _confProxy.Configuration.mainNumZone[1] = 255;
            if (_confProxy.Configuration.SIA_acct == null) _confProxy.Configuration.SIA_acct = new char[16];
            if (_confProxy.Configuration.SIA_key == null) _confProxy.Configuration.SIA_key = new byte[16];
            var t = _confProxy.Configuration.StructToByteArray();
            // These four fields are reset on every construction; Res00/Res01 are also forced back
            // to 0xFF on each load.
            _confProxy.Configuration.SntpDisable = 0;
            _confProxy.Configuration.TimeSyncEnable = 0;
            _confProxy.Configuration.Res00 = 0xFF;
            _confProxy.Configuration.Res01 = 0xFF;
        }

        /// <summary>
        /// Always returns the constant; the setter discards its value.
        /// </summary>
        public override string DefaultFileName
        {
            get
            {
                return Lun27CDefaultFileName;
            }
            protected set { }
        }

        public override string Version
        {
            get
            {
                return _confProxy.Version; 
            }
            set
            {
                _confProxy.Version = value; 
            }
        }
        
        public override int BootVersion
        {
            get
            {
                return _confProxy.BootVersion; 
            }
            set
            {
                _confProxy.BootVersion = value; 
            }
        }

        /// <summary>
        /// Always reports Lun27C; the setter writes to base.Id, which this getter never reads.
        /// </summary>
        public override DeviceType Id
        {
            get
            {
                return DeviceType.Lun27C; 
            }
            protected set
            {
                base.Id = value; 
            }
        }

        /// <summary>
        /// Returns the whole proxy, while ConfigurationProxy returns the inner configuration
        /// structure.
        /// </summary>
        public override object Configuration
        {
            get { return _confProxy; }
            protected set { }
        }

        public override object ConfigurationProxy
        {
            get
            {
                return _confProxy.Configuration; 
            }
            protected set { }
        }

        public override object ConfigurationAdditional
        {
            get { return _confProxy.AdditionalConfiguration; }
            protected set
            { }
        }       

        public override object ConfigurationGroupPasswords
        {
            get { return _confProxy.Lun27CGroupPasswords; }
            protected set
            { }
        }

        public override object Template
        {
            get { return m_template; }
            protected set
            {
            }
        }

        public override object DataTemplateKey
        {
            get { return m_dtk; }
            protected set
            {
            }
        }

        const string Lun27CDefaultFileName = "Lun27CDefault.xlf";
        bool pltId;
        /// <summary>
        /// Order matters: loading reads index 0 as the main configuration and index 1 as the
        /// additional one. The second number given to each DTO is 0x8071000 for the main and
        /// 0x8079000 for the user accounts.
        /// </summary>
        public override IEnumerable<IConfigurationDto> Configurations()
        {
            var list = new List<ConfigurationDto>
            {
                new ConfigurationDto(_confProxy.Configuration.StructToByteArray(), 0x8071000, TypeConfigEnum.MainConfiguration),
                new ConfigurationDto(_confProxy.AdditionalConfiguration.StructToByteArray(), 0x8079000, TypeConfigEnum.UserAccountsConfiguration)
            };
            return list;
        }

        /// <summary>
        /// Deserialises both buffers, calls Clone on the proxy, then refreshes the current
        /// category. That refresh is a no-op until Categories has been read, because
        /// _currentCategory is null before then.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
             ProcessingLoadFromConfiguration(configurations);
             _confProxy.Clone();
            UpdateCategory(_currentCategory);
        }
        private void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
        {
            var clist = configurations.ToList();
            // Two buffers are the minimum, exactly two are accepted, and any beyond index 1 are
            // ignored.
            if (clist.Count < 2)
                throw new ArgumentException("Length of configurations must be greater than 2");
            // Boxed so ByteArrayToStruct can replace the value through ref; the existing structure
            // gives it the target type.
            object ot = _confProxy.Configuration;
            clist[0].Buffer.ByteArrayToStruct(ref ot);
            // Kept before the structure is replaced, so empty SMS texts in the incoming buffer can
            // be restored from the previous ones.
            var message = _confProxy.Configuration.SmsMessage;
            _confProxy.Configuration = (Lun27CConfiguration)ot;
            var t = _confProxy.Configuration;
            if (t.mainNumPM[0] == 255) //значение по умолчанию для СЦ прибора из новой версии ПО 
            {
                // Example: a buffer with mainNumPM = {255, x} becomes {8, 9}; any other first byte
                // is kept.
                t.mainNumPM[0] = 8;
                t.mainNumPM[1] = 9;
            }
            if (t.mainNumZone[0] == 255) //значение по умолчанию для СЦ прибора из новой версии ПО 
            {
                t.mainNumZone[0] = 254;
                t.mainNumZone[1] = 255;
            }
            // Each of the 52 texts is decoded as big-endian UTF-16. If the first two characters
            // are both NUL, the entry counts as empty and its first 40 bytes are copied from the
            // previous message. The txt arrays must hold at least 4 bytes to decode and 40 bytes
            // to copy.
            for (int i = 0; i < 52; i++)
            {
                char[] c = Encoding.BigEndianUnicode.GetChars(t.SmsMessage[i].txt);
                if (c[0] == 0x0 && c[1] == 0x0)
                {
                    Array.Copy(message[i].txt, 0, t.SmsMessage[i].txt, 0, 40);
                }
            }
            // Only 0 or 1 survive; for example, 2 or 255 become 0.
            if (t.PESystem_AB > 1) t.PESystem_AB = 0;
            if (t.Res00 != 255) t.Res00 = 255;
            if (t.Res01 != 255) t.Res01 = 255;
            // The second buffer is read into the additional configuration the same way, by boxing
            // and replacing through ref.
            object l = _confProxy.AdditionalConfiguration;
            clist[1].Buffer.ByteArrayToStruct(ref l);
            _confProxy.AdditionalConfiguration = (AdditionalLun27CConfiguration)l;
        }

        /// <summary>
        /// For ChangeTypeChannel only Clone and a single processing pass run. For every other
        /// operation the full load runs first, then Clone and processing run again, so both buffers
        /// are deserialised twice.
        /// </summary>
        public override void LoadFromConfigurationDto(
            IEnumerable<IConfigurationDto> configurations,
            LocalOperation operation)
        {
            if (operation != LocalOperation.ChangeTypeChannel)
                LoadFromConfigurationDto(configurations);
            _confProxy.Clone();
            ProcessingLoadFromConfiguration(configurations);
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Group passwords are read from the second buffer into the same structure type as the
        /// additional configuration; a list with fewer than two items throws
        /// ArgumentOutOfRangeException at the index.
        /// </summary>
        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            var clist = configurations.ToList();
            object ot = _confProxy.Lun27CGroupPasswords;
            clist[1].Buffer.ByteArrayToStruct(ref ot);
            _confProxy.Lun27CGroupPasswords = (AdditionalLun27CConfiguration)ot;
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Built on first read. Every node, including nested children, is subscribed to Updated,
        /// and the first top-level node becomes the current category.
        /// </summary>
        public ReadOnlyCollection<HierarchicalCommandViewModel> Categories
        {
            get
            {
                if (_categories == null)
                {
                    _categories = new ReadOnlyCollection<HierarchicalCommandViewModel>(CreateCategories());
                    SubscribeToUpdate(_categories);
                    _currentCategory = _categories[0];
                }
                return _categories;
            }
        }

        /// <summary>
        /// Recurses through ChildCategories; a null child list ends that branch.
        /// </summary>
        void SubscribeToUpdate(IEnumerable<HierarchicalCommandViewModel> categories)
        {
            if (categories == null) return;
            foreach (var category in categories)
            {
                category.Updated += CategoryUpdated;
                SubscribeToUpdate(category.ChildCategories);
            }
        }

        /// <summary>
        /// An update from any single node refreshes every node in the tree.
        /// </summary>
        void CategoryUpdated(object sender, EventArgs e)
        {
            UpdateHierarchicalCategories(_categories);
        }

        ReadOnlyCollection<HierarchicalCommandViewModel> _categories;

        /// <summary>
        /// Both SIM nodes take index 0 or 1 and each has GPRS and voice children for the same
        /// index; the WiFi node is given index 1. The first top-level node is marked selected.
        /// </summary>
        protected virtual List<HierarchicalCommandViewModel> CreateCategories()
        {
            var categories =
                new List<HierarchicalCommandViewModel>
                    {
                        new HierarchicalCommandViewModel(Language.ControlPanel, new CentralViewModel(_confProxy)),
                        new HierarchicalCommandViewModel(Language.Users, new PasswordsViewModel(_confProxy)),
                        new HierarchicalCommandViewModel(Language.Zones, new ZonesViewModel(_confProxy)),
                        new HierarchicalCommandViewModel(Language.CCP,
                                                         new PcnViewModel(_confProxy, DoReadIMEI),
                                                         new List
                                                             <HierarchicalCommandViewModel>
                                                             {
                                                                 new HierarchicalCommandViewModel(
                                                                     Language.SIMCard1,
                                                                     new SimViewModel(_confProxy, 0),
                                                                     new List<HierarchicalCommandViewModel>{
                                                                         new HierarchicalCommandViewModel(Language.GPRSChannel, new GprsViewModel(_confProxy, 0, Operators)),
                                                                         new HierarchicalCommandViewModel(Language.VoiceChannel, new VoiceViewModel(_confProxy, 0, Operators))},
                                                                     true),
                                                                 new HierarchicalCommandViewModel(
                                                                     Language.SIMCard2,
                                                                     new SimViewModel(_confProxy, 1),
                                                                     new List<HierarchicalCommandViewModel>{
                                                                         new HierarchicalCommandViewModel(Language.GPRSChannel, new GprsViewModel(_confProxy, 1, Operators)),
                                                                         new HierarchicalCommandViewModel(Language.VoiceChannel, new VoiceViewModel(_confProxy, 1, Operators))},
                                                                     true),
                                                                 new HierarchicalCommandViewModel(
                                                                     "WiFi",
                                                                     new WifiViewModel(_confProxy, 1, Operators)),
                                                                 new HierarchicalCommandViewModel(
                                                                     "SMS/"+Language.Calls,
                                                                     new SmssViewModel(_confProxy))
                                                             },
                                                         true),
                        new HierarchicalCommandViewModel(Language.Outputs, new OutsViewModel(_confProxy)),
                        new HierarchicalCommandViewModel(Language.RemoteUpdate, new FtpSettingsViewModel(_confProxy)),
                        new HierarchicalCommandViewModel(Language.SmsText, new TextsSmsViewModel(_confProxy)),
                        new HierarchicalCommandViewModel(Language.Additionally, new AdditionalViewModel(_confProxy))
                    };
            categories[0].IsSelected = true;
            return categories;
        }

        public ICommand CategoryChangeCommand { get; set; }

        /// <summary>
        /// The selected model is updated only if it derives from DecoratorViewModelBase. Reading
        /// Categories afterwards builds the tree if needed, then every node is updated.
        /// </summary>
        public override void UpdateCategory(object param)
        {
            var category = param as HierarchicalCommandViewModel;
            if (category == null) return;
            _currentCategory = category;
            var model = category.CategoryViewModel as DecoratorViewModelBase;
            if (model != null) model.Update();
            UpdateHierarchicalCategories(Categories);
        }

        /// <summary>
        /// Depth-first: each non-null node is updated before its children.
        /// </summary>
        void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
        {
            if (list == null) return;
            foreach (var model in list.Where(model => model != null))
            {
                model.Update();
                UpdateHierarchicalCategories(model.ChildCategories);
            }
        }
    }
}
