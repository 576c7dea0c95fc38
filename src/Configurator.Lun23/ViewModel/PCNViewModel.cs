/*
 * Exposes the communication-station page of a Lun23 configuration for data binding: the ordered
 * channel priorities, work mode and station type, object number, test periods, connection flags
 * and an IMEI read. Every editable property reads and writes fields of the live configuration
 * through ConfigProxy. A matching Original property reads the same field from the proxy returned
 * by GetOriginalLunConfigurationProxy, so each IsChanged flag compares the two. Setters write the
 * configuration first and then raise notifications for the flags and dependent lists they affect;
 * several also call RaiseUpdated. Validation goes through IDataErrorInfo, which checks the test
 * periods against each other and the object number's characters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun23.Extensions;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.Model.Enums;
using NorbeRex.SharedResources.Converters;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun23.ViewModel
{
    /// <summary>
    /// ПЦН: приоритет каналов связи (SIM1, SIM2), режим работы и тип пульта, номер объекта,
    /// периоды тестов, постоянное соединение, альтернативное тестирование, чтение IMEI
    /// </summary>
    public class PCNViewModel : Lun23ViewModelBase, IDataErrorInfo
    {
        #region Properties

        /// <summary>
        /// Число приоритетов каналов на странице (ChannelPrior[0..2])
        /// </summary>
        public const int PrioritiesCount = 3;

        /// <summary>
        /// Типы каналов связи; ключ - значение в ChannelPrior
        /// </summary>
        public static Dictionary<ChannelTypesEnum, string> ChannelTypes;

        /// <summary>
        /// Режим работы (WorkMode): 0 - ПЦН, 1 - SMS (см. SmssViewModel)
        /// </summary>
        private readonly Dictionary<byte, string> _workModes;

        /// <summary>
        /// Тип пульта (PCN_Type) в режиме ПЦН: 2 - SurGard (для него есть настройка времени SurGard)
        /// </summary>
        private readonly Dictionary<byte, string> _pcnTypes;

        /// <summary>
        /// Delegate supplied by the creator that returns the device IMEI; when it is null the read
        /// command cannot execute and ReadImei finishes at once without touching Imei.
        /// </summary>
        private readonly Func<string> _readImei;

        /// <summary>
        /// Text shown for the IMEI; it starts empty and never becomes null because the Imei setter
        /// maps null to an empty string.
        /// </summary>
        private string _imei = string.Empty;

        /// <summary>
        /// Live configuration seen as the Lun23 type; null when the model is a proxy of another
        /// type.
        /// </summary>
        private Lun23ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun23ConfigurationProxy; }
        }

        /// <summary>
        /// Configuration as it was before edits, read only by the Original properties; they return
        /// an empty string, zero or false when it is null.
        /// </summary>
        private Lun23ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy; }
        }

        #endregion

        /// <summary>
        /// Builds the display dictionaries with the current language texts, fills the combo lists,
        /// makes sure a priority array exists, sets the status image and then calls ClonePCN on the
        /// model. The priority array must exist before ChangeImagePath or any priority setter runs,
        /// since SetChannelPriority writes into it by index.
        /// </summary>
        public PCNViewModel(BaseLun23ConfigurationProxy model, Func<string> readImei)
            : base(model)
        {
            _readImei = readImei;
            // ChannelTypes is static, so each new instance replaces the shared dictionary and
            // every instance then sees the texts of the latest construction.
            ChannelTypes = new Dictionary<ChannelTypesEnum, string>
            {
                {ChannelTypesEnum.Dummy, Language.Pcn_Dummy},
                {ChannelTypesEnum.Sim1, Language.Pcn_SIM1},
                {ChannelTypesEnum.Sim2, Language.Pcn_SIM2}
            };
            // Keys are the raw WorkMode byte values; the combo shows only the texts, and the
            // setter maps a chosen text back to its key.
            _workModes = new Dictionary<byte, string>
            {
                {0, Language.CCP},
                {1, "SMS"}
            };
            // Only keys 0 and 2 are listed, so a stored PCN_Type of 1 or any other value is
            // displayed through the ModeName fallback.
            _pcnTypes = new Dictionary<byte, string>
            {
                {0, Language.Phoenix},
                {2, "SurGard"}
            };
            // The combo lists are snapshots of the dictionary texts, taken once here.
            WorkModeList = new List<string>(_workModes.Values);
            PcnTypeList = new List<string>(_pcnTypes.Values);

            // A missing or empty priority array is replaced with PrioritiesCount zero bytes; a
            // non-empty array is kept as it is.
            if (ConfigProxy != null && (ConfigProxy.Configuration.ChannelPrior == null || !ConfigProxy.Configuration.ChannelPrior.Any()))
                ConfigProxy.Configuration.ChannelPrior = new byte[PrioritiesCount];

            ChangeImagePath();
            _model.ClonePCN();
        }

        #region Channel priorities

        /// <summary>
        /// Each priority combo gets its own list, so a channel picked in one slot disappears from
        /// the other two.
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
            // Example: priorities SIM1, Dummy, Dummy. For the first slot SIM1 is used, so the
            // filter leaves SIM2, SIM1 is added back as the current value, and the result is Dummy
            // followed by SIM1 and SIM2 in sorted order. For the second slot the current value is
            // Dummy, so the result is Dummy, SIM2.
            var used = new[] { FirstChannelPriority, SecondChannelPriority, ThirdChannelPriority };
            // Dummy is excluded here and inserted at index 0 afterwards, so it is offered in every
            // slot and is never sorted among the channel names.
            var retList = ChannelTypes.Where(x => !used.Contains(x.Value) && x.Key != ChannelTypesEnum.Dummy)
                                      .Select(x => x.Value)
                                      .ToList();
            if (!string.IsNullOrEmpty(currentPriority) && currentPriority != Language.Pcn_Dummy)
                retList.Add(currentPriority);
            // The default string comparer orders the localized texts, so the SIM entries appear in
            // the order of their display names.
            retList.Sort();
            retList.Insert(0, Language.Pcn_Dummy);
            return retList;
        }

        /// <summary>
        /// Maps the byte at index to its display text; a null array, an index past the end of the
        /// array or a byte with no ChannelTypes entry all read as the Dummy text.
        /// </summary>
        private static string GetChannelPriority(byte[] priorities, int index)
        {
            string priorityString;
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
            // Texts that are not in ChannelTypes, including null, are ignored and raise no
            // notification.
            if (value == null || !ChannelTypes.ContainsValue(value)) return;
            var prior = ConfigProxy.Configuration.ChannelPrior;
            var channel = ChannelTypes.FindKeyByValue(value);
            // Choosing Dummy clears this slot and every later one; with SIM1, SIM2, Dummy,
            // choosing Dummy at index 0 gives Dummy, Dummy, Dummy.
            if (channel == ChannelTypesEnum.Dummy)
            {
                for (int i = index; i < PrioritiesCount; i++) prior[i] = (byte)ChannelTypesEnum.Dummy;
            }
            else
            {
                // A real channel is first removed from every other slot, so each channel stays in
                // at most one slot; with SIM1, SIM2, Dummy, picking SIM1 for index 1 clears index
                // 0 and gives Dummy, SIM1, Dummy.
                for (int i = 0; i < PrioritiesCount; i++)
                    if (i != index && prior[i] == (byte)channel) prior[i] = (byte)ChannelTypesEnum.Dummy;
                prior[index] = (byte)channel;
            }
            // SIM enable bits are recomputed from the new priorities before any notification or
            // RaiseUpdated runs.
            UpdateChannelsState();
            // All three lists and values are re-announced because a change in one slot can clear
            // another slot and changes which channels the other lists offer.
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
        /// Включает SIM, стоящие в приоритетах, и выключает остальные
        /// </summary>
        private void UpdateChannelsState()
        {
            // Bit 0 of GSMSettings is cleared on SIM 0 and SIM 1 and then set again for each SIM
            // named in a priority slot. Example: priorities SIM2, Dummy, Dummy leave Sims[0] with
            // bit 0 off and Sims[1] with bit 0 on; the other bits are untouched.
            var conf = ConfigProxy.Configuration;
            conf.Sims[0].GSMSettings &= 0xfe;
            conf.Sims[1].GSMSettings &= 0xfe;
            for (int i = 0; i < PrioritiesCount; i++)
            {
                switch ((ChannelTypesEnum)conf.ChannelPrior[i])
                {
                    case ChannelTypesEnum.Sim1:
                        conf.Sims[0].GSMSettings |= 1;
                        break;
                    case ChannelTypesEnum.Sim2:
                        conf.Sims[1].GSMSettings |= 1;
                        break;
                }
            }
        }

        /// <summary>
        /// Each slot property reads through GetChannelPriority and writes through
        /// SetChannelPriority with a fixed index.
        /// </summary>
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

        /// <summary>
        /// Original slot texts read the same index from the unedited configuration, or an empty
        /// string when that configuration is absent.
        /// </summary>
        public string OriginalFirstChannelPriority
        {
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

        /// <summary>
        /// Compares display texts, so a stored byte with no ChannelTypes entry and an explicit
        /// Dummy byte count as equal.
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

        #region Work mode and PCN type

        public List<string> WorkModeList { get; set; }

        public string WorkMode
        {
            // An unknown stored byte is shown as the ModeName fallback text rather than left
            // empty.
            get { return ModeName(_workModes, ConfigProxy.Configuration.WorkMode); }
            set
            {
                // Only texts present in _workModes are accepted; the stored key is looked up from
                // the text.
                if (value == null || !_workModes.ContainsValue(value)) return;
                ConfigProxy.Configuration.WorkMode = _workModes.FindKeyByValue(value);
                OnPropertyChanged("IsChangedWorkMode");
                // PcnTypeEnabled depends on WorkMode, so it is re-announced whenever the mode
                // changes.
                OnPropertyChanged("PcnTypeEnabled");
                RaiseUpdated();
            }
        }

        public string OriginalWorkMode
        {
            get { return ConfigProxyOrig == null ? string.Empty : ModeName(_workModes, ConfigProxyOrig.Configuration.WorkMode); }
        }

        public bool IsChangedWorkMode
        {
            get { return !WorkMode.Equals(OriginalWorkMode); }
        }

        public List<string> PcnTypeList { get; set; }

        /// <summary>
        /// Тип пульта выбирается только в режиме "ПЦН"
        /// </summary>
        public bool PcnTypeEnabled
        {
            // True only for WorkMode 0; any other byte, including values outside _workModes,
            // disables the station type selector.
            get { return ConfigProxy.Configuration.WorkMode == 0; }
        }

        public string PcnType
        {
            get { return ModeName(_pcnTypes, ConfigProxy.Configuration.PCN_Type); }
            set
            {
                if (value == null || !_pcnTypes.ContainsValue(value)) return;
                ConfigProxy.Configuration.PCN_Type = _pcnTypes.FindKeyByValue(value);
                OnPropertyChanged("IsChangedPcnType");
                RaiseUpdated();
            }
        }

        public string OriginalPcnType
        {
            get { return ConfigProxyOrig == null ? string.Empty : ModeName(_pcnTypes, ConfigProxyOrig.Configuration.PCN_Type); }
        }

        public bool IsChangedPcnType
        {
            get { return !PcnType.Equals(OriginalPcnType); }
        }

        /// <summary>
        /// Returns the text for value, or the first value the dictionary enumerates when the byte
        /// has no entry; both dictionaries here have entries, so First has something to return.
        /// </summary>
        private static string ModeName(Dictionary<byte, string> modes, byte value)
        {
            string name;
            return modes.TryGetValue(value, out name) ? name : modes.Values.First();
        }

        #endregion

        #region Panel id

        /// <summary>
        /// Номер объекта: до 6 символов ASCII, остаток заполнен нулями
        /// </summary>
        public string PanelId
        {
            // Reads the bytes up to the first 0 or 0xFF and turns them into text with
            // ToNumericString.
            get { return PanelIdToString(ConfigProxy.Configuration.PanelId); }
            set
            {
                // Writes into the existing array in place, so its length is fixed: a longer value
                // is cut to fit, the rest of a shorter one is filled with zero bytes, and null is
                // treated as empty.
                var panelId = ConfigProxy.Configuration.PanelId;
                var bytes = (value ?? string.Empty).ToASCIIByteArray();
                for (int i = 0; i < panelId.Length; i++)
                    panelId[i] = i < bytes.Length ? bytes[i] : (byte)0;
                // Only the change flag is announced here.
                OnPropertyChanged("IsChangedPanelId");
            }
        }

        private static string PanelIdToString(byte[] panelId)
        {
            if (panelId == null) return string.Empty;
            // Stopping at 0xFF as well as at 0 makes an array filled with 0xFF read as an empty
            // id, and bytes after the first terminator are ignored.
            return panelId.TakeWhile(b => b != 0 && b != 0xFF).ToArray().ToNumericString();
        }

        public string OriginalPanelId
        {
            get { return ConfigProxyOrig == null ? string.Empty : PanelIdToString(ConfigProxyOrig.Configuration.PanelId); }
        }

        public bool IsChangedPanelId
        {
            // Compares texts, so padding and filler after the terminator do not count as a change.
            get { return !PanelId.Equals(OriginalPanelId); }
        }

        #endregion

        #region Tests

        /// <summary>
        /// Период теста GPRS (минуты) для обеих SIM
        /// </summary>
        public uint GprsTestPeriod
        {
            // Stored per SIM in seconds; the getter reads SIM 0 and converts to minutes, and the
            // setter writes the same value to every SIM.
            get { return ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout.FromSecondsToMinutes(); }
            set
            {
                // Each SIM gets the same timeout, converted from minutes with
                // FromMinutesToSeconds.
                for (int i = 0; i < ConfigProxy.Configuration.Sims.Length; i++)
                    ConfigProxy.Configuration.Sims[i].GPRS.TestTimeout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedGprsTestPeriod");
                // VoiceTestPeriod is re-announced because the validation indexer compares the two
                // periods, so its error state can change too.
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
                // GprsTestPeriod is re-announced for the same shared validation.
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
            // Only the stored byte 1 reads as enabled; any other value reads as off.
            get { return ConfigProxy.Configuration.AltTestingModeEnable == 1; }
            set
            {
                // VoiceViewModel also writes 0 here when a SIM's voice channel is disabled.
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

        #region Connection

        /// <summary>
        /// Постоянное соединение с пультом
        /// </summary>
        public bool KeepConnection
        {
            get { return ConfigProxy.Configuration.keepConnection == 1; }
            set
            {
                ConfigProxy.Configuration.keepConnection = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedKeepConnection");
            }
        }

        public bool IsChangedKeepConnection
        {
            // Compares the raw stored bytes, so a stored 2 against an original 0 counts as changed
            // although both read as off; false when the original configuration is missing.
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.keepConnection != ConfigProxy.Configuration.keepConnection; }
        }

        /// <summary>
        /// Запрет голосового канала при заблокированном GPRS
        /// </summary>
        public bool LockedVoiceDisable
        {
            get { return ConfigProxy.Configuration.locked_voice_disable == 1; }
            set
            {
                ConfigProxy.Configuration.locked_voice_disable = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedLockedVoiceDisable");
            }
        }

        public bool IsChangedLockedVoiceDisable
        {
            // Same raw-byte comparison as IsChangedKeepConnection.
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.locked_voice_disable != ConfigProxy.Configuration.locked_voice_disable; }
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
                // Created once and cached; CanExecute is false whenever no IMEI delegate was
                // supplied.
                return _readImeiCommand ?? (_readImeiCommand = new RelayCommand(p => ReadImei(), p => _readImei != null));
            }
        }

        public Task ReadImei()
        {
            // Without a delegate a completed task is returned and Imei is left as it is.
            if (_readImei == null) return Task.FromResult(0);
            // The waiting text is shown first and replaced by the delegate's result when the
            // background task finishes; the assignment, and so its change notification, happens on
            // the task's thread.
            Imei = Language.ImeiValueWaiting;
            return Task.Factory.StartNew(() => Imei = _readImei());
        }

        #endregion

        protected void ChangeImagePath()
        {
            var prior = ConfigProxy.Configuration.ChannelPrior;
            // The page shows the green image when at least one of the first PrioritiesCount slots
            // holds a known non-Dummy channel, and the red image otherwise, including when the
            // array is null.
            ImagePath = prior != null && prior.Take(PrioritiesCount).Any(p => p != (byte)ChannelTypesEnum.Dummy && ChannelTypes.ContainsKey((ChannelTypesEnum)p))
                ? "ok-green.png"
                : "ko-red.png";
        }

        public override void Update()
        {
            // The image is recomputed before UpdateBinding so it reflects the current priorities.
            ChangeImagePath();
            UpdateBinding(this);
        }

        #region IDataErrorInfo

        public string this[string columnName]
        {
            get
            {
                string label = null;
                // Both period fields get the same message when SIM 0's GPRS timeout exceeds its
                // voice timeout, and equal values pass; for example GPRS 30 minutes with voice 10
                // minutes flags both fields.
                if (columnName == "VoiceTestPeriod" || columnName == "GprsTestPeriod")
                {
                    if (ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout > ConfigProxy.Configuration.Sims[0].Voice.TestTimeout)
                        label = Language.PeriodTestingVoiceGreaterGPRS;
                }
                if (columnName == "PanelId")
                {
                    // Every character must be a hex digit (0-9, a-f, A-F); an empty id passes
                    // because All is true when there are no characters.
                    if (!PanelId.All(Uri.IsHexDigit))
                        label = Language.InvalidCharacters;
                }
                return label;
            }
        }

        public string Error
        {
            get { return this[string.Empty]; }
        }

        #endregion
    }
}
