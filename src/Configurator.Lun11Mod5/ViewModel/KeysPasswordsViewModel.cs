namespace NorbeRex.Lun11Mod5.ViewModel {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using global::Configurator.CommonViewModel;
    using Model;
    using SharedResources;
    using SharedResources.Extensions;
    using System.Timers;

    /// <summary>
    /// ViewModelBase для работы со вкладкой "Ключи доступа"
    /// </summary>
    public class KeysPasswordsViewModel : Lun11m5ViewModelBase
    {
        /// <summary>
        /// Lines shown in the list; either all 512 lines or only those of the selected group.
        /// </summary>
        private readonly ObservableCollection<KeyPasswordViewModel> _lstKeysPass = new ObservableCollection<KeyPasswordViewModel>();
        private int _listSelectedIndex = 0;
        private string _numberSelectGroup = Languages.Language.All;
        private Timer _timerRepeatCommands = null;
        /// <summary>
        /// True when idle, false while copy mode waits for the second press that applies the copy.
        /// </summary>
        private bool _switch = true;
        private KeyPasswordViewModel _selectedListRight;
        /// <summary>
        /// Source line of a copy, kept so the selection can be put back on it during copy mode.
        /// </summary>
        private KeyPasswordViewModel _selectedListRightOld;
        private VariablesGglobal _varG;
        private Dictionary<byte, string> _selectGroups;
        private ICommand _copyrights;
        private bool _enabledAllCopyrights;
        private bool _isToggleBtn;
        private bool _isInversionToggleBtn;
        private bool _canReadKey;
        private CommandViewModel _readKeyCommand;
        /// <summary>
        /// Zero-based index of the selected line (Number - 1); DoReadKey stores the read key in
        /// this line.
        /// </summary>
        public int LineNum;

        #region Конструктор и методы

        public KeysPasswordsViewModel(VariablesGglobal varG, BaseLun11m5ConfigurationProxy model, Func<uint> readKey) : base(model)
        {
            _varG = varG;
            // 16 words of 32 bits give one bit per line, 512 in all.
            if (_varG.UserCopy.Mask == null) _varG.UserCopy.Mask = new uint[16];
            if (readKey != null && OnReadKey == null) OnReadKey += readKey;
            // Without a delegate the flag stays false, which keeps the ReadKey command disabled.
            _canReadKey = (readKey != null);

            // Key 0 stands for all groups and keys 1..16 for group numbers; SelectGroup maps the
            // chosen label back to its key.
            _selectGroups = new Dictionary<byte, string>
            {
                { 0, Languages.Language.All }, { 1, " 1" }, { 2, " 2" }, { 3, " 3" }, { 4, " 4" }, { 5, " 5" },
                { 6, " 6" }, { 7, " 7" }, { 8, " 8" }, { 9, " 9" }, { 10, "10" }, { 11, "11" }, { 12, "12" },
                { 13, "13" }, { 14, "14" }, { 15, "15" }, { 16, "16" }
            };
            SelectGroupsList = new List<string>(_selectGroups.Values);
            _copyrights = new RelayCommand(param => CopyrightsObject(), param => CanCopyrights());
            // Each line reports edits through OnKeyChanged, which makes it the selected line.
            for (int i = 0; i < 512; i++)
            {
                KeyPasswordViewModel kpvm = new KeyPasswordViewModel(_varG, _model, i);
                kpvm.OnKeyChanged += OnKeyChangedEvent;
                _lstKeysPass.Add(kpvm);
            }
            _model.CloneKeysPasswords();
            Update();
        }

        private void OnKeyChangedEvent(object sender, GenericEventArgs<int> e)
        {
            // Update passes this view model as sender, which is not in the list, so the index
            // falls back to 0.
            int index = _lstKeysPass.IndexOf(sender as KeyPasswordViewModel);
            if( index < 0 ) index = 0;
            // Before the selection moves, the previously edited line (TmpCodeOld) has its
            // 4-character user or force code cleared according to its ResultValidationErr value.
            // For one of those values CodeFlag picks which code is cleared. The error is then
            // reset.
            if (_varG.TmpCodeOld > 0 && _lstKeysPass.Count > 0)
            {
                KeyPasswordViewModel data = _lstKeysPass.FirstOrDefault(k => k.Number == _varG.TmpCodeOld);
                if (data != null && (data.UserCode.Length == 4 || data.ForceUserCode.Length == 4))
                {
                    if (data.ResultValidationErr == "22222") data.UserCode = string.Empty;
                    if (data.ResultValidationErr == "33333") data.ForceUserCode = string.Empty;
                    if (data.ResultValidationErr == "11111")
                    {
                        if (_varG.CodeFlag == 1) data.UserCode = string.Empty;
                        if (_varG.CodeFlag == 2) data.ForceUserCode = string.Empty;
                        _varG.CodeFlag = 0;
                    }
                    data.ResultValidationErr = string.Empty;
                }
                UpdateBinding(this);
            }
            // The current code becomes the previous one for the next event.
            _varG.TmpCodeOld = _varG.TmpCodeNew;
            _listSelectedIndex = index;
            if( _lstKeysPass.Count > 0) _selectedListRight = _lstKeysPass[index];
            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("SelectedListRight");
        }

        private KeyPasswordViewModel CreateKeyPassword(int i)
        {
            KeyPasswordViewModel kpvm = new KeyPasswordViewModel(_varG, _model, i);
            kpvm.OnKeyChanged += OnKeyChangedEvent;
            return kpvm;
        }

        private void OnTimer(object sender, ElapsedEventArgs e)
        {
            // One-shot: the timer is dropped so that the next redirected selection creates a new
            // one.
            _timerRepeatCommands.Stop();
            _timerRepeatCommands = null;
            // Puts the selection back on the copy source.
            _selectedListRight = _selectedListRightOld;
            OnPropertyChanged("SelectedListRight");
        }

        #endregion Конструктор и методы

        #region Свойства

        private Lun11m5ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11m5ConfigurationProxy; }
        }

        public ObservableCollection<KeyPasswordViewModel> LstKeysPass
        {
            get { return _lstKeysPass; }
        }

        /// <summary>
        /// Выбранный объект, используется для расширенной конфигурации
        /// </summary>
        public KeyPasswordViewModel SelectedListRight
        {
            get { return _selectedListRight; }
            set
            {
                _selectedListRight = value;
                if (value != null)
                {
                    // LineNum follows every non-null selection, so a read key lands on the
                    // selected line.
                    LineNum = value.Number - 1;
                    // In copy mode, selecting a line other than the source starts a 1 ms one-shot
                    // timer whose handler restores the source as the selection.
                    if ((_varG.UserCopy.Num & 32767) != value.Number - 1 && !_switch)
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
                        // Otherwise the new selection is confirmed to the view.
                        OnPropertyChanged("SelectedListRight");
                    }
                }
            }
       }

        public int ListSelectedIndex
        {
            get { return _listSelectedIndex; }
            set
            {
                _listSelectedIndex = value;
            }
        }

        public List<string> SelectGroupsList
        {
            get;
            set;
        }

        public string SelectGroup
        {
            get { return _numberSelectGroup; }
            set
            {
                _numberSelectGroup = value;
                // 0 for "All"; otherwise group n is tested as bit n-1 of each line's group_mask,
                // so group 3 checks the bit with value 4.
                byte numberByte = _selectGroups.KeyByValue(value);
                // Every line is created anew, so earlier selections no longer refer to list
                // members.
                _lstKeysPass.Clear();
                for (int i = 0; i < 512; i++)
                {
                    if (numberByte == 0)
                    {
                        _lstKeysPass.Add(CreateKeyPassword(i));
                    }
                    else
                    {
                        int mask = 0;
                        if(i<256) mask = ConfigProxy.AdditionalConfiguration.GroupPass.strUser[i].group_mask & (ushort) (1 << (numberByte-1));
                        else mask = ConfigProxy.UserPassTowConfig.strUser[i-256].group_mask & (ushort)(1 << (numberByte - 1));
                        if( mask > 0 ) _lstKeysPass.Add(CreateKeyPassword(i));
                    }
                }
                // Changing the filter ends any copy in progress and forgets the source and the
                // selection.
                _varG.UserCopy.Num = 0;
                _selectedListRightOld = _selectedListRight = null;
                _switch = true;
                OnPropertyChanged("CopyrightsTxt");
            }
        }
        public string CopyrightsTxt
        {
            get
            {
                // The getter also sets both toggle flags from _switch and notifies them, so
                // reading the caption refreshes the button states.
                _isToggleBtn = _switch;
                _isInversionToggleBtn = !_switch;
                OnPropertyChanged("IsToggleBtn");
                OnPropertyChanged("IsInversionToggleBtn");
                return _switch ? Languages.Language.BtnCopyOn : Languages.Language.BtnCopyOK;
            }
        }

        /// <summary>
        /// Команда копирования паролей через маску
        /// </summary>
        public ICommand Copyrights
        {
            get { return _copyrights; }
        }

        private bool CanCopyrights()
        {
            return true;
        }

        private void CopyrightsObject()
        {
            // Each press flips between idle and copy mode.
            _switch = !_switch;
            if (!_switch && _selectedListRight != null)
            {
                // Entering copy mode with a selection records it as the source; with none, Num
                // keeps its previous source index.
                _selectedListRightOld = _selectedListRight;
                _varG.UserCopy.Num = _selectedListRightOld.Number - 1;
            }
            if (!_switch)
            {
                // Entering copy mode sets the flag, clears all target bits and turns copy-to-all
                // off.
                _varG.UserCopy.Num |= 32768;
                Array.Clear(_varG.UserCopy.Mask, 0, _varG.UserCopy.Mask.Length);
                EnabledAllCopyrights = false;
            }
            else
            {
                _varG.UserCopy.Num &= ~32768;
                // Leaving copy mode reads the source's group mask; source 300, for instance, reads
                // UserPassTowConfig.strUser[44].
                int shortLinenum = _varG.UserCopy.Num & 32767;
                ushort mask = shortLinenum < 256 ? ConfigProxy.AdditionalConfiguration.GroupPass.strUser[shortLinenum].group_mask : ConfigProxy.UserPassTowConfig.strUser[shortLinenum-256].group_mask;
                // With copy-to-all, every line except the source gets the mask; otherwise only the
                // lines whose bit is set in UserCopy.Mask get it.
                if ((_varG.UserCopy.Num & 65536) == 65536)
                {
                    for (int i = 0; i < 512; i++)
                    {
                        if (i == shortLinenum) continue;
                        if (i < 256) ConfigProxy.AdditionalConfiguration.GroupPass.strUser[i].group_mask = mask;
                        else  ConfigProxy.UserPassTowConfig.strUser[i-256].group_mask = mask;
                    }
                }
                else
                {
                    for (int i = 0; i < 512; i++)
                    {
                        // num selects the word of Mask and bit the position within it for line i.
                        int num = CommonExtension.zoneOffset32(i);
                        int bit = CommonExtension.zoneIndex32(i);
                        uint bitMask = (uint)1 << bit;
                        if ((_varG.UserCopy.Mask[num] & bitMask) == bitMask)
                        {
                            if (i < 256) ConfigProxy.AdditionalConfiguration.GroupPass.strUser[i].group_mask = mask;
                            else ConfigProxy.UserPassTowConfig.strUser[i-256].group_mask = mask;
                        }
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
                // The flag sits in Num beside the source index and is cleared again each time copy
                // mode is entered.
                if (value) _varG.UserCopy.Num |= 65536;
                else _varG.UserCopy.Num &= ~65536;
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

        /// <summary>
        /// Делегат, через который передаётся ссылка на метод, читающий ключ с ПЛК.
        /// Если не нужно - передаётся null
        /// </summary>
        private Func<uint> OnReadKey { get; set; }

        private bool CanReadKey()
        {
            return _canReadKey;
        }

        /// <summary>
        /// Команда, читающая  ключ с ПЛК. Если не нужно, ссылка на Code.
        /// Необходимо индексировать бинд на ListSelectedIndex т.к. вкладки ТачПанели
        /// и пароли меняются в зависимости от ID выбранной строки
        /// </summary>
        public CommandViewModel ReadKey
        {
            get
            {
                // Created on first use and reused afterwards.
                return _readKeyCommand ?? (_readKeyCommand =
                new CommandViewModel(
                    Languages.Language.ReadKey,
                    new RelayCommand(param => DoReadKey(), param => CanReadKey())
                    )
                    );
            }
        }

        private void DoReadKey()
        {
            if (OnReadKey == null) return;
            // Disables the command while the read is started.
            _canReadKey = false;
            try
            {
                // The read runs on a task, and the continuation stores its result.
                Task.Factory.StartNew(() => OnReadKey())
                    .Continue(innerTask =>
                    {
                        if (innerTask == null || innerTask.IsFaulted) return;
                        uint key = innerTask.Result;
                        // A faulted read, uint.MaxValue or 0 leaves the key unchanged.
                        if (key == uint.MaxValue || key == 0) return;
                        // LineNum is read when the continuation runs, so the key goes to the line
                        // selected at that moment.
                        if (LineNum < 256) ConfigProxy.AdditionalConfiguration.GroupPass.strUser[LineNum].key = key;
                        else ConfigProxy.UserPassTowConfig.strUser[LineNum-256].key = key;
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

        #endregion Свойства

        #region IRefreshable Members

        public override void Update()
        {
            OnKeyChangedEvent(this, new GenericEventArgs<int>(-1));
            _varG.UserCopy.Num = LineNum = 0;
            _selectedListRightOld = _selectedListRight = null;
            // The list is rebuilt with the current filter only when the shared update flag asks
            // for it, and the flag is then cleared.
            if (_varG.update == 1)
            {
                _varG.update = 0;
                SelectGroup = _numberSelectGroup;
            }
            // The first line becomes the selection and copy mode is left.
            _listSelectedIndex = 0;
            if (_lstKeysPass.Count > 0) _selectedListRight = _lstKeysPass[0];
            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("SelectedListRight");
            _switch = true;
            RaiseRefreshed();
            UpdateBinding(this);
            OnPropertyChanged("SelectGroup");
        }

        #endregion IRefreshable Members
    }
}
