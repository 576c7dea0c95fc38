/*
 * Edits one alarm zone of a Lun25m2 configuration by translating between display strings and the
 * packed bytes and bitmasks of the working configuration, while reading the same fields from the
 * original configuration so each setting can report whether it changed. Zone type lives in one
 * byte: the low nibble holds the base type, bit 0x40 marks three combined variants, and a Silent
 * bit shares the byte. Setting Type cascades: it adjusts Silent, rewrites the type byte and
 * reapplies Group, which rebuilds the zone's bit in the group masks; it also clears the arm-ready
 * bypass when the type or line no longer allows it. Several getters, notably Type and Group, also
 * write to the configuration and raise change notifications, so reading them keeps the derived
 * masks in step. The constructor and Update assign properties to themselves to run this
 * normalisation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.Lun25Mod2.Model.Enums;
using NorbeRex.SharedResources.Extensions;
using Languages;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class AddZoneViewModel : DecoratorViewModelBase
    {
        #region Privates

        /// <summary>
        /// Yields null when the model is a different proxy type; members that test for this return
        /// defaults or do nothing, and the rest expect a non-null value.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun25m2ConfigurationProxy; }
        }

        /// <summary>
        /// Baseline configuration read by every Original* property; the IsChanged* properties
        /// compare the working value against it.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy; }
        }

        /// <summary>
        /// Zero-based zone index; Number adds one, so configuration arrays indexed with Number - 1
        /// use this value.
        /// </summary>
        private int _number;
        
        #endregion Privates

        #region Properties

        /// <summary>
        /// Display lists filled from the dictionary values in the constructor; the Type getter
        /// substitutes the Alarm24 text when its result is not in Types.
        /// </summary>
        public List<string> Types { get; set; }
        public List<string> Lines { get; set; }

        #region ZoneTypes
        /// <summary>
        /// Maps each selectable zone type to its display text; the Type setter maps text back to a
        /// key with KeyByValue, so a text listed twice could not lead back to a single key. The
        /// Unused key carries the 24-hour text, and SetSilentIfAlarm24 keys off that entry.
        /// </summary>
        public static Dictionary<ZoneType, string> ZoneTypes = 
            new Dictionary<ZoneType, string>
                {
                    { ZoneType.NotInstalled, Language.NotUsed },
                    { ZoneType.Alarm24, Language.ZoneAlarm },
                    { ZoneType.Unused, Language.Zone24Hour },
                    { ZoneType.Delayed, Language.ZoneDelayed },
                    { ZoneType.ThroughPassage, Language.ZonePassage },
                    { ZoneType.ArmingEdge, Language.ZoneArmingEdge },
                    { ZoneType.StayAtHome, Language.ZoneStayAtHome },
                    { ZoneType.GeneralAlarm , Language.GeneralAlarm },
                    { ZoneType.DelayedOrAlarm, Language.ThroughPassageOrAlarm }, 
                    { ZoneType.ArmingImpulse, Language.ArmingImpulse }, 
                    { ZoneType.ArmingTroughPassage, Language.ArmingTroughPassage } 
                };
        /// <summary>
        /// Keys match the Line.Type byte values decoded by Line and OriginalLine, where any value
        /// other than 1 or 2 also shows as not applicable.
        /// </summary>
        public static Dictionary<int, string> LineTypes =
            new Dictionary<int, string>
            {
                { 0, Language.NotApplicable},
                { 1,Language.LineNormalOpenDouble},
                { 2,Language.LineNormalCloseDouble}
            };

        #endregion ZoneTypes

        public AddZoneViewModel(BaseLun25m2ConfigurationProxy model, int num) 
            : base(model)
        {
            // Types and Lines must be filled before the self-assignments below, because the Type
            // getter consults Types.
            _number = num;
            Lines = new List<string>(LineTypes.Values);
            Types = new List<string>(ZoneTypes.Values);
            // Self-assignments round-trip through getter and setter: an unknown low nibble reads
            // as the NotInstalled text and is written back, and Group rebuilds this zone's group
            // mask bits.
            Type = Type;
            Group = Group;
        }

        /// <summary>
        /// One-based zone number; Number - 1 indexes Zones, DescriptionZone and the mask helpers.
        /// </summary>
        public int Number { get { return (_number + 1); } }

        /// <summary>
        /// For _number 7 the hint is formatted with 3.
        /// </summary>
        public string NumberZ { get { return string.Format(Language.DoublingZonesHint, _number - 4); } }

        public bool IsEnableZoneLine
        {
            get
            {
                // Reads the line of the zone five slots below this one, e.g. _number 7 uses
                // Zones[2]; a _number below 5 gives a negative index. Only the doubled NO and NC
                // line types enable the zone.
                LineType type = (LineType)ConfigProxy.Configuration.Zones[_number - 5].Line.Type;

                return (type == LineType.Doubled_NO || type == LineType.Doubled_NC);
            }
        }

        /// <summary>
        /// Exposes the same condition under a second name for binding.
        /// </summary>
        public bool ShadingText { get { return IsEnableZoneLine; } }

        /// <summary>
        /// Установка типа выбранной зоны в прокси-модели
        /// </summary>
        /// <param name="value">Тип зоны</param>
        void SetZoneType(ZoneType value)
        {
            if (ConfigProxy == null)
                return;
            // Variants store their base type in the low nibble plus flag 0x40; masking with 240
            // (0xF0) drops the old nibble while keeping the upper four bits.
            switch (value)
            {
                case ZoneType.DelayedOrAlarm:
                    // DelayedOrAlarm is written as the Delayed nibble with 0x40 set, and the Type
                    // getter reads it back through its 0x40 branch.
                    value = ZoneType.Delayed;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 240;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 64;
                    break;
                case ZoneType.ArmingImpulse:
                    value = ZoneType.ArmingEdge;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 240;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 64;
                    break;
                case ZoneType.ArmingTroughPassage:
                    value = ZoneType.ThroughPassage;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 240;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= 64;
                    break;
                default:
                    // Plain types clear 0x40 first, so a base type never keeps a variant flag left
                    // from an earlier choice.
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType = (byte) (ConfigProxy.Configuration.Zones[Number - 1].ZoneType & ~64);
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= 240;
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)value;
                    break;
            }
        }

        public string Type
        {
            get
            {
                string ret = String.Empty;
                // The low nibble selects the base text; nibbles missing from ZoneTypes read as the
                // NotInstalled text.
                if (!ZoneTypes.TryGetValue((ZoneType)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F), out ret))
                    ZoneTypes.TryGetValue(ZoneType.NotInstalled, out ret);

                // With 0x40 set, nibbles 0x02, 0x0C and 0x03 replace the base text with the
                // combined variant texts; other nibbles keep the base text.
                if ((ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x40) != 0)
                {
                    if ((byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == 0x02)
                        ret = Language.ThroughPassageOrAlarm;
                    if ((byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == 0x0C)
                        ret = Language.ArmingImpulse;
                    if ((byte)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & 0x0F) == 0x03)
                        ret = Language.ArmingTroughPassage;
                }
                
                // Any text not offered in Types is shown as the Alarm24 text instead.
                if (Types != null && Types.All(x => x != ret))
                    ZoneTypes.TryGetValue(ZoneType.Alarm24, out ret);

                // Reading Type can clear the stored bypass bit, so this getter writes to the
                // configuration.
                GetIsArmReadyByPass(ret);
                OnPropertyChanged("IsArmReadyBypass");
                return ret;
            }
            set
            {
                // SetSilentIfAlarm24 must run before SetZoneType because it compares against the
                // type still stored.
                ZoneType zonetype = ZoneTypes.KeyByValue(value);
                SetSilentIfAlarm24(zonetype);
                SetZoneType(zonetype);
                // Reassigning Group rebuilds the group masks for the new type, e.g. a zone set to
                // the NotUsed text is removed from both groups.
                Group = Group;

                // Unused zones are removed from both group masks whatever their stored group.
                if (zonetype == ZoneType.Unused)
                    UpdateZoneMask(-1);

                GetIsArmReadyByPass(value);
                OnPropertyChanged("IsArmReadyBypass");
                OnPropertyChanged("IsChangedType");
            }
        }

        public string OriginalType
        {
            get
            {
                string ret = string.Empty;
                // Mirrors the Type getter for the original configuration, without the Types
                // fallback and without side effects.
                if (!ZoneTypes.TryGetValue((ZoneType)(ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F), out ret))
                    ZoneTypes.TryGetValue(ZoneType.NotInstalled, out ret);

                if (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x40) != 0)
                {
                    if ((byte) (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == 0x02)
                        ret = Language.ThroughPassageOrAlarm;
                    if ((byte) (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == 0x0C)
                        ret = Language.ArmingImpulse;
                    if ((byte) (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & 0x0F) == 0x03)
                        ret = Language.ArmingTroughPassage;
                }
                return ret;
            }
        }

        public bool IsChangedType
        {
            // Compares display texts, so two type bytes that decode to the same text count as
            // unchanged.
            get { return !Type.Equals(OriginalType); }
        }

        /// <summary>
        /// Установка SILENT при выборе типа 24 ЧАСА
        /// </summary>
        /// <param name="zoneType">Тип зоны</param>
        void SetSilentIfAlarm24(ZoneType zoneType)
        {
            // Silent changes only when crossing to or from Unused: entering Unused sets it,
            // leaving clears it, and staying on either side keeps the user's setting.
            ZoneType LastType = ZoneTypes.KeyByValue(Type);
            
            if((LastType == ZoneType.Unused && zoneType == ZoneType.Unused) ||
                ((LastType != ZoneType.Unused) && (zoneType != ZoneType.Unused)))
            {}
            else
            if (zoneType == ZoneType.Unused)
            {
                Silent = true;
                OnPropertyChanged("Silent");
            }
            else
            {
                Silent = false;
                OnPropertyChanged("Silent");
            }
        }

        public bool Silent
        {
            get
            {
                // Tests only the Silent bit within the zone type byte.
                return ((ConfigProxy.Configuration.Zones[Number - 1].ZoneType & (byte)ZoneType.Silent) > 0);
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= (byte)ZoneType.Silent;
                }
                else
                {
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= (byte)~ZoneType.Silent;
                }
                OnPropertyChanged("IsChangedSilent");
            }
        }

        public bool OriginalSilent
        {
            get
            {
                return ((ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & (byte)ZoneType.Silent) > 0);
            }
        }

        public bool IsChangedSilent
        {
            get { return !Silent.Equals(OriginalSilent); }
        }

        public bool ArmReadyBypass
        {
            get
            {
                // Bypass uses one 32-bit mask indexed by zoneIndex32 alone, whereas the group and
                // door bell masks also pick an array slot with zoneOffset32.
                return ((ConfigProxy.Configuration.ArmReadyBypassZoneMask & (1 << CommonExtension.zoneIndex32(Number - 1))) != 0);
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.ArmReadyBypassZoneMask |= 1u << CommonExtension.zoneIndex32(Number - 1);
                }
                else
                {
                    ConfigProxy.Configuration.ArmReadyBypassZoneMask &= ~(1u << CommonExtension.zoneIndex32(Number - 1));
                }
                OnPropertyChanged("IsChangedArmReadyBypass");
            }
        }

        public bool OriginalArmReadyBypass
        {
            get
            {
                return ((ConfigProxyOrig.Configuration.ArmReadyBypassZoneMask & (1 << CommonExtension.zoneIndex32(Number - 1))) > 0);
            }
        }

        public bool IsChangedArmReadyBypass
        {
            get { return !ArmReadyBypass.Equals(OriginalArmReadyBypass); }
        }

        public bool IsArmReadyBypass { get; private set; }

        private void GetIsArmReadyByPass(string zoneType)
        {
            // Bypass is allowed only for the delayed or passage text on a zone whose line is
            // enabled; otherwise the stored bit is cleared and bindings notified, so an earlier
            // bypass does not survive a change that disallows it.
            bool b = zoneType == Language.ZoneDelayed || zoneType == Language.ZonePassage;
            IsArmReadyBypass = b && IsEnableZoneLine;
            if (!IsArmReadyBypass)
            {
                ArmReadyBypass = IsArmReadyBypass;
                OnPropertyChanged("ArmReadyBypass");
            }
        }

        public byte Group
        {
            get
            {
                // Reading Group rebuilds this zone's mask bits: a zone in use joins its stored
                // group, and the NotUsed text removes it from both.
                if (Type != Language.NotUsed)
                {
                    if (ConfigProxy != null)
                    {
                        UpdateZoneMask((byte)(ConfigProxy.Configuration.Zones[Number - 1].Group + 1));
                    }
                }
                else
                {
                    UpdateZoneMask(-1);
                }

                if (ConfigProxy != null)
                {
                    // Groups are stored zero-based and shown one-based, so stored 0 reads as 1;
                    // without a proxy the result is 0.
                    return (byte)(ConfigProxy.Configuration.Zones[Number - 1].Group + 1);
                }
                return 0;
            }
            set
            {
                if (ConfigProxy != null)
                {
                    // A value of 0 wraps to 255 in the byte under unchecked arithmetic.
                    ConfigProxy.Configuration.Zones[Number - 1].Group = (byte)(value - 1);
                }

                OnPropertyChanged("IsChangedGroup");
                if (Type != Language.NotUsed)
                    UpdateZoneMask(value);
                else
                    UpdateZoneMask(-1);
            }
        }

        public byte OriginalGroup
        {
            get
            {
                // Stored groups above 1 are rewritten to 0 in the original configuration, so this
                // returns 1 or 2; stored 5 reads as 1.
                if (ConfigProxyOrig.Configuration.Zones[Number - 1].Group > 1)               
                    ConfigProxyOrig.Configuration.Zones[Number - 1].Group = 0;

                return (byte)(ConfigProxyOrig.Configuration.Zones[Number - 1].Group + 1);
            }
        }

        public bool IsChangedGroup
        {
            get { return !Group.Equals(OriginalGroup); }
        }

        /// <summary>
        /// Добавление зоны в выбранную группу
        /// </summary>
        /// <param name="value">Группа зоны</param>
        private void UpdateZoneMask(int value)
        {
            if (ConfigProxy == null)
                return;

            Lun25m2Configuration config = ConfigProxy.Configuration;
            // offset picks the slot of each group's ZonesMask array and index the bit within it.
            int offset = CommonExtension.zoneOffset32(Number - 1);
            int index = CommonExtension.zoneIndex32(Number - 1);

            // Clearing the zone from both groups first leaves it in at most one group after each
            // call.
            for (int i = 0; i < 2; i++)
                config.Groups[i].ZonesMask[offset] &= ~(1u << index);
            // Values of -1, 0 or above 2 therefore only remove the zone.
            if (value > 0) //не случай удаления зоны из групп
            {
                if (value <= 2) //только для 2х групп
                {
                    uint mask = 1u << index;
                    int g = value - 1;
                    // Bit positions 10 to 21 of zones below 22 join group g only when the
                    // EnableTAN bit for their block of three is set: 10-12 need 0x02, 13-15 0x04,
                    // 16-18 0x08, 19-21 0x10. E.g. index 14 joins with EnableTAN 0x04 and stays
                    // out with EnableTAN 0.
                    if ((index > 9) && (index < 22) && (Number - 1 < 22))
                    {
                        if ((index > 9) && (index < 13) && ((config.EnableTAN & 0x02) == 0x02)) config.Groups[g].ZonesMask[offset] |= mask;
                        if ((index > 12) && (index < 16) && ((config.EnableTAN & 0x04) == 0x04)) config.Groups[g].ZonesMask[offset] |= mask;
                        if ((index > 15) && (index < 19) && ((config.EnableTAN & 0x08) == 0x08)) config.Groups[g].ZonesMask[offset] |= mask;
                        if ((index > 18) && (index < 22) && ((config.EnableTAN & 0x10) == 0x10)) config.Groups[g].ZonesMask[offset] |= mask;
                    }
                    else if (IsEnableZoneLine) //если зоны не из тех что выше перечислены, то добавляем если Double Line
                        config.Groups[g].ZonesMask[offset] |= mask;
                }
            }
        }

        #region ZoneLine

        public string Line
        {
            get
            {
                string str = string.Empty;
                if (ConfigProxy != null)
                {
                    Byte type = ConfigProxy.Configuration.Zones[Number - 1].Line.Type;
                    // Decodes the same keys as LineTypes; a missing proxy yields an empty string.
                    switch (type)
                    {
                        case 1:
                            str = Language.LineNormalOpenDouble;
                            break;
                        case 2:
                            str = Language.LineNormalCloseDouble;
                            break;
                        default:
                            str = Language.NotApplicable;
                            break;
                    }
                }
                return str;
            }
            set
            {
                if (value != null)
                {
                    if (ConfigProxy != null)
                    {
                    }
                }
            }
        }

        public string OriginalLine
        {
            get
            {
                string str = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    Byte type = ConfigProxyOrig.Configuration.Zones[Number - 1].Line.Type;
                    switch (type)
                    {
                        case 1:
                            str = Language.LineNormalOpenDouble;
                            break;
                        case 2:
                            str = Language.LineNormalCloseDouble;
                            break;
                        default:
                            str = Language.NotApplicable;
                            break;
                    }
                }
                return str;
            }
        }

        public bool IsChangedLine
        {
            // Equal display texts count as unchanged.
            get { return !Line.Equals(OriginalLine); }
        }
        #endregion ZoneLine

        #region TextSms
        public string TextSms
        {
            get
            {
                // Text is big-endian UTF-16 in a 40-byte buffer, read up to the first NUL within
                // 20 characters. E.g. "Door" stored as 8 bytes plus zeros stops at i = 4 and
                // returns 8 bytes; with no NUL all 40 bytes are returned.
                byte[] arr = ConfigProxy.Configuration.DescriptionZone[Number - 1].txt;
                if (arr == null) return String.Empty;

                Char[] cc = Encoding.BigEndianUnicode.GetChars(arr);
                int i = 0;
                for (i = 0; i < 20; i++) if (cc[i] == 0x0000) break;

                if (i > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(arr, 0, i * 2);
                }
                return String.Empty;
            }
            set
            {
                byte[] arr = Encoding.BigEndianUnicode.GetBytes(value);
                string str = Encoding.Default.GetString(arr);
                // The check decodes the UTF-16 bytes with Encoding.Default; where that yields one
                // character per byte it caps the text at 40 bytes, 20 characters. Longer text
                // leaves the stored bytes unchanged, while the change notification still fires.
                if (str.Length < 41)
                {
                    // A fresh zero-filled buffer pads shorter text with NULs, which the getter
                    // treats as the end.
                    ConfigProxy.Configuration.DescriptionZone[Number - 1].txt = new byte[40];
                    Array.Copy(arr, 0, ConfigProxy.Configuration.DescriptionZone[Number - 1].txt, 0, arr.Length);
                }

                OnPropertyChanged("IsChangedTextSms");
            }
        }
        public string OriginalTextSms
        {
            get
            {
                // Decodes the original buffer the same way as TextSms.
                byte[] arr = ConfigProxyOrig.Configuration.DescriptionZone[Number - 1].txt;
                if (arr == null) return String.Empty;

                Char[] cc = Encoding.BigEndianUnicode.GetChars(arr);
                int i = 0;
                for (i = 0; i < 20; i++) if (cc[i] == 0x0000) break;
                if (i > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(arr, 0, i * 2);
                }
                
                return String.Empty;
            }
        }

        public bool IsChangedTextSms
        {
            get { return !TextSms.Equals(OriginalTextSms); }
        }
        #endregion TextSms

        #region DoorBell

        public bool DoorBell
        {
            get
            {
                int index = CommonExtension.zoneIndex32(Number - 1);
                int offset = CommonExtension.zoneOffset32(Number - 1);
                // Stored inverted as a disabled mask: a clear bit means the door bell is on.
                return ((ConfigProxy.Configuration.doorBellDisabled[offset] & (1u << index)) <= 0);
            }
            set
            {
                int index = CommonExtension.zoneIndex32(Number - 1);
                int offset = CommonExtension.zoneOffset32(Number - 1);
                if (value)
                {
                    // Enabling clears the zone's disabled bit and disabling sets it.
                    ConfigProxy.Configuration.doorBellDisabled[offset] &= ~(1u << index);
                }
                else
                {
                    ConfigProxy.Configuration.doorBellDisabled[offset] |= (1u << index);
                }
                OnPropertyChanged("IsChangedDoorBell");
            }
        }

        public bool OriginalDoorBell
        {
            get
            {
                int index = CommonExtension.zoneIndex32(Number - 1);
                int offset = CommonExtension.zoneOffset32(Number - 1);
                return !((ConfigProxyOrig.Configuration.doorBellDisabled[offset] & (1u << index)) != 0);
            }
        }

        public bool IsChangedDoorBell
        {
            get { return !DoorBell.Equals(OriginalDoorBell); }
        }
        #endregion DoorBell

        /// <summary>
        /// Refreshes bindings, then self-assigns Group to rebuild the zone's group mask bits
        /// against the current configuration.
        /// </summary>
        public override void Update()
        {
            UpdateBinding(this);
            Group = Group;
        }
        #endregion Properties
    }
}
