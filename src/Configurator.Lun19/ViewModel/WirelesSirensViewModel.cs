/*
 * Manages the configuration's list of wireless sirens. The number of active sirens is the run of
 * consecutive cleared bits in WirelessSirens.enabledMask starting at bit 0, and one
 * WirelesSirenViewModel is created per active slot. Setting WirelesSirensCount clears the mask
 * bits for the chosen slots; CalculateWirelessSirenCount then rebuilds the list and resets every
 * slot above the count, and Update re-reads the count from the model. Other members turn the radio
 * receiver type into a label and visibility flags for the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using NorbeRex.Lun19.Model;
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Consts;
using Configurator.Lun19.Model.Enum;
using Languages;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11.Model;

namespace NorbeRex.Lun19.ViewModel
{
    public class WirelesSirensViewModel : SimBaseViewModel
    {
        private Lun19ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun19ConfigurationProxy; }
        }


        private Lun19ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy; }
        }


        /// <summary>
        /// Shared label table for receiver types; a type missing here is shown with the unused
        /// label by StrReceiverType.
        /// </summary>
        public static Dictionary<WirelesRecieverTypeEnum, string> WrlsTypeDictionary = new Dictionary<WirelesRecieverTypeEnum, string>()
		{
			{ WirelesRecieverTypeEnum.ProtectionAndSecurity, Language.ProtectionAndSecurity },
			{ WirelesRecieverTypeEnum.Crow,                  Language.WirelesReciver_Crow },
			{ WirelesRecieverTypeEnum.ViSonic,               Language.WirelesReciver_ViSonic },
			{ WirelesRecieverTypeEnum.R433M_Jablotron,       Language.WirelesReciver_Р433МJablotron },
			{ WirelesRecieverTypeEnum.R433M_Rielta,          Language.WirelesReciver_Rielta },
            { WirelesRecieverTypeEnum.Astra,                 "Astra" },
            { WirelesRecieverTypeEnum.Ajax,                  "Ajax" },
            { WirelesRecieverTypeEnum.AstraRimNew,           "Astra NEW" },
            { WirelesRecieverTypeEnum.RieltaRk,              "Rielta RKI" },
            { WirelesRecieverTypeEnum.RieltaRkAxsem,         "Rielta RKI NEW" }
		};



        /// <summary>
        /// True when at least one siren is active; ChangeImagePath uses it to pick the status
        /// image.
        /// </summary>
        private bool _enable;
        private int _wirelessSirenCount;
        /// <summary>
        /// Baseline for IsChangedWirelesSirensCount. It starts at 0 from the constructor and is set
        /// from the original configuration only when OriginalWirelesSirensCount is read.
        /// </summary>
        private int _originalWirelessSirenCount;

        public WirelesSirensViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            _enable = false;
            _wirelesSiren = new ObservableCollection<WirelesSirenViewModel>();
            // Choices 0 through 16 for the siren count selector.
            WirelesSirensNumbers = new List<string>(Enumerable.Range(0, 17).Select(x => x.ToString()));
            _originalWirelessSirenCount = _wirelessSirenCount;
            _model.CloneSiren();
            Update();
        }

        protected override void ChangeImagePath()
        {
            // If we have any configuration
            ImagePath = _enable
                            ? "ok-green.png"
                            : "ko-red.png";
        }

        public List<string> WirelesSirensNumbers { get; set; }

        private readonly ObservableCollection<WirelesSirenViewModel> _wirelesSiren;
        public ObservableCollection<WirelesSirenViewModel> WirelesSirens
        {
            get { return _wirelesSiren; }
        }

        private void AddToWirelesSirensList(byte number)
        {
            var wirelessSiren = new WirelesSirenViewModel(_model, number);
            WirelesSirens.Add(wirelessSiren);
        }

        /// <summary>
        /// Rebuilds the child view models for slots 0..count-1 from scratch, so text typed into the
        /// previous instances is not kept.
        /// </summary>
        private void CalculateWirelessSirenCount()
        {
            WirelesSirens.Clear();
            for (byte number = 0; number < _wirelessSirenCount; number++)
            {
                AddToWirelesSirensList(number);
            }


            //Сбросить неиспользуемые ключи
            if (ConfigProxy != null)
            {
                // Slots at and above the count get an unset ID, a set enabledMask bit that marks
                // them inactive, and a set armAckEnabled bit, which WirelesSirenViewModel shows as
                // OutsAsSirenKeyFobAck false.
                for (int i = _wirelessSirenCount; i < Lun19Consts.MaxWirelessSirens; i++)
                {
                    ConfigProxy.Configuration.WirelessSirens.wid[i] = UInt32.MaxValue;

                    ConfigProxy.Configuration.WirelessSirens.enabledMask |= (UInt16)(1 << i);

                    ConfigProxy.Configuration.WirelessSirens.armAckEnabled |= (UInt16)(1 << i);
                }
            }

        }

        public string StrReceiverType
        {
            get
            {
                string transmitterTypeName = string.Empty;
                // TryGetValue leaves the name null for an unknown type, and the next line then
                // falls back to the unused label.
                if (ConfigProxy != null) WrlsTypeDictionary.TryGetValue((WirelesRecieverTypeEnum)ConfigProxy.Configuration.Radio.WirelessZonesRecieverType, out transmitterTypeName);
                if (string.IsNullOrEmpty(transmitterTypeName)) transmitterTypeName = Language.WirelesZones_Unused;
                return Language.TransmitterType + ": " + transmitterTypeName;
            }
        }

        public string SetTextSiren { get; set; }
        
        /// <summary>
        /// Reading this also updates SetTextSiren and raises its notification: the explanatory text
        /// is set only when the receiver is outside the CrowRecieverType group.
        /// </summary>
        public bool CrowOff
        {
            get
            {
                bool bCrowOff = CrowRecieverType;

                SetTextSiren = !bCrowOff ? Language.SirensUsingLun19 : " ";
                OnPropertyChanged("SetTextSiren");
                return bCrowOff;
            }
        }
        
        public bool CrowRecieverType
		{
            get
            {
                WirelesRecieverTypeEnum VarWirelesRecieverType = (WirelesRecieverTypeEnum)ConfigProxy.Configuration.Radio.WirelessZonesRecieverType;
                return (VarWirelesRecieverType == WirelesRecieverTypeEnum.Crow
                     || VarWirelesRecieverType == WirelesRecieverTypeEnum.RieltaRk
                     || VarWirelesRecieverType == WirelesRecieverTypeEnum.RieltaRkAxsem
                     || VarWirelesRecieverType == WirelesRecieverTypeEnum.ProtectionAndSecurity);
			}
		}
        
        public string WirelesSirensCount
        {
            get { return _wirelessSirenCount.ToString(); }
            set
            {
                // Enables the chosen slots by clearing enabledMask bits 0..n-1;
                // CalculateWirelessSirenCount sets the bits above. For example, "3" clears bits
                // 0-2, so Update re-reads a count of 3.
                _wirelessSirenCount = int.Parse(value);

                for (int i = 0; i < _wirelessSirenCount; i++)
                {
                    ConfigProxy.Configuration.WirelessSirens.enabledMask &= (UInt16)~(1 << i);
                }

                CalculateWirelessSirenCount();
                OnPropertyChanged("IsChangedWirelesSirensCount");
                Update();
            }
        }

        /// <summary>
        /// Recomputes the baseline from the original configuration on every read, counting cleared
        /// bits from bit 0 up to the first set bit; with no original proxy the count is 0.
        /// </summary>
        public string OriginalWirelesSirensCount
        {
            get
            {
                _originalWirelessSirenCount = 0;
                for (int i = 0; i < Lun19Consts.MaxWirelessSirens; i++)
                {
                    if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.WirelessSirens.enabledMask & (1 << i)) == 0)
                        _originalWirelessSirenCount++;
                    else
                        break;
                }
                return _originalWirelessSirenCount.ToString();
            }
        }

        /// <summary>
        /// Compares against the field last computed by OriginalWirelesSirensCount, so that getter
        /// must have been read for this to reflect the original configuration.
        /// </summary>
        public bool IsChangedWirelesSirensCount
        {
            get { return !_wirelessSirenCount.Equals(_originalWirelessSirenCount); }
        }

        public bool IsCrowReciver
        {
            get { return ConfigProxy.Configuration.Radio.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Crow;}
        }

        public bool IsNotCrowReciver
        {
            get { return !IsCrowReciver; }
        }

        /// <summary>
        /// Counts only the leading run of cleared bits. A mask of 0xFFF4 has bits 0 and 1 cleared
        /// and bit 2 set, so it gives 2 even though bit 3 is also cleared.
        /// </summary>
        private void GetWirelessSirenCountFromModel()
        {
            _wirelessSirenCount = 0;

            for (int i = 0; i < Lun19Consts.MaxWirelessSirens; i++)
            {
                if (ConfigProxy != null && (ConfigProxy.Configuration.WirelessSirens.enabledMask & (UInt16)(1 << i)) == 0)
                    _wirelessSirenCount++;
                else
                    break;
            }

            _enable = (_wirelessSirenCount != 0);
        }

        public bool ShowRieltaRkiСolumn
        {
            get
            {
                var receiverType = ConfigProxy.Configuration.Radio.WirelessZonesRecieverType;
                return (receiverType == (byte)WirelesRecieverTypeEnum.RieltaRk ||
                    receiverType == (byte)WirelesRecieverTypeEnum.RieltaRkAxsem ||
                    receiverType == (byte)WirelesRecieverTypeEnum.ProtectionAndSecurity);
            }
        }


        /// <summary>
        /// The count is read from the model before bindings refresh and before the child list is
        /// rebuilt, and the rebuild also rewrites the unused slots in the model.
        /// </summary>
        public override void Update()
        {
            GetWirelessSirenCountFromModel();

            _enable = (_wirelessSirenCount != 0);

            UpdateBinding(this);

            CalculateWirelessSirenCount();
            
            base.Update();
        }
    }
}
