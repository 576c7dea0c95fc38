/*
 * Exposes one user slot of a Lun19 configuration for editing: two 4-character passwords, a phone
 * and two group-right bits. Each value is read from the working configuration proxy and compared
 * with the same slot in the original proxy to drive the IsChanged* flags. Passwords are stored as
 * UInt32 values built from the ASCII bytes of the text, and 0 or UInt32.MaxValue read back as
 * empty. Setters write straight into the model and record in the shared VariablesGglobal which
 * password was touched. The IDataErrorInfo indexer validates the pending text and checks for
 * reuse, leaving a marker in ResultValidationErr that UsersConfigViewModel reads when another user
 * is selected.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using NorbeRex.Lun19.Model;
using Configurator.CommonViewModel;
using Configurator.Lun19.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11.Model;
using NorbeRex.SharedResources;
using Languages;

namespace NorbeRex.Lun19.ViewModel
{
    public class UserConfigViewModel : DecoratorViewModelBase, IDataErrorInfo
    {
         /// <summary>
         /// Null when the model is not a Lun19ConfigurationProxy, because of the as cast, and every
         /// accessor below dereferences it.
         /// </summary>
         private Lun19ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun19ConfigurationProxy; }
        }

        /// <summary>
        /// Snapshot of the configuration as first loaded; the Origin* properties read it so each
        /// IsChanged* flag can compare the working value with the original.
        /// </summary>
        private Lun19ConfigurationProxy ConfigProxyOrig
        {
            get { return  _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy; }
        }

       /// <summary>
       /// Zero-based slot index; Number adds one, so Users[Number - 1] always addresses this slot.
       /// </summary>
       private int _number;
        /// <summary>
        /// Last text given to the setters, kept even when it is not stored (for example a
        /// 3-character entry), so the indexer validates what was typed rather than the stored
        /// value; null until a setter runs.
        /// </summary>
        private string _tempDuresPassword;
        private string _tempPassword;
        private VariablesGglobal _varG;

        public UserConfigViewModel(VariablesGglobal varG, BaseLun11ConfigurationProxy model, int number)
            : base(model)
        {
            _varG = varG;
            _number = number;
        }

        public int Number
        {
            get { return _number + 1; }
        }

        /// <summary>
        /// True when pswd equals the password or duress password of any other slot. 0 and
        /// UInt32.MaxValue count as no password and return false, so empty slots are never reported
        /// as duplicates, and the loop skips this slot's own index.
        /// </summary>
        private bool IfPswdUse(UInt32 pswd)
        {
            if (pswd == 0)
                return false;
            else if (pswd == UInt32.MaxValue)
                return false;
            for (int i = 0; i < ConfigProxy.AdditionalConfiguration.Users.Count(); i++)
            {
                if (i == (Number - 1))
                    continue;
                
                if (ConfigProxy.AdditionalConfiguration.Users[i].Password == pswd)
                    return true;
                
                if (ConfigProxy.AdditionalConfiguration.Users[i].DuresPassword == pswd)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Raised with the zero-based slot index when this row is clicked; UsersConfigViewModel
        /// subscribes to it for every row.
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> OnKeyChanged;

        private RelayCommand _mouseLeftButtonUpCommand;
        public RelayCommand MouseLeftButtonUpCommand
        {
            get
            {
                // Created once and cached. TmpCodeNew is set to the one-based Number before the
                // event fires, so the handler sees the new selection in TmpCodeNew while the
                // previous one is still in TmpCodeOld; nothing happens when no handler is
                // attached.
                return _mouseLeftButtonUpCommand ?? (_mouseLeftButtonUpCommand = new RelayCommand((p) =>
                {
                    if (OnKeyChanged != null)
                    {
                        _varG.TmpCodeNew = (Number);
                        OnKeyChanged(this, new GenericEventArgs<int>(Number - 1));
                    }
                }));
            }
        }

        public string Password
        {
            get
            {
                // Reverses the setter: the UInt32's bytes are read back as ASCII, so a value
                // stored from "1234" returns "1234"; 0 and UInt32.MaxValue give an empty string.
                return (ConfigProxy.AdditionalConfiguration.Users[Number-1].Password != 0 && ConfigProxy.AdditionalConfiguration.Users[Number-1].Password != UInt32.MaxValue)
                    ? Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxy.AdditionalConfiguration.Users[Number-1].Password))
                    : string.Empty;
            }
            set
            {
                _tempPassword = value;
                // Sets update to 2; UsersConfigViewModel.Update rebuilds the rows only when it is
                // 1.
                _varG.update = 2;
                // Empty input clears the password to 0, while input of any length other than 4
                // leaves the stored value unchanged and only the indexer reports it.
                if (string.IsNullOrEmpty(_tempPassword))
                    ConfigProxy.AdditionalConfiguration.Users[Number-1].Password = 0;
                else
                {
                    if (value.Length == 4)
                        ConfigProxy.AdditionalConfiguration.Users[Number-1].Password = BitConverter.ToUInt32(Encoding.ASCII.GetBytes(_tempPassword), 0);
                }
                // CodeFlag 1 records that the main password was edited last; OnKeyChangedEvent
                // uses it to choose which field to clear on a "11111" marker.
                _varG.CodeFlag = 1;
                RaiseUpdated();
                OnPropertyChanged("IsChangedPassword");
            }
        }

        public string OriginPassword
        {
            get { return (ConfigProxyOrig.AdditionalConfiguration.Users[Number-1].Password != 0 && ConfigProxyOrig.AdditionalConfiguration.Users[Number-1].Password != UInt32.MaxValue)
                       ? Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxyOrig.AdditionalConfiguration.Users[Number - 1].Password))
                       : string.Empty;
            }
        }
        
        public bool IsChangedPassword
        {
            // Compares decoded strings, so 0 and UInt32.MaxValue both map to empty and count as
            // equal.
            get { return !Password.Equals(OriginPassword); }
        }

        public string DuressPassword
        {
            get
            {
                return (ConfigProxy.AdditionalConfiguration.Users[Number - 1].DuresPassword != 0 && ConfigProxy.AdditionalConfiguration.Users[Number - 1].DuresPassword != UInt32.MaxValue)
                    ? Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxy.AdditionalConfiguration.Users[Number-1].DuresPassword))
                    : string.Empty;
            }
            // Same flow as Password but on DuresPassword, with CodeFlag 2 marking the duress field
            // as edited last.
            set
            {
                _tempDuresPassword = value;
                _varG.update = 2;
                if (string.IsNullOrEmpty(_tempDuresPassword))
                    ConfigProxy.AdditionalConfiguration.Users[Number - 1].DuresPassword = 0;
                else
                {
                    if (value.Length == 4)
                        ConfigProxy.AdditionalConfiguration.Users[Number - 1].DuresPassword = BitConverter.ToUInt32(Encoding.ASCII.GetBytes(_tempDuresPassword), 0);
                }
                _varG.CodeFlag = 2;
                RaiseUpdated();
                OnPropertyChanged("IsChangedDuressPassword");
            }
        }

        public string OriginDuressPassword
        {
            get { return (ConfigProxyOrig.AdditionalConfiguration.Users[Number - 1].DuresPassword != 0 && ConfigProxyOrig.AdditionalConfiguration.Users[Number - 1].DuresPassword != UInt32.MaxValue)
                       ? Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxyOrig.AdditionalConfiguration.Users[Number - 1].DuresPassword))
                       : string.Empty;
            }
        }
        
        public bool IsChangedDuressPassword
        {
            get { return !DuressPassword.Equals(OriginDuressPassword); }
        }

        public string UserPhone
        {
            // A stored value equal to the fixed filler string, or null, is shown as empty.
            get { return (ConfigProxy.AdditionalConfiguration.Users[Number - 1].UserPhone == "яяяяяяяяяяяяяяя") ? string.Empty : ConfigProxy.AdditionalConfiguration.Users[Number - 1].UserPhone ?? string.Empty; }
            set
            {
                // Stored as given, without a length check, and without touching CodeFlag or
                // update.
                ConfigProxy.AdditionalConfiguration.Users[Number - 1].UserPhone = value;
                OnPropertyChanged("IsChangedUserPhone");
            }
        }

        public string OriginUserPhone
        {
            get { return (ConfigProxyOrig.AdditionalConfiguration.Users[Number - 1].UserPhone == "яяяяяяяяяяяяяяя") ? string.Empty : ConfigProxyOrig.AdditionalConfiguration.Users[Number - 1].UserPhone ?? string.Empty; }
        }

        public bool IsChangedUserPhone
        {
            get { return !UserPhone.Equals(OriginUserPhone); }
        }

        /// <summary>
        /// The getter can write: an Attribute of 255 is reset to 0 in the working model and read as
        /// false, so merely reading this property changes the model.
        /// </summary>
        public bool Group1Rigths
        {
            get
            {
                //Группа 1: зоны + свои зоны (type user == 0)
                if (ConfigProxy.AdditionalConfiguration.Users[Number - 1].Attribute == 255)
                {
                    ConfigProxy.AdditionalConfiguration.Users[Number - 1].Attribute = 0;    //если допгруппы при конфигурации не задавали - обнуляем их
                    return false;
                }
                // Bit 0 of Attribute holds group 1.
                return (ConfigProxy.AdditionalConfiguration.Users[Number - 1].Attribute & 0x01) > 0;
            }
            set
            {
                if (value)
                {
                    ConfigProxy.AdditionalConfiguration.Users[Number - 1].Attribute |= 0x01;
                }
                else
                {
                    // Masking with 0xFE clears only bit 0, so group 2's bit survives.
                    ConfigProxy.AdditionalConfiguration.Users[Number - 1].Attribute &= 0xFE;
                }
                OnPropertyChanged("IsChangedGroup1Rigths");
            }
        
        }

        /// <summary>
        /// Also writes: a 255 in the original snapshot is zeroed as well, so both sides start from
        /// the same value when IsChangedGroup1Rigths compares them.
        /// </summary>
        public bool OriginGroup1Rigths
        {
            //mask for 1-group 0000 0001
            get
            {
                //Группа 1: зоны + свои зоны (type user == 0)
                if (ConfigProxyOrig.AdditionalConfiguration.Users[Number-1].Attribute == 255)
                {
                    ConfigProxyOrig.AdditionalConfiguration.Users[Number-1].Attribute = 0;    //если допгруппы при конфигурации не задавали - обнуляем их
                    return false;
                }
                return (ConfigProxyOrig.AdditionalConfiguration.Users[Number - 1].Attribute & 0x01) > 0;
            }
        }

        public bool IsChangedGroup1Rigths
        {
            get { return !Group1Rigths.Equals(OriginGroup1Rigths); }
        }

        public bool Group2Rigths
        {
            //mask for 2-group 0000 0010
            get
            {
                // Группа 2: зоны 2-4 + свои зоны (type user == 1)
                if (ConfigProxy.AdditionalConfiguration.Users[Number - 1].Attribute == 255)
                {
                    ConfigProxy.AdditionalConfiguration.Users[Number - 1].Attribute = 0;    //если допгруппы при конфигурации не задавали - обнуляем их
                    return false;
                }
                // Bit 1 of Attribute holds group 2; e.g. Attribute 3 makes both group properties
                // true.
                return (ConfigProxy.AdditionalConfiguration.Users[Number - 1].Attribute & 0x02) > 0;
            }
            set
            {
                if (value)
                {
                    ConfigProxy.AdditionalConfiguration.Users[Number - 1].Attribute |= 0x02;
                }
                else
                {
                    // Masking with 0xFD clears only bit 1, so group 1's bit survives.
                    ConfigProxy.AdditionalConfiguration.Users[Number - 1].Attribute &= 0xFD;
                }
                OnPropertyChanged("IsChangedGroup2Rigths");
            }
        }

        public bool OriginGroup2Rigths
        {
            //mask for 2-group 0000 0010
            get
            {
                // Группа 2: зоны 2-4 + свои зоны (type user == 1)
                if (ConfigProxyOrig.AdditionalConfiguration.Users[Number-1].Attribute == 255)
                {
                    ConfigProxyOrig.AdditionalConfiguration.Users[Number-1].Attribute = 0;    //если допгруппы при конфигурации не задавали - обнуляем их
                    return false;
                }
                return (ConfigProxyOrig.AdditionalConfiguration.Users[Number-1].Attribute & 0x02) > 0;
            }
        }

        public bool IsChangedGroup2Rigths
        {
            get { return !Group2Rigths.Equals(OriginGroup2Rigths); }
        }

        #region Implementation of IDataErrorInfo

        /// <summary>
        /// Checks run in order and the first failure wins: pending text must have length 4, then
        /// pass IsDigitValue and int.TryParse, with format failures setting ResultValidationErr to
        /// empty. Then main and duress passwords must differ, and neither may be used by another
        /// slot, each case leaving its own marker.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;

                int i;
                if (columnName == "Password" && !string.IsNullOrEmpty(_tempPassword))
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
                    if (!int.TryParse(_tempPassword, out i))
                    {
                        ResultValidationErr = "";
                        return Language.InvalidCharactersOnlyNumbers;
                    }
                }
                if (columnName == "DuressPassword" && !string.IsNullOrEmpty(_tempDuresPassword))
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
                    if (!int.TryParse(_tempDuresPassword, out i))
                    {
                        ResultValidationErr = "";
                        return Language.InvalidCharactersOnlyNumbers;
                    }
                }

                if (columnName == "Password" || columnName == "DuressPassword")
                {
                    // Each side uses the pending text when one was typed, otherwise the stored
                    // decoded value; typing "1234" as password while the duress password stored is
                    // "1234" gives marker "11111". Both sides must be non-empty.
                    if (((_tempPassword ?? Password) == (_tempDuresPassword ?? DuressPassword)) && !string.IsNullOrEmpty(_tempPassword ?? Password) && !string.IsNullOrEmpty(_tempDuresPassword ?? DuressPassword))
                    {
                        ResultValidationErr = "11111";
                        return Language.PasswordIsUse;
                    }
                    // Reuse is tested on the stored UInt32, not the pending text, so an entry that
                    // was not stored (wrong length) is checked using the previous value.
                    if (columnName == "Password" && IfPswdUse(ConfigProxy.AdditionalConfiguration.Users[Number - 1].Password))
                    {
                        ResultValidationErr = "22222";
                        return Language.PasswordIsUse;
                    }
                    if (columnName == "DuressPassword" && IfPswdUse(ConfigProxy.AdditionalConfiguration.Users[Number - 1].DuresPassword))
                    {
                        ResultValidationErr = "33333";
                        return Language.PasswordIsUse;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Marker of the last duplicate found; UsersConfigViewModel.OnKeyChangedEvent reads it and
        /// resets it.
        /// </summary>
        public string ResultValidationErr;
        /// <summary>
        /// Passes an empty column name, which matches none of the checks, so Error always returns
        /// null.
        /// </summary>
        public string Error { get { return this[""]; } }
        #endregion

        public override void Update()
        {
            UpdateBinding(this);
        }
    }
}
