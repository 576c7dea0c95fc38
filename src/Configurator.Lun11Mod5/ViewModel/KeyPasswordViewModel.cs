/*
 * Edits one user slot of the device configuration: hexadecimal key, four-digit user code, duress
 * code, mobile phone and 16-bit group mask. Each has an Original value from the unedited
 * configuration and an IsChanged flag. Slots 1 to 256 live in
 * AdditionalConfiguration.GroupPass.strUser at Number - 1, and higher slots in
 * UserPassTowConfig.strUser at Number - 257. A shared VariablesGglobal holds UserCopy, whose Num
 * bits can single out one slot to block group edits and EnabledCopyrights changes, and whose Mask
 * holds the EnabledCopyrights bits. Typed codes are kept in temporary fields so the IDataErrorInfo
 * indexer can report format errors, duplicates across all user, admin and fire codes, and a duress
 * code without a regular one.
 */
#region

using System;
using System.Globalization;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;

#endregion

namespace NorbeRex.Lun11Mod5.ViewModel
{
    /// <summary>
    ///     KeyPasswordViewModel contain business logic for ProperiesUserControl in KeyPasswordUserControl;
    ///     Is instance of DecoratorViewModelBase;
    ///     Implements properties for bind in View
    /// </summary>
    public class KeyPasswordViewModel : DecoratorViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        ///     UserCode
        /// </summary>
        private string _tempPassword;
        /// <summary>
        /// This field and _tempPassword hold the raw text last typed into ForceUserCode and
        /// UserCode. They keep it even when it was not written to the model, so the indexer can
        /// report why.
        /// </summary>
        private string _tempDuresPassword;

        /// <summary>
        /// Shared state owned by the caller; this class reads UserCopy.Num, reads and writes
        /// UserCopy.Mask, and writes TmpCodeNew and CodeFlag.
        /// </summary>
        private VariablesGglobal _varG;

        /// <summary>
        ///     Index
        /// </summary>
        private readonly int _number;

        /// <summary>
        ///     Get device configuration
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11m5ConfigurationProxy; }
        }

        /// <summary>
        ///     Get original device configuration
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy; }
        }

        /// <summary>
        /// number is the 0-based slot index; Number adds 1 to it.
        /// </summary>
        public KeyPasswordViewModel(VariablesGglobal varG, BaseLun11m5ConfigurationProxy model, int number)
            : base(model)
        {
            _varG = varG;
            // Creates 16 mask words if none exist yet, so EnabledCopyrights can index Mask without
            // a null check.
            if (_varG.UserCopy.Mask == null) _varG.UserCopy.Mask = new uint[16];
            _number = number;
        }

        /// <summary>
        /// 1-based slot number; Number &gt; 256 selects the second user table in every member
        /// below.
        /// </summary>
        public int Number
        {
            get { return _number + 1; }
        }

        /// <summary>
        /// Holds only the last value read or written; the getter recomputes its result from
        /// UserCopy on each read.
        /// </summary>
        private bool _enabledCopyrights;
        /// <summary>
        ///     EnabledCopyrights
        /// </summary>
        public bool EnabledCopyrights
        {
            get
            {
                // When bit 16 of UserCopy.Num is set, every slot except the one named in its low
                // 15 bits reads as enabled. For example, Num 0x10005 makes every slot true except
                // Number 6, which falls through to its Mask bit.
                if (( _varG.UserCopy.Num & 65536) == 65536 && !((_varG.UserCopy.Num & 32767) == Number - 1)) return true;

                int zoneOffset = CommonExtension.zoneOffset32(Number - 1);
                int index32 = CommonExtension.zoneIndex32(Number - 1);
                uint i32 = (uint)1 << index32;
                _enabledCopyrights = (_varG.UserCopy.Mask[zoneOffset] & i32) == i32;
                return _enabledCopyrights;
            }

            set
            {
                _enabledCopyrights = value;

                // The slot named in the low 15 bits of Num is never changed here, whatever bit 16
                // says.
                if (( _varG.UserCopy.Num & 32767) == Number - 1)
                {
                    _enabledCopyrights = false;
                    return;
                }

                int zoneOffset = CommonExtension.zoneOffset32(Number - 1);
                int index32 = CommonExtension.zoneIndex32(Number - 1);

                // Sets or clears this slot's bit in Mask without touching the other bits of the
                // word.
                if (value)
                    _varG.UserCopy.Mask[zoneOffset] |= (uint)1 << index32;
                else
                    _varG.UserCopy.Mask[zoneOffset] &= ~((uint)1 << index32);
            }
        }

        private RelayCommand _mouseLeftButtonUpCommand;

        /// <summary>
        ///     Command MouseLeftButtonUp (MouseLeftButtonUpCommand == ButtonUpCommand)
        /// </summary>
        public RelayCommand MouseLeftButtonUpCommand
        {
            get
            {
                // Created once, on first read. The command does nothing unless OnKeyChanged has a
                // handler; it stores the 1-based Number in TmpCodeNew but sends the 0-based index
                // in the event.
                return _mouseLeftButtonUpCommand ?? (_mouseLeftButtonUpCommand = new RelayCommand(p =>
                {
                    if (OnKeyChanged != null)
                    {
                        _varG.TmpCodeNew = Number;
                        OnKeyChanged(this, new GenericEventArgs<int>(Number - 1));
                    }
                }));
            }
        }

        /// <summary>
        ///     Is triggered if the button has been changed
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> OnKeyChanged;

        /// <summary>
        ///     Button key
        /// </summary>
        public string ButtonKey
        {
            get
            {
                // Both 0 and uint.MaxValue show as an empty key; any other value is shown in
                // uppercase hex, for example 0x1A2B as "1A2B".
                uint key = Number > 256
                    ? ConfigProxy.UserPassTowConfig.strUser[Number - 257].key
                    : ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].key;
                return key == uint.MaxValue || key == 0 ? string.Empty : key.ToString("X");
            }

            set
            {
                // Empty or null text stores uint.MaxValue. Other text must be hexadecimal that
                // fits in 32 bits, or uint.Parse throws FormatException or OverflowException
                // before the model changes.
                uint key = string.IsNullOrEmpty(value) ? uint.MaxValue : uint.Parse(value, NumberStyles.AllowHexSpecifier);
                if (Number > 256)
                    ConfigProxy.UserPassTowConfig.strUser[Number - 257].key = key;
                else
                    ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].key = key;
                OnPropertyChanged("IsChangedButtonKey");
            }
        }

        /// <summary>
        ///     Original button key
        /// </summary>
        public string OriginalButtonKey
        {
            get
            {
                uint key = Number > 256
                    ? ConfigProxyOrig.UserPassTowConfig.strUser[Number - 257].key
                    : ConfigProxyOrig.AdditionalConfiguration.GroupPass.strUser[Number - 1].key;
                return key == uint.MaxValue || key == 0 ? string.Empty : key.ToString("X");
            }
        }

        /// <summary>
        ///     Check if Button Key was changed
        /// </summary>
        public bool IsChangedButtonKey
        {
            get { return !ButtonKey.Equals(OriginalButtonKey); }
        }

        /// <summary>
        /// number is the 0-based slot. Below 256 it indexes the first table; otherwise it indexes
        /// the second at number - 256, matching the Number - 257 used elsewhere. Empty text stores
        /// uint.MaxValue, and other text is encoded by ToASCIIByteUIntNew.
        /// </summary>
        private void SetUserCode(int number, string value)
        {
            uint userCode = string.IsNullOrEmpty(value) ? uint.MaxValue : CommonExtension.ToASCIIByteUIntNew(value);
            if (number < 256)
                ConfigProxy.AdditionalConfiguration.GroupPass.strUser[number].pass = userCode;
            else
                ConfigProxy.UserPassTowConfig.strUser[number - 256].pass = userCode;
        }

        /// <summary>
        /// Reverse of SetUserCode; 0 and uint.MaxValue both read as empty.
        /// </summary>
        private string GetUserCode(int number)
        {
            uint userCode = number < 256
                ? ConfigProxy.AdditionalConfiguration.GroupPass.strUser[number].pass
                : ConfigProxy.UserPassTowConfig.strUser[number - 256].pass;
            return userCode == uint.MaxValue || userCode == 0 ? string.Empty : userCode.ToNumString();
        }

        /// <summary>
        ///     UserCode
        /// </summary>
        public string UserCode
        {
            get { return GetUserCode(Number - 1); }

            set
            {
                // The raw text is kept first, so validation sees it even when the check below
                // rejects it.
                _tempPassword = value;
                // Only exactly four digits or empty text reach the model; anything else leaves the
                // stored code as it was while the indexer reports the error. CodeFlag is set to 1
                // only on an accepted write.
                if ((value.Length == 4 && value.IsDigitValue()) || value.Length == 0)
                {
                    SetUserCode(Number - 1, value);
                    _varG.CodeFlag = 1;
                }
                OnPropertyChanged("IsChangedUserCode");
            }
        }

        /// <summary>
        ///     Original User Code
        /// </summary>
        public string OriginalUserCode
        {
            get
            {
                // Reads the original tables directly, with the same 0 and uint.MaxValue rule as
                // GetUserCode.
                uint userCode = Number > 256
                    ? ConfigProxyOrig.UserPassTowConfig.strUser[Number - 257].pass
                    : ConfigProxyOrig.AdditionalConfiguration.GroupPass.strUser[Number - 1].pass;
                return userCode == uint.MaxValue || userCode == 0 ? string.Empty : userCode.ToNumString();
            }
        }

        /// <summary>
        ///     Check if User Code was changed
        /// </summary>
        public bool IsChangedUserCode
        {
            get { return !UserCode.Equals(OriginalUserCode); }
        }

        /// <summary>
        ///     Force User Code
        /// </summary>
        public string ForceUserCode
        {
            // Same table choice and empty rule as UserCode, applied to duress_pass.
            get
            {
                uint userCode = Number > 256
                    ? ConfigProxy.UserPassTowConfig.strUser[Number - 257].duress_pass
                    : ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].duress_pass;
                return userCode == uint.MaxValue || userCode == 0 ? string.Empty : userCode.ToNumString();
            }

            set
            {
                // Same rule as UserCode: the raw text is kept for validation, and only four digits
                // or empty text are stored, empty as uint.MaxValue. This setter leaves CodeFlag
                // alone.
                _tempDuresPassword = value;
                if ((value.Length == 4 && value.IsDigitValue()) || value.Length == 0)
                {
                    uint userForceCode = string.IsNullOrEmpty(value) ? uint.MaxValue : value.ToASCIIByteUIntNew();
                    if (Number > 256)
                        ConfigProxy.UserPassTowConfig.strUser[Number - 257].duress_pass = userForceCode;
                    else
                        ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].duress_pass = userForceCode;
                }
                OnPropertyChanged("IsChangedForceUserCode");
            }
        }

        /// <summary>
        ///     Original force user code
        /// </summary>
        public string OriginalForceUserCode
        {
            get
            {
                uint userCode = Number > 256
                    ? ConfigProxyOrig.UserPassTowConfig.strUser[Number - 257].duress_pass
                    : ConfigProxyOrig.AdditionalConfiguration.GroupPass.strUser[Number - 1].duress_pass;
                return userCode == uint.MaxValue || userCode == 0 ? string.Empty : userCode.ToNumString();
            }
        }

        /// <summary>
        ///     Check if Force User Code was changed
        /// </summary>
        public bool IsChangedForceUserCode
        {
            get { return !ForceUserCode.Equals(OriginalForceUserCode); }
        }

        /// <summary>
        ///     Mobile Phone
        /// </summary>
        public string MobilePhone
        {
            get
            {
                ulong mobilePhone = Number > 256
                    ? ConfigProxy.UserPassTowConfig.strUser[Number - 257].user_phone_numb
                    : ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].user_phone_numb;
                // A stored 0 is rewritten to ulong.MaxValue on read, so both forms of no phone end
                // up the same in the model; this write raises no notification.
                if (mobilePhone == 0)
                {
                    if (Number > 256)
                        ConfigProxy.UserPassTowConfig.strUser[Number - 257].user_phone_numb = ulong.MaxValue;
                    else
                        ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].user_phone_numb = ulong.MaxValue;
                }

                // Uses the value read before the rewrite, so a stored 0 still returns empty here.
                if (mobilePhone == ulong.MaxValue || mobilePhone == 0) return string.Empty;

                var phone = Number > 256
                    ? ConfigProxy.UserPassTowConfig.strUser[Number - 257].user_phone_numb.ToString(CultureInfo.InvariantCulture)
                    : ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].user_phone_numb.ToString(CultureInfo.InvariantCulture);

                // The number is formatted in invariant culture before GetPhoneNumber, so its
                // digits do not depend on the user's locale.
                return phone == "0" ? string.Empty : CommonExtension.GetPhoneNumber(phone);
            }

            set
            {
                // Only the empty string stores 0, which the next read turns into ulong.MaxValue;
                // other text goes through SetPhoneNumber.
                ulong mobilePhone = value == string.Empty ? 0 : CommonExtension.SetPhoneNumber(value);

                if (Number > 256)
                    ConfigProxy.UserPassTowConfig.strUser[Number - 257].user_phone_numb = mobilePhone;
                else
                    ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].user_phone_numb = mobilePhone;

                OnPropertyChanged("IsChangedMobilePhone");
            }
        }

        /// <summary>
        ///     Original mobile phone
        /// </summary>
        public string OriginalMobilePhone
        {
            get
            {
                ulong mobilePhone = Number > 256
                    ? ConfigProxyOrig.UserPassTowConfig.strUser[Number - 257].user_phone_numb
                    : ConfigProxyOrig.AdditionalConfiguration.GroupPass.strUser[Number - 1].user_phone_numb;

                // A stored 0 is not rewritten here; it formats as "0" and still reads as empty
                // below, so 0 and ulong.MaxValue compare equal in IsChangedMobilePhone.
                if (mobilePhone == ulong.MaxValue) return string.Empty;

                var phone = Number > 256
                    ? ConfigProxyOrig.UserPassTowConfig.strUser[Number - 257].user_phone_numb.ToString(CultureInfo.InvariantCulture)
                    : ConfigProxyOrig.AdditionalConfiguration.GroupPass.strUser[Number - 1].user_phone_numb.ToString(CultureInfo.InvariantCulture);

                return phone == "0" ? string.Empty : CommonExtension.GetPhoneNumber(phone);
            }
        }

        /// <summary>
        ///     Check if Mobile Phone was changed
        /// </summary>
        public bool IsChangedMobilePhone
        {
            get { return !MobilePhone.Equals(OriginalMobilePhone); }
        }

        /// <summary>
        /// groupNumber is the 0-based bit in group_mask; for example, mask 0x0005 makes Group1 and
        /// Group3 true.
        /// </summary>
        private bool GetGroupValue(int groupNumber)
        {
            ushort group = Number > 256
                ? ConfigProxy.UserPassTowConfig.strUser[Number - 257].group_mask
                : ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].group_mask;
            return (group & (ushort) (1 << groupNumber)) > 0;
        }

        private void SetGroupValue(ushort groupNumber, bool value)
        {
            // Group edits are ignored while bit 15 of UserCopy.Num is set and its low 15 bits name
            // this slot; for example, Num 0x8003 locks Number 4. Callers still raise their
            // IsChanged notification.
            if (( _varG.UserCopy.Num &32768) == 32768 && (_varG.UserCopy.Num & 32767) == Number - 1) return;

            if (Number > 256)
            {
                if (value)
                {
                    ConfigProxy.UserPassTowConfig.strUser[Number - 257].group_mask |= (ushort) (1 << groupNumber);
                }
                else
                {
                    ConfigProxy.UserPassTowConfig.strUser[Number - 257].group_mask &= (ushort) ~(1 << groupNumber);
                }
            }
            else
            {
                if (value)
                {
                    ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].group_mask |= (ushort)(1 << groupNumber);
                }
                else
                {
                    ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].group_mask &= (ushort)~(1 << groupNumber);
                }
            }
        }

        #region Group 1

        /// <summary>
        ///     Group 1
        /// </summary>
        public bool Group1
        {
            get { return GetGroupValue(0); }

            set
            {
                // The setter raises only IsChangedGroup1, not Group1 itself; Group2 to Group16
                // follow the same pattern with bits 1 to 15.
                SetGroupValue(0, value);
                OnPropertyChanged("IsChangedGroup1");
            }
        }

        /// <summary>
        ///     Group 2
        /// </summary>
        public bool Group2
        {
            get { return GetGroupValue(1); }

            set
            {
                SetGroupValue(1, value);
                OnPropertyChanged("IsChangedGroup2");
            }
        }

        /// <summary>
        ///     Group 3
        /// </summary>
        public bool Group3
        {
            get { return GetGroupValue(2); }

            set
            {
                SetGroupValue(2, value);
                OnPropertyChanged("IsChangedGroup3");
            }
        }

        /// <summary>
        ///     Group 4
        /// </summary>
        public bool Group4
        {
            get { return GetGroupValue(3); }

            set
            {
                SetGroupValue(3, value);
                OnPropertyChanged("IsChangedGroup4");
            }
        }

        /// <summary>
        ///     Group 5
        /// </summary>
        public bool Group5
        {
            get { return GetGroupValue(4); }

            set
            {
                SetGroupValue(4, value);
                OnPropertyChanged("IsChangedGroup5");
            }
        }

        /// <summary>
        ///     Group 6
        /// </summary>
        public bool Group6
        {
            get { return GetGroupValue(5); }

            set
            {
                SetGroupValue(5, value);
                OnPropertyChanged("IsChangedGroup6");
            }
        }

        /// <summary>
        ///     Group 7
        /// </summary>
        public bool Group7
        {
            get { return GetGroupValue(6); }

            set
            {
                SetGroupValue(6, value);
                OnPropertyChanged("IsChangedGroup7");
            }
        }

        /// <summary>
        ///     Group 8
        /// </summary>
        public bool Group8
        {
            get { return GetGroupValue(7); }

            set
            {
                SetGroupValue(7, value);
                OnPropertyChanged("IsChangedGroup8");
            }
        }

        /// <summary>
        ///     Group 9
        /// </summary>
        public bool Group9
        {
            get { return GetGroupValue(8); }

            set
            {
                SetGroupValue(8, value);
                OnPropertyChanged("IsChangedGroup9");
            }
        }

        /// <summary>
        ///     Group 10
        /// </summary>
        public bool Group10
        {
            get { return GetGroupValue(9); }

            set
            {
                SetGroupValue(9, value);
                OnPropertyChanged("IsChangedGroup10");
            }
        }

        /// <summary>
        ///     Group 11
        /// </summary>
        public bool Group11
        {
            get { return GetGroupValue(10); }

            set
            {
                SetGroupValue(10, value);
                OnPropertyChanged("IsChangedGroup11");
            }
        }

        /// <summary>
        ///     Group 12
        /// </summary>
        public bool Group12
        {
            get { return GetGroupValue(11); }

            set
            {
                SetGroupValue(11, value);
                OnPropertyChanged("IsChangedGroup12");
            }
        }

        /// <summary>
        ///     Group 13
        /// </summary>
        public bool Group13
        {
            get { return GetGroupValue(12); }

            set
            {
                SetGroupValue(12, value);
                OnPropertyChanged("IsChangedGroup13");
            }
        }

        /// <summary>
        ///     Group 14
        /// </summary>
        public bool Group14
        {
            get { return GetGroupValue(13); }

            set
            {
                SetGroupValue(13, value);
                OnPropertyChanged("IsChangedGroup14");
            }
        }

        /// <summary>
        ///     Group 15
        /// </summary>
        public bool Group15
        {
            get { return GetGroupValue(14); }

            set
            {
                SetGroupValue(14, value);
                OnPropertyChanged("IsChangedGroup15");
            }
        }

        /// <summary>
        ///     Group 16
        /// </summary>
        public bool Group16
        {
            get { return GetGroupValue(15); }

            set
            {
                // Bit 15 is the top bit of the 16-bit mask.
                SetGroupValue(15, value);
                OnPropertyChanged("IsChangedGroup16");
            }
        }

        #endregion

        /// <summary>
        /// Same bit test as GetGroupValue, run against the original configuration; the
        /// OriginalGroupN and IsChangedGroupN pairs below use it with bits 0 to 15.
        /// </summary>
        private bool GetOriginalGroupValue(int groupNumber)
        {
            ushort group = Number > 256
                ? ConfigProxyOrig.UserPassTowConfig.strUser[Number - 257].group_mask
                : ConfigProxyOrig.AdditionalConfiguration.GroupPass.strUser[Number - 1].group_mask;
            return (group & (ushort) (1 << groupNumber)) > 0;
        }

        #region Group 1

        /// <summary>
        ///     Original group 1
        /// </summary>
        public bool OriginalGroup1
        {
            get { return GetOriginalGroupValue(0); }
        }

        /// <summary>
        ///     Check if Group 1 was changed
        /// </summary>
        public bool IsChangedGroup1
        {
            get { return !Group1.Equals(OriginalGroup1); }
        }

        /// <summary>
        ///     Original group 2
        /// </summary>
        public bool OriginalGroup2
        {
            get { return GetOriginalGroupValue(1); }
        }

        /// <summary>
        ///     Check if Group 2 was changed
        /// </summary>
        public bool IsChangedGroup2
        {
            get { return !Group2.Equals(OriginalGroup2); }
        }

        /// <summary>
        ///     Original group 3
        /// </summary>
        public bool OriginalGroup3
        {
            get { return GetOriginalGroupValue(2); }
        }

        /// <summary>
        ///     Check if Group 3 was changed
        /// </summary>
        public bool IsChangedGroup3
        {
            get { return !Group3.Equals(OriginalGroup3); }
        }

        /// <summary>
        ///     Original group 4
        /// </summary>
        public bool OriginalGroup4
        {
            get { return GetOriginalGroupValue(3); }
        }

        /// <summary>
        ///     Check if Group 4 was changed
        /// </summary>
        public bool IsChangedGroup4
        {
            get { return !Group4.Equals(OriginalGroup4); }
        }

        /// <summary>
        ///     Original group 5
        /// </summary>
        public bool OriginalGroup5
        {
            get { return GetOriginalGroupValue(4); }
        }

        /// <summary>
        ///     Check if Group 5 was changed
        /// </summary>
        public bool IsChangedGroup5
        {
            get { return !Group5.Equals(OriginalGroup5); }
        }

        /// <summary>
        ///     Original group 6
        /// </summary>
        public bool OriginalGroup6
        {
            get { return GetOriginalGroupValue(5); }
        }

        /// <summary>
        ///     Check if Group 6 was changed
        /// </summary>
        public bool IsChangedGroup6
        {
            get { return !Group6.Equals(OriginalGroup6); }
        }

        /// <summary>
        ///     Original group 7
        /// </summary>
        public bool OriginalGroup7
        {
            get { return GetOriginalGroupValue(6); }
        }

        /// <summary>
        ///     Check if Group 7 was changed
        /// </summary>
        public bool IsChangedGroup7
        {
            get { return !Group7.Equals(OriginalGroup7); }
        }

        /// <summary>
        ///     Original group 8
        /// </summary>
        public bool OriginalGroup8
        {
            get { return GetOriginalGroupValue(7); }
        }

        /// <summary>
        ///     Check if Group 8 was changed
        /// </summary>
        public bool IsChangedGroup8
        {
            get { return !Group8.Equals(OriginalGroup8); }
        }

        /// <summary>
        ///     Original group 9
        /// </summary>
        public bool OriginalGroup9
        {
            get { return GetOriginalGroupValue(8); }
        }

        /// <summary>
        ///     Check if Group 9 was changed
        /// </summary>
        public bool IsChangedGroup9
        {
            get { return !Group9.Equals(OriginalGroup9); }
        }

        /// <summary>
        ///     Original group 10
        /// </summary>
        public bool OriginalGroup10
        {
            get { return GetOriginalGroupValue(9); }
        }

        /// <summary>
        ///     Check if Group 10 was changed
        /// </summary>
        public bool IsChangedGroup10
        {
            get { return !Group10.Equals(OriginalGroup10); }
        }

        /// <summary>
        ///     Original group 11
        /// </summary>
        public bool OriginalGroup11
        {
            get { return GetOriginalGroupValue(10); }
        }

        /// <summary>
        ///     Check if Group 11 was changed
        /// </summary>
        public bool IsChangedGroup11
        {
            get { return !Group11.Equals(OriginalGroup11); }
        }

        /// <summary>
        ///     Original group 12
        /// </summary>
        public bool OriginalGroup12
        {
            get { return GetOriginalGroupValue(11); }
        }

        /// <summary>
        ///     Check if Group 12 was changed
        /// </summary>
        public bool IsChangedGroup12
        {
            get { return !Group12.Equals(OriginalGroup12); }
        }

        /// <summary>
        ///     Original group 13
        /// </summary>
        public bool OriginalGroup13
        {
            get { return GetOriginalGroupValue(12); }
        }

        /// <summary>
        ///     Check if Group 13 was changed
        /// </summary>
        public bool IsChangedGroup13
        {
            get { return !Group13.Equals(OriginalGroup13); }
        }

        /// <summary>
        ///     Original group 14
        /// </summary>
        public bool OriginalGroup14
        {
            get { return GetOriginalGroupValue(13); }
        }

        /// <summary>
        ///     Check if Group 14 was changed
        /// </summary>
        public bool IsChangedGroup14
        {
            get { return !Group14.Equals(OriginalGroup14); }
        }

        /// <summary>
        ///     Original group 15
        /// </summary>
        public bool OriginalGroup15
        {
            get { return GetOriginalGroupValue(14); }
        }

        /// <summary>
        ///     Check if Group 15 was changed
        /// </summary>
        public bool IsChangedGroup15
        {
            get { return !Group15.Equals(OriginalGroup15); }
        }

        /// <summary>
        ///     Original group 16
        /// </summary>
        public bool OriginalGroup16
        {
            get { return GetOriginalGroupValue(15); }
        }

        /// <summary>
        ///     Check if Group 16 was changed
        /// </summary>
        public bool IsChangedGroup16
        {
            get { return !Group16.Equals(OriginalGroup16); }
        }

        #endregion

        /// <summary>
        ///     Validate
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // null means the column is valid; only UserCode and ForceUserCode are checked, and
                // any other name returns null.
                string s = null;

                // Format checks use the raw typed text, not the stored code, and are skipped when
                // that text is empty. The order is length 4 first, then digits, then
                // Int32.TryParse, and each failure sets ResultValidationErr to an empty string.
                if (columnName == "UserCode" && !string.IsNullOrEmpty(_tempPassword))
                {
                    if (_tempPassword.Length != 4)
                    {
                        ResultValidationErr = "";
                        return Language.IncorrectPasswordLenth;
                    }

                    if (!_tempPassword.IsDigitValue())
                    {
                        ResultValidationErr = "";
                        return Language.InvalidCharactersOnlyNumbers;
                    }
                    else
                    {
                        if (!Int32.TryParse(_tempPassword, out int parameterInt))
                        {
                            ResultValidationErr = "";
                            return Language.InvalidCharactersOnlyNumbers;
                        }
                    }
                }

                // The same three format checks, applied to the typed duress text.
                if (columnName == "ForceUserCode" && !string.IsNullOrEmpty(_tempDuresPassword))
                {
                    if (_tempDuresPassword.Length != 4)
                    {
                        ResultValidationErr = "";
                        return Language.IncorrectPasswordLenth;
                    }

                    if (!_tempDuresPassword.IsDigitValue())
                    {
                        ResultValidationErr = "";
                        return Language.InvalidCharactersOnlyNumbers;
                    }
                    else
                    {
                        if (!Int32.TryParse(_tempDuresPassword, out int parameterInt))
                        {
                            ResultValidationErr = "";
                            return Language.InvalidCharactersOnlyNumbers;
                        }
                    }
                }

                // The remaining checks run for either column, so an edit to one column also
                // re-checks the pair rules that involve the other.
                if (columnName == "UserCode" || columnName == "ForceUserCode")
                {
                    // The typed user and duress texts may not be equal, for example both "1234".
                    if (_tempPassword == _tempDuresPassword && !string.IsNullOrEmpty(_tempPassword) && !string.IsNullOrEmpty(_tempDuresPassword))
                    {
                        ResultValidationErr = "11111";
                        return Language.PasswordIsUse;
                    }


                    GroupPasswords cnfg256 = ConfigProxy.AdditionalConfiguration.GroupPass;
                    UserPass2Config cnfg512 = ConfigProxy.UserPassTowConfig;

                    // Duplicate checks read the stored codes, which the setters write only for
                    // valid input; mark 0 checks the regular code and mark 1 the duress code.
                    if (columnName == "UserCode" && IfPswdUse(cnfg256, cnfg512, Number > 256 ? cnfg512.strUser[Number - 257].pass : cnfg256.strUser[Number - 1].pass, 0))
                    {
                        ResultValidationErr = "22222";
                        return Language.PasswordIsUse;
                    }
                    else
                    {
                        if (columnName == "ForceUserCode" && IfPswdUse(cnfg256, cnfg512, Number > 256 ? cnfg512.strUser[Number - 257].duress_pass : cnfg256.strUser[Number - 1].duress_pass, 1))
                        {
                            ResultValidationErr = "33333";
                            return Language.PasswordIsUse;
                        }
                        else
                        {
                            // Last rule: a stored duress code with no regular code (0 or
                            // uint.MaxValue) is reported on both columns.
                            uint pu512 = Number > 256 ? cnfg512.strUser[Number - 257].pass : cnfg256.strUser[Number - 1].pass;
                            uint pu512duress = Number > 256 ? cnfg512.strUser[Number - 257].duress_pass : cnfg256.strUser[Number - 1].duress_pass;
                            if ((pu512 == uint.MaxValue || pu512 == 0) && pu512duress < uint.MaxValue && pu512duress != 0)
                            {
                                ResultValidationErr = "33333";
                                return Language.MustBeRegularPasswordOrPair;
                            }
                            else return null;
                        }
                    }
                }
                else return s;
            }
        }

        /// <summary>
        /// Assigned only on the indexer's error branches, empty for a format error and a different
        /// marker string for each conflict, so it keeps its last value after a column validates.
        /// </summary>
        public string ResultValidationErr;

        public string Error
        {
            // With an empty column name no check matches, so Error always returns null.
            get { return this[""]; }
        }

        /// <summary>
        /// pswd values of 0 and uint.MaxValue mean no code and never conflict. Both strUser arrays
        /// must hold at least 256 entries.
        /// </summary>
        private bool IfPswdUse(GroupPasswords cnfg256, UserPass2Config cnfg512, uint pswd, byte mark)
        {
            if (pswd == 0) return false;
            if (pswd == uint.MaxValue) return false;

            // All 1024 user codes go into one array: first-table codes at 0..255, first-table
            // duress codes at 256..511, second-table codes at 512..767 and second-table duress
            // codes at 768..1023.
            uint[] arr = new uint[1024];
            int j;
            for (j = 0; j < 256; j++)
            {
                arr[j] = cnfg256.strUser[j].pass;
                arr[j + 256] = cnfg256.strUser[j].duress_pass;
                arr[j + 512] = cnfg512.strUser[j].pass;
                arr[j + 768] = cnfg512.strUser[j].duress_pass;
            }

            // Skips only the slot being checked. For example, Number 300 with mark 0 becomes mark
            // 1 and ownIndex 299 + 256 = 555 = 512 + 43, its own code; with mark 1 it becomes 811
            // = 768 + 43. The same user's other code still counts, so a regular code equal to that
            // user's own duress code is a conflict.
            if (Number > 256) mark++;
            int ownIndex = Number - 1 + mark * 256;
            for (int i = 0; i < 1024; i++)
            {
                if (i == ownIndex) { }
                else
                    if (arr[i] == pswd) return true;
            }

            // Every admin and fire password entry is also compared as a raw uint.
            for (int i = 0; i < cnfg256.AdminPassword.Length; i++) if (cnfg256.AdminPassword[i] == pswd) return true;
            for (int i = 0; i < cnfg256.FirePassword.Length; i++) if (cnfg256.FirePassword[i] == pswd) return true;
            return false;
        }

        public override void Update()
        {
            // The refresh of bindings is handed to UpdateBinding.
            UpdateBinding(this);
        }
    }
}
