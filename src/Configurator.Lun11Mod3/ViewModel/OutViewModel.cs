/*
 * Presents one panel output: its type, zone, sixteen group flags, siren acknowledgement bits,
 * activation timings and user text. All of these are read from and written to the output's entry
 * in the live configuration, and Original/IsChanged members read the original proxy for change
 * markers. The constructor builds the code-to-name table for types, and every Type read or write
 * recomputes IsZoneRepeater, IsGroupCheckEnabled and IsOutsForbiddenZones from the type code.
 * Setting Type can clear all groups, both siren bits and the timings, then raises EventTypeChanged
 * with the zero-based output index. For the siren type, group reads and writes track a single
 * chosen group in a shared field and turn group checking off while another group is chosen.
 */
namespace NorbeRex.Lun11Mod3.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using NorbeRex.Lun11Mod3.Model;
    using NorbeRex.SharedResources;
    using NorbeRex.SharedResources.Extensions;

    using Enums = Model.Enums;
    using Language = Languages.Language;

    /// <summary>
    /// Вью модель для ЛУН11
    /// </summary>
    public class OutViewModel : DecoratorViewModelBase
    {
        #region [Fields]
        /// <summary>
        /// Maps an output type code to the text shown for it; the Type getter and setter convert
        /// through it in both directions.
        /// </summary>
        protected Dictionary<byte, string> m_OutTypes;
        /// <summary>
        /// Zero-based index of this output into Outs; Number is this plus one.
        /// </summary>
        protected readonly int _number;
        /// <summary>
        /// For the siren type, the zero-based group currently chosen, with 0xFE meaning none. As a
        /// byte field it starts at 0, so group 0 counts as chosen until a read or write of group 0
        /// finds its bit clear.
        /// </summary>
        protected byte _groupCheckedNumber;
        #endregion [Fields]

        #region ConfigProxy
        /// <summary>
        /// Null when the model is not a Lun11M3ConfigurationProxy; only the Zone getter checks for
        /// that before indexing.
        /// </summary>
        private OutConfiguration[] OutsConfigurations
        {
            get { return ConfigProxy != null ? ConfigProxy.Configuration.Outs : null; }
        }

        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11M3ConfigurationProxy; }
        }

        private Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy; }
        }
        #endregion ConfigProxy

        #region Properties

        /// <summary>
        /// Список типов выкходов для выбора
        /// </summary>
        public Dictionary<byte, string> OutTypes
        {
            get { return m_OutTypes; }
            protected set { m_OutTypes = value; }
        }

        /// <summary>
        /// Номер выхода
        /// </summary>
        public int Number
        {
            // One-based number used for display and as the bit and array index (Number - 1) in the
            // per-output masks.
            get { return _number + 1; }
        }

        /// <summary>
        /// Номер фозиции разширителя в окне конфигуратора относительно которой на нём расположен данный выход.
        /// </summary>
        public string ExtenderNumber
        {
            get
            {
                // Outputs 1–4 have no extender; after that each pair shares a position. For
                // example, Number 5 gives 1%2+1/2 = 1, 6 gives 0+1 = 1, 7 gives 1+1 = 2 and 8
                // gives 0+2 = 2.
                if (Number <= 4) return String.Empty;
                else return (((Number - 4) % 2) + ((Number - 4) / 2)).ToString();
            }
        }

        /// <summary>
        /// Список номеров шлейфов сигнализации для выбора
        /// </summary>
        public List<string> ZonesNumbers { get; set; }

        /// <summary>
        /// Список типов выходов для выбора
        /// </summary>
        public List<string> Types { get; set; }

        /// <summary>
        /// Флаг группы 1
        /// </summary>
        public bool Group1
        {
            // Groups 1–16 map to bits 0–15 of GroupMask; every group setter also refreshes its own
            // change marker.
            get { return GetGroupValue(0); }
            set { SetGroupValue(0, value); OnPropertyChanged("IsChangedGroup1"); }
        }

        public bool OriginalGroup1
        {
            get { return GetOriginalGroupValue(0); }
        }

        public bool IsChangedGroup1
        {
            get { return !Group1.Equals(OriginalGroup1); }
        }
        /// <summary>
        /// Флаг группы 2
        /// </summary>
        public bool Group2
        {
            get { return GetGroupValue(1); }
            set { SetGroupValue(1, value); OnPropertyChanged("IsChangedGroup2"); }
        }

        public bool OriginalGroup2
        {
            get { return GetOriginalGroupValue(1); }
        }

        public bool IsChangedGroup2
        {
            get { return !Group2.Equals(OriginalGroup2); }
        }
        /// <summary>
        /// Флаг группы 3
        /// </summary>
        public bool Group3
        {
            get { return GetGroupValue(2); }
            set { SetGroupValue(2, value); OnPropertyChanged("IsChangedGroup3"); }
        }

        public bool OriginalGroup3
        {
            get { return GetOriginalGroupValue(2); }
        }

        public bool IsChangedGroup3
        {
            get { return !Group3.Equals(OriginalGroup3); }
        }

        /// <summary>
        /// Флаг группы 4
        /// </summary>
        public bool Group4
        {
            get { return GetGroupValue(3); }
            set { SetGroupValue(3, value); OnPropertyChanged("IsChangedGroup4"); }
        }

        public bool OriginalGroup4
        {
            get { return GetOriginalGroupValue(3); }
        }

        public bool IsChangedGroup4
        {
            get { return !Group4.Equals(OriginalGroup4); }
        }
        /// <summary>
        /// Флаг группы 5
        /// </summary>
        public bool Group5
        {
            get { return GetGroupValue(4); }
            set { SetGroupValue(4, value); OnPropertyChanged("IsChangedGroup5"); }
        }

        public bool OriginalGroup5
        {
            get { return GetOriginalGroupValue(4); }
        }

        public bool IsChangedGroup5
        {
            get { return !Group5.Equals(OriginalGroup5); }
        }
        /// <summary>
        /// Флаг группы 6
        /// </summary>
        public bool Group6
        {
            get { return this.GetGroupValue(5); }
            set { SetGroupValue(5, value); OnPropertyChanged("IsChangedGroup6"); }
        }

        public bool OriginalGroup6
        {
            get { return GetOriginalGroupValue(5); }
        }

        public bool IsChangedGroup6
        {
            get { return !Group6.Equals(OriginalGroup6); }
        }
        /// <summary>
        /// Флаг группы 7
        /// </summary>
        public bool Group7
        {
            get { return GetGroupValue(6); }
            set { this.SetGroupValue(6, value); OnPropertyChanged("IsChangedGroup7"); }
        }

        public bool OriginalGroup7
        {
            get { return GetOriginalGroupValue(6); }
        }

        public bool IsChangedGroup7
        {
            get { return !Group7.Equals(OriginalGroup7); }
        }

        /// <summary>
        /// Флаг группы 8
        /// </summary>
        public bool Group8
        {
            get { return GetGroupValue(7); }
            set { SetGroupValue(7, value); OnPropertyChanged("IsChangedGroup8"); }
        }

        public bool OriginalGroup8
        {
            get { return GetOriginalGroupValue(7); }
        }

        public bool IsChangedGroup8
        {
            get { return !Group8.Equals(OriginalGroup8); }
        }
        /// <summary>
        /// Флаг группы 9
        /// </summary>
        public bool Group9
        {
            get { return GetGroupValue(8); }
            set { SetGroupValue(8, value); OnPropertyChanged("IsChangedGroup9"); }
        }

        public bool OriginalGroup9
        {
            get { return GetOriginalGroupValue(8); }
        }

        public bool IsChangedGroup9
        {
            get { return !Group9.Equals(OriginalGroup9); }
        }

        /// <summary>
        /// Флаг группы 10
        /// </summary>
        public bool Group10
        {
            get { return GetGroupValue(9); }
            set { SetGroupValue(9, value); OnPropertyChanged("IsChangedGroup10"); }
        }

        public bool OriginalGroup10
        {
            get { return GetOriginalGroupValue(9); }
        }

        public bool IsChangedGroup10
        {
            get { return !Group10.Equals(OriginalGroup10); }
        }
        /// <summary>
        /// Флаг группы 11
        /// </summary>
        public bool Group11
        {
            get { return GetGroupValue(10); }
            set { SetGroupValue(10, value); OnPropertyChanged("IsChangedGroup11"); }
        }

        public bool OriginalGroup11
        {
            get { return GetOriginalGroupValue(10); }
        }

        public bool IsChangedGroup11
        {
            get { return !Group11.Equals(OriginalGroup11); }
        }
        /// <summary>
        /// Флаг группы 12
        /// </summary>
        public bool Group12
        {
            get { return GetGroupValue(11); }
            set { SetGroupValue(11, value); OnPropertyChanged("IsChangedGroup12"); }
        }

        public bool OriginalGroup12
        {
            get { return GetOriginalGroupValue(11); }
        }

        public bool IsChangedGroup12
        {
            get { return !Group12.Equals(OriginalGroup12); }
        }

        /// <summary>
        /// Флаг группы 13
        /// </summary>
        public bool Group13
        {
            get { return GetGroupValue(12); }
            set { SetGroupValue(12, value); OnPropertyChanged("IsChangedGroup13"); }
        }

        public bool OriginalGroup13
        {
            get { return GetOriginalGroupValue(12); }
        }

        public bool IsChangedGroup13
        {
            get { return !Group13.Equals(OriginalGroup13); }
        }
        /// <summary>
        /// Флаг группы 14
        /// </summary>
        public bool Group14
        {
            get { return GetGroupValue(13); }
            set { SetGroupValue(13, value); OnPropertyChanged("IsChangedGroup14"); }
        }

        public bool OriginalGroup14
        {
            get { return GetOriginalGroupValue(13); }
        }

        public bool IsChangedGroup14
        {
            get { return !Group14.Equals(OriginalGroup14); }
        }
        /// <summary>
        /// Флаг группы 15
        /// </summary>
        public bool Group15
        {
            get { return GetGroupValue(14); }
            set { SetGroupValue(14, value); OnPropertyChanged("IsChangedGroup15"); }
        }

        public bool OriginalGroup15
        {
            get { return GetOriginalGroupValue(14); }
        }

        public bool IsChangedGroup15
        {
            get { return !Group15.Equals(OriginalGroup15); }
        }

        /// <summary>
        /// Флаг группы 16
        /// </summary>
        public bool Group16
        {
            get { return GetGroupValue(15); }
            set { SetGroupValue(15, value); OnPropertyChanged("IsChangedGroup16"); }
        }

        public bool OriginalGroup16
        {
            get { return GetOriginalGroupValue(15); }
        }

        public bool IsChangedGroup16
        {
            get { return !Group16.Equals(OriginalGroup16); }
        }

        public string OriginalType
        {
            get { return GetOriginalType(); }
        }

        protected virtual string GetOriginalType()
        {
            string result = string.Empty;
            // When the original code has no entry, TryGetValue leaves result null, which
            // IsChangedType checks for.
            if (ConfigProxyOrig != null) m_OutTypes.TryGetValue(ConfigProxyOrig.Configuration.Outs[_number].Type, out result);

            return result;
        }

        public bool IsChangedType
        {
            // If either side's code is unknown, the output is reported as unchanged.
            get { return OriginalType != null && Type != null && !this.Type.Equals(OriginalType); }
        }

        public string OriginalZoneNumber
        {
            get { return GetOriginalZoneNumber(); }
        }

        protected virtual string GetOriginalZoneNumber()
        {
            // The zone is stored zero-based and shown one-based, so stored 0 reads "1"; the byte
            // cast makes a stored 255 read "0".
            return ConfigProxyOrig != null ? ((byte)(ConfigProxyOrig.Configuration.Outs[_number].Zone + 1)).ToString() : string.Empty;
        }

        public bool IsChangedZoneNumber
        {
            // With no original proxy the comparison is against an empty string, so the zone always
            // shows as changed.
            get { return !ZoneNumber.Equals(OriginalZoneNumber); }
        }

        protected virtual bool GetOriginalGroupValue(int groupNumber)
        {
            // Tests the same bit as GetGroupValue in the original configuration; false when there
            // is no original.
            return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Outs[_number].GroupMask & (1 << groupNumber)) > 0;
        }


        #endregion Properties

        #region Constructors

        /// <summary>
        /// Конструктор для вью-модели
        /// </summary>
        /// <param name="model">модель данных ЛУН11</param>
        /// <param name="outNumber">номер выхода</param>
        public OutViewModel(BaseLun11M3ConfigurationProxy model, int outNumber) :
            base(model)
        {
            _number = outNumber;
            // The type table must exist before Types is filled and before anything reads Type,
            // since every Type access looks codes up in m_OutTypes.
            InitializeOutTypes();
            Types = new List<string>(m_OutTypes.Values);
            // Zone choices are the texts "1" through "192", matching the one-based Zone property.
            ZonesNumbers = new List<string>(Enumerable.Range(1, 192).Select(x => x.ToString()));
            base.Update();
        }

        #endregion Constructors

        protected void InitializeOutTypes()
        {
            // Codes 0x00–0x08 are listed first and then rewritten below.
            m_OutTypes = new Dictionary<byte, string>
                {
                    { 0x00, Language.NotUsed },
                    { 0x01, Language.OutArmed },
                    { 0x02, Language.OutFire2 },
                    { 0x03, Language.OutTrouble },
                    { 0x04, Language.OutReady },
                    { 0x05, Language.OutZone },
                    { 0x06, Language.OutPcnControl1 },
                    { 0x07, Language.OutRemoteLED },
                    { 0x08, Language.PowerSupply }
                };
            var newOutTypes = new Dictionary<byte, string>();

            foreach (var o in OutTypes)
            {
                // Each of these names gets two spaces inserted after its first character, so every
                // such Language string must have at least one character or Insert throws. Type
                // values passed back from the Types list carry the same spaced text, which is why
                // KeyByValue still finds them.
                newOutTypes.Add(o.Key, o.Value.Insert(1, "  "));
            }
            OutTypes = newOutTypes;

            // 0x09 gets the same spacing, but 0x0A–0x13 keep their plain text. The table ends with
            // 20 entries, and the SirenPM entry equals Language.SirenPM, which the siren checks
            // compare against.
            OutTypes.Add(0x09, Language.OutZoneRepeatBlink.Insert(1, "  "));
            OutTypes.Add(0x0A, Language.OutGroupAlarmBlink);
            OutTypes.Add(0x0B, Language.SirenPM);
            OutTypes.Add(0x0C, Language.RemoteLEDAndArm);
            OutTypes.Add(0x0D, Language.UnderDures);
            OutTypes.Add(0x0E, Language.FailureFire);
            OutTypes.Add(0x0F, Language.Disarmed);
            OutTypes.Add(0x10, Language.OutRemoteLedDelay);
            OutTypes.Add(0x11, Language.OutRemoteLedDelayAlarm);
            OutTypes.Add(0x12, Language.ArmedStayHome);
            OutTypes.Add(0x13, Language.FireExitIndicator);
        }

        /// <summary>
        /// Each assignment goes through SetGroupValue, so the mask bit is cleared and the siren
        /// tracking runs for every group before the bindings are told to re-read.
        /// </summary>
        protected void ResetGroups()
        {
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
            OnPropertyChanged("Group1");
            OnPropertyChanged("Group2");
            OnPropertyChanged("Group3");
            OnPropertyChanged("Group4");
            OnPropertyChanged("Group5");
            OnPropertyChanged("Group6");
            OnPropertyChanged("Group7");
            OnPropertyChanged("Group8");
            OnPropertyChanged("Group9");
            OnPropertyChanged("Group10");
            OnPropertyChanged("Group11");
            OnPropertyChanged("Group12");
            OnPropertyChanged("Group13");
            OnPropertyChanged("Group14");
            OnPropertyChanged("Group15");
            OnPropertyChanged("Group16");

            OnPropertyChanged("IsGroupCheckEnabled");
        }

        protected void GetGroupCkeckEnabled(byte keyOutType)
        {
            // Groups cannot be ticked for types 0x00, 0x05, 0x08 and 0x09; every other code
            // enables them.
            IsGroupCheckEnabled = !((keyOutType == 0x05) || (keyOutType == 0x08) || (keyOutType == 0x09) || (keyOutType == 0x00));
        }

        protected void GetZoneCkeckEnabled(byte keyOutType)
        {
            // Types 0x05 and 0x09 are the ones that take a zone to repeat.
            IsZoneRepeater = (keyOutType == 0x05);
            IsZoneRepeater = IsZoneRepeater || (keyOutType == 9);
            // False only for the codes listed here; when it is false, the Type setter zeroes this
            // output's PmOnTout and PmOnDelayTout entries.
            IsOutsForbiddenZones = !(keyOutType == 0x00) && !(keyOutType == 0x07) && !(keyOutType == 0x08) && !(keyOutType == 0x0B) &&
            !(keyOutType == 0x0C) && !(keyOutType == 0x0E) && !(keyOutType == 0x10) && !(keyOutType == 0x11);
        }

        protected virtual bool GetGroupValue(int groupNumber)
        {
            // Group n is bit n of this output's GroupMask.
            bool result = (OutsConfigurations[_number].GroupMask & (1 << groupNumber)) > 0;

            // Reading Type here re-runs GetGroupCkeckEnabled, which sets IsGroupCheckEnabled to
            // true for the siren type before the lines below may turn it off.
            if (Type == Language.SirenPM)
            {
                // With no group chosen, the group being read is taken, and it is released at once
                // if its bit is clear. The net effect is that the first set group examined becomes
                // the chosen one.
                if (_groupCheckedNumber == 0xFE)
                    _groupCheckedNumber = (byte)groupNumber;

                if (_groupCheckedNumber == groupNumber && !result)
                    _groupCheckedNumber = 0xFE;

                // The expression evaluates to false here, so reading any group other than the
                // chosen one disables group checking.
                if ((_groupCheckedNumber != 0xFE) && (_groupCheckedNumber != groupNumber))
                    IsGroupCheckEnabled = !(_groupCheckedNumber != 0xFE);
            }

            // These notifications fire on every read, including reads made by the bindings
            // themselves.
            OnPropertyChanged("IsGroupCheckEnabled");
            OnPropertyChanged("GroupCheckedNumber");

            return result;
        }

        /// <summary>
        /// Задать значение флага группы
        /// </summary>
        /// <param name="groupNumber">Номер флага</param>
        /// <param name="value">значение флага</param>
        protected virtual void SetGroupValue(byte groupNumber, bool value)
        {
            if (value != false)
            {
                // The UInt16 cast keeps the mask to 16 bits, one per group.
                OutsConfigurations[_number].GroupMask |= (UInt16)(1 << groupNumber);
            }
            else
            {
                OutsConfigurations[_number].GroupMask &= (UInt16)~(1 << groupNumber);
            }
            // Same tracking as the getter, driven by the new value. For example, with nothing
            // chosen, Group3 = true records 2; Group5 = true then disables checking; and Group3 =
            // false sets the marker back to 0xFE.
            if (Type == Language.SirenPM)
            {
                if (_groupCheckedNumber == 0xFE)
                    _groupCheckedNumber = groupNumber;

                if (_groupCheckedNumber == groupNumber && !value)
                    _groupCheckedNumber = 0xFE;

                if ((_groupCheckedNumber != 0xFE) && (_groupCheckedNumber != groupNumber))
                    IsGroupCheckEnabled = !(_groupCheckedNumber != 0xFE);
            }

            OnPropertyChanged("IsGroupCheckEnabled");
            OnPropertyChanged("GroupCheckedNumber");

        }

        /// <summary>
        /// Тип выхода
        /// </summary>
        public virtual string Type
        {
            get
            {
                string result = string.Empty;
                // A code with no entry leaves result null, so Type reads as null for an unknown
                // stored code.
                m_OutTypes.TryGetValue(OutsConfigurations[_number].Type, out result);
                var outsType = CommonExtension.KeyByValue(m_OutTypes, result);

                GetZoneCkeckEnabled(outsType);
                GetGroupCkeckEnabled(outsType);

                OnPropertyChanged("IsZoneRepeater");
                OnPropertyChanged("IsOutsForbiddenZones");
                OnPropertyChanged("IsGroupCheckEnabled");

                return result;
            }
            set
            {
                byte key;
                string curType = string.Empty;
                m_OutTypes.TryGetValue(OutsConfigurations[_number].Type, out curType);
                // Converts the chosen display text back to its code; value is expected to be one
                // of the texts in m_OutTypes.
                key = CommonExtension.KeyByValue(m_OutTypes, value);
                OutsConfigurations[_number].Type = key;

                GetZoneCkeckEnabled(key);
                GetGroupCkeckEnabled(key);

                // Groups are cleared when the type actually changes or when the new type does not
                // allow groups; re-selecting the same group-capable type keeps them.
                if (!IsGroupCheckEnabled || curType != value)
                {
                    ResetGroups();
                }

                OnPropertyChanged("IsZoneRepeater");
                OnPropertyChanged("IsGroupCheckEnabled");

                OnPropertyChanged("IsChangedType");

                // Leaving the siren type sets both acknowledgement properties to false and marks
                // no group as chosen.
                if (value != Language.SirenPM)
                {
                    OutsAsSirenKeyFobAck = false;
                    SirenConfirmAck = false;
                    _groupCheckedNumber = 0xFE;
                }

                // For types excluded from timings, this output's activation time and delay are
                // forced to 0 and their bindings refreshed.
                if (!IsOutsForbiddenZones)
                {
                    ConfigProxy.Configuration.PmOnTout[this.Number - 1] = 0;
                    ConfigProxy.Configuration.PmOnDelayTout[this.Number - 1] = 0;
                    OnPropertyChanged("ExitDelayOuts");
                    OnPropertyChanged("ExitTimeOuts");
                }

                OnPropertyChanged("OutsAsSirenKeyFobAck");
                OnPropertyChanged("SirenConfirmAck");
                OnPropertyChanged("OutsAsSirenKeyFobAckVisible");
                OnPropertyChanged("GroupCheckedNumber");

                // Listeners receive the zero-based output index.
                if (EventTypeChanged != null)
                    EventTypeChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }

        /// <summary>
        /// Номер шлейфа - через него выкход объединяется в группу
        /// </summary>
        public string ZoneNumber
        {
            get { return Zone.ToString(); }
            set
            {
                // byte.Parse throws on non-numeric text or values above 255; "5" ends up stored as
                // 4.
                Zone = byte.Parse(value);
                OnPropertyChanged("IsChangedZoneNumber");
            }
        }

        /// <summary>
        /// Номер шлейфа - через него выкход объединяется в группу
        /// </summary>
        public virtual byte Zone
        {
            // Reads 0 when there is no configuration; otherwise the stored zone plus one.
            get { return OutsConfigurations != null ? (byte)(OutsConfigurations[_number].Zone + 1) : (byte)0; }
            // Stores one less than the shown number; under default unchecked arithmetic, 0 wraps
            // to 255.
            set { OutsConfigurations[_number].Zone = (byte)(value - 1); }
        }
        public bool IsZoneRepeater { get; protected set; }

        public bool IsGroupCheckEnabled { get; protected set; }

        public void SetOutTypeByKeypress(int number)
        {
            string result = m_OutTypes.GetValueByIndex(number);
            // Only a non-empty lookup result changes the type; the setter then runs all of its
            // side effects.
            if (result != string.Empty)
            {
                Type = result;
                OnPropertyChanged("Type");
            }
        }

        public byte GroupCheckedNumber
        {
            // Exposes the siren group marker; 0xFE means no group is chosen.
            get { return _groupCheckedNumber; }
        }

        public event EventHandler<GenericEventArgs<int>> EventTypeChanged;

        #region Siren Properties
        /// <summary>
        /// Подтверждение Постановки/снятия сиреной
        /// </summary>
        public virtual bool OutsAsSirenKeyFobAck
        {
            // Uses bit Number - 1 of a 32-bit mask shared by all outputs; output 1 is bit 0.
            get { return (ConfigProxy.Configuration.OutsAsSirenKeyFobAck & (1 << (this.Number - 1))) != 0; }
            set
            {
                if (value != false)
                {
                    ConfigProxy.Configuration.OutsAsSirenKeyFobAck |= (UInt32)(1 << (this.Number - 1));
                }
                else
                {
                    ConfigProxy.Configuration.OutsAsSirenKeyFobAck &= (UInt32)~(1 << (this.Number - 1));
                }
                OnPropertyChanged("IsChangedOutsAsSirenKeyFobAck");
            }
        }

        public bool IsChangedOutsAsSirenKeyFobAck
        {
            get { return !this.OutsAsSirenKeyFobAck.Equals(this.OriginOutsAsSirenKeyFobAck); }
        }

        protected virtual bool OriginOutsAsSirenKeyFobAck
        {
            get { return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.OutsAsSirenKeyFobAck & (1 << (Number - 1))) > 0);      }
        }

        /// <summary>
        ///Подтверждение Постановки/снятия сиреной
        /// </summary>
        public virtual bool SirenConfirmAck
        {
            // The logic is inverted: a clear bit reads as true.
            get { return (ConfigProxy.Configuration.PmSirenArmAck & (1 << (this.Number - 1))) == 0; }
            set
            {
                // True clears the bit and false sets it. For output 3, setting false sets bit 2
                // (value 4).
                if (value != true)
                {
                    ConfigProxy.Configuration.PmSirenArmAck |= 1U << (this.Number - 1);
                }
                else
                {
                    ConfigProxy.Configuration.PmSirenArmAck &= ~(1U << (this.Number - 1));
                }
                OnPropertyChanged("IsChangedSirenConfirmAck");
            }
        }

        public virtual bool OriginSirenConfirmAck
        {
            // Uses the same inverted test on the original configuration; false when there is no
            // original.
            get { return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.PmSirenArmAck & (1 << (Number - 1))) == 0);      }
        }

        public bool IsChangedSirenConfirmAck
        {
            get { return !this.SirenConfirmAck.Equals(this.OriginSirenConfirmAck); }
        }

        /// <summary>
        /// Видимость чекбоксов Подтверждение Постановки/снятия сиреной
        /// </summary>
        public bool OutsAsSirenKeyFobAckVisible
        {
            get { return Type == Language.SirenPM; }
        }

        public bool IsOutsForbiddenZones { get; protected set; }

        /// <summary>
        /// время задержки выхода на время/ активации реле, доступно только для вызода в группу, в сек
        /// </summary>
        public virtual ushort ExitDelayOuts
        {
            // Seconds, indexed by Number - 1 in an array shared by all outputs; the Type setter
            // zeroes it for excluded types.
            get { return ConfigProxy.Configuration.PmOnDelayTout[this.Number - 1]; }
            set
            {
                ConfigProxy.Configuration.PmOnDelayTout[this.Number - 1] = value;
                OnPropertyChanged("IsChangedExitDelayOuts");
            }
        }

        public bool IsChangedExitDelayOuts
        {
            get { return !this.ExitDelayOuts.Equals(this.OriginalExitDelayOuts); }
        }

        protected virtual ushort OriginalExitDelayOuts
        {
            get { return ConfigProxyOrig.Configuration.PmOnDelayTout[this.Number - 1]; }
        }

        /// <summary>
        ///время активации выхода, доступно только для вызода в группу, в сек
        /// </summary>
        public virtual ushort ExitTimeOuts 
        {
            get { return ConfigProxy.Configuration.PmOnTout[this.Number - 1]; }
            set
            {
                ConfigProxy.Configuration.PmOnTout[this.Number - 1] = value;
                OnPropertyChanged("IsChangedExitTimeOuts");
            }
        }

        public bool IsChangedExitTimeOuts
        {
            get { return !this.ExitTimeOuts.Equals(this.OriginalExitTimeOuts); }
        }

        protected virtual ushort OriginalExitTimeOuts
        {
            get { return ConfigProxyOrig.Configuration.PmOnTout[this.Number - 1]; }
        }

        /// <summary>
        /// Пользовательское имя выхода
        /// </summary>
        public virtual string TextOut
        {
            get
            {
                // A null stored text is shown as empty, so the comparison in IsChangedTextOut
                // never sees null.
                var value = ConfigProxy.Configuration.OutsText[Number - 1].txt;
                return value ?? string.Empty;
            }
            set
            {
                // Stores the value as given, including null, which the getter later shows as
                // empty.
                ConfigProxy.Configuration.OutsText[Number - 1].txt = value;
                OnPropertyChanged("IsChangedTextOut");
            }
        }

        public virtual string OriginalTextOut
        {
            get
            {
                var value = ConfigProxyOrig.Configuration.OutsText[Number - 1].txt;
                return value ?? string.Empty;
            }
        }

        public bool IsChangedTextOut
        {
            get { return !this.TextOut.Equals(this.OriginalTextOut); }
        }

        #endregion Siren Properties
    }
}
