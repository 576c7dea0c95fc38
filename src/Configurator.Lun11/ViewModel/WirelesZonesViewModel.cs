/*
 * Manages the wireless side of the configuration: the receiver type, the connection test timeout,
 * the interference-code flag and how many wireless zones are enabled. It holds one
 * WirelesZoneGroupViewModel per enabled zone. The count is the number of consecutive set bits at
 * the start of EnableWirelesZones. Update recounts from the model, rewrites the enable bits,
 * rebuilds the zone list and resets disabled slots to defaults; setting WirelesZonesCount runs the
 * same rebuild with the new count. Original* members read the original proxy, and the IsChanged*
 * members compare against them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using Configurator.CommonViewModel;
using System.Windows;
using Languages;

namespace NorbeRex.Lun11.ViewModel
{
    public class WirelesZonesViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Number of enabled wireless zones; written by GetWirelessZoneCountFromModel and by the
        /// WirelesZonesCount setter.
        /// </summary>
        protected int _wirelessZonecount;
        /// <summary>
        /// Taken from the current count at construction and overwritten whenever
        /// OriginalWirelesZonesCount is read; IsChangedWirelesZonesCount compares against it.
        /// </summary>
        private int OriginalWirelessZoneCount;
       
        private bool _enable = false;
        private readonly ObservableCollection<WirelesZoneGroupViewModel> _wirelesZoneGroup = new ObservableCollection<WirelesZoneGroupViewModel>();

        /// <summary>
        /// InitializeWirelesRecieverType must run before its values are copied into the list.
        /// Update builds the zone list and the count before that count is saved as the original.
        /// </summary>
        public WirelesZonesViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            InitializeWirelesRecieverType();
            WirelesRecieverTypeList = new List<string>(m_WirelesRecieverType.Values);
            // Offers the choices "0" to "48", because Range(0, 49) yields 49 numbers.
            WirelesZonesNumbers = new List<string>(
                Enumerable.Range(0, 49).Select(
                    x => x.ToString()));
            Update();
            OriginalWirelessZoneCount = _wirelessZonecount;
            _model.CloneWireless();
        }

        private Lun11ConfigurationProxy ConfigProxy { get { return _model as Lun11ConfigurationProxy; } }

        protected override void ChangeImagePath()
        {
            ImagePath = _enable ? "ok-green.png" : "ko-red.png";
        }

        private Dictionary<byte, string> m_WirelesRecieverType;
        public Dictionary<byte, string> WirelesRecieverType
        {
            get
            {
                return m_WirelesRecieverType;
            }
            set
            {
                m_WirelesRecieverType = value;
            }
        }

        /// <summary>
        /// Stored in seconds, shown in whole minutes: 150 s reads as 2, and writing 2 stores 120.
        /// </summary>
        public virtual uint TestTimeoutWrlsConnect
        {
            get { return ConfigProxy != null ? FromSecondsToMinutes(ConfigProxy.Configuration.TestTimeoutWrlsConnect) : 0; }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.TestTimeoutWrlsConnect = FromMinutesToSeconds(value);

                OnPropertyChanged("IsChangedTestTimeoutWrlsConnect");
            }
        }

        public List<string> WirelesRecieverTypeList { get; set; }
        public List<string> WirelesZonesNumbers { get; set; }
        
        public uint OriginalTestTimeoutWrlsConnect
        {
            get
            {
                var originModel = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
            return originModel != null ? FromSecondsToMinutes(originModel.Configuration.TestTimeoutWrlsConnect) : 0; 
            }
        }
        
        public bool IsChangedTestTimeoutWrlsConnect
        {
            get
            {
                return !TestTimeoutWrlsConnect.Equals(OriginalTestTimeoutWrlsConnect);
            }
        }

        /// <summary>
        /// Recounts the leading enabled bits of the original configuration on every read and stops
        /// at the first clear bit. With bits 0, 1 and 2 set, bit 3 clear and bit 5 set, the count
        /// is 3. The result is also stored in OriginalWirelessZoneCount.
        /// </summary>
        public string OriginalWirelesZonesCount
        {
            get
            {
                OriginalWirelessZoneCount = 0;
                for (int i = 0; i < Configuration._maxNumberOfWirelessZones; i++)
                {
                    var originModel = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                    if (originModel != null && originModel.Configuration.EnableWirelesZones != null && originModel.Configuration.EnableWirelesZones.Count() != 0 &&
                        (originModel.Configuration.EnableWirelesZones[i.zoneOffset16()] & (1 << i.zoneIndex16())) > 0)
                       OriginalWirelessZoneCount++;
                    else break;
                }
                return OriginalWirelessZoneCount.ToString();
            }
        }

        public bool IsChangedWirelesZonesCount
        {
            get
            {
                return !_wirelessZonecount.Equals(OriginalWirelessZoneCount);
            }
        }

        /// <summary>
        /// A byte with no entry in the map makes TryGetValue return null, which then falls back to
        /// the unused label.
        /// </summary>
        public string OriginalReciverType
        {
            get
            {
                string wirelesRecieverType = string.Empty;
                var originModel = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;

                if (originModel != null)
                    m_WirelesRecieverType.TryGetValue(originModel.Configuration.WirelessZonesRecieverType, out wirelesRecieverType);

                if (string.IsNullOrEmpty(wirelesRecieverType))
                    wirelesRecieverType = Languages.Language.WirelesZones_Unused;

                return wirelesRecieverType;
            }
        }

        public bool IsChangedReciverType
        {
            get
            {
                return !ReciverType.Equals(OriginalReciverType);
            }
        }

        public bool IsChangedsendInterferenceCode
        {
                   get{
                       return ConfigProxy != null && !ConfigProxy.Configuration.SendInterferenceCode.Equals(((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.SendInterferenceCode);
                     }
        }

        /// <summary>
        /// Base map from receiver codes to labels. Overriding classes can supply other entries, and
        /// the constructor copies the values into WirelesRecieverTypeList.
        /// </summary>
        protected virtual void InitializeWirelesRecieverType()
        {
            m_WirelesRecieverType = new Dictionary<byte, string>()
                                      {
                                          {0, Language.WirelesZones_Unused},
                                          {1, Language.WirelesReciver_ViSonic}
                                      };
        }

        /// <summary>
        /// Virtual so a subclass can add a different item type; number is the 0-based slot index.
        /// </summary>
        protected virtual void AddToWirelesZonesList(byte number)
        {
            WirelesZones.Add(new WirelesZoneGroupViewModel(_model, number));
        }

        public ObservableCollection<WirelesZoneGroupViewModel> WirelesZones
        {
            get { return _wirelesZoneGroup; }
        }

        /// <summary>
        /// Stored as 1 or 0; the getter is true only for exactly 1.
        /// </summary>
        public bool sendInterferenceCode
        {
            set
            {
                if (!value)
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.SendInterferenceCode = 0;
                }
                else
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.SendInterferenceCode = 1;
                    
                } 
                    OnPropertyChanged("IsChangedsendInterferenceCode");
            }
            get { return ConfigProxy != null && (ConfigProxy.Configuration.SendInterferenceCode == 1); }
        }

       
        /// <summary>
        /// Counts consecutive set bits from zone 0 and stops at the first clear one; a missing or
        /// empty enable array gives 0.
        /// </summary>
        public void GetWirelessZoneCountFromModel()
        {
            _wirelessZonecount = 0;
            for (int i = 0; i < Configuration._maxNumberOfWirelessZones; i++)
            {
                if (ConfigProxy != null && ConfigProxy.Configuration.EnableWirelesZones != null && ConfigProxy.Configuration.EnableWirelesZones.Count() != 0 &&
                    (ConfigProxy.Configuration.EnableWirelesZones[i.zoneOffset16()] & (1 << i.zoneIndex16())) > 0)
                    _wirelessZonecount++;
                else
                    break;
            }
        }

        /// <summary>
        /// uint.MaxValue reads as 0 minutes; any other value is divided by 60 and the remainder is
        /// dropped.
        /// </summary>
        public static uint FromSecondsToMinutes(uint value)
    {
        if (value == uint.MaxValue)
            return 0;
        return value / 60;
    }

        public static uint FromMinutesToSeconds(uint value)
        {
            return value * 60;
        }

        /// <summary>
        /// Reading has side effects. When the label is WirelesReciver_Astra, the timeout is forced
        /// to 70 minutes (4200 s stored), and the timeout and Astra-dependent notifications are
        /// raised on every read.
        /// </summary>
        public virtual string ReciverType
        {
            get
            {
                string result = string.Empty;
                if (ConfigProxy != null)
                    m_WirelesRecieverType.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType, out result);

                if (string.IsNullOrEmpty(result))
                    result = Languages.Language.WirelesZones_Unused;

                if (result == Language.WirelesReciver_Astra)
                    TestTimeoutWrlsConnect = 70;
                
                        OnPropertyChanged("TestTimeoutWrlsConnect");
                        OnPropertyChanged("IfNotAstraReciverType");
                        OnPropertyChanged("IfAstraReciverType");
              
                return result;
            }

            // Unlike the getter, the setter compares the stored byte with the enum value
            // WirelesRecieverTypeEnum.Astra rather than with the label.
            set
            {
                byte reciverType = m_WirelesRecieverType.FindKeyByValue(value);

                if (ConfigProxy != null) ConfigProxy.Configuration.WirelessZonesRecieverType = reciverType;

                if (reciverType == (byte)WirelesRecieverTypeEnum.Astra)
                {
                    TestTimeoutWrlsConnect = 70;
                    OnPropertyChanged("TestTimeoutWrlsConnect");
                }
               
                OnPropertyChanged("IfNotAstraReciverType");
                OnPropertyChanged("IfAstraReciverType");
            }
        }

        /// <summary>
        /// int.Parse throws on non-numeric text. The enable bits are rewritten before the list is
        /// rebuilt, and Update then recounts from those bits and rebuilds again, so "5" ends with
        /// bits 0 to 4 set and five items.
        /// </summary>
        public string WirelesZonesCount
        {
            get
            {
                return _wirelessZonecount.ToString();
            }
            set
            {
                _wirelessZonecount = int.Parse(value);
                OnPropertyChanged("IsChangedWirelesZonesCount");
                EnableWirelesZones();
                CalculateWirelesZoneCount();
                Update();
            }
        }

        /// <summary>
        /// Replaces the enable array with three ushorts (48 bits), all clear, then sets the first
        /// _wirelessZonecount bits, so the enabled zones always form a run starting at 0.
        /// </summary>
        private void EnableWirelesZones()
        {
            if (ConfigProxy != null) ConfigProxy.Configuration.EnableWirelesZones = new ushort[3];
            for (int i = 0; i < _wirelessZonecount; i++)
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.EnableWirelesZones[i.zoneOffset16()] |= (ushort)(1 << i.zoneIndex16());
            }
        }

        /// <summary>
        /// Unmapped receiver bytes count as not Astra, because they fall back to the unused label.
        /// </summary>
        public bool IfNotAstraReciverType
        {
            get
            {
                string ifNotAstraReciverType = string.Empty;
                if (ConfigProxy != null) m_WirelesRecieverType.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType, out ifNotAstraReciverType);

                if (string.IsNullOrEmpty(ifNotAstraReciverType))
                    ifNotAstraReciverType = Languages.Language.WirelesZones_Unused;

                return ifNotAstraReciverType != Language.WirelesReciver_Astra;
            }
        }

        
        public bool IfAstraReciverType
        {
            get 
            {
                return !IfNotAstraReciverType;                
            } 
        }

        /// <summary>
        /// Clears bits 144 to 191 of each group's ZonesMask, then recreates one item per enabled
        /// slot. Each item's constructor runs its own Update, which sets its mask bit again for its
        /// stored group unless its type is unused. Slots past the count get defaults, and _enable
        /// drives the status image.
        /// </summary>
        public virtual void CalculateWirelesZoneCount()
        {
            WirelesZones.Clear();
            for (int i = 144; i < 192; i++)
            {
                if (ConfigProxy != null)
                {
                    for (int j = 0; j < Configuration._maxGroupsCount; j++)
                    {
                        ConfigProxy.Configuration.Groups[j].ZonesMask[i.zoneOffset32()] &= ~((uint)1 << i.zoneIndex32());
                    }
                }
            }
            for (byte i = 0; i < _wirelessZonecount; i++)
            {
                AddToWirelesZonesList(i);
            }

            setDefaults();
            _enable = (_wirelessZonecount > 0);
        }

        /// <summary>
        /// Resets each slot from the count up to _maxNumberOfWirelessZones: no sensor
        /// (uint.MaxValue), group 0 and type byte 0x41. GetZoneType finds bit 0x40 set in 0x41 but
        /// no sub-type pattern, so the slot reads as Unused.
        /// </summary>
        protected virtual void setDefaults()
        {
            for (int i = _wirelessZonecount; i < Configuration._maxNumberOfWirelessZones; i++)
            {
                if (ConfigProxy != null)
                {
                    ConfigProxy.Configuration.WirelessZones[i].SensorId = UInt32.MaxValue;
                    ConfigProxy.Configuration.WirelessZones[i].Group = 0;
                    ConfigProxy.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob = 0x1;
                    ConfigProxy.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob |= (0x1 << 6);
                }
            }
        }

        /// <summary>
        /// Order matters: the count is read from the model before EnableWirelesZones rewrites the
        /// bits from it, and the list is rebuilt before the bindings are refreshed.
        /// </summary>
        public override void Update()
        {
            GetWirelessZoneCountFromModel();
            EnableWirelesZones();
            CalculateWirelesZoneCount();
            UpdateBinding(this);
            base.Update();
        }
    }
}
