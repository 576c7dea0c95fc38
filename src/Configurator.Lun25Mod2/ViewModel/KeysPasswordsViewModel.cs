/*
 * Presents 256 user key/password rows for editing, filters them by group membership, and copies
 * one user's group mask onto other users. Row edits and filter changes both go through
 * OnKeyChangedEvent, which clears codes flagged by validation and moves the selection. Copy mode
 * is tracked in _switch and in _varG.UserCopy. Num holds the source row index in its low 15 bits
 * plus flag bits 0x8000 (copy active) and 0x10000 (copy to all), and Mask is a 256-bit set of
 * target rows. Update resets this state and selects the first row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using Configurator.CommonViewModel;
using Languages;
using System.Windows.Input;
using System.Windows;
using System.Timers;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class KeysPasswordsViewModel : Lun25m2ViewModelBase
    {
        #region  Fields 
        /// <summary>
        /// One-shot timer that reverts the selection during copy mode. The SelectedListRight setter
        /// creates it lazily and OnTimer discards it, so a non-null value means a revert is
        /// pending.
        /// </summary>
        private Timer _timerRepeatCommands;

        private Lun25m2ConfigurationProxy ConfigProxy
        { get { return _model as Lun25m2ConfigurationProxy; } }
        private readonly ObservableCollection<KeyPasswordViewModel> _lstKeysPass = new ObservableCollection<KeyPasswordViewModel>();

        public ObservableCollection<KeyPasswordViewModel> LstKeysPass
        {
            get { return _lstKeysPass; }
        }

        #region  Timer

        /// <summary>
        /// Runs once on a timer thread after a different row was picked in copy mode. It restores
        /// the copy source row and notifies the view, so the list snaps back outside the setter
        /// call.
        /// </summary>
        private void OnTimer(object sender, ElapsedEventArgs e)
        {
            _timerRepeatCommands.Stop();
            _timerRepeatCommands = null;
            _selectedListRight = _selectedListRightOld;
            OnPropertyChanged("SelectedListRight");
        }

        #endregion

        #region  ListSelectedIndex

        private int _listSelectedIndex = 0;
        #endregion

        #region SelectedListRight

        private KeyPasswordViewModel _selectedListRight;
        private KeyPasswordViewModel _selectedListRightOld;

        /// <summary>
        /// Setting a row also sets LineNum to Number - 1. In copy mode (_switch false), picking a
        /// row other than the source in UserCopy.Num stores it but starts the revert timer instead
        /// of notifying. For example, with Num low bits 4, picking the row with Number 10 schedules
        /// a return to the source. A null value is stored without notification.
        /// </summary>
        public KeyPasswordViewModel SelectedListRight
        {
            get
            {
                return _selectedListRight;
            }
            set
            {
                _selectedListRight = value;
                if (value != null)
                {
                    LineNum = value.Number - 1;

                    if (((_varG.UserCopy.Num & 0x00007FFF) != value.Number - 1) && !_switch)
                    {
                        if (_timerRepeatCommands == null)
                        {
                            _timerRepeatCommands = new Timer { Interval = 1 };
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
        #endregion
        #endregion

        #region .ctor
        private VariablesGglobal _varG;
        /// <summary>
        /// Zero-based strUser index of the selected row; DoReadKey writes the read key there.
        /// </summary>
        public int LineNum;
        /// <summary>
        /// The constructor first ensures UserCopy.Mask holds 8 words (256 bits, one per row) and
        /// hooks readKey only when no reader is attached yet. It maps group labels to numbers 0
        /// (all), 1 and 2 for SelectGroup. It then builds all 256 rows and calls
        /// CloneKeysPasswords, and Update runs last.
        /// </summary>
        public KeysPasswordsViewModel(VariablesGglobal varG, BaseLun25m2ConfigurationProxy model, Func<uint> readKey)
            : base(model)
        {
            _varG = varG;
            if (_varG.UserCopy.Mask == null) _varG.UserCopy.Mask = new uint[8];
            if (readKey != null && OnReadKey == null) OnReadKey += readKey;
            _canReadKey = readKey != null;

            _selectGroups.Add(0, Language.All);
            _selectGroups.Add(1, " 1");
            _selectGroups.Add(2, " 2");
            SelectGroupsList = new List<string>(_selectGroups.Values);
            _copyrights = new RelayCommand(param => CopyrightsObject(), param => CanCopyrights());

            for (int i = 0; i < 256; i++)
            {
                var item = new KeyPasswordViewModel(_varG, _model, i);
                item.OnKeyChanged += OnKeyChangedEvent;
                _lstKeysPass.Add(item);
            }

            _model.CloneKeysPasswords();

            Update();
        }

        #endregion

        #region Interface

        public int ListSelectedIndex
        {
            get { return _listSelectedIndex; }
            set { _listSelectedIndex = value; }
        }

        /// <summary>
        /// Serves both row edits and internal refreshes (sender this, value -1). The index is the
        /// sender's list position if a row raised the event, else e.Value, and negatives become 0.
        /// Before moving the selection, the row whose Number equals the previous TmpCodeOld has a
        /// rejected code cleared, and TmpCodeOld then takes TmpCodeNew. The selection is set
        /// through the field, so the setter's copy-mode check is skipped.
        /// </summary>
        private void OnKeyChangedEvent(object sender, GenericEventArgs<int> e)
        {
            var index = e.Value;
            if (sender is KeyPasswordViewModel key) index = _lstKeysPass.IndexOf(key);
            if (index < 0) index = 0;

            if (_varG.TmpCodeOld > 0 && _lstKeysPass.Count > 0)
            {
                var keysWithError = _lstKeysPass.FirstOrDefault(x => x.Number == _varG.TmpCodeOld);
                if (keysWithError != null && (keysWithError.UserCode.Length == 4 || keysWithError.ForceUserCode.Length == 4))
                {
                    // Marker "22222" clears UserCode and "33333" clears ForceUserCode. "11111"
                    // clears the code named by CodeFlag (1 user, 2 force) and resets CodeFlag. The
                    // marker is emptied afterwards.
                    if (keysWithError.ResultValidationErr == "22222") keysWithError.UserCode = string.Empty;
                    if (keysWithError.ResultValidationErr == "33333") keysWithError.ForceUserCode = string.Empty;
                    if (keysWithError.ResultValidationErr == "11111")
                    {
                        if (_varG.CodeFlag == 1) keysWithError.UserCode = string.Empty;
                        if (_varG.CodeFlag == 2) keysWithError.ForceUserCode = string.Empty;
                        _varG.CodeFlag = 0;
                    }
                    keysWithError.ResultValidationErr = string.Empty;
                }
                UpdateBinding(this);
            }
            _varG.TmpCodeOld = _varG.TmpCodeNew;
            _listSelectedIndex = index;
            if (_lstKeysPass.Count > 0)
                _selectedListRight = _lstKeysPass[index];
            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("SelectedListRight");
        }

        #region Filter by groups

        public List<string> SelectGroupsList { get; set; }

        private string _numberSelectGroup = Language.All;

        /// <summary>
        /// Rebuilds the rows with new view models. Language.All keeps all 256 users; otherwise user
        /// i is kept when bit (group number - 1) of its group_mask is set, so " 2" tests 0x2.
        /// Changing the filter leaves copy mode without applying it and selects the first remaining
        /// row, if any.
        /// </summary>
        public string SelectGroup
        {
            get
            {
                return _numberSelectGroup;
            }
            set
            {
                _numberSelectGroup = value;
                var grNumber = _selectGroups.KeyByValue(value);
                _lstKeysPass.Clear();
                for (var i = 0; i < 256; i++)
                {
                    if (grNumber == 0)
                    {
                        var item = new KeyPasswordViewModel(_varG, _model, i);
                        item.OnKeyChanged += OnKeyChangedEvent;
                        _lstKeysPass.Add(item);
                        continue;
                    }
                    int validGroup = ConfigProxy.AdditionalConfiguration.GroupPass.strUser[i].group_mask & (ushort)(1 << (grNumber - 1));
                    if (validGroup > 0)
                    {
                        var item = new KeyPasswordViewModel(_varG, _model, i);
                        item.OnKeyChanged += OnKeyChangedEvent;
                        _lstKeysPass.Add(item);
                    }
                }
                _varG.UserCopy.Num = 0;
                _selectedListRightOld = _selectedListRight = null;
                _switch = true;
                OnPropertyChanged("CopyrightsTxt");
                OnKeyChangedEvent(this, new GenericEventArgs<int>(-1));
            }
        }

        #endregion

        #region Private
        private Dictionary<byte, string> _selectGroups = new Dictionary<byte, string>();
        #endregion
        #endregion

        #region Interface Copyrights

        private ICommand _copyrights;

        public string CopyrightsTxt
        {
            get
            {
                _isToggleBtn = _switch;
                _isInversionToggleBtn = !_switch;
                OnPropertyChanged("IsToggleBtn");
                OnPropertyChanged("IsInversionToggleBtn");
                return _switch ? Language.BtnCopyOn : Language.BtnCopyOK;
            }
        }

        public ICommand Copyrights
        {
            get { return _copyrights; }
        }

        private bool CanCopyrights()
        {
            return true;
        }

        private bool _enabledAllCopyrights;
        private bool _switch = true;
        private bool _isToggleBtn;
        private bool _isInversionToggleBtn;

        /// <summary>
        /// Entering copy mode records the selected row as source (Number - 1), sets 0x8000, empties
        /// Mask and turns copy-to-all off. Leaving clears 0x8000 and copies the source's
        /// group_mask. If 0x10000 is set, it goes to every other user; otherwise only to users
        /// whose Mask bit is set.
        /// </summary>
        private void CopyrightsObject()
        {
            _switch = !_switch;
            if (!_switch && _selectedListRight != null)
            {
                _selectedListRightOld = _selectedListRight;
                _varG.UserCopy.Num = _selectedListRightOld.Number - 1;
            }

            if (!_switch)
            {
                _varG.UserCopy.Num |= 0x008000;
                Array.Clear(_varG.UserCopy.Mask, 0, _varG.UserCopy.Mask.Length);
                EnabledAllCopyrights = false;
            }
            else
            {
                _varG.UserCopy.Num &= ~0x00008000;
                int k = _varG.UserCopy.Num & 0x007FFF;
                ushort validMask = ConfigProxy.AdditionalConfiguration.GroupPass.strUser[k].group_mask;
                if ((_varG.UserCopy.Num & 0x00010000) == 0x00010000)
                {
                    for (int i = 0; i < 256; i++)
                    {
                        if (i == k) continue;
                        ConfigProxy.AdditionalConfiguration.GroupPass.strUser[i].group_mask = validMask;
                    }
                }
                else
                {
                    for (int i = 0; i < 256; i++)
                    {
                        // The two extensions split the row index into a Mask word and a bit within
                        // it.
                        int valOffset = i.zoneOffset32();
                        int valIndex = i.zoneIndex32();
                        uint mask = (uint)1 << valIndex;
                        if ((_varG.UserCopy.Mask[valOffset] & mask) == mask)
                            ConfigProxy.AdditionalConfiguration.GroupPass.strUser[i].group_mask = validMask;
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
                if (value)
                    _varG.UserCopy.Num |= 0x010000;
                else
                    _varG.UserCopy.Num &= ~0x010000;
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

        #endregion


        #region Read key
        private Func<uint> OnReadKey { get; set; }

        private bool _canReadKey;

        private bool CanReadKey()
        {
            return _canReadKey;
        }

        private CommandViewModel _readKeyCommand;

        public CommandViewModel ReadKey
        {
            get
            {
                return _readKeyCommand ??
                       (_readKeyCommand = new CommandViewModel(Language.ReadKey,
                                                               new RelayCommand(param => DoReadKey(),
                                                                                param => CanReadKey())));
            }
        }

        /// <summary>
        /// Calls the reader on a pool thread. If it does not fault and returns a key other than 0
        /// or uint.MaxValue, the key is stored in strUser[LineNum].key, using LineNum as it is when
        /// the read ends. StartNew returns at once, so the finally block re-enables the command as
        /// soon as the read is queued.
        /// </summary>
        private void DoReadKey()
        {
            if (OnReadKey == null) return;
            _canReadKey = false;
            try
            {
                Task<uint>.Factory.StartNew(() => OnReadKey())
                    .Continue(
                    innerTask =>
                    {
                        if (innerTask == null || innerTask.IsFaulted) return;
                        var key = innerTask.Result;
                        if (key == uint.MaxValue || key == 0) return;
                        ConfigProxy.AdditionalConfiguration.GroupPass.strUser[LineNum].key = key;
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
        #endregion

        #region Overrides

        /// <summary>
        /// Selects row 0 through OnKeyChangedEvent, which also clears pending code errors, then
        /// resets Num, LineNum and the copy source and ends copy mode. If the shared update flag is
        /// 1, the flag is cleared and the filter is reapplied, rebuilding the rows. Row 0 is then
        /// selected again because that rebuild replaces the rows.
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
            if (_varG.update == 1)
            {
                _varG.update = 0;
                SelectGroup = _numberSelectGroup;
            }
            _listSelectedIndex = 0;
            if (_lstKeysPass.Count > 0)
                _selectedListRight = _lstKeysPass[0];
            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("SelectedListRight");
        }

        #endregion
    }
}
