/*
 * Exposes the common device settings of a configuration proxy to a data-bound view: passwords, the
 * time-sync correction, the alarm button mode and siren timeouts, jamming flags, the SNTP server
 * and the time-sync source. Each editable property reads and writes the working configuration and
 * raises an "IsChanged…" notification. That property compares the current value with the matching
 * "Original…" value, which is read from the proxy's original copy. The time-sync source is held in
 * three radio-style flags. SetTimeSinc derives these flags from the configuration, and their
 * setters write a numeric code back to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Configurator.Lun19.Model;
using System.Text;
using NorbeRex.Lun19.Model.Enum;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun19.ViewModel
{
	public class CommonConfigViewModel : Lun11ViewModelBase, IDataErrorInfo
	{
		/// <summary>
		/// Maps each alarm button mode to its localized label; both directions of the AlarmBtnState
		/// property go through this table.
		/// </summary>
		private static readonly Dictionary<AlarmBtnStateEnum, string> alarmStateDictionary;
		/// <summary>
		/// Backing fields for the time-sync radio buttons and their enabled states; SetTimeSinc
		/// assigns them directly and raises the notifications itself.
		/// </summary>
		private bool _disableTimeSinc;
		private bool _enableBtPcn;
		private bool _enableBtSntp;
		private bool _btNotUse;
		private bool _btPcn;
		private bool _btSntp;

		/// <summary>
		/// Casts the base model on every access, so a model that is not a Lun19ConfigurationProxy
		/// throws InvalidCastException on first use.
		/// </summary>
		private Lun19ConfigurationProxy ConfigProxy
		{
			get { return (Lun19ConfigurationProxy) _model; }
		}

		/// <summary>
		/// The unedited copy of the configuration; every Original… property reads from here.
		/// </summary>
		private Lun19ConfigurationProxy ConfigProxyOrig
		{
			get { return (Lun19ConfigurationProxy)_model.GetOriginalLunConfigurationProxy(); }
		}

		private ReadOnlyCollection<TimeZoneInfo> TimeZonesCollection
		{
			get { return TimeZoneInfo.GetSystemTimeZones(); }
		}

        public List<string> AlarmBtnStates { get; set; }

	    static CommonConfigViewModel()
		{
			alarmStateDictionary = new Dictionary<AlarmBtnStateEnum, string>
			{ 
				{ AlarmBtnStateEnum.Disable, Languages.Language.AlarmButtoOff},
				{ AlarmBtnStateEnum.Alarm, Languages.Language.AlarmButtoSecure},
				{ AlarmBtnStateEnum.Fire, Languages.Language.AlarmButtoFire},
				{ AlarmBtnStateEnum.Medical, Languages.Language.AlarmButtoMed}
			};
	    }

	    /// <summary>
	    /// Reading this property also reruns SetTimeSinc, so the error indexer and
	    /// IsChangedMasterPassword refresh the time-sync buttons too. A stored value of 0 shows as
	    /// empty; any other value has its bytes read back as ASCII characters.
	    /// </summary>
	    public string MasterPassword
		{
			get
			{
				SetTimeSinc();
                return (ConfigProxy.Configuration.CommonConfiguration.MasterPass == 0)
				    ? String.Empty
				    : Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxy.Configuration.CommonConfiguration.MasterPass));
			}

			set
			{
				// A null input is stored as the empty string's encoding, so clearing the field and
				// setting null behave the same.
				ConfigProxy.Configuration.CommonConfiguration.MasterPass = (value ?? String.Empty).ToASCIIByteUIntNew();
				OnPropertyChanged("IsChangedMasterPassword");
			}
		}

		public string AdminPassword
		{
			get
			{
				return (ConfigProxy.Configuration.CommonConfiguration.AdminPass == 0)
				    ? String.Empty
				    : Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxy.Configuration.CommonConfiguration.AdminPass));
			}

			set
			{
				ConfigProxy.Configuration.CommonConfiguration.AdminPass = (value ?? String.Empty).ToASCIIByteUIntNew();
				OnPropertyChanged("IsChangedAdminPassword");
			}
		}

		public bool ConfigWithPassword
		{
			get
			{
				// Only the value 1 counts as true; any other stored byte reads as false, while the
				// setter always writes 0 or 1.
				return ConfigProxy.Configuration.CommonConfiguration.USB_config_wopass == 1; 
			}

			set
			{
				if (!value)
					ConfigProxy.Configuration.CommonConfiguration.USB_config_wopass = 0;
				else
					ConfigProxy.Configuration.CommonConfiguration.USB_config_wopass = 1;
				OnPropertyChanged("IsChangedConfigWithPassword");
			}
		}


		public string OriginalMasterPassword
		{
			get { return (ConfigProxyOrig.Configuration.CommonConfiguration.MasterPass == 0)
                ? String.Empty
                : Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxyOrig.Configuration.CommonConfiguration.MasterPass));}
		}

		public string OriginalAdminPassword
		{
			get {return (ConfigProxyOrig.Configuration.CommonConfiguration.AdminPass == 0)
                ? String.Empty
                : Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxyOrig.Configuration.CommonConfiguration.AdminPass)); }
		}

		public bool IsChangedMasterPassword
		{
			// Compares decoded strings, so two stored numbers that decode to the same text count
			// as unchanged.
			get { return !MasterPassword.Equals(OriginalMasterPassword); }
		}

		public bool IsChangedAdminPassword
		{
			get { return !AdminPassword.Equals(OriginalAdminPassword); }
		}

		public bool OriginalConfigWithPassword
		{
			get { return ConfigProxyOrig.Configuration.CommonConfiguration.USB_config_wopass == 1; }
		}

		/// <summary>
		/// Возможность конфигурировать без указания пароля
		/// </summary>
		public bool IsChangedConfigWithPassword
		{
			get { return !ConfigWithPassword.Equals(OriginalConfigWithPassword); }
		}


		public string SyncTimeCorrection
		{
			get
			{
				return ConfigProxy.Configuration.CommonConfiguration.ARC_tymesync_correction.ToString();
			}

			set
			{
				// Throws FormatException for non-numeric text and OverflowException outside
				// -128..127; for example "-5" is stored as -5, but "200" throws and leaves the
				// stored value unchanged.
				ConfigProxy.Configuration.CommonConfiguration.ARC_tymesync_correction = sbyte.Parse(value);
				OnPropertyChanged("IsChangedSyncTimeCorrection");
			}
		}

		public bool IsChangedSyncTimeCorrection
		{
			get { return !SyncTimeCorrection.Equals(OriginSyncTimeCorrection); }
		}

		public string OriginSyncTimeCorrection
		{
			get { return ConfigProxyOrig.Configuration.CommonConfiguration.ARC_tymesync_correction.ToString(); }
		}

		public CommonConfigViewModel(BaseLun11ConfigurationProxy model):base(model)
		{
			// Builds the offsets "-12" through "12": Range(-12, 25) yields 25 values ending at -12
			// + 24 = 12.
			TimeZones = new List<string>(Enumerable.Range(-12, 25).Select(x => x.ToString()).ToList());
            AlarmBtnStates = new List<string>(alarmStateDictionary.Values);
		    // Sets the time-sync button state from the loaded configuration before the model's
		    // additional data is cloned.
		    SetTimeSinc();
            _model.CloneAdditional();
		}

		public string AlarmBtnState
		{
			get
			{
				string result;
				// A stored byte with no entry in the table shows as the localized "not used" label
				// instead of throwing.
				if (!alarmStateDictionary.TryGetValue((AlarmBtnStateEnum)ConfigProxy.Configuration.AlarmButtonEnable, out result))
				{
					result = Languages.Language.NotUsed;
				}
				// IsWithSiren depends on the same byte, so each read of the label also refreshes
				// that dependent flag.
				OnPropertyChanged("IsWithSiren");
				return result;
			}
			set
			{
				var key = alarmStateDictionary.FindKeyByValue(value);
				// The enum key is narrowed to a byte because the configuration stores the mode in
				// one byte.
				ConfigProxy.Configuration.AlarmButtonEnable = (byte)key;
				OnPropertyChanged("IsChangedAlarmBtnState");
			}
		}

		public bool IsChangedAlarmBtnState
		{
			get { return !AlarmBtnState.Equals(OriginalAlarmBtnState); }
		}

		public ushort SecureTimeout
		{
			get
			{
				return ConfigProxy.Configuration.SecureAlarmSiren;
			}

			set
			{
				ConfigProxy.Configuration.SecureAlarmSiren = value;
				OnPropertyChanged("IsChangedSecureTimeout");
			}
		}

		public bool IsChangedSecureTimeout
		{
			get { return !SecureTimeout.Equals(OriginalSecureTimeout); }
		}

		public ushort OriginalSecureTimeout
		{
			get { return ConfigProxyOrig.Configuration.SecureAlarmSiren; }
		}

		public ushort MedicalTimeout
		{
			get
			{
				return ConfigProxy.Configuration.timeoutMedicalSiren;
			}

			set
			{
				ConfigProxy.Configuration.timeoutMedicalSiren = value;
				OnPropertyChanged("IsChangedMedicalTimeout");
			}
		}

		public bool IsChangedMedicalTimeout
		{
			get { return !MedicalTimeout.Equals(OriginalMedicalTimeout); }
		}

		public ushort OriginalMedicalTimeout
		{
			get { return ConfigProxyOrig.Configuration.timeoutMedicalSiren; }
		}

		public ushort FireTimeout
		{
			get
			{
				return ConfigProxy.Configuration.SecureFireSiren;
			}

			set
			{
				ConfigProxy.Configuration.SecureFireSiren = value;
				OnPropertyChanged("IsChangedFireTimeout");
			}
		}

		public bool IsChangedFireTimeout
		{
			get { return !FireTimeout.Equals(OriginalFireTimeout); }
		}

		public ushort OriginalFireTimeout
		{
			get { return ConfigProxyOrig.Configuration.SecureFireSiren; }
		}

		/// <summary>
		/// Uses the same fallback as AlarmBtnState, so unknown codes on both sides compare as equal
		/// labels.
		/// </summary>
		public string OriginalAlarmBtnState
		{
			get
			{
				string result;
				if (!alarmStateDictionary.TryGetValue((AlarmBtnStateEnum)ConfigProxyOrig.Configuration.AlarmButtonEnable, out result))
				{
					result = Languages.Language.NotUsed;
				}
				return result;
			}
		}


		public List<string> TimeZones { get; set; }


		/// <summary>
		/// Implements IDataErrorInfo: only the two password columns are validated, and both use the
		/// same check, so the admin and master fields show the same message.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				string result = null;
				if (columnName == "MasterPassword")
				{
					// выполняем проверку, только если пользователь уже начал ввод пароля
					if (!String.IsNullOrEmpty(MasterPassword))
					{
						result = CheckIsPswdUse();
					}
				}
				if (columnName == "AdminPassword")
				{
					// выполняем проверку, только если пользователь уже начал ввод пароля
					if (!String.IsNullOrEmpty(AdminPassword))
					{
						result = CheckIsPswdUse();
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Проверить пароль на неиспользование
		/// </summary>
		/// <returns></returns>
		private string CheckIsPswdUse()
		{
			string result = null;
			// проверяем введеный пароль на неиспользование
			if (ConfigProxy.Configuration.CommonConfiguration.AdminPass == ConfigProxy.Configuration.CommonConfiguration.MasterPass)
			{
				result = "Пароли не должны совпадать!";
			}
			return result;
		}

		public string Error
		{
			// Asks the indexer for an empty column name, which matches neither password case, so
			// this always returns null.
			get { return this[""]; }
		}

		public bool DisableJammingSiren
		{
			get
			{
				return ConfigProxy.Configuration.JammingConfiguration.Enable == 1;
			}

			set
			{
				if (!value)
					ConfigProxy.Configuration.JammingConfiguration.Enable = 0;
				else
					ConfigProxy.Configuration.JammingConfiguration.Enable = 1;
				OnPropertyChanged("IsChangedDisableJammingSiren");
			}
		}

		public bool IsChangedDisableJammingSiren
		{
			get { return !DisableJammingSiren.Equals(OriginalDisableJammingSiren); }
		}

		public bool OriginalDisableJammingSiren
		{
			get { return ConfigProxyOrig.Configuration.JammingConfiguration.Enable == 1; }
		}
	
		public bool GSMJammingDetEnable
		{
			get
			{
				return ConfigProxy.Configuration.GSMJammingDetEnable != 0;
			}

			set
			{
				ConfigProxy.Configuration.GSMJammingDetEnable = (byte)(value ? 1 : 0);
				OnPropertyChanged("IsChangedGSMJammingDetEnable");

                // При снятии этой галочки следует понизить соответствующую опцию на вкладке Защита,
                // с которой она жёстко координируется
			    if (! value)
			    {
				    ConfigProxy.Configuration.JammingConfiguration.Enable = 0;
				    OnPropertyChanged("DisableJammingSiren");
			    }
			}
		}

		public bool IsChangedGSMJammingDetEnable
		{
			get { return !GSMJammingDetEnable.Equals(OriginalGSMJammingDetEnable); }
		}

		public bool OriginalGSMJammingDetEnable
		{
			get { return ConfigProxyOrig.Configuration.GSMJammingDetEnable != 0; }
		}

		#region SNTP

		public string SntpIp
		{
			get
			{
			    var charArray = ConfigProxy.Configuration.SntpServer;
				if (charArray == null)
					return string.Empty;

				var str = new string(charArray);
				// The array is filled out to a fixed size, so trailing null characters are
				// stripped before display and comparison.
				return str.RemoveNullTeminateCharacters();
			}

			set
			{
				ConfigProxy.Configuration.SntpServer =
					StringExtensions.ConvertStringToCharArray(value, 32);
				OnPropertyChanged("IsChangedSntpIp");
			}
		}

		public bool IsChangedSntpIp
		{
			get { return !SntpIp.Equals(OriginalSntpIp); }
		}

		public string OriginalSntpIp
		{
			get
			{
				var charArray = ConfigProxyOrig.Configuration.SntpServer;
				if (charArray == null)
					return string.Empty;

				var str = new string(charArray);
				return str.RemoveNullTeminateCharacters();
			}
		}

		public ushort PortSntp
		{
			get
			{
				return ConfigProxy.Configuration.SntpPort;
			}

			set
			{
                ConfigProxy.Configuration.SntpPort = string.IsNullOrEmpty(value.ToString()) ? (ushort)123 : value;
				OnPropertyChanged("IsChangedPortSntp");
			}
		}

		public bool IsChangedPortSntp
		{
			get { return !PortSntp.Equals(OriginalPortSntp); }
		}

		public ushort OriginalPortSntp
		{
			get { return ConfigProxyOrig.Configuration.SntpPort; }
		}
		#endregion

		#region Синхронизация времени

		/// <summary>
		/// Checks whether the stored sync code matches the given button. Code 1 counts only when
		/// WorkMode and PCN_Type are both 0, and code 2 only when either is non-zero. For example,
		/// WorkMode 1 with code 1 matches no case and returns false.
		/// </summary>
		private Boolean GetTimeSynchronization(Int32 value)
		{
			var config = ConfigProxy.Configuration;
			switch (value)
			{
				case 0:
					if (config.CommonConfiguration.ARC_tymesync_enable == 0)
						return true;

					break;

				case 1:
					if ((config.ArcConfiguration.WorkMode == 0) && (config.ArcConfiguration.PCN_Type == 0))
						if (config.CommonConfiguration.ARC_tymesync_enable == 1)
							return true;

					break;

				case 2:
					if ((config.ArcConfiguration.WorkMode != 0) || (config.ArcConfiguration.PCN_Type != 0))
						if (config.CommonConfiguration.ARC_tymesync_enable == 2)
							return true;

					break;
			}
			return false;
		}

		public bool DisableTimeSinc
		{
			get { return _disableTimeSinc; }
			set {_disableTimeSinc = value; }
		}

		public bool EnableBtPcn
		{
			get { return _enableBtPcn; }
			set { _enableBtPcn = value; }
		}

		public bool EnableBtSntp
		{
			get { return _enableBtSntp; }
			set { _enableBtSntp = value; }
		}

		/// <summary>
		/// The three flags act as one radio group. Setting one to true clears the other two and
		/// writes the sync code: 0 for none, 1 for PCN, 2 for SNTP. Setting a flag to false writes
		/// nothing, and the nested false assignments do not cascade further.
		/// </summary>
		public bool BtNotUse
		{
			get { return _btNotUse; }
			set { 
					_btNotUse = value;
					if (_btNotUse)
					{
						BtPcn = false;
						BtSntp = false;
						ConfigProxy.Configuration.CommonConfiguration.ARC_tymesync_enable = 0;
					}
				}
			}

		public bool BtPcn
		{
			get { return _btPcn; }
			set 
			{
				_btPcn = value;
				if (_btPcn)
				{
					BtNotUse = false;
					BtSntp = false;
					ConfigProxy.Configuration.CommonConfiguration.ARC_tymesync_enable = 1;
				}
				
			}
		}

		public bool BtSntp
		{
			get { return _btSntp; }
			set 
			{
				_btSntp = value;
				if (_btSntp)
				{
					BtNotUse = false; 
					BtPcn = false;
					ConfigProxy.Configuration.CommonConfiguration.ARC_tymesync_enable = 2;
				}
			}
		}

		/// <summary>
		/// The PCN button is enabled only when WorkMode and PCN_Type are both 0; otherwise only
		/// SNTP is enabled. DisableTimeSinc is always set true here.
		/// </summary>
		private void SetTimeSinc()
		{
			var arcConfig = ConfigProxy.Configuration.ArcConfiguration;
			if ((arcConfig.WorkMode == 0) && (arcConfig.PCN_Type == 0))
			{
				_enableBtPcn = true;
				_enableBtSntp = false;
				OnPropertyChanged("EnableBtPcn");
				OnPropertyChanged("EnableBtSntp");
			}
			else
			{
				_enableBtPcn = false;
				_enableBtSntp = true;
				OnPropertyChanged("EnableBtPcn");
				OnPropertyChanged("EnableBtSntp");
			}
			_disableTimeSinc = true;
			OnPropertyChanged("DisableTimeSinc");
			// If the stored code matches none of the three cases, for example code 1 while the ARC
			// mode is non-zero, the radio flags keep their previous values.
			if (GetTimeSynchronization(0))
			{
				_btNotUse = true;
				_btPcn = _btSntp = false;
				OnPropertyChanged("BtNotUse");
				OnPropertyChanged("BtPcn");
				OnPropertyChanged("BtSntp");
			}
			else if (GetTimeSynchronization(1))
			{
				_btPcn = true;
				_btSntp = _btNotUse = false;
				OnPropertyChanged("BtNotUse");
				OnPropertyChanged("BtPcn");
				OnPropertyChanged("BtSntp");
			}
			else if (GetTimeSynchronization(2))
			{
				_btSntp = true;
				_btNotUse = _btPcn = false;
				OnPropertyChanged("BtNotUse");
				OnPropertyChanged("BtPcn");
				OnPropertyChanged("BtSntp");
			}
		}
		#endregion

		public bool IsWithSiren
		{
			get
			{
				var alarmActive = ConfigProxy.Configuration.AlarmButtonEnable;

				// Only mode codes 1 and 2 allow the siren option; codes 0 and 3 or unknown values
				// hide it.
				return (alarmActive == 1) || (alarmActive == 2);
			}
		}

		public bool WithSiren
		{
			get
			{
				// As with the other byte flags, only 1 reads as true, and the setter writes 1 or
				// 0.
				return ConfigProxy.Configuration.ButtonWithSiren == 1;
			}

			set
			{
				ConfigProxy.Configuration.ButtonWithSiren = (byte) (value ? 1 : 0);
				OnPropertyChanged("IsChangedWithSiren");
			}
		}

		public bool OriginalWithSiren
		{
			get { return ConfigProxyOrig.Configuration.ButtonWithSiren == 1; }
		}

		/// <summary>
		/// Follows the same pattern as the other IsChanged properties: the WithSiren setter raises
		/// this notification so the view re-reads the comparison.
		/// </summary>
		public bool IsChangedWithSiren
		{
			get { return !WithSiren.Equals(OriginalWithSiren); }
		}
	}
}
