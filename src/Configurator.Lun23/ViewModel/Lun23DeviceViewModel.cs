/*
 * Presents one device configuration to the configurator UI and moves it between the device's
 * binary memory images and an editable model. A single Lun23ConfigurationProxy holds the main
 * structure, the additional structure and the group passwords. Every category view model in the
 * navigation tree works on that same proxy. Configurations() serializes the main and additional
 * structures into two DTOs, and the load methods deserialize them back in the same order. Loading
 * then replaces all-ones values with usable defaults and refreshes the tree, so the views reread
 * the proxy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.Model.Consts;
using NorbeRex.Lun23.View;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;


namespace NorbeRex.Lun23.ViewModel
{
    /// <summary>
    /// Most overridden property setters below are empty, so values assigned through them are
    /// discarded and the getters always read the proxy or the fields built in the constructor.
    /// </summary>
    public class Lun23DeviceViewModel : ConfigurationViewModel
    {
        /// <summary>
        /// Built in code by the parameterless constructor; it renders this view model with
        /// Lun23MainView and is exposed through Template.
        /// </summary>
        private readonly DataTemplate m_template;
        private readonly DataTemplateKey m_dtk;
        private const string Lun23DefaultFileName = "Lun23Default.xlf";

        #region Implementation of IConfiguration
        /// <summary>
        /// Because the setter does nothing, the assignment in the constructor has no effect and
        /// this always returns the constant.
        /// </summary>
        public override string DefaultFileName { get { return Lun23DefaultFileName; } protected set { } }

        public override string Version
        {
            get { return _confProxy.Version; }
            set { _confProxy.Version = value; }
        }

        public override int BootVersion
        {
            get { return _confProxy.BootVersion; }
            set { _confProxy.BootVersion = value; }
        }

        /// <summary>
        /// The getter ignores whatever the setter stores in the base, so Id is always
        /// DeviceType.Lun23.
        /// </summary>
        public override DeviceType Id { get { return DeviceType.Lun23; } protected set { base.Id = value; } }

        /// <summary>
        /// Configuration hands out the whole proxy, while ConfigurationProxy below returns only its
        /// main structure, which Configurations() serializes.
        /// </summary>
        public override object Configuration { get { return _confProxy; } protected set { } }

        public override object ConfigurationProxy { get { return _confProxy.Configuration; } protected set { } }

        public override object ConfigurationAdditional { get { return _confProxy.AdditionalConfiguration; } protected set { }}

        public override object ConfigurationGroupPasswords { get { return _confProxy.Lun23GroupPasswords; } protected set { } }

        public override object Template { get { return m_template; } protected set { } }

        public override object DataTemplateKey { get { return m_dtk; } protected set { } }

        #endregion

        /// <summary>
        /// Shared with GroupsViewModel; its update flag is set to 1 at the end of every processed
        /// load.
        /// </summary>
        private VariablesGglobal _varG = new VariablesGglobal();
        /// <summary>
        /// Category view models capture this instance when Categories is first read, so replacing
        /// it in the second constructor must happen before that first access.
        /// </summary>
        private readonly Lun23ConfigurationProxy _confProxy = new Lun23ConfigurationProxy();

        /// <summary>
        /// Wires CategoryChangeCommand to UpdateCategory, so a command parameter that is not a
        /// HierarchicalCommandViewModel is ignored.
        /// </summary>
        public Lun23DeviceViewModel() : base(Languages.Language.Lun23)
        {
            DefaultFileName = Lun23DefaultFileName;
            var template = new DataTemplate { DataType = typeof(Lun23DeviceViewModel) };
            template.VisualTree = new FrameworkElementFactory(typeof(Lun23MainView));
            m_template = template;
            m_dtk = new DataTemplateKey(typeof(Lun23DeviceViewModel));

            CategoryChangeCommand = new RelayCommand(UpdateCategory);
        }

        /// <summary>
        /// A null configuration keeps the empty proxy from the chained constructor. Otherwise every
        /// missing array gets a default of fixed length, so later serialization and the views have
        /// elements to index. _connectedDevice must not be null because its Status is always read.
        /// </summary>
        public Lun23DeviceViewModel(Lun23ConfigurationProxy configuration, IConnectedDevice _connectedDevice) : this()
        {
            if (configuration == null) return;
            _confProxy = configuration;
            if (_confProxy.Configuration.Outs == null)
            {
                _confProxy.Configuration.Outs = new OutConfiguration[Lun23Consts.MaxOuts];
            }
            if (_confProxy.Configuration.GprsUpdates == null)
                _confProxy.Configuration.GprsUpdates = new GprsUpdate[2];

            // Every zone's debounce values are overwritten, whatever the incoming configuration
            // held; this requires Zones to be non-null.
            for (int i = 0; i < _confProxy.Configuration.Zones.Length; i++)
            {
                _confProxy.Configuration.Zones[i].Line.DebounceValue = Lun23Consts.Debounce;
                _confProxy.Configuration.Zones[i].Line.ReturnToNormaDebounce = 350;
            }

            // A null or empty priority array becomes PrioritiesCount zeros.
            if (_confProxy.Configuration.ChannelPrior == null ||
                _confProxy.Configuration.ChannelPrior.Count() == 0)
            {
                _confProxy.Configuration.ChannelPrior = new byte[PCNViewModel.PrioritiesCount];
            }

            if (_confProxy.Configuration.SmsConfig.Phone_numbers == null)
                _confProxy.Configuration.SmsConfig.Phone_numbers = new DialNumber[5];

            if (_confProxy.Configuration.SmsConfig.FilterSet == null)
                _confProxy.Configuration.SmsConfig.FilterSet = new uint[5];
            if (_confProxy.Configuration.SmsConfig.CheckBalansCmd == null)
                _confProxy.Configuration.SmsConfig.CheckBalansCmd = new DialNumber[2];
            if (_confProxy.Configuration.zone_name == null)
                _confProxy.Configuration.zone_name = new ZoneName[17];
            // Each of the two new sockets also gets two domain-name entries, because the load step
            // reads PCNDomainName[0] and [1] of every socket.
            if (_confProxy.Configuration.GsmSockets == null)
            {
                _confProxy.Configuration.GsmSockets = new SocketsIPConfig[2];
                for (int i = 0; i < 2; i++)
                {
                    _confProxy.Configuration.GsmSockets[i].PCNDomainName = new DomainNameConfig[2];
                }
            }
            // Default level tables, used only when the configuration carries none.
            if (_confProxy.Configuration.ExtendedFireLineLevels_EOL2NC == null)
            {
                _confProxy.Configuration.ExtendedFireLineLevels_EOL2NC
                    = new ushort[] { 0x622, 0x97D, 0x9fa, 0xacc };
            }
            if (_confProxy.Configuration.ExtendedFireLineLevels_EOL2NO == null)
            {
                _confProxy.Configuration.ExtendedFireLineLevels_EOL2NO
                    = new ushort[] { 0x348, 0x74E, 0x8d8, 0xA4E };
            }

            // Status is a nullable bool; only an explicit true copies the device's ID, Version and
            // BootVersion into the proxy.
            if (_connectedDevice.Status != null && (bool)_connectedDevice.Status)
            {
                _confProxy.DeviceId = (int)_connectedDevice.ID;
                _confProxy.Version = _connectedDevice.Version;
                _confProxy.BootVersion = _connectedDevice.BootVersion;
            }
            byte[] bytes = _confProxy.Configuration.StructToByteArray();

            // Both reserved bytes are forced to 0xFF, matching what
            // ProcessingLoadFromConfiguration enforces on load.
            _confProxy.Configuration.Res00 = 255;
            _confProxy.Configuration.Res01 = 0xFF;
        }

        /// <summary>
        /// Polls Monitor.ReadKey, treating UInt32.MaxValue as no answer, for up to 20 tries with a
        /// 100 ms sleep after each. The worst case takes about two seconds and returns
        /// UInt32.MaxValue. GroupsViewModel receives it as a delegate.
        /// </summary>
        protected uint DoReadKey()
        {
            uint result = UInt32.MaxValue;
            int nAttempts = 0;
            while (result == UInt32.MaxValue &&
                    nAttempts < 20)
            {
                result = Monitor.ReadKey();
                nAttempts++;
                Thread.Sleep(100);
            }

            Debug.Print("Monitor.ReadKey: 0x" + result.ToString("X8"));
            return result;
        }
        /// <summary>
        /// Uses the same polling pattern as DoReadKey, with a null or empty string meaning no
        /// answer; PCNViewModel receives it as a delegate.
        /// </summary>
        private string DoReadIMEI()
        {
            string result = string.Empty;
            int nAttempts = 0;
            while (string.IsNullOrEmpty(result) &&
                    nAttempts < 20)
            {
                result = Monitor.ReadIMEI();
                nAttempts++;
                Thread.Sleep(100);
            }
            return result;
        }
        /// <summary>
        /// The order is a contract: index 0 is the main image at MainBaseAddress and index 1 the
        /// additional image, which is how ProcessingLoadFromConfiguration and
        /// LoadFromKeysConfigurationDto index them.
        /// </summary>
        public override IEnumerable<IConfigurationDto> Configurations()
        {
            return new List<ConfigurationDto>
            {
                new ConfigurationDto(ConfigurationProxy.StructToByteArray(), Lun23Consts.MainBaseAddress,TypeConfigEnum.Configuration),
                new ConfigurationDto(ConfigurationAdditional.StructToByteArray(), Lun23Consts.AdditionalBaseAddress,TypeConfigEnum.Additional),
            };
        }

        /// <summary>
        /// Deserializes and normalizes, clones the proxy, then refreshes the current category so
        /// its view model rereads the new values.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            ProcessingLoadFromConfiguration(configurations);
            _confProxy.Clone();
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Throws ArgumentException when fewer than two DTOs are given, so exactly two are
        /// accepted.
        /// </summary>
        private void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
        {
            var configs = configurations.ToList();
            if (configs.Count() < 2)
                throw new ArgumentException("Length of configurations must be greater than 2");
            // ByteArrayToStruct takes the target by ref as object, so the structure is boxed,
            // filled and unboxed back into the proxy.
            object conf = _confProxy.Configuration;
            configs[0].Buffer.ByteArrayToStruct(ref conf);
            _confProxy.Configuration = (Lun23Configuration)conf;

            Lun23Configuration configsProxy = _confProxy.Configuration;
            // All-ones bytes are mapped to 0 in both fields.
            if (configsProxy.PCN_Type == 0xFF) configsProxy.PCN_Type = 0x00;
            if (configsProxy.WorkMode == 0xFF) configsProxy.WorkMode = 0x00;

            // A name whose first byte under Encoding.Default is 0xFF is cleared; null or empty
            // names are left as they are.
            for (int i = 0; i < configsProxy.zone_name.Length; i++)
            {
                string temp = configsProxy.zone_name[i].Text;
                if (!String.IsNullOrEmpty(temp))
                {
                    var byteName = System.Text.Encoding.Default.GetBytes(temp);
                    if (byteName[0] == 0xFF) temp = string.Empty;
                    configsProxy.zone_name[i].Text = temp;
                }
            }

            // Any value with the top bit set is reset: 0xFFFFFFFF becomes 0, while 0x7FFFFFFF is
            // kept.
            for (int i = 0; i < configsProxy.SmsConfig.FilterSet.Length; i++)
            {
                if (configsProxy.SmsConfig.FilterSet[i] > 0x7FFFFFFF)
                    configsProxy.SmsConfig.FilterSet[i] = 0;
            }

            // Applies the same first-byte 0xFF rule as zone names; a null number is written back
            // as null.
            for (int i = 0; i < configsProxy.SmsConfig.Phone_numbers.Length; i++)
            {
                string temp = configsProxy.SmsConfig.Phone_numbers[i].NumberForDial;
                if (!String.IsNullOrEmpty(temp))
                {
                    var byteStrTemp = System.Text.Encoding.Default.GetBytes(temp);
                    if (byteStrTemp[0] == 0xFF) temp = string.Empty;
                }
                configsProxy.SmsConfig.Phone_numbers[i].NumberForDial = temp;
            }

            for (int i = 0; i < configsProxy.SmsConfig.CheckBalansCmd.Length; i++)
            {
                string temp = configsProxy.SmsConfig.CheckBalansCmd[i].NumberForDial;
                if (!String.IsNullOrEmpty(temp))
                {
                    var byteStrTemp = System.Text.Encoding.Default.GetBytes(temp);
                    if (byteStrTemp[0] == 0xFF) temp = string.Empty;
                }
                configsProxy.SmsConfig.CheckBalansCmd[i].NumberForDial = temp;
            }

            if (configsProxy.SmsConfig.PhoneEnableBits == 0xFF) configsProxy.SmsConfig.PhoneEnableBits = 0;
            // Clamped rather than reset, so 90000 becomes 86340 while 86340 itself is kept.
            if (configsProxy.SmsConfig.SmsTestTout > 86340) configsProxy.SmsConfig.SmsTestTout = 86340;
            if (configsProxy.SmsConfig.lowerLimitBalance > 0x7FFFffff) configsProxy.SmsConfig.lowerLimitBalance = 0;
            if (configsProxy.SmsConfig.CallToOwnerBits == 0xFF) configsProxy.SmsConfig.CallToOwnerBits = 0;
            if (configsProxy.SmsConfig.CallOnlyOnAlarmBits == 0xFF) configsProxy.SmsConfig.CallOnlyOnAlarmBits = 0;

            // If any of the first three priorities exceeds 2, all three are reset to 0, 2, 2; for
            // example [1,5,0] becomes [0,2,2], while [0,1,2] stays. This needs at least three
            // entries.
            if (configsProxy.ChannelPrior[0] > 2)
            {
                configsProxy.ChannelPrior[0] = 0;
                configsProxy.ChannelPrior[1] = 2;
                configsProxy.ChannelPrior[2] = 2;
            }
            else if (configsProxy.ChannelPrior[1] > 2)
            {
                configsProxy.ChannelPrior[0] = 0;
                configsProxy.ChannelPrior[1] = 2;
                configsProxy.ChannelPrior[2] = 2;
            }
            else if (configsProxy.ChannelPrior[2] > 2)
            {
                configsProxy.ChannelPrior[0] = 0;
                configsProxy.ChannelPrior[1] = 2;
                configsProxy.ChannelPrior[2] = 2;
            }

            // Reads the raw main buffer, not the structure: only when all three fixed offsets hold
            // 0xFF are both domain-name IPs of every socket set to null.
            var bytePcn = configurations.ToList()[0].Buffer;
            if (bytePcn[0x5c2] == 0xff && bytePcn[0x5e2] == 0xff && bytePcn[0x602] == 0xff)
            {
                for (int i = 0; i < configsProxy.GsmSockets.Length; i++)
                {
                    configsProxy.GsmSockets[i].PCNDomainName[0].IP = null;
                    configsProxy.GsmSockets[i].PCNDomainName[1].IP = null;
                }
            }
            if (configsProxy.TanDevice[0] == 0xFF)
                configsProxy.TanDevice[0] = 0;
            if (configsProxy.TanDevice[1] == 0xFF)
                configsProxy.TanDevice[1] = 0;
            if (configsProxy.TroublesSoundLind9MEnabled == 0xff)
                configsProxy.TroublesSoundLind9MEnabled = 0;
            // Unlike the neighbouring fields, an all-ones value here becomes 1, not 0.
            if (configsProxy.DisableSurGardTime == 0xFF)
                configsProxy.DisableSurGardTime = 0x1;

            // When the first character equals the given code, the whole server name is
            // zero-filled, keeping its length.
            if (configsProxy.SntpServer[0] == 0x44F)
                configsProxy.SntpServer = Enumerable.Repeat('\0', configsProxy.SntpServer.Length).ToArray();
            // An all-ones port becomes 123, the standard NTP port.
            if (configsProxy.SntpPort == 0xffff)
                configsProxy.SntpPort = 123;

            if (configsProxy.Res00 != 0xff)
                configsProxy.Res00 = 0xff;
            if (configsProxy.Res01 != 0xff)
                configsProxy.Res01 = 0xff;
            
            // The second DTO fills the additional structure, using the same boxing round trip as
            // the main one.
            object configAdditional = _confProxy.AdditionalConfiguration;
            configurations.ToList()[1].Buffer.ByteArrayToStruct(ref configAdditional);
            _confProxy.AdditionalConfiguration = (AdditionalLun23Configuration)configAdditional;
            _varG.update = 1;
        }

        /// <summary>
        /// For LocalOperation.Keys the full load is skipped, so only Clone, processing and the
        /// refresh run. For any other operation the full load runs first, and then clone and
        /// processing run a second time.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations, LocalOperation operation)
        {
            if (operation != LocalOperation.Keys)
                LoadFromConfigurationDto(configurations);
            _confProxy.Clone();
            ProcessingLoadFromConfiguration(configurations);
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Only the second DTO is read, into the group passwords; the main structure is untouched.
        /// Fewer than two entries makes the indexer throw.
        /// </summary>
        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            var configs = configurations.ToList();
            object groupPasswords = _confProxy.Lun23GroupPasswords;
            configs[1].Buffer.ByteArrayToStruct(ref groupPasswords);
            _confProxy.Lun23GroupPasswords = (AdditionalLun23Configuration)groupPasswords;

            UpdateCategory(_currentCategory);
        }

        #region IDeviceViewModel
        #region Categories
        /// <summary>
        /// Built lazily on first access: creating the tree, subscribing to every node's Updated
        /// event and selecting the first top-level node as current.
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
        /// Recurses into ChildCategories; a null child list ends that branch.
        /// </summary>
        private void SubscribeToUpdate(IEnumerable<HierarchicalCommandViewModel> categories)
        {
            if (categories == null) return;
            foreach (var category in categories)
            {
                category.Updated += CategoryUpdated;
                SubscribeToUpdate(category.ChildCategories);
            }
        }

        /// <summary>
        /// Any node's Updated event refreshes the whole tree, not just the sender.
        /// </summary>
        private void CategoryUpdated(object sender, EventArgs e)
        {
            UpdateHierarchicalCategories(_categories);
        }

        /// <summary>
        /// Builds eight top-level nodes sharing _confProxy. The CCP node holds two SIM nodes with
        /// index 0 and 1, each with GPRS and voice children using the same index, plus an SMS node.
        /// The first node is marked selected.
        /// </summary>
        protected virtual List<HierarchicalCommandViewModel> CreateCategories()
        {
            var result = new List<HierarchicalCommandViewModel>
            {
                new HierarchicalCommandViewModel(Language.Groups, new GroupsViewModel(_varG,_confProxy,DoReadKey)),
                new HierarchicalCommandViewModel(Language.Zones, new ZonesViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.BusTAN, new LindsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.CCP, new PCNViewModel(_confProxy,DoReadIMEI), new List<HierarchicalCommandViewModel>
                    {
                        new HierarchicalCommandViewModel(Language.SIMCard1, new SimViewModel(_confProxy, 0),
                         new List<HierarchicalCommandViewModel>
                        {
                            new HierarchicalCommandViewModel(Language.GPRSChannel, new GprsViewModel(_confProxy,0, Operators)),
                            new HierarchicalCommandViewModel(Language.VoiceChannel, new VoiceViewModel(_confProxy,0, Operators))
                        }, true),
                        new HierarchicalCommandViewModel(Language.SIMCard2, new SimViewModel(_confProxy, 1),
                         new List<HierarchicalCommandViewModel>
                        {
                            new HierarchicalCommandViewModel(Language.GPRSChannel, new GprsViewModel(_confProxy,1, Operators)),
                            new HierarchicalCommandViewModel(Language.VoiceChannel, new VoiceViewModel(_confProxy,1, Operators))
                        }, true),
                        new HierarchicalCommandViewModel("SMS", new SmssViewModel(_confProxy)),
                    }, true),
                new HierarchicalCommandViewModel(Language.FireSubsistem, new FireViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.Outputs, new OutsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.RemoteUpdate,  new FtpSettingsViewModel(_confProxy)),
                new HierarchicalCommandViewModel(Language.Additionally, new AdditionalViewModel(_confProxy)),
            };
            result[0].IsSelected = true;
            return result;
        }

        #region UpdateCategories
        public ICommand CategoryChangeCommand { get; set; }

        /// <summary>
        /// Only the chosen category's view model is updated, and only if it is a
        /// DecoratorViewModelBase; afterwards every node is refreshed. Reading Categories here
        /// builds the tree if it does not exist yet.
        /// </summary>
        public override void UpdateCategory(object param)
        {
            var category = param as HierarchicalCommandViewModel;
            if (category == null) return;
            _currentCategory = category;
            var categoryViewModel = category.CategoryViewModel as DecoratorViewModelBase;
            if (categoryViewModel != null)
                categoryViewModel.Update();
            UpdateHierarchicalCategories(Categories);
        }

        /// <summary>
        /// Null entries are skipped, and each node is updated before its children.
        /// </summary>
        private void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
        {
            if (list == null) return;
            foreach (var category in list.Where(model => model != null))
            {
                category.Update();
                UpdateHierarchicalCategories(category.ChildCategories);
            }
        }

        #endregion

        private ReadOnlyCollection<HierarchicalCommandViewModel> _categories;

        #endregion

        #endregion

        /// <summary>
        /// Always returns the same literal.
        /// </summary>
        public string Text { get { return "text"; } }
    }
}
