/*
 * Holds the keypad password of one numbered user (1–10) and, for users 1–8, a group phone number.
 * Users 9 and 10 are labelled with Language strings. Each password is packed into a uint, one
 * decimal digit per 4-bit nibble starting at the lowest nibble and ended by a 0xF nibble. Update
 * decodes all ten passwords into a string cache that UserPass reads and writes. The cached text is
 * packed back into the configuration only when IDataErrorInfo is asked for the "UserPass" error,
 * so validation is also the write path. Phone numbers go straight to GroupPhoneNumbers, and the
 * validator reports one already used by another group.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using NorbeRex.Lun27C.Model;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun27C.ViewModel
{
    /// <summary>
    /// User passwords representation class
    /// </summary>
    public class PassGroupsViewModel : DecoratorViewModelBase, IDataErrorInfo
    {
        #region Properties
        
        private Lun27CConfigurationProxy ConfigProxy
        {
            get { return _model as Lun27CConfigurationProxy; }
        }

        private Lun27CConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun27CConfigurationProxy; }
        }

        /// <summary>
        /// Cache of decoded passwords for all ten users, indexed 0–9. After Update, this instance
        /// reads and writes only its own slot, Number-1.
        /// </summary>
        private readonly string[] _pass = new string[10];
        #endregion

        #region Constructors

        public PassGroupsViewModel(BaseLun27CConfigurationProxy model, int number)
            : base(model)
        {
            // 9 and 10 get localized names; other numbers show as digits.
            NumberStr = number == 9 ? Language.CCP : number == 10 ? Language.ForceUserCode : number.ToString();
            Number = number;
            for (int i = 0; i < 10; ++i)
                _pass[i] = string.Empty;
        }

        #endregion

        #region Events
        #endregion

        #region Delegates and instances
        #endregion

        #region Methods

        public override void Update()
        {
            AdditionalLun27CConfiguration c = ConfigProxy.AdditionalConfiguration;

            for (int i = 0; i < 10; ++i)
            {
                string userPass = string.Empty;

                uint pwd = c.KeyboardPass.UserPasswords[i];
                // 0xFFFFFFFF and 0 both mean no password and decode to an empty string.
                if (pwd == 0xFFFFFFFF || pwd == 0x00000000)
                {
                }
                else
                {
                    // Example: 0xFFFFF321 yields nibbles 1, 2, 3 and then 0xF, giving "123". At
                    // most six digits are read.
                    for (int n = 0; n < 6; ++n)
                    {
                        if ((pwd & 0xf) == 0xf)
                            break;
                        userPass += (pwd & 0xf).ToString();
                        pwd >>= 4;
                    }
                }
                _pass[i] = userPass;
            }
            UpdateBinding(this);
        }

        RelayCommand _mouseLeftButtonUpCommand;
        public RelayCommand MouseLeftButtonUpCommand
        {
            get
            {
                return _mouseLeftButtonUpCommand ?? (_mouseLeftButtonUpCommand =
                    new RelayCommand(p => OnMouseLeftButtonUp()));
            }
        }

        /// <summary>
        /// Raise the MouseLeftButtonUp event to the page (Lun-27C PasswordViewModel.cs)
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> OnKeyChanged;

        private void OnMouseLeftButtonUp()
        {

            if (OnKeyChanged != null)
                OnKeyChanged(this, new GenericEventArgs<int>(Number-1));     // 0..n

        }

        private void SetPassCode(int number, string value)
        {
            _pass[number] = value;
        }

        private string GetPassCode(int number)
        {
            return _pass[number];
        }

        private string GetPassOriginal(int number)
        {
            // Same decoding as Update, but for this one user and from the original configuration.
            uint pwd = ConfigProxyOrig.AdditionalConfiguration.KeyboardPass.UserPasswords[number];
            if (pwd == 0xFFFFFFFF || pwd == 0x00000000)
                return string.Empty;

            string sLocal = string.Empty;
            for (int n = 0; n < 6; ++n)
            {
                if ((pwd & 0xf) == 0xf)
                    break;
                sLocal += (pwd & 0xf).ToString();
                pwd >>= 4;
            }
            return sLocal;
        }

        #endregion

        #region Properties
        public int Number { get; set; }

        public string NumberStr { get; set; }

        public string IsShadingText
        {
            get { return IsNotQuickSet ? "Black" : "DarkGray"; }
        }

        public bool IsNotQuickSet
        {
            get { return true; }
        }

        public string UserPass
        {
            get { return GetPassCode(Number-1); }  // 0..9
            set
            {
                // Only the cache changes here; AddUserPass writes the packed value when the
                // binding validates "UserPass".
                SetPassCode(Number -1, value);
                OnPropertyChanged("IsChangedUserPass");
            }
        }

        public string OriginalUserPass
        {
            get { return GetPassOriginal(Number -1); } // // 0..9
        }

        public bool IsChangedUserPass
        {
            get { return !UserPass.Equals(OriginalUserPass); }
        }

        public string MobilePhone
        {
            get
            {
                // Only users 1–8 have a phone slot. Higher numbers, an all-ones value and a stored
                // 0 all show as empty.
                if (Number > 8 || ConfigProxy.AdditionalConfiguration.KeyboardPass.GroupPhoneNumbers[Number - 1] == 0xffffffffffffffff) // 0..7
                    return string.Empty;
                string sLocal = ConfigProxy.AdditionalConfiguration.KeyboardPass.GroupPhoneNumbers[Number - 1]
                    .ToString(CultureInfo.InvariantCulture);        // 0..7
                return sLocal == "0" ? string.Empty : sLocal.GetPhoneNumber();
            }
            set
            {
                // Empty text stores 0; any other text is converted by SetPhoneNumber.
                ConfigProxy.AdditionalConfiguration.KeyboardPass.GroupPhoneNumbers[Number - 1] // 0..7
                    = (value == string.Empty) ? 0 : value.SetPhoneNumber();
                OnPropertyChanged("IsChangedMobilePhone");
            }
        }

        public string OriginalMobilePhone
        {
            get
            {
                if (Number > 8 || ConfigProxyOrig.AdditionalConfiguration.KeyboardPass.GroupPhoneNumbers[Number - 1] == 0xffffffffffffffff) // 0..7
                    return string.Empty;
                string sLocal = ConfigProxyOrig.AdditionalConfiguration.KeyboardPass.GroupPhoneNumbers[Number - 1] // 0..7
                    .ToString(CultureInfo.InvariantCulture);
                return sLocal == "0" ? string.Empty : sLocal.GetPhoneNumber();
            }
        }

        public bool IsChangedMobilePhone
        {
            get { return !MobilePhone.Equals(OriginalMobilePhone); }
        }
        #endregion

        #region IDataErrorInfo interface members

        private string AddUserPass(string value)
        {
            string sError = null;

            int value1;
            AdditionalLun27CConfiguration c = ConfigProxy.AdditionalConfiguration;

            // NumberStyles.None accepts digits only, so signs, spaces and values above
            // int.MaxValue fail. Null or empty text writes 0xFFFFFFFF (no password) and returns
            // null. Other failing text returns the error and leaves the stored value as it was.
            if (!int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out value1))
            {
                if (string.IsNullOrEmpty(value))
                    c.KeyboardPass.UserPasswords[Number -1] = 0xffffffff; // 0..9
                else
                    sError = Language.InvalidCharactersAllowedNum;
                return sError;
            }

            // Packs from the last character to the first so the first digit lands in the lowest
            // nibble. For "123" the value goes 0xFFFFFFF3, then 0xFFFFFF32, then 0xFFFFF321. The
            // 0xF nibbles left above the digits end the code when it is decoded.
            uint val = 0xffffffff;
            char[] cArray = value.ToCharArray();
            for (int i = cArray.Length; i > 0;)
            {
                --i;
                uint digit = (uint)(cArray[i] - 0x30);
                val <<= 4;
                val += digit;
            }
            c.KeyboardPass.UserPasswords[Number - 1] = val; // 0..9
            return sError;
        }

        public string this[string columnName]
        {
            get
            {
                string result = null;

                if (columnName == "UserPass")
                    result = AddUserPass(UserPass);

                // Duplicate check for groups 1–8: this group's stored value is compared with the
                // seven other slots, and empty slots (0 or all ones) are skipped. The setter has
                // already stored the value, so the check sees the new number.
                if (columnName == "MobilePhone" && Number < 9) // 0..8
                {
                    if (MobilePhone.Length == 0) 
                        return null;   // All characters are removed.
                    int iLocal = Number - 1; // 0..7
                    AdditionalLun27CConfiguration c = ConfigProxy.AdditionalConfiguration;
                    ulong value = c.KeyboardPass.GroupPhoneNumbers[iLocal];     // 0..7
                    for (int i = 0; i < 8; ++i)
                    {
                        if (i == iLocal)   // 0..7
                            continue;
                        if (c.KeyboardPass.GroupPhoneNumbers[i] == 0xffffffffffffffff    // 0..7
                            || c.KeyboardPass.GroupPhoneNumbers[i] == 0)
                            continue;
                        if (c.KeyboardPass.GroupPhoneNumbers[i] == value)    // 0..7
                        {
                            result = Language.PhoneAlreadyExists;
                            break;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// An empty column name matches neither case, so Error is always null.
        /// </summary>
        public string Error { get { return this[string.Empty]; } }
        #endregion
    }
}
