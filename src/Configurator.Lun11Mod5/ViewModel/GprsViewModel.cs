/*
 * Edits the GPRS settings of one SIM, chosen by m_SimNumber from the base class. The settings are
 * APN credentials, server addresses and ports, retry values, the update APN, the video socket and
 * the protocol choice. As in the other configuration views, setters write the live proxy and
 * announce an IsChanged property. Original properties read the original proxy, mostly returning
 * empty text or 0 when it is absent. Server addresses are stored twice: as 32-character arrays in
 * GsmSockets and as strings in the SIM sockets, with getters preferring the array. A selected
 * operator preset can be copied into the fields by the ReadOperatorSettings command. Turning GPRS
 * off also clears the alternative test mode and can switch off the Dozor settings when both SIMs
 * are off.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun11Mod5.ViewModel
{
	/// <summary>
	/// Настройки GPRS
	/// </summary>
	public class GprsViewModel : SimBaseViewModel
	{

		/// <summary>
		/// Операторы связи
		/// </summary>
		public ObservableCollection<OperatorViewModel> m_Operators;
		/// <summary>
		/// Команда для операции чтения настроек GPRS
		/// </summary>
		protected CommandViewModel _mReadOperatorSettings;
		/// <summary>
		/// Backing field written by the OperatorName setter; the getter overwrites it on every
		/// read.
		/// </summary>
		private List<string> _operatorName;
		private Lun11m5ConfigurationProxy ConfigProxy
		{
			get
			{
				return _model as Lun11m5ConfigurationProxy;
			}
		}

		private Lun11m5ConfigurationProxy ConfigProxyOrig
		{
			get
			{
				return _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy;
			}
		}

		#region IsGPRSRoamingAllowed

		public bool GPRSRoaming
		{
			get
			{
				// Roaming is bit 1 (mask 2) of the SIM's GPRS WorkSettings; bit 0 of the same byte
				// is the Enabled flag.
				return 2 == (ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 2);
			}
			set
			{
				// Clearing ANDs with 253, so only bit 1 changes; for example 0x03 becomes 0x01 and
				// GPRS stays enabled.
				if (value)
					ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings |= 2;
				else
					ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings &= 253;
				OnPropertyChanged("IsChangedGPRSRoaming");
			}
		}

		public bool IsChangedGPRSRoaming
		{
			get
			{
				return (!GPRSRoaming.Equals(OriginalGPRSRoaming));
			}
		}

		public bool OriginalGPRSRoaming
		{
			get
			{
				return 2 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 2);
			}
		}

		#endregion IsGPRSRoamingAllowed

		#region FirstIP

		public virtual string FirstIP
		{
			get
			{
				// Uses the null-terminated character array when it exists and falls back to the
				// SIM socket's string only while the array is null; trailing terminator characters
				// are stripped from the array form.
				return ConfigProxy.Configuration.GsmSockets[m_SimNumber].PcnDomainName[0].IP == null ? ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].IP :
					new string(ConfigProxy.Configuration.GsmSockets[m_SimNumber].PcnDomainName[0].IP)
					.RemoveNullTeminateCharacters();
			}
			set
			{
				// Writes both stores so the array, fixed at 32 characters, and the SIM socket
				// string agree after an edit.
				ConfigProxy.Configuration.GsmSockets[m_SimNumber].PcnDomainName[0].IP =
					value.ConvertStringToCharArray(32U);
				ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].IP = value;
				OnPropertyChanged("IsChangedFirstIP");
			}
		}
		#endregion FirstIP
		#region SecondIP

		public virtual string SecondIP
		{
			get
			{
				return ConfigProxy.Configuration.GsmSockets[m_SimNumber].PcnDomainName[1].IP == null ? ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].IP :
					new string(ConfigProxy.Configuration.GsmSockets[m_SimNumber].PcnDomainName[1].IP)
					.RemoveNullTeminateCharacters();
			}
			set
			{
				ConfigProxy.Configuration.GsmSockets[m_SimNumber].PcnDomainName[1].IP =
					value.ConvertStringToCharArray(32U);
				ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].IP = value;
				OnPropertyChanged("IsChangedSecondIP");
			}
		}
		#endregion SecondIP
		#region ThirdIP

		public string ThirdIP
		{
			get
			{
				return ConfigProxy.Configuration.GsmSockets[m_SimNumber].VideoDomainName.IP == null ? ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].IP :
					new string(ConfigProxy.Configuration.GsmSockets[m_SimNumber].VideoDomainName.IP)
					.RemoveNullTeminateCharacters();
			}
			set
			{
				// Only the video character array is written; Sockets[2].IP keeps its old value, so
				// once the array exists the getter no longer reads the socket string.
				ConfigProxy.Configuration.GsmSockets[m_SimNumber].VideoDomainName.IP =
					value.ConvertStringToCharArray(32U);
				OnPropertyChanged("IsChangedThirdIP");
			}
		}
		#endregion

		#region FirstPort

		public string FirstPort
		{
			get
			{
				return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Port;
			}
			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Port = value;
				OnPropertyChanged("IsChangedFirstPort");
			}
		}
		#endregion FirstPort
		#region SecondPort

		public string SecondPort
		{
			get
			{
				return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Port;
			}
			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Port = value;
				OnPropertyChanged("IsChangedSecondPort");
			}
		}
		#endregion SecondPort
		#region ThirdPort

		public string ThirdPort
		{
			get
			{
				return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].Port;
			}
			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].Port = value;
				OnPropertyChanged("IsChangedThirdPort");
			}
		}

		#endregion

		#region APN

		public string APN
		{
			get
			{
				return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Name;
			}
			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Name = value;
				OnPropertyChanged("IsChangedAPN");
			}
		}
		#endregion APN
		#region UserName

		public string UserName
		{
			get
			{
				return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName;
			}
			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName = value;
				OnPropertyChanged("IsChangedUserName");
			}
		}
		#endregion UserName
		#region Password

		public string Password
		{
			get
			{
				return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Password;
			}
			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Password = value;
				OnPropertyChanged("IsChangedPassword");
			}
		}
		#endregion Password
		/// <summary>
		/// Количество попыток обращения
		/// </summary>
		public byte CountAttempts
		{
			get
			{
				return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.AttemptCount;
			}
			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.AttemptCount = value;
				OnPropertyChanged("IsChangedCountAttempts");
			}
		}
		/// <summary>
		/// Таймаут на подтверждение звонка
		/// </summary>
		public byte ConfirmationTimeout
		{
			get
			{
				return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout;
			}
			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout = value;
				OnPropertyChanged("IsChangedConfirmationTimeout");
			}
		}

		/// <summary>
		/// The update APN fields live in GprsUpdates, indexed by SIM number like the main APN.
		/// </summary>
		public string UpdateApn
		{
			get
			{
				return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Name;
			}
			set
			{
				ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Name = value;
				OnPropertyChanged("IsChangedUpdateApn");
			}
		}

		public string UpdateUserName
		{
			get
			{
				return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.UserName;
			}
			set
			{
				ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.UserName = value;
				OnPropertyChanged("IsChangedUpdateUserName");
			}
		}

		public string UpdatePassword
		{
			get
			{
				return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Password;
			}
			set
			{
				ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Password = value;
				OnPropertyChanged("IsChangedUpdatePassword");
			}
		}

		#region FirstIP

		public virtual string OriginalFirstIP
		{
			get
			{
				// Mirrors FirstIP against the original snapshot, with the same array-first,
				// socket-string-fallback order.
				return ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].PcnDomainName[0].IP == null
					? (ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].IP : string.Empty) :
					new string(ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].PcnDomainName[0].IP)
					.RemoveNullTeminateCharacters();
			}
		}
		#endregion FirstIP
		#region SecondIP

		public virtual string OriginalSecondIP
		{
			get
			{
				return ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].PcnDomainName[1].IP == null
					? (ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[1].IP : string.Empty) :
					new string(ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].PcnDomainName[1].IP)
					.RemoveNullTeminateCharacters();
			}
		}
		#endregion

		#region APN
		public string OriginalAPN
		{
			get
			{
				return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.Name : string.Empty;
			}
		}
		#endregion APN

		#region FirstPort

		public string OriginalFirstPort
		{
			get
			{
				return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].Port : string.Empty;
			}
		}
		#endregion FirstPort

		#region SecondPort

		public string OriginalSecondPort
		{
			get
			{
				return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[1].Port : string.Empty;
			}
		}
		#endregion SecondPort

		#region UserName
		public string OriginalUserName
		{
			get
			{
				return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName : string.Empty;
			}
		}
		#endregion UserName

		#region Password
		public string OriginalPassword
		{
			get
			{
				return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.Password : string.Empty;
			}
		}
		#endregion Password

		/// <summary>
		/// Количество попыток обращения
		/// </summary>
		public byte OriginalCountAttempts
		{
			get
			{
				// Returns 0 when there is no original snapshot, so any nonzero live value then
				// shows as changed.
				return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.AttemptCount : (byte)0;
			}
		}

		public byte OriginalConfirmationTimeout
		{
			get
			{
				return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout : (byte)0;
			}
		}

		public string OriginalUpdateApn
		{
			get
			{
				return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.Name : string.Empty;
			}
		}

		public string OriginalUpdateUserName
		{
			get
			{
				return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.UserName : string.Empty;
			}
		}

		public string OriginalUpdatePassword
		{
			get
			{
				return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.Password : string.Empty;
			}
		}
		#region WhetherChanged
		public bool IsChangedFirstIP
		{
			get
			{
				return (!FirstIP.Equals(OriginalFirstIP));
			}
		}

		public bool IsChangedSecondIP
		{
			get
			{
				return (!SecondIP.Equals(OriginalSecondIP));
			}
		}

		public bool IsChangedThirdIP
		{
			get
			{
				return (!ThirdIP.Equals(OriginalThirdIP));
			}
		}

		public bool EnabledVideo
		{
			get
			{
				// Video sending is bit 0 of the third socket's SocketSettings.
				return 1 == (ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].SocketSettings & 1);
			}
			set
			{
				if (value)
				{
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].SocketSettings |= 1;

				}
				else
				{
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].SocketSettings &= 254;

				}
				// The protocol is forced to UDP on both enable and disable; the video socket has
				// no protocol choice of its own.
				ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].Protocol = "UDP";
				OnPropertyChanged("IsChangedEnabledVideo");
			}
		}

		public virtual string OriginalThirdIP
		{
			get
			{
				return ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].VideoDomainName.IP == null
					? (ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[2].IP : string.Empty) :
					new string(ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].VideoDomainName.IP)
					.RemoveNullTeminateCharacters();
			}
		}

		public bool IsChangedFirstPort
		{
			get
			{
				return (!FirstPort.Equals(OriginalFirstPort));
			}
		}

		public bool IsChangedSecondPort
		{
			get
			{
				return (!SecondPort.Equals(OriginalSecondPort));
			}
		}

		public bool IsChangedThirdPort
		{
			get
			{
				// A null current value counts as unchanged; this also avoids calling Equals on
				// null. The user name, password and update credential checks below follow the same
				// rule.
				if (ThirdPort == null)
					return false;
				return (!ThirdPort.Equals(OriginalThirdPort));
			}
		}

		public string OriginalThirdPort
		{
			get
			{
				return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[2].Port : string.Empty;
			}
		}

		public bool IsChangedAPN
		{
			get
			{
				return (!APN.Equals(OriginalAPN));
			}
		}

		public bool IsChangedUserName
		{
			get
			{
				if (UserName == null)
					return false;
				return (!UserName.Equals(OriginalUserName));
			}
		}

		public bool IsChangedPassword
		{
			get
			{
				if (Password == null)
					return false;
				return (!Password.Equals(OriginalPassword));
			}
		}

		public bool IsChangedCountAttempts
		{
			get
			{
				return (!CountAttempts.Equals(OriginalCountAttempts));
			}
		}

		public bool IsChangedConfirmationTimeout
		{
			get
			{
				return (!ConfirmationTimeout.Equals(OriginalConfirmationTimeout));
			}
		}

		public bool IsChangedUpdateApn
		{
			get
			{
				return (!UpdateApn.Equals(OriginalUpdateApn));
			}
		}

		public bool IsChangedUpdateUserName
		{
			get
			{
				if (UpdateUserName == null)
					return false;
				return (!UpdateUserName.Equals(OriginalUpdateUserName));
			}
		}

		public bool IsChangedUpdatePassword
		{
			get
			{
				if (UpdatePassword == null)
					return false;
				return (!UpdatePassword.Equals(OriginalUpdatePassword));
			}
		}
		public bool OriginalEnabled
		{
			get
			{
				// Without an original snapshot this reads as false, so an enabled SIM then shows
				// as changed.
				return ConfigProxyOrig != null && 1 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 1);
			}
		}

		public bool IsChangedEnabled
		{
			get
			{
				return (!Enabled.Equals(OriginalEnabled));
			}
		}

		public bool IsChangedEnabledVideo
		{
			get
			{
				return (!EnabledVideo.Equals(OriginalEnabledVideo));
			}
		}

		public bool OriginalEnabledVideo
		{
			get
			{
				return ConfigProxyOrig != null && 1 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[2].SocketSettings & 1);
			}
		}

		public bool OriginalNetworkType
		{
			get
			{
				// Plain string equality with "UDP": any other protocol text, including null,
				// counts as TCP.
				return "UDP" == ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].Protocol;
			}
		}

		public bool IsChangedNetworkType
		{
			get
			{
				return (!NetworkType.Equals(OriginalNetworkType));
			}
		}

		public bool OriginalNetworkType2
		{
			get
			{
				// Defined as the negation of OriginalNetworkType, matching how NetworkType2
				// derives from NetworkType.
				return !OriginalNetworkType;
			}
		}

		public bool IsChangedNetworkType2
		{
			get
			{
				return (!NetworkType2.Equals(OriginalNetworkType2));
			}
		}
		#endregion WhetherChanged

		/// <summary>
		/// Chains to the two-argument constructor first, so CloneGPRS and Update run there and
		/// again here after the operator list is set. The first operator, if any, is preselected.
		/// </summary>
		public GprsViewModel(BaseLun11m5ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
			: this(model, simNumber)
		{
			m_Operators = operators;
			OperatorName = new List<string>(m_Operators.Select(n => n.Name));
			SelectedOperatorName = OperatorName.FirstOrDefault();
			_model.CloneGPRS();
			Update();
		}
        
        public GprsViewModel(BaseLun11m5ConfigurationProxy model,byte simNumber) :base(model,simNumber)
        {
			ChangeImagePath();
			_model.CloneGPRS();
			Update();
        }

		/// <summary>
		/// Without a SIM number, SIM 0 is edited.
		/// </summary>
		public GprsViewModel(BaseLun11m5ConfigurationProxy model) : this(model, 0) { }
		#region Operator settings
		public List<string> OperatorName
		{
			get
			{
				// Rebuilt from m_Operators on every read; a value given to the setter is never
				// returned, and the result is null when no operator collection was supplied.
				if (m_Operators != null)
					return _operatorName = new List<string>(m_Operators.Select(n => n.Name));
				return null;
			}
			set
			{
				_operatorName = value;
			}
		}

		public string SelectedOperatorName { get; set; }

		public ObservableCollection<OperatorViewModel> Operators
		{
			get
			{
				return m_Operators;
			}
			set
			{
				m_Operators = value;
			}
		}
		/// <summary>
		/// Команда "Загрузить настройки" GPRS
		/// </summary>
		public virtual CommandViewModel ReadOperatorSettings
		{
			get
			{
				// Created lazily on first access and then reused.
				return _mReadOperatorSettings ?? (_mReadOperatorSettings = new CommandViewModel(Language.Use, new RelayCommand(param => DoReadOperatorSettings())));
			}
		}
		/// <summary>
		/// Загрузка настроек GPRS оператора
		/// </summary>
		protected virtual void DoReadOperatorSettings()
		{
			// Matches the operator by the selected display name; with no match the method does
			// nothing.
			var selectedOperator = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
			if (selectedOperator == null)
				return;
			try
			{
				// Values go through the property setters, so each one updates both address stores
				// where relevant and raises its IsChanged notification.
				FirstIP = selectedOperator.FirstIP;
				SecondIP = selectedOperator.SecondIP;
				FirstPort = selectedOperator.FirstPort;
				SecondPort = selectedOperator.SecondPort;
				APN = selectedOperator.APN;
				UpdateApn = selectedOperator.RemoteUpdateAPN;
				UserName = selectedOperator.UserName;
				Password = selectedOperator.Password;
				UpdateUserName = selectedOperator.UpdateUserName;
				UpdatePassword = selectedOperator.UpdatePassword;
				// "Internet" selects TCP through NetworkType2; any other network type text selects
				// UDP.
				if (selectedOperator.NetworkType == "Internet")
				{
					NetworkType2 = true;
					OnPropertyChanged("NetworkType2");
				}
				else
				{
					NetworkType = true;
					OnPropertyChanged("NetworkType");
				}




				// The value properties are announced separately because their setters only raise
				// the IsChanged names.
				OnPropertyChanged("FirstIP");
				OnPropertyChanged("SecondIP");
				OnPropertyChanged("FirstPort");
				OnPropertyChanged("SecondPort");
				OnPropertyChanged("APN");
				OnPropertyChanged("UpdateApn");
				OnPropertyChanged("UserName");
				OnPropertyChanged("Password");
				OnPropertyChanged("UpdateUserName");
				OnPropertyChanged("UpdatePassword");
			}

			catch (Exception)
			{
				// Errors are only printed to debug output; fields assigned before the failure keep
				// their new values.
				System.Diagnostics.Debug.Print("???????????????" + Language.OperatorSettingsError);
			}
		}
		#endregion
		/// <summary>
		/// Called from the constructor and from the Enabled setter, so the status image follows bit
		/// 0 of WorkSettings.
		/// </summary>
		protected sealed override void ChangeImagePath()
		{
			ImagePath = (Enabled) ? "ok-green.png" : "ko-red.png";
		}

		private void DisableDozorIfSimsDisabled()
		{
			// Looks at bit 0 of both SIM 0 and SIM 1 regardless of which SIM this view edits; the
			// Dozor change happens only when GPRS is off on both.
			if ((ConfigProxy.Configuration.Sims[0].GPRS.WorkSettings & 1) <= 0 &&
				(ConfigProxy.Configuration.Sims[1].GPRS.WorkSettings & 1) <= 0)
			{
				// A temporary DozorViewModel over the same model is used just to clear its Enabled
				// setting.
				new DozorViewModel(_model).Enabled = false;
			}
		}
		public virtual bool Enabled
		{
			get
			{
				return 1 == (ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 1);
			}
			set
			{
				if (value)
				{
					// Enabling sets bit 0 in WorkSettings and in the first two sockets' settings;
					// the video socket, Sockets[2], is left to EnabledVideo.
					ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings |= 1;
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].SocketSettings |= 1;
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].SocketSettings |= 1;
				}
				else
				{
					// AND with 254 clears only bit 0 in each byte, keeping roaming and other bits.
					ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings &= 254;
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].SocketSettings &= 254;
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].SocketSettings &= 254;
				}
				ChangeImagePath();
				RaiseUpdated();
				OnPropertyChanged("IsChangedEnabled");
				// Disabling also clears AltTestingModeEnable and checks whether Dozor must be
				// switched off; enabling leaves both alone.
				if (!value)
				{
					ConfigProxy.Configuration.AltTestingModeEnable = 0;
					DisableDozorIfSimsDisabled();
				}
			}
		}

		public bool NetworkType
		{
			get
			{
				return "UDP" == ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol;
			}
			set
			{
				// Only a true value writes; false is ignored, because the paired NetworkType2
				// setter writes TCP when that option is chosen.
				if (value)
				{
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = "UDP";
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = "UDP";
				}
				OnPropertyChanged("IsChangedNetworkType");
			}
		}

		public bool NetworkType2
		{
			get
			{
				return !NetworkType;
			}
			set
			{
				if (value)
				{
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = "TCP";
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = "TCP";
				}
				OnPropertyChanged("IsChangedNetworkType2");
			}
		}

		/// <summary>
		/// Behaves like NetworkType2 but raises no notification.
		/// </summary>
		public bool NetworkType3
		{
			get
			{
				return !NetworkType;
			}
			set
			{
				if (value)
				{
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = "TCP";
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = "TCP";
				}
			}
		}
		public bool SendTestWhenSessionStarted
		{
			get
			{
				// Per-SIM byte; a stored 255 is rewritten to 0 when read, and only 1 reads as
				// true.
				if (ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 255)
				{
					ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 0;
				}
				return ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 1;
			}
			set
			{
				if (value) ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 1;
				else ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 0;
				OnPropertyChanged("IsChangedSendTestWhenSessionStarted");
			}
		}

		public bool IsChangedSendTestWhenSessionStarted
		{
			get
			{
				return (!SendTestWhenSessionStarted.Equals(OriginalSendTestWhenSessionStarted));
			}
		}



		public bool OriginalSendTestWhenSessionStarted
		{
			get
			{
				return ConfigProxyOrig.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 1;
			}
		}

		public override void Update()
		{
			// The bindings of this view are refreshed before the base class runs its own update.
			UpdateBinding(this);
			base.Update();
		}
	}
}
