/*
 * Presents one wireless zone of the edited configuration for data binding, reading and writing
 * that zone's packed type byte, sensor ID, group, sensitivity, SMS text, door bell, tamper,
 * repeater and terminal links directly in the configuration arrays. Each editable value has a
 * matching Original getter that reads the original configuration proxy, and an IsChanged flag that
 * compares the two; setters raise that IsChanged notification. The zone is addressed as Number -
 * 23 in the per-zone wireless arrays and as Number - 1 in masks and descriptions shared with other
 * zones. Type labels come from the static ZoneTypes dictionary, whose key fob and keyboard labels
 * are rewritten according to the receiver type, so every instance sees the latest rewrite. Changes
 * that touch other zones (IDs, terminal links, repeater links) are announced through
 * EventIdChanged and EventTerminalChanged so that their rows can refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.Lun25Mod2.Model.Enums;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using Languages;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    /// <summary>
    /// View model for a single wireless zone row. IDataErrorInfo is used to report out-of-range
    /// values and sensor IDs that duplicate another zone's ID.
    /// </summary>
    public class WirelesZoneGroupViewModel : DecoratorViewModelBase, IDataErrorInfo
    {
        #region static

        /// <summary>
        /// Shared label table for zone types. The Type setter maps a label back to its ZoneType
        /// through this table, Update copies its values into the selectable list, and
        /// SetZoneTypeByKeypress picks a label by index. The constructor and GetZoneType overwrite
        /// the RadioKeyFob and LunAirReader labels, and because the table is static those changes
        /// reach every instance.
        /// </summary>
        public static Dictionary<ZoneType, string> ZoneTypes = new Dictionary
            <ZoneType, string>
        {
            {ZoneType.Unused, Language.NotUsed},
            {ZoneType.Alarm, Language.ZoneAlarm},
            {ZoneType.Zone24Hour, Language.Zone24Hour},
            {ZoneType.Delayed, Language.ZoneDelayed},
            {ZoneType.ThroughPassage, Language.ZonePassage},
            {ZoneType.Temperature, Language.ZoneFire},
            {ZoneType.StayHome, Language.ZoneStayAtHome},
            {ZoneType.RepeaterSH, Language.RepeaterSH},
            {ZoneType.RadioKeyFob, Language.RadioKeyFob},
            {ZoneType.DelayedOrAlarm, Language.ThroughPassageOrAlarm},
            {ZoneType.RC60, Language.RC_60},
            {ZoneType.ArmingTroughPassage, Language.ArmingTroughPassage},
            {ZoneType.Repeater, Language.Repeater1},
            {ZoneType.LunAirReader, Language.ZoneKeyboard},
        };

        /// <summary>
        /// Full list of type labels, filled by Update through the Types setter. The Types getter
        /// filters a copy of it and never changes it.
        /// </summary>
        protected List<string> _types;
        /// <summary>
        /// Maps a stored sensitivity byte (0, 1 or 2) to its label. Sensivity maps labels back to
        /// bytes through this table, and SensivityList exposes its labels.
        /// </summary>
        private static Dictionary<Byte, String> _sensivityWlrZonesDictionary = new Dictionary<byte, string>()
        {
            {0, Language.MinSensivity},
            {1, Language.LowSensivity},
            {2, Language.MaxSensivity},
        };

        #endregion

        #region Internal fields

        /// <summary>
        /// Current label of the key fob type, used to filter Types and to recognise key fob zones.
        /// It is set in the constructor for LunAir and for the default receiver branch, and again
        /// whenever GetZoneType decodes a type byte above 0x1e that lacks the 0x40 bit. In the
        /// ReaderLunAir constructor branch it is not assigned there.
        /// </summary>
        private string Rkf_R;
        /// <summary>
        /// Repeater choices built by the last read of RepeaterZonesNumberList. The
        /// RepeaterZoneNumber getter checks the stored link against this list, so its result
        /// depends on that earlier read.
        /// </summary>
        private List<string> _zoneNumbers;

        #endregion

        #region Properties

        /// <summary>
        /// Edited configuration; null when the model is not a Lun25m2ConfigurationProxy.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun25m2ConfigurationProxy; }
        }

        /// <summary>
        /// Configuration as originally loaded, used only by the Original getters to detect changes.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy; }
        }

        #endregion

        /// <summary>
        /// Raw text last typed into NewWirelesZoneID. It is kept so that text which cannot be
        /// stored (non-numeric or above 0xFFFFFE) is still shown back and can be flagged by
        /// validation.
        /// </summary>
        private string _tmpId = string.Empty;

        public WirelesZoneGroupViewModel(BaseLun25m2ConfigurationProxy model, int number) : base(model)
        {
           
            // Zone index 0 becomes Number 23 with NumberTxt "1 (23)"; every per-zone array access
            // later undoes this with Number - 23.
            Number = number + 23;
            NumberTxt = string.Format("{0} ({1})", number + 1, number + 23);
            // Missing or empty wireless arrays are allocated before any property reads them,
            // because almost every getter indexes them directly.
            var config = ConfigProxy.Configuration;
            if (config != null
                && (config.WirelessZones == null || config.WirelessZones.Count() == 0))
                config.WirelessZones = new WirelesZone[Lun25m2Configuration.WirelessZonesCountConst];
            if (config != null
                && (config.EnableWirelesZones == null || config.EnableWirelesZones.Count() == 0))
                config.EnableWirelesZones = new UInt16[3];
            // When the getter returns empty, the setter runs and stores 0xffffffff as the "no
            // sensor" value. No handler can be attached yet, so the event it raises reaches
            // nobody.
            if (String.IsNullOrEmpty(WirelesZoneID))
                WirelesZoneID = String.Empty;

            // The key fob and keyboard labels depend on the receiver type. Because ZoneTypes is
            // static, constructing a row for one receiver changes the labels that every row shows.
            if (config != null && config.WirelessZonesRecieverType == (byte) RecieverType.LunAir)
            {
                // The repeater suffix is the Repeater1 label with the characters '1', '4', '-' and
                // space trimmed from both ends, followed by "-FW".
                var repeater = Language.Repeater1.Trim(new[] {'1', '4', '-', ' '}) + "-FW";
                ZoneTypes[ZoneType.RadioKeyFob] = Language.RadioKeyFob + "/" + repeater;
                Rkf_R = Language.RadioKeyFob + "/" + repeater;
            }
            else if (config != null && config.WirelessZonesRecieverType == (byte) RecieverType.ReaderLunAir)
                ZoneTypes[ZoneType.LunAirReader] = Language.ZoneKeyboard + "/" + Language.ReaderLunAir;
            else
            {
                ZoneTypes[ZoneType.RadioKeyFob] = Language.RadioKeyFob;
                ZoneTypes[ZoneType.LunAirReader] = Language.ZoneKeyboard;
                Rkf_R = Language.RadioKeyFob;
            }
            // Fills the type list, syncs the group mask and refreshes the bindings only after the
            // labels above are final.
            Update();
        }


        public int Number { get; set; }
        public string NumberTxt { get; set; }
        /// <summary>
        /// Returns a new list on each read, in the dictionary's order.
        /// </summary>
        public List<string> SensivityList
        {
            get { return new List<string>(_sensivityWlrZonesDictionary.Values); }
        }
        /// <summary>
        /// Calls GetZoneType only for its side effect of refreshing the key fob label and Rkf_R,
        /// and always returns true.
        /// </summary>
        public bool EnabledType
        {
            get
            {
                GetZoneType(Number - 23);
                return true;
            }
        }

        /// <summary>
        /// Writes the hex text into the zone's SensorId through a reference to the array element.
        /// Null or empty text stores 0xffffffff. For example, "00ABCDEF" stores 0x00ABCDEF. Non-hex
        /// text throws FormatException and more than eight hex digits throw OverflowException, and
        /// neither is caught here.
        /// </summary>
        private void SetWirelesZoneId(string value, int zoneNumber)
        {
            if (ConfigProxy != null)
            {
                ref var wz = ref (ConfigProxy.Configuration.WirelessZones[zoneNumber]);
                wz.SensorId = String.IsNullOrEmpty(value)
                    ? 0xffffffff
                    : uint.Parse(value, NumberStyles.AllowHexSpecifier);
            }
        }
        #region WirelesZoneID

        public string WirelesZoneID
        {
            // Shows the ID as eight hex digits, or as empty for 0xffffffff. Under LunFlex the top
            // byte, which holds the terminal link, is masked off, so 0x05ABCDEF reads as
            // "00ABCDEF".
            get
            {
                var config = ConfigProxy.Configuration;
                if (ConfigProxy != null && config.WirelessZones != null && config.WirelessZones.Count() != 0)
                {
                    string result = string.Empty;
                    var tmp = config.WirelessZones[Number - 23].SensorId;
                    if (tmp != 0xffffffff)
                    {
                        if (config.WirelessZonesRecieverType == (int) RecieverType.LunFlex)
                            tmp &= 0x00FFFFFF;

                        result = tmp.ToString("X8");
                    }
                    return result;
                }
                return string.Empty;
            }
            set
            {
                // After the store, the IsChanged flag and EventIdChanged (carrying the zero-based
                // index) let other rows re-run their duplicate checks.
                var i = Number - 23;
                SetWirelesZoneId(value, i);
                OnPropertyChanged("IsChangedWirelesZoneID");
                if (EventIdChanged != null)
                    EventIdChanged(this, new GenericEventArgs<int>(i));
            }
        }

        public string OriginalWirelesZoneID
        {
            // Decodes the original ID in the same way as the edited one for LunFlex and for other
            // receivers. For LunAir it shows the decimal number packed by the NewWirelesZoneID
            // setter, so under LunAir the result is decimal while WirelesZoneID stays hex.
            get
            {
                var config = ConfigProxyOrig.Configuration;
                if (ConfigProxyOrig != null && config.WirelessZones != null && config.WirelessZones.Count() != 0)
                {
                    string result = string.Empty;
                    var tmp = config.WirelessZones[Number - 23].SensorId;
                    if (tmp != 0xffffffff)
                    {
                        if (config.WirelessZonesRecieverType == (int) RecieverType.LunFlex)
                        {
                            tmp &= 0x00FFFFFF;

                            result = tmp.ToString("X8");
                        }
                        else if (config.WirelessZonesRecieverType == (int) RecieverType.LunAir)
                        {
                            // Takes bytes 3, 2 and 1 of SensorId in reverse order and drops byte
                            // 0, which holds the zone index. On a little-endian machine 0x56341203
                            // becomes 0x00123456, shown as "1193046".
                            var change = BitConverter.GetBytes(tmp);
                            var chBytes = new byte[4];
                            chBytes[0] = change[3];
                            chBytes[1] = change[2];
                            chBytes[2] = change[1];
                            chBytes[3] = 0x00;
                            tmp = BitConverter.ToUInt32(chBytes, 0);
                            result = tmp.ToString();
                        }
                        else
                            result = tmp.ToString("X8");
                    }
                    return result;
                }

                return string.Empty;
            }
        }

        public bool IsChangedWirelesZoneID
        {
            // Ordinal string comparison of the displayed forms, so a change in the masked top byte
            // under LunFlex does not count.
            get { return !WirelesZoneID.Equals(OriginalWirelesZoneID); }
        }

        #endregion

        #region Validation
        //For cheking unique IDs

        public string this[string columnName]
        {
            // Validates only the two ID columns and returns null for any other name or when there
            // is no edited configuration.
            get
            {
                if (ConfigProxy == null) return null;

                var config = ConfigProxy.Configuration;

                // Zero-based index of this zone in the wireless arrays, used to skip itself in the
                // duplicate scans.
                var n = Number - 23;

                if (columnName == "NewWirelesZoneID")
                {
                    // LunAir IDs are decimal numbers from 1 to 0xFFFFFE (16777214). Empty text is
                    // accepted as "no sensor".
                    if (config.WirelessZonesRecieverType == (int) RecieverType.LunAir)
                    {
                        if (NewWirelesZoneID.Length == 0) return null;

                        //non-unique checkup
                        uint newZoneId;
                        try
                        {
                            newZoneId = uint.Parse(NewWirelesZoneID);
                            if (newZoneId < 1 || newZoneId > 0xFFFFFE)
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

                        // The comparison uses the ID already stored, not the text. The upper three
                        // bytes carry the encoded number and the low byte carries the zone index,
                        // so only the upper bytes are compared. Zones whose low byte is 0xff
                        // (which includes 0xffffffff) are skipped as empty. If the text could not
                        // be stored, the check runs on the previous value.
                        uint difZoneId = config.WirelessZones[n].SensorId & 0xffffff00;
                        // Scans a fixed 30 zones regardless of the array length.
                        for (int i = 0; i < 30; i++)
                        {
                            if (i == n) continue;

                            if ((config.WirelessZones[i].SensorId & 0x000000ff) == 0x000000ff) continue;

                            if ((config.WirelessZones[i].SensorId & 0xffffff00) == difZoneId)
                            {
                                return Language.DevIdExists;
                            }
                        }
                    }
                }

                if (columnName == "WirelesZoneID")
                {
                    // ReaderLunAir IDs are compared as whole 32-bit values, skipping empty zones
                    // and this zone itself.
                    if (config.WirelessZonesRecieverType == (int) RecieverType.ReaderLunAir)
                    {
                        //non-unique checkup
                        var zoneId = config.WirelessZones[n].SensorId;
                        for (int i = 0; i < 30; i++)
                        {
                            if (i == n) continue;

                            if (config.WirelessZones[i].SensorId == 0xffffffff) continue;

                            if (config.WirelessZones[i].SensorId == zoneId)
                            {
                                return Language.DevIdExists;
                            }
                        }
                    }
                }

                return null;
            }
        }

        public string Error
        {
            // An empty column name matches neither branch of the indexer, so this always returns
            // null.
            get { return this[""]; }
        }

        #endregion

        /// <summary>
        /// Raised after either ID setter runs; the argument is the zone's zero-based index.
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> EventIdChanged;

        #region NewWirelesZoneID

        public string NewWirelesZoneID
        {
            // For LunAir, decodes the stored number in the same way as OriginalWirelesZoneID. If
            // the raw text parses above 0xFFFFFE it is returned unchanged, so the out-of-range
            // value stays visible next to its validation error. Non-numeric raw text throws, is
            // caught, and is returned as typed. For other receivers, and for an empty LunAir ID,
            // the raw text is returned.
            get
            {
                var config = ConfigProxy.Configuration;
                try
                {
                    if (ConfigProxy != null && config.WirelessZones != null &&
                        config.WirelessZones.Count() != 0)
                    {
                        var result = _tmpId;
                        uint tmp = config.WirelessZones[Number - 23].SensorId;

                        if (config.WirelessZonesRecieverType == (int) RecieverType.LunAir)
                        {
                            if (tmp != 0xffffffff)
                            {
                                if (_tmpId.Length > 0 && uint.Parse(_tmpId) > 0xFFFFFE)
                                {
                                    return _tmpId;
                                }

                                var change = BitConverter.GetBytes(tmp);
                                var chBytes = new byte[4];
                                chBytes[0] = change[3];
                                chBytes[1] = change[2];
                                chBytes[2] = change[1];
                                chBytes[3] = 0x00;
                                tmp = BitConverter.ToUInt32(chBytes, 0);
                                result = tmp.ToString();
                            }
                        }
                        return result;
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
                // The raw text is kept even when it cannot be stored, so the getter can show it
                // back.
                _tmpId = value;
                var i = Number - 23;
                var config = ConfigProxy.Configuration;
                // Only LunAir stores this field. Empty text clears the ID to 0xffffffff. Text that
                // is out of range or unparsable leaves SensorId unchanged, because out-of-range
                // values skip the store and exceptions are swallowed.
                if (config.WirelessZonesRecieverType == (int) RecieverType.LunAir)
                {
                    try
                    {
                        if (String.IsNullOrEmpty(value))
                            config.WirelessZones[i].SensorId = 0xffffffff;
                        else
                        {
                            if (uint.Parse(value) <= 0xFFFFFE)
                            {
                                // Packs zone index i into byte 0 and the number's bytes 0, 1 and 2
                                // into bytes 3, 2 and 1. For example, 1193046 (0x123456) in zone 3
                                // becomes 0x56341203 on a little-endian machine, and the getter
                                // reverses this back to 1193046.
                                var tmp = BitConverter.GetBytes(uint.Parse(value));
                                var chBytes = new byte[4];
                                chBytes[0] = (byte) i;
                                chBytes[3] = tmp[0];
                                chBytes[2] = tmp[1];
                                chBytes[1] = tmp[2];
                                config.WirelessZones[i].SensorId = BitConverter.ToUInt32(chBytes, 0);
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
                // The notification and event are raised even when nothing was stored, so other
                // rows re-validate after every keystroke.
                OnPropertyChanged("IsChangedNewWirelesZoneID");
                if (EventIdChanged != null)
                    EventIdChanged(this, new GenericEventArgs<int>(i));
            }
        }

        public string OriginalNewWirelesZoneID
        {
            // LunAir-only decoding of the original ID. Every other receiver yields empty, which
            // makes IsChangedNewWirelesZoneID follow whatever raw text is typed.
            get
            {
                var config = ConfigProxyOrig.Configuration;
                if (ConfigProxyOrig != null && config.WirelessZones != null && config.WirelessZones.Count() != 0)
                {
                    var result = string.Empty;
                    uint tmp = config.WirelessZones[Number - 23].SensorId;

                    if (config.WirelessZonesRecieverType == (int) RecieverType.LunAir)
                    {
                        if (tmp != 0xffffffff)
                        {
                            var change = BitConverter.GetBytes(tmp);
                            var chBytes = new byte[4];
                            chBytes[0] = change[3];
                            chBytes[1] = change[2];
                            chBytes[2] = change[1];
                            chBytes[3] = 0x00;
                            tmp = BitConverter.ToUInt32(chBytes, 0);
                            result = tmp.ToString();
                        }
                    }
                    return result;
                }
                return string.Empty;
            }
        }

        public bool IsChangedNewWirelesZoneID
        {
            get { return !NewWirelesZoneID.Equals(OriginalNewWirelesZoneID); }
        }

        #endregion

        #region ArmReadyBypass

        public bool ArmReadyBypass
        {
            // Zones above 32 use ArmReadyBypassZoneMaskEx with inverted meaning: a clear bit means
            // bypass on. Number 35 uses bit 2. Lower zones use ArmReadyBypassZoneMask, where a set
            // bit means on, at the bit position given by zoneIndex32 of Number - 1.
            get
            {
                if (Number > 32)
                    return (ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx &
                            (1 << (Number - 33))) == 0;

                return (ConfigProxy.Configuration.ArmReadyBypassZoneMask &
                    1 << ((Number - 1).zoneIndex32())) != 0;
            }
            set
            {
                // Turning bypass on clears the Ex bit or sets the base bit, mirroring the getter's
                // inverted sense for high zones.
                if (value)
                {
                    if (ConfigProxy != null)
                    {
                        if (Number > 32)
                            ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx &=
                                ~(uint) (1 << (Number - 33));
                        else
                            ConfigProxy.Configuration.ArmReadyBypassZoneMask |=
                                (uint) (1 << ((Number - 1).zoneIndex32()));
                    }
                }
                else
                {
                    if (ConfigProxy != null)
                    {
                        if (Number > 32)
                            ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx |=
                                (uint) 1 << (Number - 33);
                        else
                            ConfigProxy.Configuration.ArmReadyBypassZoneMask &=
                                ~(uint) (1 << ((Number - 1).zoneIndex32()));
                    }
                }
                OnPropertyChanged("IsChangedArmReadyBypass");
            }
        }

        public bool IsChangedArmReadyBypass
        {
            get
            {
                if (ConfigProxy == null)
                    return false;
                // XOR of the edited and original masks leaves a bit set only where they differ,
                // and testing this zone's bit reports whether its flag changed.
                if (Number > 32)
                    return ((ConfigProxy.Configuration.ArmReadyBypassZoneMaskEx ^ ConfigProxyOrig.Configuration.ArmReadyBypassZoneMaskEx) & (1U << (Number - 33))) != 0;
                return ((ConfigProxy.Configuration.ArmReadyBypassZoneMask ^ ConfigProxyOrig.Configuration.ArmReadyBypassZoneMask) & (1U << (Number - 1).zoneIndex32())) != 0;
            }
        }

        /// <summary>
        /// Whether the bypass option may be offered for the current type; it is recomputed from the
        /// type label.
        /// </summary>
        public bool IsArmReadyBypass { get; private set; }

        /// <summary>
        /// Only the delayed and passage labels allow arm-ready bypass. For any other type the flag
        /// is forced off through the ArmReadyBypass setter, which writes the mask bit, so changing
        /// type can clear a bypass setting.
        /// </summary>
        private void GetIsArmReadyByPass(string zoneType)
        {
            IsArmReadyBypass = zoneType == Language.ZoneDelayed || zoneType == Language.ZonePassage;

            if (!IsArmReadyBypass)
            {
                ArmReadyBypass = IsArmReadyBypass;
                OnPropertyChanged("ArmReadyBypass");
            }
        }

        #endregion

        #region Type

    public List<string> Types
        {
            // Filters a copy of the full label list for the current receiver type. Each Where
            // builds a new list, so _types itself stays complete.
            get
            {
                byte rType = ConfigProxy.Configuration.WirelessZonesRecieverType;
                var types = _types;
                // Under LunFlex, a zone already linked to a terminal cannot be a key fob.
                if (TerminalZoneNumber != Language.NotUse && rType == (int) RecieverType.LunFlex)
                {
                    types = types.Where(x => x != Rkf_R).ToList();
                }

                // A LunFlex zone that can be inverted (linked but not itself a terminal owner)
                // also loses the fire type.
                if (IsInverseEnabled)
                {
                    if (rType == (int) RecieverType.LunFlex)
                    {
                        types = types.Where(x => x != Rkf_R).ToList();
                        types = types.Where(x => x != Language.ZoneFire).ToList();
                    }
                }

                // RC-60 is offered only with the Lun25 receiver.
                if (rType != (int) RecieverType.Lun25)
                {
                    types = types.Where(x => x != Language.RC_60).ToList();
                }

                // The plain repeater is offered only for the receivers listed here, which are the
                // same ones that support repeater links.
                switch (rType)
                {
                    case (int) RecieverType.ReaderLunAir:
                    case (int) RecieverType.VHF:
                    case (int) RecieverType.EV:
                    case (int) RecieverType.GSM:
                    case (int) RecieverType.WIFI:
                    case (int) RecieverType.Ethernet:
                        break;
                    default:
                        types = types.Where(x => x != Language.Repeater1).ToList();
                        break;
                }
                // The keyboard type is offered only for LunAir, GSM, ReaderLunAir and Ethernet
                // receivers.
                switch (rType)
                {
                    case (int) RecieverType.LunAir:
                    case (int) RecieverType.GSM:
                    case (int) RecieverType.ReaderLunAir:
                    case (int) RecieverType.Ethernet:
                        break;
                    default:
                        types = types.Where(x => x != Language.ZoneKeyboard).ToList();
                        break;
                }
                // The RepeaterSH type exists only for LunAir, where GetZoneType shows a stored
                // Repeater as RepeaterSH.
                switch (rType)
                {
                        case (int) RecieverType.LunAir:
                        break;
                    default:
                        types = types.Where(x => x != Language.RepeaterSH).ToList();
                        break;
                }
                return types;
            }
            set { _types = value; }
        }

        #region IsEnabledSilent

        /// <summary>
        /// Set by the Type getter: false for fire zones, true otherwise.
        /// </summary>
        public bool IsEnabledSilent { get; set; }

        #endregion

        public string Type
        {
            // Reading the type has side effects: it refreshes bypass availability, clears Silent
            // for fire zones and disables its checkbox. If the decoded label is not allowed for
            // this receiver, it assigns NotUsed, which rewrites the zone's type byte in the
            // configuration.
            get
            {
                string zoneType = GetZoneType(Number - 23);
                
                GetIsArmReadyByPass(zoneType);
                OnPropertyChanged("IsArmReadyBypass");
                
                if (zoneType == Language.ZoneFire)
                {
                    Silent = false;
                    OnPropertyChanged("Silent");
                    IsEnabledSilent = false;
                }
                else
                    IsEnabledSilent = true;
                OnPropertyChanged("IsEnabledSilent");
                if (!Types.Contains(zoneType))
                {
                    Type = Language.NotUsed;
                    return Language.NotUsed;
                }
                else
                    return zoneType;
            }
            set
            {
                // Order matters here. SetZoneType writes the type byte while keeping the silent
                // and inverse bits. SetSilentIfAlarm24 then overrides the silent bit. Group =
                // Group re-runs the group mask update for the new type. An unused type then
                // removes the zone from all group masks.
                var x = ZoneTypes.KeyByValue(value);
                SetZoneType(x);
                SetSilentIfAlarm24(x);
                Group = Group;
                UpdateZonesMaskIfTypeUnused(x);
                GetIsArmReadyByPass(value);
                OnPropertyChanged("IsArmReadyBypass");
                OnPropertyChanged("IsChangedType"); 
                // For types other than 24-hour and not used, a linked terminal zone is checked so
                // that it cannot stay a key fob or 24-hour zone.
                if (value != Language.Zone24Hour && value != Language.NotUsed)
                {
                    if (TerminalZoneNumber != Language.NotUse)
                        Chech24HourAndKeyFobZone(int.Parse(TerminalZoneNumber) - 23);
                }
                // The sender passed here is the string "OnEventZoneType", not this instance; the
                // argument is the zero-based index.
                if (EventTerminalChanged != null)
                    EventTerminalChanged("OnEventZoneType", new GenericEventArgs<int>(Number - 23));
            }
        }

        public string OriginalType
        {
            // Decodes the original type byte without rewriting any labels. 0x80 is dropped first.
            // A result up to 0x1e takes its low nibble as the type, so 0x93 becomes 0x13 and then
            // (ZoneType)3. Larger values with 0x40 set select a variant: low nibble 2 gives
            // DelayedOrAlarm, low nibble 3 gives ArmingTroughPassage, and 0x20 with a zero low
            // nibble gives RC60. Other values without 0x40 use the top three bits. Under LunAir a
            // stored Repeater is shown as RepeaterSH. A decoded value with no label yields null.
            get
            {
                string outZoneType;
                ZoneTypes.TryGetValue(ZoneType.Unused, out outZoneType);
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessZones.Length > Number - 23)
                {
                    var type = ZoneType.Unused;
                    byte oType = ConfigProxyOrig.Configuration.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob;
                    if ((oType & 0x80) > 0)
                        oType &= 0x7F;

                    if (oType <= 0x1e)
                    {
                        type = (ZoneType) (oType & 0x0F);
                        
                        if (ConfigProxyOrig.Configuration.WirelessZonesRecieverType == (int) RecieverType.LunAir)
                        {
                            if (type == ZoneType.Repeater)
                            {
                                type = ZoneType.RepeaterSH;
                            }
                        }
                    }
                    else
                    {
                        if ((oType & 0x40) != 0)
                        {
                            if ((byte)(oType & 0x0f) == 2)
                                type = ZoneType.DelayedOrAlarm;
                            if ((byte)(oType & 0x2f) == 0x20)
                                type = ZoneType.RC60;
                            if ((byte)(oType & 0x0f) == 3)
                                type = ZoneType.ArmingTroughPassage;
                        }
                        else
                        {
                            type = (ZoneType) (oType & 0xE0);
                        }
                    }
                    ZoneTypes.TryGetValue(type, out outZoneType);
                }
                return outZoneType;
            }
        }

        public bool IsChangedType
        {
            // Reads Type, so it carries all of that getter's side effects.
            get { return !Type.Equals(OriginalType); }
        }

        #endregion
        
        #region Silent

        public bool Silent
        {
            get
            {
                // Bit 0x10 of the packed type byte is the silent flag.
                return (ConfigProxy != null && (ConfigProxy.Configuration.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob &
                                                0x10) > 0);
            }
            set
            {
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob |= 0x10;
                }
                else
                {
                    // 0xEF clears only bit 0x10 and keeps the type and inverse bits.
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob &= 0xEF;
                }
                OnPropertyChanged("IsChangedSilent");
            }
        }

        public bool OriginalSilent
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob &
                                                   0x10) > 0;
            }
        }

        public bool IsChangedSilent
        {
            get { return !Silent.Equals(OriginalSilent); }
        }

        #endregion

        #region Group

        public byte Group
        {
            // Reading the group clamps a stored value above 2 down to 2 in the configuration. It
            // then re-applies the group mask: the stored value plus one when the type is used and
            // EnableWirelesZones[0] is nonzero, otherwise it removes the zone from every group.
            // Stored 0, 1 and 2 are returned as 1, 2 and 3.
            get
            {
                if (ConfigProxy != null && ConfigProxy.Configuration.WirelessZones[Number - 23].Group > 2)
                    ConfigProxy.Configuration.WirelessZones[Number - 23].Group = 2;

                if (ConfigProxy != null)
                {
                    if (ZoneTypes.KeyByValue(Type) != ZoneType.Unused &&
                        ConfigProxy.Configuration.EnableWirelesZones[0] > 0)
                        UpdateZoneMask(ConfigProxy.Configuration.WirelessZones[Number - 23].Group + 1);
                    else
                        UpdateZoneMask(-1);
                    return (byte)(ConfigProxy.Configuration.WirelessZones[Number - 23].Group + 1);
                }
                
                return 0;
            }
            set
            {
                // Only groups 1 and 2 are accepted; any other value is ignored without
                // notification.
                if (value <= 0 || value > 2)
                    return;

                if (ConfigProxy != null)
                    ConfigProxy.Configuration.WirelessZones[Number - 23].Group = (byte) (value - 1);
                OnPropertyChanged("IsChangedGroup");
                // The mask is updated only for used types, so an unused zone is never left in a
                // group mask.
                if (ZoneTypes.KeyByValue(Type) != ZoneType.Unused)
                    UpdateZoneMask(value);
                else
                    UpdateZoneMask(-1);
            }
        }

        public byte OriginalGroup
        {
            get
            {
                // The same clamp as in Group, applied here to the original configuration.
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessZones[Number - 23].Group > 2)
                    ConfigProxyOrig.Configuration.WirelessZones[Number - 23].Group = 2;
                if (ConfigProxyOrig != null)
                    return (byte)(ConfigProxyOrig.Configuration.WirelessZones[Number - 23].Group + 1);
               
                return 0;
            }
        }

        public bool IsChangedGroup
        {
            get { return !Group.Equals(OriginalGroup); }
        }

        #endregion

        #region Sensivity

        public string Sensivity
        {
            // The sensitivity byte is read from WLSSensorConf at the zone index. A missing array
            // or a byte outside 0 to 2 gives "0".
            get
            {
                string outSt;
                var r = ConfigProxy.Configuration.WLSSensorConf;
                if (r != null)
                    if (_sensivityWlrZonesDictionary.TryGetValue(r[Number - 23], out outSt))
                        return outSt;
                return "0";
            }
            set
            {
                // Maps the label back to its byte before storing it.
                byte temp = _sensivityWlrZonesDictionary.KeyByValue(value);
                ConfigProxy.Configuration.WLSSensorConf[Number - 23] = temp;
                OnPropertyChanged("IsChangedSensivity");
            }
        }

        public string OriginalSensivity
        {
            get
            {
                string outSt;
                if (ConfigProxyOrig != null && _sensivityWlrZonesDictionary.TryGetValue(ConfigProxyOrig.Configuration.WLSSensorConf[Number - 23], out outSt))
                    return outSt;
                return "0";
            }
        }

        public bool IsChangedSensivity
        {
            get { return !Sensivity.Equals(OriginalSensivity); }
        }

        #endregion

        #region TextSms

        public string TextSms
        {
            // Descriptions are indexed by Number - 1. The text is UTF-16 big-endian, at most 20
            // characters, and ends at the first NUL. For example, "Door" occupies 8 bytes followed
            // by zeros and reads back as "Door".
            get
            {
                byte[] tmpAy = ConfigProxy.Configuration.DescriptionZone[Number - 1].txt;
                if (tmpAy == null)
                    return string.Empty;
                char[] chAy = Encoding.BigEndianUnicode.GetChars(tmpAy);
                int Len = 0;
                for (Len = 0; Len < 20; Len++)
                    if (chAy[Len] == '\0')
                        break;
                if (Len > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(tmpAy, 0, Len * 2);
                }
                return string.Empty;
            }
            set
            {
                // The text is stored only when the Default-encoding decode of its UTF-16 bytes is
                // at most 40 characters; otherwise the old text stays while the notification is
                // still raised. The fresh 40-byte buffer is zero-filled, so its unused tail reads
                // as the NUL terminator.
                byte[] tmp = Encoding.BigEndianUnicode.GetBytes(value);
                if (Encoding.Default.GetString(tmp).Length < 20 * 2 + 1)
                {
                    ConfigProxy.Configuration.DescriptionZone[Number - 1].txt = new byte[20 * 2];
                    Array.Copy(tmp, 0, ConfigProxy.Configuration.DescriptionZone[Number - 1].txt, 0, tmp.Length);
                }
                OnPropertyChanged("IsChangedTextSms");
            }
        }

        public string OriginalTextSms
        {
            get
            {
                // Same decoding as TextSms, applied to the original configuration.
                byte[] tmpAy = ConfigProxyOrig.Configuration.DescriptionZone[Number - 1].txt;
                if (tmpAy == null)
                    return string.Empty;
                char[] chAy = Encoding.BigEndianUnicode.GetChars(tmpAy);
                int Len = 0;
                for (Len = 0; Len < 20; Len++)
                    if (chAy[Len] == '\0')
                        break;
                if (Len > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(tmpAy, 0, Len * 2);
                }
                return string.Empty;
            }
        }

        public bool IsChangedTextSms
        {
            get { return !TextSms.Equals(OriginalTextSms); }
        }

        #endregion

        #region DoorBell

        public bool DoorBell
        {
            // doorBellDisabled is split into words: zoneOffset32 of Number - 1 picks the word and
            // zoneIndex32 picks the bit. A set bit means the door bell is off.
            get
            {
                int ind = (Number - 1).zoneIndex32();
                int off = (Number - 1).zoneOffset32();
                return ConfigProxy != null &&
                       ((ConfigProxy.Configuration.doorBellDisabled[off] & (ulong)1 << ind) == 0);
            }
            set
            {
                int ind = (Number - 1).zoneIndex32();
                int off = (Number - 1).zoneOffset32();

                // Enabling clears the disable bit and disabling sets it.
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.doorBellDisabled[off] &= ~((UInt32) 1 << ind);
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.doorBellDisabled[off] |= (UInt32) 1 << ind;
                }
                OnPropertyChanged("IsChangedDoorBell");
            }
        }

        public bool OriginalDoorBell
        {
            get
            {
                int ind = (Number - 1).zoneIndex32();
                int off = (Number - 1).zoneOffset32();
                // Same test as DoorBell, against the original configuration.
                return !((ConfigProxyOrig.Configuration.doorBellDisabled[off] & (1 << ind)) != 0);
            }
        }

        public bool IsChangedDoorBell
        {
            get { return !DoorBell.Equals(OriginalDoorBell); }
        }

        #endregion

        #region GetZoneType

        /// <summary>
        /// Decodes a zone's type byte into its label using the same rules as OriginalType, for any
        /// zero-based index; a negative index gives the unused label. When it takes the
        /// top-three-bits branch, it also rewrites the shared key fob label and Rkf_R for the
        /// receiver type, which is why several getters call it for that effect. Reading past the
        /// array end returns the unused label.
        /// </summary>
        public string GetZoneType(int number)
        {
            string outZoneType;
            ZoneTypes.TryGetValue(ZoneType.Unused, out outZoneType);
            if (number < 0)
                return outZoneType;
            var config = ConfigProxy.Configuration;
             if (ConfigProxy != null && config.WirelessZones.Length > number)
            {
                byte zTs = config.WirelessZones[number].ZoneTypeAndSilentAndKeyFob;
                if ((zTs & 0x80) > 0)
                {
                    zTs &= 0x7F;
                }
                var type = ZoneType.Unused;
                if (zTs <= 0x1e)
                {
                    // In this range the low nibble is the type and bit 0x10 (silent) is ignored.
                    // Under LunAir a stored Repeater is presented as RepeaterSH, and SetZoneType
                    // maps it back.
                    type = (ZoneType) (zTs & 0x0F);
                    if (config.WirelessZonesRecieverType == (int) RecieverType.LunAir)
                    {
                        if (type == ZoneType.Repeater)
                        {
                            type = ZoneType.RepeaterSH;
                        }
                    }
                }
                else
                {
                    if ((zTs & 0x40) != 0)
                    {
                        if ((byte)(zTs & 0x0f) == 2)
                            type = ZoneType.DelayedOrAlarm;
                        if ((byte)(zTs & 0x2f) == 0x20)
                            type = ZoneType.RC60;
                        if ((byte)(zTs & 0x0f) == 3)
                            type = ZoneType.ArmingTroughPassage;
                    }
                    else
                    {
                        type = (ZoneType) (zTs & 0xE0);
                        if (config.WirelessZonesRecieverType == (int) RecieverType.LunAir)
                        {
                            var repeater = Language.Repeater1.Trim(new[] {'1', '4', '-', ' '}) + "-FW";
                            ZoneTypes[ZoneType.RadioKeyFob] = Language.RadioKeyFob + "/" + repeater;
                            Rkf_R = Language.RadioKeyFob + "/" + repeater;
                        }
                        else
                        {
                            ZoneTypes[ZoneType.RadioKeyFob] = Language.RadioKeyFob;
                            Rkf_R = Language.RadioKeyFob;
                        }
                    }
                }
                ZoneTypes.TryGetValue(type, out outZoneType);
            }
            return outZoneType;
        }

        #endregion

        /// <summary>
        /// Removes the zone from both group masks when the new type is Unused.
        /// </summary>
        private void UpdateZonesMaskIfTypeUnused(ZoneType zoneType)
        {
            if (zoneType == ZoneType.Unused)
                UpdateZoneMask(-1);
        }

        #region SetSilentIfAlarm24

        /// <summary>
        /// Silent becomes true only for Alarm24 and false for every other type, replacing the
        /// silent bit that SetZoneType kept.
        /// </summary>
        private void SetSilentIfAlarm24(ZoneType zoneType)
        {
            Silent = zoneType == ZoneType.Alarm24;
            OnPropertyChanged("Silent");
        }

        #endregion

        #region SetZoneType

        /// <summary>
        /// Rebuilds the packed type byte. It keeps the inverse bit (0x80) and the silent bit (0x10)
        /// from the old byte and clears everything else. The three 0x40 variants are stored as
        /// their base type plus 0x40: DelayedOrAlarm as Delayed, ArmingTroughPassage as
        /// ThroughPassage, and RC60 as RadioKeyFob. RepeaterSH is stored as Repeater. The enum
        /// value is then ORed in.
        /// </summary>
        private void SetZoneType(ZoneType value)
        {
            bool silent = Silent;

            Lun25m2Configuration config = ConfigProxy.Configuration;
            if (ConfigProxy != null)
            {
                if (value == ZoneType.Unused)
                {
                }
                
                bool isInverse = (config.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob & 0x80) > 0;
                config.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob &= 0;

                if (value == ZoneType.DelayedOrAlarm)
                {
                    value = ZoneType.Delayed;
                    config.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob |= 0x40;
                }
                else if (value == ZoneType.ArmingTroughPassage)
                {
                    value = ZoneType.ThroughPassage;
                    config.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob |= 0x40;
                }
                else if (value == ZoneType.RC60)
                {
                    value = ZoneType.RadioKeyFob;
                    config.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob |= 0x40;
                }
                else if (value == ZoneType.RepeaterSH)
                {
                    value = ZoneType.Repeater;
                    config.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob &= 0xBF;
                }
                else
                {
                    config.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob &= 0xBF;
                }
                // The enum value is ORed in as it is, so values decoded from the top three bits
                // are written back to the same bits.
                config.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob |= (byte) value;

                if (isInverse)
                {
                    config.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob |= 0x80;
                }
            }
            if (silent)
                if (ConfigProxy != null)
                    config.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob |= 0x10;
        }

        #endregion

        #region UpdateZoneMask

        /// <summary>
        /// Takes the zone out of both groups' ZonesMask, then adds it to group value - 1 when value
        /// is 1 or 2 and any of the three EnableWirelesZones words is nonzero. For example, value 2
        /// sets the bit in Groups[1]. Zero, negative values and 3 only remove the zone.
        /// </summary>
        private void UpdateZoneMask(int value)
        {
            int off = (Number - 1).zoneOffset32();
            int ind = (Number - 1).zoneIndex32();
            if (ConfigProxy != null)
                for (int i = 0; i < 2; i++)
                    ConfigProxy.Configuration.Groups[i].ZonesMask[off] &= ~(1u << ind);
            if (value <= 0)
                return;

             if (ConfigProxy != null && value <= 2)
                if ((ConfigProxy.Configuration.EnableWirelesZones[0] +
                     ConfigProxy.Configuration.EnableWirelesZones[1] +
                     ConfigProxy.Configuration.EnableWirelesZones[2]) != 0)
                    ConfigProxy.Configuration.Groups[value - 1].ZonesMask[off] |= (1u << ind);
        }

        #endregion

        #region SetZoneTypeByKeypress

        public void SetZoneTypeByKeypress(int number)
        {
            // Picks the label at the given index of ZoneTypes and applies it through the Type
            // setter, so all of the setter's side effects follow.
            string s = ZoneTypes.GetValueByIndex(number);
            if (s != string.Empty)
            {
                Type = s;
                OnPropertyChanged("Type");
            }
        }

        #endregion

        public override void Update()
        {
            // Resets the type list to all labels, re-applies the group mask (the Group getter
            // updates it as well), then refreshes every binding.
            Types = new List<string>(ZoneTypes.Values);
            UpdateZoneMask(Group);
            UpdateBinding(this);
        }

        #region WairelessSensorTerminal

        #region TerminalDescription

        private string GetZoneId(int i)
        {
            // Raw eight-digit hex ID, without the LunFlex masking that WirelesZoneID applies;
            // empty for 0xffffffff.
            uint tmp = ConfigProxy.Configuration.WirelessZones[i].SensorId;
            return tmp == 0xffffffff ? string.Empty : tmp.ToString("X8");
        }

        public bool TerminalDescription
        {
            get
            {
                // True for a LunFlex zone whose ID ends in "000000", which is the form the
                // TerminalZoneNumber setter writes into the zone chosen as a terminal. Any
                // non-empty ID has eight digits, so the length test only rules out the empty ID.
                string s = GetZoneId(Number - 23);
                return ConfigProxy.Configuration.WirelessZonesRecieverType == (int) RecieverType.LunFlex &&
                       s.Length > 2 &&
                       s.EndsWith("000000");
            }
        }

        

        #endregion

        

        #region Inverse

        public bool Inverse
        {
            get
            {
                // Bit 0x80 of the packed type byte is the inverse flag; SetZoneType and
                // SetZoneToUnused preserve it.
                return ConfigProxy != null && (ConfigProxy.Configuration.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob &
                        0x80) > 0;
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob |= 0x80;
                }
                else
                {
                    ConfigProxy.Configuration.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob &= 0x7F;
                }
                OnPropertyChanged("IsChangedInverse");
            }
        }

        public bool OriginalInverse
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.WirelessZones[Number - 23].ZoneTypeAndSilentAndKeyFob &
                                                   0x80) > 0;
            }
        }

        public bool IsInverseEnabled
        {
            get
            {
                // Inversion is offered for a zone that has a terminal link but does not itself own
                // one.
                return !IsTerminalEnabled &&
                    TerminalZoneNumber != Language.NotUse;
            }
        }

        public bool IsChangedInverse
        {
            get { return !Inverse.Equals(OriginalInverse); }
        }

        #endregion

        #region IsRepeaterEnabled

        public bool IsRepeaterEnabled
        {
            get
            {
                // Applies only to the receivers that support repeater links; all others return
                // false. Under ReaderLunAir, a key fob zone has its repeater link cleared to 255
                // and returns false; any other zone is enabled only if no zone uses it as a
                // repeater. Under the other listed receivers, a zone that is itself a repeater has
                // its link cleared and returns false. This getter writes to the configuration.
                var rType = ConfigProxy.Configuration.WirelessZonesRecieverType;
                switch (rType)
                {
                    case (int) RecieverType.ReaderLunAir:
                    case (int) RecieverType.VHF:
                    case (int) RecieverType.EV:
                    case (int) RecieverType.GSM:
                    case (int) RecieverType.WIFI:
                    case (int) RecieverType.Ethernet:
                        int currZone = Number - 23;
                        var t = GetZoneType(currZone);
                        if (rType == (int) RecieverType.ReaderLunAir)
                        {
                            if (t == Language.RadioKeyFob)
                            {
                                ConfigProxy.Configuration.WirelessZoneRetranslatorId[currZone] = 255;
                                return false;
                            }
                            else return IsActive((byte) currZone);
                        }
                        if (t != Language.Repeater1)
                            return true;

                        ConfigProxy.Configuration.WirelessZoneRetranslatorId[currZone] = 255;
                        break;
                }
                return false;
            }
        }

        #endregion

        #region RepeaterZonesNumberList

        public List<string> RepeaterZonesNumberList
        {
            get
            {
                // Rebuilt on every read and kept in _zoneNumbers for the RepeaterZoneNumber
                // getter.
                _zoneNumbers = new List<string> { Language.NotUse };

                int countRepeat = 0;
                var config = ConfigProxy.Configuration;
                {
                    // Counts only the leading run of enabled zones from index 0 and stops at the
                    // first disabled one. If zones 0, 1, 2 and 4 are enabled, the count is 3.
                    for (int i = 0; i < 30; i++)
                    {
                        if (config.EnableWirelesZones != null && config.EnableWirelesZones.Count() != 0 &&
                            (config.EnableWirelesZones[i.zoneOffset16()] & (1 << i.zoneIndex16()))
                            > 0)
                            countRepeat++;
                        else break;
                    }
                    byte rType = config.WirelessZonesRecieverType;
                    switch (rType)
                    {
                        case (int) RecieverType.ReaderLunAir:
                        case (int) RecieverType.VHF:
                        case (int) RecieverType.EV:
                        case (int) RecieverType.GSM:
                        case (int) RecieverType.WIFI:
                        case (int) RecieverType.Ethernet:
                            // Offers each repeater among the counted zones as "i+1 (i+23)", for
                            // example "2 (24)" for index 1. A repeater zone does not list itself.
                            for (int i = 0; i < countRepeat; i++)
                            {
                                string type = GetZoneType(i);
                                if (type != Language.Repeater1) continue;
                                string number = string.Format("{0} ({1})", i + 1, i + 23);
                                int currZone = Number - 23;
                                string tip = GetZoneType(currZone);
                                if (currZone == i && tip == Language.Repeater1)
                                    continue;

                                _zoneNumbers.Add(number);
                            }
                            break;
                    }
                    return _zoneNumbers;
                }
            }
        }

        /// <summary>
        /// Returns false when any of the first 30 zones names this zone as its repeater, that is,
        /// when the zone is already in use as a repeater.
        /// </summary>
        private bool IsActive(byte zone)
        {
            for (int i = 0; i < 30; i++)
            {
                byte tmp = ConfigProxy.Configuration.WirelessZoneRetranslatorId[i];
                if (tmp == zone)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Follows repeater links starting from the given zone and returns true if the chain
        /// reaches 255 within six hops. A chain 0 → 1 → 255 passes. A cycle such as 0 → 1 → 0, or a
        /// chain longer than six, runs out of steps and returns false.
        /// </summary>
        private bool ValidateLenChain(byte zone)
        {
            const int maxLen = 6;
            for (int i = 0; i < maxLen; )
            {
                byte tmp = ConfigProxy.Configuration.WirelessZoneRetranslatorId[zone];
                if (tmp != 255)
                {
                    i++;
                    zone = tmp;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region RepeaterZoneNumber

        public string RepeaterZoneNumber 
        {
            get
            {
                byte rType = ConfigProxy.Configuration.WirelessZonesRecieverType;
                switch (rType)
                {
                    case (int) RecieverType.ReaderLunAir:
                    case (int) RecieverType.VHF:
                    case (int) RecieverType.EV:
                    case (int) RecieverType.GSM:
                    case (int) RecieverType.WIFI:
                    case (int) RecieverType.Ethernet:
                        int currZone = Number - 23;
                        // A stored link is shown only if it is in the last list built. Otherwise
                        // the link is cleared to 255 in the configuration and the row shows
                        // NotUse.
                        var result = ConfigProxy.Configuration.WirelessZoneRetranslatorId[currZone];
                        if (result < 255)
                        {
                            var ret = string.Format("{0} ({1})", result + 1, result + 23);
                            if (_zoneNumbers.Exists(x => x == ret))
                                return ret;
                            ConfigProxy.Configuration.WirelessZoneRetranslatorId[currZone] = 255;
                            return Language.NotUse;
                        }
                        break;
                }
                return Language.NotUse;
            }
            set
            {
                int currZone = Number - 23;
                var config = ConfigProxy.Configuration;
                if (value != Language.NotUse)
                {
                    // The zone number is the text before '('; "3 (25)" yields "3 ", which
                    // int.Parse accepts, and it is stored as index 2.
                    var val = value.Split('(');
                    config.WirelessZoneRetranslatorId[currZone] = (byte) (int.Parse(val[0]) - 1);
                }
                else
                    config.WirelessZoneRetranslatorId[currZone] = 255;

                // Only ReaderLunAir checks the chain length: a chain that is too long or cyclic is
                // cut at this zone. The other rows are then notified through EventTerminalChanged.
                if (config.WirelessZonesRecieverType == (int) RecieverType.ReaderLunAir)
                {
                    if (!ValidateLenChain((byte) currZone))
                        config.WirelessZoneRetranslatorId[currZone] = 255;
                    if (EventTerminalChanged != null)
                        EventTerminalChanged(this, new GenericEventArgs<int>(Number - 23));
                }
                OnPropertyChanged("IsChangedRepeaterZoneNumber");
            }
        }

        public string OriginalRepeaterZoneNumber
        {
            get
            {
                // Same formatting as RepeaterZoneNumber, without checking against the current
                // list.
                byte rType = ConfigProxyOrig.Configuration.WirelessZonesRecieverType;
                switch (rType)
                {
                    case (int) RecieverType.ReaderLunAir:
                    case (int) RecieverType.VHF:
                    case (int) RecieverType.EV:
                    case (int) RecieverType.GSM:
                    case (int) RecieverType.WIFI:
                    case (int) RecieverType.Ethernet:
                        int currZone = Number - 23;
                        var result = ConfigProxyOrig.Configuration.WirelessZoneRetranslatorId[currZone];
                        if (result < 255)
                        {
                            return string.Format("{0} ({1})", result + 1, result + 23);
                        }
                        break;
                }

                return Language.NotUse;
            }
        }

        public bool IsChangedRepeaterZoneNumber
        {
            get { return !RepeaterZoneNumber.Equals(OriginalRepeaterZoneNumber); }
        }

        #endregion

        #region TamperSensor

        public bool TamperSensor
        {
            get
            {
                // One bit per zero-based zone index in LunAirSensorTamperEnable.
                int currZone = Number - 23;
                return ConfigProxy != null &&
                       (ConfigProxy.Configuration.LunAirSensorTamperEnable & (1 << currZone)) > 0;
            }
            set
            {
                int currZone = Number - 23;
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.LunAirSensorTamperEnable |= (uint) (1 << currZone);
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.LunAirSensorTamperEnable &= ~(uint) (1 << currZone);
                }
                OnPropertyChanged("IsChangedTamperSensor");
            }
        }

        public bool OriginalTamperSensor
        {
            get
            {
                int currZone = Number - 23;
                return (ConfigProxyOrig.Configuration.LunAirSensorTamperEnable & (1 << currZone)) != 0;
            }
        }

        public bool IsChangedTamperSensor
        {
            get { return !TamperSensor.Equals(OriginalTamperSensor); }
        }

        #endregion

        #region IsTerminalEnabled

        public bool IsTerminalEnabled
        {
            get
            {
                // Only LunFlex zones that are not key fobs can own a terminal link. The zone must
                // have no ID, or an ID that does not end in "000000" (a terminal target is written
                // with that ending).
                string zoneId = GetZoneId(Number - 23);
                
                if (GetZoneType(Number - 23) == Rkf_R)
                    return false;

                bool zoneIdEmpty = String.IsNullOrEmpty(zoneId);
                bool lenIdMore2 = zoneId.Length > 2;
                bool idNotEndsWith000000 = !zoneId.EndsWith("000000");

                return ConfigProxy.Configuration.WirelessZonesRecieverType == (int) RecieverType.LunFlex &&
                       (zoneIdEmpty || lenIdMore2 && idNotEndsWith000000);
            }
        }

        #endregion

        #region TerminalZonesNumbers

        public List<string> TerminalZonesNumbers
        {
           get
            {
                // The list starts with NotUse, and under LunFlex it is filled according to this
                // zone's ID. An empty ID or one starting with "FF" (no link) lists free zones. An
                // ID ending in "000000" marks this zone as a terminal target, so only its owner is
                // listed. Any other ID lists its current terminal followed by the free zones. For
                // "05ABCDEF" the current entry is 5 + 23 = "28".
                var result = new List<string> {Language.NotUse};

                int countRepeat = 0;
                var config = ConfigProxy.Configuration;
                {
                    // Same leading-run count of enabled zones as RepeaterZonesNumberList.
                    for (int i = 0; i < 30; i++)
                    {
                        if (config.EnableWirelesZones != null && config.EnableWirelesZones.Count() != 0 &&
                            ((config.EnableWirelesZones[i.zoneOffset16()] & (1 << i.zoneIndex16())) > 0))
                            countRepeat++;
                        else break;
                    }

                    if (config.WirelessZonesRecieverType == (int) RecieverType.LunFlex)
                    {
                        var zoneId = GetZoneId(Number - 23);

                        if (String.IsNullOrEmpty(zoneId) || zoneId.StartsWith("FF"))
                        {
                            AddFreeTerminalZones(countRepeat, result);
                        }
                        else
                        {
                            if (GetZoneId(Number - 23).EndsWith("000000"))
                                result.Add((int.Parse(zoneId.Substring(0, 2), NumberStyles.AllowHexSpecifier) + 23).ToString());
                            else
                            {
                                result.Add((int.Parse(zoneId.Substring(0, 2), NumberStyles.AllowHexSpecifier) + 23).ToString());
                                AddFreeTerminalZones(countRepeat, result);
                            }
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Adds each zone among the first zonesCount, labelled i + 23, that is not a key fob, is
        /// not this zone and has no ID, so only unlinked zones are offered.
        /// </summary>
        private void AddFreeTerminalZones(int zonesCount, List<String> zoneNumbers)
        {
            for (int i = 0; i < zonesCount; i++)
            {
                var type = GetZoneType(i);
                if (type == Rkf_R) continue;
                if (ConfigProxy != null)
                {
                    if (i == Number - 23) continue;

                    var zoneId1 = GetZoneId(i);
                    if (String.IsNullOrEmpty(zoneId1))
                    {
                        zoneNumbers.Add((i + 23).ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Writes 0x0D into the zone's type byte and keeps only its inverse bit.
        /// </summary>
        private void SetZoneToUnused(int dependentTerminal)
        {
            bool isInverse = (ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob
                & 0x80) > 0;
            
            ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob = 0;
            ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob |= 0x0D;

            if (isInverse)
                ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob |=
                    0x80;
        }

        /// <summary>
        /// Keeps the terminal zone's type compatible with this zone. A key fob terminal is reset. A
        /// 24-hour terminal is reset unless this zone is itself 24-hour or unused. If this zone is
        /// a key fob, it is set to NotUsed; the Type setter skips this check for NotUsed, so it
        /// does not recurse.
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
                Type = Language.NotUsed;
            }
        }

        #endregion

        public event EventHandler<GenericEventArgs<int>> EventTerminalChanged;

        #region TerminalZoneNumber

        /// <summary>
        /// Under LunFlex, the top byte of the ID is the zero-based index of the linked zone, and
        /// "FF" means no link. "05ABCDEF" gives 5 + 23 = "28".
        /// </summary>
        string GetTerminalZoneNumber()
        {
            if (ConfigProxy.Configuration.WirelessZonesRecieverType == (int) RecieverType.LunFlex)
            {
                var zoneId = GetZoneId(Number - 23);
                if (zoneId.Length > 2 && !zoneId.StartsWith("FF"))
                    return (int.Parse(zoneId.Substring(0, 2), NumberStyles.AllowHexSpecifier) + 23).ToString();
            }
            return Language.NotUse;
        }

        /// <summary>
        /// Undoes an existing link. The old terminal's ID is cleared to 0xFFFFFFFF and its inverse
        /// bit is set. This zone's top byte becomes FF while the low six digits are kept, so
        /// "05ABCDEF" becomes "FFABCDEF".
        /// </summary>
        private void ResetTerminalZoneNumber(string wirelesZoneId, string oldNumber)
        {
            if (!String.IsNullOrEmpty(wirelesZoneId) && oldNumber != Language.NotUse)
            {
                var currZone = int.Parse(oldNumber) - 23;
                SetWirelesZoneId("FFFFFFFF", currZone);
                var val = "FF";
                if (!String.IsNullOrEmpty(wirelesZoneId))
                    val += wirelesZoneId.Substring(2, 6);
                else val = "FFFFFFFF";

                SetWirelesZoneId(val, Number - 23);

                if ((ConfigProxy.Configuration.WirelessZones[currZone].ZoneTypeAndSilentAndKeyFob &
                     0x80) == 0)
                    ConfigProxy.Configuration.WirelessZones[currZone].ZoneTypeAndSilentAndKeyFob |=
                        0x80;
            }
        }

        public String TerminalZoneNumber
        {
            get
            {
                return GetTerminalZoneNumber();
            }
            set
            {
                // The old ID is captured before the reset, and its low six digits are reused for
                // the new link. Example: zone index 2 with "FFABCDEF" choosing "28" makes this
                // zone "05ABCDEF" and zone 5 "02000000", then sets zone 5's inverse bit and checks
                // its type.
                string zoneId = GetZoneId(Number - 23);
                string oldZone = GetTerminalZoneNumber();

                if (String.IsNullOrEmpty(zoneId)) zoneId = "FFFFFFFF";
                ResetTerminalZoneNumber(zoneId, oldZone);
                if (value != Language.NotUse)
                {
                    var zone = int.Parse(value) - 23;
                    
                    zoneId = zone.ToString("X2") + zoneId.Substring(2);

                    SetWirelesZoneId(zoneId, Number - 23);
                    zoneId = (Number - 23).ToString("X2") + "000000";
                    SetWirelesZoneId(zoneId, zone);

                    ConfigProxy.Configuration.WirelessZones[zone].ZoneTypeAndSilentAndKeyFob |=
                        0x80;
                    Chech24HourAndKeyFobZone(zone);
                } 
                // Notifies the other rows of the link change, passing this zone's zero-based
                // index.
                OnPropertyChanged("OriginalTerminalZoneNumber");
                if (EventTerminalChanged != null)
                    EventTerminalChanged(this, new GenericEventArgs<int>(Number - 23));
            }
        }

        public String OriginalTerminalZoneNumber
        {
            get { return GetOriginalTerminalZoneNumber(); }
        }

        protected string GetOriginalTerminalZoneNumber()
        {
            // Same decoding as GetTerminalZoneNumber, reading the original configuration.
            if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessZonesRecieverType == (int) RecieverType.LunFlex)
            {
                uint tmp = ConfigProxyOrig.Configuration.WirelessZones[Number - 23].SensorId;
                var zoneId = tmp == 0xffffffff ? string.Empty : tmp.ToString("X8");
                if (zoneId.Length > 2 && !zoneId.StartsWith("FF"))
                    return (int.Parse(zoneId.Substring(0, 2), NumberStyles.AllowHexSpecifier) + 23).ToString();
            }
            return Language.NotUse;
        }

        public bool IsChangedTerminalZoneNumber
        {
            // Compares the current and original link as displayed numbers or NotUse.
            get { return !TerminalZoneNumber.Equals(OriginalTerminalZoneNumber); }
        }


        #endregion

        #endregion
         
    }
}
