/*
 * Exposes one keyboard of the configuration to the UI as bool properties. Each property reads or
 * flips this keyboard's bit in a mask of the current configuration held by the proxy in _model.
 * Every editable setting has an Original* property, which reads the same bit from the original
 * configuration proxy, and an IsChanged* property, which compares the two; each setter raises
 * PropertyChanged for the IsChanged* name. Group membership is stored twice, as a per-keyboard
 * group mask and as a per-group keyboard mask. SetGroupValue keeps both in step, updates
 * EnableKeyboard and runs ZonesViewModel.CalculateMon. Number must be set before any property is
 * read, since every index and bit is derived from it.
 */
using System;

namespace NorbeRex.Lun11Mod5.ViewModel
{
    using NorbeRex.Lun11Mod5.Model;
    using NorbeRex.SharedResources.Model;

    /// <summary>
    /// ViewModel для клавиатур
    /// </summary>
    public class KeyboardViewModel : DecoratorViewModelBase
    {
        // конфигурация
        private Lun11m5ConfigurationProxy ConfigProxy { get { return this._model as Lun11m5ConfigurationProxy; } }
        /// <summary>
        /// Original configuration proxy, fetched from _model on every access. The Original*
        /// properties read from it, while the current values come from _model cast with as to
        /// Lun11m5ConfigurationProxy.
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxyOrig { get { return this._model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy; } }
        /// <summary>
        /// 1-based keyboard number. Array entries are indexed with Number - 1, and the keyboard's
        /// bit in the 16-bit masks is 1 &lt;&lt; (Number - 1), so the usable range is 1 to 16.
        /// Example: Number = 5 uses KeyboardGroupMask[4] and bit 0x10.
        /// </summary>
        public byte Number { get; set; }

        #region группы, для которых вкючается данная клавиатура

        /// <summary>
        /// Group1 to Group16 all follow one pattern. GroupN maps to bit N - 1 of this keyboard's
        /// entry in KeyboardGroupMask, OriginalGroupN reads the same bit from the original
        /// configuration with the mask written as a constant, and IsChangedGroupN is true when the
        /// two differ.
        /// </summary>
        public bool Group1
        {
            get { return GetGroupValue(0); }
            // The setter updates both link masks through SetGroupValue, then raises
            // PropertyChanged for IsChangedGroup1 so a changed-marker in the view re-reads its
            // state.
            set { SetGroupValue(0, value); OnPropertyChanged("IsChangedGroup1"); }
        }
        public bool OriginalGroup1
        {
            // 0x1 is bit 0, the same bit GetGroupValue(0) tests. Each later OriginalGroupN doubles
            // the constant, e.g. Group5 uses 0x10 = 1 << 4.
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x1)) > 0; }
        }
        public bool IsChangedGroup1
        {
            // True only when the current membership in group 1 differs from the membership in the
            // original configuration.
            get { return !this.Group1.Equals(this.OriginalGroup1); }
        }
        public bool Group2
        {
            get { return GetGroupValue(1); }
            set { SetGroupValue(1, value); OnPropertyChanged("IsChangedGroup2"); }
        }
        public bool OriginalGroup2
        {
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x2)) > 0; }
        }
        public bool IsChangedGroup2
        {
            get { return !Group2.Equals(OriginalGroup2); }
        }
        public bool Group3
        {
            get { return GetGroupValue(2); }
            set { SetGroupValue(2, value); OnPropertyChanged("IsChangedGroup3"); }
        }
        public bool OriginalGroup3
        {
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x4)) > 0; }
        }
        public bool IsChangedGroup3
        {
            get { return !this.Group3.Equals(this.OriginalGroup3); }
        }
        public bool Group4
        {
            get { return GetGroupValue(3); }
            set { SetGroupValue(3, value); OnPropertyChanged("IsChangedGroup4"); }
        }
        public bool OriginalGroup4
        {
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x8)) > 0; }
        }
        public bool IsChangedGroup4
        {
            get { return !this.Group4.Equals(this.OriginalGroup4); }
        }
        public bool Group5
        {
            get { return GetGroupValue(4); }
            set { SetGroupValue(4, value); OnPropertyChanged("IsChangedGroup5"); }
        }
        public bool OriginalGroup5
        {
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x10)) > 0; }
        }
        public bool IsChangedGroup5
        {
            get { return !this.Group5.Equals(this.OriginalGroup5); }
        }
        public bool Group6
        {
            get { return GetGroupValue(5); }
            set { SetGroupValue(5, value); OnPropertyChanged("IsChangedGroup6"); }
        }
        public bool OriginalGroup6
        {
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x20)) > 0; }
        }
        public bool IsChangedGroup6
        {
            get { return !this.Group6.Equals(this.OriginalGroup6); }
        }
        public bool Group7
        {
            get { return GetGroupValue(6); }
            set { SetGroupValue(6, value); OnPropertyChanged("IsChangedGroup7"); }
        }
        public bool OriginalGroup7
        {
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x40)) > 0; }
        }
        public bool IsChangedGroup7
        {
            get { return !this.Group7.Equals(this.OriginalGroup7); }
        }
        public bool Group8
        {
            get { return GetGroupValue(7); }
            set { SetGroupValue(7, value); OnPropertyChanged("IsChangedGroup8"); }
        }
        public bool OriginalGroup8
        {
            // 0x80 is bit 7, the top of the low byte; Group9 to Group16 continue in the high byte
            // of the 16-bit entry, from 0x100 up to 0x8000.
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x80)) > 0; }
        }
        public bool IsChangedGroup8
        {
            get { return !this.Group8.Equals(this.OriginalGroup8); }
        }
        public bool Group9
        {
            get { return GetGroupValue(8); }
            set { SetGroupValue(8, value); OnPropertyChanged("IsChangedGroup9"); }
        }
        public bool OriginalGroup9
        {
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x100)) > 0; }
        }
        public bool IsChangedGroup9
        {
            get { return !this.Group9.Equals(this.OriginalGroup9); }
        }
        public bool Group10
        {
            get { return GetGroupValue(9); }
            set { SetGroupValue(9, value); OnPropertyChanged("IsChangedGroup10"); }
        }
        public bool OriginalGroup10
        {
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x200)) > 0; }
        }
        public bool IsChangedGroup10
        {
            get { return !this.Group10.Equals(this.OriginalGroup10); }
        }
        public bool Group11
        {
            get { return GetGroupValue(10); }
            set { SetGroupValue(10, value); OnPropertyChanged("IsChangedGroup11"); }
        }
        public bool OriginalGroup11
        {
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x400)) > 0; }
        }
        public bool IsChangedGroup11
        {
            get { return !this.Group11.Equals(this.OriginalGroup11); }
        }
        public bool Group12
        {
            get { return GetGroupValue(11); }
            set { SetGroupValue(11, value); OnPropertyChanged("IsChangedGroup12"); }
        }
        public bool OriginalGroup12
        {
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x800)) > 0; }
        }
        public bool IsChangedGroup12
        {
            get { return !this.Group12.Equals(this.OriginalGroup12); }
        }
        public bool Group13
        {
            get { return GetGroupValue(12); }
            set { SetGroupValue(12, value); OnPropertyChanged("IsChangedGroup13"); }
        }
        public bool OriginalGroup13
        {
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x1000)) > 0; }
        }
        public bool IsChangedGroup13
        {
            get { return !this.Group13.Equals(this.OriginalGroup13); }
        }
        public bool Group14
        {
            get { return GetGroupValue(13); }
            set { SetGroupValue(13, value); OnPropertyChanged("IsChangedGroup14"); }
        }
        public bool OriginalGroup14
        {
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x2000)) > 0; }
        }
        public bool IsChangedGroup14
        {
            get { return !this.Group14.Equals(this.OriginalGroup14); }
        }
        public bool Group15
        {
            get { return GetGroupValue(14); }
            set { SetGroupValue(14, value); OnPropertyChanged("IsChangedGroup15"); }
        }
        public bool OriginalGroup15
        {
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x4000)) > 0; }
        }
        public bool IsChangedGroup15
        {
            get { return !this.Group15.Equals(this.OriginalGroup15); }
        }
        public bool Group16
        {
            get { return GetGroupValue(15); }
            set { SetGroupValue(15, value); OnPropertyChanged("IsChangedGroup16"); }
        }
        public bool OriginalGroup16
        {
            // 0x8000 = 1 << 15, the highest bit of the 16-bit entry, so sixteen groups exactly
            // fill it.
            get { return (this.ConfigProxyOrig.Configuration.KeyboardGroupMask[Number - 1] & (0x8000)) > 0; }
        }
        public bool IsChangedGroup16
        {
            get { return !this.Group16.Equals(this.OriginalGroup16); }
        }

        #region Свойства касающиеся доступности элементов для соответствующих групп

        /// <summary>
        /// доступность элемента выбора данной клавиатуры для первой группы
        /// </summary>
        public bool IfGroup1Enable
        {
            get
            {
                // Availability depends only on the group's type in the current configuration, not
                // on this keyboard, so every keyboard gives the same answer for a given group.
                return GetGroupEnable(0);
            }
        }
        public bool IfGroup2Enable
        {
            get
            {
                return GetGroupEnable(1);
            }
        }
        public bool IfGroup3Enable
        {
            get
            {
                return GetGroupEnable(2);
            }
        }
        public bool IfGroup4Enable
        {
            get
            {
                return GetGroupEnable(3);
            }
        }
        public bool IfGroup5Enable
        {
            get
            {
                return GetGroupEnable(4);
            }
        }
        public bool IfGroup6Enable
        {
            get
            {
                return GetGroupEnable(5);
            }
        }
        public bool IfGroup7Enable
        {
            get
            {
                return GetGroupEnable(6);
            }
        }
        public bool IfGroup8Enable
        {
            get
            {
                return GetGroupEnable(7);
            }
        }
        public bool IfGroup9Enable
        {
            get
            {
                return GetGroupEnable(8);
            }
        }
        public bool IfGroup10Enable
        {
            get
            {
                return GetGroupEnable(9);
            }
        }
        public bool IfGroup11Enable
        {
            get
            {
                return GetGroupEnable(10);
            }
        }
        public bool IfGroup12Enable
        {
            get
            {
                return GetGroupEnable(11);
            }
        }
        public bool IfGroup13Enable
        {
            get
            {
                return GetGroupEnable(12);
            }
        }
        public bool IfGroup14Enable
        {
            get
            {
                return GetGroupEnable(13);
            }
        }
        public bool IfGroup15Enable
        {
            get
            {
                return GetGroupEnable(14);
            }
        }
        public bool IfGroup16Enable
        {
            get
            {
                return GetGroupEnable(15);
            }
        }
        /// <summary>
        /// доступность элемента выбора данной клавиатуры для соответствующей группы
        /// </summary>
        /// <param name="groupNumber">id группы для соответствующей функции - свойства</param>
        public bool GetGroupEnable(int groupNumber)
        {
            // A group counts as available when its GroupType byte is anything other than Unused.
            // Groups is indexed from 0, so IfGroup1Enable asks about Groups[0] and IfGroup16Enable
            // about Groups[15].
            return ConfigProxy.Configuration.Groups[groupNumber].GroupType != (Byte) NorbeRex.Lun11Mod5.Model.Enums.GroupType.Unused;
        }
        #endregion

        #endregion
        /// <summary>
        /// Number is not set here; it must be assigned before the properties are used, because each
        /// one derives its mask index and bit from it.
        /// </summary>
        public KeyboardViewModel(BaseLun11m5ConfigurationProxy model)
            : base(model)
        {
        }
        /// <summary>
        /// получить связь с соответствующей группой (входит ли клавиатура в группу)
        /// </summary>
        /// <param name="groupNumber">номер группы, начиная с 0</param>
        private bool GetGroupValue(int groupNumber)
        {
            // Tests bit groupNumber of this keyboard's group mask entry. Example: Number = 2,
            // groupNumber = 3 reads KeyboardGroupMask[1] & 0x8.
            return (this.ConfigProxy.Configuration.KeyboardGroupMask[Number - 1] & (1 << groupNumber)) > 0;

        }
        /// <summary>
        /// Keeps group membership consistent in both directions. Enabling sets the group bit for
        /// this keyboard, this keyboard's bit in the group's KeyboardsMask and its bit in
        /// EnableKeyboard. Disabling clears the two membership bits, then scans all groups; if any
        /// still holds the keyboard, the method returns before CalculateMon. This method sets
        /// EnableKeyboard bits but does not clear them.
        /// </summary>
        public void SetGroupValue(ushort groupNumber, bool value)
        {
            //включить
            if (value)
            {
                // Worked example: Number = 3, groupNumber = 2 gives KeyboardGroupMask[2] |= 0x4,
                // Groups[2].KeyboardsMask |= 0x4 and EnableKeyboard |= 0x4.
                ConfigProxy.Configuration.KeyboardGroupMask[Number - 1] |= (ushort)(1 << groupNumber);
                // In 1 << Number - 1 the subtraction binds first, so this is 1 << (Number - 1),
                // the keyboard's own bit, the same bit the group scan below tests.
                ConfigProxy.Configuration.Groups[groupNumber].KeyboardsMask |= (ushort)(1 << Number - 1);
                ConfigProxy.Configuration.EnableKeyboard |= (ushort)(1 << Number - 1);
            }
            //или исключить
            else
            {
                // ~ turns the single-bit int into all ones except that bit, and the ushort cast
                // keeps the low 16 bits, so the AND clears only this group's bit.
                ConfigProxy.Configuration.KeyboardGroupMask[Number - 1] &= (ushort)~(1 << groupNumber);
                ConfigProxy.Configuration.Groups[groupNumber].KeyboardsMask &= (ushort)~(1 << Number - 1);
                //проверить есть ли данная клавиатура хоть в какой то группе
                for (int i = 0; i < ConfigProxy.Configuration.Groups.Length; i++)
                {
                    //есть?
                    if ((ConfigProxy.Configuration.Groups[i].KeyboardsMask & (1 << Number - 1)) > 0) return;
                }
            }
            // Reached after every enable, and after a disable that left the keyboard in no group.
            // The configuration is passed by ref, so CalculateMon works on the proxy's
            // configuration itself.
            ZonesViewModel.CalculateMon(ref this.ConfigProxy.Configuration);
        }
        #region Tamper
        /// <summary>
        /// включена ли данная клавиатура для обработки tamper
        /// </summary>
        public bool TamperEnable
        {
            get
            {
                // Keyboard tamper bits sit in the upper half of the 32-bit EnableTamper. 1 <<
                // Number + 15 parses as 1 << (Number + 15), so keyboard 1 uses bit 16 (0x10000)
                // and keyboard 16 uses bit 31. The lower 16 bits are not touched by this class.
                return (this.ConfigProxy.Configuration.EnableTamper & (1 << Number + 15)) > 0;
            }
            set
            {
                // Unlike the button masks below, a set tamper bit means enabled.
                if (value) ConfigProxy.Configuration.EnableTamper |= (uint)(1 << (Number + 15));
                else
                {
                    // Clears only this keyboard's bit; the uint cast keeps all 32 bits of the
                    // inverted mask.
                    ConfigProxy.Configuration.EnableTamper &= (uint)~(1 << (Number + 15));
                }
                OnPropertyChanged("IsChangedTamperEnable");
            }
        }

        /// <summary>
        /// включен ли данный параметр в оригинальной конфигурации 
        /// </summary>
        public bool OriginalTamperEnable
        {
            get
            {
                // Reads the same bit as TamperEnable, Number + 15, but from the original
                // configuration.
                return (this.ConfigProxyOrig.Configuration.EnableTamper & (1 << Number + 15)) > 0;
            }
        }

        /// <summary>
        /// состояние было ли изменено по отношению к оригинальной конфигурации
        /// </summary>
        public bool IsChangedTamperEnable
        {
            get
            {
                // Compares current and original tamper state; the TamperEnable setter raises this
                // name after each write.
                return !TamperEnable.Equals(OriginalTamperEnable);
            }
        }
        #endregion
        #region KeyboardAlarmButtonEnable
        /// <summary>
        /// включена ли данная кнопка для обработки
        /// </summary>
        public bool KeyboardAlarmButtonEnable
        {
            get
            {
                // Inverted mask: a set bit disables the button, so the property is true when the
                // keyboard's bit is clear. Example: mask 0x0004 makes keyboard 3 report false and
                // all others true.
                return (this.ConfigProxy.Configuration.KeyboardAlarmButtonEnableMask & (1 << (Number - 1))) == 0;
            }
            set
            {
                // Setting false sets the bit and setting true clears it, matching the inverted
                // read.
                if (!value) ConfigProxy.Configuration.KeyboardAlarmButtonEnableMask |= (ushort)(1 << (Number - 1));
                else
                {
                    ConfigProxy.Configuration.KeyboardAlarmButtonEnableMask &= (ushort)~(1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedKeyboardAlarmButtonEnable");
            }
        }

        /// <summary>
        /// включен ли данный параметр в оригинальной конфигурации 
        /// </summary>
        public bool OriginalKeyboardAlarmButtonEnable
        {
            get
            {
                // Returns false when there is no original proxy, so
                // IsChangedKeyboardAlarmButtonEnable then simply equals the current value.
                return this.ConfigProxyOrig != null && (this.ConfigProxyOrig.Configuration.KeyboardAlarmButtonEnableMask & (1 << (Number - 1))) == 0;
            }
        }

        /// <summary>
        /// состояние было ли изменено по отношению к оригинальной конфигурации
        /// </summary>
        public bool IsChangedKeyboardAlarmButtonEnable
        {
            get
            {
                return !KeyboardAlarmButtonEnable.Equals(OriginalKeyboardAlarmButtonEnable);
            }
        }
        #endregion
        #region KeyboardLoudAlarmBtnEnable
        /// <summary>
        /// включена ли данная кнопка для обработки
        /// </summary>
        public bool KeyboardLoudAlarmBtnEnable
        {
            get
            {
                // Same inverted layout as the alarm button: a set bit in
                // KeyboardLoudAlarmDisabledMask turns the loud alarm off for this keyboard.
                return (this.ConfigProxy.Configuration.KeyboardLoudAlarmDisabledMask & (1 << (Number - 1))) == 0;
            }
            set
            {
                if (!value) ConfigProxy.Configuration.KeyboardLoudAlarmDisabledMask |= (ushort)(1 << (Number - 1));
                else
                {
                    ConfigProxy.Configuration.KeyboardLoudAlarmDisabledMask &= (ushort)~(1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedKeyboardLoudAlarmBtnEnable");
            }
        }

        /// <summary>
        /// включен ли данный параметр в оригинальной конфигурации 
        /// </summary>
        public bool OriginalKeyboardLoudAlarmBtnEnable
        {
            get
            {
                return this.ConfigProxyOrig != null && (this.ConfigProxyOrig.Configuration.KeyboardLoudAlarmDisabledMask & (1 << (Number - 1))) == 0;
            }
        }

        /// <summary>
        /// состояние было ли изменено по отношению к оригинальной конфигурации
        /// </summary>
        public bool IsChangedKeyboardLoudAlarmBtnEnable
        {
            get
            {
                return !KeyboardLoudAlarmBtnEnable.Equals(OriginalKeyboardLoudAlarmBtnEnable);
            }
        }
        #endregion
        #region KeyboardFireButtonEnable
        /// <summary>
        /// включена ли данная кнопка для обработки
        /// </summary>
        public bool KeyboardFireButtonEnable
        {
            get
            {
                // Inverted as well: the property is true when the keyboard's bit in
                // KeyboardFireButtonEnableMask is clear, and writing false sets that bit.
                return (this.ConfigProxy.Configuration.KeyboardFireButtonEnableMask & (1 << (Number - 1))) == 0;
            }
            set
            {
                if (!value) ConfigProxy.Configuration.KeyboardFireButtonEnableMask |= (ushort)(1 << (Number - 1));
                else
                {
                    ConfigProxy.Configuration.KeyboardFireButtonEnableMask &= (ushort)~(1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedKeyboardFireButtonEnable");
            }
        }

        /// <summary>
        /// включен ли данный параметр в оригинальной конфигурации 
        /// </summary>
        public bool OriginalKeyboardFireButtonEnable
        {
            get
            {
                return this.ConfigProxyOrig != null && (this.ConfigProxyOrig.Configuration.KeyboardFireButtonEnableMask & (1 << (Number - 1))) == 0;
            }
        }

        /// <summary>
        /// состояние было ли изменено по отношению к оригинальной конфигурации
        /// </summary>
        public bool IsChangedKeyboardFireButtonEnable
        {
            get
            {
                return !KeyboardFireButtonEnable.Equals(OriginalKeyboardFireButtonEnable);
            }
        }
        #endregion
        #region KeyboardMedBtnEnable
        /// <summary>
        /// включена ли данная кнопка для обработки
        /// </summary>
        public bool KeyboardMedBtnEnable
        {
            get
            {
                Lun11m5Configuration currentConfiguration = this.ConfigProxy.Configuration;
                // The medical button mask is not inverted: a set bit means enabled, so this tests
                // != 0 where the other button properties test == 0.
                return (currentConfiguration.KeyboardMedicalButtonEnable & (1 << (Number - 1))) != 0;
            }
            set
            {
                Lun11m5Configuration currentConfiguration = this.ConfigProxy.Configuration;
                // Sets the bit for true and clears it for false, the reverse of the other button
                // setters.
                if (value) currentConfiguration.KeyboardMedicalButtonEnable |= (ushort)(1 << (Number - 1));
                else
                {
                    currentConfiguration.KeyboardMedicalButtonEnable &= (ushort)~(1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedKeyboardMedBtnEnable");
            }
        }

        /// <summary>
        /// включен ли данный параметр в оригинальной конфигурации 
        /// </summary>
        public bool OriginalKeyboardMedBtnEnable
        {
            get
            {
                Lun11m5Configuration origConfiguration = this.ConfigProxyOrig.Configuration;
                // Returns false when the original configuration is null; otherwise it tests the
                // same bit as KeyboardMedBtnEnable.
                return origConfiguration != null && (origConfiguration.KeyboardMedicalButtonEnable & (1 << (Number - 1))) != 0;
            }
        }

        /// <summary>
        /// состояние было ли изменено по отношению к оригинальной конфигурации
        /// </summary>
        public bool IsChangedKeyboardMedBtnEnable
        {
            get
            {
                return !KeyboardMedBtnEnable.Equals(OriginalKeyboardMedBtnEnable);
            }
        }
        #endregion
        #region KeyboardSirenEnable
        /// <summary>
        /// включена ли данная кнопка для обработки
        /// </summary>
        public bool KeyboardSirenEnable
        {
            get
            {
                // KeyboardSirenDisabled is a disable mask: a clear bit means the siren is enabled
                // for this keyboard.
                return (this.ConfigProxy.Configuration.KeyboardSirenDisabled & (1 << (Number - 1))) == 0;
            }
            set
            {
                if (!value) ConfigProxy.Configuration.KeyboardSirenDisabled |= (ushort)(1 << (Number - 1));
                else
                {
                    ConfigProxy.Configuration.KeyboardSirenDisabled &= (ushort)~(1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedKeyboardSirenEnable");
            }
        }

        /// <summary>
        /// включен ли данный параметр в оригинальной конфигурации 
        /// </summary>
        public bool OriginalKeyboardSirenEnable
        {
            get
            {
                return this.ConfigProxyOrig != null && (this.ConfigProxyOrig.Configuration.KeyboardSirenDisabled & (1 << (Number - 1))) == 0;
            }
        }

        /// <summary>
        /// состояние было ли изменено по отношению к оригинальной конфигурации
        /// </summary>
        public bool IsChangedKeyboardSirenEnable
        {
            get
            {
                return !KeyboardSirenEnable.Equals(OriginalKeyboardSirenEnable);
            }
        }
        #endregion
        #region AlarmMemoryDisable
        /// <summary>
        /// включена ли данная кнопка для обработки
        /// </summary>
        public bool AlarmMemoryDisable
        {
            get
            {
                // True when the keyboard's bit in keyboards_alarms_memory_disable is clear. The
                // setter clears the bit for true and sets it for false, so the property value is
                // always the opposite of the stored bit.
                return (this.ConfigProxy.Configuration.keyboards_alarms_memory_disable & (1 << (Number - 1))) == 0;
            }
            set
            {
                if (!value) ConfigProxy.Configuration.keyboards_alarms_memory_disable |= (ushort)(1 << (Number - 1));
                else
                {
                    ConfigProxy.Configuration.keyboards_alarms_memory_disable &= (ushort)~(1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedAlarmMemoryDisable");
            }
        }

        /// <summary>
        /// включен ли данный параметр в оригинальной конфигурации 
        /// </summary>
        public bool OriginalAlarmMemoryDisable
        {
            get
            {
                // Same bit read from the original configuration; false when there is no original
                // proxy.
                return this.ConfigProxyOrig != null && (this.ConfigProxyOrig.Configuration.keyboards_alarms_memory_disable & (1 << (Number - 1))) == 0;
            }
        }

        /// <summary>
        /// состояние было ли изменено по отношению к оригинальной конфигурации
        /// </summary>
        public bool IsChangedAlarmMemoryDisable
        {
            get
            {
                return !AlarmMemoryDisable.Equals(OriginalAlarmMemoryDisable);
            }
        }
        #endregion
        #region QuickArmDisable
        /// <summary>
        /// включена ли данная кнопка для обработки
        /// </summary>
        public bool QuickArmDisable
        {
            get
            {
                // quick_arm_disable follows the same rule: the property is true when the bit is
                // clear, and writing false sets the bit.
                return (this.ConfigProxy.Configuration.quick_arm_disable & (1 << (Number - 1))) == 0;
            }
            set
            {
                if (!value) ConfigProxy.Configuration.quick_arm_disable |= (ushort)(1 << (Number - 1));
                else
                {
                    ConfigProxy.Configuration.quick_arm_disable &= (ushort)~(1 << (Number - 1));
                }
                OnPropertyChanged("IsChangedQuickArmDisable");
            }
        }

        /// <summary>
        /// включен ли данный параметр в оригинальной конфигурации 
        /// </summary>
        public bool OriginalQuickArmDisable
        {
            get
            {
                // False without an original proxy, as with the other Original* button properties.
                return this.ConfigProxyOrig != null && (this.ConfigProxyOrig.Configuration.quick_arm_disable & (1 << (Number - 1))) == 0;
            }
        }

        /// <summary>
        /// состояние было ли изменено по отношению к оригинальной конфигурации
        /// </summary>
        public bool IsChangedQuickArmDisable
        {
            get
            {
                // True when the current quick-arm bit differs from the original one; the
                // QuickArmDisable setter raises this name after each write.
                return !QuickArmDisable.Equals(OriginalQuickArmDisable);
            }
        }
        #endregion
    }
}
