/*
 * Presents all 256 user key/password rows, optionally filtered to the users belonging to one of 32
 * groups, and tracks which row is selected. It also runs a copy mode that takes one user's
 * available_groups_mask and writes it to every other user or to the users marked in UserCopy.Mask.
 * State is shared through _varG: UserCopy.Num holds the source index in its low 15 bits, bit 15
 * while copy mode is on and bit 16 for copy-to-all. TmpCodeOld, TmpCodeNew and CodeFlag drive the
 * clean-up of rejected codes. Rows report edits through OnKeyChanged, which lands in
 * OnKeyChangedEvent, and Update or a group change resets the selection and copy state. DoReadKey
 * reads a key from the device on a background task and stores it for the selected line.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Configurator.CommonViewModel;
using NorbeRex.Granat2.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using NorbeRex.SharedResources.Interfaces;

namespace NorbeRex.Granat2.ViewModel
{
   public class KeysPasswordsViewModel : Granat2ViewModelBase
    {
        /// <summary>
        /// One-shot 1 ms timer, created on demand, that puts the selection back to the copy source
        /// while copy mode is on.
        /// </summary>
        private Timer _timerRepeatCommands;
        private KeyPasswordViewModel _selectedListRight;
        /// <summary>
        /// Row that was selected when copy mode was switched on; OnTimer restores it, and
        /// SelectGroup and Update clear it.
        /// </summary>
        private KeyPasswordViewModel _selectedListRightOld;
        /// <summary>
        /// The base model cast with "as", so this is null for any other proxy type; the group-mask
        /// and key writes dereference it without a check.
        /// </summary>
        private Granat2ConfigurationProxy ConfigProxy
        {
            get { return _model as Granat2ConfigurationProxy; }
        }

        private VariablesGglobal _varG;
        private readonly IRequestService _requestService;
        public ObservableCollection<KeyPasswordViewModel> LstKeysPass
        {
            get { return _lstKeysPass; }
        }
        /// <summary>
        /// Zero-based user index of the selected row (row Number minus one); DoReadKey writes the
        /// read key to strUser[LineNum].
        /// </summary>
        public int LineNum;

        /// <summary>
        /// Runs once on a thread-pool thread and drops the timer, so the next rejected selection
        /// creates a fresh one, then re-selects the copy source.
        /// </summary>
        private void OnTimer(object sender, ElapsedEventArgs e)
        {
            _timerRepeatCommands.Stop();
            _timerRepeatCommands = null;
            _selectedListRight = _selectedListRightOld;//вернуло старое
            OnPropertyChanged("SelectedListRight");
        }

        public KeyPasswordViewModel SelectedListRight
        {
            get { return _selectedListRight; }
            // The value is stored before any check, so a rejected row is briefly selected until
            // OnTimer reverts it; null is stored without any notification.
            set
            {
                _selectedListRight = value;

                if (value != null)
                {
                    // Updated even for a selection that is about to be reverted.
                    LineNum = value.Number - 1;


                    // While copy mode is on (_switch false), only the source row may stay
                    // selected. Example: source Number 5 gives Num low bits 4; choosing Number 7
                    // gives 6, which differs, so the timer is started.
                    if ((_varG.UserCopy.Num & 0x7fff) != (value.Number - 1) && !_switch)
                    {
                        if (_timerRepeatCommands == null)
                        {
                            _timerRepeatCommands = new Timer(1);
                            _timerRepeatCommands.Elapsed += OnTimer;
                            _timerRepeatCommands.AutoReset = false;
                        }
                        _timerRepeatCommands.Start();
                    }
                    else
                    {

                        OnPropertyChanged("SelectedListRight");
                    }
                }

            }
        }

        private readonly ObservableCollection<KeyPasswordViewModel> _lstKeysPass = new ObservableCollection<KeyPasswordViewModel>();
        private int _listSelectedIndex = 0;

        /// <summary>
        /// Display text of the current group filter; starting at "All" means every user is listed.
        /// </summary>
        private string _numberSelectGroup = Languages.Language.All;
        private Boolean _switch = true;

        public KeysPasswordsViewModel(VariablesGglobal varG, BaseGranat2ConfigurationProxy model, IRequestService requestService, Func<uint> readKey)
            : base(model)
        {
            _varG = varG;

            _requestService = requestService;

            // Eight 32-bit words give 256 bits, one per user, for marking copy targets.
            if (_varG.UserCopy.Mask == null)
                _varG.UserCopy.Mask = new uint[8];

            if (readKey != null && OnReadKey == null)
                OnReadKey += readKey;
            // The ReadKey command stays disabled when no reader delegate was supplied.
            _canReadKey = readKey != null;

            // Key 0 means no filter; key n (1 to 32) selects users whose available_groups_mask has
            // bit n-1 set.
            _selectGroups = new Dictionary<byte, string>
            {
                                { 0, Languages.Language.All },
                                { 1, " 1" },
                                { 2, " 2" },
                                { 3, " 3" },
                                { 4, " 4" },
                                { 5, " 5" },
                                { 6, " 6" },
                                { 7, " 7" },
                                { 8, " 8" },
                                { 9, " 9" },
                                { 10, "10" },
                                { 11, "11" },
                                { 12, "12" },
                                { 13, "13" },
                                { 14, "14" },
                                { 15, "15" },
                                { 16, "16" },
                                { 17, "17" },
                                { 18, "18" },
                                { 19, "19" },
                                { 20, "20" },
                                { 21, "21" },
                                { 22, "22" },
                                { 23, "23" },
                                { 24, "24" },
                                { 25, "25" },
                                { 26, "26" },
                                { 27, "27" },
                                { 28, "28" },
                                { 29, "29" },
                                { 30, "30" },
                                { 31, "31" },
                                { 32, "32" }
            };

            SelectGroupsList = new List<string>(_selectGroups.Values);

            _copyrights = new RelayCommand(param => CopyrightsObject(),
                param => CanCopyrights());

            // One row per user index 0 to 255, each reporting edits back to OnKeyChangedEvent.
            for (int i = 0; i < 256; i++)
            {
                var k = new KeyPasswordViewModel(_varG, _model, _requestService, i);
                k.OnKeyChanged += OnKeyChangedEvent;
                _lstKeysPass.Add(k);
            }

            _model.CloneKeysPasswords();

            Update();
        }

        /// <summary>
        /// The setter ignores -1 while a valid index is stored, so the list clearing its selection
        /// does not lose the stored index.
        /// </summary>
        public int ListSelectedIndex
        {
            get { return _listSelectedIndex; }
            set
            {
                if ((value == -1) && (_listSelectedIndex >= 0)) return;

                _listSelectedIndex = value;
            }
        }

        /// <summary>
        /// e.Value is a zero-based user index matched to the row whose Number is one higher.
        /// Example: 10 selects the row with Number 11. If that row is filtered out, IndexOf gives
        /// -1 and Math.Max turns it into 0, the first row; -1 from Update or SelectGroup also lands
        /// on 0.
        /// </summary>
        private void OnKeyChangedEvent(object sender, GenericEventArgs<int> e)
        {
            var newIdx = e.Value;

            if (newIdx < 0) newIdx = 0;
            newIdx = Math.Max(0, _lstKeysPass.IndexOf(_lstKeysPass.FirstOrDefault(x => x.Number == newIdx + 1)));

            // The row edited last (TmpCodeOld, a row Number) is checked only if its user or forced
            // code has 4 characters. Its ResultValidationErr picks which code to empty. For
            // "11111", CodeFlag 1 or 2 selects the field and is then reset. The result is cleared
            // so it is not applied twice.
            if (_varG.TmpCodeOld > 0 && _lstKeysPass.Count > 0)
            {
                var p = _lstKeysPass.FirstOrDefault(x => x.Number == _varG.TmpCodeOld);
                if (p != null && (p.UserCode.Length == 4 || p.ForceUserCode.Length == 4))
                {
                    if (p.ResultValidationErr == "22222") p.UserCode = string.Empty;
                    if (p.ResultValidationErr == "33333") p.ForceUserCode = string.Empty;
                    if (p.ResultValidationErr == "11111")
                    {
                      if(_varG.CodeFlag == 1) p.UserCode = string.Empty;
                      if(_varG.CodeFlag == 2) p.ForceUserCode = string.Empty;
                      _varG.CodeFlag = 0;
                    }

                    p.ResultValidationErr = string.Empty;
                }
                UpdateBinding(this);
            }

            // The row just reported becomes the one checked on the next change.
            _varG.TmpCodeOld = _varG.TmpCodeNew;

            _listSelectedIndex = newIdx;
            ListSelectedIndex = newIdx;

            // Assigned to the field directly, bypassing the setter so no revert timer is started.
            if (_lstKeysPass.Count > 0) _selectedListRight = _lstKeysPass[newIdx];

            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("SelectedListRight");
        }

        public List<string> SelectGroupsList { get; set; }

        private readonly Dictionary<byte, string> _selectGroups;
        /// <summary>
        /// Rebuilds the rows for the chosen group. KeyByValue maps the display text back to its
        /// key. Example: "3" gives 3, so only users with bit 2 (0x4) of their mask are listed. Copy
        /// mode is then reset and the first row selected; new row objects replace the old ones, so
        /// earlier references stop being listed.
        /// </summary>
        public string SelectGroup
        {
            get { return _numberSelectGroup; }
            set
            {

                _numberSelectGroup = value;

                var numValue = _selectGroups.KeyByValue(value);

                _lstKeysPass.Clear();

                for (int i = 0; i < 256; i++)
                {

                    if (numValue == 0)
                    {
                        var k = new KeyPasswordViewModel(_varG, _model, _requestService, i);
                        k.OnKeyChanged += OnKeyChangedEvent;
                        _lstKeysPass.Add(k);
                    }
                    else
                    {
                        var res = ConfigProxy.AdditionalConfiguration.GroupPass.strUser[i].available_groups_mask &
                          (1u << (numValue - 1));

                        if (res != 0)
                        {
                            var k = new KeyPasswordViewModel(_varG, _model, _requestService, i);
                            k.OnKeyChanged += OnKeyChangedEvent;
                            _lstKeysPass.Add(k);
                        }
                    }

                }
               _varG.UserCopy.Num = 0;
                _selectedListRightOld = _selectedListRight = null;
                _switch = true;
                OnPropertyChanged("CopyrightsTxt");
                OnKeyChangedEvent(this, new GenericEventArgs<int>(-1));
            }
        }

        public string CopyrightsTxt
        {

            get
            {
                _isToggleBtn = _switch;
                _isInversionToggleBtn = !_switch;
                OnPropertyChanged("IsToggleBtn");
                OnPropertyChanged("IsInversionToggleBtn");
                return (_switch) ? Languages.Language.BtnCopyOn : Languages.Language.BtnCopyOK;


            }
        }

        private readonly ICommand _copyrights;
        public ICommand Copyrights
        {
            get { return _copyrights; }
        }

        private bool CanCopyrights()
        {
            return true;
        }

        /// <summary>
        /// Turning copy mode on records the selected row as source and sets bit 15. It also clears
        /// the target marks and copy-to-all, which clears bit 16. With nothing selected, the
        /// previous low bits (0 after a reset) name the source. Turning it off copies the source
        /// mask to all others when bit 16 is set, or to each user whose bit in Mask is set.
        /// Example: source Number 5 gives Num 4, then 0x8004.
        /// </summary>
        private void CopyrightsObject()
        {
            _switch = !_switch;

            if (!_switch && (_selectedListRight != null))
            {
                _selectedListRightOld = _selectedListRight;
                _varG.UserCopy.Num = _selectedListRightOld.Number - 1;
            }


            if (!_switch)
            {
                _varG.UserCopy.Num |= (1 << 15);
                Array.Clear(_varG.UserCopy.Mask, 0, _varG.UserCopy.Mask.Length);
                EnabledAllCopyrights = false;
            }
            else
            {
                _varG.UserCopy.Num &= ~(1 << 15);
                var savNumSelected = _varG.UserCopy.Num & 0x7fff;

                uint k = ConfigProxy.AdditionalConfiguration.GroupPass.strUser[savNumSelected].available_groups_mask;

                if ((_varG.UserCopy.Num & 0x00010000) == 0x00010000)
                {

                    for (int i = 0; i < 256; i++)
                    {
                        if (i == savNumSelected) continue;
                        ConfigProxy.AdditionalConfiguration.GroupPass.strUser[i].available_groups_mask = k;
                    }
                }
                else
                {
                    
                    // zoneOffset32 and zoneIndex32 choose the Mask word and bit tested for user i;
                    // unmarked users keep their own mask.
                    for (int i = 0; i < 256; i++)
                    {
                       var offs = zoneOffset32(i);
                       var index = zoneIndex32(i);
                       var zn = (uint)(1 << index);

                       if ((_varG.UserCopy.Mask[offs] & zn) != zn) continue;

                       ConfigProxy.AdditionalConfiguration.GroupPass.strUser[i].available_groups_mask = k;
                    }

                }

                UpdateBinding(this);
            }
            OnPropertyChanged("CopyrightsTxt");

        }

        public bool EnabledAllCopyrights
        {
            get { return _enabledAllCopyrights; }

            set
            {
                _enabledAllCopyrights = value;
                if (value) _varG.UserCopy.Num |= (1 << 16);
                else _varG.UserCopy.Num &= ~(1 << 16);

                UpdateBinding(this);
            }
        }

        public bool IsToggleBtn
        {
            get { return _isToggleBtn; }
            set { _isToggleBtn = value; }
        }

        public bool IsInversionToggleBtn
        {
            get { return _isInversionToggleBtn; }
            set { _isInversionToggleBtn = value; }
        }

        private bool _enabledAllCopyrights;
        private bool _isToggleBtn;
        private bool _isInversionToggleBtn;

        private bool _canReadKey;
        private Func<uint> OnReadKey { get; set; }

        private bool CanReadKey()
        {
            return _canReadKey;
        }
        private CommandViewModel _readKeyCommand;
        public CommandViewModel ReadKey
        {
            get
            {
                return _readKeyCommand ?? (_readKeyCommand =
                new CommandViewModel(
                    Languages.Language.ReadKey,
                    new RelayCommand(param => DoReadKey(), param => CanReadKey())));
            }
        }
        /// <summary>
        /// Disables the command, then runs OnReadKey on a task. The continuation stores the result
        /// only if the task did not fault and the value is neither uint.MaxValue nor 0. It reads
        /// LineNum when it runs, so the key goes to the row selected at completion.
        /// </summary>
        private void DoReadKey()
        {
            if (OnReadKey == null) return;
            _canReadKey = false;
            try
            {
                Task.Factory.StartNew(() => OnReadKey())
                .Continue(innerTask =>
                {
                    if (innerTask == null || innerTask.IsFaulted) return;
                    var k = innerTask.Result;
                    if (k == uint.MaxValue) return;
                    if (k == 0) return;
                    ConfigProxy.AdditionalConfiguration.GroupPass.strUser[LineNum].key = k;

                    _canReadKey = true;
                    UpdateBinding(this);
                }).LogExceptions();
            }
            finally
            {
                _canReadKey = true;
                UpdateBinding(this);
            }
        }

        private double _scrollOffset;
        public double ScrollOffset
        {
            get
            {
               return _scrollOffset; 
            }
            set 
            { 
                _scrollOffset = value;
            }
        }
        /// <summary>
        /// The first OnKeyChangedEvent call applies any pending code clean-up before the selection
        /// and copy state are reset. Bit 0 of _varG.update triggers one rebuild of the list for the
        /// current group and is cleared, so the rebuild happens once per flag. The selection is
        /// then forced to the first row.
        /// </summary>
        public override void Update()
        {

            OnKeyChangedEvent(this, new GenericEventArgs<int>(-1));

            _varG.UserCopy.Num = LineNum = 0;

            _selectedListRightOld = _selectedListRight = null;
            _switch = true;

            RaiseRefreshed();
            UpdateBinding(this);
            OnPropertyChanged("SelectGroup");
            if ((_varG.update & 1) > 0)
            {
                _varG.update &= ~1;
                SelectGroup = _numberSelectGroup;
            }

            _listSelectedIndex = 0;
            if (_lstKeysPass.Count > 0) _selectedListRight = _lstKeysPass[0];

            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("SelectedListRight");
        }

    }
}
