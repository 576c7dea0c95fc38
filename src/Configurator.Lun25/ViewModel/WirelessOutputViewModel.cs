/*
 * Presents one wireless output of a Lun25 configuration for editing. Each property reads or writes
 * a field of the WrlsOuts entry at index Number - 1, or a bit of a shared mask, in the current
 * configuration. A matching Original property reads the same field from the original
 * configuration, so the IsChanged properties can flag edits. Most setters write straight into the
 * configuration and raise the matching IsChanged notification. The Type setter drives the
 * dependent state: it recomputes the zone, repeater and group flags, may clear all sixteen group
 * bits and both timeouts, and raises EventTypeChanged. Repeater choices are built by
 * RepeaterZonesNumberList and cached in _zoneNumbers, which RepeaterZoneNumber then checks
 * against.
 */
using NorbeRex.Lun25.Model;
using NorbeRex.Lun25.ViewModel;
using NorbeRex.SharedResources.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using NorbeRex.Lun25.Model.Enums;

namespace NorbeRex.Lun25.ViewModel
{
    /// <summary>
    /// DataContext of ConfigurationProxy for WirelessOutputViewModel form
    /// </summary>
    public class WirelessOutputViewModel : DecoratorViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Maps a stored output type code to its display text. The Type getter uses it from code to
        /// text, and the Type setter goes back from text to code through KeyByValue, so each
        /// display text must stay unique. Codes not listed here have no display text.
        /// </summary>
        private Dictionary<byte, string> _outTypes;
        /// <summary>
        /// Holds the choices last built by RepeaterZonesNumberList, which RepeaterZoneNumber reads.
        /// It is assigned only by RepeaterZonesNumberList, so it stays null until that property has
        /// been read once.
        /// </summary>
        private List<string> _zoneNumbers;

        /// <summary> Useful shortcut to the current ConfigProxy </summary>
        private Lun25ConfigurationProxy ConfigProxy => _model as Lun25ConfigurationProxy;

        /// <summary> Useful shortcut to the original ConfigProxy </summary>
        private Lun25ConfigurationProxy ConfigProxyOrig => _model.GetOriginalLunConfigurationProxy() as Lun25ConfigurationProxy;

        /// <summary>
        /// Builds the map for each instance in the constructor. Types is copied from its values, so
        /// an entry added here also appears in the type list.
        /// </summary>
        private void InitializeOutTypes()
        {
            _outTypes = new Dictionary<byte, string>()
            {
                { 0, Languages.Language.NotUsed }, // 0 – Не используется
                { 1, Languages.Language.OutArmed }, // 1 – Выход Тревога
                { 6, Languages.Language.OutPcnControl1 }, // 6 – Выход Управление ПЦН 1
                { 11, Languages.Language.SirenPM },  // 11 – Выход «сирена-маяк»
                { 15, Languages.Language.Disarmed }, // 15 – Выход Снято с охраны
                { 18, Languages.Language.ArmedStayHome }
            };
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="WirelessOutputViewModel"/> class.
        /// </summary>
        public WirelessOutputViewModel(BaseLun25ConfigurationProxy model, int number) : base(model)
        {
            // The caller passes a zero-based index and Number keeps it one-based. Every access to
            // WrlsOuts and to the ack mask subtracts one again, e.g. index 0 gives Number 1 and
            // WrlsOuts[0].
            this.Number = number + 1;
            InitializeOutTypes();
            // Types lists the display texts of _outTypes; the Type setter maps a chosen entry back
            // to its code.
            Types = new List<string>(_outTypes.Values);
            // Zone choices are the strings "1" to "192"; ZoneNumber parses the chosen string back
            // with byte.Parse.
            ZonesNumbers = new List<string>(Enumerable.Range(1, 192).Select(x => x.ToString()));
            // Update runs only after Number, _outTypes, Types and ZonesNumbers are all set.
            Update();
        }

        /// <summary> Number of Wireless Output </summary>
        public int Number { get; set; }

        /// <summary>
        /// Wireless Output ID
        /// </summary>
        public string WirelessOutputId
        {
            get
            {
                // Yields an empty string when the model is not a Lun25ConfigurationProxy.
                if (ConfigProxy != null)
                {
                    string id = string.Empty;
                    var n = ConfigProxy.Configuration.WrlsOuts[Number - 1].wid;
                    // uint.MaxValue marks an output with no ID and shows as empty. Any other value
                    // is printed as eight uppercase hex digits, e.g. 0x1A2B3C becomes "001A2B3C".
                    if (n != uint.MaxValue)
                    {
                        id = n.ToString("X8");
                    }
                    return id;
                }
                return string.Empty;
            }
            set
            {
                if (ConfigProxy != null)
                {
                    ref var x = ref ConfigProxy.Configuration.WrlsOuts[Number - 1];
                    // Reverses the getter: empty text stores uint.MaxValue, and other text is
                    // parsed as hex. uint.Parse throws FormatException on non-hex characters and
                    // OverflowException on more than eight significant digits.
                    x.wid = string.IsNullOrEmpty(value) ? uint.MaxValue : uint.Parse(value, NumberStyles.AllowHexSpecifier);
                }
                // Raised even when the model is not a Lun25ConfigurationProxy and nothing was
                // written.
                OnPropertyChanged("IsChangedWirelessOutputId");
            }
        }

        /// <summary> Original value </summary>
        public string OriginalWirelessOutputId
        {
            get
            {
                var original = ConfigProxyOrig.Configuration;
                // Tests the original configuration rather than the proxy. It formats the ID
                // exactly as WirelessOutputId does, so the two strings compare equal when the ID
                // is unchanged.
                if (original != null)
                {
                    string id = string.Empty;
                    uint n = original.WrlsOuts[Number - 1].wid;
                    if (n != uint.MaxValue)
                    {
                        id = n.ToString("X8");
                    }

                    return id;

                }

                return string.Empty;

            }
        }

        /// <summary>
        /// Gets information about <see cref="WirelessOutputId"/> properties was changed
        /// </summary>
        public bool IsChangedWirelessOutputId => !WirelessOutputId.Equals(OriginalWirelessOutputId);

        /// <summary>  Reset Group Property </summary>
        protected void ResetGroups()
        {
            // Clear all
            Group1 = false;
            Group2 = false;
            Group3 = false;
            Group4 = false;
            Group5 = false;
            Group6 = false;
            Group7 = false;
            Group8 = false;
            Group9 = false;
            Group10 = false;
            Group11 = false;
            Group12 = false;
            Group13 = false;
            Group14 = false;
            Group15 = false;
            Group16 = false;

            // refresh them all
            this.OnPropertyChanged("Group1");
            this.OnPropertyChanged("Group2");
            this.OnPropertyChanged("Group3");
            this.OnPropertyChanged("Group4");
            this.OnPropertyChanged("Group5");
            this.OnPropertyChanged("Group6");
            this.OnPropertyChanged("Group7");
            this.OnPropertyChanged("Group8");
            this.OnPropertyChanged("Group9");
            this.OnPropertyChanged("Group10");
            this.OnPropertyChanged("Group11");
            this.OnPropertyChanged("Group12");
            this.OnPropertyChanged("Group13");
            this.OnPropertyChanged("Group14");
            this.OnPropertyChanged("Group15");
            this.OnPropertyChanged("Group16");

            // Each GroupN = false assignment above goes through its setter, which clears one of
            // bits 0 to 15 of group_mask and raises IsChangedGroupN. The setters never raise
            // GroupN itself, so those notifications are raised separately here.
            this.OnPropertyChanged("IsGroupCheckEnabled");
        }

        /// <summary>
        /// True only for type codes 5 and 9. GetZoneCkeckEnabled sets it whenever Type is read or
        /// written.
        /// </summary>
        public bool IsZoneRepeater { get; protected set; }

        /// <summary>
        /// Computes two of the flags from a type code. Both the Type getter and the Type setter
        /// call it before they announce the flags.
        /// </summary>
        private void GetZoneCkeckEnabled(byte keyOutType)
        {
            IsZoneRepeater = keyOutType == 5;
            IsZoneRepeater |= keyOutType == 9;
            // IsOutsForbiddenZones is false for codes 0, 7, 8, 11, 12, 14, 16 and 17. Of the codes
            // in _outTypes that means 0 and 11, and for those the Type setter clears both
            // timeouts.
            IsOutsForbiddenZones = !(new byte[] { 0, 7, 8, 11, 12, 14, 16, 17 }.Contains(keyOutType));
        }
        /// <summary> 
        /// Indicates if the Group features should be enabled due of current Output Type
        /// </summary>
        public bool IsGroupCheckEnabled { get; protected set; }

        private void GetGroupCkeckEnabled(byte keyOutType)
        {
            // Groups are disabled for codes 0, 5, 8 and 9. Of the codes in _outTypes only 0 is in
            // that set, so choosing the NotUsed entry disables and clears the groups.
            IsGroupCheckEnabled = 
                !(new byte[] { 0, 5, 8, 9 }.Contains(keyOutType));
        }
        /// <summary>
        /// Список типов выходов
        /// </summary>
        public List<string> Types { get; set; }

        /// <summary>
        /// Выполняется при изменении типа выхода
        /// </summary>
        public event EventHandler<NorbeRex.SharedResources.GenericEventArgs<int>> EventTypeChanged;

        /// <summary>
        /// Тип
        /// </summary>
        public string Type
        {
            get
            {
                string result = string.Empty;
                // A stored code missing from _outTypes leaves result null, a case IsChangedType
                // tests for.
                _outTypes.TryGetValue(ConfigProxy.Configuration.WrlsOuts[Number - 1].type, out result);
                byte key = _outTypes.KeyByValue(result);
                // Reading Type also refreshes the dependent flags and raises PropertyChanged for
                // all three of them on each read. That includes the reads made by
                // OutsAsSirenKeyFobAckVisible and IsChangedType.
                GetZoneCkeckEnabled(key);
                GetGroupCkeckEnabled(key);

                this.OnPropertyChanged("IsZoneRepeater");
                this.OnPropertyChanged("IsOutsForbiddenZones");
                this.OnPropertyChanged("IsGroupCheckEnabled");

                return result;
            }
            set
            {
                string oldValue = string.Empty;
                // Captures the old display text before the write, so the group reset below can
                // tell whether the type actually changed.
                _outTypes.TryGetValue(ConfigProxy.Configuration.WrlsOuts[Number - 1].type, out oldValue);
                // Turns the chosen display text back into its code, which relies on every display
                // text in _outTypes being distinct.
                byte key = _outTypes.KeyByValue(value);
                ConfigProxy.Configuration.WrlsOuts[Number - 1].type = key;
                GetZoneCkeckEnabled(key);
                GetGroupCkeckEnabled(key);

                // Clears the groups whenever the new type disables them or differs from the old
                // one. Setting the same group-enabled type again keeps them.
                if (IsGroupCheckEnabled == false || oldValue != value)
                {
                    ResetGroups();
                }

                // For types where IsOutsForbiddenZones is false (codes 0 and 11 among those
                // offered), both timeouts are zeroed. Their properties are announced so the bound
                // fields show 0.
                if (IsOutsForbiddenZones == false)
                {
                    ConfigProxy.Configuration.WrlsOuts[Number - 1].OnTout = 0;
                    ConfigProxy.Configuration.WrlsOuts[Number - 1].OnDelayTout = 0;

                    this.OnPropertyChanged("ExitDelayOuts");
                    this.OnPropertyChanged("ExitTimeOuts");
                }

                OnPropertyChanged("IsZoneRepeater");
                OnPropertyChanged("IsGroupCheckEnabled");
                OnPropertyChanged("IsChangedType");
                this.OnPropertyChanged("OutputAsKeyFobAck");
                this.OnPropertyChanged("OutsAsSirenKeyFobAckVisible");
                // Listeners receive the zero-based output index, i.e. Number - 1.
                EventTypeChanged?.Invoke(this, new NorbeRex.SharedResources.GenericEventArgs<int>(Number - 1));
            }
        }

        /// <summary>
        /// Исходная величина
        /// </summary>
        public string OriginalType => GetOriginalType();

        private string GetOriginalType()
        {
            string result = string.Empty;
            // Without an original proxy the result stays empty. With one, a code missing from
            // _outTypes gives null.
            if (ConfigProxyOrig != null)
                _outTypes.TryGetValue(ConfigProxyOrig.Configuration.WrlsOuts[Number - 1].type, out result);
            return result;
        }

        /// <summary>
        /// A null on either side counts as unchanged.
        /// </summary>
        public bool IsChangedType => (OriginalType != null && Type != null) && !Type.Equals(OriginalType);

        /// <summary>
        /// Compares by display text, so this reads Type and with it raises the three flag
        /// notifications.
        /// </summary>
        public bool OutsAsSirenKeyFobAckVisible => Type == Languages.Language.SirenPM;

        public List<string> ZonesNumbers { get; set; }

        /// <summary>
        /// Номер зоны
        /// </summary>
        public string ZoneNumber
        {
            get { return Zone.ToString(); }
            set
            {
                // byte.Parse throws on text that is not a whole number from 0 to 255; every
                // ZonesNumbers choice parses.
                Zone = byte.Parse(value);
                OnPropertyChanged("IsChangedZoneNumber");
            }
        }

        /// <summary>
        /// Зона
        /// </summary>
        public byte Zone
        {
            // Stored zero-based and shown one-based, with byte wraparound: stored 0 shows 1, and
            // stored 255 shows 0. Without a Lun25ConfigurationProxy it reads 0.
            get { return ConfigProxy != null ? (byte)(ConfigProxy.Configuration.WrlsOuts[Number - 1].zone + 1) : (byte)0; }
            // Reverses the getter, so 1 stores 0, and 0 wraps to 255 in the default unchecked
            // context. This setter raises no notification; ZoneNumber raises IsChangedZoneNumber.
            set { ConfigProxy.Configuration.WrlsOuts[Number - 1].zone = (byte)(value - 1); }
        }

        public string OriginalZoneNumber => GetOriginalZoneNumber();

        /// <summary>
        /// Applies the same zero-to-one-based shift as Zone, so the strings match when the zone is
        /// unchanged. It is empty without an original proxy.
        /// </summary>
        private string GetOriginalZoneNumber() => ConfigProxyOrig != null ? ((byte)(ConfigProxyOrig.Configuration.WrlsOuts[Number - 1].zone + 1)).ToString() : string.Empty;

        public bool IsChangedZoneNumber => !ZoneNumber.Equals(OriginalZoneNumber);

        /// <summary>
        /// Group numbers 0 to 15 select bits of group_mask, e.g. Group5 uses bit 4, mask 0x0010.
        /// </summary>
        private bool GetGroupValue(int groupNumber)
        {
            // The ushort operands are promoted to int, so the test is whether the masked value is
            // non-zero.
            return (ConfigProxy.Configuration.WrlsOuts[Number - 1].group_mask &
                (ushort)(1 << groupNumber)) > 0;
        }

        private void SetGroupValue(byte groupNumber, bool value)
        {
            if (value)
            {
                ConfigProxy.Configuration.WrlsOuts[Number - 1].group_mask |= (ushort)(1 << groupNumber);
            }
            else
            {
                // The complement keeps every other bit, e.g. clearing bit 4 ANDs with 0xFFEF.
                ConfigProxy.Configuration.WrlsOuts[Number - 1].group_mask &= (ushort)~(1 << groupNumber);
            }
        }

        /// <summary>
        /// Without an original proxy every original group reads false.
        /// </summary>
        private bool GetOriginalGroupValue(int groupNumber)
        {
            return ConfigProxyOrig != null &&
                (ConfigProxyOrig.Configuration.WrlsOuts[Number - 1].group_mask &
                (1 << groupNumber)) > 0;
        }

        /// <summary>
        /// Группа 1
        /// </summary>
        public bool Group1
        {
            get
            {
                return GetGroupValue(0);
            }
            set
            {
                SetGroupValue(0, value);
                OnPropertyChanged("IsChangedGroup1");
            }
        }

        /// <summary>
        /// Исходная группа 1
        /// </summary>
        public bool OriginalGroup1 => GetOriginalGroupValue(0);

        /// <summary>
        /// Changed Group1
        /// </summary>
        public bool IsChangedGroup1 => !Group1.Equals(OriginalGroup1);

        /// <summary>
        /// Группа 2
        /// </summary>
        public bool Group2
        {
            get
            {
                return GetGroupValue(1);
            }
            set
            {
                SetGroupValue(1, value);
                OnPropertyChanged("IsChangedGroup2");
            }
        }

        /// <summary>
        /// Исходная группа 2
        /// </summary>
        public bool OriginalGroup2 => GetOriginalGroupValue(1);

        /// <summary>
        /// Changed Group2
        /// </summary>
        public bool IsChangedGroup2 => !Group2.Equals(OriginalGroup2);

        /// <summary>
        /// Группа 3
        /// </summary>
        public bool Group3
        {
            get
            {
                return GetGroupValue(2);
            }
            set
            {
                SetGroupValue(2, value);
                OnPropertyChanged("IsChangedGroup3");
            }
        }

        /// <summary>
        /// Исходная группа 3
        /// </summary>
        public bool OriginalGroup3 => GetOriginalGroupValue(2);

        /// <summary>
        /// Changed Group3
        /// </summary>
        public bool IsChangedGroup3 => !Group3.Equals(OriginalGroup3);

        /// <summary>
        /// Группа 4
        /// </summary>
        public bool Group4
        {
            get
            {
                return GetGroupValue(3);
            }
            set
            {
                SetGroupValue(3, value);
                OnPropertyChanged("IsChangedGroup4");
            }
        }

        /// <summary>
        /// Исходная группа 4
        /// </summary>
        public bool OriginalGroup4 => GetOriginalGroupValue(3);

        /// <summary>
        /// Changed Group4
        /// </summary>
        public bool IsChangedGroup4 => !Group4.Equals(OriginalGroup4);

        /// <summary>
        /// Группа 5
        /// </summary>
        public bool Group5
        {
            get
            {
                return GetGroupValue(4);
            }
            set
            {
                SetGroupValue(4, value);
                OnPropertyChanged("IsChangedGroup5");
            }
        }

        /// <summary>
        /// Исходная группа 5
        /// </summary>
        public bool OriginalGroup5 => GetOriginalGroupValue(4);

        /// <summary>
        /// Changed Group5
        /// </summary>
        public bool IsChangedGroup5 => !Group5.Equals(OriginalGroup5);

        /// <summary>
        /// Группа 6
        /// </summary>
        public bool Group6
        {
            get
            {
                return GetGroupValue(5);
            }
            set
            {
                SetGroupValue(5, value);
                OnPropertyChanged("IsChangedGroup6");
            }
        }

        /// <summary>
        /// Исходная группа 6
        /// </summary>
        public bool OriginalGroup6 => GetOriginalGroupValue(5);

        /// <summary>
        /// Changed Group6
        /// </summary>
        public bool IsChangedGroup6 => !Group6.Equals(OriginalGroup6);

        /// <summary>
        /// Группа 7
        /// </summary>
        public bool Group7
        {
            get
            {
                return GetGroupValue(6);
            }
            set
            {
                SetGroupValue(6, value);
                OnPropertyChanged("IsChangedGroup7");
            }
        }

        /// <summary>
        /// Исходная группа 7
        /// </summary>
        public bool OriginalGroup7 => GetOriginalGroupValue(6);

        /// <summary>
        /// Changed Group7
        /// </summary>
        public bool IsChangedGroup7 => !Group7.Equals(OriginalGroup7);

        /// <summary>
        /// Группа 8
        /// </summary>
        public bool Group8
        {
            get
            {
                return GetGroupValue(7);
            }
            set
            {
                SetGroupValue(7, value);
                OnPropertyChanged("IsChangedGroup8");
            }
        }

        /// <summary>
        /// Исходная группа 8
        /// </summary>
        public bool OriginalGroup8 => GetOriginalGroupValue(7);

        /// <summary>
        /// Changed Group8
        /// </summary>
        public bool IsChangedGroup8 => !Group8.Equals(OriginalGroup8);

        /// <summary>
        /// Группа 9
        /// </summary>
        public bool Group9
        {
            get
            {
                return GetGroupValue(8);
            }
            set
            {
                SetGroupValue(8, value);
                OnPropertyChanged("IsChangedGroup9");
            }
        }

        /// <summary>
        /// Исходная группа 9
        /// </summary>
        public bool OriginalGroup9 => GetOriginalGroupValue(8);

        /// <summary>
        /// Changed Group9
        /// </summary>
        public bool IsChangedGroup9 => !Group9.Equals(OriginalGroup9);

        /// <summary>
        /// Группа 10
        /// </summary>
        public bool Group10
        {
            get
            {
                return GetGroupValue(9);
            }
            set
            {
                SetGroupValue(9, value);
                OnPropertyChanged("IsChangedGroup10");
            }
        }

        /// <summary>
        /// Исходная группа 10
        /// </summary>
        public bool OriginalGroup10 => GetOriginalGroupValue(9);

        /// <summary>
        /// Changed Group10
        /// </summary>
        public bool IsChangedGroup10 => !Group10.Equals(OriginalGroup10);

        /// <summary>
        /// Группа 11
        /// </summary>
        public bool Group11
        {
            get
            {
                return GetGroupValue(10);
            }
            set
            {
                SetGroupValue(10, value);
                OnPropertyChanged("IsChangedGroup11");
            }

        }

        /// <summary>
        /// Исходная группа 11
        /// </summary>
        public bool OriginalGroup11 => GetOriginalGroupValue(10);

        /// <summary>
        /// Changed Group11
        /// </summary>
        public bool IsChangedGroup11 => !Group11.Equals(OriginalGroup11);

        /// <summary>
        /// Группа 12
        /// </summary>
        public bool Group12
        {
            get
            {
                return GetGroupValue(11);
            }
            set
            {
                SetGroupValue(11, value);
                OnPropertyChanged("IsChangedGroup12");
            }
        }

        /// <summary>
        /// Исходная группа 12
        /// </summary>
        public bool OriginalGroup12 => GetOriginalGroupValue(11);

        /// <summary>
        /// Changed Group12
        /// </summary>
        public bool IsChangedGroup12 => !Group12.Equals(OriginalGroup12);

        /// <summary>
        /// Группа 13
        /// </summary>
        public bool Group13
        {
            get
            {
                return GetGroupValue(12);
            }
            set
            {
                SetGroupValue(12, value);
                OnPropertyChanged("IsChangedGroup13");
            }
        }

        /// <summary>
        /// Исходная группа 13
        /// </summary>
        public bool OriginalGroup13 => GetOriginalGroupValue(12);

        /// <summary>
        /// Changed Group13
        /// </summary>
        public bool IsChangedGroup13 => !Group13.Equals(OriginalGroup13);

        /// <summary>
        /// Группа 14
        /// </summary>
        public bool Group14
        {
            get
            {
                return GetGroupValue(13);
            }
            set
            {
                SetGroupValue(13, value);
                OnPropertyChanged("IsChangedGroup14");
            }
        }

        /// <summary>
        /// Исходная группа 14
        /// </summary>
        public bool OriginalGroup14 => GetOriginalGroupValue(13);

        /// <summary>
        /// Changed Group14
        /// </summary>
        public bool IsChangedGroup14 => !Group14.Equals(OriginalGroup14);

        /// <summary>
        /// Группа 15
        /// </summary>
        public bool Group15
        {
            get
            {
                return GetGroupValue(14);
            }
            set
            {
                SetGroupValue(14, value);
                OnPropertyChanged("IsChangedGroup15");
            }
        }

        /// <summary>
        /// Исходная группа 15
        /// </summary>
        public bool OriginalGroup15 => GetOriginalGroupValue(14);

        /// <summary>
        /// Changed Group15
        /// </summary>
        public bool IsChangedGroup15 => !Group15.Equals(OriginalGroup15);

        /// <summary>
        /// Группа 16
        /// </summary>
        public bool Group16
        {
            get
            {
                return GetGroupValue(15);
            }
            set
            {
                SetGroupValue(15, value);
                OnPropertyChanged("IsChangedGroup16");
            }
        }

        /// <summary>
        /// Исходная группа 16
        /// </summary>
        public bool OriginalGroup16 => GetOriginalGroupValue(15);

        /// <summary>
        /// Changed Group16
        /// </summary>
        public bool IsChangedGroup16 => !Group16.Equals(OriginalGroup16);

        /// <summary>
        /// Выход отвечает на постановку на охрану с брелка
        /// </summary>
        public bool OutputAsKeyFobAck
        {
            get
            {
                // WirelessOutArmAckDisabled holds one bit per output at position Number - 1, and a
                // clear bit means the output acknowledges. E.g. Number 3 tests mask 0x0004.
                return ((ConfigProxy.Configuration.WirelessOutArmAckDisabled & (ushort)(1 << (Number - 1))) == 0);
            }
            set
            {
                if (value)
                {
                    // Enabling the acknowledgement clears only this output's bit and leaves other
                    // outputs' bits alone.
                    ConfigProxy.Configuration.WirelessOutArmAckDisabled &= (ushort)~(1 << (Number - 1));
                }
                else
                {
                    // Disabling it sets the same bit, e.g. Number 3 ORs in 0x0004.
                    ConfigProxy.Configuration.WirelessOutArmAckDisabled |= (ushort)(1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedOutputAsKeyFobAck");
            }
        }

        /// <summary>
        /// OriginOutputAsKeyFobAck reads false without an original proxy, so any enabled
        /// acknowledgement then shows as changed.
        /// </summary>
        public bool IsChangedOutputAsKeyFobAck => !OutputAsKeyFobAck.Equals(OriginOutputAsKeyFobAck);

        /// <summary>
        /// Выход отвечает на постановку на охрану с брелка (исходное значение)
        /// </summary>
        /// <value>The original output as key fob acknowledgement.</value>
        protected bool OriginOutputAsKeyFobAck => ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.WirelessOutArmAckDisabled &
                  (1 << (Number - 1))) == 0;

        /// <summary>
        /// Gets a value indicating whether this instance is outs forbidden zones.
        /// </summary>
        /// <value><c>true</c> if this instance is outs forbidden zones; otherwise, <c>false</c>.</value>
        public bool IsOutsForbiddenZones { get; protected set; }

        /// <summary>
        /// Задержка при входе
        /// 0-65535
        /// </summary>
        public UInt16 ExitDelayOuts
        {
            // Backed by OnDelayTout, a UInt16, so it ranges from 0 to 65535. The Type setter
            // writes 0 here for types that clear the timeouts.
            get
            {
                return ConfigProxy.Configuration.WrlsOuts[Number - 1].OnDelayTout;
            }
            set
            {
                ConfigProxy.Configuration.WrlsOuts[Number - 1].OnDelayTout = value;
                OnPropertyChanged("IsChangedExitDelayOuts");
            }
        }

        /// <summary>
        /// Исходное значение
        /// </summary>
        /// <returns></returns>
        public UInt16 OriginalExitDelayOuts => ConfigProxyOrig.Configuration.WrlsOuts[Number - 1].OnDelayTout;

        public bool IsChangedExitDelayOuts => !ExitDelayOuts.Equals(OriginalExitDelayOuts);

        /// <summary>
        /// Задержка реакции
        /// </summary>
        /// <value>The exit time outs.</value>
        public UInt16 ExitTimeOuts
        {
            // Backed by OnTout and zeroed together with OnDelayTout by the Type setter.
            get
            {
                return ConfigProxy.Configuration.WrlsOuts[Number - 1].OnTout;
            }
            set
            {
                ConfigProxy.Configuration.WrlsOuts[Number - 1].OnTout = value;
                OnPropertyChanged("IsChangedExitTimeOuts");
            }
        }

        /// <summary>
        /// Исходное значение
        /// </summary>
        /// <returns></returns>
        public UInt16 OriginalExitTimeOuts => ConfigProxyOrig.Configuration.WrlsOuts[Number - 1].OnTout;

        public bool IsChangedExitTimeOuts => !ExitTimeOuts.Equals(OriginalExitTimeOuts);

        /// <summary>
        /// Текст выхода
        /// </summary>
        /// <returns></returns>
        public string TextOut
        {
            get
            {
                return WrlsOutText(ConfigProxy.Configuration.WrlsOuts[Number - 1].txt);
            }
            set
            {
                // Stores null as an empty string, so the stored text is not null after this
                // setter.
                ConfigProxy.Configuration.WrlsOuts[Number - 1].txt = value ?? string.Empty;
                OnPropertyChanged("IsChangedTextOut");
            }
        }

        /// <summary>
        /// Исходное значение
        /// </summary>
        /// <returns></returns>
        public string OriginalTextOut
        {
            get
            {
                return WrlsOutText(ConfigProxyOrig.Configuration.WrlsOuts[Number - 1].txt);
            }
        }

        /// <summary>
        /// Имя выхода: пустое, если память не записана (0xFF)
        /// </summary>
        private static string WrlsOutText(string txt)
        {
            // Returns empty for null or empty text and for text whose first character is either of
            // the two marker characters tested. Current and original text both pass through here,
            // so they compare alike.
            if (string.IsNullOrEmpty(txt) || txt[0] == '\u044F' || txt[0] == '\u00FF') return string.Empty;
            return txt;
        }

        public bool IsChangedTextOut => !TextOut.Equals(OriginalTextOut);

        /// <summary>
        /// Признак доступности комбо в зависимости от режима работы
        /// </summary>
        /// <returns></returns>
        public bool IsRepeaterEnabled
        {
            get
            {
                // Constant true; no operating mode is consulted.
                return true;
            }
        }

        public List<string> RepeaterZonesNumberList
        {
            get
            {
                // Creates a zone view model for index 0 on every read. It is used to look up zone
                // types and, for other receiver types, to supply its own repeater list.
                var zviewModel =
                    new WirelesZoneGroupViewModel(_model as Lun25ConfigurationProxy, 0);
                var repeatertype = ConfigProxy.Configuration.WirelessZonesRecieverType;
                // For receiver type 15 the list is built here; for any other receiver type the
                // zone view model's list is reused.
                if (repeatertype == 15) // repeater2
                {
                    _zoneNumbers = new List<string>() { Languages.Language.NotUse };

                    int numRepeaters = 0;
                    // Counts enabled zones from zone 0 upward, at most 48, using the bit found via
                    // zoneOffset16 and zoneIndex16. Counting stops at the first disabled zone, or
                    // at once when the enable mask is null or empty. E.g. zones 0 to 3 enabled and
                    // zone 4 disabled gives numRepeaters 4.
                    for (int i = 0; i < 48; i++)
                        if (ConfigProxy.Configuration.EnableWirelesZones != null && ConfigProxy.Configuration.EnableWirelesZones.Count() != 0
                            && (ConfigProxy.Configuration.EnableWirelesZones[i.zoneOffset16()] &
                                (1 << i.zoneIndex16())) > 0)
                            numRepeaters++;
                        else break;
                    for (int i = 0; i < numRepeaters; i++)
                    {
                        var devType = zviewModel.GetZoneType(i);
                        if (devType != Languages.Language.Repeater1) continue;
                        // Offers only zones of type Repeater1, labelled with the one-based zone
                        // number and the index plus 145, e.g. index 2 becomes "3 (147)".
                        var rep = string.Format("{0} ({1})", i + 1, i + 145);

                        // This check depends only on Number. If the zone at Number - 145 is
                        // Repeater1, every candidate is skipped and the list holds only NotUse.
                        var j = this.Number - 145;
                        var devType1 = zviewModel.GetZoneType(j); // Для исключения “петли” в роутинге
                        if (devType1 == Languages.Language.Repeater1) continue;
                        _zoneNumbers.Add(rep);
                    }
                    // The result is also cached in _zoneNumbers for RepeaterZoneNumber.
                    return _zoneNumbers;
                }
                else
                {
                    _zoneNumbers = zviewModel.RepeaterZonesNumberList;
                    return _zoneNumbers;
                }
            }
        }

        public string RepeaterZoneNumber
        {
            get
            {
                byte recieverType = ConfigProxy.Configuration.WirelessZonesRecieverType;
                // Shows the stored repeater only for these four receiver types; any other type
                // reads NotUse without touching the configuration.
                if (recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew)
                {
                    var n = this.Number - 1;
                    byte retranslatorId = ConfigProxy.Configuration.WrlsOuts[n].RetranslatorId;
                    // 255 means no repeater. Otherwise the label is rebuilt as in
                    // RepeaterZonesNumberList, e.g. id 3 gives "4 (148)".
                    if (retranslatorId < 255)
                    {
                        var res = string.Format("{0} ({1})", retranslatorId + 1, retranslatorId + 145);
                        // _zoneNumbers must already have been filled by reading
                        // RepeaterZonesNumberList, since it is null until then.
                        if (_zoneNumbers.Exists(x => x == res))
                            return res;
                        // A stored repeater that is no longer offered is reset to 255 in the
                        // configuration during this read. Reading the property can therefore
                        // change the data and IsChangedRepeaterZoneNumber.
                        ConfigProxy.Configuration.WrlsOuts[n].RetranslatorId = 255;
                        return Languages.Language.NotUse;
                    }
                }
                return Languages.Language.NotUse;
            }
            set
            {
                var n = this.Number - 1;
                if (value != Languages.Language.NotUse)
                {
                    // Uses only the number before '(': "4 (148)" splits to "4 ", which int.Parse
                    // accepts with its trailing space, and 4 - 1 stores id 3.
                    var s = value.Split('(');
                    ConfigProxy.Configuration.WrlsOuts[n].RetranslatorId =
                                        (byte)(int.Parse(s[0]) - 1);
                }
                else
                    ConfigProxy.Configuration.WrlsOuts[n].RetranslatorId = 255;

                OnPropertyChanged("IsChangedRepeaterZoneNumber");
            }
        }

        /// <summary>
        /// Исходное значение
        /// </summary>
        /// <returns></returns>
        public string OriginalRepeaterZoneNumber
        {
            get
            {
                // Mirrors the getter but writes nothing and skips the list check, so an original
                // id that is no longer offered still shows as its label.
                byte recieverType = ConfigProxyOrig.Configuration.WirelessZonesRecieverType;
                if (recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir || recieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew)
                {
                    var n = this.Number - 1;
                    byte retranslatorId = ConfigProxyOrig.Configuration.WrlsOuts[n].RetranslatorId;
                    if (retranslatorId < 255)
                    {
                        return string.Format("{0} ({1})", retranslatorId + 1, retranslatorId + 145);
                    }
                }
                return Languages.Language.NotUse;
            }
        }

        public bool IsChangedRepeaterZoneNumber => !RepeaterZoneNumber.Equals(OriginalRepeaterZoneNumber);

        #region IDataErrorInfo implementation

        /// <summary>
        /// Gets a validation message for individual properties.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;
                // Validates only for the Crow receiver type; for every other type all properties
                // report no error.
                if (ConfigProxy.Configuration.WirelessZonesRecieverType != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow) return null;
                switch (columnName)
                {
                    case "WirelessOutputId":
                        // An empty ID is accepted, because the setter stores it as uint.MaxValue.
                        if (WirelessOutputId.Length == 0)
                            return null;
                        
                        uint id;
                        try
                        {
                            // The top 24 bits of the hex ID must be 1 to 16777214, and the low
                            // byte is ignored. E.g. "0000AB12" gives 0xAB = 171 and is accepted,
                            // while "000000FF" gives 0 and fails the range.
                            id = uint.Parse(WirelessOutputId, NumberStyles.AllowHexSpecifier) >> 8;
                            if (id < 1 || id > 16777214)
                                return Languages.Language.EnterNumberRange;
                        }
                        catch (FormatException)
                        {
                            return Languages.Language.InvalidCharactersAllowedNum;
                        }

                        // Проверка на существование DevId       
                        var x = ConfigProxy;
                        int index = Number - 1;
                        // Checks uniqueness on the same top 24 bits, comparing this output's
                        // stored value with outputs 0 to 15 other than this one.
                        uint wirelessSirenMask = x.Configuration.WrlsOuts[index].wid & 0xffffff00;
                        for (int i = 0; i < 16; i++)
                        {
                            if (i == index)
                                continue;
                            // Skips outputs whose low byte is 0xFF, which includes unset IDs
                            // stored as uint.MaxValue.
                            if ((x.Configuration.WrlsOuts[i].wid & 0x000000ff) == 0xff)
                                continue;
                            if ((x.Configuration.WrlsOuts[i].wid & 0xffffff00) == wirelessSirenMask)
                            {
                                return Languages.Language.DevIdExists;
                            }
                        }
                        break;
                    default:
                        break;
                }

                // Reached for valid IDs and every other column name. result is still null there,
                // meaning no error.
                return result;
            }
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        /// <returns>An error message indicating what is wrong with this object. The default is an empty string ("").</returns>
        public string Error => this[""];

        #endregion IDataErrorInfo implementation
    }
}
