/*
 * Edits the radio settings of a Lun19 configuration: receiver type, sensor loss timeout and sensor
 * auto-restore timeout, each with its original value and a changed flag. The receiver type is
 * shown through the names in WrlsTypeDictionary, and any raw type not in that table is shown as
 * "Rielta". Setting Type is the main workflow: it writes the new type, forces the loss timeout to
 * that type's minimum, and resets zone types, sensor IDs, terminal zones, wireless sirens and
 * wireless outputs depending on the old and new type. All values live in the configuration proxy;
 * the view model caches only the minimum timeout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun19.Resources;

using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Consts;
using Configurator.Lun19.Model.Enum;

using Languages;

namespace NorbeRex.Lun19.ViewModel
{
    public class WirelessSystemViewModel : SimBaseViewModel
    {
        #region Constructors

        /// <summary>
        /// Only these five types can be chosen; WrlsTypesList is built from the values and the Type
        /// setter maps a name back to its key, so the names must stay distinct.
        /// </summary>
        public static Dictionary<WirelesRecieverTypeEnum, string> WrlsTypeDictionary = new Dictionary<WirelesRecieverTypeEnum, string>()
        {
            { WirelesRecieverTypeEnum.ProtectionAndSecurity, Language.ProtectionAndSecurity },
            { WirelesRecieverTypeEnum.Crow, Language.WirelesReciver_Crow },
            { WirelesRecieverTypeEnum.ViSonic, Language.WirelesReciver_ViSonic },
            { WirelesRecieverTypeEnum.R433M_Jablotron, Language.WirelesReciver_Р433МJablotron },
            { WirelesRecieverTypeEnum.Ajax, "Ajax" }
        };

        /// <summary>
        /// Minimum sensor-loss timeout per receiver type; a type missing here yields 0 through
        /// TryGetValue.
        /// </summary>
        public static Dictionary<WirelesRecieverTypeEnum, int> MinSensorLossToutRulesDictionary = new Dictionary<WirelesRecieverTypeEnum, int>()
        {
            { WirelesRecieverTypeEnum.Crow, 10 },
            { WirelesRecieverTypeEnum.R433M_Jablotron, 45 },
            { WirelesRecieverTypeEnum.ViSonic, 70 },
            { WirelesRecieverTypeEnum.R433M_Rielta, 10 },
            { WirelesRecieverTypeEnum.Astra, 70 },
            { WirelesRecieverTypeEnum.Ajax, 45 },
            { WirelesRecieverTypeEnum.AstraRimNew, 70 },
            { WirelesRecieverTypeEnum.RieltaRk, 10 },
            { WirelesRecieverTypeEnum.RieltaRkAxsem, 10 },
            { WirelesRecieverTypeEnum.ProtectionAndSecurity, 10 }
        };

        public List<string> WrlsTypesList { get; set; }

        private Lun19ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun19ConfigurationProxy; }
        }

        private Lun19ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy; }
        }

        /// <summary>
        /// Last minimum looked up; overwritten on every read of MinSensorLossTout and in the Type
        /// setter.
        /// </summary>
        private int _minSensorLossTout;
        public int MinSensorLossTout
        {
            get
            {
                // E.g. ViSonic gives 70, while a type absent from the rules table gives 0.
                MinSensorLossToutRulesDictionary.TryGetValue((WirelesRecieverTypeEnum)ConfigProxy.Configuration.Radio.WirelessZonesRecieverType, out _minSensorLossTout);
                return _minSensorLossTout;
            }
            set { _minSensorLossTout = value; }
        }

        /// <summary>
        /// Names treated as one receiver family: switching between two of them keeps sensor IDs.
        /// "Rielta" is also the name GetWrlsReceiverType returns for unlisted types.
        /// </summary>
        public static List<string> SameWrlsReceivertype = new List<string> { "Rielta", "Р433 Rielta" };

        public WirelessSystemViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            WrlsTypesList = new List<string>(WrlsTypeDictionary.Values);
            // Assigning the property to itself runs the getter, so the cached minimum matches the
            // current receiver type.
            MinSensorLossTout = MinSensorLossTout;
            Update();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Returns the display name of the current type, "Rielta" when the raw type is not listed,
        /// and an empty string when the proxy is null.
        /// </summary>
        private string GetWrlsReceiverType()
        {
            string type = string.Empty;
            if ((ConfigProxy != null) && (!WrlsTypeDictionary.TryGetValue((WirelesRecieverTypeEnum)ConfigProxy.Configuration.Radio.WirelessZonesRecieverType, out type)))
                return "Rielta";

            return type;
        }
        /// <summary>
        /// Turns RC60 zones among the first 30 back into Unused, unless the new type is
        /// R433M_Jablotron.
        /// </summary>
        private void ResetWrlsZoneTypeToUnused(WirelesRecieverTypeEnum type)
        {
            if (type != WirelesRecieverTypeEnum.R433M_Jablotron)
            {
                for (var i = 0; i < 30; i++)
                {
                    if (ConfigProxy.Configuration.Zones[i].ZoneType == (byte)ZoneType.RC60)
                        ConfigProxy.Configuration.Zones[i].ZoneType = (byte)ZoneType.Unused;
                }
            }
        }

        /// <summary>
        /// Builds a WirelesZoneViewModel for each of zones 1 to 30 (one-based number) and sets its
        /// RadioId to empty, letting that view model write the cleared ID into the model.
        /// </summary>
        private void ResetWrlsSensorID()
        {
            for (int i = 0; i < 30; i++)
            {
                var wirelesZoneViewModel = new WirelesZoneViewModel(ConfigProxy, i + 1);
                wirelesZoneViewModel.RadioId = String.Empty;
            }
        }

        /// <summary>
        /// All 32 sensor entries get 255 in both the terminal zone number and the config byte.
        /// </summary>
        private void ResetTerminalZones()
        {
            for (int i = 0; i < 32; i++)
            {
                ConfigProxy.Configuration.WLSSensorConfig[i].TerminalZoneNumber = 255;
                ConfigProxy.Configuration.WLSSensorConfig[i].WlsConfig = 255;
            }
        }

        #endregion

        #region Properties

        private readonly ObservableCollection<ZoneViewModel> _zones = new ObservableCollection<ZoneViewModel>();

        public ObservableCollection<ZoneViewModel> Zones
        {
            get { return _zones; }
        }

        public string Type
        {
            get
            {
                return GetWrlsReceiverType();
            }

            // The previous name is read before the new type byte is written, because the sensor-ID
            // rule below compares old and new names.
            set
            {
                string prevType = GetWrlsReceiverType();

                WirelesRecieverTypeEnum newType = WrlsTypeDictionary.FindKeyByValue(value);

                ResetWrlsZoneTypeToUnused(newType);

                MinSensorLossToutRulesDictionary.TryGetValue(newType, out _minSensorLossTout);
                // Goes through the SensorLossTout setter, so the loss timeout is forced to the new
                // type's minimum and its notifications fire.
                SensorLossTout = (UInt16)_minSensorLossTout;

                ConfigProxy.Configuration.Radio.WirelessZonesRecieverType = (byte)newType;

                // Sensor IDs are kept only when both the old and the new name are in
                // SameWrlsReceivertype; any other switch clears them.
                if (!SameWrlsReceivertype.Contains(prevType) || !SameWrlsReceivertype.Contains(value))
                    ResetWrlsSensorID(); // sbros id datchikov
                // Terminal zones are kept only for Ajax.
                if (newType != WirelesRecieverTypeEnum.Ajax)
                    ResetTerminalZones();


                // Sirens are cleared (wid all ones, both masks 65535) for every type except Crow,
                // RieltaRk, RieltaRkAxsem and ProtectionAndSecurity.
                if (newType != WirelesRecieverTypeEnum.Crow && newType != WirelesRecieverTypeEnum.RieltaRk
                    && newType != WirelesRecieverTypeEnum.RieltaRkAxsem && newType != WirelesRecieverTypeEnum.ProtectionAndSecurity)
                {
                    if (ConfigProxy != null)
                    {
                        for (int i = 0; i < Lun19Consts.MaxWirelessSirens; i++)
                        {
                            ConfigProxy.Configuration.WirelessSirens.wid[i] = UInt32.MaxValue;
                        }

                        ConfigProxy.Configuration.WirelessSirens.enabledMask = 65535;
                        ConfigProxy.Configuration.WirelessSirens.armAckEnabled = 65535;
                    }
                }
                // Outputs are cleared and fully disabled except for RieltaRk,
                // ProtectionAndSecurity and RieltaRkAxsem, the same three types for which
                // WirelessOutputsViewModel.CrowRecieverType is true.
                if (newType != WirelesRecieverTypeEnum.RieltaRk && newType != WirelesRecieverTypeEnum.ProtectionAndSecurity
                    && newType != WirelesRecieverTypeEnum.RieltaRkAxsem)
                {
                    if (ConfigProxy != null)
                    {
                        for (int i = 0; i < Lun19Consts.MaxWirelessOutputs; i++)
                        {
                            ConfigProxy.Configuration.WrlsOuts[i].wid = UInt32.MaxValue;
                        }
                        ConfigProxy.Configuration.WirelessOutDisabledMask = 65535;
                        ConfigProxy.Configuration.WirelessOutArmAckDisabled = 65535;
                    }
                }

                OnPropertyChanged("IsChangedType");
                OnPropertyChanged("MinSensorLossTout");
                RaiseUpdated();
            }
        }

        public string OriginalType
        {
            get
            {
                string type = string.Empty;
                // Same fallback as GetWrlsReceiverType, applied to the original proxy.
                if ((ConfigProxyOrig != null) && (!WrlsTypeDictionary.TryGetValue((WirelesRecieverTypeEnum)ConfigProxyOrig.Configuration.Radio.WirelessZonesRecieverType, out type)))
                    return "Rielta";

                return type;
            }
        }

        public bool IsChangedType
        {
            // Compares names, so two different unlisted raw types both show "Rielta" and count as
            // unchanged.
            get { return !Type.Equals(OriginalType); }
        }

        /// <summary>
        /// Stored as-is in Radio.SensorLostTout; MinSensorLossTout is exposed for the view, and
        /// this setter writes any value it is given.
        /// </summary>
        public ushort SensorLossTout
        {
            get { return ConfigProxy.Configuration.Radio.SensorLostTout; }
            set
            {
                ConfigProxy.Configuration.Radio.SensorLostTout = value;
                OnPropertyChanged("IsChangedSensorLossTout");
                OnPropertyChanged("MinSensorLossTout");
            }
        }

        public ushort OriginalSensorLossTout
        {
            get { return ConfigProxyOrig.Configuration.Radio.SensorLostTout; }
        }

        public bool IsChangedSensorLossTout
        {
            get { return !SensorLossTout.Equals(OriginalSensorLossTout); }
        }

        public byte SensorAutoRestoreTout
        {
            get { return ConfigProxy.Configuration.Radio.SensorAutoRestoreTout; }
            set
            {
                ConfigProxy.Configuration.Radio.SensorAutoRestoreTout = value;
                OnPropertyChanged("IsChangedSensorAutoRestoreTout");
            }
        }

        public byte OriginalSensorAutoRestoreTout
        {
            get { return ConfigProxyOrig.Configuration.Radio.SensorAutoRestoreTout; }
        }

        public bool IsChangedSensorAutoRestoreTout
        {
            get { return !SensorAutoRestoreTout.Equals(OriginalSensorAutoRestoreTout); }
        }

        #endregion

        #region PropertyConnectors

        /// <summary>
        /// Refreshes bindings first, then runs the base update.
        /// </summary>
        public override void Update()
        {
            UpdateBinding(this);
            base.Update();
        }

        #endregion
    }
}
