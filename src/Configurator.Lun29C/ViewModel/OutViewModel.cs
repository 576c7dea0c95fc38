/*
 * Exposes one numbered output of a Lun29C configuration as bindable properties: PM number, LED
 * group bits, zone, output type, two timeouts and an SMS text. Each property reads and writes the
 * shared configuration through ConfigProxy. Each Original* counterpart reads the same field from
 * ConfigProxyOrig, and each IsChanged* flag compares the two. The SJumpers value decides which PM
 * numbers, group checkboxes and output types are offered. Reading Type also refreshes the timeout
 * notifications, IsForbiddenOut and the group-check flags, so the view's binding of Type drives
 * those dependent states. The IDataErrorInfo indexer validates the two timeout fields.
 */
using Languages;
using NorbeRex.Lun29C.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace NorbeRex.Lun29C.ViewModel
{
    /// <summary>
    /// Each instance is tied to one output index given at construction, and every per-output array
    /// is indexed with it.
    /// </summary>
    public class OutViewModel : DecoratorViewModelBase, IDataErrorInfo
    {
        #region
        /// <summary>
        /// Maps the stored type byte to its localized label. Reads use TryGetValue and writes use
        /// KeyByValue to turn the label back into a byte, so the labels must stay distinct.
        /// </summary>
        private Dictionary<byte, string> _outTypes;
        /// <summary>
        /// Zero-based output index. Number exposes it one-based, and Number - 1 elsewhere is the
        /// same value.
        /// </summary>
        protected readonly int _number;
        private Lun29CConfigurationProxy ConfigProxy
        {
            // The `as` cast yields null when the model is not a Lun29CConfigurationProxy. Only
            // some members below check for that.
            get { return _model as Lun29CConfigurationProxy; }
        }

        /// <summary>
        /// The unmodified configuration that every IsChanged* property compares against.
        /// </summary>
        private Lun29CConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy; }
        }

        /// <summary>
        /// Null when ConfigProxy is null; the Zone getter relies on that to return 0.
        /// </summary>
        private OutConfiguration[] _outsConfigurations
        {
            get { return ConfigProxy != null ? ConfigProxy.Configuration.Outs : null; }
        }
        #endregion

        #region Number
        /// <summary>
        /// One-based for display, e.g. _number 0 gives 1.
        /// </summary>
        public int Number { get { return _number + 1; } }
        #endregion

        #region Types
        public List<string> Types { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// num is the zero-based output index. model is typed as the base proxy, so ConfigProxy is
        /// non-null only if it is the derived type.
        /// </summary>
        public OutViewModel(BaseLun29CConfigurationProxy model, int num)
            : base(model)
        {
            _number = num;
            _outTypes = new Dictionary<byte, string>()
            {
                { 0x00 ,Language.NotUsed },
                { 0x01 ,Language.OutRemoteLED_1 },
                { 0x02 ,Language.OutPcnControl_2 },
                { 0x03 ,Language.OutArmed_3 },
                { 0x04 ,Language.OutArmingDisarmingPulse }
            };
            // Starts with all five labels; Update may then narrow the list depending on SJumpers.
            Types = new List<string>(_outTypes.Values); 
            // Runs once here so the type filtering and bindings apply before the view first reads
            // anything.
            Update();
        }
        #endregion

        #region NumPm
        private List<string> _numPmList;

        /// <summary>
        /// The getter rebuilds the list on every read, so it always reflects the current SJumpers,
        /// OutsPGM, PSpgm values and the other output's PM choice.
        /// </summary>
        public List<string> NumPmList
        {
            get
            {
                RefreshNumPmList();
                return _numPmList;
            }
            private set
            {
                _numPmList = value;
            }
        }

        private void RefreshNumPmList()
        {
            // The default of 10 also covers SJumpers values the switch does not list, such as
            // 0x20.
            int maxNumPm = 10;
            switch (ConfigProxy.Configuration.SJumpers)
            {
                case 0x00:
                    maxNumPm = 10;
                    break;
                case 0x01:
                    maxNumPm = 4;
                    break;
                case 0x02:
                    maxNumPm = 7;
                    break;
                case 0x03:
                    maxNumPm = 18;
                    break;
            }
            // Produces the strings "1" to maxNumPm; entries are then removed as unavailable.
            _numPmList = new List<string>(Enumerable.Range(1, maxNumPm).Select(x => x.ToString()).ToList());

            // mainNumPM holds a zero-based PM index per output. Output 0 drops the PM chosen by
            // output 1 and vice versa, so the two outputs cannot select the same PM.
            var remoteNumPm1 = ConfigProxy.Configuration.mainNumPM[0];
            var remoteNumPm2 = ConfigProxy.Configuration.mainNumPM[1];
            //remove busy pms
            for (int i = 0; i < maxNumPm; i++)
            {
                // Shift binds tighter than &, so this tests bit i of OutsPGM; a set bit marks PM
                // i+1 as busy. Example: OutsPGM 0b101 removes "1" and "3".
                if ((ConfigProxy.Configuration.OutsPGM & 1 << i) != 0)
                {
                    _numPmList.Remove((i + 1).ToString());
                }
                if (_number == 0 && remoteNumPm2 == i)
                {
                    _numPmList.Remove((i + 1).ToString());
                }
                if (_number == 1 && remoteNumPm1 == i)
                {
                    _numPmList.Remove((i + 1).ToString());
                }
            }
            // Runs only for SJumpers 0x01, 0x02 and 0x03. In that case, each of the first five PMs
            // with a nonzero PSpgmOn or PSpgmOff entry is removed too, e.g. PSpgmOff[2] = 5
            // removes "3". Removing a string already gone leaves the list unchanged.
            if (maxNumPm != 10)
                for (int i = 0; i < 5; i++)
                {
                    var pSpgmOn = ConfigProxy.Configuration.PSpgmOn[i];
                    var pSpgmOff = ConfigProxy.Configuration.PSpgmOff[i];
                    if (pSpgmOn > 0 || pSpgmOff > 0)
                    {
                        _numPmList.Remove((i + 1).ToString());
                    }
                }
        }


        /// <summary>
        /// False only when SJumpers is exactly 0x20.
        /// </summary>
        public bool EnableNumPm { get { return ConfigProxy.Configuration.SJumpers != 0x20; } }


        public event EventHandler<GenericEventArgs<int>> EventNumPmChanged;
        public string NumPm
        {
            get
            {
                // Stored zero-based and shown one-based: a stored 3 reads as "4".
                return (ConfigProxy.Configuration.mainNumPM[_number] + 1).ToString();
            }
            set
            {
                // int.Parse throws on non-numeric text. "4" stores 3. Listeners then receive the
                // zero-based output index so they can react to the new selection.
                ConfigProxy.Configuration.mainNumPM[_number] = (byte)(int.Parse(value) - 1);
                OnPropertyChanged("IsChangedNumPm");
                if (EventNumPmChanged != null) EventNumPmChanged("123", new GenericEventArgs<int>(Number - 1));
            }
        }

        /// <summary>
        /// Same one-based conversion as NumPm, applied to the original configuration.
        /// </summary>
        public string OriginalNumPm
        {
            get
            {
                return (ConfigProxyOrig.Configuration.mainNumPM[_number] + 1).ToString();
            }
        }

        public bool IsChangedNumPm
        {
            get
            {
                // Compares the one-based text forms of current and original.
                return !NumPm.Equals(OriginalNumPm);
            }
        }
        #endregion

        #region GroupFields
        /// <summary>
        /// pgmLedGroups[_number] is a bitmask where bit n stands for group n+1. Example: mask 0x5
        /// makes Group1 and Group3 true. Groups 1 to 16 use bits 0 to 15.
        /// </summary>
        private bool GetGroupValue(int groupNumber)
        {
            return (ConfigProxy.Configuration.pgmLedGroups[_number] & (1u << groupNumber)) > 0;
        }

        /// <summary>
        /// OR sets and AND-NOT clears only the chosen bit, leaving the others intact. Example:
        /// clearing bit 2 of 0x5 leaves 0x1.
        /// </summary>
        private void SetGroupValue(byte groupNumber, bool value)
        {
            if (value)
            {
                ConfigProxy.Configuration.pgmLedGroups[_number] |= 1u << groupNumber;
            }
            else
            {
                ConfigProxy.Configuration.pgmLedGroups[_number] &= ~(1u << groupNumber);
            }
        }

        private bool GetOriginalGroupValue(int groupNumber)
        {
            // Returns false when there is no original configuration, unlike GetGroupValue.
            return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.pgmLedGroups[_number] & (1u << groupNumber)) > 0;
        }

        /// <summary>
        /// Every GroupN below follows this pattern on bit N-1. Its setter raises only
        /// IsChangedGroupN, and OriginalGroupN and IsChangedGroupN compare against the original
        /// mask.
        /// </summary>
        public bool Group1
        {
            get
            {
                return GetGroupValue(0);
            }
            set
            {
                SetGroupValue(0, value);
                OnPropertyChanged("IsChangedGroup1");
            }
        }
        public bool OriginalGroup1
        {
            get
            {
                return GetOriginalGroupValue(0);
            }
        }
        public bool IsChangedGroup1
        {
            get
            {
                return !Group1.Equals(OriginalGroup1);
            }
        }

        public bool Group2
        {
            get
            {
                return GetGroupValue(1);
            }
            set
            {
                SetGroupValue(1, value);
                OnPropertyChanged("IsChangedGroup2");
            }
        }
        public bool OriginalGroup2
        {
            get
            {
                return GetOriginalGroupValue(1);
            }
        }
        public bool IsChangedGroup2
        {
            get
            {
                return !Group2.Equals(OriginalGroup2);
            }
        }

        public bool Group3
        {
            get
            {
                return GetGroupValue(2);
            }
            set
            {
                SetGroupValue(2, value);
                OnPropertyChanged("IsChangedGroup3");
            }
        }
        public bool OriginalGroup3
        {
            get
            {
                return GetOriginalGroupValue(2);
            }
        }
        public bool IsChangedGroup3
        {
            get
            {
                return !Group3.Equals(OriginalGroup3);
            }
        }

        public bool Group4
        {
            get
            {
                return GetGroupValue(3);
            }
            set
            {
                SetGroupValue(3, value);
                OnPropertyChanged("IsChangedGroup4");
            }
        }
        public bool OriginalGroup4
        {
            get
            {
                return GetOriginalGroupValue(3);
            }
        }
        public bool IsChangedGroup4
        {
            get
            {
                return !Group4.Equals(OriginalGroup4);
            }
        }

        public bool Group5
        {
            get
            {
                return GetGroupValue(4);
            }
            set
            {
                SetGroupValue(4, value);
                OnPropertyChanged("IsChangedGroup5");
            }
        }
        public bool OriginalGroup5
        {
            get
            {
                return GetOriginalGroupValue(4);
            }
        }
        public bool IsChangedGroup5
        {
            get
            {
                return !Group5.Equals(OriginalGroup5);
            }
        }

        public bool Group6
        {
            get
            {
                return GetGroupValue(5);
            }
            set
            {
                SetGroupValue(5, value);
                OnPropertyChanged("IsChangedGroup6");
            }
        }
        public bool OriginalGroup6
        {
            get
            {
                return GetOriginalGroupValue(5);
            }
        }
        public bool IsChangedGroup6
        {
            get
            {
                return !Group6.Equals(OriginalGroup6);
            }
        }

        public bool Group7
        {
            get
            {
                return GetGroupValue(6);
            }
            set
            {
                SetGroupValue(6, value);
                OnPropertyChanged("IsChangedGroup7");
            }
        }
        public bool OriginalGroup7
        {
            get
            {
                return GetOriginalGroupValue(6);
            }
        }
        public bool IsChangedGroup7
        {
            get
            {
                return !Group7.Equals(OriginalGroup7);
            }
        }

        public bool Group8
        {
            get
            {
                return GetGroupValue(7);
            }
            set
            {
                SetGroupValue(7, value);
                OnPropertyChanged("IsChangedGroup8");
            }
        }
        public bool OriginalGroup8
        {
            get
            {
                return GetOriginalGroupValue(7);
            }
        }
        public bool IsChangedGroup8
        {
            get
            {
                return !Group8.Equals(OriginalGroup8);
            }
        }

        public bool Group9
        {
            get
            {
                return GetGroupValue(8);
            }
            set
            {
                SetGroupValue(8, value);
                OnPropertyChanged("IsChangedGroup9");
            }
        }
        public bool OriginalGroup9
        {
            get
            {
                return GetOriginalGroupValue(8);
            }
        }
        public bool IsChangedGroup9
        {
            get
            {
                return !Group9.Equals(OriginalGroup9);
            }
        }

        public bool Group10
        {
            get
            {
                return GetGroupValue(9);
            }
            set
            {
                SetGroupValue(9, value);
                OnPropertyChanged("IsChangedGroup10");
            }
        }
        public bool OriginalGroup10
        {
            get
            {
                return GetOriginalGroupValue(9);
            }
        }
        public bool IsChangedGroup10
        {
            get
            {
                return !Group10.Equals(OriginalGroup10);
            }
        }

        public bool Group11
        {
            get
            {
                return GetGroupValue(10);
            }
            set
            {
                SetGroupValue(10, value);
                OnPropertyChanged("IsChangedGroup11");
            }
        }
        public bool OriginalGroup11
        {
            get
            {
                return GetOriginalGroupValue(10);
            }
        }
        public bool IsChangedGroup11
        {
            get
            {
                return !Group11.Equals(OriginalGroup11);
            }
        }

        public bool Group12
        {
            get
            {
                return GetGroupValue(11);
            }
            set
            {
                SetGroupValue(11, value);
                OnPropertyChanged("IsChangedGroup12");
            }
        }
        public bool OriginalGroup12
        {
            get
            {
                return GetOriginalGroupValue(11);
            }
        }
        public bool IsChangedGroup12
        {
            get
            {
                return !Group12.Equals(OriginalGroup12);
            }
        }

        public bool Group13
        {
            get
            {
                return GetGroupValue(12);
            }
            set
            {
                SetGroupValue(12, value);
                OnPropertyChanged("IsChangedGroup13");
            }
        }
        public bool OriginalGroup13
        {
            get
            {
                return GetOriginalGroupValue(12);
            }
        }
        public bool IsChangedGroup13
        {
            get
            {
                return !Group13.Equals(OriginalGroup13);
            }
        }

        public bool Group14
        {
            get
            {
                return GetGroupValue(13);
            }
            set
            {
                SetGroupValue(13, value);
                OnPropertyChanged("IsChangedGroup14");
            }
        }
        public bool OriginalGroup14
        {
            get
            {
                return GetOriginalGroupValue(13);
            }
        }
        public bool IsChangedGroup14
        {
            get
            {
                return !Group14.Equals(OriginalGroup14);
            }
        }

        public bool Group15
        {
            get
            {
                return GetGroupValue(14);
            }
            set
            {
                SetGroupValue(14, value);
                OnPropertyChanged("IsChangedGroup15");
            }
        }
        public bool OriginalGroup15
        {
            get
            {
                return GetOriginalGroupValue(14);
            }
        }
        public bool IsChangedGroup15
        {
            get
            {
                return !Group15.Equals(OriginalGroup15);
            }
        }

        public bool Group16
        {
            get
            {
                return GetGroupValue(15);
            }
            set
            {
                SetGroupValue(15, value);
                OnPropertyChanged("IsChangedGroup16");
            }
        }
        public bool OriginalGroup16
        {
            get
            {
                return GetOriginalGroupValue(15);
            }
        }
        public bool IsChangedGroup16
        {
            get
            {
                return !Group16.Equals(OriginalGroup16);
            }
        }
        #endregion

        #region IsGroupCheck
        /// <summary>
        /// Plain auto-properties with no notification. GetGroupCheck assigns them and then raises
        /// their change events itself.
        /// </summary>
        public bool IsGroupCheck1 { get; set; }
        public bool IsGroupCheck2 { get; set; }
        public bool IsGroupCheck3 { get; set; }
        public bool IsGroupCheck4 { get; set; }
        public bool IsGroupCheck5 { get; set; }
        public bool IsGroupCheck6 { get; set; }
        public bool IsGroupCheck7 { get; set; }
        public bool IsGroupCheck8 { get; set; }
        public bool IsGroupCheck9 { get; set; }
        public bool IsGroupCheck10 { get; set; }
        public bool IsGroupCheck11 { get; set; }
        public bool IsGroupCheck12 { get; set; }
        public bool IsGroupCheck13 { get; set; }
        public bool IsGroupCheck14 { get; set; }
        public bool IsGroupCheck15 { get; set; }
        public bool IsGroupCheck16 { get; set; }

        /// <summary>
        /// Only types 0x01, 0x03 and 0x04 enable checkboxes, and SJumpers picks how many: 8 for
        /// 0x00 and 0x20, 4 for 0x01, 2 for 0x02 and 0x04, 16 for 0x03. Each case assigns only the
        /// flags it lists, and others keep their prior values; an unlisted SJumpers changes none.
        /// Any other type clears all sixteen.
        /// </summary>
        private void GetGroupCheck(byte type)
        {
            if (type == 0x01 || type == 0x03 || type == 0x04)
                switch (ConfigProxy.Configuration.SJumpers)
                {
                    case 0x0:
                    case 0x20:
                        IsGroupCheck1 = IsGroupCheck2 = IsGroupCheck3 = IsGroupCheck4 = IsGroupCheck5 = IsGroupCheck6 = IsGroupCheck7 = IsGroupCheck8 = true;
                        break;
                    case 0x01:
                        IsGroupCheck1 = IsGroupCheck2 = IsGroupCheck3 = IsGroupCheck4 = true;
                        IsGroupCheck5 = IsGroupCheck6 = IsGroupCheck7 = IsGroupCheck8 = false;
                        break;
                    case 0x02:
                    case 0x04:
                        IsGroupCheck1 = IsGroupCheck2 = true;
                        IsGroupCheck3 = IsGroupCheck4 = IsGroupCheck5 = IsGroupCheck6 = IsGroupCheck7 = IsGroupCheck8 = false;
                        break;
                    case 0x03:
                        IsGroupCheck1 = IsGroupCheck2 = IsGroupCheck3 = IsGroupCheck4 = true;
                        IsGroupCheck5 = IsGroupCheck6 = IsGroupCheck7 = IsGroupCheck8 = true;
                        IsGroupCheck9 = IsGroupCheck10 = IsGroupCheck11 = IsGroupCheck12 = true;
                        IsGroupCheck13 = IsGroupCheck14 = IsGroupCheck15 = IsGroupCheck16 = true;
                        break;
                }
            else
            {
                IsGroupCheck9 = IsGroupCheck10 = IsGroupCheck11 = IsGroupCheck12 = IsGroupCheck13 = IsGroupCheck14 = IsGroupCheck15 = IsGroupCheck16 = false;
                IsGroupCheck5 = IsGroupCheck6 = IsGroupCheck7 = IsGroupCheck8 = IsGroupCheck3 = IsGroupCheck4 = IsGroupCheck1 = IsGroupCheck2 = false;
            }
            // All sixteen are announced whichever branch ran, so the view rereads every flag.
            OnPropertyChanged("IsGroupCheck1");
            OnPropertyChanged("IsGroupCheck2");
            OnPropertyChanged("IsGroupCheck3");
            OnPropertyChanged("IsGroupCheck4");
            OnPropertyChanged("IsGroupCheck5");
            OnPropertyChanged("IsGroupCheck6");
            OnPropertyChanged("IsGroupCheck7");
            OnPropertyChanged("IsGroupCheck8");
            OnPropertyChanged("IsGroupCheck9");
            OnPropertyChanged("IsGroupCheck10");
            OnPropertyChanged("IsGroupCheck11");
            OnPropertyChanged("IsGroupCheck12");
            OnPropertyChanged("IsGroupCheck13");
            OnPropertyChanged("IsGroupCheck14");
            OnPropertyChanged("IsGroupCheck15");
            OnPropertyChanged("IsGroupCheck16");
        }
        #endregion

        #region ZoneNumber
        public string ZoneNumber
        {
            get
            {
                // Zone already adds 1, so this text is one-based.
                return Zone.ToString();
            }
            set
            {
                // byte.Parse throws on non-numeric text or values outside 0 to 255. The Zone
                // setter then stores value - 1, e.g. "1" stores 0.
                Zone = byte.Parse(value);
                OnPropertyChanged("IsChangedZoneNumber");
            }
        }
        public string OriginalZoneNumber
        {
            get
            {
                // The stored zone is zero-based, so 1 is added to match ZoneNumber. With no
                // original this is empty, which makes IsChangedZoneNumber true.
                return ConfigProxyOrig != null ? ((byte)(ConfigProxyOrig.Configuration.Outs[_number].Zone + 1)).ToString() : string.Empty;
            }
        }
        public bool IsChangedZoneNumber
        {
            get
            {
                return !ZoneNumber.Equals(OriginalZoneNumber);
            }
        }
        #endregion

        #region Type
        public event EventHandler<GenericEventArgs<int>> EventTypeChanged;
        /// <summary>
        /// The getter has side effects. Each read re-announces both timeout values and their
        /// changed flags, then recomputes IsForbiddenOut and the group-check flags from the current
        /// type byte.
        /// </summary>
        public string Type
        {
            get
            {
                var type = string.Empty;
                // A byte missing from the dictionary leaves type as null.
                _outTypes.TryGetValue(_outsConfigurations[_number].Type, out type);
                byte key = _outTypes.KeyByValue(type);
                OnPropertyChanged("ExitDelayOuts");
                OnPropertyChanged("IsChangedExitDelayOuts");
                OnPropertyChanged("ExitTimeOuts");
                OnPropertyChanged("IsChangedExitTimeOuts");
                GetOutsEnabled(key);
                GetGroupCheck(key);
                return type;
            }
            set
            {
                // Converts the chosen label back into its type byte before storing it.
                byte key = _outTypes.KeyByValue(value);
                _outsConfigurations[_number].Type = key;
                OnPropertyChanged("IsChangedType");
                // Type 0x04 forces this output's PmOnTout (the ExitTimeOuts value) to 1, the
                // minimum the validator accepts for that type. Every other type resets it to 0.
                if (key == 0x04) ConfigProxy.Configuration.PmOnTout[_number] = 0x01;
                else ConfigProxy.Configuration.PmOnTout[_number] = 0x00;
                // Passes the zero-based output index to listeners.
                if (EventTypeChanged != null) EventTypeChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }
        /// <summary>
        /// Returns empty when there is no original configuration, or null when the stored byte has
        /// no label.
        /// </summary>
        private string GetOriginalType()
        {
            string type = string.Empty;
            if (ConfigProxyOrig != null) _outTypes.TryGetValue(ConfigProxyOrig.Configuration.Outs[_number].Type, out type);
            return type;
        }
        public string OriginalType
        {
            get
            {
                return GetOriginalType();
            }
        }
        public bool IsChangedType
        {
            get
            {
                // Reports no change when either side is null.
                return OriginalType != null && Type != null && !Type.Equals(OriginalType);
            }
        }
        public byte Zone
        {
            get
            {
                // Returns 0 without a configuration; otherwise one-based, e.g. stored 0 reads as
                // 1.
                if (_outsConfigurations != null)
                    return (byte)(_outsConfigurations[_number].Zone + 1);
                else return 0;
            }
            set
            {
                // Stores zero-based: 1 becomes 0.
                _outsConfigurations[_number].Zone = (byte)(value - 1);
            }
        }
        #endregion

        #region OutsEnabled
        private void GetOutsEnabled(byte outType)
        {
            // Only types 0x00 and 0x01 are allowed, so types 0x02 to 0x04 set this true. It is
            // recomputed each time the Type getter runs.
            IsForbiddenOut = !(outType == 0x00 || outType == 0x01);
        }

        public bool IsForbiddenOut { get; set; }
        #endregion

        #region ExitDelayOuts
        public ushort ExitDelayOuts
        {
            get
            {
                // Number - 1 is _number, so this is this output's entry in PmOnDelayTout.
                return ConfigProxy.Configuration.PmOnDelayTout[Number - 1];
            }
            set
            {
                ConfigProxy.Configuration.PmOnDelayTout[Number - 1] = value;
                OnPropertyChanged("IsChangedExitDelayOuts");
            }
        }

        /// <summary>
        /// Reads ConfigProxyOrig directly, without the null check some other Original* members use.
        /// </summary>
        public ushort OriginalExitDelayOuts
        {
            get
            {
                return ConfigProxyOrig.Configuration.PmOnDelayTout[Number - 1];
            }
        }

        public bool IsChangedExitDelayOuts
        {
            get
            {
                return !ExitDelayOuts.Equals(OriginalExitDelayOuts);
            }
        }
        #endregion

        #region ExitTimeOuts
        /// <summary>
        /// Shares PmOnTout with the Type setter, which overwrites this value whenever the type
        /// changes.
        /// </summary>
        public ushort ExitTimeOuts
        {
            get
            {
                return ConfigProxy.Configuration.PmOnTout[Number - 1];
            }
            set
            {
                ConfigProxy.Configuration.PmOnTout[Number - 1] = value;
                OnPropertyChanged("IsChangedExitTimeOuts");
            }
        }

        public ushort OriginalExitTimeOuts
        {
            get
            {
                return ConfigProxyOrig.Configuration.PmOnTout[Number - 1];
            }
        }

        public bool IsChangedExitTimeOuts
        {
            get
            {
                return !ExitTimeOuts.Equals(OriginalExitTimeOuts);
            }
        }
        #endregion

        #region Text
        public virtual string TextOut
        {
            get
            {
                // txt holds UTF-16 big-endian text of at most 20 characters (40 bytes), ended by a
                // zero character or by the 20-character limit.
                var byteArray = ConfigProxy.Configuration.SmsMessageOuts[Number - 1].txt;

                if (byteArray == null) return string.Empty;
                
                // The loop leaves i at the first zero character, or at 20 if there is none.
                // Example: bytes 00 41 00 42 00 00 decode to 'A','B',0, so i = 2 and 4 bytes give
                // "AB".
                var chars = UnicodeEncoding.BigEndianUnicode.GetChars(byteArray);
                var i = 0;
                for (i = 0; i < 20; i++)
                    if (chars[i] == 0) break;

                // A zero first character means an empty message.
                if (i <= 0) return string.Empty;

                return UnicodeEncoding.BigEndianUnicode.GetString(byteArray, 0, i * 2);
            }
            set
            {
                // Each BMP character takes two bytes, so only text of up to 20 characters (40
                // bytes) is stored. Longer text is ignored and the old message stays, although the
                // change notification still fires.
                var byteArray = UnicodeEncoding.BigEndianUnicode.GetBytes(value);
                if (byteArray.Length < 41)
                {
                    // A fresh zero-filled 40-byte buffer supplies the terminator after shorter
                    // text, e.g. "Hi" fills 4 bytes and leaves 36 zeros.
                    ConfigProxy.Configuration.SmsMessageOuts[Number - 1].txt = new byte[40];
                    Array.Copy(byteArray, ConfigProxy.Configuration.SmsMessageOuts[Number - 1].txt, byteArray.Length);
                }
                OnPropertyChanged("IsChangedTextOut");
            }
        }
        /// <summary>
        /// Decodes the original configuration's text by the same rules as TextOut.
        /// </summary>
        public virtual string OriginalTextOut
        {
            get
            {
                var byteArray = ConfigProxyOrig.Configuration.SmsMessageOuts[Number - 1].txt;

                if (byteArray == null) return string.Empty;

                var chars = UnicodeEncoding.BigEndianUnicode.GetChars(byteArray);
                var i = 0;
                for (i = 0; i < 20; i++)
                    if (chars[i] == 0) break;

                if (i <= 0) return string.Empty;

                return UnicodeEncoding.BigEndianUnicode.GetString(byteArray, 0, i * 2);
            }
        }

        public bool IsChangedTextOut
        {
            get
            {
                // Compares the decoded strings, so bytes after the terminator do not count.
                return !TextOut.Equals(OriginalTextOut);
            }
        }
        #endregion Text

        #region Update

        public override void Update()
        {
            // Below 0x20, types 0x03 and 0x04 are hidden from the list. Otherwise Types keeps
            // whatever it held before, which is all five labels from the constructor unless an
            // earlier call narrowed it.
            if (ConfigProxy.Configuration.SJumpers < 0x20)
            {
                Types = new List<string>(_outTypes.Values.Where(x => x != Languages.Language.OutArmed_3
                                                                     && x != Languages.Language.OutArmingDisarmingPulse));
            }
            base.UpdateBinding(this);
        }
        #endregion Update

        #region Error
        /// <summary>
        /// The binding engine calls this with a property name; null means valid, and anything else
        /// is the message to show. Only ExitDelayOuts and ExitTimeOuts are checked.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var config = ConfigProxy.Configuration;
                string error = null;

                if (columnName == "ExitDelayOuts")
                {
                    try
                    {
                        // Accepts 0 to 600; e.g. 601 returns the range message for 0 to 600.
                        var value = uint.Parse(ExitDelayOuts.ToString());
                        if (value > 600) return String.Format(Language.ValidRange, 0, 600);
                    }
                    catch (FormatException) { return Language.InvalidCharactersAllowedNum; }
                }

                if (columnName == "ExitTimeOuts")
                {
                    try
                    {
                        var value = uint.Parse(ExitTimeOuts.ToString());
                        // Type 0x04 also rejects 0, so its range is 1 to 600; every other type
                        // allows 0 to 600.
                        if (config.Outs[_number].Type == 0x04)
                        {
                            if (value < 1 || value > 600) return String.Format(Language.ValidRange, 1, 600);
                        }

                        else
                            if (value > 600) return String.Format(Language.ValidRange, 0, 600);
                    }
                    catch (FormatException) { return Language.InvalidCharactersAllowedNum; }
                }
                // Null here means no rule matched, so the field is treated as valid.
                return error;
            }
        }



        /// <summary>
        /// The empty name matches neither branch of the indexer, so this always returns null.
        /// </summary>
        public string Error
        {
            get { return this[""]; }
        }
        #endregion
    }
}
