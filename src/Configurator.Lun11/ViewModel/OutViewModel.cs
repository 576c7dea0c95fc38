/*
 * Binds one output of the panel configuration to the editor: its type, the zone it repeats and
 * sixteen group flags. Each is read from and written straight into the Outs entry picked by
 * _number in the current configuration proxy. Every editable value has an Original counterpart,
 * read from the proxy that GetOriginalLunConfigurationProxy returns, and an IsChanged property
 * that compares the two; each setter raises the matching IsChanged notification. The type drives
 * the rest: choosing it recomputes whether zone and group editing are allowed and may clear all
 * group bits. Derived classes can replace the type table and the per-type rules through the
 * virtual members.
 */
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorbeRex.Lun11.ViewModel
{
    /// <summary>
    /// Реализует функционал для управления выходом
    /// </summary>
    public class OutViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Словарь типов выходов
        /// </summary>
        protected Dictionary<byte, string> m_OutTypes;
        /// <summary>
        /// Zero-based index into Configuration.Outs. Number adds one to it for display.
        /// </summary>
        protected readonly int _number;

        public OutViewModel(BaseLun11ConfigurationProxy model, int _outNumber)
            : base(model)
        {
            _number = _outNumber;
            // The table must be filled before Types copies its values. Because InitializeOutTypes
            // is virtual, an override supplies the table a derived class uses.
            InitializeOutTypes();
            Types = new List<string>(m_OutTypes.Values);
            // The zone choices are the strings "1" to "192", which match the 1-based form that
            // ZoneNumber exchanges with the view.
            ZonesNumbers = new List<string>(Enumerable.Range(1, 192).Select(x => x.ToString()));
            // Update runs last, after the type table and lists exist.
            Update();
        }

        #region Fields

        private OutConfiguration[] ConfigProxy
        {
            get
            {
                Lun11ConfigurationProxy proxy = _model as Lun11ConfigurationProxy;
                // Null when the model is not a Lun11ConfigurationProxy. Zone checks for this; the
                // other accessors index the result directly.
                return proxy == null ? null : proxy.Configuration.Outs;
            }
        }

        #endregion //Fields

        #region Properties

        /// <summary>
        /// Словарь типов выходов
        /// </summary>
        public Dictionary<byte, string> OutTypes
        {
            get
            {
                return m_OutTypes;
            }
            protected set
            {
                m_OutTypes = value;
            }
        }

        /// <summary>
        /// Номер выхода
        /// </summary>
        public int Number
        {
            get
            {
                return _number + 1;
            }
        }

        /// <summary>
        /// Номер выхода входящего в состав расширителя
        /// </summary>
        public string ExtenderNumber
        {
            get
            {
                // Outputs above the fourth are paired: with n = Number - 4, the result is n%2 +
                // n/2, i.e. n/2 rounded up. Numbers 5 and 6 give "1" and 7 and 8 give "2"; the
                // first four give an empty string.
                return Number <= 4 ? string.Empty : ((Number - 4) % 2 + (Number - 4) / 2).ToString();
            }
        }

        /// <summary>
        /// Список зон содержащихся в пульте ( 1 - 192 )
        /// </summary>
        public List<string> ZonesNumbers { get; set; }

        /// <summary>
        /// Список типов выходов
        /// </summary>
        public List<string> Types { get; set; }

        /// <summary>
        /// Группа разделов 1
        /// </summary>
        public bool Group1
        {
            get
            {
                // Group1..Group16 map to bits 0..15 of the output's ushort GroupMask, so GroupN
                // tests bit N-1.
                return GetGroupValue(0);
            }
            set
            {
                SetGroupValue(0, value);
                // Setting a group only raises its IsChanged notification; GroupN itself is
                // announced by ResetGroups or by the view.
                OnPropertyChanged("IsChangedGroup1");
            }
        }

        /// <summary>
        /// Группа разделов 2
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
        /// Группа разделов 3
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
        /// Группа разделов 4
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
        /// Группа разделов 5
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
        /// Группа разделов 6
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
        /// Группа разделов 7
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
        /// Группа разделов 8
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
        /// Группа разделов 9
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
        /// Группа разделов 10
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
        /// Группа разделов 11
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
        /// Группа разделов 12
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
        /// Группа разделов 13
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
        /// Группа разделов 14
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
        /// Группа разделов 15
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
        /// Группа разделов 16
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
        //Original
        public string OriginalType
        {
            get
            {
                // The empty setter ignores assignments, so this value only follows the original
                // configuration.
                return GetOriginalType();
            }
            set
            {

            }
        }

        /// <summary>
        /// Метод возвращает оригинальный тип
        /// </summary>
        /// <returns></returns>
        protected virtual string GetOriginalType()
        {
            // Stays empty when there is no original proxy. If the stored byte is not a key in
            // m_OutTypes, TryGetValue sets it to null instead.
            string type = string.Empty;
            Lun11ConfigurationProxy configuration = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
            if (configuration != null) m_OutTypes.TryGetValue(configuration.Configuration.Outs[_number].Type, out type);
            return type;
        }

        /// <summary>
        /// Метод определяет изменился ли Тип выхода
        /// </summary>
        public bool IsChangedType
        {
            get
            {
                // A null on either side, such as an original type byte missing from the table,
                // reports no change rather than a change.
                return OriginalType != null && Type != null && !Type.Equals(OriginalType);
            }
        }
        public string OriginalZoneNumber
        {
            get
            {
                return GetOriginalZoneNumber();
            }
        }

        /// <summary>
        /// Метод возвращает оригинальный номер зоны
        /// </summary>
        /// <returns></returns>
        protected virtual string GetOriginalZoneNumber()
        {
            Lun11ConfigurationProxy configuration = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
            // The stored zone is zero-based and shown 1-based; the byte cast makes a stored 255
            // show as "0". An empty string signals that no original proxy exists.
            return configuration == null ? string.Empty : ((byte)(configuration.Configuration.Outs[_number].Zone + 1)).ToString();
        }

        /// <summary>
        /// Метод определяет изменился ли номер зоны
        /// </summary>
        public bool IsChangedZoneNumber
        {
            get
            {
                // The working value comes from Zone, which shows "0" without a proxy, while the
                // original side shows "" without one, so those two cases never compare equal.
                return !ZoneNumber.Equals(OriginalZoneNumber);
            }
        }
        public bool OriginalGroup1
        {
            get
            {
                return GetOriginalGroupValue(0);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 1
        /// </summary>
        public bool IsChangedGroup1
        {
            get
            {
                // Each IsChangedGroupN compares the live bit with the same bit in the original
                // configuration.
                return Group1 != OriginalGroup1;
            }
        }
        public bool OriginalGroup2
        {
            get
            {
                return GetOriginalGroupValue(1);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 2
        /// </summary>
        public bool IsChangedGroup2
        {
            get
            {
                return Group2 != OriginalGroup2;
            }
        }
        public bool OriginalGroup3
        {
            get
            {
                return GetOriginalGroupValue(2);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 3
        /// </summary>
        public bool IsChangedGroup3
        {
            get
            {
                return Group3 != OriginalGroup3;
            }
        }
        public bool OriginalGroup4
        {
            get
            {
                return GetOriginalGroupValue(3);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 4
        /// </summary>
        public bool IsChangedGroup4
        {
            get
            {
                return Group4 != OriginalGroup4;
            }
        }
        public bool OriginalGroup5
        {
            get
            {
                return GetOriginalGroupValue(4);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 5
        /// </summary>
        public bool IsChangedGroup5
        {
            get
            {
                return Group5 != OriginalGroup5;
            }
        }
        public bool OriginalGroup6
        {
            get
            {
                return GetOriginalGroupValue(5);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 6
        /// </summary>
        public bool IsChangedGroup6
        {
            get
            {
                return Group6 != OriginalGroup6;
            }
        }
        public bool OriginalGroup7
        {
            get
            {
                return GetOriginalGroupValue(6);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 7
        /// </summary>
        public bool IsChangedGroup7
        {
            get
            {
                return Group7 != OriginalGroup7;
            }
        }
        public bool OriginalGroup8
        {
            get
            {
                return GetOriginalGroupValue(7);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 8
        /// </summary>
        public bool IsChangedGroup8
        {
            get
            {
                return Group8 != OriginalGroup8;
            }
        }
        public bool OriginalGroup9
        {
            get
            {
                return GetOriginalGroupValue(8);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 9
        /// </summary>
        public bool IsChangedGroup9
        {
            get
            {
                return Group9 != OriginalGroup9;
            }
        }
        public bool OriginalGroup10
        {
            get
            {
                return GetOriginalGroupValue(9);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 10
        /// </summary>
        public bool IsChangedGroup10
        {
            get
            {
                return Group10 != OriginalGroup10;
            }
        }
        public bool OriginalGroup11
        {
            get
            {
                return GetOriginalGroupValue(10);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 11
        /// </summary>
        public bool IsChangedGroup11
        {
            get
            {
                return Group11 != OriginalGroup11;
            }
        }
        public bool OriginalGroup12
        {
            get
            {
                return GetOriginalGroupValue(11);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 12
        /// </summary>
        public bool IsChangedGroup12
        {
            get
            {
                return Group12 != OriginalGroup12;
            }
        }
        public bool OriginalGroup13
        {
            get
            {
                return GetOriginalGroupValue(12);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 13
        /// </summary>
        public bool IsChangedGroup13
        {
            get
            {
                return Group13 != OriginalGroup13;
            }
        }
        public bool OriginalGroup14
        {
            get
            {
                return GetOriginalGroupValue(13);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 14
        /// </summary>
        public bool IsChangedGroup14
        {
            get
            {
                return Group14 != OriginalGroup14;
            }
        }
        public bool OriginalGroup15
        {
            get
            {
                return GetOriginalGroupValue(14);
            }
            set
            {

            }
        }
        /// <summary>
        /// Метод определяет изменился ли группа разделов 15
        /// </summary>
        public bool IsChangedGroup15
        {
            get
            {
                return Group15 != OriginalGroup15;
            }
        }
        public bool OriginalGroup16
        {
            get
            {
                return GetOriginalGroupValue(15);
            }
            set
            {

            }
        }

        /// <summary>
        /// Метод возвращает оригинальное значение группы разделов
        /// </summary>
        protected virtual bool GetOriginalGroupValue(int groupNumber)
        {
            Lun11ConfigurationProxy configuration = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
            // A missing original proxy reads every group as off. For groupNumber 3 the mask is
            // tested against 0x0008.
            return configuration == null ? false : (0 < (configuration.Configuration.Outs[_number].GroupMask & (1 << groupNumber)));
        }

        /// <summary>
        /// Метод определяет изменился ли группа разделов 16
        /// </summary>
        public bool IsChangedGroup16
        {
            get
            {
                return Group16 != OriginalGroup16;
            }
        }
        #endregion //Properties

        #region Methods

        /// <summary>
        /// Метод устанавливает словарь типов
        /// </summary>
        protected virtual void InitializeOutTypes()
        {
            // Keys are OutputType bytes as stored in the configuration and values are localized
            // display strings. The view exchanges only the strings, and Type recovers the byte
            // from them with FindKeyByValue. SetOutTypeByKeypress selects from this table by
            // position.
            m_OutTypes = new Dictionary<byte, string>
            {
                { (byte)OutputType.NotUsed, Languages.Language.NotUsed },
                { (byte)OutputType.Armed, Languages.Language.OutArmed },
                { (byte)OutputType.Fire2, Languages.Language.OutFire2 },
                { (byte)OutputType.Trouble, Languages.Language.OutTrouble },
                { (byte)OutputType.Ready, Languages.Language.OutReady },
                { (byte)OutputType.Zone, Languages.Language.OutZone },
                { (byte)OutputType.PcnControlN1, Languages.Language.OutPcnControl1 },
                { (byte)OutputType.RemoteLED, Languages.Language.OutRemoteLED },
                { (byte)OutputType.PowerSupply, Languages.Language.PowerSupply }
            };
        }

        /// <summary>
        /// Метод сбрасывает значения групп разделов
        /// </summary>
        protected virtual void ResetGroups()
        {
            // Each setter clears one bit and raises that group's IsChanged notification.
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

            // The GroupN values are announced here because the setters above raise only the
            // IsChanged names. IsGroupCheckEnabled is announced as well, since callers have just
            // recomputed it.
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

        /// <summary>
        /// Метод устанавливает возможность выбора группы разделов
        /// </summary>
        /// <param name="keyOutType">текущий тип выхода</param>
        protected virtual void GetGroupCkeckEnabled(byte keyOutType)
        {
            // Zone, PcnControlN1 and PowerSupply outputs take no groups, and neither does NotUsed.
            // Every other type, for example Armed or Trouble, allows group selection.
            switch (keyOutType)
            {
                case (byte)OutputType.Zone:
                case (byte)OutputType.PcnControlN1:
                case (byte)OutputType.PowerSupply:
                    IsGroupCheckEnabled = false;
                    break;
                default:
                    IsGroupCheckEnabled = keyOutType != (byte)OutputType.NotUsed;
                    break;
            }
        }

        /// <summary>
        /// Метод устанавливает возможность выбора номера зоны
        /// </summary>
        /// <param name="keyOutType">текущий тип выхода</param>
        protected virtual void GetZoneCkeckEnabled(byte keyOutType)
        {
            // Only the Zone output type lets the zone number be chosen.
            IsZoneRepeater = keyOutType == (byte)OutputType.Zone;
        }

        /// <summary>
        /// Метод возвращает "значние" группы
        /// </summary>
        /// <param name="groupNumber">номер группы</param>
        protected virtual bool GetGroupValue(int groupNumber)
        {
            // The bit test runs on the working configuration. GroupMask is 16 bits wide, so
            // groupNumber runs from 0 to 15.
            return 0 < (ConfigProxy[_number].GroupMask & (ushort)(1 << groupNumber));
        }

        /// <summary>
        /// Метод устанавливает значение группы
        /// </summary>
        /// <param name="groupNumber">номер группы</param>
        /// <param name="value">значение</param>
        protected virtual void SetGroupValue(byte groupNumber, bool value)
        {
            if (value)
            {
                // Setting ORs in the bit: group index 2 on mask 0x0001 gives 0x0005.
                ConfigProxy[_number].GroupMask |= (ushort)(1 << groupNumber);
            }
            else
            {
                // Clearing ANDs with the inverted bit: group index 2 on mask 0x0005 gives 0x0001,
                // and the other bits are kept.
                ConfigProxy[_number].GroupMask &= (ushort)~(1 << groupNumber);
            }
        }
        public virtual string Type
        {
            get
            {
                string type = string.Empty;
                // Reading the type also recomputes IsZoneRepeater and IsGroupCheckEnabled and
                // announces both, so bindings to those flags update whenever the view reads Type.
                m_OutTypes.TryGetValue(ConfigProxy[_number].Type, out type);
                byte keyOutType = m_OutTypes.FindKeyByValue<byte>(type);
                GetZoneCkeckEnabled(keyOutType);
                GetGroupCkeckEnabled(keyOutType);

                OnPropertyChanged("IsZoneRepeater");
                OnPropertyChanged("IsGroupCheckEnabled");
                return type;
            }
            set
            {
                string type = string.Empty;
                // The previous display string is captured before the new key is written, because
                // the reset rule below compares against it.
                m_OutTypes.TryGetValue(ConfigProxy[_number].Type, out type);
                byte keyOutType = m_OutTypes.FindKeyByValue<byte>(value);
                // The chosen string is converted back to its OutputType byte and stored directly
                // in the output's Type.
                ConfigProxy[_number].Type = keyOutType;
                GetZoneCkeckEnabled(keyOutType);
                GetGroupCkeckEnabled(keyOutType);
                // Groups are cleared when the new type takes no groups or differs from the old
                // one. Re-selecting the same group-capable type, such as Armed again, keeps the
                // mask; switching from Armed to Trouble clears it.
                if (!IsGroupCheckEnabled || type != value)
                {
                    ResetGroups();
                }

                OnPropertyChanged("IsZoneRepeater");
                OnPropertyChanged("IsGroupCheckEnabled");
                OnPropertyChanged("IsChangedType");

            }
        }
        /// <summary>
        /// Метод возвращает и устанавливает номер зоны в строковом виде
        /// </summary>
        public string ZoneNumber
        {
            get
            {
                return Zone.ToString();
            }
            set
            {
                // byte.Parse throws on text that is not a number from 0 to 255. The zone list only
                // offers "1" to "192".
                Zone = byte.Parse(value);
                OnPropertyChanged("IsChangedZoneNumber");
            }
        }
        /// <summary>
        /// Метод возвращает и устанавливает номер зоны
        /// </summary>
        public virtual byte Zone
        {
            get
            {
                // Without a working proxy the zone reads 0. Otherwise the stored zero-based value
                // is shifted up, so a stored 0 shows as zone 1.
                return ConfigProxy == null ? (byte)0 : (byte)(ConfigProxy[_number].Zone + 1);
            }
            set
            {
                // The reverse shift stores zone 1 as 0. This is the only place the 1-based form
                // becomes zero-based again.
                ConfigProxy[_number].Zone = (byte)(value - 1);
            }
        }

        /// <summary>
        /// Метод возвращает возможность задания номера зоны
        /// </summary>
        public bool IsZoneRepeater
        {
            get;
            // Written by GetZoneCkeckEnabled, which the Type getter and setter call; the value
            // therefore follows the current output type.
            protected set;
        }

        /// <summary>
        /// Метод возвращает возможность задания группы
        /// </summary>
        public bool IsGroupCheckEnabled
        {
            get;
            // Written by GetGroupCkeckEnabled whenever Type is read or set. The Type setter also
            // uses it to decide whether to clear the groups.
            protected set;
        }

        /// <summary>
        /// Метод устанавливает тип выхода по нажатию клавиши
        /// </summary>
        public void SetOutTypeByKeypress(int number)
        {
            // number is a position in m_OutTypes. Only a non-empty result is applied, and it goes
            // through the Type setter, so the flag updates and group reset run exactly as for a
            // choice made in the view.
            string newType = m_OutTypes.GetValueByIndex<byte>(number);
            if (newType != string.Empty)
            {
                Type = newType;
                // The Type setter raises no notification for Type itself, so it is raised here to
                // refresh the selected item.
                OnPropertyChanged("Type");
            }
        }
        #endregion //Methods
    }
}
