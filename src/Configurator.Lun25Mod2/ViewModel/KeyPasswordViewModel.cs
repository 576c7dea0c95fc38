/*
 * Presents one user slot from the configuration's user table for editing: hardware key, numeric
 * user and duress codes, mobile phone, membership in groups 1 and 2, a UTF-16 description, and a
 * copy-selection flag kept in the shared VariablesGglobal object. As with the group view, each
 * value reads and writes the working configuration, has an Original... counterpart from the
 * original configuration, and has an IsChanged... comparison; setters raise only the IsChanged...
 * name. The code setters store a value only at length 0 or 4 but keep the typed text, which the
 * IDataErrorInfo indexer then validates and checks for duplicates against other users and the
 * admin and fire passwords. The constructor takes a zero-based slot index and Number adds one.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using Configurator.CommonViewModel;
using Languages;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class KeyPasswordViewModel : DecoratorViewModelBase, IDataErrorInfo
    {
        private Lun25m2ConfigurationProxy ConfigProxy
        { get { return _model as Lun25m2ConfigurationProxy; } }
        private Lun25m2ConfigurationProxy ConfigProxyOrig
        { get { return _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy; } }
        #region Fields

        /// <summary>
        /// Last text typed into UserCode, kept even when the setter does not store it, so the
        /// indexer can report a length or digit error; _tempDuresPassword does the same for
        /// ForceUserCode.
        /// </summary>
        string _tempPassword;
        string _tempDuresPassword;
        /// <summary>
        /// Shared with other view models; its UserCopy.Num and UserCopy.Mask drive
        /// EnabledCopyrights and SetGroupValue.
        /// </summary>
        private VariablesGglobal _varG;
        private readonly int _number;
        /// <summary>
        /// Set by the indexer to an empty string on format errors and to a fixed code string on
        /// duplicate or pairing errors; the code setters clear it when a field is emptied.
        /// </summary>
        public string ResultValidationErr;
        private bool _enabledCopyrights;

        #endregion

        #region .ctor

        public KeyPasswordViewModel(VariablesGglobal varG, BaseLun25m2ConfigurationProxy model, int number)
            : base(model)
        {
            _varG = varG;
            ResultValidationErr = string.Empty;

            // Eight uints give 256 mask bits, one per user slot.
            if (_varG.UserCopy.Mask == null) _varG.UserCopy.Mask = new uint[8];

            _number = number;
        }

        #endregion

        #region Properties

        public int Number
        {
            get { return _number + 1; }
        }

        public bool EnabledCopyrights
        {
            get
            {
                // UserCopy.Num packs a slot index in its low 15 bits (0x7FFF) plus flag bits. With
                // flag 0x10000 set, every slot except the indexed one reports true; for Num =
                // 0x10005, slot index 3 is true while slot index 5 falls through to its mask bit.
                if (((_varG.UserCopy.Num & 0x00010000) == 0x00010000) && !((_varG.UserCopy.Num & 0x00007FFF) == (Number - 1)))
                    return true;
                else
                {
                    // Slot index is split by the zoneOffset32 and zoneIndex32 extensions into a
                    // Mask element and a bit inside it.
                    int valOffset = (Number - 1).zoneOffset32();
                    int valIndex = (Number - 1).zoneIndex32();
                    uint mask = (uint)1 << valIndex;
                    _enabledCopyrights = ((_varG.UserCopy.Mask[valOffset] & mask) == mask);
                    return _enabledCopyrights;
                }
            }

            set
            {
                _enabledCopyrights = value;
                // The slot matching Num's low 15 bits can never be marked, whatever the flag bits;
                // the setter leaves the mask untouched and only resets the cached field.
                if ((_varG.UserCopy.Num & 0x00007FFF) == (Number - 1))
                {
                    _enabledCopyrights = false;
                    return;
                }
                int valOffset = (Number - 1).zoneOffset32();
                int valIndex = (Number - 1).zoneIndex32();
                if (value) _varG.UserCopy.Mask[valOffset] |= (uint)1 << valIndex;
                else _varG.UserCopy.Mask[valOffset] &= ~((uint)1 << valIndex);
            }
        }

        #endregion

        #region Interface

        /// <summary>
        /// Carries the zero-based slot index (Number - 1).
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> OnKeyChanged;

        private RelayCommand _mouseLeftButtonUpCommand;
        public RelayCommand MouseLeftButtonUpCommand
        {
            get
            {
                // The command is created on first access and then reused.
                return _mouseLeftButtonUpCommand ??
                       (_mouseLeftButtonUpCommand =
                        new RelayCommand(p =>
                        {
                            if (OnKeyChanged != null)
                                OnKeyChanged(this, new GenericEventArgs<int>(Number - 1));
                        }));
            }
        }

        private RelayCommand _mouseLftBtnCommandCode;
        public RelayCommand MouseLftBtnCommandCode
        {
            get
            {
                return _mouseLftBtnCommandCode ??
                       (_mouseLftBtnCommandCode =
                        new RelayCommand(p =>
                        {
                            // Only when a handler is attached, the one-based Number is stored in
                            // TmpCodeNew before the event is raised.
                            if (OnKeyChanged != null)
                            {
                                _varG.TmpCodeNew = Number;
                                OnKeyChanged(this, new GenericEventArgs<int>(Number - 1));
                            }
                        }));
            }
        }

        public string ButtonKey
        {
            get
            {
                uint buttonKey = ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].key;
                // Shown as uppercase hex; raw 0 and uint.MaxValue both mean no key and show as
                // empty.
                return ((buttonKey == uint.MaxValue) || (buttonKey == 0)) ? string.Empty : buttonKey.ToString("X");
            }

            set
            {
                // Writes through a reference to the array element, so the assignment lands in the
                // stored user entry.
                ref User user = ref ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1];
                // Empty text stores uint.MaxValue; other text is parsed as hex digits without a 0x
                // prefix, so "1A2B" stores 6699, and invalid or over-long text throws from
                // uint.Parse.
                user.key =
                    string.IsNullOrEmpty(value)
                        ? uint.MaxValue
                        : uint.Parse(value, NumberStyles.AllowHexSpecifier);

                OnPropertyChanged("IsChangedButtonKey");
            }
        }

        public string OriginalButtonKey
        {
            get
            {
                uint original = ConfigProxyOrig.AdditionalConfiguration.GroupPass.strUser[Number - 1].key;
                return ((original == uint.MaxValue) || (original == 0)) ? string.Empty : original.ToString("X");
            }
        }

        public bool IsChangedButtonKey
        {
            get { return !ButtonKey.Equals(OriginalButtonKey); }
        }

        /// <summary>
        /// True when pswd is already used as another slot's user or duress code, or as any admin or
        /// fire password; 0 and uint.MaxValue mean unset and never count. Only this slot's own user
        /// entry is skipped.
        /// </summary>
        private bool IfPswdUse(AdditionalLun25m2Configuration cnfg, uint pswd)
        {
            if (pswd == 0) return false;
            if (pswd == uint.MaxValue) return false;
            for (int i = 0; i < cnfg.GroupPass.strUser.Length; i++)
            {
                if (i == Number - 1) continue;
                if (cnfg.GroupPass.strUser[i].pass == pswd) return true;
                if (cnfg.GroupPass.strUser[i].duress_pass == pswd) return true;
            }

            for (int i = 0; i < cnfg.GroupPass.AdminPassword.Length; i++)
                if (cnfg.GroupPass.AdminPassword[i] == pswd) return true;
            for (int i = 0; i < cnfg.GroupPass.FirePassword.Length; i++)
                if (cnfg.GroupPass.FirePassword[i] == pswd) return true;
            return false;
        }

        public string UserCode
        {
            get
            {
                uint passwd = ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].pass;
                // Codes are stored packed by ToASCIIByteUIntNew and shown through ToNumString; 0
                // and uint.MaxValue show as empty.
                return ((passwd == uint.MaxValue) || (passwd == 0)) ? string.Empty : passwd.ToNumString();
            }
            set
            {
                _tempPassword = value;
                // Text of 1-3 or 5+ characters leaves the stored code unchanged, so the view shows
                // the validation error while the configuration keeps its last valid code.
                if (value.Length == 4 || value.Length == 0)
                {
                    ref User user = ref ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1];
                    user.pass = string.IsNullOrEmpty(value)
                                    ? uint.MaxValue
                                    : value.ToASCIIByteUIntNew();
                    // CodeFlag is 1 after a user code is stored; the duress setter uses 2.
                    _varG.CodeFlag = 1;
                    if (value.Length == 0) ResultValidationErr = string.Empty;
                }

                OnPropertyChanged("IsChangedUserCode");
            }
        }

        public string OriginalUserCode
        {
            get
            {
                uint original = ConfigProxyOrig.AdditionalConfiguration.GroupPass.strUser[Number - 1].pass;
                return ((original == uint.MaxValue) || (original == 0)) ? string.Empty : original.ToNumString();
            }
        }

        public bool IsChangedUserCode
        {
            get { return !UserCode.Equals(OriginalUserCode); }
        }

        public string ForceUserCode
        {
            get
            {
                uint f_user_code = ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].duress_pass;
                return ((f_user_code == uint.MaxValue) || (f_user_code == 0)) ? string.Empty : f_user_code.ToNumString();
            }
            set
            {
                _tempDuresPassword = value;
                // Same storing rule as UserCode: only 0 or 4 characters reach the configuration,
                // empty becoming uint.MaxValue.
                if (value.Length == 4 || value.Length == 0)
                {
                    ref User user = ref ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1];
                    user.duress_pass = string.IsNullOrEmpty(value)
                                           ? uint.MaxValue
                                           : value.ToASCIIByteUIntNew();
                    _varG.CodeFlag = 2;
                    if (value.Length == 0) ResultValidationErr = string.Empty;
                }

                OnPropertyChanged("IsChangedForceUserCode");
            }
        }

        public string OriginalForceUserCode
        {
            get
            {
                uint original = ConfigProxyOrig.AdditionalConfiguration.GroupPass.strUser[Number - 1].duress_pass;
                return ((original == uint.MaxValue) || (original == 0)) ? string.Empty : original.ToNumString();
            }
        }

        public bool IsChangedForceUserCode
        {
            get { return !ForceUserCode.Equals(OriginalForceUserCode); }
        }

        public string MobilePhone
        {
            get
            {
                // ulong.MaxValue and 0 both mean no phone and show as empty; other values are
                // decimal digits formatted by GetPhoneNumber.
                if (ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].user_phone_numb == ulong.MaxValue)
                    return string.Empty;
                string mphone = ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].user_phone_numb.ToString(CultureInfo.InvariantCulture);
                return mphone == "0" ? string.Empty : mphone.GetPhoneNumber();
            }
            set
            {
                ref User user = ref ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1];
                // Clearing the field stores 0, not ulong.MaxValue.
                user.user_phone_numb = value == string.Empty ? 0 : value.SetPhoneNumber();
                OnPropertyChanged("IsChangedMobilePhone");
            }
        }

        public string OriginalMobilePhone
        {
            get
            {
                if (ConfigProxyOrig.AdditionalConfiguration.GroupPass.strUser[Number - 1].user_phone_numb == ulong.MaxValue)
                    return string.Empty;
                string mphone = ConfigProxyOrig.AdditionalConfiguration.GroupPass.strUser[Number - 1].user_phone_numb.ToString(CultureInfo.InvariantCulture);
                return mphone == "0" ? string.Empty : mphone.GetPhoneNumber();
            }
        }

        public bool IsChangedMobilePhone
        {
            get { return !MobilePhone.Equals(OriginalMobilePhone); }
        }

        /// <summary>
        /// groupNumber is zero-based: group 1 tests bit 0x01 and group 2 bit 0x02 of this user's
        /// group_mask.
        /// </summary>
        private bool GetGroupValue(int groupNumber)
        {
            var additionalConfiguration = ConfigProxy.AdditionalConfiguration;
            var passGroup = additionalConfiguration.GroupPass.strUser[Number - 1].group_mask;
            return 0 < (passGroup & (ushort)(1 << groupNumber));
        }

        private void SetGroupValue(ushort groupNumber, bool value)
        {
            // The change is ignored when UserCopy.Num has flag 0x8000 and its low 15 bits name
            // this slot.
            if (((_varG.UserCopy.Num & 0x00008000) == 0x00008000) &&
                ((_varG.UserCopy.Num & 0x00007FFF) == (Number - 1))) return;
            if (value)
            {
                ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].group_mask |=
                    (ushort)(1 << groupNumber);
            }
            else
            {
                ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].group_mask &=
                    (ushort)~(1 << groupNumber);
            }
        }

        public bool Group1
        {
            get { return GetGroupValue(0); }
            set
            {
                SetGroupValue(0, value);
                // IsChangedGroup1 is raised even when SetGroupValue ignored the change.
                OnPropertyChanged("IsChangedGroup1");
            }
        }

        public bool Group2
        {
            get { return GetGroupValue(1); }
            set
            {
                SetGroupValue(1, value);
                OnPropertyChanged("IsChangedGroup2");
            }
        }

        public bool IfGroup1Enable
        {
            // Same enable bit that GroupViewModel.Enabled reads for group 1, and for group 2 in
            // IfGroup2Enable.
            get { return ((ConfigProxy.Configuration.Groups[0].enable & 0x01) > 0); }
        }

        public bool IfGroup2Enable
        {
            get { return ((ConfigProxy.Configuration.Groups[1].enable & 0x01) > 0); }
        }

        private bool GetOriginalGroupValue(int groupNumber)
        {
            var additionalConfiguration = ConfigProxyOrig.AdditionalConfiguration;
            var passGroup = additionalConfiguration.GroupPass.strUser[Number - 1].group_mask;
            return 0 < (passGroup & (ushort)(1 << groupNumber));
        }

        public bool OriginalGroup1
        {
            get { return GetOriginalGroupValue(0); }
        }

        public bool IsChangedGroup1
        {
            get { return !Group1.Equals(OriginalGroup1); }
        }

        public bool OriginalGroup2
        {
            get { return GetOriginalGroupValue(1); }
        }

        public bool IsChangedGroup2
        {
            get { return !Group2.Equals(OriginalGroup2); }
        }

        public string TextUserDescription
        {
            get
            {
                // The description is 30 bytes of big-endian UTF-16, at most 15 characters, ending
                // at the first NUL.
                var txt = ConfigProxy.Configuration.DescriptionUser[Number - 1].txt;
                if (txt == null)
                {
                    return string.Empty;
                }

                var charArray = Encoding.BigEndianUnicode.GetChars(txt);
                var j = 0;
                // Reads charArray[0..14], so a stored buffer must decode to at least 15
                // characters; j is the text length in characters and j * 2 its byte count.
                for (j = 0; j < 15; j++)
                    if (charArray[j] == '\0') break;
                if (j > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(txt, 0, j * 2);
                }
                else return string.Empty;
            }

            set
            {
                byte[] result = Encoding.BigEndianUnicode.GetBytes(value);
                // Accepts text whose UTF-16 bytes decode through Encoding.Default to fewer than 31
                // characters, which is 30 bytes (15 characters) for a one-byte default encoding;
                // longer text leaves the stored description unchanged.
                if (Encoding.Default.GetString(result).Length < 31)
                {
                    // A fresh zero-filled 30-byte buffer keeps shorter text NUL-terminated.
                    ConfigProxy.Configuration.DescriptionUser[Number - 1].txt = new byte[30];
                    Array.Copy(result, 0
                        , ConfigProxy.Configuration.DescriptionUser[Number - 1].txt, 0, result.Length);
                }

                OnPropertyChanged("IsChangedTextUserDescription");
            }
        }

        public string OriginalTextUserDescription
        {
            get
            {
                var txt = ConfigProxyOrig.Configuration.DescriptionUser[Number - 1].txt;
                if (txt == null)
                {
                    return string.Empty;
                }

                var charArray = Encoding.BigEndianUnicode.GetChars(txt);
                var j = 0;
                for (j = 0; j < 15; j++)
                    if (charArray[j] == '\0') break;
                if (j > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(txt, 0, j * 2);
                }
                else return string.Empty;
            }
        }

        public bool IsChangedTextUserDescription
        {
            get { return !TextUserDescription.Equals(OriginalTextUserDescription); }
        }

        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// Returns the first error for UserCode or ForceUserCode, or null. Format checks on the
        /// typed text come first: length 4, digits only, parsable as Int32. The duplicate and
        /// pairing checks run for either name, so editing one code can report a conflict on both
        /// fields.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string retVal = null;

                AdditionalLun25m2Configuration cnfg = ConfigProxy.AdditionalConfiguration;

                if (columnName == "UserCode" && !String.IsNullOrEmpty(_tempPassword))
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
                    int result;
                    if (!Int32.TryParse(_tempPassword, out result))
                    {
                        ResultValidationErr = "";
                        return Language.InvalidCharactersOnlyNumbers;
                    }
                }

                if (columnName == "ForceUserCode" && !String.IsNullOrEmpty(_tempDuresPassword))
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
                    int result;
                    if (!Int32.TryParse(_tempDuresPassword, out result))
                    {
                        ResultValidationErr = "";
                        return Language.InvalidCharactersOnlyNumbers;
                    }
                }

                if (columnName == "UserCode" || columnName == "ForceUserCode")
                {
                    uint storedPass = cnfg.GroupPass.strUser[Number - 1].pass;
                    // Equal typed texts, or equal stored user and duress codes that are not unset,
                    // are rejected with code 11111; for example user 1234 with duress 1234.
                    if ((_tempPassword == _tempDuresPassword && !String.IsNullOrEmpty(_tempPassword) && !String.IsNullOrEmpty(_tempDuresPassword))
                        || (storedPass == cnfg.GroupPass.strUser[Number - 1].duress_pass && storedPass != uint.MaxValue && storedPass != 0))
                    {
                        ResultValidationErr = "11111";
                        return Language.PasswordIsUse;
                    }

                    // Each field is checked against other slots and the admin and fire passwords
                    // using its stored value, which holds only input that reached 0 or 4
                    // characters.
                    if (columnName == "ForceUserCode" && IfPswdUse(cnfg, cnfg.GroupPass.strUser[Number - 1].duress_pass))
                    {
                        ResultValidationErr = "33333";
                        return Language.PasswordIsUse;
                    }
                    if (columnName == "UserCode" && IfPswdUse(cnfg, cnfg.GroupPass.strUser[Number - 1].pass))
                    {
                        ResultValidationErr = "22222";
                        return Language.PasswordIsUse;
                    }
                    var passwd = cnfg.GroupPass.strUser[Number - 1].pass;
                    var f_user_code = cnfg.GroupPass.strUser[Number - 1].duress_pass;
                    // A duress code (neither 0 nor uint.MaxValue) with no user code set is
                    // rejected, since a duress code needs a regular code beside it.
                    if ((passwd == uint.MaxValue || passwd == 0) && (f_user_code < uint.MaxValue && f_user_code != 0))
                    {
                        ResultValidationErr = "33333";
                        return Language.MustBeRegularPasswordOrPair;
                    }
                }

                return retVal;
            }
        }

        public string Error
        {
            // An empty column name matches no branch, so Error is always null.
            get { return this[""]; }
        }

        #endregion

        #region Overrides

        public override void Update()
        {
            base.UpdateBinding(this);
        }

        #endregion
    }
}
