/*
 * Maps the raw configuration bytes for the monitoring-station page to display strings and back:
 * channel priority slots, work mode, station protocol, object number, SIM test periods and flags.
 * Each value is compared with the original configuration to set an IsChanged flag. Setters write
 * straight into the configuration arrays and notify the properties that depend on them, because
 * several values are linked. A channel may sit in only one priority slot, the protocol applies in
 * one work mode only, and the validation indexer checks the two test periods against each other.
 * The status icon turns green once any priority slot holds a real channel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.Lun25Mod2.Model.Enums;
using NorbeRex.SharedResources.Converters;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    /// <summary>
    /// ПЦН: приоритет каналов связи (SIM1, SIM2, LAN/Wi-Fi), режим работы и протокол пульта, номер объекта,
    /// периоды тестов, постоянное соединение, чтение IMEI
    /// </summary>
    public class PCNViewModel : SimBaseViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Число приоритетов каналов на странице (ChannelPrior[0..3])
        /// </summary>
        public const int PrioritiesCount = 4;

        /// <summary>
        /// Каналы связи; ключ - значение в ChannelPrior
        /// </summary>
        public static readonly Dictionary<ChannelTypesEnum, string> ChannelTypes = new Dictionary<ChannelTypesEnum, string>
        {
            {ChannelTypesEnum.Dummy, Language.Pcn_Dummy},
            {ChannelTypesEnum.Sim1, Language.Pcn_SIM1},
            {ChannelTypesEnum.Sim2, Language.Pcn_SIM2},
            {ChannelTypesEnum.Wifi, Language.Pcn_LanWifi}
        };

        /// <summary>
        /// Режим работы (WorkMode): Device.WorkMode.Norm - пульт (ПЦН), 1 - Web (через GPRS)
        /// </summary>
        private static readonly Dictionary<byte, string> WorkModes = new Dictionary<byte, string>
        {
            {Device.WorkMode.Norm, Language.CCP},
            {1, Language.WebPcnModeEnable}
        };

        /// <summary>
        /// Протокол пульта (PcnType): 2 - SurGard (для него есть настройка времени SurGard)
        /// </summary>
        private static readonly Dictionary<byte, string> PcnTypes = new Dictionary<byte, string>
        {
            {0, Language.Phoenix},
            {2, "SurGard"}
        };

        /// <summary>
        /// Supplied by the caller; when it is null, ReadImeiCommand cannot execute.
        /// </summary>
        private readonly Func<string> _readImei;
        private string _imei = string.Empty;

        private Lun25m2ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun25m2ConfigurationProxy; }
        }

        private Lun25m2ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy; }
        }

        public PCNViewModel(BaseLun25m2ConfigurationProxy model, Func<string> readImei)
            : base(model)
        {
            _readImei = readImei;
            ReadImeiCommand = new RelayCommand(o => ReadImei(), o => _readImei != null);

            // Missing or empty arrays are replaced with zero-filled ones (5 priority slots, 6
            // object-number bytes), so the getters and setters below have arrays to index.
            if (ConfigProxy.Configuration.ChannelPrior == null || !ConfigProxy.Configuration.ChannelPrior.Any())
                ConfigProxy.Configuration.ChannelPrior = new byte[5];
            if (ConfigProxy.Configuration.PanelId == null || !ConfigProxy.Configuration.PanelId.Any())
                ConfigProxy.Configuration.PanelId = new byte[6];

            ChangeImagePath();
            // Runs after the defaults above, so it works on the filled-in arrays.
            _model.ClonePCN();
        }

        #region Channel priorities

        public List<string> ChannelTypesList
        {
            get { return new List<string>(ChannelTypes.Values); }
        }

        /// <summary>
        /// Falls back to the Dummy name for a null array, an index past its end or a code missing
        /// from ChannelTypes; for example, index 5 on the default 5-byte array gives the Dummy
        /// name.
        /// </summary>
        private static string ChannelName(byte[] prior, int index)
        {
            string name;
            if (prior == null || prior.Length <= index || !ChannelTypes.TryGetValue((ChannelTypesEnum)prior[index], out name))
                name = Language.Pcn_Dummy;
            return name;
        }

        public string GetChannelPriority(int index)
        {
            return ChannelName(ConfigProxy.Configuration.ChannelPrior, index);
        }

        /// <summary>
        /// Канал не может стоять в двух приоритетах: прежний приоритет этого канала становится "Отсутствует"
        /// </summary>
        public void SetChannelPriority(int index, string value)
        {
            // Text that is not one of the ChannelTypes names is ignored and leaves the slot as it
            // was.
            if (string.IsNullOrEmpty(value) || !ChannelTypes.ContainsValue(value))
                return;

            var prior = ConfigProxy.Configuration.ChannelPrior;
            var code = (byte)ChannelTypes.KeyByValue(value);
            // Dummy may fill several slots; any other channel is first cleared from the other page
            // slots. For example, setting slot 3 to SIM1 while slot 0 holds SIM1 turns slot 0 into
            // Dummy.
            if (code != (byte)ChannelTypesEnum.Dummy)
            {
                for (int i = 0; i < PrioritiesCount; i++)
                {
                    if (i != index && prior[i] == code)
                        prior[i] = (byte)ChannelTypesEnum.Dummy;
                }
            }
            prior[index] = code;

            // A null name makes WPF bindings re-read every property, which is needed because
            // another slot and its IsChanged flag may have been reset above.
            OnPropertyChanged(null);
            ChangeImagePath();
            RaiseUpdated();
        }

        public bool IsChangedChannelPriority(int index)
        {
            // Compares display names, so two different unknown codes both read as the Dummy name
            // and count as unchanged; with no original configuration the result is false.
            return ConfigProxyOrig != null && !GetChannelPriority(index).Equals(ChannelName(ConfigProxyOrig.Configuration.ChannelPrior, index));
        }

        public string FirstChannelPriority
        {
            get { return GetChannelPriority(0); }
            set { SetChannelPriority(0, value); }
        }

        public string SecondChannelPriority
        {
            get { return GetChannelPriority(1); }
            set { SetChannelPriority(1, value); }
        }

        public string ThirdChannelPriority
        {
            get { return GetChannelPriority(2); }
            set { SetChannelPriority(2, value); }
        }

        public string FourthChannelPriority
        {
            get { return GetChannelPriority(3); }
            set { SetChannelPriority(3, value); }
        }

        public bool IsChangedFirstChannelPriority { get { return IsChangedChannelPriority(0); } }
        public bool IsChangedSecondChannelPriority { get { return IsChangedChannelPriority(1); } }
        public bool IsChangedThirdChannelPriority { get { return IsChangedChannelPriority(2); } }
        public bool IsChangedFourthChannelPriority { get { return IsChangedChannelPriority(3); } }

        #endregion

        #region Work mode and protocol

        public List<string> WorkModeList
        {
            get { return new List<string>(WorkModes.Values); }
        }

        public string WorkMode
        {
            // A stored byte not in WorkModes is shown as its number through ModeName, and that
            // text is not in WorkModeList.
            get { return ModeName(WorkModes, ConfigProxy.Configuration.WorkMode); }
            set
            {
                if (string.IsNullOrEmpty(value) || !WorkModes.ContainsValue(value)) return;
                ConfigProxy.Configuration.WorkMode = WorkModes.KeyByValue(value);
                OnPropertyChanged("IsChangedWorkMode");
                // PcnTypeEnabled is computed from WorkMode, so it has to be re-raised here for the
                // protocol selector to enable or disable.
                OnPropertyChanged("PcnTypeEnabled");
                RaiseUpdated();
            }
        }

        public string OriginalWorkMode
        {
            get { return ConfigProxyOrig == null ? string.Empty : ModeName(WorkModes, ConfigProxyOrig.Configuration.WorkMode); }
        }

        public bool IsChangedWorkMode
        {
            get { return ConfigProxyOrig != null && !WorkMode.Equals(OriginalWorkMode); }
        }

        public List<string> PcnTypeList
        {
            get { return new List<string>(PcnTypes.Values); }
        }

        /// <summary>
        /// Протокол пульта выбирается только в режиме "ПЦН"
        /// </summary>
        public bool PcnTypeEnabled
        {
            get { return ConfigProxy.Configuration.WorkMode == Device.WorkMode.Norm; }
        }

        public string PcnType
        {
            get { return ModeName(PcnTypes, ConfigProxy.Configuration.PcnType); }
            set
            {
                if (string.IsNullOrEmpty(value) || !PcnTypes.ContainsValue(value)) return;
                ConfigProxy.Configuration.PcnType = PcnTypes.KeyByValue(value);
                OnPropertyChanged("IsChangedPcnType");
                RaiseUpdated();
            }
        }

        public string OriginalPcnType
        {
            get { return ConfigProxyOrig == null ? string.Empty : ModeName(PcnTypes, ConfigProxyOrig.Configuration.PcnType); }
        }

        public bool IsChangedPcnType
        {
            get { return ConfigProxyOrig != null && !PcnType.Equals(OriginalPcnType); }
        }

        private static string ModeName(Dictionary<byte, string> modes, byte value)
        {
            string name;
            // For a byte missing from the table, such as 5, the number itself is returned as "5".
            return modes.TryGetValue(value, out name) ? name : value.ToString();
        }

        #endregion

        #region Panel id

        /// <summary>
        /// Номер объекта: до 6 цифр ASCII, остаток заполнен нулями
        /// </summary>
        public string PanelId
        {
            get { return PanelIdToString(ConfigProxy.Configuration.PanelId); }
            set
            {
                // Copies ASCII bytes into the existing array, truncating to its length and
                // zero-filling the rest. With the default 6 bytes, "1234567" keeps "123456" and
                // "12" becomes '1','2',0,0,0,0. A null value clears the whole array, and
                // Encoding.ASCII turns non-ASCII characters into '?', which the indexer then
                // reports.
                var panelId = ConfigProxy.Configuration.PanelId;
                var bytes = Encoding.ASCII.GetBytes(value ?? string.Empty);
                for (int i = 0; i < panelId.Length; i++)
                    panelId[i] = i < bytes.Length ? bytes[i] : (byte)0;
                OnPropertyChanged("IsChangedPanelId");
            }
        }

        public string OriginalPanelId
        {
            get { return ConfigProxyOrig == null ? string.Empty : PanelIdToString(ConfigProxyOrig.Configuration.PanelId); }
        }

        public bool IsChangedPanelId
        {
            get { return ConfigProxyOrig != null && !PanelId.Equals(OriginalPanelId); }
        }

        private static string PanelIdToString(byte[] panelId)
        {
            // Reads up to the first 0 or 0xFF byte, so the zero padding written by the setter is
            // not shown.
            return panelId == null ? string.Empty : new string(panelId.TakeWhile(b => b != 0 && b != 0xFF).Select(b => (char)b).ToArray());
        }

        #endregion

        #region Tests and connection

        /// <summary>
        /// Период теста GPRS (минуты) для обеих SIM
        /// </summary>
        public uint GprsTestPeriod
        {
            // Read from the first SIM only; the setter writes the same value to every SIM. The
            // value is stored in seconds and shown in minutes.
            get { return ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout.FromSecondsToMinutes(); }
            set
            {
                for (int i = 0; i < ConfigProxy.Configuration.Sims.Length; i++)
                    ConfigProxy.Configuration.Sims[i].GPRS.TestTimeout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedGprsTestPeriod");
                // Re-raising VoiceTestPeriod re-runs its validation, since the indexer compares
                // the two periods.
                OnPropertyChanged("VoiceTestPeriod");
            }
        }

        public uint OriginalGprsTestPeriod
        {
            // Returns 0 when there is no original configuration, and IsChangedGprsTestPeriod is
            // then false regardless.
            get { return ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.Sims[0].GPRS.TestTimeout.FromSecondsToMinutes(); }
        }

        public bool IsChangedGprsTestPeriod
        {
            get { return ConfigProxyOrig != null && !GprsTestPeriod.Equals(OriginalGprsTestPeriod); }
        }

        /// <summary>
        /// Период теста голосового канала (минуты) для обеих SIM
        /// </summary>
        public uint VoiceTestPeriod
        {
            // Read from the first SIM only, like GprsTestPeriod; the setter below writes to every
            // SIM.
            get { return ConfigProxy.Configuration.Sims[0].Voice.TestTimeout.FromSecondsToMinutes(); }
            set
            {
                for (int i = 0; i < ConfigProxy.Configuration.Sims.Length; i++)
                    ConfigProxy.Configuration.Sims[i].Voice.TestTimeout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedVoiceTestPeriod");
                // For the same reason, GprsTestPeriod's validation depends on this value and has
                // to be re-run.
                OnPropertyChanged("GprsTestPeriod");
            }
        }

        public uint OriginalVoiceTestPeriod
        {
            get { return ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.Sims[0].Voice.TestTimeout.FromSecondsToMinutes(); }
        }

        public bool IsChangedVoiceTestPeriod
        {
            get { return ConfigProxyOrig != null && !VoiceTestPeriod.Equals(OriginalVoiceTestPeriod); }
        }

        public bool KeepConnection
        {
            // Only the byte value 1 reads as true, and the setter writes only 0 or 1.
            get { return ConfigProxy.Configuration.keepConnection == 1; }
            set
            {
                ConfigProxy.Configuration.keepConnection = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedKeepConnection");
            }
        }

        public bool IsChangedKeepConnection
        {
            // Compares raw bytes rather than the bool, so an original 2 against a current 0 counts
            // as changed even though both display as false.
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.keepConnection != ConfigProxy.Configuration.keepConnection; }
        }

        /// <summary>
        /// Запрет голосового канала при блокировке ПЦН
        /// </summary>
        public bool LockedVoiceDisable
        {
            // As with KeepConnection, only the value 1 reads as true.
            get { return ConfigProxy.Configuration.locked_voice_disable == 1; }
            set
            {
                ConfigProxy.Configuration.locked_voice_disable = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedLockedVoiceDisable");
            }
        }

        public bool IsChangedLockedVoiceDisable
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.locked_voice_disable != ConfigProxy.Configuration.locked_voice_disable; }
        }

        #endregion

        #region IMEI

        public ICommand ReadImeiCommand { get; private set; }

        public string Imei
        {
            get { return _imei; }
            private set
            {
                _imei = value ?? string.Empty;
                OnPropertyChanged("Imei");
            }
        }

        private void ReadImei()
        {
            // The waiting text is set first and then replaced by whatever the delegate returns, on
            // the calling thread; a null result ends up as an empty string through the setter.
            Imei = Language.ImeiValueWaiting;
            Imei = _readImei();
        }

        #endregion

        protected override void ChangeImagePath()
        {
            var prior = ConfigProxy.Configuration.ChannelPrior;
            // Green when any of the first four slots holds a known channel other than Dummy; the
            // fifth byte is not checked.
            ImagePath = prior != null && prior.Take(PrioritiesCount).Any(p => p != (byte)ChannelTypesEnum.Dummy && ChannelTypes.ContainsKey((ChannelTypesEnum)p))
                ? "ok-green.png"
                : "ko-red.png";
        }

        public override void Update()
        {
            ChangeImagePath();
            // Does the same work as the base Update, with UpdateBinding between the icon and the
            // refresh, instead of calling base.Update.
            UpdateBinding(this);
            RaiseRefreshed();
        }

        #region IDataErrorInfo

        public string this[string columnName]
        {
            get
            {
                // Compares the stored seconds of the first SIM; a GPRS period longer than the
                // voice period, such as 60 minutes against 30, marks both fields with the same
                // message.
                if ((columnName == "VoiceTestPeriod" || columnName == "GprsTestPeriod")
                    && ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout > ConfigProxy.Configuration.Sims[0].Voice.TestTimeout)
                    return Language.PeriodTestingVoiceGreaterGPRS;
                // All returns true for an empty string, so an empty object number passes this
                // check.
                if (columnName == "PanelId" && !PanelId.All(char.IsDigit))
                    return Language.InvalidCharacters;
                return null;
            }
        }

        public string Error
        {
            // No column check matches an empty name, so this returns null and errors are reported
            // only per field.
            get { return this[string.Empty]; }
        }

        #endregion
    }
}
