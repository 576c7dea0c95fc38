/*
 * Edits one user entry of the additional configuration's GroupPass.strUser array: a hex button
 * key, a main code, a duress code and 32 group bits, plus a per-user copy flag held in the shared
 * VariablesGglobal object. Every getter reads the live entry through ConfigProxy, and every
 * Original getter reads the same entry from the original proxy, so each IsChanged property is a
 * comparison of the two. Code setters keep the typed text in temp fields and write it to the entry
 * only when it is four digits or empty. The IDataErrorInfo indexer then validates that text and
 * checks the stored code against the other users' codes. The three remote commands fetch a value
 * through IRequestService and push it through the same setters, so a fetched value is treated like
 * typed text.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Configurator.CommonViewModel;
using NorbeRex.Granat2.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using System.Text;
using System.Threading.Tasks;
// ReSharper disable AssignNullToNotNullAttribute
namespace NorbeRex.Granat2.ViewModel
{
    public class KeyPasswordViewModel : DecoratorViewModelBase, IDataErrorInfo
    {
        #region Fields
        #region временное хранение для проверки при Validate
        /// <summary>
        /// Holds the last text typed for the main code even when the setter refused to store it, so
        /// the validation indexer can report on text that never reached the configuration.
        /// </summary>
        private string _tempPassword;
        /// <summary>
        /// Same role as _tempPassword, for the duress code.
        /// </summary>
        private string _tempDuresPassword;
        #endregion
        /// <summary>
        /// Shared with whoever created this view model: this class allocates UserCopy.Mask when it
        /// is missing and writes CodeFlag and TmpCodeNew into it.
        /// </summary>
        private VariablesGglobal _varG;
        private readonly IRequestService _requestService;

        // ReSharper disable once InconsistentNaming
        Granat2ConfigurationProxy ConfigProxy { get { return _model as Granat2ConfigurationProxy; } }
        // ReSharper disable once InconsistentNaming
        Granat2ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy; } }

        /// <summary>
        /// Zero-based index of the user entry; Number exposes it one-based, and every strUser
        /// access uses Number - 1, which equals this value.
        /// </summary>
        private readonly int _number;

        bool _enabledCopyrights;
        #endregion

        public KeyPasswordViewModel(VariablesGglobal varG, BaseGranat2ConfigurationProxy model, IRequestService requestService, int number) :
            base(model)
        {
            _varG = varG;
            _requestService = requestService;
            ResultValidationErr = string.Empty;
            // The copy mask is created with eight 32-bit words only if none exists yet, so
            // instances sharing the same VariablesGglobal reuse one array.
            if (_varG.UserCopy.Mask == null) _varG.UserCopy.Mask = new uint[8];
            _number = number;
            // The three commands differ only in the command string, which selects both what is
            // requested and which property receives the answer.
            RemotePassRequestCommand = new RelayCommand(async _ => await ExecuteRequestAsync("pass"));
            RemoteDuressRequestCommand = new RelayCommand(async _ => await ExecuteRequestAsync("duress"));
            RemoteKeyRequestCommand = new RelayCommand(async _ => await ExecuteRequestAsync("key"));
        }

        /// <summary>
        /// Номер пользователя
        /// </summary>
        public int Number { get { return _number + 1; } }

        public ICommand RemotePassRequestCommand { get; }

        public ICommand RemoteDuressRequestCommand { get; }

        public ICommand RemoteKeyRequestCommand { get; }

        private async Task ExecuteRequestAsync(string command)
        {
            // The remote request gets the zero-based user index, the same index used for strUser.
            var result = await _requestService.RequestAsync(Number - 1, command, DeviceType.Gbd);
            // A null or empty reply leaves all values untouched.
            if (string.IsNullOrEmpty(result)) return;
            // uint.Parse throws FormatException or OverflowException if the reply is not a decimal
            // number that fits in 32 bits.
            var value = uint.Parse(result);
            if (command == "key")
            {
                // "X8" gives eight upper-case hex digits with leading zeros, for example 255
                // becomes "000000FF"; the ButtonKey setter parses it back as hex and stores 255.
                var hexStr = value.ToString("X8");
                ButtonKey = hexStr;
            }
            else
            {
                // BitConverter emits the bytes in machine byte order, so on a little-endian
                // machine 0x34333231 becomes bytes 31 32 33 34 and the ASCII text "1234". The
                // setter stores that text only if it is four digits; otherwise only the temp field
                // changes and validation reports the error.
                byte[] bytes = BitConverter.GetBytes(value);
                string r = Encoding.ASCII.GetString(bytes);
                if (command == "pass") UserCode = r;
                else ForceUserCode = r;
            }
        }

        /// <summary>
        /// Whether this user is ticked in the shared copy mask.
        /// </summary>
        public bool EnabledCopyrights
        {
            get
            {
                // When bit 0x10000 of UserCopy.Num is set and its low 15 bits name a different
                // user, the getter reports true without reading the mask at all.
                if ((_varG.UserCopy.Num & 0x10000) == 0x10000 &&
                    (_varG.UserCopy.Num & 0x7FFF) != Number - 1)
                    return true;

                // Word index and bit index inside Mask are both derived from the zero-based user
                // number by CommonExtension helpers; the setter uses the same pair, so reads and
                // writes hit the same bit.
                var offset = CommonExtension.zoneOffset32(_number);
                var ind = CommonExtension.zoneIndex32(_number);
                // Single-bit mask; comparing the masked word with it tests just that one bit.
                uint Kopir = 1u << ind;

                _enabledCopyrights = (_varG.UserCopy.Mask[offset] & Kopir) == Kopir;
                return _enabledCopyrights;
            }
            set
            {
                _enabledCopyrights = value;
                // The mask is written only when the low 15 bits of UserCopy.Num name some other
                // user; for the user named there, the requested value is dropped.
                if ((_varG.UserCopy.Num & 0x7FFF) == Number - 1)       //изменяемый пользователь копировал - галка всегда отжата
                {
                    _enabledCopyrights = false;
                }
                else
                {
                    var nusrKopir = _varG.UserCopy.Num & 0x7FFF;
                    var offset = CommonExtension.zoneOffset32(_number);
                    var ind = CommonExtension.zoneIndex32(_number);
                    if (value)
                    {
                        // For bit index 31, 0x01 << 31 is the negative int 0x80000000, and the
                        // uint cast keeps the same bit pattern, so the top bit is set or cleared
                        // correctly.
                        _varG.UserCopy.Mask[offset] |= (uint)(0x01 << ind);
                    }
                    else
                    {
                        _varG.UserCopy.Mask[offset] &= ~(uint)(0x01 << ind);
                    }
                    var groupMaskSrc = ConfigProxy.AdditionalConfiguration.GroupPass.strUser[nusrKopir].available_groups_mask;
                }
            }
        }

        #region Команда копирования групп при чтении ключа
        /// <summary>
        /// Raised with the zero-based user index by both mouse commands.
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> OnKeyChanged;
        #region Код пользователя по нажатию на левую кнопку
        private RelayCommand _mouseLeftButtonUpCommand;
        /// <summary>
        /// The command is created on first access and the same instance is returned afterwards.
        /// </summary>
        public RelayCommand MouseLeftButtonUpCommand
        {
            get
            {
                return _mouseLeftButtonUpCommand ??
                  (_mouseLeftButtonUpCommand = new RelayCommand((p) =>
                  {
                      // Without subscribers the click does nothing.
                      if(OnKeyChanged != null)
                       OnKeyChanged(this, new GenericEventArgs<int>(Number - 1));
                  }));
            }
        }
        private RelayCommand _mouseLftBtnCommandCode;
        public RelayCommand MouseLftBtnCommandCode
        {
            get
            {
                return _mouseLftBtnCommandCode ??
                  (_mouseLftBtnCommandCode = new RelayCommand((p) =>
                  {
                      if (OnKeyChanged != null)
                      {
                          // TmpCodeNew is set to the one-based number before the event is raised,
                          // so handlers already see it; when nobody is subscribed it is not set
                          // either.
                          _varG.TmpCodeNew = Number;
                          OnKeyChanged(this, new GenericEventArgs<int>(Number - 1));

                      }
                  }));
            }
        }
        /// <summary>
        /// Set by the validation indexer: empty on format errors, a fixed code string on each
        /// conflict rule. The code setters reset it to empty when the text is cleared.
        /// </summary>
        public string ResultValidationErr;
        
        #endregion
        #endregion

        /// <summary>
        /// The button key in hex: both 0 and uint.MaxValue display as empty.
        /// </summary>
        public string ButtonKey
        {
            get
            {
                var num = ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].key;
                // "X" gives no padding, so a stored 255 shows as "FF".
                return (num == uint.MaxValue || num == 0) ? string.Empty : num.ToString(@"X");
            }
            set
            {
                // Writes through a reference to the array element itself, so the change lands in
                // the stored entry even if User is a value type.
                ref User user = ref ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1];
                // Empty text stores uint.MaxValue. AllowHexSpecifier accepts bare hex digits only,
                // so a "0x" prefix, a non-hex character or more than eight digits makes uint.Parse
                // throw.
                user.key = (string.IsNullOrEmpty(value))
                    ? uint.MaxValue
                    : uint.Parse(value, System.Globalization.NumberStyles.AllowHexSpecifier);
                OnPropertyChanged(@"IsChangedButtonKey");
                OnPropertyChanged(@"ButtonKey");
            }
        }

        /// <summary>
        /// Same conversion as ButtonKey, applied to the original proxy's entry.
        /// </summary>
        public string OriginalButtonKey
        {
            get
            {
                var num = ConfigProxyOrig.AdditionalConfiguration.GroupPass.strUser[Number - 1].key;
                return (num == uint.MaxValue || num == 0) ? string.Empty : num.ToString(@"X");
            }
        }

        /// <summary>
        /// Compares display strings, so a key that changed only between 0 and uint.MaxValue does
        /// not count as changed, because both show as empty.
        /// </summary>
        public bool IsChangedButtonKey
        {
            get { return !ButtonKey.Equals(OriginalButtonKey); }
        }

        /// <summary>
        /// True when pswd equals the main or duress code of any user other than this one. For
        /// example, user 3's duress code equal to user 5's main code counts as a conflict. 0 and
        /// uint.MaxValue mean no code and never conflict.
        /// </summary>
        bool IfPswdUse(AdditionalGranat2Configuration cnfg,uint pswd)
        {
            if (pswd == 0) return false;
            if (pswd == uint.MaxValue) return false;
            for (var i = 0; i < cnfg.GroupPass.strUser.Length; i++)
            {
                if (i == Number - 1) continue; //изменяемый пользователь исключается из проверки
                if (cnfg.GroupPass.strUser[i].pass == pswd) return true;
                if (cnfg.GroupPass.strUser[i].duress_pass == pswd) return true;
            }
            return false;
        }
        
        /// <summary>
        /// The main code as text; 0 and uint.MaxValue both show as empty.
        /// </summary>
        public string UserCode
        {
            get
            {
                var dt = ConfigProxy.AdditionalConfiguration;
                var num = dt.GroupPass.strUser[Number - 1].pass;
                return (num == uint.MaxValue || num == 0) ? string.Empty : CommonExtension.ToNumString(num);
            }
            set
            {
                // Stored before the format check so that rejected text is still available to the
                // validation indexer.
                _tempPassword = value;
                // Only exactly four characters that pass IsDigitValue, or an empty string, reach
                // the configuration. Any other text leaves the stored code as it was, while the
                // binding still shows the text and the indexer reports why.
                if ((value.Length == 4 && value.IsDigitValue()) || value.Length == 0)
                {
                    ref User user = ref ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1];
                    // Empty text clears the code to uint.MaxValue; otherwise
                    // CommonExtension.ToASCIIByteUIntNew packs the four characters into the stored
                    // value.
                    user.pass = string.IsNullOrEmpty(value)
                        ? uint.MaxValue
                        : CommonExtension.ToASCIIByteUIntNew(value);
                    // Records in the shared object that the main code was written last; the duress
                    // setter writes 2 instead.
                    _varG.CodeFlag = 1;
                    if (value.Length == 0) ResultValidationErr = string.Empty;
                }
                
                // Raised even when the text was rejected, so bound views re-read the value and its
                // error state.
                OnPropertyChanged("IsChangedUserCode");
                OnPropertyChanged("UserCode");
            }
        }

        public string OriginalUserCode
        {
            get
            {
                var dt = ConfigProxyOrig.AdditionalConfiguration;
                var num = dt.GroupPass.strUser[Number - 1].pass;
                return (num == uint.MaxValue || num == 0) ? string.Empty : CommonExtension.ToNumString(num);
            }

        }

        /// <summary>
        /// Compares display strings, so 0 and uint.MaxValue are treated as the same unset code.
        /// </summary>
        public bool IsChangedUserCode
        {
            get { return !UserCode.Equals(OriginalUserCode); }
        }

        //Код принуждения
        public string ForceUserCode
        {
            get
            {
                var dt = ConfigProxy.AdditionalConfiguration;
                var num = dt.GroupPass.strUser[Number - 1].duress_pass;
                return (num == uint.MaxValue || num == 0) ? string.Empty : CommonExtension.ToNumString(num);
            }
            set
            {
                // Same rules as the UserCode setter, applied to duress_pass and
                // _tempDuresPassword.
                _tempDuresPassword = value;
                if ((value.Length == 4 && value.IsDigitValue()) || value.Length == 0)
                {
                    ref User user = ref ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1];
                    user.duress_pass = string.IsNullOrEmpty(value)
                        ? uint.MaxValue
                        : CommonExtension.ToASCIIByteUIntNew(value);
                    // Marks the duress code as the last one written in the shared object.
                    _varG.CodeFlag = 2;
                    if (value.Length == 0) ResultValidationErr = string.Empty;
                }
                
                OnPropertyChanged("IsChangedForceUserCode");
                OnPropertyChanged("ForceUserCode");
            }
        }

        public string OriginalForceUserCode
        {
            get
            {
                var dt = ConfigProxyOrig.AdditionalConfiguration;
                var num = dt.GroupPass.strUser[Number - 1].duress_pass;
                return (num == uint.MaxValue || num == 0) ? string.Empty : CommonExtension.ToNumString(num);
            }

        }

        public bool IsChangedForceUserCode
        {
            get { return !ForceUserCode.Equals(OriginalForceUserCode); }
        }

        #region Группы 1-32

        /// <summary>
        /// Reads bit groupNumber - 1 of the user's group mask, so group 1 is bit 0. uint &amp; int
        /// is evaluated as long, so for group 32 the int 1 &lt;&lt; 31 sign-extends but still masks
        /// only bit 31; a mask of 0x80000000 gives 2147483648, which is &gt; 0.
        /// </summary>
        bool GetGroupValue(int groupNumber)
        {
            var dt = ConfigProxy.AdditionalConfiguration;
            var groupValue = dt.GroupPass.strUser[Number - 1].available_groups_mask;
            var bit = groupNumber - 1;
            return (groupValue & (1 << bit)) > 0;
        }

        /// <summary>
        /// Sets or clears bit groupNumber - 1 in the stored entry. The write is skipped entirely
        /// when bit 0x8000 of UserCopy.Num is set and its low 15 bits name this user.
        /// </summary>
        void SetGroupValue(int groupNumber, bool value)
        {
            var offset = groupNumber - 1;

            if ((_varG.UserCopy.Num & 0x8000) == 0x8000 &&
                (_varG.UserCopy.Num & 0x7FFF) == Number - 1)
                return;

            if (value)
            {
                // The array element is modified in place through the proxy, with no local copy of
                // the entry.
                ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].available_groups_mask |= (uint)(0x01 << offset);
            }
            else
            {
                ConfigProxy.AdditionalConfiguration.GroupPass.strUser[Number - 1].available_groups_mask &=
                     ~(uint)(0x01 << offset);
            }
        }
        /// <summary>
        /// Same bit test as GetGroupValue, applied to the original proxy's entry, so IsChanged
        /// compares like with like.
        /// </summary>
        bool GetOriginalGroupValue(int groupNumber)
        {
            var dt = ConfigProxyOrig.AdditionalConfiguration;
            var groupValue = dt.GroupPass.strUser[Number - 1].available_groups_mask;
            var bit = groupNumber - 1;
            return (groupValue & (1 << bit)) > 0;
        }

        /// <summary>
        /// Group N reads and writes bit N - 1. Its setter announces only IsChangedGroupN, so a
        /// write blocked by SetGroupValue still triggers a fresh comparison with the original.
        /// </summary>
        public bool Group1
        {
            get { return GetGroupValue(1); }
            set
            {
                SetGroupValue(1, value);

                OnPropertyChanged("IsChangedGroup1");
            }
        }
        public bool OriginalGroup1
        {
            get { return GetOriginalGroupValue(1); }
        }
        public bool IsChangedGroup1
        {
            get { return !Group1.Equals(OriginalGroup1); }
        }
        /// <summary>
        /// Group N's availability is bit 0 of Configuration.Groups[N - 1].enable, which is a
        /// different array from the user's group mask.
        /// </summary>
        public bool IfGroup1Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[0].enable & 1) > 0;
            }
        }
        /// <summary>
        /// Group2 through Group32 repeat the Group1 pattern, changing only the group number and the
        /// Groups index.
        /// </summary>
        public bool Group2
        {
            get { return GetGroupValue(2); }
            set
            {
                SetGroupValue(2, value);

                OnPropertyChanged("IsChangedGroup2");
            }
        }
        public bool OriginalGroup2
        {
            get { return GetOriginalGroupValue(2); }
        }
        public bool IsChangedGroup2
        {
            get { return !Group2.Equals(OriginalGroup2); }
        }
        public bool IfGroup2Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[1].enable & 1) > 0;
            }
        }
        public bool Group3
        {
            get { return GetGroupValue(3); }
            set
            {
                SetGroupValue(3, value);

                OnPropertyChanged("IsChangedGroup3");
            }
        }
        public bool OriginalGroup3
        {
            get { return GetOriginalGroupValue(3); }
        }
        public bool IsChangedGroup3
        {
            get { return !Group3.Equals(OriginalGroup3); }
        }
        public bool IfGroup3Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[2].enable & 1) > 0;
            }
        }
        public bool Group4
        {
            get { return GetGroupValue(4); }
            set
            {
                SetGroupValue(4, value);

                OnPropertyChanged("IsChangedGroup4");
            }
        }
        public bool OriginalGroup4
        {
            get { return GetOriginalGroupValue(4); }
        }
        public bool IsChangedGroup4
        {
            get { return !Group4.Equals(OriginalGroup4); }
        }
        public bool IfGroup4Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[3].enable & 1) > 0;
            }
        }
        public bool Group5
        {
            get { return GetGroupValue(5); }
            set
            {
                SetGroupValue(5, value);

                OnPropertyChanged("IsChangedGroup5");
            }
        }
        public bool OriginalGroup5
        {
            get { return GetOriginalGroupValue(5); }
        }
        public bool IsChangedGroup5
        {
            get { return !Group5.Equals(OriginalGroup5); }
        }
        public bool IfGroup5Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[4].enable & 1) > 0;
            }
        }
        public bool Group6
        {
            get { return GetGroupValue(6); }
            set
            {
                SetGroupValue(6, value);

                OnPropertyChanged("IsChangedGroup6");
            }
        }
        public bool OriginalGroup6
        {
            get { return GetOriginalGroupValue(6); }
        }
        public bool IsChangedGroup6
        {
            get { return !Group6.Equals(OriginalGroup6); }
        }
        public bool IfGroup6Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[5].enable & 1) > 0;
            }
        }
        public bool Group7
        {
            get { return GetGroupValue(7); }
            set
            {
                SetGroupValue(7, value);

                OnPropertyChanged("IsChangedGroup7");
            }
        }
        public bool OriginalGroup7
        {
            get { return GetOriginalGroupValue(7); }
        }
        public bool IsChangedGroup7
        {
            get { return !Group7.Equals(OriginalGroup7); }
        }
        public bool IfGroup7Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[6].enable & 1) > 0;
            }
        }
        public bool Group8
        {
            get { return GetGroupValue(8); }
            set
            {
                SetGroupValue(8, value);

                OnPropertyChanged("IsChangedGroup8");
            }
        }
        public bool OriginalGroup8
        {
            get { return GetOriginalGroupValue(8); }
        }
        public bool IsChangedGroup8
        {
            get { return !Group8.Equals(OriginalGroup8); }
        }
        public bool IfGroup8Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[7].enable & 1) > 0;
            }
        }
        public bool Group9
        {
            get { return GetGroupValue(9); }
            set
            {
                SetGroupValue(9, value);

                OnPropertyChanged("IsChangedGroup9");
            }
        }
        public bool OriginalGroup9
        {
            get { return GetOriginalGroupValue(9); }
        }
        public bool IsChangedGroup9
        {
            get { return !Group9.Equals(OriginalGroup9); }
        }
        public bool IfGroup9Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[8].enable & 1) > 0;
            }
        }
        public bool Group10
        {
            get { return GetGroupValue(10); }
            set
            {
                SetGroupValue(10, value);

                OnPropertyChanged("IsChangedGroup10");
            }
        }
        public bool OriginalGroup10
        {
            get { return GetOriginalGroupValue(10); }
        }
        public bool IsChangedGroup10
        {
            get { return !Group10.Equals(OriginalGroup10); }
        }
        public bool IfGroup10Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[9].enable & 1) > 0;
            }
        }
        public bool Group11
        {
            get { return GetGroupValue(11); }
            set
            {
                SetGroupValue(11, value);

                OnPropertyChanged("IsChangedGroup11");
            }
        }
        public bool OriginalGroup11
        {
            get { return GetOriginalGroupValue(11); }
        }
        public bool IsChangedGroup11
        {
            get { return !Group11.Equals(OriginalGroup11); }
        }
        public bool IfGroup11Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[10].enable & 1) > 0;
            }
        }
        public bool Group12
        {
            get { return GetGroupValue(12); }
            set
            {
                SetGroupValue(12, value);

                OnPropertyChanged("IsChangedGroup12");
            }
        }
        public bool OriginalGroup12
        {
            get { return GetOriginalGroupValue(12); }
        }
        public bool IsChangedGroup12
        {
            get { return !Group12.Equals(OriginalGroup12); }
        }
        public bool IfGroup12Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[11].enable & 1) > 0;
            }
        }
        public bool Group13
        {
            get { return GetGroupValue(13); }
            set
            {
                SetGroupValue(13, value);

                OnPropertyChanged("IsChangedGroup13");
            }
        }
        public bool OriginalGroup13
        {
            get { return GetOriginalGroupValue(13); }
        }
        public bool IsChangedGroup13
        {
            get { return !Group13.Equals(OriginalGroup13); }
        }
        public bool IfGroup13Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[12].enable & 1) > 0;
            }
        }
        public bool Group14
        {
            get { return GetGroupValue(14); }
            set
            {
                SetGroupValue(14, value);

                OnPropertyChanged("IsChangedGroup14");
            }
        }
        public bool OriginalGroup14
        {
            get { return GetOriginalGroupValue(14); }
        }
        public bool IsChangedGroup14
        {
            get { return !Group14.Equals(OriginalGroup14); }
        }
        public bool IfGroup14Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[13].enable & 1) > 0;
            }
        }
        public bool Group15
        {
            get { return GetGroupValue(15); }
            set
            {
                SetGroupValue(15, value);

                OnPropertyChanged("IsChangedGroup15");
            }
        }
        public bool OriginalGroup15
        {
            get { return GetOriginalGroupValue(15); }
        }
        public bool IsChangedGroup15
        {
            get { return !Group15.Equals(OriginalGroup15); }
        }
        public bool IfGroup15Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[14].enable & 1) > 0;
            }
        }
        public bool Group16
        {
            get { return GetGroupValue(16); }
            set
            {
                SetGroupValue(16, value);

                OnPropertyChanged("IsChangedGroup16");
            }
        }
        public bool OriginalGroup16
        {
            get { return GetOriginalGroupValue(16); }
        }
        public bool IsChangedGroup16
        {
            get { return !Group16.Equals(OriginalGroup16); }
        }
        public bool IfGroup16Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[15].enable & 1) > 0;
            }
        }
        public bool Group17
        {
            get { return GetGroupValue(17); }
            set
            {
                SetGroupValue(17, value);

                OnPropertyChanged("IsChangedGroup17");
            }
        }
        public bool OriginalGroup17
        {
            get { return GetOriginalGroupValue(17); }
        }
        public bool IsChangedGroup17
        {
            get { return !Group17.Equals(OriginalGroup17); }
        }
        public bool IfGroup17Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[16].enable & 1) > 0;
            }
        }
        public bool Group18
        {
            get { return GetGroupValue(18); }
            set
            {
                SetGroupValue(18, value);

                OnPropertyChanged("IsChangedGroup18");
            }
        }
        public bool OriginalGroup18
        {
            get { return GetOriginalGroupValue(18); }
        }
        public bool IsChangedGroup18
        {
            get { return !Group18.Equals(OriginalGroup18); }
        }
        public bool IfGroup18Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[17].enable & 1) > 0;
            }
        }
        public bool Group19
        {
            get { return GetGroupValue(19); }
            set
            {
                SetGroupValue(19, value);

                OnPropertyChanged("IsChangedGroup19");
            }
        }
        public bool OriginalGroup19
        {
            get { return GetOriginalGroupValue(19); }
        }
        public bool IsChangedGroup19
        {
            get { return !Group19.Equals(OriginalGroup19); }
        }
        public bool IfGroup19Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[18].enable & 1) > 0;
            }
        }
        public bool Group20
        {
            get { return GetGroupValue(20); }
            set
            {
                SetGroupValue(20, value);

                OnPropertyChanged("IsChangedGroup20");
            }
        }
        public bool OriginalGroup20
        {
            get { return GetOriginalGroupValue(20); }
        }
        public bool IsChangedGroup20
        {
            get { return !Group20.Equals(OriginalGroup20); }
        }
        public bool IfGroup20Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[19].enable & 1) > 0;
            }
        }
        public bool Group21
        {
            get { return GetGroupValue(21); }
            set
            {
                SetGroupValue(21, value);

                OnPropertyChanged("IsChangedGroup21");
            }
        }
        public bool OriginalGroup21
        {
            get { return GetOriginalGroupValue(21); }
        }
        public bool IsChangedGroup21
        {
            get { return !Group21.Equals(OriginalGroup21); }
        }
        public bool IfGroup21Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[20].enable & 1) > 0;
            }
        }
        public bool Group22
        {
            get { return GetGroupValue(22); }
            set
            {
                SetGroupValue(22, value);

                OnPropertyChanged("IsChangedGroup22");
            }
        }
        public bool OriginalGroup22
        {
            get { return GetOriginalGroupValue(22); }
        }
        public bool IsChangedGroup22
        {
            get { return !Group22.Equals(OriginalGroup22); }
        }
        public bool IfGroup22Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[21].enable & 1) > 0;
            }
        }
        public bool Group23
        {
            get { return GetGroupValue(23); }
            set
            {
                SetGroupValue(23, value);

                OnPropertyChanged("IsChangedGroup23");
            }
        }
        public bool OriginalGroup23
        {
            get { return GetOriginalGroupValue(23); }
        }
        public bool IsChangedGroup23
        {
            get { return !Group23.Equals(OriginalGroup23); }
        }
        public bool IfGroup23Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[22].enable & 1) > 0;
            }
        }
        public bool Group24
        {
            get { return GetGroupValue(24); }
            set
            {
                SetGroupValue(24, value);

                OnPropertyChanged("IsChangedGroup24");
            }
        }
        public bool OriginalGroup24
        {
            get { return GetOriginalGroupValue(24); }
        }
        public bool IsChangedGroup24
        {
            get { return !Group24.Equals(OriginalGroup24); }
        }
        public bool IfGroup24Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[23].enable & 1) > 0;
            }
        }
        public bool Group25
        {
            get { return GetGroupValue(25); }
            set
            {
                SetGroupValue(25, value);

                OnPropertyChanged("IsChangedGroup25");
            }
        }
        public bool OriginalGroup25
        {
            get { return GetOriginalGroupValue(25); }
        }
        public bool IsChangedGroup25
        {
            get { return !Group25.Equals(OriginalGroup25); }
        }
        public bool IfGroup25Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[24].enable & 1) > 0;
            }
        }
        public bool Group26
        {
            get { return GetGroupValue(26); }
            set
            {
                SetGroupValue(26, value);

                OnPropertyChanged("IsChangedGroup26");
            }
        }
        public bool OriginalGroup26
        {
            get { return GetOriginalGroupValue(26); }
        }
        public bool IsChangedGroup26
        {
            get { return !Group26.Equals(OriginalGroup26); }
        }
        public bool IfGroup26Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[25].enable & 1) > 0;
            }
        }
        public bool Group27
        {
            get { return GetGroupValue(27); }
            set
            {
                SetGroupValue(27, value);

                OnPropertyChanged("IsChangedGroup27");
            }
        }
        public bool OriginalGroup27
        {
            get { return GetOriginalGroupValue(27); }
        }
        public bool IsChangedGroup27
        {
            get { return !Group27.Equals(OriginalGroup27); }
        }
        public bool IfGroup27Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[26].enable & 1) > 0;
            }
        }
        public bool Group28
        {
            get { return GetGroupValue(28); }
            set
            {
                SetGroupValue(28, value);

                OnPropertyChanged("IsChangedGroup28");
            }
        }
        public bool OriginalGroup28
        {
            get { return GetOriginalGroupValue(28); }
        }
        public bool IsChangedGroup28
        {
            get { return !Group28.Equals(OriginalGroup28); }
        }
        public bool IfGroup28Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[27].enable & 1) > 0;
            }
        }
        public bool Group29
        {
            get { return GetGroupValue(29); }
            set
            {
                SetGroupValue(29, value);

                OnPropertyChanged("IsChangedGroup29");
            }
        }
        public bool OriginalGroup29
        {
            get { return GetOriginalGroupValue(29); }
        }
        public bool IsChangedGroup29
        {
            get { return !Group29.Equals(OriginalGroup29); }
        }
        public bool IfGroup29Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[28].enable & 1) > 0;
            }
        }
        public bool Group30
        {
            get { return GetGroupValue(30); }
            set
            {
                SetGroupValue(30, value);

                OnPropertyChanged("IsChangedGroup30");
            }
        }
        public bool OriginalGroup30
        {
            get { return GetOriginalGroupValue(30); }
        }
        public bool IsChangedGroup30
        {
            get { return !Group30.Equals(OriginalGroup30); }
        }
        public bool IfGroup30Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[29].enable & 1) > 0;
            }
        }
        public bool Group31
        {
            get { return GetGroupValue(31); }
            set
            {
                SetGroupValue(31, value);

                OnPropertyChanged("IsChangedGroup31");
            }
        }
        public bool OriginalGroup31
        {
            get { return GetOriginalGroupValue(31); }
        }
        public bool IsChangedGroup31
        {
            get { return !Group31.Equals(OriginalGroup31); }
        }
        public bool IfGroup31Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[30].enable & 1) > 0;
            }
        }
        /// <summary>
        /// Last group: bit 31 of the mask, handled by the sign-extension behaviour described in
        /// GetGroupValue.
        /// </summary>
        public bool Group32
        {
            get { return GetGroupValue(32); }
            set
            {
                SetGroupValue(32, value);

                OnPropertyChanged("IsChangedGroup32");
            }
        }
        public bool OriginalGroup32
        {
            get { return GetOriginalGroupValue(32); }
        }
        public bool IsChangedGroup32
        {
            get { return !Group32.Equals(OriginalGroup32); }
        }
        /// <summary>
        /// Reads Groups[31], so the configuration must hold at least 32 group entries.
        /// </summary>
        public bool IfGroup32Enable
        {
            get
            {
                return (ConfigProxy.Configuration.Groups[31].enable & 1) > 0;
            }
        }
        #endregion
        #region Validate

        /// <summary>
        /// Validation for the two code columns. Format checks run on the temp text: length first,
        /// then digits. Then, for either column, the two temp texts may not be equal. Next, the
        /// stored code for the column being checked may not match another user's code. Finally, a
        /// duress code may not exist without a main code. The first failing rule returns its
        /// message; any other column name returns null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string msg = null;

                // A null or empty temp text skips the format checks, so a cleared code is always
                // accepted here.
                if (columnName == "UserCode" && !string.IsNullOrEmpty(_tempPassword))
                {
                    if (_tempPassword.Length != 4)
                    {
                        // Format errors leave ResultValidationErr empty, unlike the conflict rules
                        // below, which each set their own code.
                        ResultValidationErr = "";
                        return Languages.Language.IncorrectPasswordLenth;
                    }
                    if (!_tempPassword.IsDigitValue())
                    {
                        ResultValidationErr = "";
                        return Languages.Language.InvalidCharactersOnlyNumbers;
                    }
                    int tmpInt;
                    if (!int.TryParse(_tempPassword, out tmpInt))
                    {
                        ResultValidationErr = "";
                        return Languages.Language.InvalidCharactersOnlyNumbers;
                    }

                }

                if (columnName == "ForceUserCode" && !string.IsNullOrEmpty(_tempDuresPassword))
                {
                    if (_tempDuresPassword.Length != 4)
                    {
                        ResultValidationErr = "";
                        return Languages.Language.IncorrectPasswordLenth;
                    }
                    if (!_tempDuresPassword.IsDigitValue())
                    {
                        ResultValidationErr = "";
                        return Languages.Language.InvalidCharactersOnlyNumbers;
                    }
                    int tmpInt;
                    if (!int.TryParse(_tempDuresPassword, out tmpInt))
                    {
                        ResultValidationErr = "";
                        return Languages.Language.InvalidCharactersOnlyNumbers;
                    }
                }
                //тут - введенное значение в буфере, в Config - после того, как нормально отработает присваивание
                if (columnName == "UserCode" || columnName == "ForceUserCode")
                {
                    var conf = ConfigProxy.AdditionalConfiguration;
                    // Compares the typed texts, not the stored values. For example, typing "1234"
                    // into both fields fails here, while codes loaded from the configuration and
                    // never typed have null temps and are not compared.
                    if (_tempPassword == _tempDuresPassword && 
                        !(string.IsNullOrEmpty(_tempPassword)) && 
                        !(string.IsNullOrEmpty(_tempDuresPassword))) //не должны быть одинаковыми, кроме 0xFFFF
                    {
                        ResultValidationErr = "11111";
                        return Languages.Language.PasswordIsUse;
                    }
                    else
                    {
                        if (columnName == "ForceUserCode")
                        {
                            // Checks the value stored in the entry, which is the last accepted
                            // text or the loaded value, not a rejected temp text.
                            if (IfPswdUse(conf, conf.GroupPass.strUser[Number - 1].duress_pass))
                            {
                                ResultValidationErr = "33333";
                                return Languages.Language.PasswordIsUse;
                            }
                        }
                        if (columnName == "UserCode")
                        {
                            if (IfPswdUse(conf, conf.GroupPass.strUser[Number - 1].pass))
                            {
                                ResultValidationErr = "22222";
                                return Languages.Language.PasswordIsUse;
                            }
                        }
                        var aPswd = conf.GroupPass.strUser[Number - 1].pass;
                        var aPpswd = conf.GroupPass.strUser[Number - 1].duress_pass;
                        // 0xffffffff is uint.MaxValue. A main code that is unset (MaxValue or 0)
                        // combined with a duress code that is set fails, for example pass =
                        // MaxValue with duress_pass = 0x34333231.
                        if ((aPswd == 0xffffffff || aPswd == 0) && (aPpswd < 0xffffffff && aPpswd != 0))
                        {
                            ResultValidationErr = "33333";
                            return Languages.Language.MustBeRegularPasswordOrPair;
                        }
                    }
                    return null;
                }
                return msg;
            }

        }

        /// <summary>
        /// Queries the indexer with an empty column name, which matches neither code column, so
        /// this returns null.
        /// </summary>
        public string Error 
        {
            get
            {
                return this[string.Empty];
            }
        }
        #endregion

        /// <summary>
        /// Hands the whole view model to the base class's UpdateBinding.
        /// </summary>
        public override void Update()
        {
            UpdateBinding(this);
        }
    }
}
