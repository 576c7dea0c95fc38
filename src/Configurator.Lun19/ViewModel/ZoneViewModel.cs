/*
 * Binds one zone of a Lun19 configuration to the view: type, group, silent flag, hex radio ID, a
 * decimal Crow-style ID and an info text, each with its original value and a changed flag. Number
 * is one-based and the accessors index Zones[Number - 1]. The static ZoneTypes table and the
 * RemoteKeyOrRepeater label are rewritten by the constructor and by GetZoneType according to the
 * receiver type, and Types filters the offered choices by receiver type and for zones above 30.
 * Validation runs through IDataErrorInfo for ZoneInfo and NewRadioId, and only while the receiver
 * is R433 or Crow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Configurator.Lun19.Model.Enum;
using Languages;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11.Model;
using Configurator.Lun19.Model;
using NorbeRex.SharedResources;
using NorbeRex.Lun11.Extensions;

namespace NorbeRex.Lun19.ViewModel
{
    public class ZoneViewModel : DecoratorViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        private Lun19ConfigurationProxy ConfigProxy { get { return _model as Lun19ConfigurationProxy; } }
        private Lun19ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy; } }
        private string _tmpId = string.Empty;

        /// <summary>
        /// Static, so every zone view model shares it; the Keychain text is replaced at run time,
        /// and lookups by display name depend on the last receiver-type switch that ran.
        /// </summary>
        public static Dictionary<ZoneType, string> ZoneTypes = new Dictionary<ZoneType, string>
        {
            { ZoneType.Unused,       Language.NotUsed },
            { ZoneType.Alarm,        Language.ZoneAlarm },
            { ZoneType.Alarm24,      Language.Zone24Hour },
            { ZoneType.Delayed,      Language.ZoneDelayed },
            { ZoneType.Passage,      Language.ZonePassage },
            { ZoneType.Fire,         Language.ZoneFire_5 },
            { ZoneType.StayAtHome,   Language.ZoneStayAtHome_6 },
            { ZoneType.SilentAlarm,  Language.ZoneDelayedAlarm },
            { ZoneType.Keychain,     Language.Keychain_8 },
            { ZoneType.RC_60,        Language.RC_60_9 },
            { ZoneType.ThroughAlarm, Language.ZoneThroughOrAlarm },
            { ZoneType.Repeater,     Language.ZoneRepeater },
            { ZoneType.RepeaterSH,   Language.RepeaterSH_L19 }
        };

        /// <summary>
        /// Per-instance choice list copied from ZoneTypes in the constructor and then adjusted by
        /// Types.
        /// </summary>
        protected List<string> _types;
        /// <summary>
        /// Current display text of the Keychain entry, used by Types to drop it from the choices of
        /// zones above 30.
        /// </summary>
        public static string RemoteKeyOrRepeater;

        
        public ZoneViewModel(BaseLun11ConfigurationProxy model, int number)
            : base(model)
        {
            // Here number is one-based, so only zones 1 to 30 rewrite the Keychain label.
            if (number <= 30)
            {
                switch (ConfigProxy.Configuration.Radio.WirelessZonesRecieverType)
                {
                    case (byte)WirelesRecieverTypeEnum.R433:
                        // Trim removes any of '1', '-' and space from both ends of the repeater
                        // label before "-FW" is appended.
                        string RepeaterFW = Language.ZoneRepeater.Trim(new char[] { '1', '1', '-', ' ' }) + "-FW";
                        ZoneTypes[ZoneType.Keychain] = Language.Keychain_8 + "/" + RepeaterFW;
                        RemoteKeyOrRepeater = Language.Keychain_8 + "/" + RepeaterFW;
                        break;
                    default:
                        ZoneTypes[ZoneType.Keychain] = Language.Keychain_8;
                        RemoteKeyOrRepeater = Language.Keychain_8;
                        break;
                }
            }

            _types = new List<string>(ZoneTypes.Values);
            // Number has to be set before the Group self-assignment below: its getter clamps a
            // stored group above 2 down to 2, and the setter writes the result back.
            Number = number;

            // Update Group 
            Group = Group;
            Update();
        }

        public int Number { get; set; }

        /// <summary>
        /// RC_60 is offered only for CR_W_96, the plain repeater only for the five types listed
        /// below, and RepeaterSH only for R433. Zones above 30 additionally lose fire, keychain,
        /// repeater and RC_60 entries, e.g. zone 31 on R433 is offered neither repeater.
        /// </summary>
        public virtual List<string> Types
        {
            get
            {
                switch (ConfigProxy.Configuration.Radio.WirelessZonesRecieverType)
                {
                    case (byte)WirelesRecieverTypeEnum.CR_W_96:
                        if (!_types.Contains(Language.RC_60_9)) _types.Add(Language.RC_60_9);
                        break;
                    default:
                        _types.Remove(Language.RC_60_9);
                        break;
                }
                switch (ConfigProxy.Configuration.Radio.WirelessZonesRecieverType)
                {
                    case (byte)WirelesRecieverTypeEnum.Silver:
                    case (byte)WirelesRecieverTypeEnum.Arktur:
                    case (byte)WirelesRecieverTypeEnum.Gart4:
                    case (byte)WirelesRecieverTypeEnum.R868M_Rielta:
                    case (byte)WirelesRecieverTypeEnum.R433M_Rielta:
                        if (!_types.Contains(Language.ZoneRepeater)) _types.Add(Language.ZoneRepeater);
                        break;
                    default:
                        // Where plus ToList replaces _types with a new list, so a list handed out
                        // earlier keeps its old contents.
                        _types = _types.Where(x => x != Language.ZoneRepeater).ToList();
                        break;
                }
                if (ConfigProxy.Configuration.Radio.WirelessZonesRecieverType != (byte)WirelesRecieverTypeEnum.R433)
                {
                    _types = _types.Where(x => x != Language.RepeaterSH_L19).ToList();
                }
                else if (!_types.Contains(Language.RepeaterSH_L19)) _types.Add(Language.RepeaterSH_L19);

                return Number <= 30 ? _types : _types.Where(x => x != Language.ZoneFire_5 && x != RemoteKeyOrRepeater && x != Language.Keychain_8 && x != Language.ZoneRepeater && x != Language.RepeaterSH_L19 && x != Language.RC_60_9).ToList();
            }
            set { _types = value; }
        }

        /// <summary>
        /// number is a zero-based index here. A stored type missing from ZoneTypes yields null,
        /// because TryGetValue resets text on a miss.
        /// </summary>
        protected string GetZoneType(int number)
        {
            string text;
            ZoneTypes.TryGetValue(ZoneType.Unused, out text);
            if (ConfigProxy != null)
            {
                var zoneType = (ZoneType)ConfigProxy.Configuration.Zones[number].ZoneType;
                // Because number is zero-based, this branch covers indices 0 through 30.
                if (number <= 30)
                {
                    switch (ConfigProxy.Configuration.Radio.WirelessZonesRecieverType)
                    {
                        case (byte)WirelesRecieverTypeEnum.R433:
                            // Under R433 a stored Repeater is shown as RepeaterSH; the Type setter
                            // maps RepeaterSH back, so the stored byte stays Repeater.
                            if (zoneType == ZoneType.Repeater)
                            {
                                zoneType = ZoneType.RepeaterSH;
                            }
                            string RepeaterFW = Language.ZoneRepeater.Trim(new char[] { '1', '1', '-', ' ' }) + "-FW";
                            ZoneTypes[ZoneType.Keychain] = Language.Keychain_8 + "/" + RepeaterFW;
                            RemoteKeyOrRepeater = Language.Keychain_8 + "/" + RepeaterFW;
                            break;
                        default:
                            ZoneTypes[ZoneType.Keychain] = Language.Keychain_8;
                            RemoteKeyOrRepeater = Language.Keychain_8;
                            break;
                    }
                }
                ZoneTypes.TryGetValue(zoneType, out text);
            }
            return text;
        }

        public virtual string Type
        {
            get
            {
                return GetZoneType(Number - 1);
            }
            set
            {
                var oldType = (ZoneType)ConfigProxy.Configuration.Zones[Number - 1].ZoneType;
                // A null selection is stored as Unused.
                if (value == null) value = Language.NotUsed;

                var newType = ZoneTypes.FindKeyByValue(value);

                // RepeaterSH is never written to the model; it is stored as Repeater.
                if (newType == ZoneType.RepeaterSH)
                {
                    newType = ZoneType.Repeater;
                }

                ConfigProxy.Configuration.Zones[Number - 1].ZoneType = (byte)newType;
                if (oldType != newType)
                {
                    // The radio ID is cleared on a change when either side is Unused, the old type
                    // was Keychain, or the new type is Keychain; e.g. Alarm to Fire keeps it,
                    // while Unused to Alarm and Alarm to Keychain clear it.
                    if (!((oldType != ZoneType.Unused) && (newType != ZoneType.Unused) && (oldType != ZoneType.Keychain)) || newType == ZoneType.Keychain)
                    {
                        RadioId = string.Empty;
                        OnPropertyChanged("RadioId"); 
                    }
                }

                OnPropertyChanged("IsChangedType");
                // Every set, even to the same type, turns Silent on for 24-hour zones and off for
                // any other type.
                Silent = newType == ZoneType.Alarm24 ;
                OnPropertyChanged("Silent");
            }
        }

        /// <summary>
        /// Radio IDs are not editable for Crow and R433M_Rielta receivers.
        /// </summary>
        public bool CanEditRadioId
        {
            get
            {
                WirelesRecieverTypeEnum wirelesType = (WirelesRecieverTypeEnum)ConfigProxy.Configuration.Radio.WirelessZonesRecieverType;
                return (wirelesType != WirelesRecieverTypeEnum.Crow)
                       &&
                       (wirelesType != WirelesRecieverTypeEnum.R433M_Rielta);
            }
        }

        public bool Silent
        {
            // Stored as a byte: 1 means silent, anything else reads as false.
            get { return ConfigProxy.Configuration.Zones[Number-1].Silent == 1; }
            set
            {
                if (value)
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.Zones[Number-1].Silent = 1;
                }
                else
                {
                    if (ConfigProxy != null) ConfigProxy.Configuration.Zones[Number-1].Silent = 0;
                }
                OnPropertyChanged("IsChangedSilent");
            }
        }

        /// <summary>
        /// Stored zero-based (0..2) and shown one-based (1..3); the getter also writes the clamped
        /// value into the model, and a null proxy reads as 0.
        /// </summary>
        public byte Group
        {
            get
            {
                if (ConfigProxy != null && ConfigProxy.Configuration.Zones[Number - 1].Group > 2)
                {
                    ConfigProxy.Configuration.Zones[Number - 1].Group = 2;
                }
                return ConfigProxy != null ? (byte)(ConfigProxy.Configuration.Zones[Number-1].Group + 1) : (byte)0;
            }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Zones[Number-1].Group = (byte)(value - 1);
                OnPropertyChanged("IsChangedGroup");
            }
        }

        /// <summary>
        /// Shown as eight hex digits, e.g. 0x00ABCDEF as "00ABCDEF"; both 0 and all ones read as
        /// empty, and zones 33 and above always read empty.
        /// </summary>
        public string RadioId
        {
            get
            {
                if (ConfigProxy != null && Number < 33)
                {
                    uint configId = ConfigProxy.Configuration.Zones[Number - 1].RadioID;

                    return (configId == uint.MaxValue || configId == 0) ? string.Empty : configId.ToString("X8");
                }
                else
                    return string.Empty;
            }
            set
            {
                if (ConfigProxy != null && Number < 33)
                {
                    // An empty value stores all ones; any other text is parsed as hex, and parse
                    // errors are not caught here.
                    ConfigProxy.Configuration.Zones[Number - 1].RadioID = 
                        string.IsNullOrEmpty(value) ? uint.MaxValue : uint.Parse(value, System.Globalization.NumberStyles.AllowHexSpecifier);
                }
                OnPropertyChanged("IsChangedRadioId");
            }
        }

        public virtual String OriginalRadioId
        {
            get
            {
                if (ConfigProxy != null && Number < 33)
                {
                    uint configId = ConfigProxyOrig.Configuration.Zones[Number - 1].RadioID;

                    return (configId == uint.MaxValue || configId == 0) ? string.Empty : configId.ToString("X8");
                }
                else
                    return string.Empty;

            }
        }

        public bool IsChangedRadioId { get { return !RadioId.Equals(OriginalRadioId); } }


        /// <summary>
        /// IDataErrorInfo indexer: returns null, meaning no error, for any receiver other than R433
        /// and Crow, and for columns other than the two below.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (ConfigProxy.Configuration.Radio.WirelessZonesRecieverType != (byte)WirelesRecieverTypeEnum.R433 && ConfigProxy.Configuration.Radio.WirelessZonesRecieverType != (byte)WirelesRecieverTypeEnum.Crow) return null;
                #region ZoneInfo
                    if (columnName == "ZoneInfo")
                    {
                        Lun19Configuration config = ConfigProxy.Configuration;
                        // The 63-character limit matches the ZoneInfo setter, which only stores
                        // texts shorter than 64.
                        if (config.Zones[Number - 1].Info.Length > 63)
                            return @"@&&&&?????????????";
                    }
                #endregion
                #region NewRadioId
                    if (columnName == "NewRadioId")
                    {
                        if (NewRadioId.Length == 0) return null;
                        try
                        {
                            // NewRadioId is validated as a decimal number in the range 1 to
                            // 0xFFFFFE.
                            uint newId = uint.Parse(NewRadioId);
                            int index = Number-1;
                            Lun19Configuration config = ConfigProxy.Configuration;

                            if (newId < 1 || newId > 0xFFFFFE)
                                return Language.EnterNumberRange;

                            //check ID on unicalness
                            uint radioId = config.Zones[index].RadioID & 0xFFFFFF00;
                            // Compares the upper three bytes of this zone's stored ID, not newId,
                            // with those of zones 0 to 29, skipping zones whose low byte is 0xFF,
                            // which includes unset all-ones IDs; e.g. 0x12345602 and 0x12345607
                            // collide.
                            for (int zone = 0; zone < 30; zone++)
                            {
                                if (zone == index)
                                    continue;
                                if ((config.Zones[zone].RadioID & 0x000000FF) == 0xFF)
                                    continue;
                                if ((config.Zones[zone].RadioID & 0xFFFFFF00) == radioId)
                                {
                                    return Language.DevIdExists;
                                }
                            }
                        }
                        catch (FormatException)
                        {
                            // Non-numeric text gives the allowed-characters message.
                            return Language.InvalidCharactersAllowedNum;
                        }
                        catch (OverflowException)
                        {
                            // Numbers beyond uint range give the same range message as
                            // out-of-range values.
                            return Language.EnterNumberRange;
                        }
                    }
                #endregion
                return null;
            }
        }

        /// <summary>
        /// Raised with the zero-based zone index after every NewRadioId assignment, whether or not
        /// the model changed.
        /// </summary>
        public event EventHandler<NorbeRex.SharedResources.GenericEventArgs<int>> EventIdCrowChanged;

        /// <summary>
        /// For Crow the stored ID carries the number in its upper three bytes in reversed order; on
        /// a little-endian machine 0x56341204 decodes to 0x123456. For other receivers, for unset
        /// IDs and after parse errors, the getter returns the last typed text.
        /// </summary>
        public string NewRadioId
        {
            get
            {
                Lun19Configuration config = ConfigProxy.Configuration;
                try
                {
                    if (ConfigProxy != null && config.Zones != null && config.Zones.Count() != 0)
                    {
                        string num = _tmpId;
                        uint id = config.Zones[Number - 1].RadioID;
                        if (config.Radio.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Crow)
                        {
                            if (id != 0xFFFFFFFF)
                            {
                                // Text above 0xFFFFFE was never stored, so it is returned as typed
                                // and stays visible for validation.
                                if (_tmpId.Length > 0 && uint.Parse(_tmpId) > 0xFFFFFE)
                                {
                                    return _tmpId;
                                }
                                byte[] crId = BitConverter.GetBytes(id);
                                var crowIdByte = new[] {crId[3], crId[2], crId[1], (byte) 0x00};
                                num = BitConverter.ToUInt32(crowIdByte, 0).ToString();
                            }
                        }
                        return num;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
                return _tmpId;
            }
            set
            {
                _tmpId = value;
                int index = Number - 1;
                Lun19Configuration config = ConfigProxy.Configuration;
                if (config.Radio.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Crow)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(value))
                            config.Zones[index].RadioID = uint.MaxValue;
                        else
                        {
                            // Values above 0xFFFFFE are kept only in _tmpId, and parse errors are
                            // swallowed, so the model keeps its previous ID in both cases.
                            if (uint.Parse(value) <= 0xFFFFFE)
                            {
                                byte[] id = BitConverter.GetBytes(uint.Parse(value));
                                // Packs the zone index into the low byte and the number's three
                                // bytes reversed above it: with 0x123456 at index 4, the bytes 04
                                // 12 34 56 give 0x56341204 on a little-endian machine.
                                byte[] crowIdByte = new[] {(byte) index, id[2], id[1], id[0]};
                                config.Zones[index].RadioID = BitConverter.ToUInt32(crowIdByte, 0);
                            }
                        }
                    }
                    catch (FormatException)
                    {
                    }
                    catch (OverflowException)
                    {
                    }
                }
                OnPropertyChanged("IsChangedNewRadioId");
                if (EventIdCrowChanged != null) EventIdCrowChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }

        /// <summary>
        /// Decodes the original proxy's ID the same way as NewRadioId; it is empty for non-Crow
        /// receivers, for unset IDs and when the original proxy is null.
        /// </summary>
        public String OriginalNewRadioId
        {
            get
            {
                Lun19Configuration cfg = ConfigProxyOrig != null ? ConfigProxyOrig.Configuration : null;

                if (ConfigProxyOrig != null && cfg.Zones != null && cfg.Zones.Count() != 0)
                {
                    string num = string.Empty;
                    uint id = cfg.Zones[Number - 1].RadioID;
                    if (cfg.Radio.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Crow)
                    {
                        if (id != 0xFFFFFFFF)
                        {
                            byte[] crId = BitConverter.GetBytes(id);
                            var crowIdByte = new[] {crId[3], crId[2], crId[1], (byte) 0x00};
                            num = BitConverter.ToUInt32(crowIdByte, 0).ToString();
                        }
                    }
                    return num;
                }
                else
                    return string.Empty;
            }
        }

        public bool IsChangedNewRadioId
        {
            get { return !NewRadioId.Equals(OriginalNewRadioId); }
        }

        /// <summary>
        /// The stored string holds UTF-8 bytes as Encoding.Default characters, and the getter
        /// converts them back to text.
        /// </summary>
        public string ZoneInfo
        {
            get
            {
                string info = ConfigProxy.Configuration.Zones[Number - 1].Info;
                if (info != null)
                {
                    byte[] ByteInfo = Encoding.Default.GetBytes(info);
                    return Encoding.UTF8.GetString(ByteInfo);
                }
                else return String.Empty;
            }
            set 
            {
                // The length is measured after re-encoding, so with a single-byte Encoding.Default
                // a character that takes two UTF-8 bytes counts as two; a text at 64 or more
                // leaves the stored info unchanged.
                string tmp = Encoding.Default.GetString(Encoding.UTF8.GetBytes(value));
                if (tmp.Length < 64) ConfigProxy.Configuration.Zones[Number - 1].Info = Encoding.Default.GetString(Encoding.UTF8.GetBytes(value));
                OnPropertyChanged("IsChangedZoneInfo");
            }
        }

        public string OriginalZoneInfo
        {
            get
            {
                string info = ConfigProxyOrig.Configuration.Zones[Number - 1].Info;
                if (info != null)
                {
                    byte[] ByteInfo = Encoding.Default.GetBytes(info);
                    return Encoding.UTF8.GetString(ByteInfo);
                }
                else return String.Empty;
            }
        }

        public bool IsChangedZoneInfo { get { return !ZoneInfo.Equals(OriginalZoneInfo); } }

        /// <summary>
        /// Only refreshes bindings; no base update runs here.
        /// </summary>
        public override void Update()
        {
            UpdateBinding(this);
        }

        public String Error
        {
            // Queries the indexer with an empty column name, which matches neither checked column
            // and so returns null.
            get { return this[string.Empty]; }
        }

        /// <summary>
        /// One-based like Group, but read without the clamp.
        /// </summary>
        public byte OriginalGroup { get { return (byte)(ConfigProxyOrig.Configuration.Zones[Number-1].Group+1); } }
      
        public String OriginalType
        {
            get
            {
                string outInfo = string.Empty;
                // Falls back to the Unused text when the index is past the zone array or the
                // stored type is unlisted; a null original proxy gives an empty string.
                if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones.Length <= Number - 1 || !ZoneTypes.TryGetValue((ZoneType)ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType, out outInfo)))
                    ZoneTypes.TryGetValue(ZoneType.Unused, out outInfo);
                return outInfo;

            }
        }


        public bool IsChangedGroup { get { return !Group.Equals(OriginalGroup); } }

        public bool OriginalSilent
        {
            get
            {
                return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.Zones[Number-1].Silent == 1;
            }
        }

        public bool IsChangedSilent { get { return !Silent.Equals(OriginalSilent); } }

        public bool IsChangedType { get { return !Type.Equals(OriginalType); } }

        /// <summary>
        /// number is a position in ZoneTypes; an empty result leaves the type unchanged, otherwise
        /// the choice goes through the Type setter with all its side effects.
        /// </summary>
        public void SetZoneTypeByKeypress(int number)
        {
            string outInfo = ZoneTypes.GetValueByIndex(number);
            if (outInfo == string.Empty) return;
            Type = outInfo;
            OnPropertyChanged("Type");
        }
    }
}
