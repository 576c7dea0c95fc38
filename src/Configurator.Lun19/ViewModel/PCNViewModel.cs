/*
 * Backs the LUN-19 monitoring-station page. Each property reads or writes a field of the ARC
 * settings, or the balance threshold, in the current configuration proxy. Most of them are paired
 * with an Original value read from the original proxy and an IsChanged flag that compares the two.
 * The constructor pads the ARC arrays to the sizes the fixed indexes need and normalizes the
 * channel priorities before anything binds. The three priority combos share one byte array, so any
 * write can rewrite the other slots and refreshes all their lists, values and flags. IMEI reading
 * is delegated to a function passed in and run on a background task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Configurator.CommonViewModel;
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Enum;
using Languages;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun19.Resources;
using NorbeRex.SharedResources.Converters;

namespace NorbeRex.Lun19.ViewModel
{
    /// <summary>
    /// ПЦН LUN-19: номер объекта, тип ПЦН, режим передачи (резерв / два канала), пароль Ритм,
    /// приоритет каналов связи (SIM1, SIM2, LAN/WiFi), периоды тестов каналов, порог баланса, чтение IMEI
    /// </summary>
    public class PCNViewModel : Lun11ViewModelBase, IDataErrorInfo
    {
        #region Properties

        /// <summary>
        /// Каналы связи; ключ - значение в ArcConfiguration.ChannelPriority
        /// </summary>
        public static Dictionary<ChannelTypesEnum, string> ChannelTypes;

        /// <summary>
        /// Типы ПЦН; ключ - значение в ArcConfiguration.PCN_Type
        /// </summary>
        public static Dictionary<PCN_Types_Enum, string> PcnTypes;

        /// <summary> Число приоритетов, которые выбираются на странице (четвёртый всегда "Отсутствует") </summary>
        private const int PriorityCount = 3;

        /// <summary>
        /// Number of bytes, and so of digits, kept for the panel id; the constructor pads the array
        /// to this size and the PanelId setter rejects longer text.
        /// </summary>
        private const int PanelIdLength = 4;

        /// <summary>
        /// Function that returns the device IMEI; when it is null, ReadImeiCommand cannot execute
        /// and ReadImei returns an already completed task.
        /// </summary>
        private readonly Func<string> _readImei;

        /// <summary>
        /// Last IMEI text shown; holds the waiting message while a read runs.
        /// </summary>
        private string _imei = string.Empty;

        /// <summary>
        /// Current configuration as the LUN-19 proxy; null when the model is another proxy type,
        /// which the constructor checks before touching the ARC arrays.
        /// </summary>
        private Lun19ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun19ConfigurationProxy; }
        }

        /// <summary>
        /// Original configuration the IsChanged flags compare against; the Original properties fall
        /// back to empty text, zero or false when it is null.
        /// </summary>
        private Lun19ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy; }
        }

        /// <summary>
        /// ARC settings of the current configuration. Setters that change a plain field assign the
        /// settings back to ArcConfiguration, while setters that change an array element write into
        /// the array the configuration already references.
        /// </summary>
        private ARCConfiguration Arc
        {
            get { return ConfigProxy.Configuration.ArcConfiguration; }
        }

        #endregion

        /// <summary>
        /// The static label dictionaries are rebuilt on every construction, so all instances share
        /// them and they carry the language strings current when the last instance was built.
        /// </summary>
        public PCNViewModel(BaseLun11ConfigurationProxy model, Func<string> readImei)
            : base(model)
        {
            _readImei = readImei;
            ChannelTypes = new Dictionary<ChannelTypesEnum, string>
            {
                {ChannelTypesEnum.Dummy, Language.Pcn_Dummy},
                {ChannelTypesEnum.Sim1, Language.Pcn_SIM1},
                {ChannelTypesEnum.Sim2, Language.Pcn_SIM2},
                {ChannelTypesEnum.LanWiFi, Language.Pcn_LanWifi}
            };
            PcnTypes = new Dictionary<PCN_Types_Enum, string>
            {
                {PCN_Types_Enum.Phoenix, Language.Phoenix},
                {PCN_Types_Enum.PRO, Language.Phoenix + " PRO"},
                {PCN_Types_Enum.Ritm, Language.Ritm},
                {PCN_Types_Enum.Web, Lun19Strings.Web},
                {PCN_Types_Enum.SMS, "SMS"}
            };
            PcnTypesList = new List<string>(PcnTypes.Values);

            if (ConfigProxy != null)
            {
                var arc = ConfigProxy.Configuration.ArcConfiguration;
                // Missing or short arrays are replaced with zeroed ones of the expected size, so
                // the fixed indexes used by the priority, panel id, password and test period
                // properties stay in range; longer arrays are kept as they are.
                if (arc.ChannelPriority == null || arc.ChannelPriority.Length < 4) arc.ChannelPriority = new byte[4];
                if (arc.PanelId == null || arc.PanelId.Length < PanelIdLength) arc.PanelId = new byte[PanelIdLength];
                if (arc.ritmPass == null || arc.ritmPass.Length < 16) arc.ritmPass = new byte[16];
                if (arc.GPRS_TestTout == null || arc.GPRS_TestTout.Length < 2) arc.GPRS_TestTout = new uint[2];
                if (arc.VoiceCSD_TestTout == null || arc.VoiceCSD_TestTout.Length < 2) arc.VoiceCSD_TestTout = new uint[2];
                // Normalizing before binding gives the combos a state where each channel appears
                // at most once and nothing follows an absent slot.
                NormalizeChannelPriority(arc.ChannelPriority);
                // Assigned back through the setter so the adjusted settings reach the
                // configuration.
                ConfigProxy.Configuration.ArcConfiguration = arc;
            }

            // The icon is computed from the normalized priorities; ClonePCN runs only after the
            // arrays have been padded and normalized.
            ChangeImagePath();
            _model.ClonePCN();
        }

        #region Channel priorities

        /// <summary>
        /// Приводит приоритеты к виду, который показывает страница: неизвестный код и повтор канала
        /// становятся "Отсутствует", после "Отсутствует" - тоже "Отсутствует"; четвёртый приоритет не используется
        /// </summary>
        public static void NormalizeChannelPriority(byte[] priority)
        {
            // Any byte greater than the Dummy code is treated as an unknown channel.
            var dummy = (byte)ChannelTypesEnum.Dummy;
            for (int i = 0; i < priority.Length; i++)
            {
                // Searches only the slots before i; for i = 0 the count is zero, so IndexOf
                // returns -1 and the first slot is never a repeat.
                var repeated = Array.IndexOf(priority, priority[i], 0, i) >= 0;
                // Example: {Sim1, Sim1, LanWiFi, Sim2} becomes {Sim1, Dummy, Dummy, Dummy}: slot 1
                // repeats slot 0, slot 2 follows a Dummy, and slot 3 is at or past PriorityCount.
                // Because the loop writes in place, one slot cleared to Dummy forces every later
                // slot to Dummy as well.
                if (i >= PriorityCount || priority[i] > dummy || repeated || (i > 0 && priority[i - 1] == dummy))
                    priority[i] = dummy;
            }
        }

        /// <summary>
        /// Each combo gets its own list, so a channel chosen in one combo is hidden from the other
        /// two.
        /// </summary>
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
            // Labels currently chosen in all three combos, compared as display text.
            var used = new[] { FirstChannelPriority, SecondChannelPriority, ThirdChannelPriority };
            // Keeps channels chosen nowhere, leaving out Dummy because it is inserted first below.
            var retList = ChannelTypes.Where(x => !used.Contains(x.Value) && x.Key != ChannelTypesEnum.Dummy)
                                      .Select(x => x.Value)
                                      .ToList();
            // Adds back the combo's own selection so its current value stays selectable. Example:
            // first = SIM1, second and third Dummy; the first combo lists Dummy, then SIM1, SIM2
            // and LAN/WiFi sorted by text, while the second combo lists Dummy, SIM2 and LAN/WiFi.
            if (!string.IsNullOrEmpty(currentPriority) && currentPriority != Language.Pcn_Dummy)
                retList.Add(currentPriority);
            // Sorted by localized text, so the order follows the language rather than the enum.
            retList.Sort();
            retList.Insert(0, Language.Pcn_Dummy);
            return retList;
        }

        /// <summary>
        /// Maps one slot to its label for display; used for both the current and the original
        /// arrays.
        /// </summary>
        private static string GetChannelPriority(byte[] priorities, int index)
        {
            string priorityString;
            // A null array, an index beyond the array or a code with no label all show as the
            // Dummy label.
            if (priorities == null || priorities.Length <= index || !ChannelTypes.TryGetValue((ChannelTypesEnum)priorities[index], out priorityString))
                priorityString = Language.Pcn_Dummy;
            return priorityString;
        }

        /// <summary>
        /// Запись приоритета: канал не может стоять в двух приоритетах; "Отсутствует" ставит
        /// "Отсутствует" и во все следующие приоритеты
        /// </summary>
        private void SetChannelPriority(int index, string value)
        {
            // Text that is not one of the channel labels is ignored and nothing is written.
            if (value == null || !ChannelTypes.ContainsValue(value)) return;
            var prior = Arc.ChannelPriority;
            var channel = ChannelTypes.FindKeyByValue(value);
            // Choosing Dummy clears this slot and every later one. Example: {Sim1, Sim2, LanWiFi,
            // Dummy} with the second slot set to Dummy gives {Sim1, Dummy, Dummy, Dummy}.
            if (channel == ChannelTypesEnum.Dummy)
            {
                for (int i = index; i < prior.Length; i++) prior[i] = (byte)ChannelTypesEnum.Dummy;
            }
            else
            {
                // Any other slot holding the chosen channel is cleared to Dummy, so the channel
                // ends up in this slot only.
                for (int i = 0; i < prior.Length; i++)
                    if (i != index && prior[i] == (byte)channel) prior[i] = (byte)ChannelTypesEnum.Dummy;
                prior[index] = (byte)channel;
            }
            // Everything for all three slots is raised because one write can change any of them.
            ChangeImagePath();
            OnPropertyChanged("FirstChannelTypesList");
            OnPropertyChanged("SecondChannelTypesList");
            OnPropertyChanged("ThirdChannelTypesList");
            OnPropertyChanged("FirstChannelPriority");
            OnPropertyChanged("SecondChannelPriority");
            OnPropertyChanged("ThirdChannelPriority");
            OnPropertyChanged("IsChangedFirstChannelPriority");
            OnPropertyChanged("IsChangedSecondChannelPriority");
            OnPropertyChanged("IsChangedThirdChannelPriority");
            RaiseUpdated();
        }

        /// <summary> Канал из комбо "Первый приоритет" </summary>
        public string FirstChannelPriority
        {
            get { return GetChannelPriority(Arc.ChannelPriority, 0); }
            set { SetChannelPriority(0, value); }
        }

        /// <summary> Канал из комбо "Второй приоритет" </summary>
        public string SecondChannelPriority
        {
            get { return GetChannelPriority(Arc.ChannelPriority, 1); }
            set { SetChannelPriority(1, value); }
        }

        /// <summary> Канал из комбо "Третий приоритет" </summary>
        public string ThirdChannelPriority
        {
            get { return GetChannelPriority(Arc.ChannelPriority, 2); }
            set { SetChannelPriority(2, value); }
        }

        /// <summary>
        /// Falls back to empty text without an original proxy; the current label is never empty, so
        /// IsChanged then reports true.
        /// </summary>
        public string OriginalFirstChannelPriority
        {
            get { return ConfigProxyOrig == null ? string.Empty : GetChannelPriority(ConfigProxyOrig.Configuration.ArcConfiguration.ChannelPriority, 0); }
        }

        public string OriginalSecondChannelPriority
        {
            get { return ConfigProxyOrig == null ? string.Empty : GetChannelPriority(ConfigProxyOrig.Configuration.ArcConfiguration.ChannelPriority, 1); }
        }

        public string OriginalThirdChannelPriority
        {
            get { return ConfigProxyOrig == null ? string.Empty : GetChannelPriority(ConfigProxyOrig.Configuration.ArcConfiguration.ChannelPriority, 2); }
        }

        /// <summary>
        /// Raised by SetChannelPriority after every write to any slot.
        /// </summary>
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

        #region PCN type and work mode

        /// <summary>
        /// Labels of all PCN types, filled once by the constructor from PcnTypes.
        /// </summary>
        public List<string> PcnTypesList { get; private set; }

        /// <summary> Тип ПЦН </summary>
        public string PcnType
        {
            get
            {
                string type;
                // A type code with no label shows as empty text, which matches no list entry.
                return PcnTypes.TryGetValue((PCN_Types_Enum)Arc.PCN_Type, out type) ? type : string.Empty;
            }
            set
            {
                // Unknown text is ignored; the stored code comes from the reverse lookup of the
                // label.
                if (value == null || !PcnTypes.ContainsValue(value)) return;
                var arc = Arc;
                arc.PCN_Type = (byte)PcnTypes.FindKeyByValue(value);
                ConfigProxy.Configuration.ArcConfiguration = arc;
                OnPropertyChanged("IsChangedPcnType");
                // IsRitm is raised so the Ritm password field can follow the new type.
                OnPropertyChanged("IsRitm");
                RaiseUpdated();
            }
        }

        public string OriginalPcnType
        {
            get
            {
                string type;
                return ConfigProxyOrig != null && PcnTypes.TryGetValue((PCN_Types_Enum)ConfigProxyOrig.Configuration.ArcConfiguration.PCN_Type, out type) ? type : string.Empty;
            }
        }

        public bool IsChangedPcnType
        {
            get { return !PcnType.Equals(OriginalPcnType); }
        }

        /// <summary> Пароль Ритм нужен только ПЦН Ритм </summary>
        public bool IsRitm
        {
            get { return Arc.PCN_Type == (byte)PCN_Types_Enum.Ritm; }
        }

        /// <summary> Передача по двум каналам одновременно (иначе следующий канал - резерв предыдущего) </summary>
        public bool DualPath
        {
            // Any WorkMode other than dual path reads as false; writing false stores backup mode.
            get { return Arc.WorkMode == (byte)WorkModeStructEnum.ModeDUALPATH; }
            set
            {
                var arc = Arc;
                arc.WorkMode = (byte)(value ? WorkModeStructEnum.ModeDUALPATH : WorkModeStructEnum.ModeBACKUP);
                ConfigProxy.Configuration.ArcConfiguration = arc;
                OnPropertyChanged("IsChangedDualPath");
                RaiseUpdated();
            }
        }

        /// <summary>
        /// Without an original proxy this reads as false, that is backup mode.
        /// </summary>
        public bool OriginalDualPath
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.ArcConfiguration.WorkMode == (byte)WorkModeStructEnum.ModeDUALPATH; }
        }

        public bool IsChangedDualPath
        {
            get { return DualPath != OriginalDualPath; }
        }

        #endregion

        #region Panel id and Ritm password

        /// <summary>
        /// Trailing zero and 0xFF bytes are trimmed as padding. Example: bytes '1', '2', 0, 0 give
        /// "12".
        /// </summary>
        private static string BytesToText(byte[] bytes)
        {
            return bytes == null ? string.Empty : Encoding.ASCII.GetString(bytes).TrimEnd('\0', '\xff');
        }

        /// <summary>
        /// Copies the ASCII bytes into the fixed array, pads the rest with zeros and drops anything
        /// beyond the array length; Encoding.ASCII turns characters outside ASCII into '?'.
        /// </summary>
        private static void TextToBytes(string text, byte[] target)
        {
            var bytes = Encoding.ASCII.GetBytes(text ?? string.Empty);
            for (int i = 0; i < target.Length; i++)
                target[i] = i < bytes.Length ? bytes[i] : (byte)0;
        }

        /// <summary> Номер объекта на ПЦН (до 4 цифр) </summary>
        public string PanelId
        {
            get { return BytesToText(Arc.PanelId); }
            set
            {
                // Rejects null, text longer than four characters or containing any non-digit; an
                // empty string passes and clears the id to zeros.
                if (value == null || value.Length > PanelIdLength || !value.All(char.IsDigit)) return;
                TextToBytes(value, Arc.PanelId);
                OnPropertyChanged("IsChangedPanelId");
            }
        }

        public string OriginalPanelId
        {
            get { return ConfigProxyOrig == null ? string.Empty : BytesToText(ConfigProxyOrig.Configuration.ArcConfiguration.PanelId); }
        }

        public bool IsChangedPanelId
        {
            get { return !PanelId.Equals(OriginalPanelId); }
        }

        /// <summary> Пароль ПЦН Ритм (до 16 символов) </summary>
        public string RitmPassword
        {
            get { return BytesToText(Arc.ritmPass); }
            set
            {
                // The limit is the array length, 16 after the constructor; ASCII gives one byte
                // per character, so length in characters equals length in bytes.
                if (value == null || value.Length > Arc.ritmPass.Length) return;
                TextToBytes(value, Arc.ritmPass);
                OnPropertyChanged("IsChangedRitmPassword");
            }
        }

        public string OriginalRitmPassword
        {
            get { return ConfigProxyOrig == null ? string.Empty : BytesToText(ConfigProxyOrig.Configuration.ArcConfiguration.ritmPass); }
        }

        public bool IsChangedRitmPassword
        {
            get { return !RitmPassword.Equals(OriginalRitmPassword); }
        }

        #endregion

        #region Test periods

        /// <summary> Период теста GPRS, минуты (в приборе - секунды, одинаков для обеих SIM) </summary>
        public uint GprsTestPeriod
        {
            // Only the first entry is read; the setter keeps both entries equal.
            get { return Arc.GPRS_TestTout[0].FromSecondsToMinutes(); }
            set
            {
                // Both entries get the same value. VoiceTestPeriod is raised so its validation,
                // which compares the two periods, is evaluated again.
                Arc.GPRS_TestTout[0] = Arc.GPRS_TestTout[1] = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedGprsTestPeriod");
                OnPropertyChanged("VoiceTestPeriod");
            }
        }

        public uint OriginalGprsTestPeriod
        {
            // Zero when there is no original proxy.
            get { return ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.ArcConfiguration.GPRS_TestTout[0].FromSecondsToMinutes(); }
        }

        public bool IsChangedGprsTestPeriod
        {
            get { return GprsTestPeriod != OriginalGprsTestPeriod; }
        }

        /// <summary> Период теста Voice/CSD, минуты (в приборе хранится в минутах) </summary>
        public uint VoiceTestPeriod
        {
            // Returned as stored, without the unit conversion the other periods use.
            get { return Arc.VoiceCSD_TestTout[0]; }
            set
            {
                // Both entries get the same value; GprsTestPeriod is raised so the shared period
                // check updates on that field too.
                Arc.VoiceCSD_TestTout[0] = Arc.VoiceCSD_TestTout[1] = value;
                OnPropertyChanged("IsChangedVoiceTestPeriod");
                OnPropertyChanged("GprsTestPeriod");
            }
        }

        public uint OriginalVoiceTestPeriod
        {
            get { return ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.ArcConfiguration.VoiceCSD_TestTout[0]; }
        }

        public bool IsChangedVoiceTestPeriod
        {
            get { return VoiceTestPeriod != OriginalVoiceTestPeriod; }
        }

        /// <summary> Период теста LAN/WiFi, минуты (в приборе - секунды) </summary>
        public uint LanWifiTestPeriod
        {
            get { return Arc.LAN_Wifi_TestTout.FromSecondsToMinutes(); }
            set
            {
                var arc = Arc;
                arc.LAN_Wifi_TestTout = value.FromMinutesToSeconds();
                ConfigProxy.Configuration.ArcConfiguration = arc;
                OnPropertyChanged("IsChangedLanWifiTestPeriod");
            }
        }

        public uint OriginalLanWifiTestPeriod
        {
            get { return ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.ArcConfiguration.LAN_Wifi_TestTout.FromSecondsToMinutes(); }
        }

        public bool IsChangedLanWifiTestPeriod
        {
            get { return LanWifiTestPeriod != OriginalLanWifiTestPeriod; }
        }

        /// <summary> Период теста SMS, минуты (в приборе - секунды) </summary>
        public uint SmsTestPeriod
        {
            get { return Arc.SMS_TestTout.FromSecondsToMinutes(); }
            set
            {
                var arc = Arc;
                arc.SMS_TestTout = value.FromMinutesToSeconds();
                ConfigProxy.Configuration.ArcConfiguration = arc;
                OnPropertyChanged("IsChangedSmsTestPeriod");
            }
        }

        public uint OriginalSmsTestPeriod
        {
            get { return ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.ArcConfiguration.SMS_TestTout.FromSecondsToMinutes(); }
        }

        public bool IsChangedSmsTestPeriod
        {
            get { return SmsTestPeriod != OriginalSmsTestPeriod; }
        }

        #endregion

        #region Balance

        /// <summary> Нижний порог баланса SIM-карты </summary>
        public uint LowerLimitBalance
        {
            // Stored in the main configuration, not in the ARC settings.
            get { return ConfigProxy.Configuration.LowerLimitBalance; }
            set
            {
                ConfigProxy.Configuration.LowerLimitBalance = value;
                OnPropertyChanged("IsChangedLowerLimitBalance");
            }
        }

        public uint OriginalLowerLimitBalance
        {
            get { return ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.LowerLimitBalance; }
        }

        public bool IsChangedLowerLimitBalance
        {
            get { return LowerLimitBalance != OriginalLowerLimitBalance; }
        }

        #endregion

        #region IMEI

        public string Imei
        {
            get { return _imei; }
            set
            {
                // Null becomes empty text, so bindings never receive null.
                _imei = value ?? string.Empty;
                OnPropertyChanged("Imei");
            }
        }

        private RelayCommand _readImeiCommand;

        public ICommand ReadImeiCommand
        {
            get
            {
                // Created on first access and then reused; CanExecute is false when no read
                // function was supplied.
                return _readImeiCommand ?? (_readImeiCommand = new RelayCommand(p => ReadImei(), p => _readImei != null));
            }
        }

        public Task ReadImei()
        {
            // Without a read function the method returns at once and Imei stays as it was.
            if (_readImei == null) return Task.FromResult(0);
            // The waiting text is shown before the read starts; the task then replaces it with
            // whatever the function returns, setting Imei and raising its change from the
            // background task.
            Imei = Language.ImeiValueWaiting;
            return Task.Factory.StartNew(() => Imei = _readImei());
        }

        #endregion

        protected void ChangeImagePath()
        {
            var prior = Arc.ChannelPriority;
            // Green when at least one slot holds a channel, red when all slots are Dummy or the
            // array is null.
            ImagePath = prior != null && prior.Any(p => p != (byte)ChannelTypesEnum.Dummy) ? "ok-green.png" : "ko-red.png";
        }

        public override void Update()
        {
            // The icon is updated first so the refreshed bindings pick up the new image path.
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
                    // A voice period of zero skips the check. Example: GPRS 30 and voice 20 gives
                    // the error; GPRS 20 and voice 30, or voice 0, give none. Both columns run the
                    // same check, so either field can show it.
                    if (VoiceTestPeriod != 0 && GprsTestPeriod > VoiceTestPeriod)
                        label = Language.PeriodTestingVoiceGreaterGPRS;
                }
                if (columnName == "PanelId")
                {
                    // The setter already rejects non-digits, so this fires only when the stored
                    // bytes decode to other characters.
                    if (!PanelId.All(char.IsDigit))
                        label = Language.InvalidCharactersAllowedNum;
                }
                return label;
            }
        }

        public string Error
        {
            // An empty column name matches neither check, so Error is always null.
            get { return this[string.Empty]; }
        }

        #endregion
    }
}
