/*
 * Binds the additional-settings tab to a LUN-23 configuration. Each setting has a property that
 * reads and writes the live Configuration through ConfigProxy, an Original* property that reads
 * the same field from the snapshot proxy, and an IsChanged* property that compares the two and is
 * raised by the setter. Time synchronization appears as three mutually exclusive choices, derived
 * from the SntpDisable and TimeSyncEnable bytes by GetTimeSynchronization; SetTimeSinc recomputes
 * their enabled and selected states. The constructor allocates the SNTP buffer, runs SetTimeSinc,
 * snapshots through CloneAdditional and then calls Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Configurator.CommonViewModel;
using NorbeRex.Lun23.Model;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun23.ViewModel
{
    /// <summary>
    /// Модель представления вкладки дополнительных настроек.
    /// </summary>
    /// <seealso cref="NorbeRex.Lun23.ViewModel.Lun23ViewModelBase" />
    public class AdditionalViewModel : Lun23ViewModelBase
    {
#region fields

        /// <summary>
        /// Backing fields for the time-sync choices and their enabled states. SetTimeSinc writes
        /// these fields directly rather than through the property setters, so recomputing the view
        /// state never rewrites configuration bytes.
        /// </summary>
        private bool _disableTimeSinc;
        private bool _enableBtPcn;
        private bool _enableBtSntp;
        /// <summary>
        /// The Bt* getters overwrite these from the configuration on every read, so a value stored
        /// by a setter lasts only until the next read.
        /// </summary>
        private bool _btNotUse;
        private bool _btPcn;
        private bool _btSntp;

        #endregion
       


        /// <summary>
        /// Свойство декоратора модели.
        /// </summary>
        private Lun23ConfigurationProxy ConfigProxy
        {
            // Casts the shared model to the LUN-23 proxy. For any other proxy type the result is
            // null, and the properties below that read it would then throw NullReferenceException.
            get { return _model as Lun23ConfigurationProxy; }
        }

        /// <summary>
        /// Свойство декоратора оригинальной модели.
        /// </summary>
        private Lun23ConfigurationProxy ConfigProxyOrig
        {
            // This is null when the snapshot is missing or is not a Lun23ConfigurationProxy. Of
            // the Original* getters, only OriginalSyncTimeCorrection handles that case, by
            // returning an empty string.
            get { return _model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy; }
        } 


        /// <summary>
        /// Мастер-пароль.
        /// </summary>
        /// <value>
        /// Мастер-пароль.
        /// </value>
        public string MasterPassword
        {
            get
            {
                // Side effect: every read of the password reruns SetTimeSinc, which refreshes the
                // time-sync option flags and raises their change notifications.
                SetTimeSinc();
                // The password is stored as four ASCII bytes packed into a uint in machine byte
                // order; zero means unset and shows as empty. Example on a little-endian machine:
                // 0x34333231 gives bytes 31 32 33 34, which decode to "1234". The NUL bytes left
                // by shorter passwords are trimmed from the end.
                return ConfigProxy.Configuration.MasterPassword == 0u
                    ? string.Empty
                    : System.Text.Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxy.Configuration.MasterPassword)).TrimEnd('\0');
            }
            set
            {
                // Null input is treated as an empty string before packing. Like every setter in
                // this class, it raises only the matching IsChanged* notification, not the
                // property's own.
                ConfigProxy.Configuration.MasterPassword = (value ?? string.Empty).ToASCIIByteUIntNew();             
                OnPropertyChanged("IsChangedMasterPassword"); 
            }
        }

        /// <summary>
        /// Мастер-пароль.
        /// </summary>
        /// <value>
        /// Мастер-пароль.
        /// </value>
        public string OriginalMasterPassword
        {
            get
            {
                // Decodes the snapshot value the same way as MasterPassword, so the two strings
                // can be compared directly.
                return ConfigProxyOrig.Configuration.MasterPassword == 0u
                    ? string.Empty
                    : System.Text.Encoding.ASCII.GetString(BitConverter.GetBytes(ConfigProxyOrig.Configuration.MasterPassword)).TrimEnd('\0');
            }
        }

        /// <summary>
        /// Только для чтения. Признак, что переменная была установлена в значение М-П пользователем.
        /// </summary>
        /// <value>
        /// Признак, что были внесены изменения.
        /// </value>
        public bool IsChangedMasterPassword
        {
            // Compares the decoded strings; reading this also triggers SetTimeSinc through the
            // MasterPassword getter.
            get { return !MasterPassword.Equals(OriginalMasterPassword); }
        }

        /// <summary>
        /// Включать удаленную конфигурацию через USB (без пароля).
        /// </summary>
        /// <value>
        /// <c>true</c> если включить ; иначе, <c>false</c> .
        /// </value>
        public bool EnableRemoteConfigUSB
        {
            // Only the exact byte 1 reads as enabled. Any other nonzero value reads as disabled,
            // whereas EnableRemoteConfig treats any nonzero value as enabled.
            get { return ConfigProxy.Configuration.Rs232ConfigWithoutPass == 1; }
            set
            {
                // Normalizes the byte to 0 or 1 so the getter's == 1 test reads back the value
                // just set.
                if (value == false)
                    ConfigProxy.Configuration.Rs232ConfigWithoutPass = 0;
                else
                    ConfigProxy.Configuration.Rs232ConfigWithoutPass = 1;
                OnPropertyChanged("IsChangedEnableRemoteConfigUSB"); 
            }
        }
        
        /// <summary>
        /// Только для чтения. Исходное значение.
        /// </summary>
        /// <value>
        /// Исходное значение.
        /// </value>
        public bool OriginalEnableRemoteConfigUSB
        {
            // Uses the same == 1 test as the live getter, so a snapshot byte other than 1 reads as
            // false.
            get { return ConfigProxyOrig.Configuration.Rs232ConfigWithoutPass == 1; }
        }

        /// <summary>
        /// True when the live value and the snapshot differ; the setter raises this property so the
        /// view can update its change highlighting.
        /// </summary>
        public bool IsChangedEnableRemoteConfigUSB
        {
            get { return !EnableRemoteConfigUSB.Equals(OriginalEnableRemoteConfigUSB); }
        }

        /// <summary>
        /// Включить удаленную конфигурацию по GSM.
        /// </summary>
        /// <value>
        /// <c>true</c> если включить удаленную конфигурацию; иначе, <c>false</c> .
        /// </value>
        public bool EnableRemoteConfig
        {
            get
            {
                // Any nonzero byte counts as enabled.
                return ConfigProxy.Configuration.EnableRemoteConfig != 0;
            }
            set
            {
                if (value == false)
                    ConfigProxy.Configuration.EnableRemoteConfig = 0;
                else
                    ConfigProxy.Configuration.EnableRemoteConfig = 1;
                OnPropertyChanged("IsChangedEnableRemoteConfig"); 
            }
        }
        
        /// <summary>
        /// Только для чтения. Исходное значение.
        /// </summary>
        /// <value>
        /// Исходное значение.
        /// </value>
        public bool OriginalEnableRemoteConfig
        {
            get
            {
                // Uses the same nonzero test as the live getter, keeping the comparison in
                // IsChangedEnableRemoteConfig consistent.
                return ConfigProxyOrig.Configuration.EnableRemoteConfig != 0;
            }
        }

        public bool IsChangedEnableRemoteConfig
        {
            get { return !EnableRemoteConfig.Equals(OriginalEnableRemoteConfig); }
        }

        /// <summary>
        /// Включить синхронизацию времени от ПЦО.
        /// </summary>
        /// <value>
        /// <c>true</c> если включить синхронизацию времени от ПЦО; иначе, <c>false</c> .
        /// </value>
        public bool EnableSyncTimeFromPCN
        {
            // TimeSyncEnable is also written by the BtNotUse, BtPcn and BtSntp setters, so this
            // checkbox and the time-sync choices share one byte.
            get { return ConfigProxy.Configuration.TimeSyncEnable == 1; }
            set
            {
                if (value)
                    ConfigProxy.Configuration.TimeSyncEnable = 1;
                else
                    ConfigProxy.Configuration.TimeSyncEnable = 0;
                // Only IsChangedEnableSyncTimeFromPCN is notified here; the Bt* choices are not
                // refreshed by this setter.
                OnPropertyChanged("IsChangedEnableSyncTimeFromPCN"); 
            }
        }

        /// <summary>
        /// Только для чтения. Исходное значение.
        /// </summary>
        /// <value>
        /// Исходное значение.
        /// </value>
        public bool OriginalEnableSyncTimeFromPCN
        {
            get { return ConfigProxyOrig.Configuration.TimeSyncEnable == 1; }
        }

        public bool IsChangedEnableSyncTimeFromPCN
        {
            get { return !EnableSyncTimeFromPCN.Equals(OriginalEnableSyncTimeFromPCN); }
        }

        /// <summary>
        /// Коррекция времени.
        /// </summary>
        /// <value>
        /// Значение коррекции времени.
        /// </value>
        public string SyncTimeCorrection
        {
            // Shown as a signed hour offset; for example, -3 becomes "-3".
            get { return ConfigProxy.Configuration.TimeSyncCorrection.ToString(); }
            set
            {
                // SByte.Parse throws FormatException for non-numeric text and OverflowException
                // outside -128..127. In both cases the byte keeps its old value and no
                // notification is raised.
                ConfigProxy.Configuration.TimeSyncCorrection = SByte.Parse(value);
                OnPropertyChanged("IsChangedSyncTimeCorrection"); 
            }
        }

        /// <summary>
        /// Только для чтения. Исходное значение.
        /// </summary>
        /// <value>
        /// Исходное значение.
        /// </value>
        public string OriginalSyncTimeCorrection { get { return ConfigProxyOrig!=null? ConfigProxyOrig.Configuration.TimeSyncCorrection.ToString() : string.Empty; } }

        public bool IsChangedSyncTimeCorrection
        {
            // Compares the decimal strings. When no snapshot exists the original is empty, so
            // every live value counts as changed.
            get { return !SyncTimeCorrection.Equals(OriginalSyncTimeCorrection); }
        }

        /// <summary>
        /// Таймаут тихой тревоги.
        /// </summary>
        /// <value>
        /// Таймаут тихой тревоги.
        /// </value>
        public ushort SecureTimeout
        {
            // Returns the raw ushort from SirenTimeouts without any unit conversion.
            get { return ConfigProxy.Configuration.SirenTimeouts.Secure; }
            set
            {
                ConfigProxy.Configuration.SirenTimeouts.Secure = value;
                OnPropertyChanged("IsChangedSecureTimeout");
            }
        }

        /// <summary>
        /// Только для чтения. Исходное значение.
        /// </summary>
        /// <value>
        /// Исходное значение.
        /// </value>
        public ushort OriginalSecureTimeout { get { return ConfigProxyOrig.Configuration.SirenTimeouts.Secure; } }

        public bool IsChangedSecureTimeout
        {
            get { return !SecureTimeout.Equals(OriginalSecureTimeout); }
        }

        /// <summary>
        /// Таймаут пожарной тревоги.
        /// </summary>
        /// <value>
        /// Таймаут пожарной тревоги.
        /// </value>
        public ushort FireTimeout
        {
            get { return ConfigProxy.Configuration.SirenTimeouts.Fire; }
            set
            {
                ConfigProxy.Configuration.SirenTimeouts.Fire = value; 
                OnPropertyChanged("IsChangedFireTimeout");
            }
        }

        /// <summary>
        /// Только для чтения. Исходное значение.
        /// </summary>
        /// <value>
        /// Исходное значение.
        /// </value>
        public ushort OriginalFireTimeout { get { return ConfigProxyOrig.Configuration.SirenTimeouts.Fire; } }

        public bool IsChangedFireTimeout
        {
            get { return !FireTimeout.Equals(OriginalFireTimeout); }
        }

        /// <summary>
        /// Запретить постановку на охрану при тревоге сирены.
        /// </summary>
        /// <value>
        /// <c>true</c> если запретить ; иначе, <c>false</c> .
        /// </value>
        public bool DisableJammingSiren
        {
            // True only when the enableJammingSiren byte is 1.
            get { return ConfigProxy.Configuration.enableJammingSiren == 1; }
            set
            {
                // Writes 1 for true and 0 for false, matching the getter's == 1 test.
                ConfigProxy.Configuration.enableJammingSiren = (byte) (value ? 1 : 0);
                OnPropertyChanged("IsChangedDisableJammingSiren");
            }
        }
        /// <summary>
        /// Только для чтения. Исходное значение.
        /// </summary>
        /// <value>
        /// Исходное значение.
        /// </value>
        public bool OriginalDisableJammingSiren
        {
            get { return ConfigProxyOrig.Configuration.enableJammingSiren == 1; }
        }

        public bool IsChangedDisableJammingSiren
        {
            get { return !DisableJammingSiren.Equals(OriginalDisableJammingSiren); }
        }

        /// <summary>
        /// Включить детекцию подавления GSM.
        /// </summary>
        /// <value>
        /// <c>true</c> если включить ; иначе, <c>false</c> .
        /// </value>
        public bool GSMJammingDetEnable
        {
            // Only the byte value 1 reads as enabled.
            get { return ConfigProxy.Configuration.enableJamming == 1; }
            set
            {
                ConfigProxy.Configuration.enableJamming = (byte) (value ? 1 : 0);
                OnPropertyChanged("IsChangedGSMJammingDetEnable");
            }
        }

        /// <summary>
        /// Только для чтения. Исходное значение.
        /// </summary>
        /// <value>
        /// Исходное значение.
        /// </value>
        public bool OriginalGSMJammingDetEnable { get { return ConfigProxyOrig.Configuration.enableJamming == 1; } }

        public bool IsChangedGSMJammingDetEnable
        {
            get { return !GSMJammingDetEnable.Equals(OriginalGSMJammingDetEnable); }
        }

        /// <summary>
        /// Адрес сервера SNTP.
        /// </summary>
        /// <value>
        /// Адрес сервера SNTP.
        /// </value>
        public string SntpIp
        {
             get
             {
                 // SntpServer is a fixed 32-character buffer; if it is null the address shows as
                 // empty.
                 var charWords = ConfigProxy.Configuration.SntpServer;
                 if (charWords != null)
                 {
                     var stringWord = new string(charWords);
                     return StringExtensions.RemoveNullTeminateCharacters(stringWord);
                 }
                 else
                    return string.Empty;
             }
            set
            {
                // The 32 matches the SizeConst declared for SntpServer in Lun23Configuration.
                ConfigProxy.Configuration.SntpServer = value.ConvertStringToCharArray(32);
                OnPropertyChanged("IsChangedSntpIp");
            }
        }

        public string OriginalSntpIp 
        {
            get
            {
                // Decoded the same way as SntpIp, so IsChangedSntpIp compares strings of the same
                // form.
                var charWords = ConfigProxyOrig.Configuration.SntpServer;
                if (charWords != null)
                {
                    var stringWord = new string(charWords);
                    return StringExtensions.RemoveNullTeminateCharacters(stringWord);
                }
                else
                    return string.Empty;
                
            }
        }

        /// <summary>
        /// Только для чтения. Признак, что переменная была установлена в соответствующее значение пользователем.
        /// </summary>
        /// <value>
        /// Признак, что были внесены изменения.
        /// </value>
        public bool IsChangedSntpIp
        {
            get { return !SntpIp.Equals(OriginalSntpIp); }
        }


        /// <summary>
        /// Запретить генерацию сообщений тампера.
        /// </summary>
        /// <value>
        /// <c>true</c> если запретить ; иначе, <c>false</c> .
        /// </value>
        public bool DisableTamper
        {
            // Inverted flag: true when tamperEnable is 0, and any nonzero byte reads as not
            // disabled.
            get { return ConfigProxy.Configuration.tamperEnable == 0; }
            set
            {
                // Writes 0 for true and 1 for false, the inverse of the stored enable byte.
                if (value)
                    ConfigProxy.Configuration.tamperEnable = 0;
                else
                    ConfigProxy.Configuration.tamperEnable = 1;

                OnPropertyChanged("IsChangedDisableTamper");
            }
        }

        /// <summary>
        /// Только для чтения. Исходное значение.
        /// </summary>
        /// <value>
        /// Исходное значение.
        /// </value>
        public bool OriginalDisableTamper
        {
            get { return ConfigProxyOrig.Configuration.tamperEnable == 0; }
        }

        public bool IsChangedDisableTamper
        {
            get { return !DisableTamper.Equals(OriginalDisableTamper); }
        }

        /// <summary>
        /// Порт Sntp
        /// </summary>
        /// <value>
        /// Порт Sntp.
        /// </value>
        public ushort PortSntp
        {
            get { return ConfigProxy.Configuration.SntpPort; }
            set
            {
                ConfigProxy.Configuration.SntpPort = string.IsNullOrEmpty(value.ToString()) ? (ushort) 123 : value;
                OnPropertyChanged("IsChangedPortSntp");
            }
        }

        /// <summary>
        /// Только для чтения. Исходное значение.
        /// </summary>
        /// <value>
        /// Исходное значение.
        /// </value>
        public ushort OriginalPortSntp { get { return ConfigProxyOrig.Configuration.SntpPort; } }

        public bool IsChangedPortSntp
        {
            get { return !PortSntp.Equals(OriginalPortSntp); }
        }

        /// <summary>
        /// Управление временем ПЦН
        /// </summary>
        /// <value>
        ///   <c>true</c> если отображать ; иначе, <c>false</c> .
        /// </value>
        public bool IsVisibileSurGardTime
        {
            get
            {
                var cfg = ConfigProxy.Configuration;
                // Visible only when PCN_Type is 2 and WorkMode is 0. No setter in this class
                // raises a change notification for this property.
                return cfg.PCN_Type == 2 && cfg.WorkMode == 0;
            }
        }
        
        /// <summary>
        /// Отвечать на запрос времени [59]
        /// </summary>
        /// <value>
        ///   <c>true</c> если отвечать ; иначе, <c>false</c> .
        /// </value>
        public bool SurGardTime
        {
            // Inverted flag: a DisableSurGardTime byte of 0 means answer time requests, and any
            // nonzero byte means do not.
            get { return ConfigProxy.Configuration.DisableSurGardTime == 0; }
            set
            {
                // Stores 0 for true and 1 for false, so the getter reads back the value just set.
                ConfigProxy.Configuration.DisableSurGardTime = (byte)(value ? 0 : 1);
                OnPropertyChanged("IsChangedSurGardTime");
            }
        }

        /// <summary>
        /// Только для чтения. Исходное значение.
        /// </summary>
        /// <value>
        /// Исходное значение.
        /// </value>
        public bool OriginalSurGardTime
        {
            get { return ConfigProxyOrig.Configuration.DisableSurGardTime == 0; }
        }

        public bool IsChangedSurGardTime
        {
            get { return !SurGardTime.Equals(OriginalSurGardTime); }
        }

        /// <summary>
        /// Maps the two configuration bytes to one of three choices. Choice 0 needs SntpDisable 1
        /// or 255 with TimeSyncEnable 0; choice 1 needs SntpDisable 1 or 255 with TimeSyncEnable 1;
        /// choice 2 needs SntpDisable 0 with TimeSyncEnable 0. The three conditions never overlap.
        /// A pair such as SntpDisable 0 with TimeSyncEnable 1 matches none of them, and neither
        /// does an unknown choice number; in both cases the result is false.
        /// </summary>
        private bool GetTimeSynchronization(int value)
        {
            switch (value)
            {
                case 0:
                    if ((ConfigProxy.Configuration.SntpDisable == 1 || ConfigProxy.Configuration.SntpDisable == 255)
                        && ConfigProxy.Configuration.TimeSyncEnable == 0)
                        return true;
                    break;
                case 1:
                    if ((ConfigProxy.Configuration.SntpDisable == 1 || ConfigProxy.Configuration.SntpDisable == 255)
                        && ConfigProxy.Configuration.TimeSyncEnable == 1)
                        return true;
                    break;
                case 2:
                    if (ConfigProxy.Configuration.SntpDisable == 0 
                        && ConfigProxy.Configuration.TimeSyncEnable == 0)
                        return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// These three properties raise no notification themselves; SetTimeSinc writes their fields
        /// and notifies instead.
        /// </summary>
        public bool DisableTimeSinc
        {
            get { return _disableTimeSinc; }
            set { _disableTimeSinc = value; }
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

        public bool BtNotUse
        {
            get
            {
                // Recomputed from the configuration on every read, so the result follows the bytes
                // rather than the last value set.
                _btNotUse = GetTimeSynchronization(0);
                return _btNotUse;
            }
            // Setting true clears the other two choices and writes SntpDisable 1 and
            // TimeSyncEnable 0. Setting false writes nothing, so the bytes stay as the choice set
            // to true leaves them. None of the three Bt* setters raises a change notification,
            // including for EnableSyncTimeFromPCN, whose byte they change.
            set 
            {
                _btNotUse = value;
                if (_btNotUse)
                {
                    // Assigning false to the other choices only updates their fields, because
                    // their setters act only on true; this is what keeps the three setters from
                    // recursing into each other.
                    BtPcn = false;
                    BtSntp = false;
                        ConfigProxy.Configuration.SntpDisable = 1;
                        ConfigProxy.Configuration.TimeSyncEnable = 0;
                }
            }
        }

        public bool BtPcn
        {
            get
            {
                _btPcn = GetTimeSynchronization(1);
                return _btPcn;
            }
            set
            {
                // Selecting PCN writes SntpDisable 1 and TimeSyncEnable 1, the pair that
                // GetTimeSynchronization(1) reads back as true. EnableSyncTimeFromPCN then also
                // reads true.
                _btPcn = value;
                if (_btPcn)
                {
                    BtNotUse = false;
                    BtSntp = false;
                        ConfigProxy.Configuration.SntpDisable = 1;
                        ConfigProxy.Configuration.TimeSyncEnable = 1;
                }
            }
        }

        public bool BtSntp
        {
            get
            {
                _btSntp = GetTimeSynchronization(2);
                return _btSntp;
            }
            set
            {
                // Selecting SNTP writes SntpDisable 0 and TimeSyncEnable 0, the only pair that
                // GetTimeSynchronization(2) accepts.
                _btSntp = value;
                if (_btSntp)
                {
                    BtNotUse = false;
                    BtPcn = false;
                        ConfigProxy.Configuration.SntpDisable = 0;
                        ConfigProxy.Configuration.TimeSyncEnable = 0;
                }
            }
        }

        /// <summary>
        /// Recomputes which time-sync choices are enabled and which is selected, writing only
        /// backing fields and raising notifications. With WorkMode 0 and PCN_Type 0 only the PCN
        /// choice is enabled; every other combination enables only SNTP. Example: WorkMode 0 with
        /// PCN_Type 2 gives EnableBtPcn false and EnableBtSntp true.
        /// </summary>
        private void SetTimeSinc()
        {
            if (ConfigProxy.Configuration.WorkMode == 0)
            {
                if (ConfigProxy.Configuration.PCN_Type == 0)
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
            }
            else
            {
                _enableBtPcn = false;
                _enableBtSntp = true;

                OnPropertyChanged("EnableBtPcn");
                OnPropertyChanged("EnableBtSntp");
            }

            // Set to true on every call, whatever WorkMode and PCN_Type are.
            _disableTimeSinc = true;
            OnPropertyChanged("DisableTimeSinc");

            // Checks the choices in the order none, PCN, SNTP; at most one can match. If none
            // matches, the three selection fields keep their previous values and no selection
            // notification is raised.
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
#region c'tor
        #region public c'tors

        /// <summary>
        /// Публичный конструктор для <see cref="AdditionalViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public AdditionalViewModel(BaseLun23ConfigurationProxy model)
            : base(model)
        {
            // Offers offsets -12 through 12 as strings: Range(-12, 25) yields 25 values, all of
            // which SyncTimeCorrection can parse into an sbyte.
            TimeZones = new List<string>(Enumerable.Range(-12, 25).Select(x => x.ToString( )).ToList());

            // Allocates the 32-character SNTP buffer when it is absent, so it exists before
            // SetTimeSinc and CloneAdditional run.
            if (ConfigProxy.Configuration.SntpServer == null)
            {
                ConfigProxy.Configuration.SntpServer = new char[32];
            }

            // Order of steps: the option states are computed from the live configuration first,
            // then CloneAdditional takes the snapshot that the Original* getters read, then Update
            // refreshes the bindings.
            SetTimeSinc();
            _model.CloneAdditional();
            Update();
        }

        #endregion
        #endregion
        #region public properties

        public List<string> TimeZones
        {
            get;
            set;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Метод принудительного оповещения об изменении данных.
        /// </summary>
        public override void Update()
        {
            // Passes this view model to UpdateBinding to force the bound values to refresh.
            UpdateBinding(this);
        }
        #endregion
    }
}
