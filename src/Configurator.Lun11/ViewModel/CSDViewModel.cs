/*
 * View model for the CSD settings of one SIM, chosen by the base-class m_SimNumber, which indexes
 * Configuration.Sims. Each setting reads and writes the current configuration directly, has an
 * Original* twin read from the original configuration proxy, and has an IsChanged* flag comparing
 * the two; setters notify only that flag. Enabled and roaming are bits 0 and 1 of
 * CSD.WorkSettings. When an operator list is supplied, the ReadOperatorSettings command copies the
 * selected operator's four CSD numbers into the settings.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Configurator.CommonViewModel;
using NorbeRex.Lun11.Model;
using Languages;
using NorbeRex.SharedResources;
using NorbeRex.Lun11.Model.Enums;
using System.Collections.Generic;

namespace NorbeRex.Lun11.ViewModel
{
    public class CSDViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Chains to the two-argument constructor first, so the base is set up before the operator
        /// list is stored. operators must not be null, because its names are projected at once. The
        /// first name becomes the selection, or null for an empty list. Of this class's
        /// constructors, only this one calls ChangeImagePath and CloneCSD.
        /// </summary>
        public CSDViewModel(BaseLun11ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators) : this(model, simNumber)
        {
            m_Operators = operators;
            OperatorName = new List<string>(m_Operators.Select(n => n.Name));
            SelectedOperatorName = OperatorName.FirstOrDefault();

            ChangeImagePath();
            _model.CloneCSD();
        }

        /// <summary>
        /// Defaults to the first SIM (index 0) and takes no operator list.
        /// </summary>
        public CSDViewModel(BaseLun11ConfigurationProxy model)
            : this(model, 0)
        { }
        public CSDViewModel(BaseLun11ConfigurationProxy model, byte simNumber)
            : base(model, simNumber)
        { }

        #region Properties
        public string CSDFirstPCNOrlan
        {
            // Every accessor hard-casts _model to Lun11ConfigurationProxy, so a model of another
            // type throws InvalidCastException here.
            get { return ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.FirstPCNOrlan; }
            set 
            { 
                ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.FirstPCNOrlan = value;
                // Only the IsChanged* name is raised and the property itself is not re-notified,
                // which is why DoReadOperatorSettings raises the value names explicitly.
                OnPropertyChanged("IsChangedCSDFirstPCNOrlan"); 
            }
        }
        public string CSDSecondPCNOrlan
        {
            get { return ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.SecondPCNOrlan; }
            set 
            { 
                ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.SecondPCNOrlan = value;
                OnPropertyChanged("IsChangedCSDSecondPCNOrlan"); 
            }
        }
        public byte CSDCountAttempts
        {
            get { return ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.AttemptCount; }
            set 
            { 
                ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.AttemptCount = value;
                OnPropertyChanged("IsChangedCSDCountAttempts"); 
            }
        }
        public byte CSDAckTimeout
        {
            get { return ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.AckTimeout; }
            set 
            { 
                ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.AckTimeout = value;
                OnPropertyChanged("IsChangedCSDAckTimeout"); 
            }
        }
        public string CSDFirstQueryOrlan
        {
            get { return ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.FirstQueryOrlan; }
            set 
            { 
                ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.FirstQueryOrlan = value;
                OnPropertyChanged("IsChangedCSDFirstQueryOrlan"); 
            }
        }
        public string CSDSecondQueryOrlan
        {
            get { return ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.SecondQueryOrlan; }
            set 
            { 
                ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.SecondQueryOrlan = value;
                OnPropertyChanged("IsChangedCSDSecondQueryOrlan"); 
            }
        }

        public string OriginalCSDFirstPCNOrlan
        {
            // Original* values come from GetOriginalLunConfigurationProxy for the same SIM index;
            // the empty setter discards anything assigned.
            get { return ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Sims[m_SimNumber].CSD.FirstPCNOrlan; }
            set { }
        }
        public string OriginalCSDSecondPCNOrlan
        {
            get { return ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Sims[m_SimNumber].CSD.SecondPCNOrlan; }
            set { }
        }
        public byte OriginalCSDCountAttempts
        {
            get { return ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Sims[m_SimNumber].CSD.AttemptCount; }
            set { }
        }
        public byte OriginalCSDAckTimeout
        {
            get { return ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Sims[m_SimNumber].CSD.AckTimeout; }
            set { }
        }
        public string OriginalCSDFirstQueryOrlan
        {
            get { return ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Sims[m_SimNumber].CSD.FirstQueryOrlan; }
            set { }
        }
        public string OriginalCSDSecondQueryOrlan
        {
            get { return ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Sims[m_SimNumber].CSD.SecondQueryOrlan; }
            set { }
        }

        public bool IsChangedCSDFirstPCNOrlan
        {
            // Compares current against original with Equals, so for strings a difference in letter
            // case alone counts as a change.
            get { return !CSDFirstPCNOrlan.Equals(OriginalCSDFirstPCNOrlan); }
        }
        public bool IsChangedCSDSecondPCNOrlan
        {
            get { return !CSDSecondPCNOrlan.Equals(OriginalCSDSecondPCNOrlan); }
        }
        public bool IsChangedCSDCountAttempts
        {
            get { return !CSDCountAttempts.Equals(OriginalCSDCountAttempts); }
        }
        public bool IsChangedCSDAckTimeout
        {
            get { return !CSDAckTimeout.Equals(OriginalCSDAckTimeout); }
        }
        public bool IsChangedCSDFirstQueryOrlan
        {
            get { return !CSDFirstQueryOrlan.Equals(OriginalCSDFirstQueryOrlan); }
        }
        public bool IsChangedCSDSecondQueryOrlan
        {
            get { return !CSDSecondQueryOrlan.Equals(OriginalCSDSecondQueryOrlan); }
        }

        public bool OriginalEnabled
        {
            // Bit 0 (mask 0x01) of WorkSettings is the enabled flag, the same test the live
            // Enabled getter uses.
            get { return (1 == (((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Sims[m_SimNumber].CSD.WorkSettings & 0x01)); }
            set { }
        }
        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        public bool OriginalCSDRoaming
        {
            // Bit 1 (mask 0x02) is roaming. The result is compared with 2 because the mask keeps
            // the bit in place: 0x07 & 0x02 = 2 reads true, and 0x05 & 0x02 = 0 reads false.
            get { return (2 == (((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Sims[m_SimNumber].CSD.WorkSettings & 0x02)); }
            set { }
        }
        public bool IsChangedCSDRoaming
        {
            get { return !CSDRoaming.Equals(OriginalCSDRoaming); }
        }

        public virtual bool Enabled
        {
            get { return (1 == (((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.WorkSettings & 0x01)); }
            set
            {
                // Enabling sets bits 0 and 2 of CSD.WorkSettings and clears bit 0 of the same
                // SIM's Voice.WorkSettings, so turning CSD on turns voice off. Disabling clears
                // only bit 0 and leaves bit 2 set: 0x00 becomes 0x05 on enable, then 0x04 on
                // disable.
                if (value)
                {
                    ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.WorkSettings |= 0x01;
                    ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.WorkSettings |= 0x04; //передача данных по GSM
                    ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].Voice.WorkSettings &= 0xFE;
                }
                else ((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.WorkSettings &= 0xFE;
                // After the bits change, the shared helper is given the new state, the status
                // image is recomputed from Enabled, and then RaiseUpdated and the IsChanged
                // notification follow.
                SetNewValueEnabledVoiceorCSDChannel(value, false);
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }
        public bool CSDRoaming
        {
            get { return (2 == (((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.WorkSettings & 0x02)); }
            set 
            { 
                // Sets or clears bit 1 alone; the mask 0xFD keeps every other bit, so 0x07 becomes
                // 0x05.
                if(value)((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.WorkSettings |= 0x02;
                else((Lun11ConfigurationProxy)_model).Configuration.Sims[m_SimNumber].CSD.WorkSettings &= 0xFD;
                OnPropertyChanged("IsChangedCSDRoaming");
            }
        }

        #endregion

        #region Methods
        protected sealed override void ChangeImagePath()
        {
            // Chooses the icon file name from bit 0: the green mark when enabled, the red one when
            // disabled.
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        public override void Update()
        {
            // Refreshes this object's bindings before the base Update runs.
            UpdateBinding(this);
            base.Update();
        }
        #endregion
        #region Fields

        /// <summary>
        /// Public field holding the same collection as the Operators property; it stays null when
        /// one of the shorter constructors is used.
        /// </summary>
        public ObservableCollection<OperatorViewModel> m_Operators;
        /// <summary>
        /// Created lazily by ReadOperatorSettings and reused afterwards.
        /// </summary>
        private CommandViewModel m_ReadOperatorSettings;
        private List<string> _operatorName;

        #endregion

        #region Properties

        /// <summary>
        /// ДЛЯ КОМБОБОКСА С OPERATORS
        /// </summary>
        public List<string> OperatorName
        {
            get
            {
                // Each read builds a new list from the current operator names, so a value stored
                // by the setter is replaced on the next read; returns null when no operators were
                // supplied.
                if (m_Operators != null)
                    return _operatorName = new List<string>(m_Operators.Select(n => n.Name));
                else
                    return null;
            }
            set
            {
                _operatorName = value;
            }
        }
        /// <summary>
        /// ДЛЯ КОМБОБОКСА С OPERATORS
        /// </summary>
        public string SelectedOperatorName { get; set; }
        
        /// <summary>
        /// СПИСОК ОПЕРАТОРОВ
        /// </summary>
        public ObservableCollection<OperatorViewModel> Operators 
        {
            get { return m_Operators; }
            set { m_Operators = value; }
        }
        #endregion

        /// <summary>
        /// КОМАНДА НА ИЗМЕНЕНИЕ ЗНАЧЕНИЙ ПРИ СМЕНЕ ОПЕРАТОРА
        /// </summary>
        public CommandViewModel ReadOperatorSettings
        {
            // Builds the command once, labelled with Language.Use; running it ignores its
            // parameter and calls DoReadOperatorSettings.
            get { return m_ReadOperatorSettings ?? (m_ReadOperatorSettings = new CommandViewModel(Languages.Language.Use, new RelayCommand(param => DoReadOperatorSettings()))); }
        }
        private void DoReadOperatorSettings()
        {
            // Picks the first operator whose name equals the selected name; if none matches,
            // including when the selection is null, nothing changes.
            OperatorViewModel selected = m_Operators.Where(n => n.Name.Equals(SelectedOperatorName)).FirstOrDefault();
            if (selected != null)
            {
                // Assigning through the properties updates the model and raises each IsChanged
                // flag, and the explicit notifications afterwards refresh the value fields
                // themselves. An exception is reported in a message box over the main window, and
                // fields assigned before the failure keep their new values.
                try
                {
                    CSDFirstPCNOrlan = selected.CSDFirstPCNOrlan;
                    CSDSecondPCNOrlan = selected.CSDSecondPCNOrlan;
                    CSDFirstQueryOrlan = selected.CSDFirstQueryOrlan;
                    CSDSecondQueryOrlan = selected.CSDSecondQueryOrlan;
                    OnPropertyChanged("CSDFirstPCNOrlan");
                    OnPropertyChanged("CSDSecondPCNOrlan");
                    OnPropertyChanged("CSDFirstQueryOrlan");
                    OnPropertyChanged("CSDSecondQueryOrlan");
                }
                catch (Exception)
                {
                    MessageBox.Show(Application.Current.MainWindow, Language.OperatorSettingsError, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }
    }
}
