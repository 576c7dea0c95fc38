/*
 * View model for the GPRS settings of one SIM. It covers the enable and roaming bits in
 * GPRS.WorkSettings, the IP, port and protocol of the first three sockets, the APN credentials,
 * the attempt count and confirmation timeout, and the APN credentials in GprsUpdates at the same
 * index. Every setting writes straight into the current configuration, has an Original* value from
 * the original configuration proxy and an IsChanged* flag comparing the two, and its setter raises
 * only that flag. An optional operator list feeds the ReadOperatorSettings command, which copies
 * an operator's addresses, ports, APN data and network type into the settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun11.ViewModel
{
    /// <summary>
    /// Клас, відповідальний за вікно налаштувань GPRS
    /// </summary>
    public class GprsViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Backing field for the lazily built ReadOperatorSettings command; it is protected, so
        /// derived classes can reach it.
        /// </summary>
        protected CommandViewModel _mReadOperatorSettings;

        /// <summary>
        /// Властивості перевірки зміни данних
        /// </summary>
        #region Checked is changed data

        #region Metod

        private NorbeRex.Lun11.Model.Lun11ConfigurationProxy ConfigProxy
        {
            // The current configuration proxy, or null when _model is not a
            // Lun11ConfigurationProxy; among the live getters, only FirstIP checks it for null.
            get { return _model as NorbeRex.Lun11.Model.Lun11ConfigurationProxy; }
        }

        private NorbeRex.Lun11.Model.Lun11ConfigurationProxy ConfigProxyOrig
        {
            // The original configuration proxy, or null; most Original* getters fall back to an
            // empty string, 0 or false when it is null.
            get { return _model.GetOriginalLunConfigurationProxy() as NorbeRex.Lun11.Model.Lun11ConfigurationProxy; }
        }
        #endregion

        /// <summary>
        /// Властивість(IsChanged) для кнопки "Roaming"
        /// </summary>
        /// <returns> Повертає true, якщо данні було змінено, або false - якщо данні не було змінено.</returns>
        #region GPRS Roaming
        public bool GPRSRoaming
        {
            // Bit 1 of WorkSettings is roaming: 0x03 & 0x02 = 2 reads true, and 0x01 & 0x02 = 0
            // reads false.
            get { return (2 == (ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 0x02)); }
            set
            {
                // Sets or clears only bit 1; the mask 0xFD keeps the other bits, so 0x03 becomes
                // 0x01.
                if (value) ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings |= 0x02;
                else ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings &= 0xFD;
                OnPropertyChanged("IsChangedGPRSRoaming");
            }
        }

        public Boolean IsChangedGPRSRoaming
        {
            get { return !GPRSRoaming.Equals(OriginalGPRSRoaming); }
        }

        public Boolean OriginalGPRSRoaming
        {
            get { return (2 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 2)); }
        }
        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "FIRST IP"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено, або false - якщо данні не було змінено.</returns>
        #region First IP
        public virtual string FirstIP
        {
            // Sockets 0, 1 and 2 hold the first, second and third server. This getter alone
            // returns an empty string when the current proxy is null.
            get { return ConfigProxy != null ? ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].IP : String.Empty; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].IP = value;
                // Only the IsChanged name is raised; DoReadOperatorSettings raises the value names
                // itself after a bulk assignment.
                OnPropertyChanged("IsChangedFirstIP");
            }
        }

        public Boolean IsChangedFirstIP
        {
            // When the original proxy is null, the original reads as empty, so any non-empty
            // address counts as changed.
            get { return !FirstIP.Equals(OriginalFirstIP); }
        }

        public virtual string OriginalFirstIP
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].IP : String.Empty;; }
        }

        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "SECOND IP"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region Second IP
        public virtual string SecondIP
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].IP; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].IP = value;
                OnPropertyChanged("IsChangedSecondIP");
            }
        }

        public virtual string OriginalSecondIP
        {
            // The second and third sockets' original values use the same empty-string fallback as
            // the first.
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[1].IP : String.Empty; }
        }

        public Boolean IsChangedSecondIP
        {
            get { return !SecondIP.Equals(OriginalSecondIP); }
        }

        /// <summary>
        /// Властивість(IsChanged) для кнопки "Third IP"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        public virtual string ThirdIP
        {
            // The third socket is left alone by Enabled and by the network-type setters;
            // EnabledVideo controls its bit 0 and its protocol.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].IP; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].IP = value;
                OnPropertyChanged("IsChangedThirdIP");
            }
        }
        public Boolean IsChangedThirdIP
        {
            get { return !ThirdIP.Equals(OriginalThirdIP); }

        }

        public virtual string OriginalThirdIP
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[2].IP : String.Empty; }
        }

        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "Enable Video"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region Enable Video
        public bool EnabledVideo
        {
            // Bit 0 of the third socket's SocketSettings is the video flag.
            get { return (1 == (ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].SocketSettings & 1)); }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].SocketSettings |= 1;
                }
                else
                {
                    // 254 (0xFE) clears bit 0 and keeps the rest, so 0x03 becomes 0x02.
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].SocketSettings &= 254;
                }
                // The third socket's protocol is set to UDP on every assignment, whether video is
                // turned on or off.
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[2].Protocol = "UDP";
                OnPropertyChanged("IsChangedEnabledVideo");
            }
        }



        public Boolean OriginalEnabledVideo
        {
            // False when the original proxy is missing; otherwise the same bit-0 test on the
            // original third socket.
            get { return ConfigProxyOrig != null && (1 == (ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[2].SocketSettings & 1)); }
        }


        public bool IsChangedEnabledVideo
        {
            get { return !(EnabledVideo == OriginalEnabledVideo); }
        }
        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "First Port "
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region FirstPort

        public string FirstPort
        {
            // Ports are held as strings, so the change checks are textual: "80" and "080" count as
            // different.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Port; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Port = value;
                OnPropertyChanged("IsChangedFirstPort");
            }
        }

        public Boolean IsChangedFirstPort
        {
            get { return !FirstPort.Equals(OriginalFirstPort); }
        }

        public string OriginalFirstPort
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].Port : String.Empty; }
        }

        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "Second Port"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region SecondPort
        public string SecondPort
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Port; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Port = value;
                OnPropertyChanged("IsChangedSecondPort");
            }
        }

        public Boolean IsChangedSecondPort
        {
            get { return !SecondPort.Equals(OriginalSecondPort); }
        }

        public string OriginalSecondPort
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[1].Port : String.Empty; }
        }
        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "Third Port "
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region Third Port
        public bool IsChangedThirdPort
        {
            // Reports unchanged when the current third port is null, without comparing.
            get { return ThirdPort != null && !ThirdPort.Equals(OriginalThirdPort); }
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

        public String OriginalThirdPort
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[2].Port : String.Empty; }
        }
        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "APN"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region APN
        public string APN
        {
            // APN name of the data connection, kept in Sims[...].GPRS.Apn; the update APN further
            // down lives in GprsUpdates at the same index.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Name; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Name = value;
                OnPropertyChanged("IsChangedAPN");
            }
        }

        public Boolean IsChangedAPN
        {
            get { return !APN.Equals(OriginalAPN); }
        }

        public string OriginalAPN
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.Name : String.Empty; }
        }
        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "User Name"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region User Name
        public string UserName
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName = value;
                OnPropertyChanged("IsChangedUserName");
            }
        }

        public Boolean IsChangedUserName
        {
            // A null user name counts as unchanged. Otherwise it is compared with Equals against
            // the original, which is empty when no original proxy exists.
            get { return UserName != null && !UserName.Equals(OriginalUserName); }
        }

        public string OriginalUserName
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.UserName : String.Empty; }
        }
        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "Password"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region Password
        public string Password
        {
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Password; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.Apn.Password = value;
                OnPropertyChanged("IsChangedPassword");
            }
        }

        public Boolean IsChangedPassword
        {
            // The same null rule as for the user name.
            get { return Password != null && !Password.Equals(OriginalPassword); }
        }

        public string OriginalPassword
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.Apn.Password : String.Empty; }
        }
        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "Count Attempts"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region Count Attempts
        public byte CountAttempts
        {
            // A byte setting; its original falls back to 0 without an original proxy, so any
            // nonzero count then shows as changed.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.AttemptCount; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.AttemptCount = value;
                OnPropertyChanged("IsChangedCountAttempts");
            }
        }

        public Boolean IsChangedCountAttempts
        {
            get { return !CountAttempts.Equals(OriginalCountAttempts); }
        }

        public byte OriginalCountAttempts
        {
            // The cast back to byte is needed because the conditional mixes a byte with the int
            // literal 0.
            get { return (byte) (ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.AttemptCount : 0); }
        }

        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "Confirmation Timeout"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region Confirmation Timeout
        public byte ConfirmationTimeout
        {
            // Stored as a raw byte; no range is enforced here, so any value from 0 to 255 is kept.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout; }
            set
            {
                ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout = value;
                OnPropertyChanged("IsChangedConfirmationTimeout");
            }
        }

        public bool IsChangedConfirmationTimeout
        {
            get { return !ConfirmationTimeout.Equals(OriginalConfirmationTimeout); }
        }

        public byte OriginalConfirmationTimeout
        {
            get { return (byte) (ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.ConfirmationTimeout : 0); }
        }
        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "Update APN"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region Update APN
        public string UpdateApn
        {
            // Remote-update credentials come from GprsUpdates indexed by the SIM number, separate
            // from the data-channel APN.
            get { return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Name; }
            set
            {
                ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Name = value;
                OnPropertyChanged("IsChangedUpdateApn");
            }
        }

        public Boolean IsChangedUpdateApn
        {
            get { return !UpdateApn.Equals(OriginalUpdateApn); }
        }

        public string OriginalUpdateApn
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.Name : String.Empty; }
        }
        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "User Name 2"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region User Name 2
        public string UpdateUserName
        {
            get { return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.UserName; }
            set
            {
                ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.UserName = value;
                OnPropertyChanged("IsChangedUpdateUserName");
            }
        }

        public Boolean IsChangedUpdateUserName
        {
            // A null value counts as unchanged, as for the other credential flags.
            get { return UpdateUserName != null && !UpdateUserName.Equals(OriginalUpdateUserName); }
        }

        public string OriginalUpdateUserName
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.UserName : String.Empty; }
        }

        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "Password 2"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region Password 2
        public string UpdatePassword
        {
            get { return ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Password; }
            set
            {
                ConfigProxy.Configuration.GprsUpdates[m_SimNumber].Apn.Password = value;
                OnPropertyChanged("IsChangedUpdatePassword");
            }
        }

        public Boolean IsChangedUpdatePassword
        {
            get { return UpdatePassword != null && !UpdatePassword.Equals(OriginalUpdatePassword); }
        }

        public string OriginalUpdatePassword
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.GprsUpdates[m_SimNumber].Apn.Password : String.Empty; }
        }

        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "Enabled"
        /// </summary>
        /// <returns> Повертає true, якщо властивість було змінено , або false - якщо данні не було змінено.</returns>
        #region Enabled
        public bool OriginalEnabled
        {
            // Enabled flag of the original configuration: bit 0 of GPRS.WorkSettings, or false
            // when no original proxy exists.
            get { return ConfigProxyOrig != null && (1== (ConfigProxyOrig.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 1))  ; }
        }

        public bool IsChangedEnabled
        {
            // Compares with the live Enabled property declared further down.
            get { return !(Enabled == OriginalEnabled); }
        }
        #endregion
        #endregion
        #region Constructor

        /// <summary>
        /// Runs the two-argument constructor first, which already sets the image, clones and
        /// updates; the operator list is stored afterwards, and CloneGPRS and Update run again with
        /// it in place. operators must not be null, since its names are projected at once, and an
        /// empty list leaves SelectedOperatorName null.
        /// </summary>
        public GprsViewModel(BaseLun11ConfigurationProxy model, Byte simNumber, ObservableCollection<OperatorViewModel> operators) : this(model, simNumber)
        {
            m_Operators = operators;
            // This assignment is overwritten by the getter, which rebuilds the list from
            // m_Operators on every read.
            OperatorName = new List<string>(m_Operators.Select(n => n.Name));
            SelectedOperatorName = OperatorName.FirstOrDefault();
            _model.CloneGPRS();
            Update();
        }

        public GprsViewModel(BaseLun11ConfigurationProxy model, Byte simNumber)
            : base(model, simNumber)
        {
            // ChangeImagePath reads Enabled, so the icon matches the loaded configuration from
            // construction on.
            ChangeImagePath();
            _model.CloneGPRS();
            Update();
        }

        /// <summary>
        /// Defaults to the first SIM (index 0) without operators.
        /// </summary>
        public GprsViewModel(BaseLun11ConfigurationProxy model) : this(model, 0) { }
        #endregion
        /// <summary>
        /// Список назв провайдерів
        /// </summary>
        #region OperatorName
        public List<string> OperatorName
        {
            // Returns a freshly built list of the current operator names on each read, or null
            // when no operator list was given.
            get { return m_Operators != null ? (_operatorName = new List<string>(m_Operators.Select(n => n.Name))) : null; }
            set { _operatorName = value; }
        }


        /// <summary>
        /// Read by DoReadOperatorSettings to choose the operator; the operator-taking constructor
        /// starts it at the first operator name.
        /// </summary>
        public String SelectedOperatorName 
        {
            get;
            set;
        }

        private List<String> _operatorName;

        /// <summary>
        /// Властивість(Operators) для списку операторів
        /// </summary>
        /// <returns> Списко операторів.</returns>
        #region Operators
        public ObservableCollection<OperatorViewModel> Operators
        {
            get { return m_Operators; }
            set
            {
                m_Operators = value;
            }
        }

        #endregion

        /// <summary>
        /// Public field behind Operators; it stays null with the constructors that take no operator
        /// list.
        /// </summary>
        public ObservableCollection<OperatorViewModel> m_Operators;
        #endregion    

        /// <summary>
        /// Застосування налаштувань вибраного оператора.
        /// </summary>
        #region ReadOperatorSettings Button

        /// <summary>
        /// Команда, що застосовує налаштування вибраного оператора.
        /// </summary>
        #region Command
        public virtual CommandViewModel ReadOperatorSettings
        {
            get
            {
                // Built once on first read and cached in _mReadOperatorSettings; the command
                // ignores its parameter, and the property is virtual, so derived classes may
                // supply another command.
                return _mReadOperatorSettings ?? (_mReadOperatorSettings = new CommandViewModel(Language.Use,
                    new RelayCommand(param => DoReadOperatorSettings())));
            }
        }

        protected virtual void DoReadOperatorSettings()
        {
            // The first operator whose name equals SelectedOperatorName; with no match, including
            // a null selection, the method returns without changes.
            var item = m_Operators.FirstOrDefault(n => n.Name.Equals(SelectedOperatorName));
            if (item == null) return;
            // Values go through the properties, so each setter raises its IsChanged flag; the
            // third socket, roaming, attempt count and timeout are not touched. An exception at
            // any step shows a message box over the main window, and assignments already made stay
            // in place.
            try
            {
                FirstIP = item.FirstIP;
                SecondIP = item.SecondIP;
                FirstPort = item.FirstPort;
                SecondPort = item.SecondPort;
                APN = item.APN;
                UpdateApn = item.RemoteUpdateAPN;
                UserName = item.UserName;
                Password = item.Password;
                UpdateUserName = item.UpdateUserName;
                UpdatePassword = item.UpdatePassword;
                // The operator network type "Internet" selects TCP for sockets 0 and 1 through
                // NetworkType2; any other value, null included, selects UDP through NetworkType.
                if (item.NetworkType == "Internet")
                {
                    NetworkType2 = true ;
                    OnPropertyChanged("NetworkType2");
                }
                else
                {
                    NetworkType = true;
                    OnPropertyChanged("NetworkType");
                }
                // The setters raise only IsChanged names, so the value properties are announced
                // here for the bound fields to refresh.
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
            catch (Exception) { MessageBox.Show(Application.Current.MainWindow ,Language.OperatorSettingsError, "", MessageBoxButton.OK, MessageBoxImage.Hand); }
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Властивість для кнопки "GRPS"
        /// </summary>
        #region ImagePath

        protected sealed override void ChangeImagePath()
        {
            // The green mark when bit 0 of GPRS.WorkSettings is set, the red one otherwise.
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        public virtual Boolean Enabled
        {
            // Reads only bit 0 of GPRS.WorkSettings, even though the setter also writes bit 0 of
            // the first two sockets.
            get { return 1 ==(ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings & 1) ; }
            set
            {
                // Turning on sets bit 0 in WorkSettings and in the SocketSettings of sockets 0 and
                // 1. Turning off clears the same three bits with 0xFE (254), so WorkSettings 0x03
                // becomes 0x02. The third socket is not affected.
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings |= 0x01;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].SocketSettings |= 1;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].SocketSettings |= 1;
                }
                else
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].GPRS.WorkSettings &= 0xFE; 
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].SocketSettings &= 254;
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].SocketSettings &= 254;
                }
                // After the bits change, the icon is recomputed, RaiseUpdated is called and
                // IsChangedEnabled is raised.
                ChangeImagePath();
                RaiseUpdated();
                OnPropertyChanged("IsChangedEnabled");
            }
        }

        #endregion
        /// <summary>
        /// Властивість(IsChanged) для кнопки "Network Type" and "Network Type 2"
        /// </summary>
        #region Network Type

        public bool NetworkType
        {
            // NetworkType and NetworkType2 act as a radio pair over socket 0's protocol: exactly
            // "UDP" reads as NetworkType, and anything else, TCP or null, reads as NetworkType2.
            get { return ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol == "UDP"; }
            set
            {
                // Assigning false changes nothing; the protocol moves only when one of the pair is
                // set to true, and sockets 0 and 1 then both get the same value.
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = "UDP";
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = "UDP";
                }
                OnPropertyChanged("IsChangedNetworkType");
            }
        }
        public bool IsChangedNetworkType
        {
            // Compares the live and original UDP test, so switching from TCP to UDP and back
            // counts as unchanged.
            get { return !NetworkType.Equals(OriginalNetworkType); }
        }
        public bool OriginalNetworkType
        {
            // False without an original proxy, so OriginalNetworkType2 then reads true.
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.Sims[m_SimNumber].Sockets[0].Protocol == "UDP"; }
        }

        public bool NetworkType2
        {
            // Always the inverse of NetworkType, so the two never read true at the same time.
            get { return !NetworkType; }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = "TCP";
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = "TCP";
                }
                // Only IsChangedNetworkType2 is raised; this setter does not re-notify
                // IsChangedNetworkType.
                OnPropertyChanged("IsChangedNetworkType2");
            }
        }

        public bool IsChangedNetworkType2
        {
            // Both sides are inverses of the NetworkType values, so this flag always equals
            // IsChangedNetworkType.
            get { return !NetworkType2.Equals(OriginalNetworkType2); }
        }

        public bool OriginalNetworkType2
        {
            get { return !OriginalNetworkType; }
        }

        public bool NetworkType3
        {
            // Reads and writes like NetworkType2 but raises no notification.
            get { return !NetworkType; }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[0].Protocol = "TCP";
                    ConfigProxy.Configuration.Sims[m_SimNumber].Sockets[1].Protocol = "TCP";
                }
            }
        }
        #endregion
        #endregion

        #region Methods

        public override void Update()
        {
            // Refreshes this object's bindings, then lets the base class update.
            UpdateBinding(this);
            base.Update();
        }
        #endregion
    }
}
