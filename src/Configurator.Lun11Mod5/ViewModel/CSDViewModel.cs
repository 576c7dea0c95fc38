/*
 * Exposes the CSD settings of one SIM slot, Sims[m_SimNumber].CSD in the edited configuration
 * proxy, as bindable properties. Each property has a read-only Original* twin read from the
 * original proxy and an IsChanged* flag that compares the two. Setters write straight into the
 * edited configuration and announce only the matching IsChanged* name. Enabled and CSDRoaming are
 * single bits of WorkSettings, and switching Enabled on also clears the enable bit of the same
 * SIM's Voice settings. When an operator list is supplied, the ReadOperatorSettings command copies
 * the selected operator's four CSD strings into this SIM.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11Mod5.Model;

namespace NorbeRex.Lun11Mod5.ViewModel
{
    public class CSDViewModel : SimBaseViewModel
    {
        #region Fileds

        /// <summary>
        /// Operator list shared with the caller, also exposed through Operators and searched by
        /// DoReadOperatorSettings; it stays null when one of the shorter constructors is used.
        /// </summary>
        public ObservableCollection<OperatorViewModel> m_Operators;

        /// <summary>
        /// Backing field for ReadOperatorSettings; created on first read and reused after that.
        /// </summary>
        CommandViewModel m_ReadOperatorSettings;

        #endregion Fileds

        #region Properties

        /// <summary>
        /// Cast with as, so it is null when _model is any other proxy type, and every setting
        /// property would then fail on access.
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxy { get { return _model as Lun11m5ConfigurationProxy; } }
        /// <summary>
        /// Unedited configuration that every Original* property reads; it is the baseline for all
        /// IsChanged* comparisons.
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy; } }
        #endregion Properties

        #region CSD Settings Properties

        public String CSDFirstPCNOrlan
        {
            
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].CSD.FirstPCNOrlan; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].CSD.FirstPCNOrlan = value;
                // Only the IsChanged name is raised here, not CSDFirstPCNOrlan itself, so code
                // that sets these properties must raise the property names itself, as
                // DoReadOperatorSettings does.
                OnPropertyChanged("IsChangedCSDFirstPCNOrlan");
            }
        }

        public String CSDSecondPCNOrlan
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].CSD.SecondPCNOrlan; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].CSD.SecondPCNOrlan = value;
                OnPropertyChanged("IsChangedCSDSecondPCNOrlan");
            }
        }

        public Byte CSDCountAttempts
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].CSD.AttemptCount; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].CSD.AttemptCount = value;
                OnPropertyChanged("IsChangedCSDCountAttempts");
            }
        }

        public Byte CSDAckTimeout
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].CSD.AckTimeout; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].CSD.AckTimeout = value;
                OnPropertyChanged("IsChangedCSDAckTimeout");
            }
        }

        public String CSDFirstQueryOrlan
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].CSD.FirstQueryOrlan; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].CSD.FirstQueryOrlan = value;
                OnPropertyChanged("IsChangedCSDFirstQueryOrlan");
            }
        }

        public String CSDSecondQueryOrlan
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].CSD.SecondQueryOrlan; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].CSD.SecondQueryOrlan = value;
                OnPropertyChanged("IsChangedCSDSecondQueryOrlan");
            }
        }
        #endregion CSD Settings Properties

        #region Original CSD Settings Properties

        public String OriginalCSDFirstPCNOrlan
        {
            get { return ConfigProxyOrig.Configuration.Sims[m_SimNumber].CSD.FirstPCNOrlan; }
        }

        public String OriginalCSDSecondPCNOrlan
        {
            get { return ConfigProxyOrig.Configuration.Sims[m_SimNumber].CSD.SecondPCNOrlan; }
        }

        public Byte OriginalCSDCountAttempts
        {
            get { return ConfigProxyOrig.Configuration.Sims[m_SimNumber].CSD.AttemptCount; }
        }

        public Byte OriginalCSDAckTimeout
        {
            get { return ConfigProxyOrig.Configuration.Sims[m_SimNumber].CSD.AckTimeout; }
        }

        public String OriginalCSDFirstQueryOrlan
        {
            get { return ConfigProxyOrig.Configuration.Sims[m_SimNumber].CSD.FirstQueryOrlan; }
        }

        public String OriginalCSDSecondQueryOrlan
        {
            get { return ConfigProxyOrig.Configuration.Sims[m_SimNumber].CSD.SecondQueryOrlan; }
        }
        #endregion Original CSD Settings Properties

        #region Is Changed CSD Settings Properties
        /// <summary>
        /// Получает признак, изменилась ли настройка
        /// </summary>
        public Boolean IsChangedCSDFirstPCNOrlan
        {
            // String Equals is ordinal and case-sensitive, so changing "abc" to "ABC" counts as a
            // change.
            get { return !CSDFirstPCNOrlan.Equals(OriginalCSDFirstPCNOrlan); }
        }

        /// <summary>
        /// Получает признак, изменилась ли настройка
        /// </summary>
        public Boolean IsChangedCSDSecondPCNOrlan
        {
            get { return !CSDSecondPCNOrlan.Equals(OriginalCSDSecondPCNOrlan); }
        }

        /// <summary>
        /// Получает признак, изменилась ли настройка
        /// </summary>
        public Boolean IsChangedCSDCountAttempts
        {
            get { return !CSDCountAttempts.Equals(OriginalCSDCountAttempts); }
        }

        /// <summary>
        /// Получает признак, изменилась ли настройка
        /// </summary>
        public Boolean IsChangedCSDAckTimeout
        {
            get { return !CSDAckTimeout.Equals(OriginalCSDAckTimeout); }
        }

        /// <summary>
        /// Получает признак, изменилась ли настройка
        /// </summary>
        public Boolean IsChangedCSDFirstQueryOrlan
        {
            get { return !CSDFirstQueryOrlan.Equals(OriginalCSDFirstQueryOrlan); }
        }

        /// <summary>
        /// Получает признак, изменилась ли настройка
        /// </summary>
        public Boolean IsChangedCSDSecondQueryOrlan
        {
            get { return !CSDSecondQueryOrlan.Equals(OriginalCSDSecondQueryOrlan); }
        }
        /// <summary>
        /// Decodes bit 0x01 of the original WorkSettings the same way Enabled decodes the edited
        /// one, so the two booleans compare directly.
        /// </summary>
        public Boolean OriginalEnabled { get { return 0x01 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].CSD.WorkSettings & 0x01); } }

        public Boolean IsChangedEnabled { get { return !Enabled.Equals(OriginalEnabled); } }

        public Boolean OriginalCSDRoaming { get { return 0x02 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].CSD.WorkSettings & 0x02); } }

        /// <summary>
        /// Получает признак, изменилась ли настройка
        /// </summary>
        public Boolean IsChangedCSDRoaming
        {
            get { return !CSDRoaming.Equals(OriginalCSDRoaming); }
        }
        #endregion Is Changed CSD Settings Properties

        #region Конструктор
        /// <summary>
        /// The chained constructor runs first, so _model and m_SimNumber are set before the
        /// operator list is used; SelectedOperatorName becomes the first name, or null for an empty
        /// list. The icon is set before CloneCSD is called on the model.
        /// </summary>
        public CSDViewModel(BaseLun11m5ConfigurationProxy model, Byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : this(model, simNumber)
        {
            m_Operators = operators;
            OperatorName = new List<string>(m_Operators.Select(n => n.Name));
            SelectedOperatorName = OperatorName.FirstOrDefault();
            
            ChangeImagePath();
            _model.CloneCSD();
        }
        #region Консруктор
        public CSDViewModel(BaseLun11m5ConfigurationProxy model)
            : this(model, 0)
        {
        }
        public CSDViewModel(BaseLun11m5ConfigurationProxy model, Byte simNumber)
            : base(model, simNumber)
        {
        }
        #endregion


        public Boolean Enabled
        {
            get { return 0x01 == (ConfigProxy.Configuration.Sims[m_SimNumber].CSD.WorkSettings & 0x01); }
            set
            {
                // Enabling sets bits 0x01 and 0x04 and clears bit 0 of the same SIM's Voice
                // WorkSettings, so switching CSD on switches voice off: CSD 0x02 becomes 0x07 and
                // Voice 0x03 becomes 0x02. Disabling clears only bit 0x01, so 0x07 becomes 0x06
                // and bit 0x04 stays set.
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].CSD.WorkSettings |= 0x01;
                    ConfigProxy.Configuration.Sims[m_SimNumber].CSD.WorkSettings |= 0x04;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 0xFE;
                }
                else
                    ConfigProxy.Configuration.Sims[m_SimNumber].CSD.WorkSettings &= 0xFE;

                // Runs after the bits are written, followed by the icon refresh, RaiseUpdated and
                // the IsChanged notification, in that order.
                SetNewValueEnabledVoiceorCSDChannel(value, false);
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }

        public Boolean CSDRoaming
        {
            // Roaming is bit 0x02; the 0xFD mask clears only that bit, so 0x07 becomes 0x05.
            get { return 0x02 == (ConfigProxy.Configuration.Sims[m_SimNumber].CSD.WorkSettings & 0x02); }
            set
            {
                if (value)
                    ConfigProxy.Configuration.Sims[m_SimNumber].CSD.WorkSettings |= 0x02;
                else
                    ConfigProxy.Configuration.Sims[m_SimNumber].CSD.WorkSettings &= 0xFD;
                OnPropertyChanged("IsChangedCSDRoaming");
            }
        }
        #endregion Конструктор

        #region Methods

        protected override void ChangeImagePath()
        {
            // The icon follows the edited Enabled bit, not the original one.
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        public override void Update()
        {
            // Calls UpdateBinding on this view model before the base Update runs.
            UpdateBinding(this);
            base.Update();
        }
        #endregion Methods

        #region Selected Item Left Menu

        private List<String> _operatorName;

        /// <summary>
        /// The getter rebuilds the name list from m_Operators on every read and stores it in
        /// _operatorName. It returns null when there is no operator list, and a list given to the
        /// setter is replaced on the next read while operators exist.
        /// </summary>
        public List<String> OperatorName
        {
            get
            {
                if (m_Operators != null)
                    return _operatorName = new List<String>(m_Operators.Select(n => n.Name));
                return null;
            }
            set
            {
                _operatorName = value;
            }
        }

        /// <summary>
        /// Matched against OperatorViewModel.Name by exact Equals in DoReadOperatorSettings; a null
        /// or unmatched name makes the command do nothing.
        /// </summary>
        public String SelectedOperatorName { get; set; }

        public ObservableCollection<OperatorViewModel> Operators
        {
            get { return m_Operators; }
            set { m_Operators = value; }
        }

        public CommandViewModel ReadOperatorSettings
        {
            get
            {
                // Built on first read with the Language.Use caption; the command parameter is
                // ignored.
                return m_ReadOperatorSettings ??
                    (m_ReadOperatorSettings =
                    new CommandViewModel(Language.Use,
                                         new RelayCommand(param => DoReadOperatorSettings())));
                
            }
        }

        void DoReadOperatorSettings()
        {
            // When several operators share the selected name, the first one in list order is used.
            var ctx = m_Operators.Where(n => n.Name.Equals(SelectedOperatorName)).FirstOrDefault();

            if (ctx != null)
            {
                try
                {
                    // Only the four strings are copied; CSDCountAttempts and CSDAckTimeout keep
                    // their values. Each setter raises its own IsChanged name.
                    CSDFirstPCNOrlan = ctx.CSDFirstPCNOrlan;
                    CSDSecondPCNOrlan = ctx.CSDSecondPCNOrlan;
                    CSDFirstQueryOrlan = ctx.CSDFirstQueryOrlan;
                    CSDSecondQueryOrlan = ctx.CSDSecondQueryOrlan;

                    // The setters do not announce the value properties, so they are raised here to
                    // make bound fields show the copied text. If an exception occurs during the
                    // copy, the catch below swallows it, fields assigned before the failure keep
                    // their new values, and these notifications are skipped.
                    OnPropertyChanged("CSDFirstPCNOrlan");
                    OnPropertyChanged("CSDSecondPCNOrlan");
                    OnPropertyChanged("CSDFirstQueryOrlan");
                    OnPropertyChanged("CSDSecondQueryOrlan");
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion Selected Item Left Menu

    }
}
