/*
 * Edits one user slot of a protection group: an iButton key, a four-digit regular code and a
 * four-digit duress code. All three are stored in the group's row of the additional
 * configuration's password table, each with an Original twin and an IsChanged flag. Typed code
 * text is kept in temporary fields, so IDataErrorInfo can report length and digit errors even for
 * text that was not stored. Validation then checks the stored codes for clashes with the group's
 * other codes. The Read Key command runs the supplied read delegate on a background task and
 * writes the returned key into ButtonKey.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class KeyViewModel : DecoratorViewModelBase, System.ComponentModel.IDataErrorInfo
    {
		//= от набранного
		String _tempPassword;
		/// <summary>
		/// Raw text last typed into ForceUserCode. Like _tempPassword, it is kept whether or not it
		/// was stored, so validation sees exactly what was entered.
		/// </summary>
		String _tempDuresPassword;
		/// <summary>
		/// Set by the validation indexer and the code setters, either to an empty string or to a
		/// fixed marker. A passing check does not clear it.
		/// </summary>
		public string ResultValidationErr = null;

	    /// <summary>
	    /// The owning group; its Number selects the row in GroupPasswords for every code this slot
	    /// reads or writes.
	    /// </summary>
	    private readonly GroupViewModel _group;

	    private Lun11M3ConfigurationProxy ConfigProxy
	    {
		    get { return _model as Lun11M3ConfigurationProxy; }
	    }

        private Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy; }
        }






	    //==================================
	    //    ключи
	    //==================================

#region ====== --- user codes ------------------------


		private void SetUserCode(int number, string value)
	    {
			// Blank input is stored as UInt32.MaxValue, which reads back as blank. Any other text
			// is packed with ToASCIIByteUIntNew.
			if(String.IsNullOrEmpty(value)) ConfigProxy.AdditionalConfiguration.GroupPasswords[_group.Number - 1].UserPasswords[number] = UInt32.MaxValue;
			else ConfigProxy.AdditionalConfiguration.GroupPasswords[_group.Number - 1].UserPasswords[number] = value.ToASCIIByteUIntNew();
	    }


	    private string GetUserCode(int number)
	    {
		    var ret = ConfigProxy.AdditionalConfiguration.GroupPasswords[_group.Number - 1].UserPasswords[number];
			// Both UInt32.MaxValue and 0 read as no code.
			return (ret != UInt32.MaxValue && ret != 0)  ? ret.ToNumString() : string.Empty;
	    }


		//  0 -- не используется
		//  1 -- используется
		//  IfPswdUse( configuration, UserPasswords[], -1)
		bool IfPswdUse(AdditionalLun11M3Configuration cnfg, UInt32 pswd, int nN)
		{
			// Looks for pswd among the group's 32 user slots (regular codes at 0 to 15, duress
			// codes at 16 to 31), skipping the slot at Number + nN, and then compares it with the
			// group's admin and fire codes. For key 3, the regular check passes nN = -1 and skips
			// slot 2, and the duress check passes 15 and skips slot 18; in both cases that is the
			// slot holding pswd. Blank codes (0 or 0xFFFFFFFF) never count as in use.
			int idG = _group.Number - 1;
			if(pswd == 0) return false;
			if(pswd == 0xFFFFFFFF) return false;
			for(int i=0; i<32; ++i)
			{
				if(i == (Number + nN) ) continue;
				if(cnfg.GroupPasswords[idG].UserPasswords[i] == pswd) return true;
			}
			if(cnfg.GroupPasswords[idG].AdminPassword == pswd) return true;
			if(cnfg.GroupPasswords[idG].FirePassword  == pswd) return true;
			return false;
		}

#endregion









        //Create our Read Key Command:
        public Func<UInt32> OnReadKey
        {
            get;
            private set;
        }

        private bool _canReadKey;
        private bool CanReadKey()
        {
            return _canReadKey;
        }

        private CommandViewModel _readKeyCommand;

        public CommandViewModel ReadKey
        {
            // Created on first access. The command can run only while _canReadKey is true.
            get { return _readKeyCommand ?? (_readKeyCommand = new CommandViewModel(Language.ReadKey, new RelayCommand(param => DoReadKey(), param => CanReadKey()))); }
        }

        private void DoReadKey()
        {
            if (OnReadKey == null)
                return;

            // Disables the command while the read is being started.
            _canReadKey = false;

            try
            {
                // The device read runs on a pool thread. The continuation ignores faults and reads
                // of UInt32.MaxValue or 0; otherwise it stores the key as hex text through
                // ButtonKey.
                Task<UInt32>.Factory.StartNew(() => OnReadKey()).Continue(
                    innerTask =>
                    {
                        if (innerTask == null || innerTask.IsFaulted)
                            return;

                        var key = innerTask.Result;
                        if (key == UInt32.MaxValue || key == 0)
                            return;

                        ButtonKey = key.ToString("X");
                        OnPropertyChanged("ButtonKey");
                        _canReadKey = true;
                    })
                    .LogExceptions();
            }
            finally
            {
                // Runs right after the task is queued, before the read completes. The continuation
                // sends its own notification when a key arrives.
                OnPropertyChanged("ButtonKey");
                _canReadKey = true;
            }
        }

	    private VariablesGglobal _varG;
        public KeyViewModel(VariablesGglobal varG, Lun11M3ConfigurationProxy model, GroupViewModel group, Func<UInt32> onReadKey)
			: base(model)
            {
                _varG = varG;
				_group = group;

				// OnReadKey is still null at this point, so adding the argument simply stores it.
				if (onReadKey != null && OnReadKey == null) OnReadKey += onReadKey;

                // Without a read delegate, the Read Key command stays disabled.
                _canReadKey = OnReadKey != null;
            }
		
#region --- определяем порядок селекта ----------------

		public event EventHandler<GenericEventArgs<int>> OnKeyChanged;

		private RelayCommand _mouseLeftButtonUpCommand;

		public RelayCommand MouseLeftButtonUpCommand
		{
			get
			{
				return _mouseLeftButtonUpCommand ??
				       (_mouseLeftButtonUpCommand = new RelayCommand(p =>
				                                                     {
					                                                     if (OnKeyChanged != null)
					                                                     {
						                                                     // Only when a handler is attached: the 1-based slot
						                                                     // number is recorded in the shared mode-G variables,
						                                                     // and the handler receives the 0-based index.
						                                                     _varG.TmpCodeNew = Number;
						                                                     OnKeyChanged(this, new GenericEventArgs<int>(Number - 1));
					                                                     }
				                                                     }));
			}
		}
#endregion --------------------------------------------


		#region ключ iButton ---------------------------

		public byte Number
		{
			get;
			set;
		}

		public String ButtonKey
		{
			get
			{
				// Keys are indexed 0 to 15 by Number - 1 and shown as upper-case hex without
				// leading zeros. UInt32.MaxValue and 0 show as blank.
				var ret = ConfigProxy.AdditionalConfiguration.GroupPasswords[_group.Number - 1].IButtonKeys[Number-1];
				return ( ret != UInt32.MaxValue && ret != 0) ? ret.ToString("X") : String.Empty;
			}
			set 
			{ 
				// Blank input stores UInt32.MaxValue. Any other input must be hex text that fits
				// in 32 bits, otherwise UInt32.Parse throws a FormatException or
				// OverflowException. For example, "1A2B" stores 0x1A2B.
				ConfigProxy.AdditionalConfiguration.GroupPasswords[_group.Number - 1].IButtonKeys[Number - 1] = 
						String.IsNullOrEmpty(value) ? UInt32.MaxValue : UInt32.Parse(value, NumberStyles.AllowHexSpecifier);

				OnPropertyChanged("IsChangedButtonKey");
			}
		}

		public String OriginalButtonKey
		{
			get
			{
				var ret = ConfigProxyOrig.AdditionalConfiguration.GroupPasswords[_group.Number - 1].IButtonKeys[Number - 1];
				return (ret != UInt32.MaxValue && ret != 0) ? ret.ToString("X") : String.Empty;
			}
		}

		public bool IsChangedButtonKey { get { return !ButtonKey.Equals(OriginalButtonKey); } }

		#endregion



		#region простой пароль -------------------------

		public String UserCode
		{
			get { return GetUserCode(Number-1); }
			set
			{
				_tempPassword = value;
				// Only four digits or an empty string reach the configuration. Any other text is
				// kept only in _tempPassword, so the stored code stays as it was and the
				// validation indexer reports the error.
				if((value.Length == 4 && value.IsDigitValue()) || value.Length == 0)
				{
					SetUserCode(Number - 1, value);
					// CodeFlag is set to 1 for a regular code; the duress setter sets it to 2.
					_varG.CodeFlag = 1;
					if (value.Length == 0) ResultValidationErr = String.Empty;
				}
				OnPropertyChanged("IsChangedUserCode");
			}
		}

		public String OriginalUserCode
		{
			get
			{
				var ret = ConfigProxyOrig.AdditionalConfiguration.GroupPasswords[_group.Number - 1].UserPasswords[Number - 1];
				return (ret != UInt32.MaxValue && ret != 0) ? ret.ToNumString() : string.Empty;
			}
		}

		public bool IsChangedUserCode { get { return !UserCode.Equals(OriginalUserCode); } }

#endregion



		#region пароль -  DURESS -------------------------

		public String ForceUserCode
		{
			// Duress codes sit 16 slots after the regular ones: Number + 15 maps key 1 to slot 16
			// and key 16 to slot 31.
			get { return GetUserCode(Number + 15); }
			set
			{
				_tempDuresPassword = value;
				if((value.Length == 4 && value.IsDigitValue()) || value.Length == 0)
				{
					SetUserCode(Number + 15, value);
					_varG.CodeFlag = 2;
					if(value.Length == 0) ResultValidationErr = String.Empty;
				}
				OnPropertyChanged("IsChangedForceUserCode");
			}
		}

		public String OriginalForceUserCode
		{
			get
			{
				var ret = ConfigProxyOrig.AdditionalConfiguration.GroupPasswords[_group.Number - 1].UserPasswords[Number + 15];
				return (ret != UInt32.MaxValue && ret != 0) ? ret.ToNumString() : string.Empty;
			}
		}

		public bool IsChangedForceUserCode { get { return !ForceUserCode.Equals(OriginalForceUserCode); } }

		#endregion




		//==============================================
		//   проверка числовых паролей
		//==============================================

		#region IDataErrorInfo Members
		public string this[string columnName]
		{
			get
			{
				// Checks run in a fixed order and the first failure wins. First comes the format
				// of the typed regular or duress text, then the two typed codes being equal, then
				// a stored code matching another code of the group, and last a duress code with no
				// regular code.
				String result = null;

				#region --- проверки паролей -------------

				if ((columnName == "UserCode") && (!String.IsNullOrEmpty(_tempPassword)))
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
					int temp;
					if (!int.TryParse(_tempPassword, out temp))
					{
						ResultValidationErr = "";
						return Language.InvalidCharactersOnlyNumbers;
					}				
				}

				if ((columnName == "ForceUserCode") && (!String.IsNullOrEmpty(_tempDuresPassword)))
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
					int temp;
					if (!int.TryParse(_tempDuresPassword, out temp))
					{
						ResultValidationErr = "";
						return Language.InvalidCharactersOnlyNumbers;
					}
				}


				if ((columnName == "UserCode") || (columnName == "ForceUserCode"))
				{
					// Compares the typed texts, so entering 1234 for both the regular and the
					// duress code is rejected.
					if ((_tempPassword == _tempDuresPassword) && (!String.IsNullOrEmpty(_tempPassword)) && (!String.IsNullOrEmpty(_tempDuresPassword)))
					{
						ResultValidationErr = "11111";
						return Language.PasswordIsUse;
					}

					// The clash checks below use the stored codes, not the typed text. Text that
					// the setter rejected is therefore tested as the old stored value.
					var cnfg = ConfigProxy.AdditionalConfiguration;

					if (columnName == "UserCode")
						if (IfPswdUse(cnfg, cnfg.GroupPasswords[_group.Number - 1].UserPasswords[Number-1], -1))
						{
							ResultValidationErr = "22222";
							return Language.PasswordIsUse;
						}

					if (columnName == "ForceUserCode")
						if (IfPswdUse(cnfg, cnfg.GroupPasswords[_group.Number - 1].UserPasswords[Number+15], 15))
						{
							ResultValidationErr = "33333";
							return Language.PasswordIsUse;
						}

					UInt32 user = cnfg.GroupPasswords[_group.Number - 1].UserPasswords[Number-1];
					UInt32 dur  = cnfg.GroupPasswords[_group.Number - 1].UserPasswords[Number+15];

					// A duress code set while the regular code is blank (UInt32.MaxValue or 0) is
					// rejected. This runs under both column names.
					if(((user == UInt32.MaxValue) || (user == 0)) && (dur < UInt32.MaxValue) && (dur != 0))
					{
						ResultValidationErr = "33333";
						return Language.MustBeRegularPasswordOrPair;
					}
				}
				#endregion
				
				return result;
            } // ---- iDataErrorInfo
		}

		public string Error
		{
			// Calls the indexer with an empty column name, which matches none of the checks, so
			// Error is always null.
			get { return this[""]; }
		}
		#endregion //IDataErrorInfo Members

		}

}
