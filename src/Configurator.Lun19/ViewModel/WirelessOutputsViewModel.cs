/*
 * Presents the wireless outputs of a Lun19 configuration as a count plus a list of per-output view
 * models, both derived from the bits of WirelessOutDisabledMask. The count is the number of
 * consecutive clear bits starting at bit 0. Update reads that count back from the model, refreshes
 * bindings and rebuilds the list; the rebuild also disables and clears every output slot at or
 * above the count, so the enabled outputs always form a block at the start. Setting
 * WirelesOutputsCount from the view clears the low mask bits and then runs the same rebuild and
 * Update.
 */
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Consts;
using Configurator.Lun19.Model.Enum;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun19.Languages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorbeRex.Lun19.ViewModel
{
    public class WirelessOutputsViewModel : SimBaseViewModel
    {
        #region Fields
        /// <summary>
        /// Number of enabled outputs, i.e. leading clear bits of the disabled mask; written by
        /// GetWirelessOutputCountFromModel and by the WirelesOutputsCount setter.
        /// </summary>
        private int _wirelessOutputCount;
        /// <summary>
        /// Count for the original configuration; it is only recomputed when
        /// OriginalWirelesOutputsCount is read, and IsChangedWirelesOutputsCount compares against
        /// whatever value it holds.
        /// </summary>
        private int _originalWirelessOutputCount;
        #endregion

        #region Properties
        /// <summary>
        /// Null when the model is not a Lun19 proxy; some members check for that, others
        /// dereference it directly.
        /// </summary>
        private Lun19ConfigurationProxy ConfigProxy { get { return _model as Lun19ConfigurationProxy; } }
        private Lun19ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy; } }

        /// <summary>
        /// Keys are the raw byte stored in Radio.WirelessZonesRecieverType; StrReceiverType looks
        /// the current byte up here.
        /// </summary>
        private Dictionary<byte, string> _wrlsRecieverType;
        private bool _enable = false;
        /// <summary>
        /// Bound to the view and rebuilt wholesale by CalculateWirelessOutputCount, never edited
        /// item by item.
        /// </summary>
        private readonly ObservableCollection<WirelessOutputViewModel> _wirelesOutput = new ObservableCollection<WirelessOutputViewModel>();

        public WirelessOutputsViewModel(BaseLun11ConfigurationProxy model)
          : base(model)
        {
          this._wrlsRecieverType = new Dictionary<byte, string> {
          { 10, NorbeRex.Lun19.Languages.Language.ProtectionAndSecurity },
          { 1, Languages.Language.WirelesReciver_Crow },
          { 2, Languages.Language.WirelesReciver_ViSonic },
          { 3, Languages.Language.WirelesReciver_Р433МJablotron },
          { 4, Languages.Language.WirelesReciver_Rielta },
          { 5, "Astra" },
          { 6, "Ajax" },
          { 7, "Astra NEW" },
          { 8, "Rielta RKI" },
          { 9, "Rielta RKI NEW" }
        };

          // Offers "0" to "16" as the count choices; the setter turns the chosen string back into
          // a number with Int32.Parse.
          WirelesOutputsNumbers = new List<string>(Enumerable.Range(0, 17).Select(x => x.ToString()));
          // _wirelessOutputCount is still 0 at this point, so the original count also starts at 0.
          _originalWirelessOutputCount = _wirelessOutputCount;
          Update();
        }

        protected override void ChangeImagePath()
        {
          // _enable is true when at least one output is enabled.
          ImagePath = _enable ? "ok-green.png" : "ko-red.png";
        }

        public List<string> WirelesOutputsNumbers { get; set; }

        public bool CrowRecieverType
        {
            get
            {
                // The raw byte is cast to the enum; only RieltaRk, RieltaRkAxsem and
                // ProtectionAndSecurity report true.
                var receiverType = (WirelesRecieverTypeEnum)ConfigProxy.Configuration.Radio.WirelessZonesRecieverType;
                return (receiverType == WirelesRecieverTypeEnum.ProtectionAndSecurity || receiverType == WirelesRecieverTypeEnum.RieltaRk || receiverType == WirelesRecieverTypeEnum.RieltaRkAxsem);
            }
        }
        public string SetTextOutputs { get; set; }
        /// <summary>
        /// Reading this also sets SetTextOutputs to a blank or to the hint text, and raises its
        /// change notification.
        /// </summary>
        public bool CrowOff
        {
          get
          {
            var result = CrowRecieverType;
            SetTextOutputs = result ? " " : Languages.Language.OutsUsingLun19;
            OnPropertyChanged("SetTextOutputs");
            return result;
          }
        }

        public Dictionary<byte, string> WirelesRecieverType
        {
            get
            { return _wrlsRecieverType; }
            set
            { _wrlsRecieverType = value; }
        }
        public string StrReceiverType
        {
            get
            {
                var res = string.Empty;
                // A missing key leaves res null through TryGetValue, which the IsNullOrEmpty check
                // below turns into the unused text; e.g. byte 5 gives the transmitter-type label
                // followed by ": Astra".
                if (ConfigProxy != null)
                    WirelesRecieverType.TryGetValue(ConfigProxy.Configuration.Radio.WirelessZonesRecieverType, out res);
                if (string.IsNullOrEmpty(res))
                    res = Languages.Language.WirelesZones_Unused;
                return Languages.Language.TransmitterType + ": " + res;
            }
        }

        public ObservableCollection<WirelessOutputViewModel> WirelesOutputs { get { return _wirelesOutput; } }

        /// <summary>
        /// number is the zero-based output index handed to the per-output view model.
        /// </summary>
        private void AddToWirelesOutputsList(byte number)
        {
            var tmpWirelessOutputViewModel = new WirelessOutputViewModel(_model, number);
            WirelesOutputs.Add(tmpWirelessOutputViewModel);
        }

        /// <summary>
        /// Counts clear bits from bit 0 and stops at the first set bit: mask 0xFFF8 gives 3, while
        /// mask 0x0005 gives 0 even though bit 1 is clear. A null proxy also gives 0.
        /// </summary>
        public void GetWirelessOutputCountFromModel()
        {
            _wirelessOutputCount = 0;
            for (int i = 0; i < Lun19Consts.MaxWirelessOutputs; i++)
            {
                  if (ConfigProxy != null && (ConfigProxy.Configuration.WirelessOutDisabledMask & (1 << i)) == 0)
                    _wirelessOutputCount++;
                  else
                      break;
            }
            _enable = _wirelessOutputCount != 0;
        }

        /// <summary>
        /// Creates view models for indices 0..count-1, then for every higher slot sets wid to all
        /// ones and sets the disabled and arm-ack-disabled bits, keeping the mask in the same shape
        /// the count is read from.
        /// </summary>
        private void CalculateWirelessOutputCount()
        {
            WirelesOutputs.Clear();
            for (byte i = 0; i < _wirelessOutputCount; i++)
            {
                AddToWirelesOutputsList(i);
            }
            if (ConfigProxy != null)
            {
                for (int i = _wirelessOutputCount; i < Lun19Consts.MaxWirelessOutputs; i++)
                {
                    ConfigProxy.Configuration.WrlsOuts[i].wid = UInt32.MaxValue;
                    ConfigProxy.Configuration.WirelessOutDisabledMask |= (ushort)(1 << i);
                    ConfigProxy.Configuration.WirelessOutArmAckDisabled |= (ushort)(1 << i);
                }
            }
        }

        public string WirelesOutputsCount
        {
            get { return _wirelessOutputCount.ToString(); }
            // The proxy must be a Lun19 proxy here. For "3", bits 0 to 2 are cleared; the rebuild
            // then sets bits 3 and up, and Update recounts the same 3 from the mask.
            set
            {
                _wirelessOutputCount = Int32.Parse(value);
                for (int i = 0; i < _wirelessOutputCount; i++)
                {
                    ConfigProxy.Configuration.WirelessOutDisabledMask &= (ushort)~(1 << i);
                }
                CalculateWirelessOutputCount();
                // Raised before Update, while the cached original count may not yet be refreshed.
                OnPropertyChanged("IsChangedWirelesOutputsCount");
                Update();
            }
        }

        /// <summary>
        /// The getter has a side effect: it recomputes _originalWirelessOutputCount from the
        /// original proxy using the same leading-clear-bits rule.
        /// </summary>
        public string OriginalWirelesOutputsCount
        {
            get
            {
                _originalWirelessOutputCount = 0;
                for (int i = 0; i < Lun19Consts.MaxWirelessOutputs; i++)
                {
                    if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.WirelessOutDisabledMask & (1 << i)) == 0)
                        _originalWirelessOutputCount++;
                    else
                        break;
                }
                return _originalWirelessOutputCount.ToString();
            }
        }

        public bool IsChangedWirelesOutputsCount
        {
            get { return !_wirelessOutputCount.Equals(_originalWirelessOutputCount); }
        }

        /// <summary>
        /// The order matters: the count is read from the mask before bindings refresh and before
        /// the list rebuild normalizes the higher slots.
        /// </summary>
        public override void Update()
        {
          GetWirelessOutputCountFromModel();
          _enable = _wirelessOutputCount != 0;
          UpdateBinding(this);
          CalculateWirelessOutputCount();
          base.Update();
        }
        #endregion
    }
}
