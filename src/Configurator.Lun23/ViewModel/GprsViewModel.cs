/*
 * Exposes one SIM slot's GPRS settings from a Lun23 configuration proxy for editing: the enable
 * and roaming flags, server addresses and ports, APN credentials, attempt count and timeout, the
 * update APN and the protocol choice. Each editable property reads and writes the current
 * configuration directly, indexed by m_SimNumber. It has an Original counterpart read from the
 * model's original configuration and an IsChanged property that compares the two. Setters raise
 * PropertyChanged only for the matching IsChanged name, so changed fields can be marked. The
 * constructors clone the GPRS data on the model and then call Update, and the ReadOperatorSettings
 * command copies a preset operator's values in through the normal setters.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NorbeRex.CommonLib.Extensions;
using Configurator.CommonViewModel;
using NorbeRex.SharedResources.Extensions;
using Languages;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.Model.Consts;
using NorbeRex.Lun23.Model.Enums;

#endregion

namespace NorbeRex.Lun23.ViewModel
{
	public class GprsViewModel : SimBaseViewModel
	{
		/// <summary>
		/// Cast with as, so this is null when the model is another proxy type; only the FirstIP and
		/// SecondIP getters check for that.
		/// </summary>
		private Lun23ConfigurationProxy ConfigProxy
		{
			get { return _model as Lun23ConfigurationProxy; }
		}

		/// <summary>
		/// Most Original properties return an empty string, zero or false when this is null instead
		/// of reading from it.
		/// </summary>
		private Lun23ConfigurationProxy ConfigProxyOrig
		{
			get { return _model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy; }
		}

		public bool GPRSRoaming
		{
			// Roaming is the bit with value 2 in WorkSettings: 3 reads as true and 1 reads as
			// false.
			get { return 2 == (ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 2 /*GPRS_ROAM_FLAG*/); }

			set
			{
				// Enabling ORs in 2; disabling ANDs with 253, which clears only that bit, so 3
				// becomes 1 and the enable bit is kept.
				if (value) ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings |= 2;
				else ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings &= 253;

				OnPropertyChanged("IsChangedGPRSRoaming");
			}
		}

		public bool IsChangedGPRSRoaming
		{
			get { return !GPRSRoaming.Equals(OriginalGPRSRoaming); }
		}

		public bool OriginalGPRSRoaming
		{
			get { return 2 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 2 /*GPRS_ROAM_FLAG*/); }
			set { }
		}

		/// <summary>
		/// The typed address lives in the 32-character PCNDomainName[0] buffer, while socket 0's IP
		/// string is updated only when the text is a valid IPv4 address, so a host name can be
		/// stored without overwriting the socket IP.
		/// </summary>
		public string FirstIP
		{
			get
			{
				if (ConfigProxy != null)
				{
					string value;
					var domainName = ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[0].IP;
					// With no buffer yet, the getter seeds it from the socket IP (or an empty
					// string), so the first read writes to the configuration.
					if (domainName != null)
					{
						// The fixed-length buffer is padded with null characters, which are
						// stripped before display.
						value =
							new string(domainName).RemoveNullTeminateCharacters();
					}
					else
					{
						value = ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].IP ?? string.Empty;
						ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[0].IP = value.ConvertStringToCharArray(32u);
					}

					return value;
				}
				return string.Empty;
			}

			set
			{
				ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[0].IP = value.ConvertStringToCharArray(32u);
				var ipRule = new IPv4ValidationRule();
				var validationResult = ipRule.Validate(value, CultureInfo.CurrentCulture);
				if (validationResult.IsValid) ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].IP = value;


				OnPropertyChanged("IsChangedFirstIP");
			}
		}

		/// <summary>
		/// Same scheme as FirstIP, using buffer and socket index 1.
		/// </summary>
		public string SecondIP
		{
			get
			{
				if (ConfigProxy != null)
				{
					string value;
					var domainName = ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[1].IP;
					if (domainName != null)
					{
						value =
							new string(domainName).RemoveNullTeminateCharacters();
					}
					else
					{
						value = ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].IP ?? string.Empty;
						ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[1].IP = value.ConvertStringToCharArray(32u);

					}

					return value;
				}
				return string.Empty;
			}

			set
			{
				ConfigProxy.Configuration.GsmSockets[m_SimNumber].PCNDomainName[1].IP = value.ConvertStringToCharArray(32u);
				var ipRule = new IPv4ValidationRule();
				var validationResult = ipRule.Validate(value, CultureInfo.CurrentCulture);
				if (validationResult.IsValid) ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].IP = value;

				OnPropertyChanged("IsChangedSecondIP");
			}
		}

		/// <summary>
		/// The third socket has no domain buffer and no IPv4 check; the text goes straight into
		/// socket 2's IP.
		/// </summary>
		public string ThirdIP
		{
			get { return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].IP; }

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].IP = value;
				OnPropertyChanged("IsChangedThirdIP");
			}
		}

		public string FirstPort
		{
			get { return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Port; }

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Port = value;
				OnPropertyChanged("IsChangedFirstPort");
			}
		}

		public string SecondPort
		{
			get { return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Port; }

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Port = value;
				OnPropertyChanged("IsChangedSecondPort");
			}
		}

		public string ThirdPort
		{
			get { return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].Port; }

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].Port = value;
				OnPropertyChanged("IsChangedThirdPort");
			}
		}

		public string APN
		{
			get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Name; }

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Name = value;
				OnPropertyChanged("IsChangedAPN");
			}
		}

		public string UserName
		{
			get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName; }

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName = value;
				OnPropertyChanged("IsChangedUserName");
			}
		}

		public string Password
		{
			get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Password; }

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Password = value;
				OnPropertyChanged("IsChangedPassword");
			}
		}

		public byte CountAttempts
		{
			get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.AttemptCount; }

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.AttemptCount = value;
				OnPropertyChanged("IsChangedCountAttempts");
			}
		}

		public byte ConfirmationTimeout
		{
			get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout; }

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout = value;
				OnPropertyChanged("IsChangedConfirmationTimeout");
			}
		}

		public string UpdateApn
		{
			get { return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Name; }

			set
			{
				ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Name = value;
				OnPropertyChanged("IsChangedUpdateApn");
			}
		}

		public string UpdateUserName
		{
			get { return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.UserName; }

			set
			{
				ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.UserName = value;
				OnPropertyChanged("IsChangedUpdateUserName");
			}
		}

		public string UpdatePassword
		{
			get { return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Password; }

			set
			{
				ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Password = value;
				OnPropertyChanged("IsChangedUpdatePassword");
			}
		}

		/// <summary>
		/// Mirrors FirstIP's choice of source but never seeds the buffer, so it can return the
		/// socket's IP as is, including null. The empty setter discards writes.
		/// </summary>
		public string OriginalFirstIP
		{
			get
			{
				if (ConfigProxyOrig != null)
				{
					var domainName = ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].PCNDomainName[0].IP;
					return domainName != null
						? new string(domainName).RemoveNullTeminateCharacters()
						: ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].IP;
				}
				return string.Empty;
			}
			set { }
		}

		public string OriginalSecondIP
		{
			get
			{
				if (ConfigProxyOrig != null)
				{
					var domainName = ConfigProxyOrig.Configuration.GsmSockets[m_SimNumber].PCNDomainName[1].IP;
					return domainName != null
						? new string(domainName).RemoveNullTeminateCharacters()
						: ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[1].IP;
				}
				return string.Empty;
			}
			set { }
		}

		public string OriginalThirdIP
		{
			// Has no setter, unlike most other Original properties.
			get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[2].IP : string.Empty; }
		}

		public string OriginalAPN
		{
			get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.Name : string.Empty; }

			set { }
		}

		public string OriginalFirstPort
		{
			get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].Port : string.Empty; }

			set { }
		}

		public string OriginalSecondPort
		{
			get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[1].Port : string.Empty; }

			set { }
		}

		public string OriginalThirdPort
		{
			get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[2].Port : string.Empty; }
		}


		public string OriginalUserName
		{
			get
			{
				return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName : string.Empty;
			}

			set { }
		}

		public string OriginalPassword
		{
			get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.Password : string.Empty; }

			set { }
		}

		public byte OriginalCountAttempts
		{
			// Reads as 0 when there is no original configuration.
			get { return (byte) (ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.AttemptCount); }

			set { }
		}

		public byte OriginalConfirmationTimeout
		{
			get { return (byte) (ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout); }

			set { }
		}

		public string OriginalUpdateApn
		{
			get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.Name : string.Empty; }

			set { }
		}

		public string OriginalUpdateUserName
		{
			get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.UserName : string.Empty; }

			set { }
		}

		public string OriginalUpdatePassword
		{
			get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.Password : string.Empty; }

			set { }
		}

		/// <summary>
		/// Equals is called on the current value, so that value must not be null. Reading FirstIP
		/// here can also seed its buffer.
		/// </summary>
		public bool IsChangedFirstIP
		{
			get { return !FirstIP.Equals(OriginalFirstIP); }
		}

		public bool IsChangedSecondIP
		{
			get { return !SecondIP.Equals(OriginalSecondIP); }
		}

		public bool IsChangedThirdIP
		{
			// ThirdIP comes straight from the socket with no null fallback.
			get { return !ThirdIP.Equals(OriginalThirdIP); }
		}

		public bool IsChangedFirstPort
		{
			get { return !FirstPort.Equals(OriginalFirstPort); }
		}

		public bool IsChangedSecondPort
		{
			get { return !SecondPort.Equals(OriginalSecondPort); }
		}

		public bool IsChangedThirdPort
		{
			get { return !ThirdPort.Equals(OriginalThirdPort); }
		}

		public bool IsChangedAPN
		{
			get { return !APN.Equals(OriginalAPN); }
		}

		public bool IsChangedUserName
		{
			get { return !UserName.Equals(OriginalUserName); }
		}

		public bool IsChangedPassword
		{
			get { return !Password.Equals(OriginalPassword); }
		}

		public bool IsChangedCountAttempts
		{
			// Byte values compare by value: 3 against an original of 3 reports no change.
			get { return !CountAttempts.Equals(OriginalCountAttempts); }
		}

		public bool IsChangedConfirmationTimeout
		{
			get { return !ConfirmationTimeout.Equals(OriginalConfirmationTimeout); }
		}

		public bool IsChangedUpdateApn
		{
			get { return !UpdateApn.Equals(OriginalUpdateApn); }
		}

		public bool IsChangedUpdateUserName
		{
			get { return !UpdateUserName.Equals(OriginalUpdateUserName); }
		}

		public bool IsChangedUpdatePassword
		{
			get { return !UpdatePassword.Equals(OriginalUpdatePassword); }
		}

		public bool OriginalEnabled
		{
			// The enable flag is the bit with value 1 in WorkSettings, the same bit that Enabled
			// reads.
			get { return ConfigProxyOrig != null && 1 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 1 /*GPRS_ENABLE_FLAG*/); }

			set { }
		}

		public bool IsChangedEnabled
		{
			get { return !Enabled.Equals(OriginalEnabled); }
		}

		public bool OriginalNetworkType
		{
			// True only when the original socket 0 protocol is exactly "UDP"; any other string, or
			// null, counts as the TCP choice.
			get { return ConfigProxyOrig != null && "UDP" == ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].Protocol; }

			set { }
		}

		public bool IsChangedNetworkType
		{
			get { return !NetworkType.Equals(OriginalNetworkType); }
		}

		public bool OriginalNetworkType2
		{
			// Defined as the negation of OriginalNetworkType, so the two are never both true.
			get { return !OriginalNetworkType; }

			set { }
		}

		public bool IsChangedNetworkType2
		{
			get { return !NetworkType2.Equals(OriginalNetworkType2); }
		}

		/// <summary>
		/// Chains to the two-argument constructor, which has already cloned the GPRS data and
		/// called Update. Cloning and updating run again after the operator list is set, so
		/// bindings also see the operator names. The first name is preselected, or null for an
		/// empty list.
		/// </summary>
		public GprsViewModel(BaseLun23ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
			: this(model, simNumber)
		{
			m_Operators = operators;
			OperatorName = new List<string>(m_Operators.Select(n => n.Name));
			SelectedOperatorName = OperatorName.FirstOrDefault();

			_model.CloneGPRS();

			Update();
		}

		public GprsViewModel(BaseLun23ConfigurationProxy model, byte simNumber)
			: base(model, simNumber)
		{
			// Runs after the base constructor has set the model and SIM number, because Enabled
			// reads both to choose the image.
			ChangeImagePath();
			_model.CloneGPRS();

			Update();
		}

		/// <summary>
		/// Uses SIM slot 0.
		/// </summary>
		public GprsViewModel(BaseLun23ConfigurationProxy model)
			: this(model, 0)
		{
		}

		private List<string> _operatorName;

		public List<string> OperatorName
		{
			// Rebuilds the list from m_Operators on every read, so a value given to the setter is
			// replaced on the next read. Returns null when there are no operators.
			get
			{
				if (m_Operators != null)
					return _operatorName = new List<string>(m_Operators.Select(n => n.Name));
				return null;
			}
			set { _operatorName = value; }
		}

		public string SelectedOperatorName { get; set; }

		public ObservableCollection<OperatorViewModel> m_Operators;


		public ObservableCollection<OperatorViewModel> Operators
		{
			get { return m_Operators; }
			set { m_Operators = value; }
		}

		protected CommandViewModel _mReadOperatorSettings;

		public virtual CommandViewModel ReadOperatorSettings
		{
			// Created lazily on first access and reused afterwards; its label is Language.Use.
			get { return _mReadOperatorSettings ?? (_mReadOperatorSettings = new CommandViewModel(Language.Use, new RelayCommand(param => DoReadOperatorSettings()))); }
		}

		protected virtual void DoReadOperatorSettings()
		{
			// Matches the operator name exactly. m_Operators must be set, because this lookup runs
			// outside the try block.
			OperatorViewModel selectedOperator = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));

			if (selectedOperator == null)
				return;

			try
			{
				// The values go through the setters, so FirstIP and SecondIP get the IPv4
				// handling. The third socket, the roaming flag and the enable flag are left
				// unchanged.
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
				// Lun23Consts.Udp selects UDP; any other value sets TCP through NetworkType2.
				// Either setter writes sockets 0 and 1.
				if (selectedOperator.NetworkType == Lun23Consts.Udp)
				{
					NetworkType = true;
					OnPropertyChanged("NetworkType");
				}
				else
				{
					NetworkType2 = true;
					OnPropertyChanged("NetworkType2");
				}

				// The setters notify only the IsChanged names, so the value properties are raised
				// here to refresh the bound fields.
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
				// Any exception from the copy shows an error box owned by the main window. Values
				// assigned before the failure stay in the configuration.
				MessageBox.Show(System.Windows.Application.Current.MainWindow, Language.OperatorSettingsError, "", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		protected sealed override void ChangeImagePath()
		{
			// The status icon follows the enable flag and is refreshed each time Enabled is set.
			ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
		}

		public virtual bool Enabled
		{
			get { return 1 == (ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 1 /*GPRS_ENABLE_FLAG*/); }

			set
			{
				// Enabling sets bit 1 in WorkSettings and in the SocketSettings of sockets 0 and
				// 1. Disabling clears the same bits with 254 and also sets AltTestingModeEnable to
				// 0. Socket 2 is never touched.
				if (value)
				{
					ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings |= 1 /*GPRS_ENABLE_FLAG*/;
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].SocketSettings |= 1;
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].SocketSettings |= 1;
				}
				else
				{
					ConfigProxy.Configuration.AltTestingModeEnable = 0;
					ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings &= 254;
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].SocketSettings &= 254;
					ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].SocketSettings &= 254;
				}

				ChangeImagePath();
				// RaiseUpdated is called after the flags and icon change, so listeners see the new
				// state.
				RaiseUpdated();
				OnPropertyChanged("IsChangedEnabled");
			}
		}

		/// <summary>
		/// Only a true value writes anything, and it sets both sockets to "UDP". Choosing TCP is
		/// done through NetworkType2, whose getter is the negation of this one.
		/// </summary>
		public bool NetworkType
		{
			get { return "UDP" == ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol; }

			set
			{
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
			get { return !NetworkType; }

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
		/// Writes the same TCP value as NetworkType2 but raises no notification.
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
				// A stored 0xFF is treated as unset and rewritten as 0 during the read. Any value
				// other than 1 reads as false.
				if (ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 0xFF)
				{
					ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 0;
				}
				return ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 0x01;
			}

			set
			{
				// Only 0 or 1 is ever written, for this SIM's entry.
				if (value)
					ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 1;
				else
					ConfigProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 0;

				OnPropertyChanged("IsChangedSendTestWhenSessionStarted");
			}
		}

		public bool IsChangedSendTestWhenSessionStarted
		{
			get { return !SendTestWhenSessionStarted.Equals(OriginalSendTestWhenSessionStarted); }
		}

		public bool OriginalSendTestWhenSessionStarted
		{
			// The original is not normalised: 0xFF there reads as false, the same as a normalised
			// current value, so no change is reported.
			get { return ConfigProxyOrig.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 0x01; }
		}

		public override void Update()
		{
			// Bindings are refreshed before the base update runs.
			UpdateBinding(this);
			base.Update();
		}
	}
}
