/*
 * Presents one wireless zone's settings for editing by reading and writing the shared Lun19
 * configuration at index Number - 1. Each editable value has an Original counterpart read from the
 * original configuration proxy, and the IsChanged properties compare the two. Sensitivity and the
 * inverse flag are bits of the zone's WlsConfig byte. Terminal pairing is a zero-based zone index
 * in TerminalZoneNumber, where 255 means none, and the repeater link lives in
 * WirelessZoneRetranslatorId. The receiver type in the Radio section decides which zone types,
 * terminals and repeaters are offered, and several getters write corrections back to the
 * configuration, so reading them can change state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun19.Resources;
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Enum;
using Languages;
using NorbeRex.SharedResources;

using _Enum = NorbeRex.Lun19.Model.Enum;

namespace NorbeRex.Lun19.ViewModel
{
    public class WirelesZoneViewModel : ZoneViewModel
    {
        /// <summary>
        /// Maps each sensitivity flag to its display text. SensivityList shows the values in this
        /// order, and the Sensivity setter finds the flag by its text, so every text must be
        /// unique.
        /// </summary>
        private static Dictionary<_Enum.WlsConfigType, string> _sensivityWlrZonesDictionary = new Dictionary<_Enum.WlsConfigType, string>()
        {
            { _Enum.WlsConfigType.MinSensivity, Language.MinSensivity },
            { _Enum.WlsConfigType.LowSensivity, Language.LowSensivity },
            { _Enum.WlsConfigType.MaxSensivity, Language.MaxSensivity },
        };

        /// <summary>
        /// Filled by RepeaterZonesNumberList and searched by the RepeaterZoneNumber getter, so the
        /// list has to be read before the selected repeater is read.
        /// </summary>
        private List<string> _zoneNumbers;

        private Lun19ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun19ConfigurationProxy; }
        }

        private Lun19ConfigurationProxy ConfigProxyOrig
        {
            // The pristine configuration that the Original properties read, so IsChanged flags
            // compare the edited values against it.
            get { return  _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy; }
        }

        public WirelesZoneViewModel(BaseLun11ConfigurationProxy model, int number)
            : base(model, number)
        {
            // A zone can already be the target of another zone's pairing when it is built, so the
            // view refreshes TerminalDescription straight away.
            OnPropertyChanged("TerminalDescription");
            UpdateBinding(this);
        }

        public List<string> SensivityList
        {
            get { return new List<string>(_sensivityWlrZonesDictionary.Values); }
        }

        public string Sensivity
        {
            get
            {
                // MinSensivity is the fallback when there is no sensor array. The three tests run
                // in a fixed order and each match overwrites the earlier one, so if more than one
                // flag matches, the last one tested wins.
                string sensivity = Language.MinSensivity;
                WLSSensorConfig[] wlsConfig = ConfigProxy.Configuration.WLSSensorConfig;

                if (wlsConfig == null)
                    return sensivity;

                if ((wlsConfig[Number - 1].WlsConfig & (byte)_Enum.WlsConfigType.MinSensivity) ==
                    (byte)_Enum.WlsConfigType.MinSensivity)
                    sensivity = Language.MinSensivity;
                if ((wlsConfig[Number - 1].WlsConfig & (byte)_Enum.WlsConfigType.LowSensivity) ==
                    (byte)_Enum.WlsConfigType.LowSensivity)
                    sensivity = Language.LowSensivity;
                if ((wlsConfig[Number - 1].WlsConfig & (byte)_Enum.WlsConfigType.MaxSensivity) ==
                    (byte)_Enum.WlsConfigType.MaxSensivity)
                    sensivity = Language.MaxSensivity;

                return sensivity;
            }
            set
            {
                _Enum.WlsConfigType type = _sensivityWlrZonesDictionary.FindKeyByValue(value);

                // 11111100b
                ConfigProxy.Configuration.WLSSensorConfig[Number - 1].WlsConfig &= 0xFC;
                ConfigProxy.Configuration.WLSSensorConfig[Number - 1].WlsConfig |= (byte)type;
                
                OnPropertyChanged("IsChangedSensivity");
            }
        }

        public string OriginalSensivity
        {
            get
            {
                // Same decoding as Sensivity, applied to the original configuration so the two
                // strings can be compared.
                string sensivity = Language.MinSensivity;
                WLSSensorConfig[] wlsConfig = ConfigProxyOrig.Configuration.WLSSensorConfig;

                if (wlsConfig == null)
                    return sensivity;

                if ((wlsConfig[Number - 1].WlsConfig & (byte)_Enum.WlsConfigType.MinSensivity) ==
                    (byte)_Enum.WlsConfigType.MinSensivity)
                    sensivity = Language.MinSensivity;
                if ((wlsConfig[Number - 1].WlsConfig & (byte)_Enum.WlsConfigType.LowSensivity) ==
                    (byte)_Enum.WlsConfigType.LowSensivity)
                    sensivity = Language.LowSensivity;
                if ((wlsConfig[Number - 1].WlsConfig & (byte)_Enum.WlsConfigType.MaxSensivity) ==
                    (byte)_Enum.WlsConfigType.MaxSensivity)
                    sensivity = Language.MaxSensivity;

                return sensivity;
            }
        }

        public bool IsChangedSensivity
        {
            // Compares display strings, so two raw bytes that decode to the same sensitivity count
            // as unchanged.
            get { return !Sensivity.Equals(OriginalSensivity); }
        }

        #region Event

        /// <summary>
        /// Raised with the zero-based zone index whenever the terminal pairing or the zone type is
        /// set.
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> EventTerminalChanged;

        #endregion

        public List<string> TerminalZonesNumbers
        {
            get
            {
                // Starts as "Not used" followed by "1" to "30". The list is filtered only for a
                // ProtectionAndSecurity receiver; for any other receiver all 30 numbers stay.
                var zoneNumbers = new List<string>(from x in Enumerable.Range(1, 30) select x.ToString());

                zoneNumbers.Insert(0, Language.NotUse);

                if (ConfigProxy != null && ConfigProxy.Configuration.Radio.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.ProtectionAndSecurity) 
                    for (int i = 1; i <= 30; i++)
                    {
                    string zoneType = string.Empty;
                    // A zone type code missing from ZoneTypes is treated as the Unused text.
                    if (ConfigProxy != null && !ZoneTypes.TryGetValue((ZoneType)ConfigProxy.Configuration.Zones[i - 1].ZoneType, out zoneType))
                        ZoneTypes.TryGetValue(ZoneType.Unused, out zoneType);
                    
                    // Key fob or repeater zones cannot be terminals, and a zone cannot pair with
                    // itself.
                    if (zoneType == RemoteKeyOrRepeater ||
                        i == Number)
                    {
                        zoneNumbers.Remove(i.ToString()); continue;
                    }
                    // For a zone that already has a partner, the partner is removed from the list.
                    // The zone itself is also removed unless its partner is this zone, which keeps
                    // the current pair selectable. For example, with Number 5, a zone 3 holding 7
                    // removes "8" and "3", while a zone 4 holding 4 removes only "5".
                    if (ConfigProxy.Configuration.WLSSensorConfig != null && ConfigProxy.Configuration.WLSSensorConfig[i - 1].TerminalZoneNumber != 255)
                    {
                        zoneNumbers.Remove((ConfigProxy.Configuration.WLSSensorConfig[i - 1].TerminalZoneNumber + 1).ToString());
                        if (ConfigProxy.Configuration.WLSSensorConfig[i - 1].TerminalZoneNumber != Number - 1) zoneNumbers.Remove(i.ToString());
                    }
                }

                return zoneNumbers;
            }
        }

        /// <summary>
        /// terminalNo is zero-based; IsChangedType is raised so the view sees the partner's type
        /// reset.
        /// </summary>
        private void SetZoneToUnused(int terminalNo)
        {
            ConfigProxy.Configuration.Zones[terminalNo].ZoneType = (byte)ZoneType.Unused;
            OnPropertyChanged("IsChangedType");
        }

        /// <summary>
        /// terminalNo is the zero-based partner index. Any pairing that involves a key fob or
        /// repeater zone is undone by setting the terminal and sensor bytes to 255, and so is a
        /// 24-hour partner when this zone is neither 24-hour nor unused. Resetting this zone's own
        /// Type goes back through the Type setter, which raises EventTerminalChanged again.
        /// </summary>
        private void Chech24HourAndKeyFobZone(int terminalNo)
        {
            if (GetZoneType(terminalNo) == RemoteKeyOrRepeater)
            {
                ConfigProxy.Configuration.WLSSensorConfig[terminalNo].TerminalZoneNumber = 255;
                ConfigProxy.Configuration.WLSSensorConfig[terminalNo].WlsConfig = 255;
                SetZoneToUnused(terminalNo);
            }

            if (Type != Language.Zone24Hour && Type != Language.NotUsed)
            {
                if (GetZoneType(terminalNo) == Language.Zone24Hour)
                {
                    ConfigProxy.Configuration.WLSSensorConfig[terminalNo].TerminalZoneNumber = 255;
                    ConfigProxy.Configuration.WLSSensorConfig[terminalNo].WlsConfig = 255;
                    SetZoneToUnused(terminalNo);
                }
            }

            if (Type == RemoteKeyOrRepeater)
            {
                ConfigProxy.Configuration.WLSSensorConfig[Number - 1].TerminalZoneNumber = 255;
                ConfigProxy.Configuration.WLSSensorConfig[Number - 1].WlsConfig = 255;
                Type = Languages.Language.NotUsed;
            }
        }

        public string TerminalZoneNumber
        {
            get
            {
                // A pairing is stored on only one side. When this zone holds 255, the other zones
                // are searched for one pointing back here. For example, if zone 2 holds 4, the
                // view for Number 5 shows "2".
                if (ConfigProxy.Configuration.WLSSensorConfig == null)
                    return Language.NotUse;
                if (ConfigProxy.Configuration.WLSSensorConfig[Number - 1].TerminalZoneNumber == 255)
                {
                    for (int i = 0; i < 30; i++)
                    {
                        if (ConfigProxy.Configuration.WLSSensorConfig[i].TerminalZoneNumber == Number - 1)
                            return (i + 1).ToString();
                    }
                    return Language.NotUse;
                }
                return (ConfigProxy.Configuration.WLSSensorConfig[Number - 1].TerminalZoneNumber + 1).ToString();
            }
            set
            {
                // Empty or "Not used" clears the link. Text that does not parse changes nothing,
                // but the notifications and event below still fire.
                if (string.IsNullOrEmpty(value) || value == Language.NotUse)
                {
                    ConfigProxy.Configuration.WLSSensorConfig[Number - 1].TerminalZoneNumber = 255;
                }
                else
                {
                    int terminalNumber;
                    if (int.TryParse(value, out terminalNumber))
                    {
                        // Stored zero-based, and the partner is then checked for key fob and
                        // 24-hour conflicts.
                        ConfigProxy.Configuration.WLSSensorConfig[Number - 1].TerminalZoneNumber = (byte)(terminalNumber - 1);
                        Chech24HourAndKeyFobZone(terminalNumber - 1);
                    }
                }
                OnPropertyChanged("IsChangedTerminalZoneNumber");
                OnPropertyChanged("IsTerminalEnabled");
                if (EventTerminalChanged != null)
                    EventTerminalChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }

        public string OriginalTerminalZoneNumber
        {
            get
            {
                // Mirrors the TerminalZoneNumber getter on the original configuration, returning
                // "Not used" when there is no original or no sensor array.
                Lun19ConfigurationProxy original = ConfigProxy.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy;
                if (original == null || original.Configuration.WLSSensorConfig == null)
                    return Language.NotUse;
                if (original.Configuration.WLSSensorConfig[Number - 1].TerminalZoneNumber == 255)
                {
                    for (int i = 0; i < 30; i++)
                    {
                        if (original.Configuration.WLSSensorConfig[i].TerminalZoneNumber == Number - 1)
                            return (i + 1).ToString();
                    }
                    return Language.NotUse;
                }
                return (original.Configuration.WLSSensorConfig[Number - 1].TerminalZoneNumber + 1).ToString();
            }
        }

        public bool IsChangedTerminalZoneNumber
        {
            // Compares display strings, so a link stored on either side of a pair reads the same.
            get { return !TerminalZoneNumber.Equals(OriginalTerminalZoneNumber); }
        }

        public override List<string> Types
        {
            get
            {
                // Starts from the base list and removes entries by receiver type. For a
                // ProtectionAndSecurity receiver, a paired zone loses the key fob or repeater
                // type, and a zone that can be inverted also loses fire type 5. RC_60_9 is kept
                // only for Crow, ZoneRepeater only for the five Astra, Rielta RK and Ajax
                // receivers, and RepeaterSH_L19 only for R433M_Rielta.
                List<string> types = base.Types;

                byte receiverType = ConfigProxy.Configuration.Radio.WirelessZonesRecieverType;
                if (TerminalZoneNumber != Language.NotUse && receiverType == (byte)WirelesRecieverTypeEnum.ProtectionAndSecurity)
                {
                    types = types.Where(x => x != RemoteKeyOrRepeater).ToList();
                }
                if (IsInverseEnabled && receiverType == (byte)WirelesRecieverTypeEnum.ProtectionAndSecurity)
                {
                    types = types.Where(x => x != RemoteKeyOrRepeater).ToList();
                    types = types.Where(x => x != Language.ZoneFire_5).ToList();
                }
                if (receiverType != (byte)WirelesRecieverTypeEnum.Crow)
                {
                    types = types.Where(x => x != Language.RC_60_9).ToList();
                }
                if (receiverType != (byte)WirelesRecieverTypeEnum.Astra && receiverType != (byte)WirelesRecieverTypeEnum.AstraRimNew
                    && receiverType != (byte)WirelesRecieverTypeEnum.RieltaRk && receiverType != (byte)WirelesRecieverTypeEnum.RieltaRkAxsem
                    && receiverType != (byte)WirelesRecieverTypeEnum.Ajax)
                {
                    types = types.Where(x => x != Language.ZoneRepeater).ToList();
                }
                if (receiverType != (byte)WirelesRecieverTypeEnum.R433M_Rielta)
                {
                    types = types.Where(x => x != Language.RepeaterSH_L19).ToList();
                }

                return types;
            }

            // Stores the list unfiltered; the getter recomputes the filtered list on every read.
            set { _types = value;  }
        }

        public override string Type
        {
            get
            {
                // Checked against the stored _types rather than the filtered Types. A type missing
                // from it is reset to NotUsed through the setter, so this read writes to the
                // configuration.
                if (_types.Contains(base.Type))
                    return base.Type;
                Type = Language.NotUsed;
                return Language.NotUsed;
            }
            set
            {
                base.Type = value;
                if (value != Language.Zone24Hour && value != Language.NotUsed)
                {
                    // Only a paired zone has a partner to check; for example, the text "8" gives
                    // partner index 7.
                    if(TerminalZoneNumber != Language.NotUse)
                        Chech24HourAndKeyFobZone(int.Parse(TerminalZoneNumber) - 1);
                }
                if (EventTerminalChanged != null)
                    EventTerminalChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }

        public bool Inverse
        {
            get
            {
                // Bit 2 (0x04) of WlsConfig holds the inverse flag; without a proxy the result is
                // false.
                return ConfigProxy != null && (ConfigProxy.Configuration.WLSSensorConfig[Number - 1].WlsConfig & 0x04) > 0;
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.WLSSensorConfig[Number - 1].WlsConfig |= 0x04;
                }
                else
                {
                    // 0xFB clears only bit 2 and keeps the sensitivity bits.
                    ConfigProxy.Configuration.WLSSensorConfig[Number - 1].WlsConfig &= 0xFB;
                }
                OnPropertyChanged("IsChangedInverse");
            }
        }

        public bool OriginalInverse
        {
            get
            {
                Lun19ConfigurationProxy original = ConfigProxy.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy;
                return original != null && (original.Configuration.WLSSensorConfig[Number - 1].WlsConfig & 0x04) > 0;
            }
        }

        public bool IsChangedInverse
        {
            get { return !Inverse.Equals(OriginalInverse); }
        }

        public bool TerminalDescription
        {
            get
            {
                // True only on the target side of a pairing: this zone holds no link of its own,
                // but another zone points to it. A missing sensor array gives false.
                if (ConfigProxy.Configuration.WLSSensorConfig != null && ConfigProxy.Configuration.WLSSensorConfig[Number - 1].TerminalZoneNumber == 255)
                {
                    for (int i = 0; i < 30; i++)
                    {
                        if (ConfigProxy.Configuration.WLSSensorConfig[i].TerminalZoneNumber == Number - 1)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        public bool IsTerminalEnabled
        {
            get
            {
                // A key fob or repeater zone cannot be paired, so reading this property clears its
                // terminal and sensor bytes.
                if (Type == RemoteKeyOrRepeater)
                {
                    ConfigProxy.Configuration.WLSSensorConfig[Number - 1].TerminalZoneNumber = 255;
                    ConfigProxy.Configuration.WLSSensorConfig[Number - 1].WlsConfig = 255;
                    return false;
                }
                return !TerminalDescription;
            }
        }

        public bool IsInverseEnabled
        {
            get
            {
                // The inverse option is available only on the target side of an existing pair.
                return !IsTerminalEnabled && TerminalZoneNumber != Language.NotUse;
            }
        }

        public bool IsRepeaterEnabled
        {
            get
            {
                // For the five Astra, Rielta RK and Ajax receivers, any zone that is not itself a
                // repeater may pick one. A repeater zone has its own link cleared to 255 as this
                // property is read. Other receivers get false.
                byte receiverType = ConfigProxy.Configuration.Radio.WirelessZonesRecieverType;
                if (receiverType == (byte)WirelesRecieverTypeEnum.Astra ||
                    receiverType == (byte)WirelesRecieverTypeEnum.AstraRimNew ||
                    receiverType == (byte)WirelesRecieverTypeEnum.RieltaRk ||                    
                    receiverType == (byte)WirelesRecieverTypeEnum.RieltaRkAxsem ||
                    receiverType == (byte)WirelesRecieverTypeEnum.Ajax)
                {
                    int i = Number - 1;
                    string zoneType = GetZoneType(i);
                    if (zoneType != Language.ZoneRepeater)
                        return true;
                    ConfigProxy.Configuration.WirelessZoneRetranslatorId[i] = 255;
                }
                return false;
            }
        }

        public List<string> RepeaterZonesNumberList
        {
            get
            {
                // Holds "Not used" plus the one-based numbers of zones typed as ZoneRepeater, for
                // the five repeater-capable receivers only. The result is also kept in
                // _zoneNumbers for RepeaterZoneNumber.
                _zoneNumbers = new List<string> { Language.NotUse };

                int zoneCount = 30;
                byte receiverType = ConfigProxy.Configuration.Radio.WirelessZonesRecieverType;
                if (receiverType == (byte)WirelesRecieverTypeEnum.Astra ||
                    receiverType == (byte)WirelesRecieverTypeEnum.AstraRimNew ||
                    receiverType == (byte)WirelesRecieverTypeEnum.RieltaRk ||                    
                    receiverType == (byte)WirelesRecieverTypeEnum.RieltaRkAxsem ||
                    receiverType == (byte)WirelesRecieverTypeEnum.Ajax)
                {
                    for (int i = 0; i < zoneCount; i++)
                    {
                        if (GetZoneType(i) != Language.ZoneRepeater)
                            continue;
                        _zoneNumbers.Add((i + 1).ToString());
                    }
                }
                return _zoneNumbers;
            }
        }

        public string RepeaterZoneNumber
        {
            get
            {
                byte receiverType = ConfigProxy.Configuration.Radio.WirelessZonesRecieverType;
                if (receiverType == (byte)WirelesRecieverTypeEnum.Astra ||
                    receiverType == (byte)WirelesRecieverTypeEnum.AstraRimNew ||
                    receiverType == (byte)WirelesRecieverTypeEnum.RieltaRk ||                    
                    receiverType == (byte)WirelesRecieverTypeEnum.RieltaRkAxsem ||
                    receiverType == (byte)WirelesRecieverTypeEnum.Ajax)
                {
                    int i = Number - 1;
                    byte retranslatorId = ConfigProxy.Configuration.WirelessZoneRetranslatorId[i];
                    // A stored repeater that is no longer a repeater zone is cleared to 255 on
                    // read. For example, id 4 shows "5" only while zone 5 is still a repeater.
                    if (retranslatorId < 255)
                    {
                        string value = (retranslatorId + 1).ToString();
                        if (_zoneNumbers.Exists(x => x == value))
                            return value;
                        ConfigProxy.Configuration.WirelessZoneRetranslatorId[i] = 255;
                        return Language.NotUse;
                    }
                }
                return Language.NotUse;
            }
            set
            {
                int number = Number - 1;
                if (value != Language.NotUse)
                {
                    // Stored zero-based, so "5" becomes 4.
                    ConfigProxy.Configuration.WirelessZoneRetranslatorId[number] = (byte)(int.Parse(value) - 1);
                }
                else ConfigProxy.Configuration.WirelessZoneRetranslatorId[number] = 255;
                
                OnPropertyChanged("IsChangedRepeaterZoneNumber");
            }
        }

        public string OriginalRepeaterZoneNumber
        {
            get
            {
                // Uses the original receiver type and does not check the repeater list, so it
                // returns the stored value as it was loaded.
                byte receiverType = ConfigProxyOrig.Configuration.Radio.WirelessZonesRecieverType;

                if (receiverType == (byte)WirelesRecieverTypeEnum.Astra ||
                    receiverType == (byte)WirelesRecieverTypeEnum.AstraRimNew ||
                    receiverType == (byte)WirelesRecieverTypeEnum.RieltaRk || 
                    receiverType == (byte)WirelesRecieverTypeEnum.RieltaRkAxsem ||
                    receiverType == (byte)WirelesRecieverTypeEnum.Ajax)
                {
                    int i = Number - 1;
                    byte retranslatorId = ConfigProxyOrig.Configuration.WirelessZoneRetranslatorId[i];
                    if (retranslatorId < 255)
                    {
                        return (retranslatorId + 1).ToString();
                    }
                }
                return Language.NotUse;
            }
        }

        public bool IsChangedRepeaterZoneNumber
        {
            get { return !RepeaterZoneNumber.Equals(OriginalRepeaterZoneNumber); }
        }
    }
}
