/*
 * Edits how many wireless outputs are in use on a configuration whose receiver type is one of four
 * supported kinds. The count is the run of enabled outputs from bit 0 of WirelessOutDisabledMask,
 * where a clear bit means enabled. Update reads that count, limits it by the capacity left after
 * wireless zones and sirens, rebuilds one child view model per output, and writes disabled bits
 * back for every higher slot. Setting WirelesOutputsCount enables the first n slots, then runs the
 * same rebuild. The counts, masks and output collection are kept in step through
 * CalculateWirelessOutputCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Languages;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class WirelessOutputsViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Number of enabled outputs counted from bit 0; it also sizes the WirelesOutputs
        /// collection.
        /// </summary>
        private int _wirelessOutputCount;
        /// <summary>
        /// Baseline for IsChangedWirelesOutputsCount; it is refreshed only when
        /// OriginalWirelesOutputsCount is read.
        /// </summary>
        private int _originalWirelessOutputCount;
        private Dictionary<byte, string> _wrlsRecieverType;

        /// <summary>
        /// Null when _model is not an Lun11M3ConfigurationProxy; the methods below check for that
        /// before using it.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11M3ConfigurationProxy; }
        }

        private Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy; }
        }

        private bool _enable = false;

        public List<string> WirelesOutputsNumbers { get; set; }

        /// <summary>
        /// True for the same four receiver types that CalculateOutputCount and ChangeImagePath
        /// treat as supporting wireless outputs.
        /// </summary>
        public bool CrowRecieverType
        {
            get
            {
                switch ((WirelesRecieverTypeEnum)ConfigProxy.Configuration.WirelessZonesRecieverType)
                {
                    case WirelesRecieverTypeEnum.LunAir:
                    case WirelesRecieverTypeEnum.ProtectionAndSecurity:
                    case WirelesRecieverTypeEnum.Rielta_RK:
                    case WirelesRecieverTypeEnum.Rielta_RK_Axsem:
                        return true;

                    default:
                        return false;
                }
            }
        }

        public string SetTextOutputs { get; set; }

        public bool CrowOff
        {
            // Reading this getter also sets SetTextOutputs to a notice for unsupported receivers,
            // or to a blank for supported ones, and raises its change notification.
            get
            {
                bool crow = CrowRecieverType;

                SetTextOutputs = (!crow) ? Language.CrowRieltaLun_R_Using01 : " ";

                OnPropertyChanged("SetTextOutputs");
                return crow;
            }
        }

        private readonly ObservableCollection<WirelessOutputViewModel> _wirelesOutput =
            new ObservableCollection<WirelessOutputViewModel>();

        public Dictionary<byte, string> WirelesRecieverType
        {
            get { return _wrlsRecieverType; }
            set { _wrlsRecieverType = value; }
        }

        public string StrReceiverType
        {
            get
            {
                // On a miss TryGetValue leaves type null, so the next check covers both a missing
                // proxy and an unknown receiver code; for example, code 15 gives "…: Lun-Air
                // (Granat)".
                var type = String.Empty;
                if (ConfigProxy != null)
                    WirelesRecieverType.TryGetValue(ConfigProxy.Configuration.WirelessZonesRecieverType, out type);
                if (String.IsNullOrEmpty(type)) type = Language.WirelesZones_Unused;
                return (Language.TransmitterType + ": " + type);
            }
        }

        public ObservableCollection<WirelessOutputViewModel> WirelesOutputs
        {
            get { return _wirelesOutput; }
        }

        private void AddToWirelesOutputsList(byte number)
        {
            var wirelessOutput = new WirelessOutputViewModel(_model, number);

            WirelesOutputs.Add(wirelessOutput);
        }

        private int _numOld = -1;

        /// <summary>
        /// Counts contiguous clear bits from bit 0 and stops at the first set bit, so mask 0xFFF8
        /// gives 3. A gap in the mask hides any enabled outputs above it.
        /// </summary>
        public void GetWirelessOutputCountFromModel()
        {
            _wirelessOutputCount = 0;
            for (int i = 0; i < 16; ++i)
            {
                if (ConfigProxy != null && ((ConfigProxy.Configuration.WirelessOutDisabledMask & (1 << i)) == 0))
                    _wirelessOutputCount++;
                else
                {
                    break;
                }
            }

            _enable = (_wirelessOutputCount == 0 ? false : true);
        }

        private void CalculateWirelessOutputCount()
        {
            // Rebuilds the children from scratch, so output i always has index i.
            WirelesOutputs.Clear();
            for (byte i = 0; i < _wirelessOutputCount; i++)
            {
                AddToWirelesOutputsList(i);
            }

            if (ConfigProxy != null)
            {
                //Disable unused wirreless outs
                for (int i = _wirelessOutputCount; i < 16; i++)
                {
                    // Every slot at or above the count is marked as free, and its bits are set in
                    // both masks. Mask bits above the count therefore stay set after each rebuild.
                    ConfigProxy.Configuration.WrlsOuts[i].wid = uint.MaxValue;
                    ConfigProxy.Configuration.WirelessOutDisabledMask |= (UInt16)(1 << i);
                    ConfigProxy.Configuration.WirelessOutArmAckDisabled |= (UInt16)(1 << i);
                }
            }
        }

        public string WirelesOutputsCount
        {
            get { return _wirelessOutputCount.ToString(); }
            set
            {
                // Throws on non-numeric text; the values come from WirelesOutputsNumbers.
                _wirelessOutputCount = int.Parse(value);
                for (int i = 0; i < _wirelessOutputCount; ++i)
                {
                    // Clears the disabled bits for slots 0..n-1 before the rebuild sets the rest.
                    // For "3" on mask 0xFFFF this gives 0xFFF8, which reads back as 3.
                    ConfigProxy.Configuration.WirelessOutDisabledMask &= (UInt16)~(1 << i);
                }
                CalculateWirelessOutputCount();
                OnPropertyChanged("IsChangedWirelesOutputsCount");
                RaiseUpdated();
            }
        }

        public string OriginalWirelesOutputsCount
        {
            get
            {
                // Recounted on every read and stored in the field as a side effect, which
                // IsChangedWirelesOutputsCount then compares against.
                _originalWirelessOutputCount = 0;
                for (int i = 0; i < 16; ++i)
                {
                    if (ConfigProxyOrig != null &&
                        ((ConfigProxyOrig.Configuration.WirelessOutDisabledMask & (1 << i)) == 0))
                        _originalWirelessOutputCount++;
                    else
                    {
                        break;
                    }
                }
                return _originalWirelessOutputCount.ToString();
            }
        }

        public bool IsChangedWirelesOutputsCount
        {
            get { return (!_wirelessOutputCount.Equals(_originalWirelessOutputCount)); }
        }

        private void CalculateOutputCount()
        {
            if (ConfigProxy == null)
                return;

            // Set to the number of free output slots in the supported branch.
            var inputsNum = -1;

            var cfg = ConfigProxy.Configuration;
            switch (cfg.WirelessZonesRecieverType)
            {
                case (byte)WirelesRecieverTypeEnum.ProtectionAndSecurity:
                case (byte)WirelesRecieverTypeEnum.LunAir:
                case (byte)WirelesRecieverTypeEnum.Rielta_RK:
                case (byte)WirelesRecieverTypeEnum.Rielta_RK_Axsem:


                    UInt16 numberOfEnabledWireles = 0;
                    UInt16 numberOfEnabledSirens = 0;
                    int numberOfWireleOuts = 0;

                    // EnableWirelesZones holds 48 zone bits in 16-bit words, and bit i lives in
                    // word i/16. Here a set bit means enabled, the opposite of the output and
                    // siren masks.
                    for (int i = 0; i < 48; i++)
                    {
                        if (cfg.EnableWirelesZones != null &&
                            (cfg.EnableWirelesZones.Count() > 0) &&
                            ((cfg.EnableWirelesZones[i / 16] & (1 << (i % 16))) > 0))
                            numberOfEnabledWireles++;
                        else
                        {
                            break;
                        }
                    }

                    for (int i = 0; i < 16; i++)
                    {
                        if ((cfg.WirelessSirens.enabledMask & (1 << i)) == 0)
                            numberOfEnabledSirens++;
                        else
                        {
                            break;
                        }
                    }

                    for (int i = 0; i < 16; ++i)
                    {
                        if ((ConfigProxy.Configuration.WirelessOutDisabledMask & (1 << i)) == 0)
                            numberOfWireleOuts++;
                        else
                        {
                            break;
                        }
                    }

                    // Over the 48-slot budget, all outputs and sirens are disabled. The capacity
                    // below still uses the siren count taken before this reset.
                    if ((numberOfEnabledWireles + numberOfEnabledSirens + numberOfWireleOuts) > 48)
                    {
                        cfg.WirelessOutDisabledMask = UInt16.MaxValue;
                        cfg.WirelessSirens.enabledMask = UInt16.MaxValue;
                        _wirelessOutputCount = 0;
                    }

                    // Outputs get whatever the 48-slot budget leaves, clamped to 0..16. For
                    // example, 30 zones and 4 sirens give 14 choices beyond "0", while 40 zones
                    // and 10 sirens give 0.
                    var numWireleOut = 48 - (numberOfEnabledWireles + numberOfEnabledSirens);

                    if (numWireleOut < 0)
                        numWireleOut = 0;

                    numWireleOut = numWireleOut > 16 ? 16 : numWireleOut;

                    inputsNum = numWireleOut;

                    // Rebuilds the choice list and the outputs only when capacity changes, so a
                    // repeated Update keeps the existing child view models.
                    if (inputsNum != _numOld)
                    {
                        _numOld = inputsNum;
                        WirelesOutputsNumbers.Clear();
                        WirelesOutputsNumbers = Enumerable.Range(0, 1 + numWireleOut).Select(x => x.ToString()).ToList();
                        CalculateWirelessOutputCount();
                    }
                    break;
                default:
                    // Resets the cache so that switching back to a supported receiver forces a
                    // rebuild; unsupported receivers get the full "0".."16" list.
                    _numOld = -1;
                    if (WirelesOutputsNumbers.Count < 16)
                    {
                        WirelesOutputsNumbers.Clear();
                        WirelesOutputsNumbers = Enumerable.Range(0, 17)
                            .Select(x => x.ToString()).ToList();
                    }
                    break;
            }
        }

        public override void Update()
        {
            // Order matters: the model count is read first, then the capacity check may cut it to
            // zero, so _enable is recomputed after both.
            GetWirelessOutputCountFromModel();
            CalculateOutputCount();
            _enable = (_wirelessOutputCount == 0 ? false : true);
            UpdateBinding(this);
            CalculateWirelessOutputCount();
            base.Update();
        }

        public WirelessOutputsViewModel(BaseLun11M3ConfigurationProxy model)
            : base(model)
        {
            // Maps the receiver type byte stored in the configuration to its display name for
            // StrReceiverType.
            _wrlsRecieverType = new Dictionary<byte, string>
            {
                {0, Language.WirelesZones_Unused},
                {1, Language.WirelesReciver_ViSonic},
                {2, Language.WirelesReciver_Ajax},
                {3, Language.WirelesReciver_Astra},
                {4, Language.WirelesReciver_Rielta},
                {5, Language.WirelesReciver_Roiscok},
                {6, Language.WirelesReciver_R433Visonic},
                {7, Language.WirelesReciver_Crow},
                {8, Language.WirelesReciver_Р433МJablotron},
                {9, Language.WirelesReceiver_AstraRIM},
                {10, Language.WirelesReciver_AjaxMRR101},
                {11, Language.WirelesReciver_RieltaRK},
                {12, Language.WirelesReciver_RieltaRK + " New"},
                {13, Language.WirelesReceiver_AstraRIM + " New"},
                {14, Language.ProtectionAndSecurity},
                {15, "Lun-Air (Granat)"}
            };

            // Must exist before Update, because CalculateOutputCount clears this list.
            WirelesOutputsNumbers = Enumerable.Range(0, 17).Select(x => x.ToString()).ToList();

            // _wirelessOutputCount is still zero here, since Update runs afterwards.
            _originalWirelessOutputCount = _wirelessOutputCount;

            _model.CloneWirelessOutputs();
            Update();
        }
        protected override void ChangeImagePath()
        {
            // Green when any output is counted, red when none is; grey overrides both for receiver
            // types that do not use wireless outputs.
            ImagePath = (_enable) ? "ok-green.png" : "ko-red.png";

            var cfg = ConfigProxy.Configuration;

            bool usedFirstOut = (cfg.WirelessZonesRecieverType == (int)WirelesRecieverTypeEnum.LunAir ||
                             cfg.WirelessZonesRecieverType == (int)WirelesRecieverTypeEnum.Rielta_RK ||
                             cfg.WirelessZonesRecieverType == (int)WirelesRecieverTypeEnum.Rielta_RK_Axsem ||
                             cfg.WirelessZonesRecieverType == (int) WirelesRecieverTypeEnum.ProtectionAndSecurity);

            ImagePath = !usedFirstOut ? "ko-grey.png" : ImagePath;
        }
    }
}
