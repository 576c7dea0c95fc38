/*
 * Builds one ExtenderViewModel per extender number, from 1 up to Language.MaxExtenders, over a
 * shared configuration proxy, and keeps a list selection and a status image that is green when any
 * extender is enabled. Each extender reads and writes its own bits in packed configuration fields
 * (enable mask, two-bit type codes, AKB control mask), rebuilds its ten zones, and on an enable
 * change recomputes EnableMON and raises OnExtenderEnabledChanged with its zero-based index. The
 * list view model handles that event by selecting that extender and calling Update, which
 * recomputes the image before refreshing bindings. Comparisons against the original configuration
 * proxy drive the IsChanged properties.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using Languages;

namespace NorbeRex.Lun11Mod5.ViewModel
{
    public class ExtendersViewModel : SimBaseViewModel
    {
        private readonly ObservableCollection<ExtenderViewModel> _extenders = new ObservableCollection<ExtenderViewModel>();
        private int _ListSelectedIndex = 0;

        public static readonly Dictionary<ExtenderType, string> ExtenderTypes = new Dictionary<ExtenderType, string>()
        {
            {ExtenderType.N, Language.ExtenderType_Lun11H},
            {ExtenderType.E, Language.ExtenderType_Lun11E}
        };

        public static readonly Dictionary<PeripheralsType, string> TANDeviceTypes = new Dictionary<PeripheralsType, string>()
        {
            {PeripheralsType.LindTM, Language.LindTM},
            {PeripheralsType.AddressSensor, Language.AddressModule}
        };

        private ExtenderViewModel selectedItem;

        public ExtendersViewModel(BaseLun11m5ConfigurationProxy model)
            : base(model)
        {
            // The extenders are created, and their constructors already run the Type and Enabled
            // setters against the configuration, before CloneExtenders is called on the model.
            InitExtenders(model);

            _model.CloneExtenders();
            Update();
        }

        private void InitExtenders(BaseLun11m5ConfigurationProxy model)
        {
            _extenders.Clear();
            // Numbers are 1-based while the collection is 0-based, so extender n sits at index n -
            // 1, the value its event carries. At least one extender is required, since
            // _extenders[0] is read below.
            for (int i = 1; i <= Language.MaxExtenders; i++)
            {
                var extender = new ExtenderViewModel(model, i);
                // The handler is attached only after construction, so the event raised by the
                // constructor's Enabled = Enabled has no subscriber.
                extender.OnExtenderEnabledChanged += OnExtenderEnabledChangedEvent;
                _extenders.Add(extender);
            }

            _ListSelectedIndex = 0;
            selectedItem = _extenders[0];
            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("lstSelectedItem");
        }



        public int ListSelectedIndex

        {

            get
            {
                return _ListSelectedIndex;
            }
            set
            {
                _ListSelectedIndex = value;
            }
        }

        public ExtenderViewModel lstSelectedItem
        {

            get
            {
                return selectedItem;
            }
            set
            {
                selectedItem = value;
            }
        }

        public ObservableCollection<ExtenderViewModel> Extenders
        {
            get { return _extenders; }
        }

        private void OnExtenderEnabledChangedEvent(object sender, GenericEventArgs<int> e)
        {
            // The selection moves to index 0 and then to the target, so bindings are notified
            // twice, first with index 0 and then with the target, even when the target index is
            // unchanged.
            _ListSelectedIndex = 0;
            selectedItem = _extenders[0];
            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("lstSelectedItem");

            _ListSelectedIndex = e.Value;
            selectedItem = _extenders[e.Value];
            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("lstSelectedItem");

            Update();
        }

        bool _enable = false;
        
        protected override void ChangeImagePath()
        {
            ImagePath = _enable ? "ok-green.png" : "ko-red.png";
        }

        private void SetImage()
        {
            // _enable ends true as soon as one extender is enabled and false if none is; with an
            // empty collection it keeps its previous value.
            for (int i = 0; i < _extenders.Count; i++)
            {
                _enable = false;
                if (_extenders[i].Enabled)
                {
                    _enable = true;
                    return;
                }
                
            }
        }

        public override void Update()
        {
            // SetImage runs first so that _enable, which ChangeImagePath reads, reflects the
            // current extenders.
            SetImage();
            UpdateBinding(this);
            base.Update();
        }
    }

    /// <summary>
    /// Wraps one extender, identified by its 1-based Number, whose settings live as bit fields in
    /// the shared configuration.
    /// </summary>
    public class ExtenderViewModel : DecoratorViewModelBase
    {
        public static Dictionary<ExtenderType, string> ExtenderTypes = new Dictionary<ExtenderType, string>()
        {
            {ExtenderType.N, Language.ExtenderType_Lun11H},
            {ExtenderType.E, Language.ExtenderType_Lun11E}
        };

        

        public List<string> Types { get; set; }

        private Lun11m5ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11m5ConfigurationProxy; }
        }

        /// <summary>
        /// The original configuration used for change tracking; OriginalEnabled checks it for null,
        /// while the other Original properties read it directly.
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxyOrig
        {
            get { return (_model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy); }
        }

        private readonly ObservableCollection<ZoneViewModel> _zones = new ObservableCollection<ZoneViewModel>();

        public event System.EventHandler<GenericEventArgs<int>> OnExtenderEnabledChanged;

        public int Number { get; set; }
        private string _description;

        public ObservableCollection<ZoneViewModel> Zones
        {
            get { return _zones; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string ExtederType { get; set; }

        public ExtenderViewModel(BaseLun11m5ConfigurationProxy model, int number)
            : base(model)
        {
            Number = number;
            Types = new List<string>(ExtenderTypes.Values);
            // Reading Type and writing it back normalises the two-bit code: an unknown code reads
            // as the H label and is stored as that label's key.
            Type = Type;
            // The self-assignment runs the Enabled setter for its side effects: zone rebuild, mask
            // clearing when disabled, EnableMON recomputation and the change event.
            Enabled = Enabled;


            // For numbers 1 to 10 the description lists the mapped address-sensor numbers, e.g. a
            // mapping of {3, 4} gives the description text followed by " 3,4 ".
            if (Number <= 10)
            {
                int[] array;
                ExtendersVsAdresSensorMapping.TryGetValue(Number, out array);
                string extenderMapASNumbers = string.Join(",", array);
                Description = Language.ExtenderDescription + " " + extenderMapASNumbers + " ";
            }
            else
                Description = string.Empty;

            Update();
        }

        private void CalculateZonesCount()
        {
            _zones.Clear();

            // Extender n owns the ten zones starting at n*10-1, e.g. extender 1 owns zones 9 to 18
            // and extender 2 owns zones 19 to 28.
            int startZone = Number * 10 - 1;

            if (!Enabled)
            {
                for (int i = 0; i < 16; i++)
                {
                    // Removes this extender's bit (Number - 1) from the ExtendersMask of all 16
                    // groups.
                    ConfigProxy.Configuration.Groups[i].ExtendersMask &= (ushort)~(1 << (Number - 1));
                }

                for (int i = startZone; i < startZone + 10; i++)
                {

                    // Zone i is checked against TAN bit (i-6)/3 and the address-sensor bit one
                    // below it; zones with both bits set keep their group membership. Example:
                    // zone 9 gives index 1, testing TAN bit 1 and address-sensor bit 0.
                    int index = (i - 6) / 3;
                    if ((ConfigProxy.Configuration.EnableTAN & (1 << index)/*LUNTM*/) > 0 && (ConfigProxy.Configuration.EnableAddressSensors & (1 << (index - 1)))>0)
                    {
                        continue;
                    }

                    for (int j = 0; j < 16; j++)
                    {
                        // Clears the zero-based zone i-1 in every group, with zoneOffset32
                        // choosing the ZonesMask element and zoneIndex32 the bit within it.
                        ConfigProxy.Configuration.Groups[j].ZonesMask[(i - 1).zoneOffset32()] &= (uint)~(1 << ((i - 1).zoneIndex32()));
                    }                    
                }
            }
            else
            {
                // Zone view models are created only for an enabled extender; a disabled one leaves
                // Zones empty.
                for (int i = startZone; i < (startZone + 10); i++)
                {
                    _zones.Add(CreateZone(i));
                }
            }            
        }

        private ZoneViewModel CreateZone(int zoneNumber)
        {
            var z = new ZoneViewModel(ConfigProxy, zoneNumber, true);

            // RaiseRefreshed fires once per created zone, so ten times per rebuild.
            RaiseRefreshed();
            
            return z;
        }

        #region Properties

        /// <summary>
        /// Возвращает значение Enabled расширителя
        /// </summary>
        /// <para>(ConfigProxy.Configuration.EnableExtender &amp; 1 &lt;&lt; (Number - 1)) &gt; 0)</para>

        public bool Enabled
        {
            get
            {
                // In C# subtraction binds tighter than <<, so this tests bit Number - 1: extender
                // 1 is bit 0.
                return ((ConfigProxy.Configuration.EnableExtender & 1 << (Number - 1)) > 0);
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.EnableExtender |= (ushort)(1 << (Number - 1));
                else
                {
                    ConfigProxy.Configuration.EnableExtender &= (ushort)~(1 << Number - 1);
                    for (int j = 0; j < 16; j++)
                    {
                        // Siren masks use bit Number rather than Number - 1, so extender 1 clears
                        // SirenMask bit 1.
                        ConfigProxy.Configuration.Groups[j].SirenMask &= (ushort)~(1 << Number);
                    }
                    ResetExtendersOuts();
                }
                // Zones are rebuilt after the enable bit changes, since CalculateZonesCount reads
                // Enabled to choose between clearing masks and creating zones.
                CalculateZonesCount();


                // Bit 14 is the only EnableMON bit carried over from the old value; every other
                // bit is rebuilt below.
                bool lancomEnable = (ConfigProxy.Configuration.EnableMON & 0x4000) != 0;
                // EnableExtender shifted left by one and masked with 0x1FFE puts extenders 1 to 12
                // in bits 1 to 12, e.g. EnableExtender 0b101 sets bits 1 and 3; Tk17 enabled goes
                // to bit 13, Lancom.Enable to bit 15 and EnableKeyboard from bit 16 up.
                ConfigProxy.Configuration.EnableMON =
                    (uint)((((ConfigProxy.Configuration.EnableExtender << 1) & 0x1FFE) | 
                    (ConfigProxy.Configuration.EnableKeyboard << 16) | 
                    (ConfigProxy.Configuration.Lancom.Enable << 15) |
                    (ConfigProxy.Configuration.Tk17Config.enabled << 13)));
                if (lancomEnable) 
                    ConfigProxy.Configuration.EnableMON |= 1U << 14;


                OnPropertyChanged("IsChangedEnabled");

                // Number - 1 is this extender's index in the list view model's collection, which
                // the handler takes as the new selection.
                if (OnExtenderEnabledChanged != null)
                    OnExtenderEnabledChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }



        private void ResetExtendersOuts()
        {
            // Extender n resets outputs 2n+2 and 2n+3 by setting their Type to 0, e.g. extender 1
            // resets outputs 4 and 5.
            int i = Number * 2 + 2; //так было в проекте ПБЗ->Расширитель->События->Выход
            ConfigProxy.Configuration.Outs[i].Type = 0;
            ConfigProxy.Configuration.Outs[i+1].Type = 0;
        }

        public bool IsEnabled
        {
            get
            {
                // Returns false as soon as a mapped sensor number a has both TAN bit a and
                // address-sensor bit a-1 set; otherwise, and for numbers above 10, it returns
                // true.
                bool result = true;
                if (Number <= 10)
                {
                    int[] array;
                    ExtendersVsAdresSensorMapping.TryGetValue(Number, out array);
                    for (int i = 0; i < array.Count(); i++)
                    {
                        if (array != null && (ConfigProxy.Configuration.EnableTAN & 1 << array[i]) > 0)
                        {
                            if (((ConfigProxy.Configuration.EnableAddressSensors & 1 << array[i] - 1) > 0))
                                return false;
                            result = true;
                        }
                            
                    }
                    
                }

                return result;
            }
        }

        public bool IsChangedEnabled
        {
            get
            {
                return !(Enabled.Equals(OriginalEnabled));
            }
        }



        public bool OriginalEnabled
        {
            get { return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.EnableExtender & (1 << (Number - 1))) > 0; }
        }

        public string OriginalType
        {
            get
            {
                // Each extender has a two-bit type code at bit (Number - 1) * 2, e.g. extender 3
                // at bits 4 and 5; codes missing from ExtenderTypes fall back to the H label.
                uint type = ConfigProxyOrig.Configuration.ExtendersType >>
                          ((Number - 1) * 2);
                type &= 0x3;
                string result;
                if (!ExtenderTypes.TryGetValue((ExtenderType)((int)type), out result))
                    result = Language.ExtenderType_Lun11H;
                return result;
            }
        }

        public string Type
        {
            get
            {
                // The same decoding as OriginalType, applied to the current configuration.
                uint type = ConfigProxy.Configuration.ExtendersType >>
                          ((Number - 1) * 2);
                type &= 0x3;
                string result;
                if (!ExtenderTypes.TryGetValue((ExtenderType)((int)type), out result))
                    result = Language.ExtenderType_Lun11H;
                return result;
            }
            set
            {
                ExtenderType type = ExtenderTypes.KeyByValue(value);

                // The old two-bit field is cleared with the mask before the new code is ORed in,
                // so the other extenders' codes are kept.
                int mask = 0x3 << ((Number - 1) * 2);
                ConfigProxy.Configuration.ExtendersType &= (uint)~mask;
                ConfigProxy.Configuration.ExtendersType |= (uint)((int)type << ((Number - 1) * 2));

                OnPropertyChanged("IsChangedType");
                // H_Extender is derived from Type, so it is notified here too.
                OnPropertyChanged("H_Extender");
                RaiseUpdated();
            }
        }

        public bool IsChangedType
        {
            get
            {
                return !(Type.Equals(OriginalType));
            }
        }
   
        public bool ExtenderAKBControlEnable
        {
            get
            {
                // AKB control flags use bit Number, so extender 1 is bit 1, unlike EnableExtender.
                return (ConfigProxy.Configuration.ExtenderAKBControlEnable & (1 << Number)) > 0;
            }
            set
            {
                if (value)
                    ConfigProxy.Configuration.ExtenderAKBControlEnable |= (ushort)(1 << Number);
                else
                    ConfigProxy.Configuration.ExtenderAKBControlEnable &= (ushort)~(1 << Number);
                OnPropertyChanged("IsChangedAKBControlEnable");
            }
        }

        public bool H_Extender
        {
            get
            {
                // Compares the displayed label, so an unknown type code, which reads as the H
                // label, also counts as an H extender.
                return Type == Language.ExtenderType_Lun11H;
            }
        }
        #region Original
        public bool IsChangedAKBControlEnable
        {
            get
            {
                return !(ExtenderAKBControlEnable.Equals(OriginalAKBControlEnable));
            }
        }
        public bool OriginalAKBControlEnable
        {
            get
            {
                return (ConfigProxyOrig.Configuration.ExtenderAKBControlEnable & (1 << Number)) > 0; ;
            }
        }
        #endregion
        #endregion

        #region Methods

        public override void Update()
        {
            // Rebuilds the zone list from the current enable bit; for a disabled extender this
            // also clears its group and zone masks again.
            CalculateZonesCount();

            UpdateBinding(this);

            
        }

        #endregion
    }
}
