/*
 * Presents the wireless sirens of the configuration as an editable count plus one
 * WirelesSirenViewModel per active siren. A siren counts as active while its bit in
 * WirelessSirens.enabledMask is clear, and only the unbroken run of clear bits from bit 0 is
 * counted, so the count is always 0–16. Update reads that count, trims the offered count range for
 * some receiver types so zones, outputs and sirens share 48 slots, then rebuilds the siren list
 * and, when the proxy is present, resets every slot above the count. The count setter writes the
 * mask back, and the original configuration is counted the same way to flag changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using Languages;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class WirelesSirensViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Current number of active sirens, 0–16; kept in step with the leading clear bits of
        /// enabledMask by GetWirelessSirenCountFromModel and by the WirelesSirensCount setter.
        /// </summary>
        private int _wirelessSirenCount;
        /// <summary>
        /// Active-siren count of the original configuration; taken in the constructor, recomputed
        /// each time OriginalWirelesSirensCount is read, and compared by
        /// IsChangedWirelesSirensCount.
        /// </summary>
        private int _originalWirelessSirenCount;
        /// <summary>
        /// True when at least one siren is active; ChangeImagePath turns it into the green or red
        /// status image.
        /// </summary>
        private bool _enable;
        /// <summary>
        /// Receiver type code to display name; key 0 is the unused entry, and a code missing here
        /// makes StrReceiverType show the unused name.
        /// </summary>
        private Dictionary<byte, string> _wrlsRecieverType;

        /// <summary>
        /// Cleared and refilled in place by CalculateWirelessSirenCount, so bindings keep the same
        /// collection instance.
        /// </summary>
        private readonly ObservableCollection<WirelesSirenViewModel> _wirelesSiren =
            new ObservableCollection<WirelesSirenViewModel>();

        /// <summary>
        /// Null when the model is not a Lun11M3ConfigurationProxy; only some members below test for
        /// that.
        /// </summary>
        Lun11M3ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11M3ConfigurationProxy; }
        }

        /// <summary>
        /// Proxy over the unedited configuration, used only to count the original sirens.
        /// </summary>
        Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy; }
        }

        

        /// <summary>
        /// The receiver names and the full count list are filled before Update, because Update
        /// reads and may replace that list.
        /// </summary>
        public WirelesSirensViewModel(BaseLun11M3ConfigurationProxy model) : base(model)
        {
            _wrlsRecieverType =
                new Dictionary<byte, string>
                {
                    {0, Language.WirelesZones_Unused},
                    {(byte) WirelesRecieverTypeEnum.ProtectionAndSecurity, Language.ProtectionAndSecurity},
                    {(byte) WirelesRecieverTypeEnum.Visonic, Language.WirelesReciver_ViSonic},
                    {(byte) WirelesRecieverTypeEnum.Ajax, Language.WirelesReciver_Ajax},
                    {(byte) WirelesRecieverTypeEnum.Astra, Language.WirelesReciver_Astra},
                    {(byte) WirelesRecieverTypeEnum.Rielta, Language.WirelesReciver_Rielta},
                    {(byte) WirelesRecieverTypeEnum.Roiscok, Language.WirelesReciver_Roiscok},
                    {(byte) WirelesRecieverTypeEnum.R433Visonic, Language.WirelesReciver_R433Visonic},
                    {(byte) WirelesRecieverTypeEnum.Crow, Language.WirelesReciver_Crow},
                    {(byte) WirelesRecieverTypeEnum.Р433МJablotron, Language.WirelesReciver_Р433МJablotron},
                    {(byte) WirelesRecieverTypeEnum.AstraRim_Old, Language.WirelesReceiver_AstraRIM},
                    {(byte) WirelesRecieverTypeEnum.AjaxMRR101, Language.WirelesReciver_AjaxMRR101},
                    {(byte) WirelesRecieverTypeEnum.Rielta_RK, Language.WirelesReciver_RieltaRK},
                    {(byte) WirelesRecieverTypeEnum.Rielta_RK_Axsem, Language.WirelesReciver_RieltaRK+" New"},
                    {(byte) WirelesRecieverTypeEnum.AstraRim, Language.WirelesReceiver_AstraRIM+" New"},
                    {(byte) WirelesRecieverTypeEnum.LunAir, "Lun-Air (Granat)"}
                };
            // Seventeen entries, "0" through "16", the choices used when no slot budget applies.
            WirelesSirensNumbers = new List<string>(from x in Enumerable.Range(0, 17) select x.ToString());
            Update();
            // Taken after Update, so the snapshot equals the count Update just read from the
            // model.
            _originalWirelessSirenCount = _wirelessSirenCount;
            _model.CloneWirelessSiren();
        }

        /// <summary>
        /// Green when sirens are active and red when none, but grey replaces both unless the
        /// receiver is LunAir, Rielta_RK_Axsem, Rielta_RK, Crow or ProtectionAndSecurity, the same
        /// five types CrowRecieverType accepts.
        /// </summary>
        protected override void ChangeImagePath()
        {
            ImagePath = _enable ? "ok-green.png" : "ko-red.png";
            var cfg = ConfigProxy.Configuration;
            bool inAddEnable = cfg.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.LunAir ||
                cfg.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Rielta_RK_Axsem ||
                cfg.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Rielta_RK ||
                cfg.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Crow ||
                cfg.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.ProtectionAndSecurity;
            ImagePath = inAddEnable ? ImagePath : "ko-grey.png";
        }

        /// <summary>
        /// Choices for the siren count; CalculateSirenCount replaces the instance when the allowed
        /// maximum changes, so bindings have to re-read it.
        /// </summary>
        public List<string> WirelesSirensNumbers { get; set; }

        public ObservableCollection<WirelesSirenViewModel> WirelesSirens
        {
            get { return _wirelesSiren; }
        }

        private void AddToWirelesSirensList(byte number)
        {
            // Each siren view model gets the shared model and its 0-based slot number.
            var model = new WirelesSirenViewModel(_model, number);
            WirelesSirens.Add(model);
        }

        /// <summary>
        /// Rebuilds the list for slots 0 to count−1, then marks each slot from the count up to 15
        /// as unused: ID all ones and its enabled and arm-acknowledge bits set. Example: count 3
        /// resets slots 3–15, so enabledMask bits 3–15 end up set while bits 0–2 keep what the
        /// count setter left.
        /// </summary>
        private void CalculateWirelessSirenCount()
        {
            WirelesSirens.Clear();
            for (byte count = 0; count < _wirelessSirenCount; count++)
                AddToWirelesSirensList(count);
            if (ConfigProxy != null)
                for (int i = _wirelessSirenCount; i < 16; i++)
                {
                    ConfigProxy.Configuration.WirelessSirens.wid[i] = 0xFFFFFFFF;
                    ConfigProxy.Configuration.WirelessSirens.enabledMask |= (ushort)(1 << i);
                    ConfigProxy.Configuration.WirelessSirens.armAckEnabled |= (ushort)(1 << i);
                }
        }
        /// <summary>
        /// Hint text written only by the CrowOff getter.
        /// </summary>
        public string SetTextSiren { get; set; }

        /// <summary>
        /// Reading this getter also sets SetTextSiren and raises its notification, so the hint
        /// follows the receiver type only when the binding re-reads CrowOff: blank for the five
        /// types CrowRecieverType accepts, a usage message otherwise.
        /// </summary>
        public bool CrowOff
        {
            get 
            {
                var turnoff = CrowRecieverType;
                SetTextSiren = (turnoff) ? " " : Language.CrowRieltaLun_R_Using00;
                OnPropertyChanged("SetTextSiren");
                return turnoff; 
            }
        }

        public bool CrowRecieverType
        {
            get
            {
                var currentType = (WirelesRecieverTypeEnum) ConfigProxy.Configuration.WirelessZonesRecieverType;
                return currentType == WirelesRecieverTypeEnum.LunAir ||
                    currentType == WirelesRecieverTypeEnum.Crow ||
                    currentType == WirelesRecieverTypeEnum.ProtectionAndSecurity ||
                    currentType == WirelesRecieverTypeEnum.Rielta_RK ||
                    currentType == WirelesRecieverTypeEnum.Rielta_RK_Axsem;
            }
        }

        public Dictionary<byte, string> WirelesRecieverType
        {
            get { return _wrlsRecieverType; }
            set { _wrlsRecieverType = value; }
        }

        public string StrReceiverType
        {
            get
            {
                string retVal = string.Empty;
                // A null proxy, an unknown code or an empty name all end up showing the unused
                // name after the transmitter-type label.
                if (ConfigProxy != null) WirelesRecieverType.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType, out retVal);
                if (string.IsNullOrEmpty(retVal)) retVal = Language.WirelesZones_Unused; 
                return Language.TransmitterType + ": " + retVal;
            }
        }

        public string WirelesSirensCount
        {
            get { return _wirelessSirenCount.ToString(); }
            set
            {
                // int.Parse throws on text that is not a whole number.
                _wirelessSirenCount = int.Parse(value);
                // Clearing bits 0 to count−1 marks those sirens active, and
                // CalculateWirelessSirenCount then sets the bits above. Example: "4" clears bits
                // 0–3 and sets 4–15, giving enabledMask 0xFFF0.
                for (var i = 0; i < _wirelessSirenCount; i++)
                {
                    ConfigProxy.Configuration.WirelessSirens.enabledMask &= (ushort)~(1 << i);
                }
                CalculateWirelessSirenCount();
                // IsChangedWirelesSirensCount is computed from the new count, so its notification
                // is raised here.
                OnPropertyChanged("IsChangedWirelesSirensCount");
                RaiseUpdated();
            }
        }


        public string OriginalWirelesSirensCount
        {
            get
            {
                // Recounts from the original mask on every read and overwrites the cached original
                // count; a null original proxy gives 0. Counting stops at the first set bit, so a
                // mask of 0xFFFC gives 2.
                _originalWirelessSirenCount = 0;
                for (var i = 0; i < 16; i++)
                    if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.WirelessSirens.enabledMask & (1 << i)) == 0)
                        _originalWirelessSirenCount++;
                    else
                        break;
                return _originalWirelessSirenCount.ToString();
            }
        }

        public bool IsChangedWirelesSirensCount
        {
            // Compares with the cached original, which changes only in the constructor and when
            // OriginalWirelesSirensCount is read.
            get { return !_wirelessSirenCount.Equals(_originalWirelessSirenCount); }
        }

        public bool IsCrowReciver
        {
            get
            {
                return ConfigProxy.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Crow;
            }
        }

        public bool IsNotCrowReciver
        {
            get
            {
                return !IsCrowReciver;
            }
        }

        public void GetWirelessSirenCountFromModel()
        {
            // Counts the leading clear bits of the current mask: 0xFFF8 gives 3, 0x0000 gives 16,
            // and a null proxy gives 0.
            _wirelessSirenCount = 0;
            for (var i = 0; i < 16; i++)
                if (ConfigProxy != null && (ConfigProxy.Configuration.WirelessSirens.enabledMask & (1 << i)) == 0)
                    _wirelessSirenCount++;
                else
                    break;
            _enable = _wirelessSirenCount != 0;
        }

        public bool ShowRieltaRkiСolumn
        {
            get
            {
                // Compares the raw receiver byte with four codes rather than with enum members.
                byte type = ConfigProxy.Configuration.WirelessZonesRecieverType;
                return type == 11 || type == 14 || type == 12 || type == 15;
            }
        }

        public bool IsLunAirReciver
        {
            get
            {
                return ConfigProxy.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.LunAir;
            }
        }

        /// <summary>
        /// Maximum last applied by CalculateSirenCount; -1 means none, so the next budgeted
        /// calculation always rebuilds the choices.
        /// </summary>
        private int _numOld = -1;

        /// <summary>
        /// Rielta_RK, LunAir, Rielta_RK_Axsem and ProtectionAndSecurity receivers share 48 slots
        /// among zones, outputs and sirens; Crow is not in this set although CrowRecieverType
        /// includes it.
        /// </summary>
        private void CalculateSirenCount()
        {
            if (ConfigProxy == null) return;
            
            int num = -1;
            var cfg = ConfigProxy.Configuration;
            var recType = cfg.WirelessZonesRecieverType;
            if (recType == (byte) WirelesRecieverTypeEnum.Rielta_RK ||
                recType == (byte) WirelesRecieverTypeEnum.LunAir ||
                recType == (byte) WirelesRecieverTypeEnum.Rielta_RK_Axsem ||
                recType == (byte)WirelesRecieverTypeEnum.ProtectionAndSecurity)
            {
                int countZones = 0;
                int countSirens = 0;
                int countOut = 0;
                // Leading enabled zones: zone i is bit i%16 of word i/16, where a set bit means
                // enabled. Counting stops at the first gap, and a null or empty array gives 0.
                for (int i = 0; i < 48; i++)
                    if (cfg.EnableWirelesZones != null && cfg.EnableWirelesZones.Count() != 0 && (cfg.EnableWirelesZones[i / 16] & (1 << i % 16)) > 0)
                        countZones++;
                    else
                        break;
                for (int i = 0; i < 16; i++)
                    if ((cfg.WirelessSirens.enabledMask & (1 << i)) == 0)
                        countSirens++;
                    else
                        break;
                // Outputs, like sirens, are enabled while their bit in WirelessOutDisabledMask is
                // clear.
                for (int i = 0; i < 16; i++)
                    if ((cfg.WirelessOutDisabledMask & (1 << i)) == 0)
                        countOut++;
                    else
                        break;
                // When the three counts together exceed 48, every output and siren is disabled by
                // setting all 16 bits of both masks.
                if (countZones + countSirens + countOut> 48)
                {
                    cfg.WirelessOutDisabledMask = 0xFFFF;
                    cfg.WirelessSirens.enabledMask = 0xFFFF;
                }
                // Maximum sirens is what zones and outputs leave of 48, clamped to 0–16. Example:
                // 30 zones and 10 outputs give 8, offered as "0"–"8"; 20 zones and no outputs give
                // 28, clamped to 16.
                int newNum = 48 - (countZones + countOut);
                if (newNum < 0) newNum = 0;
                newNum = (newNum > 16) ? 16 : newNum;
                num = newNum;
                // Choices and siren list are rebuilt only when the maximum differs from the last
                // one applied, so repeated Update calls with the same budget leave them alone.
                if (num != _numOld)
                {
                    _numOld = num;
                    WirelesSirensNumbers.Clear();
                    WirelesSirensNumbers = new List<string>(from x in Enumerable.Range(0, 1 + newNum) select x.ToString());
                    CalculateWirelessSirenCount();
                }
            }
            else
            {
                // Other receivers have no budget, so the marker is reset and the full 0–16 list
                // comes back if a shorter budgeted one was in place.
                _numOld = -1;
                if (WirelesSirensNumbers.Count < 16)
                {
                    WirelesSirensNumbers.Clear();
                    WirelesSirensNumbers = new List<string>(from x in Enumerable.Range(0, 17) select x.ToString());
                }
            }
        }

        public override void Update()
        {
            // Order matters: the count is read from the model first, the budget may then rebuild
            // the choices, and the siren list is rebuilt after UpdateBinding so it matches the
            // count just read.
            GetWirelessSirenCountFromModel();
            CalculateSirenCount();
            _enable = _wirelessSirenCount != 0;
            UpdateBinding(this);
            CalculateWirelessSirenCount();
            base.Update();
        }
    }
}
