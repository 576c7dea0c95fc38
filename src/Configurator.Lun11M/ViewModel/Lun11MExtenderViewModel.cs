/*
 * Presents one numbered expansion unit of a Lun11M configuration: its on/off bit, its 2-bit type
 * code, its battery-control bit and the ten zones it carries. Number is 1-based and selects bits
 * in shared configuration masks, so each setter rewrites only this unit's bits and leaves the
 * others alone. Turning the unit on rebuilds its zone list. Turning it off clears its bits from
 * group masks, siren masks and outputs. Either way the EnableMON word is rebuilt from several
 * enable fields. Values read from the original proxy back the IsChanged properties that mark
 * edits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Languages;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;
using NorbeRex.Lun11M.Model.Enums;
using NorbeRex.SharedResources;

using NorbeRex.Lun11.Model;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MExtenderViewModel : DecoratorViewModelBase
    {
        #region Fields

        /// <summary>
        /// Maps each ExtenderType code to the display label shown in Types; codes outside this map
        /// are shown as the H label.
        /// </summary>
        public static Dictionary<ExtenderType, string> ExtenderTypes = new Dictionary<ExtenderType, string>
        {
            {
                ExtenderType.H_Extender,Language.ExtenderType_Lun11H
            },
            {
                ExtenderType.E_Extender,Language.ExtenderType_Lun11E
            },
        };
        private string _description;

        #endregion Fields
        #region Properties

        private Lun11ConfigurationProxy lun11ConfigurationProxy
        {
            get { return _model as Lun11ConfigurationProxy; }
        }

        public List<string> Types { get; set; }

        public int Number { get; set; }

        #endregion Properties

        #region Constructors

        static Lun11MExtenderViewModel()
        {
        }

        public event EventHandler<GenericEventArgs<int>> OnExtenderEnabledChanged;
        private readonly ObservableCollection<Lun11MZoneViewModel> _zones = new ObservableCollection<Lun11MZoneViewModel>();
        /// <summary>
        /// Number decides every bit position used below, so it is set before any property is
        /// touched.
        /// </summary>
        public Lun11MExtenderViewModel(BaseLun11ConfigurationProxy model,int number) : base(model)
        {
            Number = number;
            Types = new List<string>(ExtenderTypes.Values);
            // These self-assignments run the setters. They rewrite this unit's type field from its
            // label, then recompute zones and EnableMON and raise OnExtenderEnabledChanged, all
            // during construction.
            Type = Type;
            Enabled = Enabled;
            // For units 1 to 10 the description lists the address-sensor shifts mapped to this
            // unit, e.g. shifts {1,2} give the description text followed by "1,2".
            if (Number <= 10)
            {
                int[] sensorShifts;
                ExtendersVsAdresSensorMapping.TryGetValue(Number, out sensorShifts);
                var sensorStringArray = string.Join(",", sensorShifts);
                Description = Language.ExtenderDescription + " " + sensorStringArray + " ";
            }
            else
                Description = string.Empty;
            // Update repeats the zone calculation and then refreshes bindings.
            Update();
        }

        public override void Update()
        {
            CalculateZonesCount();
            UpdateBinding(this);
        }


        #endregion Constructors

        #region Properties

        public ObservableCollection<Lun11MZoneViewModel> Zones
        {
            get { return _zones; }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
            }
        }

        public string OriginalType
        {
            get
            {
                var originalConfigurationProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                uint result = ((Lun11MConfiguration) originalConfigurationProxy.Configuration).ExtendersType >> ((Number - 1) * 2);
                result &= 3;
                string type;  if (!ExtenderTypes.TryGetValue((ExtenderType)result, out type)) {
                    type = Language.ExtenderType_Lun11H;
                } return type;
            }
        }

        public string ExtederType { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// _zones is emptied first, so a disabled unit always shows no zones.
        /// </summary>
        private void CalculateZonesCount()
        {
            _zones.Clear();

            // Each unit owns ten consecutive zone numbers starting at Number*10-1: unit 1 covers 9
            // to 18, unit 2 covers 19 to 28.
            var zone = Number*10 - 1;

            if (!Enabled)
            {
                for (var i = 0; i < 16; i++)
                {
                    // Removes this unit's bit (Number-1) from the extender mask of all 16 groups.
                    lun11ConfigurationProxy.Configuration.Groups[i].ExtendersMask &=
                        (ushort) ~(1 << (Number - 1));
                }
                for (int i = zone; i < zone + 10; i++)
                {
                    // Zone numbers map to sensor indexes in steps of three, e.g. zone 9 gives
                    // (9-6)/3 = 1.
                    var sensorNumber = (i - 6)/3;
                    if ((lun11ConfigurationProxy.Configuration.EnableTAN & (1 << sensorNumber)) > 0 &&
                        (((Lun11MConfiguration) lun11ConfigurationProxy.Configuration).EnableAddressSensors &
                         (1 << (sensorNumber - 1))) > 0)
                    {
                        // When a zone's sensor has both its TAN bit and its address-sensor bit
                        // (sensor-1) set, the loop stops and later zones keep their group bits.
                        return;
                    }
                    for (var j = 0; j < 16; j++)
                    {
                        // Clears zone i-1 from every group, using the word and bit that
                        // zoneOffset32 and zoneIndex32 give for that zone.
                        lun11ConfigurationProxy.Configuration.Groups[j].
                            ZonesMask[NorbeRex.Lun11.Extensions.Lun11Extensions.zoneOffset32(i - 1)] &=
                            (uint) ~(1 << (int) NorbeRex.Lun11.Extensions.Lun11Extensions.zoneIndex32(i - 1));
                    }
                }
            }
            else
            {
                for (int i = zone; i < zone + 10; i++)
                {
                    _zones.Add(CreateZone(i));
                }
            }
        }

        /// <summary>
        /// Each created zone raises Refreshed, so enabling a unit raises it ten times.
        /// </summary>
        private Lun11MZoneViewModel CreateZone(int zoneNumber)
        {
            var zone = new Lun11MZoneViewModel(lun11ConfigurationProxy, zoneNumber, true);
            RaiseRefreshed();
            return zone;
        }   

        public bool Enabled
        {
            get
            {
                // The enable flag is bit Number-1 of EnableExtender, e.g. unit 3 uses bit 2 (value
                // 4).
                return (lun11ConfigurationProxy.Configuration.EnableExtender & (1 << (Number-1))) > 0;
            }
            set
            {
                if (value)
                {
                    lun11ConfigurationProxy.Configuration.EnableExtender |= (ushort)(1 << (Number - 1));
                }
                else
                {
                    lun11ConfigurationProxy.Configuration.EnableExtender &= (ushort) ~(1 << (Number - 1));

                    for (var i = 0; i < 16; i++)
                    {
                        // The siren mask uses bit Number, not Number-1, so unit 1 clears bit 1 in
                        // each of the 16 groups.
                        lun11ConfigurationProxy.Configuration.Groups[i].SirenMask &= (ushort)~(1 << Number);
                    }

                    ResetExtendersOuts();
                }
                CalculateZonesCount();

                // Bit 14 of EnableMON is saved here, because the rebuild below does not derive it
                // from any other field.
                var isPsEnable = (lun11ConfigurationProxy.Configuration.EnableMON & (uint)(1 << 14)) != 0;
                // Extender bits move up by one and are masked to bits 1 to 12 (8190). The keyboard
                // field goes in from bit 16, Lancom at bit 15 and the Tk17 flag at bit 13. For
                // example EnableExtender 0b101 gives bits 1 and 3 (0xA).
                lun11ConfigurationProxy.Configuration.EnableMON = 
                    (((uint)lun11ConfigurationProxy.Configuration.EnableExtender << 1) & 8190u) |  
                    (((uint)lun11ConfigurationProxy.Configuration.EnableKeyboard) << 16) | 
                    (((uint)lun11ConfigurationProxy.Configuration.Lancom.Enable) << 15)|
                    (((uint)((Lun11MConfiguration)lun11ConfigurationProxy.Configuration).Tk17Configuration.enabled) << 13);
                    if (isPsEnable)
                        lun11ConfigurationProxy.Configuration.EnableMON |= (1 << 14);
                
                OnPropertyChanged("IsChangedEnabled");

                // Listeners receive the zero-based unit index, e.g. 0 for unit 1.
                if (OnExtenderEnabledChanged != null)
                    OnExtenderEnabledChanged(this, new GenericEventArgs<int>(Number - 1));
                
            }
        }

        private void ResetExtendersOuts()
        {
            // Each unit owns two outputs starting at Number*2+2; unit 1 resets the types of
            // Outs[4] and Outs[5].
            var offset = (Number) *2 + 2;
            lun11ConfigurationProxy.Configuration.Outs[offset].Type = 0;
            lun11ConfigurationProxy.Configuration.Outs[offset+1].Type = 0;
        }

        /// <summary>
        /// False when any address sensor mapped to this unit has both its TAN bit (shift) and its
        /// address-sensor bit (shift-1) set. Otherwise true, including for units above 10. The
        /// setter ignores its value.
        /// </summary>
        public bool IsEnabled
        {
            get {
                int[] sensorShifts;
                bool res = true;
                if (Number <= 10)
                {
                    ExtendersVsAdresSensorMapping.TryGetValue(Number, out sensorShifts);
                    for (var i = 0; i < sensorShifts.Count(); i++)
                    {
                        if ((sensorShifts != null) &&
                            ((lun11ConfigurationProxy.Configuration.EnableTAN & (1 << (sensorShifts[i]))) > 0))
                        {
                            if ((((Lun11MConfiguration)lun11ConfigurationProxy.Configuration).EnableAddressSensors &
                         (1 << (sensorShifts[i] - 1))) > 0)
                                return false;
                           
                            res = true;
                        }
                    }
                }
                return res;
            }
            set { }
        }

        
        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        /// <summary>
        /// False when no original proxy is available.
        /// </summary>
        public bool OriginalEnabled
        {
            get
            {
                var originalConfigurationProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originalConfigurationProxy != null && (originalConfigurationProxy.Configuration.EnableExtender & (1 << (Number - 1))) > 0;
            }
        }


        public string Type
        {
            get
            {
                // Each unit has a 2-bit type field at (Number-1)*2, e.g. unit 3 reads bits 4 and 5
                // (mask 0x30).
                uint result = ((Lun11MConfiguration) lun11ConfigurationProxy.Configuration).ExtendersType >> ((Number - 1) * 2);
                result &= 3;
                string type;
                if (!ExtenderTypes.TryGetValue((ExtenderType) result, out type))
                {
                    type = Language.ExtenderType_Lun11H;
                }
                return type;
            }
            set
            {
                // The label is mapped back to its ExtenderType code. The old 2 bits are cleared
                // before the new code is OR-ed in, so stale bits from the previous type cannot
                // remain.
                var type = ExtenderTypes.FindKeyByValue(value);
                var mask = (3 << ((Number - 1) * 2));
                ((Lun11MConfiguration) lun11ConfigurationProxy.Configuration).ExtendersType &= (uint) ~mask;
                ((Lun11MConfiguration) lun11ConfigurationProxy.Configuration).ExtendersType |= ((uint) type) << ((Number - 1) * 2);
        
                OnPropertyChanged("IsChangedType");
                // H_Extender is derived from Type, so it is notified here along with
                // IsChangedType.
                OnPropertyChanged("H_Extender");
                RaiseUpdated();
            }
        }

        public bool IsChangedType
        {
            get { return !Type.Equals(OriginalType); }
        }

        public bool ExtenderAKBControlEnable
        {
            // Battery control uses bit Number, so unit 1 uses bit 1 (value 2), one above its
            // EnableExtender bit.
            get { return (((Lun11MConfigurationProxy) _model).Configuration.ExtenderAKBControlEnable &
                          (1 << Number)) > 0; }
            set
            {
                if (value)
                    ((Lun11MConfigurationProxy) _model).Configuration.ExtenderAKBControlEnable |=
                        (ushort) (1 << (Number));
                else
                {
                    ((Lun11MConfigurationProxy) _model).Configuration.ExtenderAKBControlEnable &=
                        (ushort) ~(1 << Number);

                }
                OnPropertyChanged("IsChangedAKBControlEnable");
            }
        }

        public bool IsChangedAKBControlEnable
        {
            get { return !ExtenderAKBControlEnable.Equals(OriginalAKBControlEnable); }
        }

        public bool H_Extender
        {
            get { return Type == Language.ExtenderType_Lun11H; }
        }

        public bool OriginalAKBControlEnable
        {
            get
            {
                
                // Casts the original proxy directly to Lun11MConfigurationProxy and reads the same
                // bit Number as ExtenderAKBControlEnable.
                return (((Lun11MConfigurationProxy) (_model.GetOriginalLunConfigurationProxy())).Configuration.ExtenderAKBControlEnable &
                          (1 << Number)) > 0;
            }
        }

        #endregion Methods
    }
}
