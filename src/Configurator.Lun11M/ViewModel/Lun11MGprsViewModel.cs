/*
 * Extends the GPRS settings view model for one SIM of a Lun11M device, working on the
 * configuration proxy shared with the other view models. A lazily created command copies an
 * operator preset from the injected list into the address, port, APN and credential fields, picks
 * the network type and may switch video on. Disabling GPRS clears the alternative testing mode,
 * and it also disables the Dozor settings when neither of the first two SIMs still has GPRS. A
 * per-SIM flag for sending a test when a session starts is stored as a byte and compared with the
 * original configuration to mark edits.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using Configurator.CommonViewModel;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11M.Model.ConstantsLun11M;
using NorbeRex.Lun11M.Model;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MGprsViewModel : GprsViewModel
    {
        public Lun11MGprsViewModel(BaseLun11ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators)
            : base(model, simNumber, operators)
        {
            _model.CloneGPRS();
            Update();  
        }

        private Lun11MConfigurationProxy lun11ConfigurationProxy
        {
            get { return _model as Lun11MConfigurationProxy; }
        }

        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                if (!value)
                {
                    (_model as Lun11MConfigurationProxy).Configuration.AltTestingModeEnable = 0;
                    DisableDozorIfSimsDisabled();
                }
            } 
        }

        private void DisableDozorIfSimsDisabled()
        {
            // Only Sims[0] and Sims[1] are checked. Dozor is disabled when neither has the
            // EnableGPRS bit set in its WorkSettings.
            if (((lun11ConfigurationProxy as Lun11ConfigurationProxy).Configuration.Sims[0].GPRS.WorkSettings & Lun11Constants.SimOwnerType.EnableGPRS) <= 0 &&
                    ((lun11ConfigurationProxy as Lun11ConfigurationProxy).Configuration.Sims[1].GPRS.WorkSettings & Lun11Constants.SimOwnerType.EnableGPRS) <= 0)
            {
                // The instance is built only to run its Enabled setter and is then discarded.
                new Lun11MDozorViewModel(_model) { Enabled = false };
            }
        }

        /// <summary>
        /// Passes no operator list, so m_Operators is null for view models built through this
        /// constructor or the one-argument one.
        /// </summary>
        public Lun11MGprsViewModel(BaseLun11ConfigurationProxy model, byte simNumber) : this(model, simNumber, null)
        {
            _model.CloneGPRS();
            Update();  
        }

        /// <summary>
        /// Defaults to SIM number 0, the first entry of per-SIM arrays such as
        /// SendTestWhenSessionStarted.
        /// </summary>
        public Lun11MGprsViewModel(BaseLun11ConfigurationProxy model)
            : this(model, 0)
        {
        }

        protected override void DoReadOperatorSettings()
        {
            // Finds the preset by exact name match. If nothing matches, no field is changed.
            var selectedOperator = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            if (selectedOperator == null) return;

            try
            {
                FirstIP = selectedOperator.FirstIP;
                SecondIP = selectedOperator.SecondIP;
                FirstPort = selectedOperator.FirstPort;
                SecondPort = selectedOperator.SecondPort;
                APN = selectedOperator.APN;
                ThirdIP = selectedOperator.ThirdIP;
                ThirdPort = selectedOperator.ThirdPort;
                UpdateApn = selectedOperator.RemoteUpdateAPN;
                UserName = selectedOperator.UserName;
                Password = selectedOperator.Password;
                UpdateUserName = selectedOperator.UpdateUserName;
                UpdatePassword = selectedOperator.UpdatePassword;

                // Video is switched on only when the preset has both a third IP and a third port.
                // Otherwise EnabledVideo keeps its current value.
                if (!String.IsNullOrEmpty(ThirdIP) && !String.IsNullOrEmpty(ThirdPort))
                {
                    EnabledVideo = true;
                    OnPropertyChanged("EnabledVideo");
                }

                // A UDP preset sets NetworkType and any other value sets NetworkType2. The other
                // flag is not touched here.
                if (selectedOperator.NetworkType == Lun11MConstants.Udp)
                {
                    NetworkType = true;
                    OnPropertyChanged("NetworkType");
                }
                else
                {
                    NetworkType2 = true;
                    OnPropertyChanged("NetworkType2");
                }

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

                OnPropertyChanged("ThirdIP");
                OnPropertyChanged("ThirdPort");

            }
            catch (Exception)
            {
                // Any exception thrown while copying the preset is reported in a message box over
                // the main window. Fields assigned before the failure keep their new values.
                System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, Languages.Language.OperatorSettingsError,
                                               String.Empty, System.Windows.MessageBoxButton.OK,
                                               System.Windows.MessageBoxImage.Hand);
            }
        }

        public override CommandViewModel ReadOperatorSettings
        {
            get
            {
                // Created on first access and cached in _mReadOperatorSettings, so every later
                // read returns the same command.
                return _mReadOperatorSettings ?? (_mReadOperatorSettings =
                       new CommandViewModel(Languages.Language.Use, new RelayCommand(param => DoReadOperatorSettings())));
            }
        }


        #region Send Test When Session Started

        private Lun11MConfigurationProxy _ConfigurationProxy
        {
            get { return _model as Lun11MConfigurationProxy; }
        }

        public bool SendTestWhenSessionStarted
        {
            get
            {
                // The flag is one byte per SIM, indexed by m_SimNumber. 0xFF is treated as unset
                // and written back as 0, and only 1 reads as true.
                if (_ConfigurationProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 0xFF)
                {
                    _ConfigurationProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 0;
                }
                return _ConfigurationProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] == 1 ? true : false;
            }
            set
            {
                if (value)
                    _ConfigurationProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 1;
                else
                    _ConfigurationProxy.Configuration.SendTestWhenSessionStarted[m_SimNumber] = 0;
                OnPropertyChanged("IsChangedSendTestWhenSessionStarted");
            }
        }


        public bool IsChangedSendTestWhenSessionStarted
        {
            get { return !SendTestWhenSessionStarted.Equals(OriginalSendTestWhenSessionStarted); }
        }

        public bool OriginalSendTestWhenSessionStarted
        {
            get
            {
                // Reads the same SIM's byte from the original configuration. There 0xFF is not
                // normalized, so it reads as false.
                var configurationProxy = ((Lun11MConfigurationProxy) _model.GetOriginalLunConfigurationProxy())
                    .Configuration;
                return configurationProxy.SendTestWhenSessionStarted[m_SimNumber] == 1;
            }
        }



        #endregion
    }
}
