/*
 * Provides the GT-Link device page for the configurator. It holds one configuration proxy, hands
 * its struct to the host's properties, and on Windows builds the data template that maps this view
 * model to GtLinkMainView. Loading a DTO unpacks its first buffer into the configuration struct.
 * Configurations() packs that struct back into a single base DTO. The radio devices, outputs and
 * additional pages are created lazily. All three share the proxy, and the radio devices page also
 * shares a VariablesGglobal object. Any category update refreshes the whole category tree
 * depth-first.
 */
using NorbeRex.CommonLib;
using System;
using NorbeRex.GtLink.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Extensions;
using NorbeRex.SharedResources.Interfaces;
using System.Reflection;
using System.Collections.Generic;
using Configurator.CommonViewModel;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.IO;
using Languages;
using NorbeRex.CommonLib.Services;


namespace NorbeRex.GtLink.ViewModel
{
    /// <summary>
    /// ViewModel для управления устройством GTLink.
    /// Предоставляет функциональность для работы с конфигурацией, 
    /// выбора категорий и обновления данных.
    /// </summary>
    public class GtLinkDeviceViewModel : ConfigurationViewModel
    {
        #region Fields

        /// <summary>
        /// Template object and its key, returned to the host through Template and DataTemplateKey;
        /// both stay null when the process is not running on a Windows platform.
        /// </summary>
        private object m_template = null;
        private object m_dtk = null;
        private const string _defFileName = @"GTLinkDefault.xlf";
        /// <summary>
        /// Replaced by the passed proxy in the two-argument constructor; the category pages capture
        /// whichever instance is current when Categories is first read.
        /// </summary>
        private readonly GtLinkConfigurationProxy _confProxy;
        /// <summary>
        /// Shared with the radio devices page; UpdateHierarchicalCategories writes FromWhomUpdate
        /// on it before every category refresh.
        /// </summary>
        private VariablesGglobal _varG;
        /// <summary>
        /// True only for the Win32NT, Win32S, Win32Windows and WinCE platforms, and it gates all
        /// WPF template creation.
        /// </summary>
        private bool pltId;
        readonly IConnectedDevice _cnctDevice;
        /// <summary>
        /// Built on the first read of Categories and never rebuilt afterwards.
        /// </summary>
        private ReadOnlyCollection<HierarchicalCommandViewModel> _categories;
        private EquipmentsViewModel equipmentsVM;


        #endregion

        #region Init

        public override string DefaultFileName
        {
            get { return _defFileName; }
        }

        /// <summary>
        /// Version and BootVersion live on the proxy, so a proxy swap in the constructor also swaps
        /// these values.
        /// </summary>
        public override string Version
        {
            get { return _confProxy.Version; }
            set { _confProxy.Version = value; }
        }

        public override Int32 BootVersion
        {
            get { return _confProxy.BootVersion; }
            set { _confProxy.BootVersion = value; }
        }

        /// <summary>
        /// The getter always reports GTLink, whatever value was passed to the setter.
        /// </summary>
        public override DeviceType Id
        {
            get { return DeviceType.GTLink; }
            protected set
            {
                base.Id = value;
            }
        }

        /// <summary>
        /// Returns the proxy wrapper itself, while the three properties below return the inner
        /// configuration struct; their setters are empty, so assignments from the host are ignored.
        /// </summary>
        public override Object Configuration
        {
            get { return _confProxy; }
            protected set { }
        }

        public override Object ConfigurationProxy
        {
            get { return _confProxy.Configuration; }
            protected set { }
        }

        public override Object ConfigurationAdditional
        {
            get { return _confProxy.Configuration; }
            protected set { }
        }

        public override Object ConfigurationGroupPasswords
        {
            get { return _confProxy.Configuration; }
            protected set { }
        }

        public override Object Template
        {
            get
            {
                return m_template;
            }
            protected set { }
        }

        public override Object DataTemplateKey
        {
            get
            {
                return m_dtk;
            }
            protected set { }
        }

        /// <summary>
        /// Builds a default proxy and global variables, then on Windows creates the view template
        /// before wiring the category change command.
        /// </summary>
        public GtLinkDeviceViewModel() : base("GT Link")
        {
            _confProxy = new GtLinkConfigurationProxy();
            _varG = new VariablesGglobal();
            DefaultFileName = _defFileName;
            // Example: on Unix the default branch leaves pltId false, so Template and
            // DataTemplateKey remain null.
            PlatformID PltId = Environment.OSVersion.Platform;
            switch (PltId)
            {
                case PlatformID.Win32NT:
                case PlatformID.Win32S:
                case PlatformID.Win32Windows:
                case PlatformID.WinCE:
                    pltId = true;
                    break;
                default:
                    pltId = false;
                    break;
            }
            if (pltId == true)
            {
                try
                {
                    // Loads PresentationFramework.dll from the executing assembly's folder and
                    // scans its exported classes until both DataTemplate and DataTemplateKey have
                    // been instantiated; any failure is only printed to the debug output.
                    String path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\PresentationFramework.dll";
                    var assembly = System.Reflection.Assembly.LoadFrom(path);
                    Type[] types = assembly.GetExportedTypes();
                    foreach (var t in types)
                    {
                        if (t.IsClass)
                        {
                            if (t.FullName == @"System.Windows.DataTemplate")
                                m_template = Activator.CreateInstance(t);
                            if (t.FullName == @"System.Windows.DataTemplateKey")
                                m_dtk = Activator.CreateInstance(t, typeof(GtLinkDeviceViewModel));
                            if (m_template != null && m_dtk != null)
                                break;
                        }
                    }
                }
                catch (Exception e0)
                {
                    System.Diagnostics.Debug.Print(e0.Message);
                }
                // Runs after the reflection scan and assigns both fields again with directly
                // constructed WPF objects.
                CreateTemplate();
            }
            CategoryChangeCommand = new RelayCommand(UpdateCategory);
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the template and command already exist
        /// before the passed proxy replaces the default one.
        /// </summary>
        public GtLinkDeviceViewModel(GtLinkConfigurationProxy configuration, IConnectedDevice connectedDevice)
            : this()
        {
            _cnctDevice = connectedDevice;
            // With a null configuration the default proxy is kept, but the connected device is
            // still stored for later loads.
            if (configuration == null)
                return;
            _confProxy = configuration;
            // Null arrays are given 11 and 8 bytes so that the struct serialization later in this
            // constructor and in Configurations() has arrays to read.
            if (_confProxy.Configuration.out_type == null)
                _confProxy.Configuration.out_type = new byte[11];
            if (_confProxy.Configuration.out_arm_type == null)
                _confProxy.Configuration.out_arm_type = new byte[8];
            // The device ID, version and boot version are copied into the proxy only when the
            // device reports a status of true.
            if (connectedDevice.Status.HasValue && connectedDevice.Status.Value)
            {
                _confProxy.DeviceId = (int)connectedDevice.ID;
                _confProxy.Version = connectedDevice.Version;
                _confProxy.BootVersion = connectedDevice.BootVersion;
            }

            // The equipment table is taken as 32 slots, and each slot's reserv array is ensured to
            // hold 16 bytes.
            if (_confProxy.Configuration.Equipment == null)
            {
                _confProxy.Configuration.Equipment = new GtLink.Model.EquipmentConfig[32];

            }
            for (int i = 0; i < 32; i++)
            {
                if (_confProxy.Configuration.Equipment[i].reserv == null)
                    _confProxy.Configuration.Equipment[i].reserv = new byte[16];
            }
            // Обеспечиваем отсутствие контрольной суммы
            var tmpBytes = _confProxy.Configuration.StructToByteArray();
            // The reserve bytes Res00 to Res06 are all set to 0xFF.
            _confProxy.Configuration.Res00 = 0xFF;
            _confProxy.Configuration.Res01 = 0xFF;
            _confProxy.Configuration.Res02 = 0xFF;
            _confProxy.Configuration.Res03 = 0xFF;
            _confProxy.Configuration.Res04 = 0xFF;
            _confProxy.Configuration.Res05 = 0xFF;
            _confProxy.Configuration.Res06 = 0xFF;
        }

        /// <summary>
        /// Шаблон данных устройства: главное представление GT-Link (дерево категорий и страница)
        /// </summary>
        private void CreateTemplate()
        {
            // The visual tree is the GT-Link main view, and the key ties that template to this
            // view model type.
            m_template = new DataTemplate { VisualTree = new FrameworkElementFactory(typeof(View.GtLinkMainView)) };
            m_dtk = new DataTemplateKey(typeof(GtLinkDeviceViewModel));
        }

        /// <summary>
        /// Static and shared by all instances; the radio devices page reads it when the categories
        /// are built, so InitializeBridge has to run before the first read of Categories.
        /// </summary>
        public static AppEventBridge EventBridge { get; set; }
        public void InitializeBridge(AppEventBridge bridge)
        {
            EventBridge = bridge;
        }

        /// <summary>
        /// UInt32.MaxValue means no key was read. The loop tries up to 20 times, sleeping 100 ms
        /// after each try, including a successful one, so it waits about 2 seconds at most. It
        /// returns MaxValue if every try fails.
        /// </summary>
        protected UInt32 DoReadKey()
        {
            // считываем ключ
            UInt32 uiKey = UInt32.MaxValue;
            int errorCount = 0;
            while ((uiKey == UInt32.MaxValue) && (errorCount < 20))
            {
                uiKey = Monitor.ReadKey();
                errorCount++;
                Thread.Sleep(100);
            }
            return uiKey;
        }
        /// <summary>
        /// Polls Monitor.ReadIMEI in the same way as DoReadKey, up to 20 tries 100 ms apart. It
        /// stops at the first non-empty string and otherwise returns the last empty or null result.
        /// </summary>
        private String DoDataRead()
        {
            // считываем даты
            String data = String.Empty;
            int errorCount = 0;
            while (String.IsNullOrEmpty(data) && (errorCount < 20))
            {
                data = Monitor.ReadIMEI();
                errorCount++;
                Thread.Sleep(100);
            }
            return data;
        }

        #endregion

        /// <summary>
        /// Serializes the whole configuration struct into one base DTO tagged with the address
        /// 0x08011000.
        /// </summary>
        public override IEnumerable<IConfigurationDto> Configurations()
        {
            var config = new List<ConfigurationDto>
                {
                    new ConfigurationDto(_confProxy.Configuration.StructToByteArray(), 0x08011000, TypeConfigEnum.Base)
                };
            return config;
        }

        /// <summary>
        /// The order is unpack, then clone the proxy, then refresh the current category. Before
        /// Categories is first read, _currentCategory is not a category, so the refresh does
        /// nothing.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            ProcessingLoadFromConfiguration(configurations);
            _confProxy.Clone();
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// Only the first DTO is used, so an empty sequence makes confList[0] throw.
        /// </summary>
        private void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
        {
            List<IConfigurationDto> confList = configurations.ToList();
            // For an online GT-Link device the version string must parse as an integer. Example:
            // "0" gives 0, which is less than 1, so the load is skipped; "3" lets it continue. A
            // non-numeric version makes Int32.Parse throw.
            if (_cnctDevice != null && _cnctDevice.ID == DeviceType.GTLink && _cnctDevice.Status.HasValue && _cnctDevice.Status.Value)
            {
                string verstr = _cnctDevice.Version;
                if (verstr != null)
                {
                    int conftype = Int32.Parse(verstr);
                    if (conftype < 1)
                        return;
                }
            }
            if (confList[0].Buffer == null)
                return;
            object tmpstruct = _confProxy.Configuration;
            // The struct is boxed so ByteArrayToStruct can fill it through a ref object, then it
            // is unboxed back into the proxy.
            confList[0].Buffer.ByteArrayToStruct(ref tmpstruct);
            _confProxy.Configuration = (GtLinkConfiguration)tmpstruct;
            //Чтобы убрать КС в конфигурации
            GtLinkConfiguration tmpstruct1 = _confProxy.Configuration;
            if (tmpstruct1.Res00 != 0xFF) tmpstruct1.Res00 = 0xFF;
            if (tmpstruct1.Res01 != 0xFF) tmpstruct1.Res01 = 0xFF;
            if (tmpstruct1.Res02 != 0xFF) tmpstruct1.Res02 = 0xFF;
            if (tmpstruct1.Res03 != 0xFF) tmpstruct1.Res03 = 0xFF;
            if (tmpstruct1.Res04 != 0xFF) tmpstruct1.Res04 = 0xFF;
            if (tmpstruct1.Res05 != 0xFF) tmpstruct1.Res05 = 0xFF;
            if (tmpstruct1.Res06 != 0xFF) tmpstruct1.Res06 = 0xFF;
        }

        /// <summary>
        /// For any operation except LoadPasswords, the full load runs first, and the struct is then
        /// cloned, unpacked and refreshed a second time. LoadPasswords runs only the clone, unpack
        /// and refresh, with the clone before the unpack.
        /// </summary>
        public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations,
                                                      LocalOperation operation)
        {
            if (operation != LocalOperation.LoadPasswords)
                LoadFromConfigurationDto(configurations);
            _confProxy.Clone();
            ProcessingLoadFromConfiguration(configurations);
            UpdateCategory(_currentCategory);
        }

        /// <summary>
        /// The passed configurations are not read; only the current category is refreshed.
        /// </summary>
        public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
        {
            UpdateCategory(_currentCategory);
        }

        #region Categories

        /// <summary>
        /// The first read builds the pages, subscribes to every node's Updated event and makes the
        /// first page current. CreateCategories must therefore return at least one item, or the
        /// index 0 access throws.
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
        /// Walks the child categories recursively so that nested nodes also trigger a full tree
        /// refresh.
        /// </summary>
        private void SubscribeToUpdate(IEnumerable<HierarchicalCommandViewModel> categories)
        {
            if (categories == null)
                return;
            foreach (var c in categories)
            {
                c.Updated += CategoryUpdated;
                SubscribeToUpdate(c.ChildCategories);
            }
        }

        private void CategoryUpdated(object sender, EventArgs e) { UpdateHierarchicalCategories(_categories); }

        /// <summary>
        /// All pages share _confProxy, and the radio devices page is also given _varG and the
        /// static EventBridge. The first page starts selected to match the current category chosen
        /// in Categories.
        /// </summary>
        protected virtual List<HierarchicalCommandViewModel> CreateCategories()
        {
            var commands = new List<HierarchicalCommandViewModel>
				{
					new HierarchicalCommandViewModel(Language.RadioDevices, new EquipmentsViewModel(_varG, EventBridge, _confProxy)),
					new HierarchicalCommandViewModel(Language.Outputs, new OutsViewModel(_confProxy)),
					new HierarchicalCommandViewModel(Language.Additionally, new AdditionalViewModel(_confProxy)),
				};


            commands[0].IsSelected = true;
            return commands;
        }
        #endregion


        #region INotifyPropertyChanged
        public ICommand CategoryChangeCommand { get; set; }

        /// <summary>
        /// Any parameter that is not a HierarchicalCommandViewModel, null included, is ignored.
        /// Otherwise the category becomes current, its decorator view model is updated if it has
        /// one, and the whole tree is refreshed through Categories, which builds the tree if
        /// needed.
        /// </summary>
        public override void UpdateCategory(object param)
        {
            var cat = param as HierarchicalCommandViewModel;
            if (cat == null)
                return;
            _currentCategory = cat;
            var dvm = cat.CategoryViewModel as DecoratorViewModelBase;
            if (dvm != null)
                dvm.Update();
            UpdateHierarchicalCategories(Categories);
        }

        /// <summary>
        /// Refreshes depth-first and skips null entries; FromWhomUpdate is set to 333 on the shared
        /// globals before each node's Update.
        /// </summary>
        private void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
        {
            if (list == null)
                return;
            foreach (var cat in list.Where(model => null != model))
            {
                _varG.FromWhomUpdate = 333;
                cat.Update();
                UpdateHierarchicalCategories(cat.ChildCategories);
            }
        }
        /// <summary>
        /// Always returns the constant "text".
        /// </summary>
        public string Text { get { return "text"; } }
        #endregion
    }

}
