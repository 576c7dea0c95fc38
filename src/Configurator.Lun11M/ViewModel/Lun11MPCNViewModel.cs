/*
 * Edits a device configuration's channel priorities and test timings for data binding. It reads
 * and writes a Lun11MConfiguration reached through the model proxy, and compares each value with
 * the snapshot from GetOriginalLunConfigurationProxy to expose the Original and IsChanged
 * properties. Four editable slots, ChannelPrior[0..3], hold channel-type codes. The code-to-label
 * map built at construction drives both the slot getters and the option lists, which offer only
 * labels no other slot has taken. Each accepted slot change calls UpdateChannelsState to bring the
 * enable flags in line with the slots. Timeouts are stored in seconds and shown in minutes, and
 * the IDataErrorInfo indexer checks how they relate, with different rules depending on whether
 * alternating testing is on.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;
using NorbeRex.Lun11M.Model.Enums;
using NorbeRex.Lun11M.Resources;
using NorbeRex.SharedResources.Converters;
using System;
using Languages;
using System.Windows.Threading;

namespace NorbeRex.Lun11M.ViewModel
{
    /// <summary>
    /// Listing IDataErrorInfo again on this derived class re-implements the interface, so the
    /// binding engine's interface calls reach the `new` indexer and Error declared here rather than
    /// the base ones.
    /// </summary>
    public class Lun11MPCNViewModel : PCNViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Channel-type code to display label, built once in InitLun11ChannelTypes. Every slot
        /// getter, option list and change handler looks labels up here and maps chosen labels back
        /// to codes.
        /// </summary>
        private Dictionary<ChannelTypesEnum, string> _channelTypes;
        /// <summary>
        /// LAN enable byte saved by DisableChannelByPriority while the LanWifi channel is off, and
        /// restored by EnableChannelByChannelPriority. Zero means nothing is saved.
        /// </summary>
        private byte _lanEnable;
        /// <summary>
        /// Wi-Fi enable byte saved and restored together with _lanEnable, with the same
        /// zero-means-empty rule.
        /// </summary>
        private byte _wifiEnable;
        /// <summary>
        /// Hides the base list. It is filled in the constructor with the labels of
        /// ChannelIterationList, in that dictionary's enumeration order.
        /// </summary>
        public new List<string> IterationList { get; set; }

        /// <summary>
        /// Shared map of the two iteration rules to their localized labels. ChannelIterationRule
        /// and its original counterpart translate the stored byte through it.
        /// </summary>
        public static Dictionary<ChannelRuleEnum, string> ChannelIterationList;

        static Lun11MPCNViewModel()
        {
            ChannelIterationList = new Dictionary<ChannelRuleEnum, string>
                    {
                        {ChannelRuleEnum.G1V1G2V2, Languages.Language.G1V1G2V2},
                        {ChannelRuleEnum.G1G2V2V1, Languages.Language.G1G2V2V1}
                    };
        }

        /// <summary>
        /// Typed view of the model. The `as` cast yields null when the model is not a
        /// Lun11ConfigurationProxy, which the guarded members check for.
        /// </summary>
        private Lun11ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11ConfigurationProxy; }
        }

        /// <summary>
        /// The timer field initializer runs before this body, so the timer already exists when its
        /// Tick handler and its 300 ms interval are set below.
        /// </summary>
        public Lun11MPCNViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            IterationList = new List<string>(ChannelIterationList.Values);
            // _channelTypes is assigned only in InitLun11ChannelTypes, so on a new instance it is
            // still null here and the map and lists are built once.
            if (_channelTypes == null) InitLun11ChannelTypes();

            timer.Tick += OnTick;
            timer.Interval = new TimeSpan(0, 0, 0, 0, 300);
        }

        /// <summary>
        /// Builds the label map and initial option lists, then re-reads the iteration rule and
        /// refreshes the view. It must run before any priority setter, because those setters pass
        /// the backing list fields to Contains, Add and Remove.
        /// </summary>
        private void InitLun11ChannelTypes()
        {
            _channelTypes = ChannelTypes;
            // Removing LanWifi first and adding it back below replaces whatever label ChannelTypes
            // held for it with Pcn_LanWifi. Remove is a no-op if the key is absent.
            _channelTypes.Remove(ChannelTypesEnum.LanWifi);
            if (_channelTypes != null)
            {
                _channelTypes.Add(ChannelTypesEnum.LanWifi, Language.Pcn_LanWifi);
                // Dictionary.Add throws on a duplicate key, so TK17 must not already be in the map
                // returned by ChannelTypes.
                _channelTypes.Add(ChannelTypesEnum.TK17, Language.Pcn_TK17);

                PriorityChannelsList = new List<string>(_channelTypes.Values);
            }
            // Assigning through the chained setters stores the same PriorityChannelsList reference
            // in all four backing fields. The next four lines then give each field its own
            // filtered list.
            FirstChannelTypesList = SecondChannelTypesList = ThirdChannelTypesList = FourthChannelTypesList = PriorityChannelsList;

            // Each filtered list excludes labels taken by the other slots but keeps the slot's own
            // current label.
            FirstChannelTypesList = GetPriorityChannelsList(FirstChannelPriority);
            SecondChannelTypesList = GetPriorityChannelsList(SecondChannelPriority);
            ThirdChannelTypesList = GetPriorityChannelsList(ThirdChannelPriority);
            FourthChannelTypesList = GetPriorityChannelsList(FourthChannelPriority);
            // The self-assignment runs the getter, which rewrites a 0xFF rule byte to 0. It then
            // runs the setter, which stores the byte for the returned label and raises
            // IsChangedChannelIterationRule and Updated.
            ChannelIterationRule = ChannelIterationRule;

            Update();
        }

        /// <summary>
        /// Backing list kept up to date by the priority setters through
        /// Add/RemoveChannelPriorityFromList. The public getter below does not read it; it rebuilds
        /// the list from the slots on each call.
        /// </summary>
        private List<string> _firstChannelTypesList { get; set; }
        /// <summary>
        /// Recomputed on every read, so a PropertyChanged for this name is enough for a bound combo
        /// box to see the current free labels.
        /// </summary>
        public new List<string> FirstChannelTypesList
        {
            get { return GetPriorityChannelsList(FirstChannelPriority); }
            set { _firstChannelTypesList = value; }
        }
        private List<string> _secondChannelTypesList { get; set; }
        public new List<string> SecondChannelTypesList
        {
            get { return GetPriorityChannelsList(SecondChannelPriority); }
            set { _secondChannelTypesList = value; }
        }
        private List<string> _thirdChannelTypesList { get; set; }
        public new List<string> ThirdChannelTypesList
        {
            get { return GetPriorityChannelsList(ThirdChannelPriority); }
            set { _thirdChannelTypesList = value; }
        }
        private List<string> _fourthChannelTypesList { get; set; }
        public List<string> FourthChannelTypesList
        {
            get { return GetPriorityChannelsList(FourthChannelPriority); }
            set { _fourthChannelTypesList = value; }
        }
        /// <summary>
        /// Builds the option list for one slot: every non-empty label not held by slots 0-3, plus
        /// the slot's own label, sorted, with "" prepended as the empty choice. For example, with
        /// labels A, B, C, D, slot 0 = A and slot 1 = B, calling with "B" gives "", B, C, D. The
        /// result is an empty list when there is no proxy or map.
        /// </summary>
        protected List<string> GetPriorityChannelsList(string currentPriority)
        {
            List<string> priorities = new List<string>();
            string first = string.Empty;
            string second = string.Empty;
            string third = string.Empty;
            string fourth = string.Empty;
            if (ConfigProxy != null && _channelTypes != null)
            {
                // When a code has no entry, TryGetValue sets the out variable to null, so an
                // unmapped slot filters nothing out.
                _channelTypes.TryGetValue((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[0], out first);
                _channelTypes.TryGetValue((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[1], out second);
                _channelTypes.TryGetValue((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[2], out third);
                _channelTypes.TryGetValue((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[3], out fourth);

                // Labels are compared as strings, so two codes sharing one label would both be
                // dropped when either is taken.
                priorities = _channelTypes.Where(x => x.Value != first && x.Value != second && x.Value != fourth && x.Value != third && x.Value != "").Select(x => x.Value).ToList();

                // A null currentPriority passes this test and is added; List<string>.Sort places
                // null before every string.
                if (currentPriority != "")
                {
                    priorities.Add(currentPriority);
                }
                priorities.Sort();
                // Inserted after sorting so the empty choice stays first, above the null or sorted
                // entries.
                priorities.Insert(0, "");
            }

            return priorities;
        }
        /// <summary>
        /// Returns the label for a code. It returns an empty string when the proxy or map is
        /// missing, but null when the map exists and has no entry for the code, because TryGetValue
        /// overwrites the initial value.
        /// </summary>
        private string GetChannelPriority(ChannelTypesEnum priority)
        {
            string channelType = string.Empty;
            if (ConfigProxy != null && _channelTypes != null) _channelTypes.TryGetValue(priority, out channelType);

            return channelType;
        }

        /// <summary>
        /// Writes the None code into every listed slot index. The priority setters use it to clear
        /// a slot together with all the slots after it.
        /// </summary>
        private void SetChannelPriorityToDummy(int[] ChannelsIndexes)
        {
            foreach (int i in ChannelsIndexes)
            {
                ConfigProxy.Configuration.ChannelPrior[i] = (byte)ChannelTypesEnum.None;
            }
        }

        /// <summary>
        /// Adds a label once, keeping the list sorted. Empty and null labels and labels already
        /// present are ignored.
        /// </summary>
        private void AddChannelPriorityToList(string channelPriority, List<string> priorityList)
        {
            var cond1 = priorityList.Contains(channelPriority);
            var cond2 = string.IsNullOrEmpty(channelPriority);
            if (!cond1 && !cond2)
            {
                priorityList.Add(channelPriority);
                priorityList.Sort();
            }
        }

        /// <summary>
        /// Removes a present, non-empty label and re-sorts. Absent labels leave the list untouched.
        /// </summary>
        private void RemoveChannelPriorityFromList(string channelPriority, List<string> priorityList)
        {
            var cond1 = priorityList.Contains(channelPriority);
            var cond2 = string.IsNullOrEmpty(channelPriority);
            if (cond1 && !cond2)
            {
                priorityList.Remove(channelPriority);
                priorityList.Sort();
            }
        }

        /// <summary>
        /// Turns on the device feature behind one channel code. Codes not listed here, such as
        /// None, change nothing.
        /// </summary>
        private void EnableChannelByChannelPriority(ChannelTypesEnum channelPriority)
        {
            switch (channelPriority)
            {
                case ChannelTypesEnum.Sim_1:
                    // Bit 0 of a SIM's GSMSettings is its enable bit. CanAlternativeTesting tests
                    // the same bit.
                    ConfigProxy.Configuration.Sims[0].GSMSettings |= 0x01;
                    break;
                case ChannelTypesEnum.Sim_2:
                    ConfigProxy.Configuration.Sims[1].GSMSettings |= 0x01;
                    break;
                case ChannelTypesEnum.LanWifi:
                    // With DozorEnable set, LAN is forced on and the Wi-Fi flag is left as is.
                    // Otherwise both flags get back the values saved when the channel was switched
                    // off.
                    if (((Lun11MConfiguration)ConfigProxy.Configuration).DozorEnable == 1)
                        ConfigProxy.Configuration.Lancom.Enable = 1;
                    else
                    {
                        ConfigProxy.Configuration.Lancom.Enable = _lanEnable;
                        ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Enable = _wifiEnable;
                    }

                    // Clearing the saved copies lets the next DisableChannelByPriority capture
                    // fresh values.
                    _lanEnable = _wifiEnable = 0;

                    // Bit 15 of EnableMON follows the LAN enable flag: set here when LAN ends up
                    // on, and cleared with mask 0xFFFF7FFF when the channel is disabled.
                    if (ConfigProxy.Configuration.Lancom.Enable == 1)
                        ConfigProxy.Configuration.EnableMON |= 0x00008000;
                    break;
                case ChannelTypesEnum.TK17:             
                    ((Lun11MConfiguration)ConfigProxy.Configuration).Tk17Configuration.enabled = 1;
                    break;
            }
        }

        /// <summary>
        /// Takes a raw code byte and casts it to ChannelTypesEnum, so callers pass channel-type
        /// codes, not slot indexes.
        /// </summary>
        private void DisableChannelByPriority(byte channelPriority)
        {
            switch ((ChannelTypesEnum)channelPriority)
            {
                case ChannelTypesEnum.Sim_1:
                    // Mask 0xFE clears only bit 0, leaving the other GSMSettings bits as they
                    // were.
                    ConfigProxy.Configuration.Sims[0].GSMSettings &= 0xFE;
                    break;
                case ChannelTypesEnum.Sim_2:
                    ConfigProxy.Configuration.Sims[1].GSMSettings &= 0xFE;
                    break;
                case ChannelTypesEnum.LanWifi:
                    // A flag is saved only while its saved copy is zero, so a repeated disable
                    // does not overwrite a saved 1 with the 0 written below.
                    if (_lanEnable == 0) _lanEnable = ConfigProxy.Configuration.Lancom.Enable;
                    if (_wifiEnable == 0) _wifiEnable = ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Enable;

                    // Both interfaces are switched off here, so the enable step that follows is
                    // the only way they come back on.
                    ConfigProxy.Configuration.Lancom.Enable = 0;
                    ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Enable = 0;
                    ConfigProxy.Configuration.EnableMON &= 0xFFFF7FFF;
                    break;
                case ChannelTypesEnum.TK17:
                    ((Lun11MConfiguration)ConfigProxy.Configuration).Tk17Configuration.enabled = 0;
                    break;
            }
        }

        /// <summary>
        /// Brings the enable flags in line with the slots: first it disables the handled types
        /// among codes 0-3, then it enables the type in each of slots 0-3. The order matters for
        /// LanWifi. Disabling saves the LAN/Wi-Fi flags before clearing them, and enabling restores
        /// them. For example, Lancom.Enable = 1 with LanWifi in slot 1 is saved, set to 0, then set
        /// back to 1, and bit 15 of EnableMON is set again.
        /// </summary>
        private void UpdateChannelsState()
        {
            // The arguments are code values, not the 0-3 slot indexes used in the loop below.
            DisableChannelByPriority(0);
            DisableChannelByPriority(1);
            DisableChannelByPriority(2);
            DisableChannelByPriority(3);

            // A type removed from every slot stays disabled. If it was LanWifi, its saved flags
            // stay in _lanEnable/_wifiEnable until LanWifi is enabled again.
            for (int i = 0; i < 4; i++)
            {
                EnableChannelByChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[i]);
            }
        }


        //мигание для индикации
        DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Tick counter for the blink. OnTick resets it to 0 when it stops the timer.
        /// </summary>
        int _cntBlinkOn = 0;
        /// <summary>
        /// Each 300 ms tick advances the counter and shows the indicator on odd counts. Ticks 1 to
        /// 5 give true, false, true, false, true. On tick 6 the count passes 5, is reset to 0 and
        /// the timer stops, so the indicator ends at false after about 1.8 s.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            _cntBlinkOn++;
            if (_cntBlinkOn > 5)
            {
                _cntBlinkOn = 0;
                timer.Stop();
            }
            // The property setter raises no notification, so the change is announced explicitly on
            // the next line.
            ColourCommentAltTest = (_cntBlinkOn & 0x01) == 0x01 ? true : false;
            OnPropertyChanged("ColourCommentAltTest");
        }

        private bool _isColour = false;
        /// <summary>
        /// Plain flag with no change notification of its own. OnTick raises it;
        /// EnableAlternatveTesting resets it silently.
        /// </summary>
        public bool ColourCommentAltTest
        {
            get { return _isColour; }
            set { _isColour = value; }
        }

        /// <summary>
        /// Alternating-test switch stored as AltTestingModeEnable. It reads false whenever
        /// CanAlternativeTesting is false, whatever byte is stored.
        /// </summary>
        public bool EnableAlternatveTesting
        {
            get
            {
                // Reading false here keeps a bound checkbox unchecked while the SIM and slot
                // conditions are not met.
                if (!CanAlternativeTesting) return false;

                return ((Lun11MConfiguration)ConfigProxy.Configuration).AltTestingModeEnable == 1;
            }
            set
            {
                // When the conditions are not met, the byte is left unchanged and the blink timer
                // starts instead. Update runs on both paths.
                if (CanAlternativeTesting)
                {
                    ((Lun11MConfiguration)ConfigProxy.Configuration).AltTestingModeEnable = (byte)(value ? 1 : 0);
                    OnPropertyChanged("IsEnableAlternatveTesting");
                    ColourCommentAltTest = false;
                }
                else
                    timer.Start();

                Update();
            }
        }

        /// <summary>
        /// The snapshot is cast with `as`, so a missing or differently typed snapshot reads as
        /// false.
        /// </summary>
        public bool OriginalEnableAlternatveTesting
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originalConfigProxy != null && ((Lun11MConfiguration)originalConfigProxy.Configuration).AltTestingModeEnable == 1;
            }
        }

        /// <summary>
        /// Change flag despite its name: true when the edited switch differs from the snapshot. The
        /// EnableAlternatveTesting setter raises a notification for it.
        /// </summary>
        public bool IsEnableAlternatveTesting
        {
            get { return !OriginalEnableAlternatveTesting.Equals(EnableAlternatveTesting); }
        }

        /// <summary>
        /// Minute view of MainSimBackTout, which is stored in seconds. The setter raises only
        /// IsChangedMainSimBackTout; unlike the test-period setters it does not call RaiseUpdated.
        /// </summary>
        public uint MainSimBackTout
        {
            get
            {
                // The getter has a side effect: a stored value above 1439 minutes (one less than
                // 24*60) is reset to 0 in the configuration before it is returned.
                if (((Lun11MConfiguration)ConfigProxy.Configuration).MainSimBackTout.FromSecondsToMinutes() > 1439)
                {
                    ((Lun11MConfiguration)ConfigProxy.Configuration).MainSimBackTout = 0;
                }

                return ConfigProxy != null ? ((Lun11MConfiguration)ConfigProxy.Configuration).MainSimBackTout.FromSecondsToMinutes() : 0;
            }
            set
            {
                if (ConfigProxy != null) ((Lun11MConfiguration)ConfigProxy.Configuration).MainSimBackTout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedMainSimBackTout");
            }
        }

        /// <summary>
        /// Reads the same field from the snapshot. A missing or differently typed snapshot gives 0.
        /// </summary>
        public uint OriginalMainSimBackTout
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originalConfigProxy != null ? ((Lun11MConfiguration)(originalConfigProxy.Configuration)).MainSimBackTout.FromSecondsToMinutes() : 0;
            }
        }

        public bool IsChangedMainSimBackTout
        {
            get { return !OriginalMainSimBackTout.Equals(MainSimBackTout); } 
        }

        /// <summary>
        /// Minute view of InactSimTestTout, with the same 1439-minute reset on read as
        /// MainSimBackTout. The indexer's TestPeriodNotActiveSim rule validates it.
        /// </summary>
        public uint TestPeriodNotActiveSim
        {
            get
            {
                if (((Lun11MConfiguration)ConfigProxy.Configuration).InactSimTestTout.FromSecondsToMinutes() > 1439)
                {
                    ((Lun11MConfiguration)ConfigProxy.Configuration).InactSimTestTout = 0;
                }

                return ConfigProxy != null ? ((Lun11MConfiguration)ConfigProxy.Configuration).InactSimTestTout.FromSecondsToMinutes() : 0;
            }
            set
            {
                if (ConfigProxy != null) ((Lun11MConfiguration)ConfigProxy.Configuration).InactSimTestTout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedTestPeriodNotActiveSim");
                // RaiseUpdated follows the field write so listeners see the new value.
                RaiseUpdated();
            }
        }

        public uint OriginalTestPeriodNotActiveSim
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originalConfigProxy != null ? ((Lun11MConfiguration)originalConfigProxy.Configuration).InactSimTestTout.FromSecondsToMinutes() : 0;
            }
        }

        public bool IsChangedTestPeriodNotActiveSim
        {
            get { return !OriginalTestPeriodNotActiveSim.Equals(TestPeriodNotActiveSim); }
        }

       /// <summary>
       /// Label of the stored iteration rule. A byte with no entry in ChannelIterationList reads as
       /// G1V1G2V2 without being rewritten; only 0xFF is rewritten.
       /// </summary>
       public string ChannelIterationRule
        {
            get
            {
                string result = string.Empty;
                if (((Lun11MConfiguration)ConfigProxy.Configuration).ChanIterationRule == 0xFF) //по умолчанию при встрече 0xFF - ставим 0
                {
                    ((Lun11MConfiguration)ConfigProxy.Configuration).ChanIterationRule = 0;
                    return Languages.Language.G1V1G2V2;
                }
               
                return !ChannelIterationList.TryGetValue((ChannelRuleEnum)((Lun11MConfiguration)ConfigProxy.Configuration).ChanIterationRule, out result) ? Languages.Language.G1V1G2V2 : result;
            }
            // Stores the rule byte for the given label through FindKeyByValue on
            // ChannelIterationList.
            set
            {
              ((Lun11MConfiguration)ConfigProxy.Configuration).ChanIterationRule = (byte) ChannelIterationList.FindKeyByValue(value);
              OnPropertyChanged("IsChangedChannelIterationRule");
              RaiseUpdated();
            }
        }

        /// <summary>
        /// Unlike the edited getter, this returns an empty string for a missing snapshot or an
        /// unlisted byte, 0xFF included. So a snapshot holding 0xFF compares as changed against the
        /// normalised G1V1G2V2.
        /// </summary>
        public string OriginalChannelIterationRule
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                string result = string.Empty;
                return originalConfigProxy == null ? string.Empty
                    : !ChannelIterationList.TryGetValue((ChannelRuleEnum)((Lun11MConfiguration)originalConfigProxy.Configuration).ChanIterationRule, out result) ? string.Empty 
                    : result;
            }
        }

        public bool IsChangedChannelIterationRule
        {
            get { return !OriginalChannelIterationRule.Equals(ChannelIterationRule); }
        }

        /// <summary>
        /// Inverted byte: MainSimAutoreturnReturn 0 reads as true, any other value as false, and
        /// the setter writes 0 for true. It notifies IsEnableReturnToMainSim, which is this
        /// property's change flag.
        /// </summary>
        public bool MainSimAutoReturn
        {
            get { return ((Lun11MConfiguration)ConfigProxy.Configuration).MainSimAutoreturnReturn == 0; }
            set
            {
                ((Lun11MConfiguration)ConfigProxy.Configuration).MainSimAutoreturnReturn = (byte)(value ? 0 : 1);
                OnPropertyChanged("IsEnableReturnToMainSim");
            }
        }

        public bool OriginalMainSimAutoReturn
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originalConfigProxy != null && ((Lun11MConfiguration)(originalConfigProxy.Configuration)).MainSimAutoreturnReturn == 0;
            }
        }

        public bool IsEnableReturnToMainSim
        {
            get { return !OriginalMainSimAutoReturn.Equals(MainSimAutoReturn); }
        }

        /// <summary>
        /// True only when both SIMs have the GSMSettings enable bit set and at least one GPRS,
        /// Voice or CSD work-settings bit 0 set, and none of the five slots ChannelPrior[0..4]
        /// holds code 2 or 3. For example, SIM 2 enabled but with all three service bits clear
        /// makes cond2 false.
        /// </summary>
        public bool CanAlternativeTesting
        {
            get
            {
                var configuration = ConfigProxy.Configuration;
                var cond1 = (1 == (configuration.Sims[0].GSMSettings & 0x01)) && ((1 == (configuration.Sims[0].GPRS.WorkSettings & 0x01)) || (1 == (configuration.Sims[0].Voice.WorkSettings & 0x01)) || (1 == (configuration.Sims[0].CSD.WorkSettings & 0x01)));
                var cond2 = (1 == (configuration.Sims[1].GSMSettings & 0x01)) && ((1 == (configuration.Sims[1].GPRS.WorkSettings & 0x01)) || (1 == (configuration.Sims[1].Voice.WorkSettings & 0x01)) || (1 == (configuration.Sims[1].CSD.WorkSettings & 0x01)));
                // Slot index 4 is checked too, although only slots 0-3 are editable here.
                // ReloadParam writes None into it.
                var cond3 = !((configuration.ChannelPrior[0] == 2) || (configuration.ChannelPrior[0] == 3));
                var cond4 = !((configuration.ChannelPrior[1] == 2) || (configuration.ChannelPrior[1] == 3));
                var cond5 = !((configuration.ChannelPrior[2] == 2) || (configuration.ChannelPrior[2] == 3));
                var cond6 = !((configuration.ChannelPrior[3] == 2) || (configuration.ChannelPrior[3] == 3));
                var cond7 = !((configuration.ChannelPrior[4] == 2) || (configuration.ChannelPrior[4] == 3));
                return cond1 && cond2 && cond3 && cond4 && cond5 && cond6 && cond7;
             }
        }

        /// <summary>
        /// Byte ritm_enable: 1 reads as true, any other value as false. The setter writes only 1 or
        /// 0.
        /// </summary>
        public bool EnableRitm
        {
            get { return ((Lun11MConfiguration)ConfigProxy.Configuration).ritm_enable == 1; }
            set
            {
                if (value)
                {
                    ((Lun11MConfiguration)ConfigProxy.Configuration).ritm_enable = 1;
                }
                else
                {
                    ((Lun11MConfiguration)ConfigProxy.Configuration).ritm_enable = 0;
                }
                OnPropertyChanged("IsChangedEnableRitm");
            }
        }

        /// <summary>
        /// Reads the snapshot through a cast with `as`; the value is compared with EnableRitm by
        /// IsChangedEnableRitm.
        /// </summary>
        public bool OriginalEnableRitm
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return (((Lun11MConfiguration)originalConfigProxy.Configuration).ritm_enable == 1);
            }
        }

        public bool IsChangedEnableRitm
        {
            get { return !EnableRitm.Equals(OriginalEnableRitm); }
        }

        /// <summary>
        /// Stored as an ASCII byte array. Reading converts it with ToNumericString and strips NUL
        /// padding, so the padding does not count when IsChangedRitmId compares with the snapshot.
        /// </summary>
        public string RitmId
        {
            get { return (((Lun11MConfiguration)ConfigProxy.Configuration).ritmID).ToNumericString().Replace("\0", ""); }
            set
            {
                ((Lun11MConfiguration)ConfigProxy.Configuration).ritmID = value.ToASCIIByteArray();
                OnPropertyChanged("IsChangedRitmId");
            }
        }

        public string OriginalRitmId
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return (((Lun11MConfiguration)originalConfigProxy.Configuration).ritmID).ToNumericString().Replace("\0", "");
            }
        }

        public bool IsChangedRitmId
        {
            get { return !RitmId.Equals(OriginalRitmId); }
        }

        /// <summary>
        /// Reading strips NUL padding and the carriage-return terminator that the setter appends,
        /// so the bound text holds only the password.
        /// </summary>
        public string RitmPass
        {
            get { return (((Lun11MConfiguration)ConfigProxy.Configuration).ritmPass).ToNumericString().Replace("\0", "").Replace("\r",""); }
            set
            {
                var tmp =  value + "\r"; //данное соглашение реализовано в блоке
                // The stored field is replaced by a fresh zero-filled 16-byte array, and at most
                // 16 bytes of the text are copied in. "1234" becomes "1234\r": 5 bytes copied, 11
                // left zero. Text of 16 characters or more fills the array, and the "\r" is cut
                // off.
                var valueArray = tmp.ToASCIIByteArray();
                ((Lun11MConfiguration)ConfigProxy.Configuration).ritmPass = new byte[16];
                Array.Copy(valueArray, 0, ((Lun11MConfiguration)ConfigProxy.Configuration).ritmPass, 0, Math.Min(valueArray.Count(), ((Lun11MConfiguration)ConfigProxy.Configuration).ritmPass.Length)); 
                OnPropertyChanged("IsChangedRitmPass");
            }
        }

        /// <summary>
        /// Applies the same NUL and "\r" stripping to the snapshot so both sides compare as plain
        /// text.
        /// </summary>
        public string OriginalRitmPass
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return (((Lun11MConfiguration)originalConfigProxy.Configuration).ritmPass).ToNumericString().Replace("\0", "").Replace("\r", "");
            }
        }

        public bool IsChangedRitmPass
        {
            get { return !RitmPass.Equals(OriginalRitmPass); }
        }

        /// <summary>
        /// SIM 2 test periods for GPRS, CSD and Voice are minute views over Sims[1] timeouts stored
        /// in seconds. Each setter raises its own IsChanged flag and RaiseUpdated, and the
        /// originals read the snapshot, giving 0 when it is missing.
        /// </summary>
        public uint GprsTestPeriodSim2
        {
            get { return ConfigProxy != null ? (ConfigProxy.Configuration.Sims[1].GPRS.TestTimeout).FromSecondsToMinutes() : 0; }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Sims[1].GPRS.TestTimeout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedGprsTestPeriodSim2");
                RaiseUpdated();
            }
        }

        public uint OriginalGprsTestPeriodSim2
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originalConfigProxy != null ? (originalConfigProxy.Configuration.Sims[1].GPRS.TestTimeout).FromSecondsToMinutes() : 0;
            }
        }

        public bool IsChangedGprsTestPeriodSim2
        {
            get { return !GprsTestPeriodSim2.Equals(OriginalGprsTestPeriodSim2); }
        }

        public uint CsdTestPeriodSim2
        {
            get { return ConfigProxy != null ? (ConfigProxy.Configuration.Sims[1].CSD.TestTimeout).FromSecondsToMinutes() : 0; }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Sims[1].CSD.TestTimeout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedCsdTestPeriodSim2");
                RaiseUpdated();
            }
        }

        public uint OriginalCsdTestPeriodSim2
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originalConfigProxy != null ? (originalConfigProxy.Configuration.Sims[1].CSD.TestTimeout).FromSecondsToMinutes() : 0;
            }
        }

        public bool IsChangedCsdTestPeriodSim2
        {
            get { return !CsdTestPeriodSim2.Equals(OriginalCsdTestPeriodSim2); }
        }

        public uint VoiceTestPeriodSim2
        {
            get { return ConfigProxy != null ? (ConfigProxy.Configuration.Sims[1].Voice.TestTimeout).FromSecondsToMinutes() : 0; }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Sims[1].Voice.TestTimeout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedVoiceTestPeriodSim2");
                RaiseUpdated();
            }
        }

        public uint OriginalVoiceTestPeriodSim2
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originalConfigProxy != null ? (originalConfigProxy.Configuration.Sims[1].Voice.TestTimeout).FromSecondsToMinutes() : 0;
            }
        }

        public bool IsChangedVoiceTestPeriodSim2
        {
            get { return !VoiceTestPeriodSim2.Equals(OriginalVoiceTestPeriodSim2); }
        }

        /// <summary>
        /// SIM 1 counterparts of the SIM 2 periods, overriding the base members and reading Sims[0]
        /// with the same seconds-to-minutes conversion.
        /// </summary>
        public override uint VoiceTestPeriod
        {
            get { return ConfigProxy != null ? (ConfigProxy.Configuration.Sims[0].Voice.TestTimeout).FromSecondsToMinutes() : 0; }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Sims[0].Voice.TestTimeout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedVoiceTestPeriod");
                RaiseUpdated();
            }
        }

        public override uint OriginalVoiceTestPeriod
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originalConfigProxy != null ? (originalConfigProxy.Configuration.Sims[0].Voice.TestTimeout).FromSecondsToMinutes() : 0;
            }
        }

        public override uint GprsTestPeriod
        {
            get { return ConfigProxy != null ? (ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout).FromSecondsToMinutes() : 0; }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedGprsTestPeriod");
                RaiseUpdated();
            }
        }

        public override uint OriginalGprsTestPeriod
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originalConfigProxy != null ? (originalConfigProxy.Configuration.Sims[0].GPRS.TestTimeout).FromSecondsToMinutes() : 0;
            }
        }

        public override uint CsdTestPeriod
        {
            get { return ConfigProxy != null ? (ConfigProxy.Configuration.Sims[0].CSD.TestTimeout).FromSecondsToMinutes() : 0; }
            set
            {
                if (ConfigProxy != null) ConfigProxy.Configuration.Sims[0].CSD.TestTimeout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedCsdTestPeriod");
                RaiseUpdated();
            }
        }

        public override uint OriginalCsdTestPeriod
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originalConfigProxy != null ? (originalConfigProxy.Configuration.Sims[0].CSD.TestTimeout).FromSecondsToMinutes() : 0;
            }
        }

        /// <summary>
        /// TK17 test timeout and first-test delay are minute views over Tk17Configuration fields
        /// stored in seconds; the setters raise only the matching IsChanged flag.
        /// </summary>
        public uint TestTout
        {
            get { return ConfigProxy != null ? (((Lun11MConfiguration)ConfigProxy.Configuration).Tk17Configuration.test_tout).FromSecondsToMinutes() : 0; }
            set
            {
                if (ConfigProxy != null) ((Lun11MConfiguration)ConfigProxy.Configuration).Tk17Configuration.test_tout = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedTestTout");
            }
        }

        public uint OriginalTestTout
        {
            get
            {
                // The snapshot is cast to Lun11MConfigurationProxy here, not
                // Lun11ConfigurationProxy as elsewhere, so any other snapshot type reads as 0.
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return originalConfigProxy != null ? (((Lun11MConfiguration)originalConfigProxy.Configuration).Tk17Configuration.test_tout).FromSecondsToMinutes() : 0;
            }
        }

        public bool IsChangedTestTout
        {
            get { return !TestTout.Equals(OriginalTestTout); }
        }

        public uint FirstTestDelay
        {
            get { return ConfigProxy != null ? (((Lun11MConfiguration)ConfigProxy.Configuration).Tk17Configuration.firstTestDelay).FromSecondsToMinutes() : 0; }
            set
            {
                if (ConfigProxy != null) ((Lun11MConfiguration)ConfigProxy.Configuration).Tk17Configuration.firstTestDelay = value.FromMinutesToSeconds();
                OnPropertyChanged("IsChangedFirstTestDelay");
            }
        }

        public uint OriginalFirstTestDelay
        {
            get
            {
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return originalConfigProxy != null ? (((Lun11MConfiguration)originalConfigProxy.Configuration).Tk17Configuration.firstTestDelay).FromSecondsToMinutes() : 0;
            }
        }

        public bool IsChangedFirstTestDelay
        {
            get { return !FirstTestDelay.Equals(OriginalFirstTestDelay); }
        }

        /// <summary>
        /// Slot 0 label. Setting a label moves that channel into the slot; setting "" clears slots
        /// 0-3 together, since every slot after a cleared one is cleared too. Either way
        /// UpdateChannelsState realigns the enable flags and the other three option lists are
        /// announced.
        /// </summary>
        public override string FirstChannelPriority
        {
            get { return GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[0]); }
            set
            {
                string valueBeforeChanging = GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[0]);

                // An unchanged or null value leaves the configuration, flags and lists untouched.
                if (valueBeforeChanging == value) return;
                if (value == null) return;
                if (!string.IsNullOrEmpty(value))
                {
                    // FindKeyByValue maps the chosen label back to its code, so labels must stay
                    // unique within _channelTypes.
                    var channel = _channelTypes.FindKeyByValue(value);
                    if (ConfigProxy != null)
                    { 
                        ConfigProxy.Configuration.ChannelPrior[0] = (byte)channel;

                        // The label now held by slot 0 leaves the other slots' backing lists.
                        RemoveChannelPriorityFromList(value, _secondChannelTypesList);
                        RemoveChannelPriorityFromList(value, _thirdChannelTypesList);
                        RemoveChannelPriorityFromList(value, _fourthChannelTypesList);
                    }
                }
                else
                {
                    if (ConfigProxy != null)
                    {
                        // Clearing slot 0 writes None into all four slots. For example, Sim_1,
                        // Sim_2, LanWifi, None becomes None in every slot, and UpdateChannelsState
                        // then enables nothing.
                        SetChannelPriorityToDummy(new int[] { 0, 1, 2, 3} );

                        // Only the label slot 0 held before the change goes back into the other
                        // lists.
                        AddChannelPriorityToList(valueBeforeChanging, _secondChannelTypesList);
                        AddChannelPriorityToList(valueBeforeChanging, _thirdChannelTypesList);
                        AddChannelPriorityToList(valueBeforeChanging, _fourthChannelTypesList);
                    }
                }
                // Runs after the slot bytes are written, so the enable pass reads the new
                // priorities.
                UpdateChannelsState();

                // The list getters rebuild from the slots, so these notifications make bound
                // controls show the new free labels. Slot 0's own list is not announced.
                OnPropertyChanged(@"SecondChannelTypesList");
                OnPropertyChanged(@"ThirdChannelTypesList");
                OnPropertyChanged(@"FourthChannelTypesList");
                RaiseUpdated();
            }
        }

        /// <summary>
        /// Snapshot label for slot 0. It stays empty without a snapshot or map, and is null when
        /// the snapshot code has no entry, because TryGetValue then sets null.
        /// </summary>
        public override string OriginalFirstChannelPriority
        {
            get
            {
                var result = string.Empty;
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                if (originalConfigProxy != null && _channelTypes != null) _channelTypes.TryGetValue((ChannelTypesEnum)originalConfigProxy.Configuration.ChannelPrior[0], out result);

                return result;
            }
        }

        /// <summary>
        /// Slot 1 works like slot 0, except that clearing it writes None into slots 1-3 and leaves
        /// slot 0 alone.
        /// </summary>
        public override string SecondChannelPriority
        {
            get { return GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[1]); }
            set
            {
                string valueBeforeChanging = GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[1]);

                if (valueBeforeChanging == value) return;
                if (value == null) return;
                if (!string.IsNullOrEmpty(value))
                {
                    var channel = _channelTypes.FindKeyByValue(value);
                    if (ConfigProxy != null)
                    {
                        ConfigProxy.Configuration.ChannelPrior[1] = (byte)channel;

                        RemoveChannelPriorityFromList(value, _firstChannelTypesList);
                        RemoveChannelPriorityFromList(value, _thirdChannelTypesList);
                        RemoveChannelPriorityFromList(value, _fourthChannelTypesList);
                    }
                }
                else
                {
                    if (ConfigProxy != null)
                    {
                        SetChannelPriorityToDummy(new int[] { 1, 2, 3});
                        AddChannelPriorityToList(valueBeforeChanging, _firstChannelTypesList);
                        AddChannelPriorityToList(valueBeforeChanging, _thirdChannelTypesList);
                        AddChannelPriorityToList(valueBeforeChanging, _fourthChannelTypesList);
                    }
                }
                UpdateChannelsState();

                OnPropertyChanged(@"FirstChannelTypesList");
                OnPropertyChanged(@"ThirdChannelTypesList");
                OnPropertyChanged(@"FourthChannelTypesList");
                RaiseUpdated();
            }
        }

        public override string OriginalSecondChannelPriority
        {
            get 
            {
                var result = string.Empty;
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                if (originalConfigProxy != null && _channelTypes != null) _channelTypes.TryGetValue((ChannelTypesEnum)originalConfigProxy.Configuration.ChannelPrior[1], out result);

                return result;
            }
        }

        /// <summary>
        /// Slot 2 works like slot 0, except that clearing it writes None into slots 2 and 3 only.
        /// </summary>
        public override string ThirdChannelPriority
        {
            get
            {
                return GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[2]);
            }

            set
            {
                string valueBeforeChanging = GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[2]);

                if (valueBeforeChanging == value) return;
                if (value == null) return;
                if (!string.IsNullOrEmpty(value))
                {
                    var channel = _channelTypes.FindKeyByValue(value);
                    if (ConfigProxy != null)
                    {
                        ConfigProxy.Configuration.ChannelPrior[2] = (byte)channel;

                        RemoveChannelPriorityFromList(value, _firstChannelTypesList);
                        RemoveChannelPriorityFromList(value, _secondChannelTypesList);
                        RemoveChannelPriorityFromList(value, _fourthChannelTypesList);
                    }
                }
                else
                {
                    if (ConfigProxy != null)
                    {
                        SetChannelPriorityToDummy(new int[] { 2, 3 });
                        AddChannelPriorityToList(valueBeforeChanging, _firstChannelTypesList);
                        AddChannelPriorityToList(valueBeforeChanging, _secondChannelTypesList);
                        AddChannelPriorityToList(valueBeforeChanging, _fourthChannelTypesList);
                    }
                }
                UpdateChannelsState();

                OnPropertyChanged(@"FirstChannelTypesList");
                OnPropertyChanged(@"SecondChannelTypesList");
                OnPropertyChanged(@"FourthChannelTypesList");
                RaiseUpdated();
            }
        }

        public override string OriginalThirdChannelPriority
        {
            get
            {
                var result = string.Empty;
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                if (originalConfigProxy != null && _channelTypes != null) _channelTypes.TryGetValue((ChannelTypesEnum)originalConfigProxy.Configuration.ChannelPrior[2], out result);

                return result;
            }
        }

        /// <summary>
        /// Slot 3 has no base member to override. Clearing it writes None into slot 3 alone.
        /// </summary>
        public string FourthChannelPriority
        {
            get { return GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[3]); }
            set
            {
                string valueBeforeChanging = GetChannelPriority((ChannelTypesEnum)ConfigProxy.Configuration.ChannelPrior[3]);

                if (valueBeforeChanging == value) return;
                if (value == null) return;
                if (!string.IsNullOrEmpty(value))
                {
                    var channel = _channelTypes.FindKeyByValue(value);
                    if (ConfigProxy != null)
                    {
                        ConfigProxy.Configuration.ChannelPrior[3] = (byte)channel;

                        RemoveChannelPriorityFromList(value, _firstChannelTypesList);
                        RemoveChannelPriorityFromList(value, _secondChannelTypesList);
                        RemoveChannelPriorityFromList(value, _thirdChannelTypesList);

                    }
                }
                else
                {
                    if (ConfigProxy != null)
                    {
                        SetChannelPriorityToDummy(new int[] { 3 });

                        AddChannelPriorityToList(valueBeforeChanging, _firstChannelTypesList);
                        AddChannelPriorityToList(valueBeforeChanging, _secondChannelTypesList);
                        AddChannelPriorityToList(valueBeforeChanging, _thirdChannelTypesList);
                    }
                }
                UpdateChannelsState();

                OnPropertyChanged(@"FirstChannelTypesList");
                OnPropertyChanged(@"SecondChannelTypesList");
                OnPropertyChanged(@"ThirdChannelTypesList");
                RaiseUpdated();
            }
        }

        public string OriginalFourthChannelPriority
        {
            get
            {
                var result = string.Empty;
                var originalConfigProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                if (originalConfigProxy != null && _channelTypes != null) _channelTypes.TryGetValue((ChannelTypesEnum)originalConfigProxy.Configuration.ChannelPrior[3], out result);

                return result;
            }
        }

        /// <summary>
        /// Compares the current slot 3 label with the snapshot's; Equals is called on the current
        /// label.
        /// </summary>
        public bool IsChangedFourthChannelPriority
        {
            get { return !FourthChannelPriority.Equals(OriginalFourthChannelPriority); }
        }

        /// <summary>
        /// Reset hook for the fifth slot, index 4, which none of the editable properties here
        /// write.
        /// </summary>
        public override void ReloadParam()
        {
            var configProxy = _model as Lun11ConfigurationProxy;
            if (configProxy != null)
            {
                configProxy.Configuration.ChannelPrior[4] = (int) ChannelTypesEnum.None;
                // Default_Dummy_TestTimeout is cast to uint as a minute count and stored in
                // seconds, the unit used by the other timeouts.
                configProxy.Configuration.ChannelTout[4] = ((uint)Lun11MStrings.Default_Dummy_TestTimeout).FromMinutesToSeconds();
            }
        }
      
        #region IDataErrorInfo

        /// <summary>
        /// Per-field validation for binding. It returns null when the field is valid, otherwise a
        /// localized message. Checks run in order and each match overwrites returnStr, so the last
        /// failing rule for a column wins.
        /// </summary>
        public new string this[string columnName]
        {
            get
            {
                string error = @Language.PeriodTestingSim1LessSim2;
                string returnStr = null;
                
                // In alternating mode the rules compare the two SIMs and depend only on the code
                // in slot 0: codes 0 and 1 choose the direction, and any other code skips the
                // SIM-pair checks.
                if (((Lun11MConfiguration)ConfigProxy.Configuration).AltTestingModeEnable != 0) //доп.условия в случае с чередованием
                {
                    // With code 0 in slot 0, SIM 1's GPRS timeout must be strictly below SIM 2's.
                    // For example, 600 and 600 fails, and 300 and 600 passes. The block below
                    // applies the reverse order for code 1 and reports the same message.
                    if (columnName == @"GprsTestPeriod" || columnName == @"GprsTestPeriodSim2")
                        if (ConfigProxy.Configuration.ChannelPrior[0] == 0
                            && ((ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout > ConfigProxy.Configuration.Sims[1].GPRS.TestTimeout) ||
                               (ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout == ConfigProxy.Configuration.Sims[1].GPRS.TestTimeout)
                               )
                            )
                        {
                            returnStr = error;
                        }

                    if (columnName == @"GprsTestPeriod" || columnName == @"GprsTestPeriodSim2")
                        if (ConfigProxy.Configuration.ChannelPrior[0] == 1
                            && ((ConfigProxy.Configuration.Sims[1].GPRS.TestTimeout > ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout) ||
                            (ConfigProxy.Configuration.Sims[1].GPRS.TestTimeout == ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout)
                            )
                        )
                        {
                            returnStr = error;
                        }

                    if (columnName == @"VoiceTestPeriod" || columnName == @"VoiceTestPeriodSim2")
                        if (ConfigProxy.Configuration.ChannelPrior[0] == 0
                            && ((ConfigProxy.Configuration.Sims[0].Voice.TestTimeout > ConfigProxy.Configuration.Sims[1].Voice.TestTimeout) ||
                            (ConfigProxy.Configuration.Sims[0].Voice.TestTimeout == ConfigProxy.Configuration.Sims[1].Voice.TestTimeout)
                            )
                        )
                        {
                            returnStr = error;
                        }

                    if (columnName == @"VoiceTestPeriod" || columnName == @"VoiceTestPeriodSim2")
                        if (ConfigProxy.Configuration.ChannelPrior[0] == 1
                            && ((ConfigProxy.Configuration.Sims[1].Voice.TestTimeout > ConfigProxy.Configuration.Sims[0].Voice.TestTimeout) ||
                            (ConfigProxy.Configuration.Sims[1].Voice.TestTimeout == ConfigProxy.Configuration.Sims[0].Voice.TestTimeout)
                            )
                        )
                        {
                            returnStr = error;
                        }

                    if (columnName == @"CsdTestPeriod" || columnName == @"CsdTestPeriodSim2")
                        if (ConfigProxy.Configuration.ChannelPrior[0] == 0
                            && ((ConfigProxy.Configuration.Sims[0].CSD.TestTimeout > ConfigProxy.Configuration.Sims[1].CSD.TestTimeout) ||
                            (ConfigProxy.Configuration.Sims[0].CSD.TestTimeout == ConfigProxy.Configuration.Sims[1].CSD.TestTimeout))
                        )
                        {
                            returnStr = error;
                        }

                    if (columnName == @"CsdTestPeriod" || columnName == @"CsdTestPeriodSim2")
                        if (ConfigProxy.Configuration.ChannelPrior[0] == 1
                            && ((ConfigProxy.Configuration.Sims[1].CSD.TestTimeout > ConfigProxy.Configuration.Sims[0].CSD.TestTimeout) ||
                            (ConfigProxy.Configuration.Sims[1].CSD.TestTimeout == ConfigProxy.Configuration.Sims[0].CSD.TestTimeout))
                        )
                        {
                            returnStr = error;
                        }

                    // The inactive-SIM period must exceed every test timeout of the other SIM:
                    // Sims[1] when slot 0 holds code 0, Sims[0] when it holds code 1. A zero
                    // period, or any other code, which leaves the list empty, skips the check.
                    if (columnName == @"TestPeriodNotActiveSim")
                    {
                        var list = new List<uint>();
                        if (ConfigProxy.Configuration.ChannelPrior[0] == 0)
                        {
                            list.Clear();
                            list.Add(ConfigProxy.Configuration.Sims[1].Voice.TestTimeout);
                            list.Add(ConfigProxy.Configuration.Sims[1].CSD.TestTimeout);
                            list.Add(ConfigProxy.Configuration.Sims[1].GPRS.TestTimeout);
                        }
                        if (ConfigProxy.Configuration.ChannelPrior[0] == 1)
                        {
                            list.Clear();
                            list.Add(ConfigProxy.Configuration.Sims[0].Voice.TestTimeout);
                            list.Add(ConfigProxy.Configuration.Sims[0].CSD.TestTimeout);
                            list.Add(ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout);
                        }
                        // Compared in seconds: if the period converts to 600 seconds and the
                        // largest service timeout is 600, the check fails, because equal counts as
                        // too large.
                        if ((TestPeriodNotActiveSim != 0) && (list.Count > 0) && ((list.Max() > TestPeriodNotActiveSim.FromMinutesToSeconds()) || (list.Max() == TestPeriodNotActiveSim.FromMinutesToSeconds())) )
                        {
                            returnStr = Language
                                .PeriodTestingInactiveSimMustBe0;
                        }
                    }
                }
                else //если НЕ чередование
                {
                    // Without alternating testing, each SIM's GPRS timeout must not exceed its
                    // Voice or CSD timeout; equal values pass.
                    if (columnName == @"VoiceTestPeriod" || columnName == @"GprsTestPeriod")
                        if (ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout > ConfigProxy.Configuration.Sims[0].Voice.TestTimeout)
                            returnStr = Language.PeriodTestingVoiceGreaterGPRS;

                    if (columnName == @"VoiceTestPeriodSim2" || columnName == @"GprsTestPeriodSim2")
                        if (ConfigProxy.Configuration.Sims[1].GPRS.TestTimeout > ConfigProxy.Configuration.Sims[1].Voice.TestTimeout)
                            returnStr = Language.PeriodTestingVoiceGreaterGPRS;

                    // For the GprsTestPeriod column both the Voice and CSD rules run, so if both
                    // fail the CSD message is returned.
                    if (columnName == @"CsdTestPeriod" || columnName == @"GprsTestPeriod")
                        if (ConfigProxy.Configuration.Sims[0].GPRS.TestTimeout > ConfigProxy.Configuration.Sims[0].CSD.TestTimeout)
                            returnStr = Language.PeriodTestingCSDGreaterGPRS;

                    if (columnName == @"CsdTestPeriodSim2" || columnName == @"GprsTestPeriodSim2")
                        if (ConfigProxy.Configuration.Sims[1].GPRS.TestTimeout > ConfigProxy.Configuration.Sims[1].CSD.TestTimeout)
                            returnStr = Language.PeriodTestingCSDGreaterGPRS;
                }

                return returnStr;
            }
        }

        #endregion

        /// <summary>
        /// Every check in the indexer requires a non-empty column name, so this returns null,
        /// though the indexer still reads the configuration first.
        /// </summary>
        public new string Error
        {
            get { return this[""]; }
        }

        /// <summary>
        /// True only when the model is a Lun11MConfigurationProxy and its AltTestingModeEnable byte
        /// is not 1; any other model type reads false.
        /// </summary>
        public bool IsNotAlternativeTesting
        {
            get
            {
                var configProxy = _model as Lun11MConfigurationProxy;
                return configProxy != null && !(((Lun11MConfiguration)configProxy.Configuration).AltTestingModeEnable == 1);
            }
        }
    }
}
