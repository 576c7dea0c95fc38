/*
 * Presents one zone as editable display strings. The zone type with its silent bit and the line
 * type live in Zones[Number - 1] of the current configuration, and the SMS text lives in
 * DescriptionMyZone[Number - 1]. Setters map localized names back through the static ZoneTypes and
 * LineTypes tables, write the configuration directly and raise notifications. Each line type write
 * is followed by CalcZoneLevels so the stored levels match the type. The Original getters read the
 * same slots of the original proxy, and the IsChanged flags compare the two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Languages;
using NorbeRex.Lun29C.Model;
using NorbeRex.Lun29C.Model.Consts;
using NorbeRex.Lun29C.Model.Enums;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun29C.ViewModel
{
    /// <summary>
    /// Собственная зона LUN-29C (1..3): тип зоны, тип шлейфа, тихая тревога, текст SMS
    /// </summary>
    public class ZoneViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Бит тихой тревоги в ZoneConfiguration.ZoneType
        /// </summary>
        private const byte SilentBit = (byte)ZoneType.Silent;

        /// <summary>
        /// Localized name per zone type, built once in the static constructor; the UI binds these
        /// strings and setters map a chosen string back to its key with KeyByValue, so each name
        /// must be unique.
        /// </summary>
        public static Dictionary<ZoneType, string> ZoneTypes;
        public static Dictionary<LineType, string> LineTypes;
        private readonly bool _ifExtender;

        private Lun29CConfigurationProxy ConfigProxy
        {
            get { return _model as Lun29CConfigurationProxy; }
        }

        private Lun29CConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy; }
        }

        static ZoneViewModel()
        {
            ZoneTypes = new Dictionary<ZoneType, string>
                            {
                                {ZoneType.Unused, Language.NotUsed}
                            ,   {ZoneType.Alarm, Language.ZoneAlarm}
                            ,   {ZoneType.Alarm24, Language.Zone24Hour}
                            ,   {ZoneType.Delayed, Language.ZoneDelayed}
                            ,   {ZoneType.ThroughPassage, Language.ZonePassage}
                            ,   {ZoneType.ArmingEdge, Language.ZoneArmingEdge}
                            ,   {ZoneType.Fire, Language.ZoneFire}
                            ,   {ZoneType.StayAtHome, Language.ZoneStayAtHome}
                            ,   {ZoneType.GeneralAlarm, Language.GeneralAlarm}
                            ,   {ZoneType.DelayedOrAlarm, Language.ThroughPassageOrAlarm}
                            ,   {ZoneType.ArmingImpulse, Language.ArmingImpulse}
                            };
            LineTypes = new Dictionary<LineType, string>
                            {
                                {LineType.NormalOpen, Language.LineNormalOpen}
                            ,   {LineType.NormalClose, Language.LineNormalClose}
                            ,   {LineType.EOL_NO, Language.LineEOL}
                            ,   {LineType.EOL_NC, Language.LineEOLNormalClose}
                            ,   {LineType.EOL_NO_NC, Language.LineEOLNormalOpenClose}
                            ,   {LineType.EOL_2_NO, Language.LineNormalOpen2EOL}
                            ,   {LineType.EOL_2_NC, Language.LineNormalClose2EOL}
                            };
        }

        public int Number { get; set; }
        public List<string> Types { get; set; }
        public List<string> Lines { get; set; }

        public ZoneViewModel(BaseLun29CConfigurationProxy model, int number, bool IfExtender) :
            base(model)
        {
            _ifExtender = IfExtender;
            // Number must be set before ZoneTypeValue is read below, since that getter indexes
            // Zones[Number - 1].
            Number = number;

            if (IfExtender)
            {
                // An extender zone offers only a normally closed line and every zone type except
                // fire.
                Lines = new List<string> { LineTypes[LineType.NormalClose] };
                Types = new List<string>(ZoneTypes.Values.Where(x => x != Language.ZoneFire));
            }
            else
            {
                Lines = LinesFor(ZoneTypeValue);
                Types = new List<string>(ZoneTypes.Values);
            }
            Update();
        }

        private static bool IsLineFire(LineType line)
        {
            // The two 2EOL line types are the ones a fire zone uses.
            return line == LineType.EOL_2_NC || line == LineType.EOL_2_NO;
        }

        /// <summary>
        /// Пожарная зона работает только с шлейфами 2EOL, остальные - с прочими
        /// </summary>
        private List<string> LinesFor(ZoneType zoneType)
        {
            // Keeps a line when "zone is fire" equals "line is 2EOL": for Fire this yields the two
            // 2EOL entries, and for any other type it yields the remaining five.
            return LineTypes.Where(x => (zoneType == ZoneType.Fire) == IsLineFire(x.Key)).Select(x => x.Value).ToList();
        }

        /// <summary>
        /// Уровни шлейфа по его типу (Lun29CConsts)
        /// </summary>
        public static ushort[] LevelsFor(LineType lineType)
        {
            // Each case returns a fresh three-element array of minimum, middle and high levels;
            // NormalOpen and NormalClose share the same levels.
            switch (lineType)
            {
                case LineType.NormalOpen:
                case LineType.NormalClose:
                    return new ushort[] { Lun29CConsts.MinNo, Lun29CConsts.MiddleNo, Lun29CConsts.HighNo };
                case LineType.EOL_NC:
                    return new ushort[] { Lun29CConsts.MinEolNc, Lun29CConsts.MiddleEolNc, Lun29CConsts.HighEolNc };
                case LineType.EOL_NO_NC:
                    return new ushort[] { Lun29CConsts.MinEolNoNc, Lun29CConsts.MiddleEolNoNc, Lun29CConsts.HighEolNcNo };
                case LineType.EOL_NO:
                    return new ushort[] { Lun29CConsts.MinEolNo, Lun29CConsts.MiddleEolNo, Lun29CConsts.HighEolNo };
                default:
                    // 2EOL (пожарные): уровни как в CentralViewModel.CalcZoneLevels и FireZoneViewModel
                    return new ushort[] { Lun29CConsts.MinEol2, Lun29CConsts.MiddleEol2, Lun29CConsts.HighEol2 };
            }
        }

        protected void CalcZoneLevels()
        {
            // Returns quietly when the model is not a Lun29CConfigurationProxy or Number is
            // outside 1..Zones.Length.
            if (ConfigProxy == null || Number < 1 || Number > ConfigProxy.Configuration.Zones.Length) return;
            ConfigProxy.Configuration.Zones[Number - 1].Line.Level = LevelsFor((LineType)ConfigProxy.Configuration.Zones[Number - 1].Line.Type);
        }

        private ZoneType ZoneTypeValue
        {
            // Strips the silent bit so a silent zone still maps to its plain ZoneType, e.g. a
            // silent 24-hour zone reads as Alarm24.
            get { return (ZoneType)(ConfigProxy.Configuration.Zones[Number - 1].ZoneType & ~SilentBit); }
        }

        private static string TypeName(ZoneConfiguration zone)
        {
            string zoneType;
            // An unknown type byte falls back to the Unused name instead of failing.
            if (!ZoneTypes.TryGetValue((ZoneType)(zone.ZoneType & ~SilentBit), out zoneType))
                ZoneTypes.TryGetValue(ZoneType.Unused, out zoneType);
            return zoneType;
        }

        public string Type
        {
            get
            {
                var zoneType = TypeName(ConfigProxy.Configuration.Zones[Number - 1]);
                // When the stored type is not among the offered Types, such as Fire in an extender
                // zone, the Alarm name is shown; the configuration byte itself is left unchanged.
                if (Types != null && Types.All(x => x != zoneType)) ZoneTypes.TryGetValue(ZoneType.Alarm, out zoneType);
                // The getter also keeps a fire zone from being silent: it clears the bit in the
                // configuration and sets IsEnabledSilent to false.
                if (zoneType == Language.ZoneFire && Silent)
                {
                    Silent = false;
                    OnPropertyChanged("Silent");
                }
                IsEnabledSilent = zoneType != Language.ZoneFire;
                return zoneType;
            }
            set
            {
                if (value == null) return;
                ZoneType newType = ZoneTypes.KeyByValue(value);
                ZoneType oldType = ZoneTypeValue;
                var zones = ConfigProxy.Configuration.Zones;
                // Fire drops the silent bit and other types keep the current one. Entering Alarm24
                // then switches silent on and leaving it switches silent off, e.g. a non-silent
                // Alarm changed to Alarm24 is stored with the bit, and a silent Alarm24 changed to
                // Delayed is stored as plain Delayed.
                byte silent = (byte)(newType == ZoneType.Fire ? 0 : zones[Number - 1].ZoneType & SilentBit);
                if (newType == ZoneType.Alarm24 && oldType != ZoneType.Alarm24) silent = SilentBit;
                if (newType != ZoneType.Alarm24 && oldType == ZoneType.Alarm24) silent = 0;
                zones[Number - 1].ZoneType = (byte)((byte)newType | silent);

                if (!_ifExtender)
                {
                    Lines = LinesFor(newType);
                    OnPropertyChanged("Lines");
                    // Crossing into or out of Fire makes the old line invalid for the new list, so
                    // the first offered line is chosen through the Line setter, which also
                    // recalculates the levels.
                    if ((oldType == ZoneType.Fire) != (newType == ZoneType.Fire))
                        Line = Lines[0];
                }
                OnPropertyChanged("Silent");
                OnPropertyChanged("Line");
                OnPropertyChanged("IsChangedType");
            }
        }

        public bool IsEnabledSilent { get; set; }

        public bool Silent
        {
            get
            {
                return ConfigProxy != null && (ConfigProxy.Configuration.Zones[Number - 1].ZoneType & SilentBit) != 0;
            }
            set
            {
                // Only the silent bit changes, not the type bits; unchecked is needed because
                // ~SilentBit is a negative int constant that otherwise cannot be converted to
                // byte.
                if (value)
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType |= SilentBit;
                else
                    ConfigProxy.Configuration.Zones[Number - 1].ZoneType &= unchecked((byte)~SilentBit);
                OnPropertyChanged("IsChangedSilent");
            }
        }

        public string Line
        {
            get
            {
                string sLineValue;
                var line = (LineType)ConfigProxy.Configuration.Zones[Number - 1].Line.Type;
                // The getter repairs an unknown line type byte: it stores the first offered line,
                // or NormalOpen when there is no list, and recalculates the levels before
                // returning that name.
                if (!LineTypes.TryGetValue(line, out sLineValue))
                {
                    //if line type was corrupted (a 2EOL line of the fire mode "9C" is kept: FireZoneViewModel owns it)
                    sLineValue = Lines != null && Lines.Count > 0 ? Lines[0] : LineTypes[LineType.NormalOpen];
                    ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)LineTypes.KeyByValue(sLineValue);
                    CalcZoneLevels();
                }
                return sLineValue;
            }
            set
            {
                if (value == null || !LineTypes.ContainsValue(value)) return;
                ConfigProxy.Configuration.Zones[Number - 1].Line.Type = (byte)LineTypes.KeyByValue(value);
                // Levels are recomputed after the type is written because CalcZoneLevels reads the
                // stored type.
                CalcZoneLevels();
                OnPropertyChanged("IsChangedLine");
            }
        }

        #region TextSms

        private static string GetText(TextSmsMessage[] texts, int index)
        {
            // Returns empty when the array is missing, the index is past its end or the entry has
            // no bytes.
            if (texts == null || texts.Length <= index || texts[index].txt == null) return string.Empty;
            var arr = texts[index].txt;
            // Bytes are UTF-16 big-endian, and decoding stops at the first 0 or 0xFFFF character,
            // e.g. 00 41 00 42 00 00 gives "AB".
            char[] charArr = Encoding.BigEndianUnicode.GetChars(arr);
            var length = 0;
            for (length = 0; length < charArr.Length; length++)
            {
                if (charArr[length] == 0 || charArr[length] == 0xFFFF) break;
            }
            return length > 0 ? new string(charArr, 0, length) : string.Empty;
        }

        public string TextSms
        {
            get { return GetText(ConfigProxy.Configuration.DescriptionMyZone, Number - 1); }
            set
            {
                // Null is stored as empty. Text longer than 20 characters (40 bytes) is not
                // stored, yet IsChangedTextSms is still raised.
                var newArr = Encoding.BigEndianUnicode.GetBytes(value ?? string.Empty);
                if (newArr.Length <= 40)
                {
                    // A fresh zero-filled 40-byte buffer leaves a 0 terminator after shorter text
                    // for GetText, e.g. "Door" takes 8 bytes followed by 32 zeros.
                    ConfigProxy.Configuration.DescriptionMyZone[Number - 1].txt = new byte[40];
                    Array.Copy(newArr, 0, ConfigProxy.Configuration.DescriptionMyZone[Number - 1].txt, 0, newArr.Length);
                }
                OnPropertyChanged("IsChangedTextSms");
            }
        }

        public string OriginalTextSms
        {
            get { return ConfigProxyOrig == null ? string.Empty : GetText(ConfigProxyOrig.Configuration.DescriptionMyZone, Number - 1); }
        }

        public bool IsChangedTextSms
        {
            get { return !TextSms.Equals(OriginalTextSms); }
        }

        #endregion

        #region Original

        /// <summary>
        /// These getters read the same zone from the original configuration proxy and yield empty
        /// or false when there is none.
        /// </summary>
        public string OriginalType
        {
            get { return ConfigProxyOrig == null ? string.Empty : TypeName(ConfigProxyOrig.Configuration.Zones[Number - 1]); }
        }

        public bool OriginalSilent
        {
            get { return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Zones[Number - 1].ZoneType & SilentBit) != 0; }
        }

        public string OriginalLine
        {
            get
            {
                string line = string.Empty;
                if (ConfigProxyOrig != null)
                    LineTypes.TryGetValue((LineType)ConfigProxyOrig.Configuration.Zones[Number - 1].Line.Type, out line);
                // TryGetValue leaves null on a miss, so an unknown original line type shows as
                // empty.
                return line ?? string.Empty;
            }
        }

        public bool IsChangedType
        {
            // Reading Type here can itself clear the silent bit of a fire zone.
            get { return !Type.Equals(OriginalType); }
        }

        public bool IsChangedSilent
        {
            get { return !Silent.Equals(OriginalSilent); }
        }

        public bool IsChangedLine
        {
            get { return !Line.Equals(OriginalLine); }
        }

        #endregion

        public override void Update()
        {
            if (!_ifExtender)
            {
                Lines = LinesFor(ZoneTypeValue);
                OnPropertyChanged("Lines");
            }
            // Levels are rewritten from the current line type on every refresh.
            CalcZoneLevels();
            UpdateBinding(this);
        }
    }
}
