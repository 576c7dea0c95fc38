/*
 * Edits this section of the working LunTK configuration: three channel priorities, the exchange
 * protocol, a hex panel number, test periods and a voice-lock flag, and reads the IMEI through a
 * supplied delegate. Each value has an Original counterpart from the original proxy and an
 * IsChanged flag; setters write straight into the configuration and raise the related
 * notifications. Changing a priority also sets each SIM's GSM enable bit to match the priority
 * list and refreshes the status image. Through IDataErrorInfo, an invalid panel number and a GPRS
 * test period longer than the voice one are reported as errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.LunTK.Extensions;
using NorbeRex.LunTK.Model;
using NorbeRex.LunTK.Model.Consts;
using NorbeRex.LunTK.Model.Enums;
using NorbeRex.SharedResources.Converters;

namespace NorbeRex.LunTK.ViewModel
{
    /// <summary>
    /// ПЦН: приоритет каналов связи (SIM1, SIM2), протокол обмена с пультом, номер объекта,
    /// периоды тестов, блокировка голосового канала, чтение IMEI
    /// </summary>
    public class PcnViewModel : LunTKViewModelBase, IDataErrorInfo
    {
        #region Properties

        /// <summary>
        /// Типы каналов связи; ключ - значение в ChannelPrior
        /// </summary>
        public static Dictionary<ChannelTypesEnum, string> ChannelTypes;

        /// <summary>
        /// Protocol labels keyed by mode; WorkModeList is built from its values, and WorkMode maps
        /// between label and stored byte.
        /// </summary>
        private readonly Dictionary<PcnWorkMode, string> _workModes;

        /// <summary>
        /// Supplied by the creator to fetch the IMEI; when null, ReadImeiCommand cannot execute.
        /// </summary>
        private readonly Func<string> _readImei;

        private string _imei = string.Empty;

        /// <summary>
        /// Null when the model is another proxy type; the constructor checks this before filling
        /// defaults.
        /// </summary>
        private LunTKConfigurationProxy ConfigProxy
        {
            get { return _model as LunTKConfigurationProxy; }
        }

        private LunTKConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as LunTKConfigurationProxy; }
        }

        #endregion

        public PcnViewModel(BaseLunTKConfigurationProxy model, Func<string> readImei)
            : base(model)
        {
            _readImei = readImei;
            // ChannelTypes is static, so each construction replaces the map shared by every
            // instance, with labels read from Language at that moment.
            ChannelTypes = new Dictionary<ChannelTypesEnum, string>
            {
                {ChannelTypesEnum.Dummy, Language.Pcn_Dummy},
                {ChannelTypesEnum.Sim1, Language.Pcn_SIM1},
                {ChannelTypesEnum.Sim2, Language.Pcn_SIM2}
            };
            _workModes = new Dictionary<PcnWorkMode, string>
            {
                {PcnWorkMode.Phoenix, Language.Phoenix},
                {PcnWorkMode.TcpSurGard, "SurGard (TCP)"},
                {PcnWorkMode.SMS, "SMS"}
            };
            WorkModeList = new List<string>(_workModes.Values);

            // Missing or empty priority and timeout arrays get three zero entries, and a missing
            // panel number gets a zeroed buffer, so indexes 0 to 2 exist for the getters below.
            if (ConfigProxy != null && (ConfigProxy.Configuration.ChannelPrior == null || !ConfigProxy.Configuration.ChannelPrior.Any()))
                ConfigProxy.Configuration.ChannelPrior = new byte[3];
            if (ConfigProxy != null && (ConfigProxy.Configuration.ChannelTout == null || !ConfigProxy.Configuration.ChannelTout.Any()))
                ConfigProxy.Configuration.ChannelTout = new uint[3];
            if (ConfigProxy != null && ConfigProxy.Configuration.PanelId == null)
                ConfigProxy.Configuration.PanelId = new byte[LunTKConsts.MaxPanelLength];

            ChangeImagePath();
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
            // Labels already used at any priority, the current one included; it is added back
            // below. E.g. with first SIM1 and the others Dummy, the first list is Dummy, SIM1,
            // SIM2 and the second is Dummy, SIM2.
            var used = new[] { FirstChannelPriority, SecondChannelPriority, ThirdChannelPriority };
            var retList = ChannelTypes.Where(x => !used.Contains(x.Value) && x.Key != ChannelTypesEnum.Dummy)
                                      .Select(x => x.Value)
                                      .ToList();
            // The Dummy label is never taken from the map; it is inserted once at the head after
            // sorting.
            if (!string.IsNullOrEmpty(currentPriority) && currentPriority != Language.Pcn_Dummy)
                retList.Add(currentPriority);
            retList.Sort();
            retList.Insert(0, Language.Pcn_Dummy);
            return retList;
        }

        private static string GetChannelPriority(byte[] priorities, int index)
        {
            string priorityString;
            // A null array, an array too short for the index, or a byte with no enum entry all
            // read as the Dummy label.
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
            // Unknown labels are ignored, so the reverse lookup below only sees labels present in
            // ChannelTypes.
            if (value == null || !ChannelTypes.ContainsValue(value)) return;
            var prior = ConfigProxy.Configuration.ChannelPrior;
            var channel = ChannelTypes.FindKeyByValue(value);
            // Choosing Dummy clears this slot and every later one, e.g. setting the first priority
            // to Dummy on [Sim1, Sim2, Dummy] gives all Dummy.
            if (channel == ChannelTypesEnum.Dummy)
            {
                for (int i = index; i < prior.Length; i++) prior[i] = (byte)ChannelTypesEnum.Dummy;
            }
            else
            {
                // A real channel is first removed from other slots, e.g. setting the second
                // priority to Sim1 on [Sim1, Sim2, Dummy] gives [Dummy, Sim1, Dummy].
                for (int i = 0; i < prior.Length; i++)
                    if (i != index && prior[i] == (byte)channel) prior[i] = (byte)ChannelTypesEnum.Dummy;
                prior[index] = (byte)channel;
            }
            // Every list, value and change flag is re-raised because one write can alter all three
            // slots.
            UpdateChannelsState();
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
            // 0xfe clears the bit with value 1 in both SIMs' GSMSettings; only SIMs named in the
            // priority list get it back, so an absent SIM ends up disabled.
            conf.Sims[0].GSMSettings &= 0xfe;
            conf.Sims[1].GSMSettings &= 0xfe;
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
            // Gives an empty string rather than the Dummy label when there is no original proxy.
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

        /// <summary>
        /// Протокол обмена с пультом (CommunicatorMode)
        /// </summary>
        public string WorkMode
        {
            get
            {
                string mode;
                // An unknown CommunicatorMode shows as the Phoenix label, while OriginalWorkMode
                // yields an empty string for an unknown mode instead.
                if (!_workModes.TryGetValue((PcnWorkMode)ConfigProxy.Configuration.CommunicatorMode, out mode))
                    _workModes.TryGetValue(PcnWorkMode.Phoenix, out mode);
                return mode;
            }
            set
            {
                if (value == null || !_workModes.ContainsValue(value)) return;
                // Stores the enum value as a byte, then raises the change flag and the model
                // update.
                ConfigProxy.Configuration.CommunicatorMode = (byte)_workModes.FindKeyByValue(value);
                OnPropertyChanged("IsChangedWorkMode");
                RaiseUpdated();
            }
        }

        public string OriginalWorkMode
        {
            get
            {
                string mode = string.Empty;
                if (ConfigProxyOrig != null) _workModes.TryGetValue((PcnWorkMode)ConfigProxyOrig.Configuration.CommunicatorMode, out mode);
                return mode ?? string.Empty;
            }
        }

        public bool IsChangedWorkMode
        {
            get { return !WorkMode.Equals(OriginalWorkMode); }
        }

        #endregion

        #region Panel number

        /// <summary>
        /// Номер объекта на пульте: до 6 шестнадцатеричных символов (ASCII)
        /// </summary>
        private string _panelIdText;

        public string PanelId
        {
            // _panelIdText holds text that failed validation, so the box keeps showing it and the
            // error indexer can flag it; when null, the value is read from the stored bytes.
            get { return _panelIdText ?? GetPanelId(ConfigProxy.Configuration.PanelId); }
            set
            {
                _panelIdText = value ?? string.Empty;
                if (IsPanelIdValid(_panelIdText))
                {
                    // Valid text is copied as ASCII into a fresh zero-filled buffer of
                    // MaxPanelLength bytes, e.g. "1A2" becomes '1', 'A', '2' followed by zeros; an
                    // empty string stores all zeros.
                    var panelId = new byte[LunTKConsts.MaxPanelLength];
                    var bytes = _panelIdText.ToASCIIByteArray();
                    Array.Copy(bytes, panelId, bytes.Length);
                    ConfigProxy.Configuration.PanelId = panelId;
                    // Clearing the buffer makes the getter read back the stored bytes.
                    _panelIdText = null;
                }
                OnPropertyChanged("IsChangedPanelId");
            }
        }

        private static string GetPanelId(byte[] panelId)
        {
            if (panelId == null) return string.Empty;
            // Reading stops at the first 0 or 0xFF byte, so padding of either kind is dropped.
            return new string(panelId.TakeWhile(b => b != 0 && b != 0xFF).Select(b => (char)b).ToArray());
        }

        public static bool IsPanelIdValid(string panelId)
        {
            // Accepts 0-9, a-f and A-F, up to MaxPanelLength characters; an empty string passes.
            return panelId != null && panelId.Length <= LunTKConsts.MaxPanelLength && panelId.All(Uri.IsHexDigit);
        }

        public string OriginalPanelId
        {
            get { return ConfigProxyOrig == null ? string.Empty : GetPanelId(ConfigProxyOrig.Configuration.PanelId); }
        }

        public bool IsChangedPanelId
        {
            get { return !PanelId.Equals(OriginalPanelId); }
        }

        #endregion

        #region Tests

        /// <summary>
        /// Период теста GPRS (минуты) для обеих SIM
        /// </summary>
        public uint GprsTestPeriod
        {
            // Shown from SIM 0 only; the setter writes the same seconds value to every SIM.
            get { return ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout.FromSecondsToMinutes(); }
            set
            {
                for (int i = 0; i < ConfigProxy.Configuration.Sims.Length; i++)
                    ConfigProxy.Configuration.Sims[i].GPRS.TestTimeout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedGprsTestPeriod");
                // Raises the other period as well, so the error indexer's cross-check re-runs for
                // both fields.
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
                OnPropertyChanged("GprsTestPeriod");
            }
        }

        /// <summary>
        /// Период теста неактивной SIM (минуты): ChannelTout каналов SIM1 и SIM2
        /// </summary>
        public uint TestPeriodNotActiveSim
        {
            // ChannelTout is indexed by the channel enum's numeric value; reading uses the Sim1
            // slot, and writing sets both Sim1 and Sim2 to the same seconds.
            get { return ConfigProxy.Configuration.ChannelTout[(int)ChannelTypesEnum.Sim1].FromSecondsToMinutes(); }
            set
            {
                ConfigProxy.Configuration.ChannelTout[(int)ChannelTypesEnum.Sim1] =
                ConfigProxy.Configuration.ChannelTout[(int)ChannelTypesEnum.Sim2] = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedTestPeriodNotActiveSim");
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

        public uint OriginalTestPeriodNotActiveSim
        {
            get { return ConfigProxyOrig == null ? 0 : ConfigProxyOrig.Configuration.ChannelTout[(int)ChannelTypesEnum.Sim1].FromSecondsToMinutes(); }
        }

        public bool IsChangedGprsTestPeriod
        {
            get { return !GprsTestPeriod.Equals(OriginalGprsTestPeriod); }
        }

        public bool IsChangedVoiceTestPeriod
        {
            get { return !VoiceTestPeriod.Equals(OriginalVoiceTestPeriod); }
        }

        public bool IsChangedTestPeriodNotActiveSim
        {
            get { return !TestPeriodNotActiveSim.Equals(OriginalTestPeriodNotActiveSim); }
        }

        /// <summary>
        /// Отключение голосового канала при блокировке пультом
        /// </summary>
        public bool LockedVoiceDisable
        {
            // Only a stored 1 counts as set; the setter writes 1 or 0.
            get { return ConfigProxy.Configuration.locked_voice_disable == 1; }
            set
            {
                ConfigProxy.Configuration.locked_voice_disable = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedLockedVoiceDisable");
            }
        }

        public bool OriginalLockedVoiceDisable
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.locked_voice_disable == 1; }
        }

        public bool IsChangedLockedVoiceDisable
        {
            get { return !LockedVoiceDisable.Equals(OriginalLockedVoiceDisable); }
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
                // Created once; CanExecute is false when no IMEI delegate was supplied, and the
                // Task returned by ReadImei is discarded.
                return _readImeiCommand ?? (_readImeiCommand = new RelayCommand(p => ReadImei(), p => _readImei != null));
            }
        }

        public Task ReadImei()
        {
            // Without a delegate, a completed task is returned.
            if (_readImei == null) return Task.FromResult(0);
            // The delegate runs inside Task.Factory.StartNew, and its result goes through the Imei
            // setter, which raises PropertyChanged.
            return Task.Factory.StartNew(() => Imei = _readImei());
        }

        #endregion

        protected void ChangeImagePath()
        {
            var prior = ConfigProxy.Configuration.ChannelPrior;
            // Green when any of the first three priorities names a real channel; red when all are
            // Dummy or the array is null.
            ImagePath = prior != null && prior.Take(3).Any(p => p != (byte)ChannelTypesEnum.Dummy) ? "ok-green.png" : "ko-red.png";
        }

        public override void Update()
        {
            // Drops any pending invalid panel text, so the box shows the stored value again before
            // rebinding.
            _panelIdText = null;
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
                    // Compares SIM 0 seconds only, and the same message is reported on both period
                    // fields.
                    if (ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout > ConfigProxy.Configuration.Sims[0].Voice.TestTimeout)
                        label = Language.PeriodTestingVoiceGreaterGPRS;
                }
                if (columnName == "PanelId")
                {
                    if (!IsPanelIdValid(PanelId))
                        label = Language.InvalidCharacters;
                }
                return label;
            }
        }

        public string Error
        {
            // An empty column name matches neither check, so this always returns null.
            get { return this[string.Empty]; }
        }

        #endregion
    }
}
