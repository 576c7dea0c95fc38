/*
 * Presents one wireless zone of a panel configuration for editing and reads and writes its fields
 * directly in the zone arrays of the working configuration proxy. Each editable property has an
 * Original counterpart that reads the same field from the original configuration proxy, and an
 * IsChanged property that compares the two. The constructor, GetZoneType and the Types filter all
 * depend on the configured receiver type; they rewrite labels in the static ZoneTypes dictionary
 * and in Rkf_R, so every instance shares those labels. Several getters also write to the
 * configuration, for example to clear links or zone masks, so reading a property can change data.
 * RepeaterZonesNumberList has to be read before RepeaterZoneNumber, because the latter checks
 * against the list the former stores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Lun25Extensions = NorbeRex.Lun25.Extensions.Lun25Extensions;
using ZoneType = NorbeRex.Lun25.Model.Enums.ZoneType;
using System.Globalization;
using NorbeRex.SharedResources;
using NorbeRex.Lun25.Model;
using Languages;
using System.Text.RegularExpressions;
using NorbeRex.Lun25.Model.Enums;

namespace NorbeRex.Lun25.ViewModel
{
    /// <summary>
    /// Reports validation errors through IDataErrorInfo, but only for the NewWirelesZoneID column
    /// and only when the receiver type is Crow.
    /// </summary>
    public class WirelesZoneGroupViewModel : DecoratorViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Maps each zone type to its localized label. Because the dictionary is static and
        /// instances rewrite the RadioKeyFob and Keypad entries, a label change made for one zone
        /// applies to all zones. Setters convert labels back to enum keys through FindKeyByValue,
        /// so two keys with the same label would resolve to whichever that helper finds.
        /// </summary>
        public static Dictionary<Model.Enums.ZoneType, string> ZoneTypes = new Dictionary<Model.Enums.ZoneType, string>
       {
            {Model.Enums.ZoneType.Unused, Language.NotUsed},
            {Model.Enums.ZoneType.Alarm24, Language.ZoneAlarm},
            {Model.Enums.ZoneType.Zone24, Language.Zone24Hour},
            {Model.Enums.ZoneType.Delayed, Language.ZoneDelayed},
            {Model.Enums.ZoneType.ThroughPassage, Language.ZonePassage},
            {Model.Enums.ZoneType.FireZone, Language.ZoneFire},
            {Model.Enums.ZoneType.StayAtHomeZone, Language.ZoneStayAtHome},
            {Model.Enums.ZoneType.RepeaterSH, Language.RepeaterSH},
            {Model.Enums.ZoneType.RadioKeyFob, Language.RadioKeyFob},
            {Model.Enums.ZoneType.DelayedOrAlarm, Language.ThroughPassageOrAlarm},
            {Model.Enums.ZoneType.RC60, Language.RC_60},
            {Model.Enums.ZoneType.ArmingTroughPassage, Language.ArmingTroughPassage},
            {Model.Enums.ZoneType.Repeater, Language.Repeater1},
            {Model.Enums.ZoneType.Keypad, Language.ZoneKeyboard},
        };

        /// <summary>
        /// Holds the full list of type labels, which the Types getter narrows down. Update fills it
        /// from the ZoneTypes values.
        /// </summary>
        protected List<string> _types;

        /// <summary>
        /// Translates the sensitivity byte stored in WLSSensorConf, which ranges from 0 to 2, into
        /// a label. The Sensivity getters return "0" for any byte outside this map.
        /// </summary>
        private static Dictionary<byte, string> _sensivityWlrZonesDictionary = new Dictionary<byte, string>
        {
            {0, Language.MinSensivity},
            {1, Language.LowSensivity},
            {2, Language.MaxSensivity}
        };

        /// <summary>
        /// Holds the radio key fob label currently in use, either plain or with the
        /// "/&lt;repeater&gt;-FW" suffix for Crow. Several filters and checks compare zone labels
        /// against it.
        /// </summary>
        private string Rkf_R;

        /// <summary>
        /// Holds the repeater choices that the last read of RepeaterZonesNumberList produced; the
        /// RepeaterZoneNumber getter checks the stored parent against this list.
        /// </summary>
        private List<string> _zoneNumbers;

        /// <summary>
        /// Holds the raw text last entered for NewWirelesZoneID, so text that fails to parse or is
        /// out of range can be shown back unchanged.
        /// </summary>
        private string _tmpId = string.Empty;

        private Lun25ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun25ConfigurationProxy; }
        }

        private Lun25ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun25ConfigurationProxy; }
        }

        /// <summary>
        /// The number argument is a zero-based index into WirelessZones. Number keeps it plus 18,
        /// so every "Number - 18" in this class gets the index back; NumberTxt shows both forms,
        /// for example index 2 gives "3 (20)".
        /// </summary>
        public WirelesZoneGroupViewModel(BaseLun25ConfigurationProxy model, int number)
            : base(model)
        {
            Number = number + 18;
            NumberTxt = string.Format("{0} ({1})", number + 1, number + 18);
            // Allocates the WirelessZones and EnableWirelesZones arrays when they are missing or
            // empty, so the indexing in the getters below does not fail on a fresh configuration.
            var config = ConfigProxy.Configuration;
            if (config != null && (config.WirelessZones == null || config.WirelessZones.Count() == 0))
                config.WirelessZones = new WirelesZone[Lun25Configuration.WirelessZonesCountConst];
            if (config != null && (config.EnableWirelesZones == null || config.EnableWirelesZones.Count() == 0))
                config.EnableWirelesZones = new UInt16[3];
            // An empty ID is written back through the setter, which stores UInt32.MaxValue as the
            // "no sensor" marker.
            if (string.IsNullOrEmpty(WirelesZoneID))
                WirelesZoneID = string.Empty;

            // Chooses the labels for the receiver type. Crow adds a firmware repeater suffix to
            // the key fob label, LunAir adds a reader suffix to the keypad label, and any other
            // receiver restores the plain labels. The static ZoneTypes therefore reflects
            // whichever instance was constructed last.
            if (config != null && config.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow)
            {
                // Builds the suffix by trimming the digits '1' and '4', '-' and spaces from both
                // ends of the Repeater1 label and then appending "-FW".
                string repeater = Language.Repeater1.Trim(new char[] { '1','4','-',' '}) + "-FW";
                ZoneTypes[Model.Enums.ZoneType.RadioKeyFob] = Language.RadioKeyFob + "/" + repeater;
                Rkf_R = Language.RadioKeyFob + "/" + repeater;
            }
            else
                if (config != null && config.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir)
                {
                    ZoneTypes[Model.Enums.ZoneType.Keypad] = Language.ZoneKeyboard + "/" + Language.ReaderLunAir;
                }
                else
                {
                    ZoneTypes[Model.Enums.ZoneType.RadioKeyFob] = Language.RadioKeyFob;
                    ZoneTypes[Model.Enums.ZoneType.Keypad] = Language.ZoneKeyboard;
                    Rkf_R = Language.RadioKeyFob;
                }

            // Update runs last, after the labels above are set, because it copies ZoneTypes into
            // _types.
            Update();
        }

        public int Number { get; set; }
        public string NumberTxt { get; set; }

        public List<string> SensivityList
        {
            get { return new List<string>(_sensivityWlrZonesDictionary.Values); }
        }

        /// <summary>
        /// Reading this property calls GetZoneType only for its side effect of refreshing the key
        /// fob label and Rkf_R. The value returned is always true.
        /// </summary>
        public bool EnabledType
        {
            get
            {
                GetZoneType(Number - 18);
                return true;
            }
        }

        /// <summary>
        /// An empty value stores UInt32.MaxValue. Any other value is parsed as hexadecimal with no
        /// prefix allowed, so "00ABCDEF" becomes 0x00ABCDEF. Text that is not hexadecimal or is
        /// longer than 32 bits makes uint.Parse throw.
        /// </summary>
        private void SetWirelesZoneId(string value, int zoneNumber)
        {
            if (ConfigProxy != null)
            {
                // Takes a ref to the array element so the SensorId assignment changes the stored
                // zone itself and not a copy of it.
                ref WirelesZone zone = ref ConfigProxy.Configuration.WirelessZones[zoneNumber];
                zone.SensorId = string.IsNullOrEmpty(value)
                    ? UInt32.MaxValue
                    : uint.Parse(value, System.Globalization.NumberStyles.AllowHexSpecifier);
            }
        }

        /// <summary>
        /// Shows the sensor ID as eight hex digits, or as empty when it is UInt32.MaxValue. For
        /// Ajax only the low 24 bits are kept, so 0x05ABCDEF is shown as "00ABCDEF".
        /// </summary>
        public string WirelesZoneID
        {
            get
            {
                var config = ConfigProxy.Configuration;
                if (ConfigProxy != null && config.WirelessZones != null && config.WirelessZones.Count() != 0)
                {
                    string wirelesZoneId = string.Empty;
                    uint sensorId = ConfigProxy.Configuration.WirelessZones[Number - 18].SensorId;
                    if (sensorId != UInt32.MaxValue)
                    {
                        if (ConfigProxy.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAjax) //переводим в формат 002921
                            sensorId = sensorId & 0xFFFFFF;
                        wirelesZoneId = sensorId.ToString("X8");
                    }
                    return wirelesZoneId;
                }
                else
                    return string.Empty;
            }
            set
            {
                SetWirelesZoneId(value, Number - 18);
                OnPropertyChanged("IsChangedWirelesZoneID");
            }
        }

        /// <summary>
        /// Decodes the original ID according to the original receiver type. Ajax is masked to 24
        /// bits and shown as hex. Crow is decoded to the decimal device number, the same way as in
        /// NewWirelesZoneID. All other receivers are shown as plain eight-digit hex.
        /// </summary>
        public string OriginalWirelesZoneID
        {
            get
            {
                var config = ConfigProxyOrig.Configuration;
                if (ConfigProxyOrig != null && config.WirelessZones != null && config.WirelessZones.Count() != 0)
                {
                    string wirelesZoneId = string.Empty;
                    uint sensorId = config.WirelessZones[Number - 18].SensorId;
                    if (sensorId != UInt32.MaxValue)
                    {
                        if (config.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAjax) //переводим в формат 002921
                        {
                            sensorId = sensorId & 0xFFFFFF;
                            wirelesZoneId = sensorId.ToString("X8");
                        }
                        else if (config.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow)
                        {
                            // For Crow, bits 8 to 31 hold the device number in reversed byte
                            // order. The bytes are reversed back into dest and the low byte, which
                            // holds the zone index, is dropped. For example 0x01000003 decodes to
                            // 1.
                            byte[] src = BitConverter.GetBytes(sensorId);
                            byte[] dest = new byte[4];
                            dest[0] = src[3];
                            dest[1] = src[2];
                            dest[2] = src[1];
                            dest[3] = 0;
                            uint res = BitConverter.ToUInt32(dest, 0);
                            wirelesZoneId = res.ToString();
                        }
                        else
                            wirelesZoneId = sensorId.ToString("X8");

                    }
                    return wirelesZoneId;
                }
                else
                    return string.Empty;
            }
        }

        public bool IsChangedWirelesZoneID
        {
            get { return !WirelesZoneID.Equals(OriginalWirelesZoneID); }
        }

        /// <summary>
        /// Checks an entered Crow device number. It must be a decimal value from 1 to 0xFFFFFE, and
        /// no other zone may already use it. Every other column, and every receiver that is not
        /// Crow, returns null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (ConfigProxy.Configuration.WirelessZonesRecieverType != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow)
                    return null;
                if (columnName == "NewWirelesZoneID")
                {
                    if (NewWirelesZoneID.Length == 0)
                        return null;
                    try
                    {
                        uint id =  uint.Parse(NewWirelesZoneID);
                        if (id < 1 || id > 0xFFFFFE)
                            return Language.EnterNumberRange;

                    }
                    catch (FormatException)
                    {
                        return Language.InvalidCharactersAllowedNum;
                    }
                    catch (OverflowException)
                    {
                        return Language.EnterNumberRange;
                    }

                    // Because the NewWirelesZoneID setter has already encoded the entered value
                    // into this zone's SensorId, the check compares the upper 24 bits of the
                    // stored IDs rather than the text.
                    int curZone = Number - 18;
                    var configp = ConfigProxy.Configuration;
                    uint idPrefix = configp.WirelessZones[curZone].SensorId & 0xFFFFFF00;

                    // Checks the first 30 zones and skips this zone. It also skips zones whose low
                    // byte is 0xFF, which includes empty IDs (UInt32.MaxValue).
                    for (int i = 0; i < 30; i++)
                    {
                        if (i == curZone)
                            continue;

                        if ((configp.WirelessZones[i].SensorId & 0xFF) == 0xFF)
                            continue;

                        if ((configp.WirelessZones[i].SensorId & 0xFFFFFF00) == idPrefix)
                            return Language.DevIdExists;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Passing an empty column name matches no column, so this returns null and no object-level
        /// error is ever reported.
        /// </summary>
        public string Error
        {
            get { return this[string.Empty]; }
        }

        /// <summary>
        /// Raised with the zone index after every NewWirelesZoneID assignment, whatever the
        /// receiver type, so listeners can react when a Crow ID changes.
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> EventIdCrowChanged;

        /// <summary>
        /// Shows the Crow device number in decimal. For any other receiver, or when no ID is
        /// stored, it returns the last entered text.
        /// </summary>
        public string NewWirelesZoneID
        {
            get
            {
                var config = ConfigProxy.Configuration;
                try
                {
                    if (ConfigProxy != null && config.WirelessZones != null && config.WirelessZones.Count() != 0)
                    {
                        string newWirelesZoneId = _tmpId;
                        uint sensorId = config.WirelessZones[Number - 18].SensorId;
                        if (config.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow)
                        {
                            if (sensorId != UInt32.MaxValue)
                            {
                                // When the entered number is above 0xFFFFFE the setter did not
                                // store it, so the raw text is returned instead of the older
                                // decoded ID and the validator can flag it. Text that fails to
                                // parse here falls through to the catch blocks and also returns
                                // _tmpId.
                                if (_tmpId.Length > 0 && uint.Parse(_tmpId) > 0xFFFFFE)
                                {
                                    return _tmpId;
                                }
                                byte[] src = BitConverter.GetBytes(sensorId);
                                byte[] dest = new byte[4];
                                dest[0] = src[3];
                                dest[1] = src[2];
                                dest[2] = src[1];
                                dest[3] = 0;
                                uint res = BitConverter.ToUInt32(dest, 0);
                                newWirelesZoneId = res.ToString();
                            }
                        }
                        return newWirelesZoneId;
                    }
                }
                catch (FormatException)
                { }
                catch (OverflowException)
                { }
                return _tmpId;
            }
            // Encodes a decimal Crow device number into SensorId. The low byte is the zone index,
            // and bits 8 to 31 hold the low three bytes of the number in reverse order. For
            // example, value 1 in zone 3 gives bytes 03 00 00 01, which is 0x01000003.
            set
            {
                _tmpId = value;// выполнив преобразование нужно вернуть значений как было
                int zoneNumber = Number - 18;
                var configp = ConfigProxy.Configuration;
                if (configp.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(value))
                            configp.WirelessZones[zoneNumber].SensorId = UInt32.MaxValue;
                        else
                        {
                            // An empty value clears the ID to UInt32.MaxValue. Values above
                            // 0xFFFFFE, and text that does not parse, leave SensorId unchanged.
                            // The text is still kept in _tmpId and the change events are still
                            // raised.
                            uint newSensorId = uint.Parse(value);
                            if (newSensorId <= 0xFFFFFE)
                            {
                                byte[] srcn = BitConverter.GetBytes(uint.Parse(value));
                                byte[] destn = new byte[4];
                                destn[0] = (byte)zoneNumber;
                                destn[3] = srcn[0];
                                destn[2] = srcn[1];
                                destn[1] = srcn[2];
                                configp.WirelessZones[zoneNumber].SensorId = BitConverter.ToUInt32(destn, 0);
                            }
                        }
                    }
                    catch (FormatException)
                    { }
                    catch (OverflowException)
                    { }
                }
                OnPropertyChanged("IsChangedNewWirelesZoneID");

                if (EventIdCrowChanged != null)
                    EventIdCrowChanged(this, new GenericEventArgs<int>(Number - 18));
            }
        }

        /// <summary>
        /// Decodes the original Crow ID in the same way as the NewWirelesZoneID getter, and returns
        /// empty for receivers that are not Crow or when the ID is UInt32.MaxValue.
        /// </summary>
        public string OriginalNewWirelesZoneID
        {
            get
            {
                var config = ConfigProxyOrig.Configuration;
                if (ConfigProxyOrig != null && config.WirelessZones != null && config.WirelessZones.Count() != 0)
                {
                    string newWirelesZoneId = string.Empty;
                    uint sensorId = config.WirelessZones[Number - 18].SensorId;
                    if (config.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow)
                    {
                        if (sensorId != UInt32.MaxValue)
                        {
                            byte[] src = BitConverter.GetBytes(sensorId);
                            byte[] dest = new byte[4];
                            dest[0] = src[3];
                            dest[1] = src[2];
                            dest[2] = src[1];
                            dest[3] = 0;
                            uint res = BitConverter.ToUInt32(dest, 0);
                            newWirelesZoneId = res.ToString();
                        }
                    }
                    return newWirelesZoneId;
                }
                else
                    return string.Empty;
            }
        }

        public bool IsChangedNewWirelesZoneID
        {
            get { return !NewWirelesZoneID.Equals(OriginalNewWirelesZoneID); }
        }


        /// <summary>
        /// Zones numbered above 32 use ArmReadyBypassZoneMaskEx at bit Number - 33, where a set bit
        /// means false; Number 35, for example, uses bit 2. Lower zones use ArmReadyBypassZoneMask
        /// at the bit from zoneIndex32(Number - 1), where a set bit means true. The setter follows
        /// the same inverted rule for each mask.
        /// </summary>
        public bool ArmReadyBypass
        {
            get
            {
                if (Number > 32)
                    return (ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx & (1 << (Number - 33))) == 0;
                else
                    return (ConfigProxy.Configuration.ArmReadyBypassZoneMask >> Lun25Extensions.zoneIndex32(Number - 1) &
                        0x0001u) == 0x0001u;
            }
            set
            {
                if (value)
                {
                    if (ConfigProxy != null)
                    {
                        if (Number > 32)
                            ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx &= ~(1U << (Number - 33));
                        else
                            ConfigProxy.Configuration.ArmReadyBypassZoneMask |= 1U << Lun25Extensions.zoneIndex32(Number - 1);
                    }
                }
                else
                {
                    if (ConfigProxy != null)
                    {
                        if (Number > 32)
                            ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx |= 1U << (Number - 33);
                        else
                            ConfigProxy.Configuration.ArmReadyBypassZoneMask &= ~(1U << Lun25Extensions.zoneIndex32(Number - 1));
                    }
                }
                OnPropertyChanged("IsChangedArmReadyBypass");
            }
        }

        /// <summary>
        /// XORs the working and original masks and tests only this zone's bit, choosing the mask
        /// and bit position the same way ArmReadyBypass does.
        /// </summary>
        public bool IsChangedArmReadyBypass
        {
            get
            {
                if (ConfigProxy == null)
                    return false;
                if (Number > 32)
                    return ((ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx ^ ConfigProxyOrig.Configuration.ArmReadyBypassZoneMaskEx) & (1U << (Number - 33))) != 0;
                return ((ConfigProxy.Configuration.ArmReadyBypassZoneMask ^ ConfigProxyOrig.Configuration.ArmReadyBypassZoneMask) & (1U << Lun25Extensions.zoneIndex32(Number - 1))) != 0;
            }
        }

        public bool IsArmReadyBypass { get; private set; }
        /// <summary>
        /// Bypass is offered only for the Delayed and Passage labels. For any other label,
        /// ArmReadyBypass is forced to false in the configuration and listeners are notified.
        /// </summary>
        private void GetIsArmReadyByPass(string zoneType)
        {
            IsArmReadyBypass = zoneType == Language.ZoneDelayed || zoneType == Language.ZonePassage;
            if (IsArmReadyBypass) return;
            ArmReadyBypass = IsArmReadyBypass;
            OnPropertyChanged("ArmReadyBypass");
        }

        /// <summary>
        /// Starts from _types and removes labels the current receiver cannot use. Ajax drops the
        /// key fob label when a terminal partner is linked, and also drops the fire label when
        /// inversion is enabled. RC_60 is kept only for Jablotron, Repeater1 only for the
        /// repeater-capable receivers, the keyboard label only for Crow, RKNew, LunAir and
        /// PIRRLunR, and RepeaterSH only for Crow.
        /// </summary>
        public List<string> Types
        {
            get
            {
                byte recieverType = ConfigProxy.Configuration.WirelessZonesRecieverType;
                List<string> result = _types;
                if (TerminalZoneNumber != Language.NotUse && recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAjax)
                {
                    // Matching is done on label text, so the filter follows whatever Rkf_R
                    // currently holds.
                    result = result.Where(x => x != Rkf_R).ToList();
                }
                if (IsInverseEnabled && recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAjax)
                {
                    result = result.Where(x => x != Rkf_R).ToList();
                    result = result.Where(x => x != Language.ZoneFire).ToList();
                }
                if (recieverType != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeJablotron)
                {
                    result = result.Where(x => x != Language.RC_60).ToList();
                }
                if (!(recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK
                                       || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRim
                                       || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRimNew
                                       || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR
                                       || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew))
                {
                    result = result.Where(x => x != Language.Repeater1).ToList();
                }
                if (!(recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow
                    || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew
                    || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir
                    || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR))
                {
                    result = result.Where(x => x != Language.ZoneKeyboard).ToList();
                }
                if (recieverType != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow)
                {
                    result = result.Where(x => x != Language.RepeaterSH).ToList();
                }

                return result;
            }
            set
            {
                _types = value;
            }
        }
        /// <summary>
        /// Reading the type decodes the stored byte, refreshes the bypass state, and writes NotUsed
        /// into the configuration whenever the decoded label is not in the filtered Types list.
        /// </summary>
        public string Type
        {
            get
            {
                string zoneType = GetZoneType(Number - 18);
                GetIsArmReadyByPass(zoneType);
                OnPropertyChanged("IsArmReadyBypass");
                if (!Types.Contains(zoneType))
                {
                    Type = Language.NotUsed;
                    return Language.NotUsed;
                }
                return zoneType;
            }
            set
            {
                // The order matters. SetZoneType writes the type byte first, then
                // SetSilentIfAlarm24 sets the silent bit so that Alarm24 is always silent and
                // every other type is not. Group is then assigned to itself, which runs its getter
                // and setter again so the group masks reflect the new type.
                ZoneType zoneType = Lun25Extensions.FindKeyByValue(ZoneTypes, value);
                SetZoneType(zoneType);
                SetSilentIfAlarm24(zoneType);
                Group = Group;

                UpdateZonesMaskIfTypeUnused(zoneType);
                GetIsArmReadyByPass(value);
                OnPropertyChanged("IsArmReadyBypass");

                OnPropertyChanged("IsChangedType");
                // Any type other than 24-hour or NotUsed triggers a re-check of the linked
                // terminal partner, which may reset that partner.
                if (value != Language.Zone24Hour && value != Language.NotUsed)
                {
                    if (TerminalZoneNumber != Language.NotUse)
                        Chech24HourAndKeyFobZone(int.Parse(TerminalZoneNumber) - 18);
                }
                // The sender is the string "OnEventZoneType" rather than this instance, which lets
                // handlers tell a type change apart from the other EventTerminalChanged raises.
                if (EventTerminalChanged != null)
                    EventTerminalChanged("OnEventZoneType", new GenericEventArgs<int>(Number - 18));
            }
        }

        /// <summary>
        /// Decodes the original type byte with the same rules as GetZoneType, but does not change
        /// any labels. The result defaults to the Unused label.
        /// </summary>
        public string OriginalType
        {
            get
            {
                string str;
                ZoneTypes.TryGetValue(ZoneType.Unused, out str);
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessZones.Length > Number - 18)
                {
                    ZoneType type = ZoneType.Unused;
                    byte zoneTypeAndSilent = ConfigProxyOrig.Configuration.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob;
                    if ((zoneTypeAndSilent & 0x80) > 0)
                        zoneTypeAndSilent &= 0x7F;
                    if (zoneTypeAndSilent > 30)
                    {
                        if ((zoneTypeAndSilent & 0x40) != 0)
                        {
                            if ((byte)(zoneTypeAndSilent & 0x0F) == 0x02)
                                type = ZoneType.DelayedOrAlarm;
                            if ((byte)(zoneTypeAndSilent & 0x2F) == 0x20)
                                type = ZoneType.RC60;
                            if ((byte)(zoneTypeAndSilent & 0x0F) == 0x03)
                                type = ZoneType.ArmingTroughPassage;
                        }
                        else
                        {
                            type = (ZoneType)(byte)(zoneTypeAndSilent & 0xE0);
                        }
                    }
                    else
                    {
                        type = (ZoneType)(byte)(zoneTypeAndSilent & 0x0F);
                        if (ConfigProxyOrig.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow)
                        {
                            if (type == ZoneType.Repeater)
                            {
                                type = ZoneType.RepeaterSH;
                            }
                        }
                    }
                    ZoneTypes.TryGetValue(type, out str);
                }
                return str;
            }
        }

        public bool IsChangedType
        {
            get { return !Type.Equals(OriginalType); }
        }

        /// <summary>
        /// Silent is bit 0x10 of the type byte. Clearing it ANDs with 0xEF and leaves every other
        /// bit unchanged.
        /// </summary>
        public bool Silent
        {
            get { return ConfigProxy != null && (ConfigProxy.Configuration.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob & 0x10) > 0; }
            set
            {
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob |= 0x10;
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob &= (0x10 ^ 0xFF);
                }
                OnPropertyChanged("IsChangedSilent");
            }
        }

        public bool OriginalSilent
        {
            get { return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob & 0x10) > 0; }
        }

        public bool IsChangedSilent
        {
            get { return !Silent.Equals(OriginalSilent); }
        }

        /// <summary>
        /// The stored group is zero-based and is shown one higher. A stored value above 2 is
        /// clamped to 2 in the configuration before it is read. The getter also rewrites the zone
        /// masks: the zone is put into its group's mask only when its type is not Unused and
        /// EnableWirelesZones[0] is nonzero, and is removed from all group masks otherwise.
        /// </summary>
        public byte Group
        {
            get
            {
                if (ConfigProxy != null && ConfigProxy.Configuration.WirelessZones[Number - 18].Group > 2)
                    ConfigProxy.Configuration.WirelessZones[Number - 18].Group = 2;

                if (ConfigProxy != null)
                {
                    if (Lun25Extensions.FindKeyByValue(ZoneTypes, Type) != ZoneType.Unused &&
                        ConfigProxy.Configuration.EnableWirelesZones[0] > 0)
                        UpdateZoneMask(ConfigProxy.Configuration.WirelessZones[Number - 18].Group + 1);
                    else
                        UpdateZoneMask(-1);
                    return (byte)(ConfigProxy.Configuration.WirelessZones[Number - 18].Group + 1);
                }
                return 0;
            }
            set
            {
                // Only 1 and 2 are accepted; any other value is ignored and no event is raised.
                if (value <= 0 || value > 2)
                    return;

                if (ConfigProxy != null)
                    ConfigProxy.Configuration.WirelessZones[Number - 18].Group =(byte)(value - 1);
                OnPropertyChanged("IsChangedGroup");

                if (Lun25Extensions.FindKeyByValue(ZoneTypes, Type) != ZoneType.Unused)
                        UpdateZoneMask(value);
                else
                    UpdateZoneMask(-1);
            }
        }

        /// <summary>
        /// Reading the original group can write to the original configuration, because stored
        /// values above 2 are clamped there too.
        /// </summary>
        public byte OriginalGroup
        {
            get
            {
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessZones[Number - 18].Group > 2)
                    ConfigProxyOrig.Configuration.WirelessZones[Number - 18].Group = 2;
                if (ConfigProxyOrig != null)
                    return (byte)(ConfigProxyOrig.Configuration.WirelessZones[Number - 18].Group + 1);
                return 0;
            }
        }

        public bool IsChangedGroup
        {
            get { return !Group.Equals(OriginalGroup); }
        }

        /// <summary>
        /// Indexes WLSSensorConf by zone index. A missing array, or a byte outside 0 to 2, gives
        /// "0".
        /// </summary>
        public string Sensivity
        {
            get
            {
                string value;
                var sensors = ConfigProxy.Configuration.WLSSensorConf;
                if (sensors != null && _sensivityWlrZonesDictionary.TryGetValue(sensors[Number - 18], out value))
                    return value;
                return "0";
            }
            set
            {
                // Converts the label back to its byte through FindKeyByValue and stores it without
                // a range check.
                byte key = Lun25Extensions.FindKeyByValue(_sensivityWlrZonesDictionary, value);
                ConfigProxy.Configuration.WLSSensorConf[Number - 18] = key;
                OnPropertyChanged("IsChangedSensivity");
            }
        }

        public string OriginalSensivity
        {
            get
            {
                string value;
                if (ConfigProxyOrig != null && _sensivityWlrZonesDictionary.TryGetValue(ConfigProxyOrig.Configuration.WLSSensorConf[Number - 18], out value))
                    return value;
                return "0";
            }
        }

        public bool IsChangedSensivity
        {
            get { return !Sensivity.Equals(OriginalSensivity); }
        }

        /// <summary>
        /// The SMS text array is indexed by Number - 1 rather than by zone index. Text whose first
        /// byte under Encoding.Default is 0xFF is treated as empty, and null is also shown as
        /// empty.
        /// </summary>
        public string TextSms
        {
            get
            {
                string value = ConfigProxy.Configuration.ZoneSms[Number - 1].Text;
                if (!String.IsNullOrEmpty(value))
                {
                    byte[] chechValue = Encoding.Default.GetBytes(value);
                    if (chechValue[0] == 0xFF)
                        return String.Empty;
                }
                return value ?? String.Empty;
            }
            set
            {
                ConfigProxy.Configuration.ZoneSms[Number - 1].Text = value;
                OnPropertyChanged("IsChangedTextSms");
            }
        }

        public string OriginalTextSms
        {
            get
            {
                string value = ConfigProxyOrig.Configuration.ZoneSms[Number - 1].Text;
                if (!String.IsNullOrEmpty(value))
                {
                    byte[] chechValue = Encoding.Default.GetBytes(value);
                    if (chechValue[0] == 0xFF)
                        return String.Empty;
                }
                return value ?? String.Empty;
            }
        }

        public bool IsChangedTextSms
        {
            get { return !TextSms.Equals(OriginalTextSms); }
        }

        /// <summary>
        /// doorBellDisabled is an array of 32-bit words; zoneOffset32 and zoneIndex32 of Number - 1
        /// select the word and the bit. A set bit disables the door bell, so the property is true
        /// when the bit is clear.
        /// </summary>
        public bool DoorBell
        {
            get
            {
                int index = Lun25Extensions.zoneIndex32(Number - 1);
                int offset = Lun25Extensions.zoneOffset32(Number - 1);
                return ConfigProxy != null && (ConfigProxy.Configuration.doorBellDisabled[offset] & (1 << index)) <= 0;
            }
            set
            {
                int index = Lun25Extensions.zoneIndex32(Number - 1);
                int offset = Lun25Extensions.zoneOffset32(Number - 1);
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.doorBellDisabled[offset] &= ~(1U << index);
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.doorBellDisabled[offset] |= 1U << index;
                }
                OnPropertyChanged("IsChangedDoorBell");
            }
        }

        public bool OriginalDoorBell
        {
            get
            {
                int index = Lun25Extensions.zoneIndex32(Number - 1);
                int offset = Lun25Extensions.zoneOffset32(Number - 1);
                return ((ConfigProxyOrig.Configuration.doorBellDisabled[offset] & (1 << index)) == 0);
            }
        }

        public bool IsChangedDoorBell
        {
            get { return !DoorBell.Equals(OriginalDoorBell); }
        }

        /// <summary>
        /// Decodes the type byte of the zone at the given index. Bit 0x80 is masked off first. A
        /// value of 30 or less uses its low nibble, with Repeater shown as RepeaterSH for Crow.
        /// Above 30 with bit 0x40 set, the low-nibble patterns give DelayedOrAlarm, RC60 or
        /// ArmingTroughPassage. Otherwise the type comes from the top three bits. A negative or
        /// out-of-range index gives the Unused label.
        /// </summary>
        public string GetZoneType(int number)
        {
            string zoneType;
            ZoneTypes.TryGetValue(Model.Enums.ZoneType.Unused, out zoneType);
            if (number < 0)
                return zoneType;
            var config = ConfigProxy.Configuration;
            if (ConfigProxy != null && config.WirelessZones.Length > number)
            {
                byte zoneTypeAndSilent = config.WirelessZones[number].ZoneTypeAndSilentAndKeyFob;
                if ((zoneTypeAndSilent & 0x80) > 0)
                {
                    zoneTypeAndSilent &= 0x7F;
                }
                Model.Enums.ZoneType type = Model.Enums.ZoneType.Unused;
                if (zoneTypeAndSilent > 30)
                {
                    if ((zoneTypeAndSilent & 0x40) != 0)
                    {
                        // The three checks run in order and a later match overrides an earlier
                        // one. For example 0xC2 becomes 0x42 after masking, is above 30 with 0x40
                        // set, and has low nibble 2, so it decodes to DelayedOrAlarm.
                        if ((byte)(zoneTypeAndSilent & 0x0F) == 0x02)
                            type = Model.Enums.ZoneType.DelayedOrAlarm;
                        if ((byte)(zoneTypeAndSilent & 0x2F) == 0x20)
                            type = Model.Enums.ZoneType.RC60;
                        if ((byte)(zoneTypeAndSilent & 0x0F) == 0x03)
                            type = Model.Enums.ZoneType.ArmingTroughPassage;
                    }
                    else
                    {
                        type = (Model.Enums.ZoneType)(byte)(zoneTypeAndSilent & 0xE0);
                        // Decoding a zone that reaches this branch also resets the shared key fob
                        // label and Rkf_R for the current receiver type, which changes the labels
                        // seen by every instance.
                        if (config.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow)
                        {
                            string repeater = Language.Repeater1.Trim(new char[] { '1', '4', '-', ' ' }) + "-FW";
                            ZoneTypes[Model.Enums.ZoneType.RadioKeyFob] = Language.RadioKeyFob + "/" + repeater;
                            Rkf_R = Language.RadioKeyFob + "/" + repeater;
                        }
                        else
                        {
                            ZoneTypes[Model.Enums.ZoneType.RadioKeyFob] = Language.RadioKeyFob;
                            Rkf_R = Language.RadioKeyFob;
                        }
                    }
                }
                else
                {
                    type = (Model.Enums.ZoneType)(byte)(zoneTypeAndSilent & 0x0F);
                    if (config.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow)
                    {
                        if (type == Model.Enums.ZoneType.Repeater)
                        {
                            type = Model.Enums.ZoneType.RepeaterSH;
                        }
                    }
                }
                ZoneTypes.TryGetValue(type, out zoneType);
            }

            return zoneType;
        }

        private void UpdateZonesMaskIfTypeUnused(ZoneType zoneType)
        {
            if (zoneType == ZoneType.Unused)
                UpdateZoneMask(-1);
        }

        private void SetSilentIfAlarm24(ZoneType zoneType)
        {
            Silent = zoneType == ZoneType.Alarm24;
            OnPropertyChanged("Silent");
        }

        /// <summary>
        /// Rebuilds the type byte from scratch while keeping bits 0x80 and 0x10. DelayedOrAlarm,
        /// ArmingTroughPassage and RC60 are stored as their base types Delayed, ThroughPassage and
        /// RadioKeyFob plus the 0x40 flag. RepeaterSH is stored as Repeater without that flag.
        /// </summary>
        private void SetZoneType(ZoneType value)
        {
            // The silent state is read before the byte is zeroed, so it can be restored at the
            // end.
            bool alarm = Silent;
            var config = ConfigProxy.Configuration;
            if (ConfigProxy != null)
            {
                bool keyFob = (config.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob & 0x80) > 0;
                config.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob &= (0x00);
                if (value == ZoneType.DelayedOrAlarm)
                {
                    value = ZoneType.Delayed;
                    config.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob |= 0x40;
                }
                else
                    if (value == ZoneType.ArmingTroughPassage)
                    {
                        value = ZoneType.ThroughPassage;
                        config.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob |= 0x40;
                    }
                    else
                        if (value == ZoneType.RC60)
                        {
                            value = ZoneType.RadioKeyFob;
                            config.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob |= 0x40;
                        }
                        else
                            if (value == ZoneType.RepeaterSH)
                            {
                                value = ZoneType.Repeater;
                                config.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob = (byte)(config.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob & ~0x0040);
                            }
                            else
                            {
                                config.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob = (byte)(config.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob & ~0x0040);
                            }
                config.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob |= (byte)value;
                if (keyFob)
                {
                    config.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob |= 0x80;
                }
            }
            if (!alarm)
                return;
            if (ConfigProxy != null)
                config.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob |= 0x10;
        }

        /// <summary>
        /// Removes this zone's bit from the masks of both groups, then adds it to Groups[value - 1]
        /// when value is 1 or 2 and any EnableWirelesZones word is nonzero. A value of 0 or below
        /// only removes the zone, which is how -1 is used.
        /// </summary>
        private void UpdateZoneMask(int value)
        {
            int offset = Lun25Extensions.zoneOffset32(Number - 1);
            int index = Lun25Extensions.zoneIndex32(Number - 1);
            if (ConfigProxy != null)
            {
                for (int i = 0; i < 2; i++)
                    ConfigProxy.Configuration.Groups[i].ZonesMask[offset] &= ~(1u << index);
            }
            if (value <= 0)
                return;
            if (ConfigProxy != null && value <= 2)
            {
                    if ((ConfigProxy.Configuration.EnableWirelesZones[0] +
                         ConfigProxy.Configuration.EnableWirelesZones[1] +
                         ConfigProxy.Configuration.EnableWirelesZones[2]) != 0)
                        ConfigProxy.Configuration.Groups[value - 1].ZonesMask[offset] |= 1u << index;
            }
        }

        /// <summary>
        /// Takes a label from ZoneTypes by position through GetValueByIndex and applies it through
        /// the Type setter. An empty result changes nothing.
        /// </summary>
        public void SetZoneTypeByKeypress(int number)
        {
            string newVal = Lun25Extensions.GetValueByIndex(ZoneTypes, number);
            if (newVal != String.Empty)
            {
                Type = newVal;
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Refills _types from the shared labels, re-applies the group masks through the Group
        /// getter, and then refreshes the bindings of this view model.
        /// </summary>
        public override void Update()
        {
            Types = new List<string>(ZoneTypes.Values);
            UpdateZoneMask(Group);
            UpdateBinding(this);
        }

        /// <summary>
        /// Unlike WirelesZoneID, this returns the full eight hex digits with no Ajax masking, and
        /// an empty string for UInt32.MaxValue. The terminal logic below parses its first two
        /// characters.
        /// </summary>
        private string GetZoneId(int i)
        {
            uint sensorId = ConfigProxy.Configuration.WirelessZones[i].SensorId;
            string wirelesZoneId = sensorId == UInt32.MaxValue ? string.Empty : sensorId.ToString("X8");
            return wirelesZoneId;
        }

        /// <summary>
        /// True for an Ajax zone whose ID ends in "000000". That is the form the TerminalZoneNumber
        /// setter writes into the sensor zone linked to a terminal.
        /// </summary>
        public bool TerminalDescription
        {
            get
            {
                string wirelesZoneId = GetZoneId(Number-18);
                return ConfigProxy.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAjax
                       && wirelesZoneId.Length > 2
                       && wirelesZoneId.EndsWith("000000"); //проверка описания для терминала
            }
        }

        /// <summary>
        /// Inverse is bit 0x80 of the type byte. The clear mask 0x7F | 0x40 equals 0x7F, so only
        /// that top bit is removed.
        /// </summary>
        public bool Inverse
        {
            get { return ConfigProxy != null && (ConfigProxy.Configuration.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob & 0x80) > 0; }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob |= 0x80;
                }
                else
                {
                    ConfigProxy.Configuration.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob &= (0x7F |0x40);
                }
                OnPropertyChanged("IsChangedInverse");
            }
        }

        public bool OriginalInverse
        {
            get { return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.WirelessZones[Number - 18].ZoneTypeAndSilentAndKeyFob & 0x80) > 0; }
        }

        /// <summary>
        /// True when the Ajax terminal fields do not apply to this zone but a terminal partner is
        /// still linked. Types uses it to hide the key fob and fire labels.
        /// </summary>
        public bool IsInverseEnabled
        {
            get { return (!IsTerminalEnabled && TerminalZoneNumber != Language.NotUse); }
        }

        public bool IsChangedInverse
        {
            get { return !Inverse.Equals(OriginalInverse); }
        }

        /// <summary>
        /// Applies only to the repeater-capable receivers. For LunAir, a key fob zone has its
        /// repeater link cleared and reports false, and any other zone reports false while some
        /// zone uses it as a parent. For the other receivers, a zone that is itself a repeater has
        /// its link cleared and reports false. Every other case reports true.
        /// </summary>
        public bool IsRepeaterEnabled
        {
            get
            {
                byte recieverType = ConfigProxy.Configuration.WirelessZonesRecieverType;
                if (recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRim ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRimNew ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew)
                {
                    int n = Number - 18;
                    string type = GetZoneType(n);
                    if (recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir)
                    {
                        if (type == Language.RadioKeyFob)
                        {
                            ConfigProxy.Configuration.WirelessZoneRetranslatorId[n] = 0xFF;
                            return false;
                        }
                        return IsActive((byte)n);
                    }
                    if (type != Language.Repeater1)
                        return true;
                    else
                        ConfigProxy.Configuration.WirelessZoneRetranslatorId[n] = 0xFF;
                }
                return false;
            }
        }

        /// <summary>
        /// Counts the enabled zones from index 0 up to the first disabled one, using 16-bit words
        /// in EnableWirelesZones, and checks at most 30 zones. It then lists every Repeater1 zone
        /// within that count except this zone, and stores the result in _zoneNumbers for the
        /// RepeaterZoneNumber getter.
        /// </summary>
        public List<string> RepeaterZonesNumberList
        {
            get
            {
                _zoneNumbers = new List<string> { Language.NotUse };
                int repZoneCount = 0;
                var config = ConfigProxy.Configuration;
                for (int i = 0; i < 30; i++)
                {
                    if (config.EnableWirelesZones != null && config.EnableWirelesZones.Count() != 0
                        && (config.EnableWirelesZones[Lun25Extensions.zoneOffset16(i)] &
                             1 << Lun25Extensions.zoneIndex16(i)) > 0)
                        repZoneCount++;
                    else
                        break;
                }
                byte recieverType = config.WirelessZonesRecieverType;
                if (recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRim ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRimNew ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew)
                {
                    for (int i = 0; i < repZoneCount; i++)
                    {
                        if (GetZoneType(i) != Language.Repeater1)
                            continue;
                        string str = string.Format("{0} ({1})", i + 1, i + 18);
                        int curZone = Number - 18;
                        string zoneType = GetZoneType(curZone);
                        if (curZone == i && zoneType == Language.Repeater1)
                            continue;//excluding cur zone
                        _zoneNumbers.Add(str);
                    }
                }
                return _zoneNumbers;
            }
        }

        /// <summary>
        /// A zone counts as active when none of the first 30 entries in WirelessZoneRetranslatorId
        /// names it as a parent.
        /// </summary>
        private bool IsActive(byte zone)
        {
            for (int i = 0; i < 30; i++)
            {
                byte parentZone = ConfigProxy.Configuration.WirelessZoneRetranslatorId[i];
                if (parentZone == zone)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Follows parent links for up to 6 steps and succeeds when it reaches 0xFF. For example 4
        /// to 2 to 0xFF succeeds after one step. A longer chain, or a loop that never reaches 0xFF,
        /// returns false.
        /// </summary>
        private bool ValidateLenChain(byte zone)
        {
            int run = 0;
            while (run < 6)
            {
                byte parentZone = ConfigProxy.Configuration.WirelessZoneRetranslatorId[zone];
                if (parentZone != 0xFF)
                {
                    run++;
                    zone = parentZone;
                }
                else
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Shows the parent repeater as "N (M)". A parent that is missing from the last
        /// _zoneNumbers list is cleared to 0xFF and shown as NotUse. _zoneNumbers must already be
        /// filled by RepeaterZonesNumberList before this is read.
        /// </summary>
        public string RepeaterZoneNumber
        {
            get
            {
                byte recieverType = ConfigProxy.Configuration.WirelessZonesRecieverType;
                if (recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRim ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRimNew ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew)
                {
                    int curZone = Number - 18;
                    byte parentZone = ConfigProxy.Configuration.WirelessZoneRetranslatorId[curZone];
                    if (parentZone < 0xFF)
                    {
                        string repId = string.Format("{0} ({1})", parentZone + 1, parentZone + 18);
                        if (_zoneNumbers.Exists(x => x == repId))
                            return repId;
                        // parent zone besides
                        ConfigProxy.Configuration.WirelessZoneRetranslatorId[curZone] = 0xFF;
                        return Language.NotUse;
                    }
                }
                return Language.NotUse;
            }
            set
            {
                int curZone = Number - 18;
                var config = ConfigProxy.Configuration;
                if (value != Language.NotUse)
                {
                    // Splitting "5 (22)" on '(' gives "5 ", and int.Parse accepts the trailing
                    // space, so the stored parent index is 4.
                    string[] parent = value.Split('(');
                    config.WirelessZoneRetranslatorId[curZone] = (byte)(Int32.Parse(parent[0]) - 1);
                }
                else
                    config.WirelessZoneRetranslatorId[curZone] = 0xFF;
                // Only LunAir enforces the chain-length limit. A link that would make a chain too
                // long, or a loop, is dropped to 0xFF, and terminal listeners are notified.
                if (config.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir)
                {
                    if (!ValidateLenChain((byte)curZone))
                        config.WirelessZoneRetranslatorId[curZone] = 0xFF;
                    if (EventTerminalChanged != null)
                        EventTerminalChanged(this, new GenericEventArgs<int>(Number - 18));
                }
                OnPropertyChanged("IsChangedRepeaterZoneNumber");
            }
        }

        public string OriginalRepeaterZoneNumber
        {
            get
            {
                byte recieverType = ConfigProxyOrig.Configuration.WirelessZonesRecieverType;
                if (recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRim ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAstraRimNew ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR ||
                    recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew)
                {
                    int curZone = Number - 18;
                    byte parentZone = ConfigProxyOrig.Configuration.WirelessZoneRetranslatorId[curZone];
                    if (parentZone < 0xFF)
                    {
                        string repId = string.Format("{0} ({1})", parentZone + 1, parentZone + 18);
                        return repId;
                    }
                }
                return Language.NotUse;
            }
        }

        public bool IsChangedRepeaterZoneNumber
        {
            get { return !RepeaterZoneNumber.Equals(OriginalRepeaterZoneNumber); }
        }

        /// <summary>
        /// LunAirSensorTamperEnable holds one bit per zone index, so zone index 3 uses bit 3.
        /// </summary>
        public bool TamperSensor
        {
            get
            {
                int confNumber = Number - 18;
                return ConfigProxy != null && (ConfigProxy.Configuration.LunAirSensorTamperEnable & (1 << confNumber)) > 0;
            }
            set
            {
                int confNumber = Number - 18;
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.LunAirSensorTamperEnable |= (1U << confNumber);
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.LunAirSensorTamperEnable &= ~(1U << confNumber);
                }
                OnPropertyChanged("IsChangedTamperSensor");
            }
        }

        public bool OriginalTamperSensor
        {
            get
            {
                int confNumber = Number - 18;
                return ((ConfigProxyOrig.Configuration.LunAirSensorTamperEnable & (1 << confNumber)) != 0);
            }
        }

        public bool IsChangedTamperSensor
        {
            get { return !TamperSensor.Equals(OriginalTamperSensor); }
        }

        /// <summary>
        /// The key fob zone is excluded first. Otherwise this is true for Ajax when the ID is empty
        /// or is a full ID that does not end in "000000". GetZoneId output is either empty or eight
        /// characters, so the length test holds for every stored ID.
        /// </summary>
        public bool IsTerminalEnabled
        {
            get
            {
                string wirelesZoneId = GetZoneId(Number - 18);
                if(GetZoneType(Number-18) == Rkf_R)
                return false;
                bool zoneIdEmpty = string.IsNullOrEmpty(wirelesZoneId);
                bool lenIdMore2 = wirelesZoneId.Length > 2;
                bool idNotEndsWith000000 = !wirelesZoneId.EndsWith("000000");
                return ConfigProxy.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAjax && 
                      (zoneIdEmpty || 
                      lenIdMore2 && idNotEndsWith000000); //проверка описания для терминала
            }
        }

        /// <summary>
        /// Builds the choices for an Ajax terminal partner. An unlinked ID, meaning empty or
        /// starting with "FF", gets every free zone. A sensor-side ID ending in "000000" gets only
        /// the zone it is linked to. A terminal already linked to a partner gets that partner plus
        /// the free zones. Entries use the +18 numbering.
        /// </summary>
        public List<string> TerminalZonesNumbers
        {
            get
            {
                List<string> zoneNumbers = new List<string> { Language.NotUse };
                int sensorZonesCount = 0;
                for (int i = 0; i < 30; i++)
                {
                    if (ConfigProxy.Configuration.EnableWirelesZones != null && ConfigProxy.Configuration.EnableWirelesZones.Count() != 0
                        && (ConfigProxy.Configuration.EnableWirelesZones[Lun25Extensions.zoneOffset16(i)] &
                             1 << Lun25Extensions.zoneIndex16(i)) > 0)
                        sensorZonesCount++;
                    else
                        break;
                }

                if (ConfigProxy.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAjax)
                {
                    string wzoneid = GetZoneId(Number - 18);
                    if (string.IsNullOrEmpty(wzoneid) || wzoneid.StartsWith("FF")) // новое описание добавляем бесплатные зоны в список
                    {
                        AddFreeTerminalZones(sensorZonesCount, zoneNumbers);
                    }
                    else
                        if (GetZoneId(Number - 18).EndsWith("000000"))
                        {
                            // The first two hex characters give the partner's zone index, for
                            // example "05ABCDEF" gives 5 + 18 = "23".
                            zoneNumbers.Add((int.Parse(wzoneid.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier) + 18).ToString());
                        }
                        else
                        {
                            zoneNumbers.Add((int.Parse(wzoneid.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier) + 18).ToString());
                            AddFreeTerminalZones(sensorZonesCount, zoneNumbers);
                        }
                }
                return zoneNumbers;
            }
        }

        /// <summary>
        /// A zone counts as free when it lies within the enabled prefix, is not this zone, is not
        /// of the key fob type, and has an empty ID.
        /// </summary>
        private void AddFreeTerminalZones(int zonesCount, List<string> zoneNumbers)
        {
            string wirelessZoneId;
            for (int i = 0; i < zonesCount; i++)
            {
                string zoneType = GetZoneType(i);
                if (zoneType == Rkf_R)
                    continue;
                if (ConfigProxy != null)
                {
                    if (i == Number - 18) continue;
                    wirelessZoneId = GetZoneId(i);
                    if (string.IsNullOrEmpty(wirelessZoneId))
                    {
                        zoneNumbers.Add((i + 18).ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the type byte with the code 13 while keeping bit 0x80. The silent bit and the
        /// 0x40 flag are cleared.
        /// </summary>
        private void SetZoneToUnused(int dependentTerminal)
        {
            bool inversionEnabled = (ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob & 0x80) > 0;

            ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob = 0;
            ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob |= 13;
            if (inversionEnabled)
                ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob |= 0x80;
        }

        /// <summary>
        /// Keeps a terminal pair consistent. A partner of the key fob type is reset, a 24-hour
        /// partner is reset when this zone's type is neither 24-hour nor NotUsed, and this zone is
        /// set to NotUsed when it is itself the key fob type.
        /// </summary>
        private void Chech24HourAndKeyFobZone(int dependentTerminal)
        {
            if (GetZoneType(dependentTerminal) == Rkf_R)
            {
                SetZoneToUnused(dependentTerminal);
            }
            if (Type != Language.Zone24Hour && Type != Language.NotUsed)
            {
                if (GetZoneType(dependentTerminal) == Language.Zone24Hour)
                {
                    SetZoneToUnused(dependentTerminal);
                }
            }
            if (Type == Rkf_R)
            {
                // This assignment re-enters the Type setter. The setter skips the partner check
                // for NotUsed, so the recursion stops here.
                Type = Language.NotUsed;
            }
        }

        public event EventHandler<GenericEventArgs<int>> EventTerminalChanged;

        /// <summary>
        /// For Ajax, an ID that does not start with "FF" points to its partner through its top
        /// byte, and that index is shown plus 18. Any other receiver, or an unlinked ID, gives
        /// NotUse.
        /// </summary>
        private string GetTerminalZoneNumber()
        {
            if (ConfigProxy.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAjax)
            {
                string wirelessZoneId = GetZoneId(Number - 18);
                if (wirelessZoneId.Length > 2 && !wirelessZoneId.StartsWith("FF"))
                    return (int.Parse(wirelessZoneId.Substring(0, 2),
                        System.Globalization.NumberStyles.AllowHexSpecifier) + 18).ToString();
            }
            return Language.NotUse;
        }

        /// <summary>
        /// Unlinks the previous partner. That partner's ID is set to "FFFFFFFF", this zone's top
        /// byte is replaced by "FF" while its low six hex digits are kept, and bit 0x80 is set on
        /// the old partner.
        /// </summary>
        private void ResetTerminalZoneNumber(string wirelesZoneId, string oldNumber)
        {
            if (!string.IsNullOrEmpty(wirelesZoneId) && oldNumber != Language.NotUse)
            {
                int number = Int32.Parse(oldNumber) - 18;
                SetWirelesZoneId("FFFFFFFF", number);
                string parentId = "FF";
                if (!string.IsNullOrEmpty(wirelesZoneId))
                    parentId += wirelesZoneId.Substring(2, 6);
                else parentId = "FFFFFFFF";
                
                SetWirelesZoneId(parentId, Number - 18);
                if ((ConfigProxy.Configuration.WirelessZones[number].ZoneTypeAndSilentAndKeyFob & 0x80) == 0)
                    ConfigProxy.Configuration.WirelessZones[number].ZoneTypeAndSilentAndKeyFob |= 0x80;
            }
        }

        public string TerminalZoneNumber
        {
            get { return GetTerminalZoneNumber(); }
            // Relinking runs in a fixed order. Any old partner is reset first. Then this zone's
            // top byte becomes the new partner's index, the partner gets "<this index>000000", the
            // partner's 0x80 bit is set, and the 24-hour and key fob check runs. For example,
            // index 2 linked to 23 writes "05..." here and "02000000" into zone 5.
            set
            {
                string wirelesZoneId = GetZoneId(Number - 18);
                string oldNumber = GetTerminalZoneNumber();
                // при переключении с одного описания на другоее 
                // сбрасываем у предварительно выбранной зоны описание
                if (string.IsNullOrEmpty(wirelesZoneId))
                    wirelesZoneId = "FFFFFFFF";
                ResetTerminalZoneNumber(wirelesZoneId, oldNumber);

                if (value != Language.NotUse)
                {
                    int sensorZoneNumber = Int32.Parse(value) - 18;
                    wirelesZoneId = sensorZoneNumber.ToString("X2") + wirelesZoneId.Substring(2);
                    SetWirelesZoneId(wirelesZoneId, Number - 18);
                    wirelesZoneId = (Number - 18).ToString("X2") + "000000";
                    SetWirelesZoneId(wirelesZoneId, sensorZoneNumber);

                    ConfigProxy.Configuration.WirelessZones[sensorZoneNumber].ZoneTypeAndSilentAndKeyFob |= 0x80;
                    Chech24HourAndKeyFobZone(sensorZoneNumber);
                }
                OnPropertyChanged("OriginalTerminalZoneNumber");
                if (EventTerminalChanged != null)
                    EventTerminalChanged(this, new GenericEventArgs<int>(Number - 18));
            }
        }

        public string OriginalTerminalZoneNumber
        {
            get { return GetOriginalTerminalZoneNumber(); }
        }

        /// <summary>
        /// Uses the same parsing as GetTerminalZoneNumber, but reads the original configuration,
        /// with UInt32.MaxValue treated as an empty ID.
        /// </summary>
        protected string GetOriginalTerminalZoneNumber()
        {
            if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeAjax)
            {
                uint origSensorId = ConfigProxyOrig.Configuration.WirelessZones[Number - 18].SensorId;
                string wirelessZoneId = origSensorId == UInt32.MaxValue ? string.Empty : origSensorId.ToString("X8");
                if (wirelessZoneId.Length > 2 && !wirelessZoneId.StartsWith("FF"))
                    return (int.Parse(wirelessZoneId.Substring(0, 2),
                        System.Globalization.NumberStyles.AllowHexSpecifier) + 18).ToString();
            }
            return Language.NotUse;
        }

        public bool IsChangedTerminalZoneNumber
        {
            get { return !TerminalZoneNumber.Equals(OriginalTerminalZoneNumber); }
        }
    }
}
