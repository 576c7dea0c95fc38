/*
 * Exposes one key slot of a group for editing. The user code, forced user code and key value are
 * read from and written straight into the group's password arrays in the configuration model. Each
 * value is compared with the same slot in the original configuration to report whether it changed.
 * Empty text is stored as uint.MaxValue, and both uint.MaxValue and 0 read back as empty. A read
 * command runs the supplied key-reading function on a background task, and the data-error indexer
 * checks that both codes parse as integers.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Configurator.CommonViewModel;

using NorbeRex.Lun11.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;

using Languages;

namespace NorbeRex.Lun11.ViewModel
{
	public class KeyViewModel : DecoratorViewModelBase, IDataErrorInfo
	{
		#region Private fields

		/// <summary>
		/// Group whose Number, minus one, selects the GroupPasswords entry for every read and write
		/// here.
		/// </summary>
		private readonly GroupViewModel _group;

		private RelayCommand _mouseLeftButtonUpCommand;


		/// <summary>
		/// Enables the read command; cleared while a read is being started.
		/// </summary>
		private bool _canReadKey;
		private CommandViewModel _readKeyCommand;

		#endregion


		#region Events

		/// <summary>
		/// Событие, возникающее при выполнении команды <see cref="MouseLeftButtonUpCommand"/>.
		/// </summary>
		public event EventHandler<GenericEventArgs<int>> OnKeyChanged;

		#endregion

		#region Public properties

		#region Number

		/// <summary>
		/// One-based slot number. For Number 1 the user code is UserPasswords[0], the forced code
		/// is UserPasswords[16] and the key is IButtonKeys[0].
		/// </summary>
		public byte Number { get; set; }

		#endregion
		
		#region UserCode

		public string UserCode
		{
			get { return GetUserCode(Number - 1); }
			set
			{
				SetUserCode(Number - 1, value);
				// Only the comparison flag is notified here, so bound change markers refresh after
				// the model is written.
				OnPropertyChanged("IsChangedUserCode");
			}
		}

		#endregion

		#region MouseLeftButtonUpCommand

		public RelayCommand MouseLeftButtonUpCommand
		{
			get
			{
				return _mouseLeftButtonUpCommand ?? (_mouseLeftButtonUpCommand = new RelayCommand(p =>
				{
					if (OnKeyChanged != null)
					{
						// Handlers receive the zero-based index, so Number 3 yields 2.
						OnKeyChanged(this, new GenericEventArgs<int>(Number - 1));
					}
				}));
			}
		}

		#endregion

		#region ButtonKey

		public string OriginalButtonKey
		{
			get
			{
				var value = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).AdditionalConfiguration.GroupPasswords[_group.Number - 1].IButtonKeys[Number - 1];
				// The key is shown as uppercase hex without a prefix, so 255 becomes "FF".
				return (value == uint.MaxValue || value == 0) ? string.Empty : value.ToString("X");
			}
		}

		/// <summary>
		/// Исходный принудительный код пользователя.
		/// </summary>
		public string OriginalForceUserCode
		{
			get
			{
				// Forced codes sit 16 places after the user codes in the same array, at Number +
				// 15.
				var value = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).AdditionalConfiguration.GroupPasswords[_group.Number - 1].UserPasswords[Number + 15];
				return (value == uint.MaxValue || value == 0) ? string.Empty : value.ToNumString();
			}
		}

		/// <summary>
		/// Исходный пользовательский код.
		/// </summary>
		public string OriginalUserCode
		{
			get
			{
				var value = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).AdditionalConfiguration.GroupPasswords[_group.Number - 1].UserPasswords[Number - 1];
				return (value == uint.MaxValue || value == 0) ? string.Empty : value.ToNumString();
			}
		}

		/// <summary>
		/// <see cref="ButtonKey"/> не равна <see cref="OriginalButtonKey"/>.
		/// </summary>
		public bool IsChangedButtonKey
		{
			get { return !ButtonKey.Equals(OriginalButtonKey); }
		}

		/// <summary>
		/// <see cref="ForceUserCode"/> не равна <see cref="OriginalForceUserCode"/>.
		/// </summary>
		public bool IsChangedForceUserCode
		{
			get { return !ForceUserCode.Equals(OriginalForceUserCode); }
		}

		/// <summary>
		/// <see cref="UserCode"/> не равна <see cref="OriginalUserCode"/>.
		/// </summary>
		public bool IsChangedUserCode
		{
			get { return !UserCode.Equals(OriginalUserCode); }
		}

		#endregion

		#endregion

		#region Constructors

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="model">Модель представления.</param>
		/// <param name="group">Модель представления группы.</param>
		/// <param name="onReadKey">Функция, извлекающая ключ из контроллера.</param>
		public KeyViewModel(Lun11ConfigurationProxy model, GroupViewModel group, Func<uint> onReadKey)
			: base(model)
		{
			_group = group;
			// OnReadKey is always null during construction, so a non-null onReadKey is always
			// attached.
			if (onReadKey != null && OnReadKey == null)
			{
				OnReadKey += onReadKey;
			}
			// Without a reader function the read command stays disabled.
			_canReadKey = OnReadKey != null;
		}

		#endregion

		#region Private methods

		private void SetUserCode(int number, string value)
		{
			// Null or empty input is stored as uint.MaxValue, which GetUserCode turns back into an
			// empty string.
			if (string.IsNullOrEmpty(value))
			{
				((Lun11ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[_group.Number - 1].UserPasswords[number] = uint.MaxValue;
			}
			else
			{
				((Lun11ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[_group.Number - 1].UserPasswords[number] = value.ToASCIIByteUIntNew();
			}
		}

		private string GetUserCode(int number)
		{
			var value = ((Lun11ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[_group.Number - 1].UserPasswords[number];
			// Both 0 and uint.MaxValue count as unset and read back as empty.
			return (value == uint.MaxValue || value == 0) ? string.Empty : value.ToNumString();
		}

		#endregion

		#region Public methods

		public string ForceUserCode
		{
			get { return GetUserCode(Number + 15); }
			set
			{
				SetUserCode(Number + 15, value);
				OnPropertyChanged("IsChangedForceUserCode");
			}
		}

		#endregion

		#region ReadKey

		/// <summary>
		/// Функция извлечения ключа из контроллера
		/// </summary>
		public Func<uint> OnReadKey { get; private set; }

		private bool CanReadKey()
		{
			return _canReadKey;
		}

		/// <summary>
		/// Команда выполнения чтения ключа.
		/// </summary>
		public CommandViewModel ReadKey
		{
			get
			{
				return _readKeyCommand ?? (_readKeyCommand = new CommandViewModel(Language.ReadKey, new RelayCommand(param => DoReadKey(), param => CanReadKey())));
			}
		}

		private void DoReadKey()
		{
			if (OnReadKey == null) return;
			_canReadKey = false;
			try
			{
				// The continuation runs after the reader returns. A faulted task or a result of 0
				// or uint.MaxValue leaves the stored key unchanged.
				System.Threading.Tasks.Task<uint>.Factory.StartNew(() => OnReadKey.Invoke()).Continue(innerTask =>
				{
					if (innerTask == null || innerTask.IsFaulted)
					{
						return;
					}
					var key = innerTask.Result;
					if (key == uint.MaxValue || key == 0)
					{
						return;
					}
					// The setter parses this hex text back into the same number, so a read of 4660
					// stores "1234" and then 4660 again.
					ButtonKey = key.ToString("X");
					OnPropertyChanged("ButtonKey");
					_canReadKey = true;
				}).LogExceptions();
			}

			finally
			{
				// The finally block runs as soon as the task is started, not when the read ends.
				// The flag is therefore re-enabled and ButtonKey notified straight away.
				OnPropertyChanged("ButtonKey");
				_canReadKey = true;
			}
		}

		#endregion

		#region ButtonKey

		public string ButtonKey
		{
			get
			{
				var value = ((Lun11ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[_group.Number - 1].IButtonKeys[Number - 1];
				return (value == uint.MaxValue || value == 0) ? string.Empty : value.ToString("X");
			}
            set
			{
				((Lun11ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[_group.Number - 1].IButtonKeys[Number - 1] = string.IsNullOrEmpty(value) ? uint.MaxValue : uint.Parse(value, NumberStyles.AllowHexSpecifier);
                OnPropertyChanged("IsChangedButtonKey");
            }
		}

		#endregion

		#region IDataErrorInfo

		public string this[string columnName]
		{
			get
			{
				string error = null;

				int tempInt;
				// Validation checks the read-back text of the model value. A string that
				// int.TryParse rejects, such as one that overflows int, yields the localized
				// error.
				if (columnName == "ForceUserCode" && !string.IsNullOrEmpty(ForceUserCode))
				{
					if (!int.TryParse(ForceUserCode, out tempInt))
					{
						error = Language.InvalidCharactersAllowedNum;
					}
				}
				if (columnName == "UserCode" && !string.IsNullOrEmpty(UserCode))
				{
					if (!int.TryParse(UserCode, out tempInt))
					{
						error = Language.InvalidCharactersAllowedNum;
					}
				}
				return error;
			}
		}
		public string Error
		{
			get
			{
				// An empty column name matches neither check, so this always returns null.
				return this[""];
			}
		}

		#endregion

	}
}
