/*
 * Edits the settings this view groups under Pcn: three channel priority slots, the work mode, the
 * SIA DC-09 account and key, GPRS and voice test periods, alternative testing, and reading the
 * IMEI on demand. Each editable value is backed by a live configuration field. It is paired with
 * an Original value taken from the model's original proxy and an IsChanged flag comparing the two.
 * Changing a priority rewrites the ChannelPrior array, resets the SIM and Wi-Fi enable flags to
 * match, re-notifies all nine priority properties and recomputes ImagePath. IDataErrorInfo checks
 * the test periods and the SIA fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun27C.Model;
using NorbeRex.Lun27C.Model.Enums;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Converters;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun27C.ViewModel
{
    /// <summary>
    /// ПЦН: приоритет каналов связи (SIM1, SIM2, Wi-Fi), режим работы пульта, SIA DC-09,
    /// периоды тестов, альтернативное тестирование, чтение IMEI
    /// </summary>
    public class PcnViewModel : Lun27CViewModelBase, IDataErrorInfo
    {
        #region Properties

        /// <summary>
        /// Типы каналов связи; ключ - значение в ChannelPrior
        /// </summary>
        public static Dictionary<ChannelTypesEnum, string> ChannelTypes;

        /// <summary>
        /// Code-to-label table for WorkMode; WorkMode shows any code outside it as the Phoenix
        /// label.
        /// </summary>
        private readonly Dictionary<PcnWorkMode, string> _workModes;

        /// <summary>
        /// Supplied by the caller; when it is null, ReadImeiCommand cannot execute and ReadImei
        /// does nothing.
        /// </summary>
        private readonly Func<string> _readImei;

        private string _imei = string.Empty;

        private Lun27CConfigurationProxy ConfigProxy
        {
            get { return _model as Lun27CConfigurationProxy; }
        }

        private Lun27CConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun27CConfigurationProxy; }
        }

        #endregion

        public PcnViewModel(BaseLun27CConfigurationProxy model, Func<string> readImei)
            : base(model)
        {
            _readImei = readImei;
            // ChannelTypes is static and rebuilt by every constructor, so all instances share the
            // table from the latest construction, and the static helpers below read it.
            ChannelTypes = new Dictionary<ChannelTypesEnum, string>
            {
                {ChannelTypesEnum.Dummy, Language.Pcn_Dummy},
                {ChannelTypesEnum.Sim1, Language.Pcn_SIM1},
                {ChannelTypesEnum.Sim2, Language.Pcn_SIM2},
                {ChannelTypesEnum.Wifi, Language.Pcn_Wifi}
            };
            _workModes = new Dictionary<PcnWorkMode, string>
            {
                {PcnWorkMode.Phoenix, Language.Phoenix},
                {PcnWorkMode.Web, "Orlan Web"},
                {PcnWorkMode.SMS, "Orlan SMS"},
                {PcnWorkMode.SIA_DC_09, "SIA DC-09"}
            };
            // Labels in the order they were added to the dictionary.
            WorkModeList = new List<string>(_workModes.Values);

            // A missing or empty ChannelPrior becomes three zero bytes, so the priority getters
            // and setters have slots 0–2 to work on.
            if (ConfigProxy != null && (ConfigProxy.Configuration.ChannelPrior == null || !ConfigProxy.Configuration.ChannelPrior.Any()))
                ConfigProxy.Configuration.ChannelPrior = new byte[3];

            ChangeImagePath();
            // Called only after ChannelPrior is known to exist.
            _model.ClonePCN();
        }

        #region Channel priorities

        public List<string> FirstChannelTypesList
        {
            get { return GetPriorityChannelsList(FirstChannelPriority); }
        }

        public List<string> SecondChannelTypesList
        {
            get { return GetPriorityChannelsList(SecondChannelPriority); }
        }

        public List<string> ThirdChannelTypesList
        {
            get { return GetPriorityChannelsList(ThirdChannelPriority); }
        }

        /// <summary>
        /// Список для комбо: каналы, не занятые другими приоритетами, плюс текущий; "Отсутствует" первым
        /// </summary>
        public List<string> GetPriorityChannelsList(string currentPriority)
        {
            // Example: slots {SIM1, Wifi, Dummy} and current value Wifi give the unused SIM2 plus
            // Wifi, sorted by label text, with Pcn_Dummy inserted first. SIM1 never appears for
            // this slot.
            var used = new[] { FirstChannelPriority, SecondChannelPriority, ThirdChannelPriority };
            var retList = ChannelTypes.Where(x => !used.Contains(x.Value) && x.Key != ChannelTypesEnum.Dummy)
                                      .Select(x => x.Value)
                                      .ToList();
            if (!string.IsNullOrEmpty(currentPriority) && currentPriority != Language.Pcn_Dummy)
                retList.Add(currentPriority);
            retList.Sort();
            retList.Insert(0, Language.Pcn_Dummy);
            return retList;
        }

        private static string GetChannelPriority(byte[] priorities, int index)
        {
            string priorityString;
            // A null array, an index past its end or a code with no entry all show as Pcn_Dummy.
            if (priorities == null || priorities.Length <= index || !ChannelTypes.TryGetValue((ChannelTypesEnum)priorities[index], out priorityString))
                priorityString = Language.Pcn_Dummy;
            return priorityString;
        }

        /// <summary>
        /// Запись приоритета: канал не может стоять в двух приоритетах; "Отсутствует" сдвигает
        /// в "Отсутствует" и все следующие приоритеты
        /// </summary>
        private void SetChannelPriority(int index, string value)
        {
            // A label not in ChannelTypes is ignored: nothing is written and nothing is notified.
            if (value == null || !ChannelTypes.ContainsValue(value)) return;
            var prior = ConfigProxy.Configuration.ChannelPrior;
            var channel = ChannelTypes.KeyByValue(value);
            // Choosing Dummy clears this slot and every later slot. Example: {Sim1, Sim2, Wifi}
            // with Dummy at index 1 becomes {Sim1, Dummy, Dummy}.
            if (channel == ChannelTypesEnum.Dummy)
            {
                for (int i = index; i < prior.Length; i++) prior[i] = (byte)ChannelTypesEnum.Dummy;
            }
            else
            {
                // A real channel is first removed from any other slot, so it appears once.
                // Example: {Sim1, Sim2, Wifi} with Sim1 at index 2 becomes {Dummy, Sim2, Sim1}.
                for (int i = 0; i < prior.Length; i++)
                    if (i != index && prior[i] == (byte)channel) prior[i] = (byte)ChannelTypesEnum.Dummy;
                prior[index] = (byte)channel;
            }
            UpdateChannelsState();
            // Each list and value depends on all three slots, so all nine priority properties are
            // notified after any single change.
            OnPropertyChanged("FirstChannelTypesList");
            OnPropertyChanged("SecondChannelTypesList");
            OnPropertyChanged("ThirdChannelTypesList");
            OnPropertyChanged("FirstChannelPriority");
            OnPropertyChanged("SecondChannelPriority");
            OnPropertyChanged("ThirdChannelPriority");
            OnPropertyChanged("IsChangedFirstChannelPriority");
            OnPropertyChanged("IsChangedSecondChannelPriority");
            OnPropertyChanged("IsChangedThirdChannelPriority");
            ChangeImagePath();
            RaiseUpdated();
        }

        /// <summary>
        /// Включает каналы, стоящие в приоритетах, и выключает остальные
        /// </summary>
        private void UpdateChannelsState()
        {
            var conf = ConfigProxy.Configuration;
            // & 0xfe clears only bit 0 and keeps the other GSMSettings bits. Bit 0 is set again
            // for each SIM found in any slot, and Wifi.Enable likewise. Example: {Sim2, Dummy,
            // Wifi} leaves SIM1 off and turns SIM2 and Wi-Fi on.
            conf.Sims[0].GSMSettings &= 0xfe;
            conf.Sims[1].GSMSettings &= 0xfe;
            conf.Wifi.Enable = 0;
            foreach (var channel in conf.ChannelPrior)
            {
                switch ((ChannelTypesEnum)channel)
                {
                    case ChannelTypesEnum.Sim1:
                        conf.Sims[0].GSMSettings |= 1;
                        break;
                    case ChannelTypesEnum.Sim2:
                        conf.Sims[1].GSMSettings |= 1;
                        break;
                    case ChannelTypesEnum.Wifi:
                        conf.Wifi.Enable = 1;
                        break;
                }
            }
        }

        public string FirstChannelPriority
        {
            get { return GetChannelPriority(ConfigProxy.Configuration.ChannelPrior, 0); }
            set { SetChannelPriority(0, value); }
        }

        public string SecondChannelPriority
        {
            get { return GetChannelPriority(ConfigProxy.Configuration.ChannelPrior, 1); }
            set { SetChannelPriority(1, value); }
        }

        public string ThirdChannelPriority
        {
            get { return GetChannelPriority(ConfigProxy.Configuration.ChannelPrior, 2); }
            set { SetChannelPriority(2, value); }
        }

        public string OriginalFirstChannelPriority
        {
            // Without an original proxy, an empty string is returned, and the IsChanged flag
            // compares against that.
            get { return ConfigProxyOrig == null ? string.Empty : GetChannelPriority(ConfigProxyOrig.Configuration.ChannelPrior, 0); }
        }

        public string OriginalSecondChannelPriority
        {
            get { return ConfigProxyOrig == null ? string.Empty : GetChannelPriority(ConfigProxyOrig.Configuration.ChannelPrior, 1); }
        }

        public string OriginalThirdChannelPriority
        {
            get { return ConfigProxyOrig == null ? string.Empty : GetChannelPriority(ConfigProxyOrig.Configuration.ChannelPrior, 2); }
        }

        public bool IsChangedFirstChannelPriority
        {
            get { return !FirstChannelPriority.Equals(OriginalFirstChannelPriority); }
        }

        public bool IsChangedSecondChannelPriority
        {
            get { return !SecondChannelPriority.Equals(OriginalSecondChannelPriority); }
        }

        public bool IsChangedThirdChannelPriority
        {
            get { return !ThirdChannelPriority.Equals(OriginalThirdChannelPriority); }
        }

        #endregion

        #region Work mode

        public List<string> WorkModeList { get; set; }

        public string WorkMode
        {
            get
            {
                string mode;
                // An unknown stored code shows as the Phoenix label.
                if (!_workModes.TryGetValue((PcnWorkMode)ConfigProxy.Configuration.WorkMode, out mode))
                    _workModes.TryGetValue(PcnWorkMode.Phoenix, out mode);
                return mode;
            }
            set
            {
                // A label not in the table is ignored, leaving WorkMode and the notifications
                // untouched.
                if (value == null || !_workModes.ContainsValue(value)) return;
                ConfigProxy.Configuration.WorkMode = (byte)_workModes.KeyByValue(value);
                OnPropertyChanged("IsChangedWorkMode");
                // IsSiaMode is derived from WorkMode, so it must be re-notified here.
                OnPropertyChanged("IsSiaMode");
                RaiseUpdated();
            }
        }

        public string OriginalWorkMode
        {
            get
            {
                string mode = string.Empty;
                // An unknown original code leaves mode null, which becomes an empty string.
                if (ConfigProxyOrig != null) _workModes.TryGetValue((PcnWorkMode)ConfigProxyOrig.Configuration.WorkMode, out mode);
                return mode ?? string.Empty;
            }
        }

        public bool IsChangedWorkMode
        {
            get { return !WorkMode.Equals(OriginalWorkMode); }
        }

        public bool IsSiaMode
        {
            get { return ConfigProxy.Configuration.WorkMode == (byte)PcnWorkMode.SIA_DC_09; }
        }

        #endregion

        #region SIA DC-09

        /// <summary>
        /// Номер объекта SIA (account), до 16 шестнадцатеричных символов
        /// </summary>
        public string SiaAccount
        {
            get { return GetSiaAccount(ConfigProxy.Configuration.SIA_acct); }
            set
            {
                ConfigProxy.Configuration.SIA_acct = (value ?? string.Empty).ConvertStringToCharArray(16);
                OnPropertyChanged("IsChangedSiaAccount");
            }
        }

        private static string GetSiaAccount(char[] account)
        {
            // 0xFF characters are mapped to '\0' before trimming, so 0xFF padding is handled like
            // '\0' padding.
            return account == null ? string.Empty : new string(account.Select(c => c == (char)0xFF ? '\0' : c).ToArray()).RemoveNullTeminateCharacters();
        }

        public string OriginalSiaAccount
        {
            get { return ConfigProxyOrig == null ? string.Empty : GetSiaAccount(ConfigProxyOrig.Configuration.SIA_acct); }
        }

        public bool IsChangedSiaAccount
        {
            get { return !SiaAccount.Equals(OriginalSiaAccount); }
        }

        /// <summary>
        /// Ключ шифрования SIA (AES-128): 32 шестнадцатеричных символа, пусто - без шифрования
        /// </summary>
        private string _siaKeyText;

        public string SiaKey
        {
            // Pending text takes precedence over the stored key. It is non-null only while the
            // last entry failed to parse, so the box keeps showing what was typed and the
            // validator can flag it.
            get { return _siaKeyText ?? GetSiaKey(ConfigProxy.Configuration.SIA_key); }
            set
            {
                _siaKeyText = value ?? string.Empty;
                byte[] key;
                // Valid text (empty, or 32 hex digits) replaces SIA_key and clears the pending
                // text. Invalid text leaves SIA_key unchanged. Example: a 31-character entry stays
                // pending, and IsChangedSiaKey compares that text with the original key text.
                if (TryParseSiaKey(_siaKeyText, out key))
                {
                    ConfigProxy.Configuration.SIA_key = key;
                    _siaKeyText = null;
                }
                OnPropertyChanged("IsChangedSiaKey");
            }
        }

        private static string GetSiaKey(byte[] key)
        {
            // A null key, or one made only of 0x00 or only of 0xFF bytes, shows as empty text.
            if (key == null || key.All(b => b == 0) || key.All(b => b == 0xFF)) return string.Empty;
            return key.ToHexString();
        }

        public static bool TryParseSiaKey(string text, out byte[] key)
        {
            key = null;
            if (string.IsNullOrEmpty(text))
            {
                // Empty text yields a zeroed 16-byte array, which GetSiaKey shows as empty again.
                key = new byte[16];
                return true;
            }
            // Anything other than exactly 32 hex digits fails and leaves key null.
            if (text.Length != 32 || !text.All(Uri.IsHexDigit)) return false;
            key = text.FromHexString();
            return true;
        }

        public string OriginalSiaKey
        {
            get { return ConfigProxyOrig == null ? string.Empty : GetSiaKey(ConfigProxyOrig.Configuration.SIA_key); }
        }

        public bool IsChangedSiaKey
        {
            get { return !SiaKey.Equals(OriginalSiaKey); }
        }

        #endregion

        #region Tests

        /// <summary>
        /// Период теста GPRS (минуты) для обеих SIM
        /// </summary>
        public uint GprsTestPeriod
        {
            // Reads SIM 0 only; the setter writes the same value to every SIM, so edits made here
            // keep them equal.
            get { return ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout.FromSecondsToMinutes(); }
            set
            {
                for (int i = 0; i < ConfigProxy.Configuration.Sims.Length; i++)
                    ConfigProxy.Configuration.Sims[i].GPRS.TestTimeout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedGprsTestPeriod");
                // Re-notifies the other period so that its validation, which compares both
                // timeouts, runs again.
                OnPropertyChanged("VoiceTestPeriod");
            }
        }

        /// <summary>
        /// Период теста голосового канала (минуты) для обеих SIM
        /// </summary>
        public uint VoiceTestPeriod
        {
            get { return ConfigProxy.Configuration.Sims[0].Voice.TestTimeout.FromSecondsToMinutes(); }
            set
            {
                for (int i = 0; i < ConfigProxy.Configuration.Sims.Length; i++)
                    ConfigProxy.Configuration.Sims[i].Voice.TestTimeout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedVoiceTestPeriod");
                // Same reason as in GprsTestPeriod: the validator compares both timeouts.
                OnPropertyChanged("GprsTestPeriod");
            }
        }

        public uint OriginalGprsTestPeriod
        {
            get { return ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.Sims[0].GPRS.TestTimeout.FromSecondsToMinutes(); }
        }

        public uint OriginalVoiceTestPeriod
        {
            get { return ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.Sims[0].Voice.TestTimeout.FromSecondsToMinutes(); }
        }

        public bool IsChangedGprsTestPeriod
        {
            get { return !GprsTestPeriod.Equals(OriginalGprsTestPeriod); }
        }

        public bool IsChangedVoiceTestPeriod
        {
            get { return !VoiceTestPeriod.Equals(OriginalVoiceTestPeriod); }
        }

        /// <summary>
        /// Альтернативное тестирование (тесты по очереди всеми включенными каналами)
        /// </summary>
        public bool AlternativeTesting
        {
            // Only a stored 1 counts as on; any other byte reads as false.
            get { return ConfigProxy.Configuration.AltTestingModeEnable == 1; }
            set
            {
                ConfigProxy.Configuration.AltTestingModeEnable = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedAlternativeTesting");
                RaiseUpdated();
            }
        }

        public bool OriginalAlternativeTesting
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.AltTestingModeEnable == 1; }
        }

        public bool IsChangedAlternativeTesting
        {
            get { return !AlternativeTesting.Equals(OriginalAlternativeTesting); }
        }

        #endregion

        #region IMEI

        public string Imei
        {
            get { return _imei; }
            set
            {
                _imei = value ?? string.Empty;
                OnPropertyChanged("Imei");
            }
        }

        private RelayCommand _readImeiCommand;

        public ICommand ReadImeiCommand
        {
            get
            {
                // CanExecute is true only when a read delegate was supplied.
                return _readImeiCommand ?? (_readImeiCommand = new RelayCommand(p => ReadImei(), p => _readImei != null));
            }
        }

        public Task ReadImei()
        {
            if (_readImei == null) return Task.FromResult(0);
            // Runs the delegate on a thread-pool task and sets Imei from that thread when it
            // returns, so PropertyChanged is raised there. An exception from the delegate ends up
            // in the returned task.
            return Task.Factory.StartNew(() => Imei = _readImei());
        }

        #endregion

        protected void ChangeImagePath()
        {
            var prior = ConfigProxy.Configuration.ChannelPrior;
            // Green when any slot holds a channel other than Dummy. Example: {Dummy, Dummy, Wifi}
            // is green, and three Dummy slots are red.
            ImagePath = prior != null && prior.Any(p => p != (byte)ChannelTypesEnum.Dummy) ? "ok-green.png" : "ko-red.png";
        }

        public override void Update()
        {
            ChangeImagePath();
            UpdateBinding(this);
        }

        #region IDataErrorInfo

        public string this[string columnName]
        {
            get
            {
                string label = null;
                if (columnName == "VoiceTestPeriod" || columnName == "GprsTestPeriod")
                {
                    // Compares the stored seconds of SIM 0 only. A GPRS timeout longer than the
                    // voice timeout is reported on both period fields.
                    if (ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout > ConfigProxy.Configuration.Sims[0].Voice.TestTimeout)
                        label = Language.PeriodTestingVoiceGreaterGPRS;
                }
                if (columnName == "SiaAccount")
                {
                    // Checks the displayed account for hex digits only; an empty account passes
                    // because All is true for an empty sequence.
                    if (!SiaAccount.All(Uri.IsHexDigit))
                        label = Language.InvalidCharacters;
                }
                if (columnName == "SiaKey")
                {
                    byte[] key;
                    // Reads SiaKey, which returns pending unparsed text, so an invalid entry stays
                    // flagged until valid text replaces it.
                    if (!TryParseSiaKey(SiaKey, out key))
                        label = Language.InvalidCharacters;
                }
                return label;
            }
        }

        public string Error
        {
            // An empty column name matches no case, so Error is always null.
            get { return this[string.Empty]; }
        }

        #endregion
    }
}
