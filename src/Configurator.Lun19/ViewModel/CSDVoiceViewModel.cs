/*
 * Exposes the voice/CSD settings of one SIM in a Lun19 configuration for binding. Each setting has
 * an editable property that writes into the working configuration, an Original twin that reads the
 * same field from the original proxy, and an IsChanged flag comparing the two. Three on/off flags
 * share the WorkMode byte: bit value 1 is Enabled, 2 is Roaming and 4 is IsCSD. With an operator
 * list supplied, the ReadOperatorSettings command copies the four dial numbers from the chosen
 * operator into this SIM's settings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Configurator.CommonViewModel;
using Configurator.Lun19.Model;
using Languages;
using Application = System.Windows.Application;

namespace NorbeRex.Lun19.ViewModel
{
	/// <summary>
	/// Every property indexes Sims with m_SimNumber, so the SIM number must be a valid index into
	/// that collection.
	/// </summary>
	public class CSDVoiceViewModel : SimBaseViewModel
	{

		#region Fields
		/// <summary>
		/// Shared with the Operators property; it stays null when the view model is built through
		/// either constructor that takes no operator list.
		/// </summary>
		public ObservableCollection<OperatorViewModel> m_Operators;
		private CommandViewModel _readOperatorSettings;
		/// <summary>
		/// Backing list for OperatorName, overwritten on each read of that property while operators
		/// are present.
		/// </summary>
		private List<string> _operatorName;

		#endregion

		#region Properties 

		/// <summary>
		/// Runs the base constructor through the chain first, then stores the operators, selects
		/// the first name (null if the list is empty), sets the status image and finally calls
		/// CloneVoice on the model.
		/// </summary>
		public CSDVoiceViewModel(NorbeRex.Lun11.Model.BaseLun11ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators) : this(model, simNumber)
		{
			m_Operators = operators;
			OperatorName = new List<string>(m_Operators.Select(n => n.Name));
			SelectedOperatorName = OperatorName.FirstOrDefault();

			ChangeImagePath();
			_model.CloneVoice();
		}

	    public CSDVoiceViewModel(NorbeRex.Lun11.Model.BaseLun11ConfigurationProxy model, byte simNumber = 0): base(model, simNumber) { }
		
		public CSDVoiceViewModel(NorbeRex.Lun11.Model.BaseLun11ConfigurationProxy model) : this(model, 0) { }
		
		/// <summary>
		/// Casts the stored model, so reading any setting throws InvalidCastException if the model
		/// passed in is not a Lun19ConfigurationProxy.
		/// </summary>
		Lun19ConfigurationProxy ConfigProxy
		{
			get { return (Lun19ConfigurationProxy)_model; }
		}

		/// <summary>
		/// Reads from the original proxy, the baseline for every IsChanged comparison.
		/// </summary>
		Lun19ConfigurationProxy ConfigProxyOrig
		{
			get { return (Lun19ConfigurationProxy)_model.GetOriginalLunConfigurationProxy(); }
		}
		
		public bool Enabled
		{
			get
			{
				// Tests bit value 1; for example, WorkMode 5 (binary 101) gives Enabled true,
				// Roaming false and IsCSD true.
				return 1 == (ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.WorkMode & 1);
			}

			set
			{
				// Setting ORs in 1 and clearing ANDs with 254 (binary 11111110), so the Roaming
				// and CSD bits are kept; the image is then refreshed to match.
				if (value)
				{ ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.WorkMode |= 1; }
				else
					ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.WorkMode &= 254;

				ChangeImagePath();
				RaiseUpdated();
				OnPropertyChanged("IsChangedEnabled");
			}
		}

		public bool OriginalEnabled
		{
			get { return 1 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.WorkMode & 1); }
		}

		public bool IsChangedEnabled
		{
			// True when the working flag differs from the original, letting the view mark edited
			// fields.
			get { return !Enabled.Equals(OriginalEnabled); }
		}

		public bool IsCSD
		{
			get
			{
				return 4 == (ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.WorkMode & 4);
			}

			set
			{
				// 251 is binary 11111011, clearing only bit value 4.
				if (value)
					ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.WorkMode |= 4;
				else
					ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.WorkMode &= 251;

                OnPropertyChanged("IsChangedIsCSD");
			}
		}

		public bool OriginIsCSD
		{
			get { return 4 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.WorkMode & 4); }
		}

		public bool IsChangedIsCSD
		{
			get { return !IsCSD.Equals(OriginIsCSD); }
		}

		public string FirstPCNOrlan
		{
			get
			{
				// Slot 0 of uDialNumb holds the first number; null becomes an empty string so the
				// IsChanged comparison never calls Equals on null and treats null and empty as
				// equal.
				var pcnOrlanPhone = ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.uDialNumb[0].NumberForDial;
				return pcnOrlanPhone ?? string.Empty;
			}

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.uDialNumb[0].NumberForDial = value;
				OnPropertyChanged("IsChangedFirstPCNOrlan");
			}
		}
		public string OriginalFirstPCNOrlan
		{
			get
			{
				var pcnOrlanPhone = ConfigProxyOrig.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.uDialNumb[0].NumberForDial;
				return pcnOrlanPhone ?? string.Empty;
			}

		}

		public bool IsChangedFirstPCNOrlan
		{
			// String Equals here is ordinal and case-sensitive, so "a" versus "A" counts as a
			// change.
			get { return !FirstPCNOrlan.Equals(OriginalFirstPCNOrlan); }
		}

		public string SecondPCNOrlan
		{
			get
			{
				// Slot 1 of the same array holds the second number.
				var pcnOrlanPhone = ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.uDialNumb[1].NumberForDial;
				return pcnOrlanPhone ?? string.Empty;
			}

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.uDialNumb[1].NumberForDial = value;
				OnPropertyChanged("IsChangedSecondPCNOrlan");
			}
		}
		public string OriginalSecondPCNOrlan
		{
			get
			{
				var pcnOrlanPhone = ConfigProxyOrig.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.uDialNumb[1].NumberForDial;
				return pcnOrlanPhone ?? string.Empty;
			}

		}

		public bool IsChangedSecondPCNOrlan
		{
			get { return !SecondPCNOrlan.Equals(OriginalSecondPCNOrlan); }
		}

		public byte CountAttempts
		{
			get
			{
				// Raw byte value, so the bound range is 0 to 255 with no further check here.
				return ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.Atempt_count;
			}

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.Atempt_count = value;
				OnPropertyChanged("IsChangedCountAttempts");
			}
		}

		public byte OriginalCountAttempts
		{
			get { return ConfigProxyOrig.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.Atempt_count; }
		}

		public bool IsChangedCountAttempts
		{
			get { return !CountAttempts.Equals(OriginalCountAttempts); }
		}

		public byte AckTimeout
		{
			get
			{
				// Also a raw byte written straight into the configuration without range checks.
				return ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.Ack_tout;
			}

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.Ack_tout = value;
				OnPropertyChanged("IsChangedAckTimeout");
			}
		}

		public byte OriginalAckTimeout
		{
			get { return ConfigProxyOrig.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.Ack_tout; }
		}

		public bool IsChangedAckTimeout
		{
			get { return !AckTimeout.Equals(OriginalAckTimeout); }
		}

		public string FirstQueryOrlan
		{
			get
			{
				// The query numbers live in a separate array, QueryDialNumbers, slot 0 here and
				// slot 1 for the second.
				var queryOrlanPhone = ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.QueryDialNumbers[0].NumberForDial;
				return queryOrlanPhone ?? string.Empty;
			}

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.QueryDialNumbers[0].NumberForDial = value;
				OnPropertyChanged("IsChangedFirstQueryOrlan");
			}
		}
		public string OriginalFirstQueryOrlan
		{
			get
			{
				var queryOrlanPhone = ConfigProxyOrig.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.QueryDialNumbers[0].NumberForDial;
				return queryOrlanPhone ?? string.Empty;
			}

		}

		public bool IsChangedFirstQueryOrlan
		{
			get { return !FirstQueryOrlan.Equals(OriginalFirstQueryOrlan); }
		}

		public string SecondQueryOrlan
		{
			get
			{
				var queryOrlanPhone = ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.QueryDialNumbers[1].NumberForDial;
				return queryOrlanPhone ?? string.Empty;
			}

			set
			{
				ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.QueryDialNumbers[1].NumberForDial = value;
				OnPropertyChanged("IsChangedSecondQueryOrlan");
			}
		}

		public string OriginalSecondQueryOrlan
		{
			get
			{
				var queryOrlanPhone = ConfigProxyOrig.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.QueryDialNumbers[1].NumberForDial;
				return queryOrlanPhone ?? string.Empty;
			}
		}

		public bool IsChangedSecondQueryOrlan
		{
			get { return !SecondQueryOrlan.Equals(OriginalSecondQueryOrlan); }
		}

		public bool Roaming
		{
			get
			{
				return 2 == (ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.WorkMode & 2);
			}

			set
			{
				// Sets or clears bit value 2; 253 is binary 11111101.
				if (value)
					ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.WorkMode |= 2;
				else
					ConfigProxy.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.WorkMode &= 253;

				OnPropertyChanged("IsChangedRoaming");
			}
		}
		
		public bool OriginalRoaming
		{
			get { return 2 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].VoiceCsdConfiguration.WorkMode & 2); }
		}

		public bool IsChangedRoaming
		{
			get { return !Roaming.Equals(OriginalRoaming); }
		}

		protected sealed override void ChangeImagePath()
		{
			// Sealed because the constructor calls it; the image follows the Enabled bit.
			ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
		}

		public override void Update()
		{
			// Bindings are refreshed before the base update runs.
			UpdateBinding(this);
			base.Update();
		}


		#region Дополнительные поля для копирования настроек оператора

		
		/// <summary>
		/// Список операторов
		/// </summary>
		public List<string> OperatorName
		{
			get
			{
				// Rebuilds the list from the operators on every read, so a value set through the
				// setter is replaced on the next read unless m_Operators is null.
				if (m_Operators != null)
					return _operatorName = new List<string>(m_Operators.Select(n => n.Name));
				else return null;
			}

			set { _operatorName = value; }
		}

		/// <summary>
		/// Выбранный оператор
		/// </summary>
		public string SelectedOperatorName { get; set; }

		/// <summary>
		/// Список всех операторов
		/// </summary>
		public ObservableCollection<OperatorViewModel> Operators
		{
			get { return m_Operators; }
			set { m_Operators = value; }
		}

		#endregion


		#region КОМАНДА ПЕРВИЧНОГО ЧТЕНИЯ НАСТРОЕК ОПЕРАТОРА

		/// <summary>
		/// Первичное чтение выбранных настроек оператора
		/// </summary>
		public CommandViewModel ReadOperatorSettings
		{
			get
			{
				// Created on first access and cached, so bindings share one command instance.
				return _readOperatorSettings ?? (_readOperatorSettings =
					new CommandViewModel(Language.Use, new RelayCommand(param => DoReadOperatorSettings())));
			}
		}

		private void DoReadOperatorSettings()
		{
			//Берём выбранного оператора
			OperatorViewModel selOp = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
			if (selOp != null)
			{
				try
				{

					// Первичный номер ПЦО
					FirstPCNOrlan = selOp.VoiceFirstPCNOrlan;
					// Вторичный номер ПЦО
					SecondPCNOrlan = selOp.VoiceSecondPCNOrlan;
					// Первичный номер запросов
					FirstQueryOrlan = selOp.VoiceFirstQueryOrlan;
					// Вторичный номер запросов
					SecondQueryOrlan = selOp.VoiceSecondQueryOrlan;

					// The setters do not announce the value properties themselves, so these calls
					// make the bound text fields show the copied numbers.
					OnPropertyChanged("FirstPCNOrlan");
					OnPropertyChanged("SecondPCNOrlan");
					OnPropertyChanged("FirstQueryOrlan");
					OnPropertyChanged("SecondQueryOrlan");
				}
				catch (System.Exception)
				{
					// Any exception from the assignments shows an error box; numbers assigned
					// before the failure remain in the configuration.
					MessageBox.Show(Application.Current.MainWindow, Language.OperatorSettingsError, "", MessageBoxButton.OK, MessageBoxImage.Hand);
				}

			}
		}
		#endregion

		#endregion
	}
}
