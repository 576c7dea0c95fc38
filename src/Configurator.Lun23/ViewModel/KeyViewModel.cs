/*
 * Edits one iButton key slot of a group and its two four-digit keypad codes, UserCode and
 * ForceUserCode. It reads and writes the current configuration proxy through the owning
 * GroupViewModel's Number and this key's Number. Typed codes are kept as text, so IDataErrorInfo
 * validation can report a wrong length, non-digit input, duplicates within the group, or a
 * ForceUserCode without a UserCode. The result code left in ResultValidationErr is later acted on
 * by GroupsViewModel when another key is clicked. Clicking a key records it in the shared
 * VariablesGglobal and raises OnKeyChanged; ReadKey fetches a key value through the OnReadKey
 * delegate.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Configurator.CommonViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.Model.Consts;
using NorbeRex.Lun23.Extensions;
using Languages;

namespace NorbeRex.Lun23.ViewModel
{
    public class KeyViewModel : DecoratorViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Last text typed into UserCode and ForceUserCode; it is kept even when the model was not
        /// updated (length other than 0 or 4), so the validator checks what the user actually
        /// typed.
        /// </summary>
        private string _tempPassword;
        private string _tempDuresPassword;
        private readonly GroupViewModel _group;
        private bool _canReadKey;
        private CommandViewModel _readKeyCommand;
        public Func<uint> OnReadKey { get; private set; }
        private VariablesGglobal _varG;
        /// <summary>
        /// Result of the last UserCode or ForceUserCode validation: empty, or 11111, 22222 or
        /// 33333, telling GroupsViewModel which code to clear; format errors reset it to empty.
        /// </summary>
        public string ResultValidationErr;

        public KeyViewModel(VariablesGglobal varG, Lun23ConfigurationProxy model, GroupViewModel group, Func<uint> onReadKey)
            : base(model)
        {
            _varG = varG;
            _group = group;
            OnReadKey = onReadKey;
            // Reading is possible only when a read delegate was supplied; DoReadKey clears the
            // flag while a read is being started.
            _canReadKey = (OnReadKey != null);
        }

        #region props for get access to data in model

        private Lun23ConfigurationProxy ConfigProxy
        {
            get
            {
                return _model as Lun23ConfigurationProxy;
            }
        }

        private Lun23ConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return _model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy;
            }
        }

        #endregion
      

        private void SetUserCode(Int32 number, string value)
        {
            // An empty code is stored as UInt32.MaxValue, the unset marker that GetUserCode and
            // IfPswdUse treat as no code.
            if (string.IsNullOrEmpty(value))
                ConfigProxy.AdditionalConfiguration.KeyboardPass[_group.Number - 1].UserPasswords[number] = UInt32.MaxValue;
            else ConfigProxy.AdditionalConfiguration.KeyboardPass[_group.Number - 1].UserPasswords[number] = value.ToASCIIByteUInt();
        }

        private string GetUserCode(Int32 number)
        {
            var value = ConfigProxy.AdditionalConfiguration.KeyboardPass[_group.Number - 1].UserPasswords[number];
            // Both 0 and UInt32.MaxValue read as an empty code.
            return (value == UInt32.MaxValue || value == 0) ? string.Empty : value.ToNumericString();

        }

        /// <summary>
        /// Reports whether the password is already used in this key's group, either by any of its
        /// UserPasswordsPerGroup code slots other than the one being checked or by the group's
        /// admin or fire password. The excluded slot is Number + indexOffset: for key 3, offset -1
        /// skips slot 2 (its UserCode) and offset 15 skips slot 18 (its ForceUserCode). Unset
        /// values never count as used, and other groups are not searched.
        /// </summary>
        private bool IfPswdUse(AdditionalLun23Configuration passwords, UInt32 password, Int32 indexOffset)
        {
            if (password == 0) return false;
            if (password == UInt32.MaxValue) return false;
            int j = this._group.Number - 1;
            for (int i = 0; i < Lun23Consts.UserPasswordsPerGroup; i++)
            {
                if (i == this.Number + indexOffset) { continue; } //this Key
                if (passwords.KeyboardPass[j].UserPasswords[i] == password) return true;

            }
            if (passwords.KeyboardPass[j].AdminPassword == password) return true;
            if (passwords.KeyboardPass[j].FirePassword == password) return true;
            
            return false;
        }

        #region ReadKey
        private bool CanReadKey()
        {
            return _canReadKey;
        }

        public CommandViewModel ReadKey
        {
            get
            {
                // Created once on first access and reused; CanReadKey drives the command's enabled
                // state.
                return _readKeyCommand ??
                       (_readKeyCommand = new CommandViewModel(Language.ReadKey, new RelayCommand(param => DoReadKey(), param => CanReadKey())));
            }
        }

        private void DoReadKey()
        {
            if (OnReadKey == null)
                return;
            _canReadKey = false;
            try
            {
                // OnReadKey runs on a task started with Task.Factory.StartNew; the continuation
                // ignores a missing or faulted task and the results 0 and UInt32.MaxValue, leaving
                // ButtonKey unchanged.
                Task<uint>.Factory.StartNew(() => OnReadKey()).Continue(innerTask =>
                    {
                        if (innerTask == null || innerTask.IsFaulted)
                            return;
                        var newKeyValue = innerTask.Result;
                        if (newKeyValue == UInt32.MaxValue || newKeyValue == 0)
                            return;
                        // Stores the read value as uppercase hex through the ButtonKey setter,
                        // which parses it back to the same number.
                        ButtonKey = newKeyValue.ToString("X");
                        OnPropertyChanged("ButtonKey");
                        _canReadKey = true;
                    }).LogExceptions();
            }
            finally
            {
                // Runs whether or not starting the read throws, so the command is re-enabled and
                // the key display refreshed.
                OnPropertyChanged("ButtonKey");
                _canReadKey = true;
            }
        }
        #endregion
        #region partial props for data binding
        #region props for data binding new
        public event EventHandler<GenericEventArgs<Int32>> OnKeyChanged;

        private RelayCommand _mouseLeftButtonUpCommand;

        public RelayCommand MouseLeftButtonUpCommand
        {
            get
            {
                return _mouseLeftButtonUpCommand ??
                       (_mouseLeftButtonUpCommand =
                            new RelayCommand(
                                p =>
                                    {
                                        if (OnKeyChanged != null)
                                        {
                                            // TmpCodeNew must be set before OnKeyChanged is
                                            // raised, because the GroupsViewModel handler copies
                                            // it into TmpCodeOld. The event carries the 0-based
                                            // index Number - 1, and nothing is recorded when no
                                            // handler is attached.
                                            _varG.TmpCodeNew = this.Number;
                                            OnKeyChanged(this, new GenericEventArgs<Int32>(Number - 1));
                                        }
                                    }));
            }
        }
        #endregion

        /// <summary>
        /// 1-based key number within the group; ButtonKey and UserCode use slot Number - 1, while
        /// ForceUserCode uses slot Number + 15.
        /// </summary>
        public byte Number { get; set; }
        #region for current configuration

        public string ButtonKey
        { 
            get
            {
                var key = ConfigProxy.AdditionalConfiguration.GroupPass[_group.Number - 1].IButtonKeys[this.Number - 1];
                // 0 and UInt32.MaxValue both mean no key; any other value is shown as uppercase
                // hex.
                return ((key == UInt32.MaxValue) || (key == 0)) ? string.Empty : key.ToString("X");
            }
            set
            {
                // Empty text clears the slot to UInt32.MaxValue; otherwise the text is parsed as
                // hex without a 0x prefix, so "1A2B" stores 6699, and non-hex text throws
                // FormatException.
                ConfigProxy.AdditionalConfiguration.GroupPass[_group.Number - 1].IButtonKeys[this.Number - 1] =
                    string.IsNullOrEmpty(value) ? UInt32.MaxValue : UInt32.Parse(value, System.Globalization.NumberStyles.AllowHexSpecifier);
                this.OnPropertyChanged("IsChangedButtonKey");
            }
        }
       
        public string UserCode
        {
            get
            {
                return GetUserCode(Number - 1);
            }
            set
            {
                // The text is kept for validation even when it is not stored; only lengths 4 and 0
                // reach the model, so typing "12" leaves the previous code in place. CodeFlag = 1
                // tells GroupsViewModel that UserCode was stored last.
                _tempPassword = value;
                if (value.Length == 4 || value.Length == 0)
                { 
                    SetUserCode(Number - 1, value);
                    _varG.CodeFlag = 1;
                    if (value.Length == 0) ResultValidationErr = String.Empty;
                }
                this.OnPropertyChanged("IsChangedUserCode");
            }
        }

        public string ForceUserCode
        {
            get
            {
                // The ForceUserCode of key 1 is in slot 16, and that of key 3 in slot 18.
                return GetUserCode(Number + 15);
            }
            set
            {
                _tempDuresPassword = value;
                if (value.Length == 4 || value.Length == 0)
                { 
                    SetUserCode(Number + 15, value);
                    // CodeFlag = 2 marks ForceUserCode as the code stored last.
                    _varG.CodeFlag = 2;
                    if (value.Length == 0) ResultValidationErr = String.Empty;
                }
                this.OnPropertyChanged("IsChangedForceUserCode");
            }
        }
        #endregion

        #region for original configuration
        public string OriginalButtonKey
        { 
            get
            {
                // Requires GetOriginalLunConfigurationProxy to return a Lun23ConfigurationProxy,
                // because the as-cast result is dereferenced directly.
                var key = ConfigProxyOrig.AdditionalConfiguration.GroupPass[_group.Number - 1].IButtonKeys[this.Number - 1];
                return ((key == UInt32.MaxValue) || (key == 0)) ? string.Empty : key.ToString("X");
            }
        }

        public bool IsChangedButtonKey
        {
            get
            {
                return !this.ButtonKey.Equals(this.OriginalButtonKey);
            }
        }
       
        public string OriginalUserCode
        {
            get
            {
                // Same slot and unset rules as GetUserCode, applied to the original snapshot.
                var value = ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[_group.Number - 1].UserPasswords[Number - 1];
                return (value == UInt32.MaxValue || value == 0) ? string.Empty : value.ToNumericString();

            }
        }

        public string OriginalForceUserCode
        {
            get
            {
                var value = ConfigProxyOrig.AdditionalConfiguration.KeyboardPass[_group.Number - 1].UserPasswords[Number + 15];
                return (value == UInt32.MaxValue || value == 0) ? string.Empty : value.ToNumericString();

            }
        }

        public bool IsChangedUserCode
        {
            get
            {
                // Both sides are empty strings rather than null when unset, so an unset code on
                // both sides reads as unchanged.
                return !this.UserCode.Equals(this.OriginalUserCode);
            }
        }
        public bool IsChangedForceUserCode
        {
            get
            {
                return !this.ForceUserCode.Equals(this.OriginalForceUserCode);
            }
        }
        #endregion
        #endregion


        #region ValidationPassword
        /// <summary>
        /// IDataErrorInfo entry point: only the UserCode and ForceUserCode columns are validated,
        /// and any other name returns null. Format checks on the typed text come first and return
        /// at the first failure. The duplicate and pairing checks then use the values stored in the
        /// model, which for a rejected length are still the previous ones.
        /// </summary>
        public string this[string columnName]
        {
            get 
            {
                string error = null;
                Int32 test;

                if (columnName == "UserCode")
                { 
                    if (!string.IsNullOrEmpty(_tempPassword))
                    {
                        // Format failures set ResultValidationErr to empty, so GroupsViewModel
                        // clears nothing for them.
                        if (_tempPassword.Length != 4) { ResultValidationErr = ""; return Languages.Language.IncorrectPasswordLenth; }
                        if (!_tempPassword.IsDigitValue()) { ResultValidationErr = ""; return Languages.Language.InvalidCharactersOnlyNumbers; }
                        if (!Int32.TryParse(_tempPassword, out test)) { ResultValidationErr = ""; return Languages.Language.InvalidCharactersOnlyNumbers; }
                    }
                }

                if (columnName == "ForceUserCode")
                {
                    if (!string.IsNullOrEmpty(_tempDuresPassword))
                    {
                        if (_tempDuresPassword.Length != 4) { ResultValidationErr = ""; return Languages.Language.IncorrectPasswordLenth; }
                        if (!_tempDuresPassword.IsDigitValue()) { ResultValidationErr = ""; return Languages.Language.InvalidCharactersOnlyNumbers; }
                        if (!Int32.TryParse(_tempDuresPassword, out test)) { ResultValidationErr = ""; return Languages.Language.InvalidCharactersOnlyNumbers; }
                    }
                }
                
                if (columnName == "UserCode" || columnName == "ForceUserCode")
                {
                    // Identical typed texts for both codes are reported first with 11111; which of
                    // the two is cleared later depends on CodeFlag.
                    if (_tempPassword == _tempDuresPassword && !string.IsNullOrEmpty(_tempPassword) && !string.IsNullOrEmpty(_tempDuresPassword))
                    {
                        ResultValidationErr = "11111";
                        return Languages.Language.PasswordIsUse;
                    }
                    else
                    {
                        AdditionalLun23Configuration passwords = ConfigProxy.AdditionalConfiguration; 
                        UInt32 password = 0;
                        if (columnName == "UserCode")
                        {
                            // Checks the stored UserCode against every other code of the group,
                            // excluding its own slot through offset -1.
                            password = passwords.KeyboardPass[_group.Number - 1].UserPasswords[Number - 1];
                            if (IfPswdUse(passwords, password, -1)) { ResultValidationErr = "22222"; return Languages.Language.PasswordIsUse; }

                        }
                        if (columnName == "ForceUserCode")
                        {
                            password = passwords.KeyboardPass[_group.Number - 1].UserPasswords[Number + 15];
                            if (IfPswdUse(passwords, password, 15)) { ResultValidationErr = "33333"; return Languages.Language.PasswordIsUse; }
                        }

                        // Pairing rule: a ForceUserCode may only exist together with a UserCode. A
                        // set ForceUserCode with an unset UserCode is reported with 33333, so
                        // GroupsViewModel clears the ForceUserCode.
                        UInt32 userPassword = passwords.KeyboardPass[_group.Number - 1].UserPasswords[Number - 1];
                        UInt32 duressPassword = passwords.KeyboardPass[_group.Number - 1].UserPasswords[Number + 15];
                        if ((userPassword == UInt32.MaxValue || userPassword == 0) && (duressPassword < UInt32.MaxValue && duressPassword != 0)) { ResultValidationErr = "33333"; return Languages.Language.MustBeRegularPasswordOrPair; }
                    }

                }
                return error;
            }
        }

        public string Error
        {
            // Passes an empty column name, which matches none of the checks, so the object-level
            // error is always null.
            get { return this[""]; }
        }
        #endregion

    }
}
