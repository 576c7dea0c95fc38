/*
 * Exposes seven indicator groups of a Lun25 configuration as a selectable list, and maps several
 * configuration flags to bindable booleans. Each group gets RefreshBusEnabled as a callback and
 * raises a TAN event that moves the list selection. The selected index is mirrored into the shared
 * VariablesGglobal. Each editable flag has an Original counterpart read from the unedited proxy
 * and an IsChanged property that compares the two. Update recomputes the status image from the
 * first enabled group and then refreshes the bindings.
 */
using System.Collections.ObjectModel;
using NorbeRex.Lun25.ViewModel;
using NorbeRex.Lun25.Model;
using System;
using NorbeRex.SharedResources;
using System.Diagnostics;
using Languages;

namespace NorbeRex.Lun25.ViewModel
{
     public class LindsViewModel : SimBaseViewModel
    {
        private LindGroupViewModel selectedItem;
        private VariablesGglobal _varG = null;

        /// <summary>
        /// Current edited configuration; the as-cast yields null if the model is another proxy
        /// type.
        /// </summary>
        private Lun25ConfigurationProxy ConfigProxy
        {
            get => _model as Lun25ConfigurationProxy;
        }

        /// <summary>
        /// Unedited configuration, read only by the Original properties for change detection.
        /// </summary>
        private Lun25ConfigurationProxy ConfigProxyOrig
        {
            get => _model.GetOriginalLunConfigurationProxy() as Lun25ConfigurationProxy;
        }

        public bool BusEnabled
        {
            // True only when EnableTAN is exactly zero, so any set bit makes it false, including
            // the high bit tested in SetImage.
            get =>
                ConfigProxy.Configuration.EnableTAN == 0; //включена шина индикаторы TAN
        }

        private bool _enable=false;
        private readonly ObservableCollection<LindGroupViewModel> _linds = new();
        private int _listSelectedIndex=0;

        public LindsViewModel(VariablesGglobal varG, BaseLun25ConfigurationProxy model) : base(model)
        {
            _varG = varG;
            // остальные индикаторы
            for (int i = 1; i <= 7; i++)
            {
                // Groups are numbered 1 to 7 while the list is zero-based, so group i sits at
                // index i-1.
                LindGroupViewModel lind = new(varG, model, i, RefreshBusEnabled);
                lind.EventTanChanged += OnTanChanged;
                _linds.Add(lind);
            }
            // The initial selection is set on the fields and announced by name, because the
            // lstSelectedItem setter raises no notification.
            _listSelectedIndex = 0;
            selectedItem= _linds[0];
            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("lstSelectedItem");
            _model.CloneLind();
            Update();
        }

        protected override void ChangeImagePath()
        {
            ImagePath = _enable ? "ok-green.png" : "ko-red.png";
        }

        private void SetImage()
        {
            for (int i = 0; i < _linds.Count; i++)
            {
                // Reset on each pass so the result is false when no group is enabled; the loop
                // returns at the first enabled group, so later groups never affect the image.
                _enable = false;
                if (_linds[i].Enabled)
                {
                    // Index 6 is the seventh group, which counts only if the high bit of EnableTAN
                    // is also set: 0x80000001 gives green, 0x00000001 gives red.
                    if (i == 6)
                    {
                        bool bb1 = ((ConfigProxy.Configuration.EnableTAN & 0x80000000) != 0);
                        _enable = bb1;
                    }
                    else _enable = true;
                    return;
                }
            }
        }

        // Обновление данных
        public override void Update()
        {
            SetImage();
            UpdateBinding(this);
            base.Update();
        }

        protected void RefreshBusEnabled()
        {
            OnPropertyChanged("BusEnabled");
            Update();
        }

        public int ListSelectedIndex
        {
            get {
                Debug.Print("VVVVVVVVVVVVVVVVVVV _varG.SelectedIndexLind[{0}][{1}]", _varG.SelectedIndexLind, _listSelectedIndex);
                // Reading the property also writes the index into the shared globals, so every
                // binding read keeps them in step.
                _varG.SelectedIndexLind =  _listSelectedIndex;
                return _listSelectedIndex; }
            set
			{
                _listSelectedIndex = value;

                _varG.SelectedIndexLind = value;
                Debug.Print("WWWWWWWWWWWWWWWWWWW _varG.SelectedIndexLind[{0}]", _varG.SelectedIndexLind);
            }
        }
        public LindGroupViewModel lstSelectedItem
        {
            get
            { return selectedItem; }
            set 
			{ 
				selectedItem = value;
			}
        }

        public ObservableCollection<LindGroupViewModel> Linds
        {
            get => _linds;
        }

        private void OnTanChanged(object sender, GenericEventArgs<int> e)
        {
            Debug.Print("@@@@@@@@@@@@@@@@@@@ chek enable[{0}]", e.Value);
            // Negative values fall back to the first group; a non-negative value must be below 7
            // or the collection indexer throws; for example, 3 selects group 4.
            if (e.Value < 0)
            {
                _listSelectedIndex = 0;
                selectedItem= _linds[0];
                OnPropertyChanged("ListSelectedIndex");
                OnPropertyChanged("lstSelectedItem");
            }
            else
            {
                _listSelectedIndex = e.Value;
                selectedItem = _linds[e.Value];
                OnPropertyChanged("ListSelectedIndex");
                OnPropertyChanged("lstSelectedItem");
            }
        }

        public bool CheckLindNotifSound
        {
            get
            {
                // Only a stored 1 reads as enabled and any other byte reads as off, while the
                // setter writes just 0 or 1.
                return ConfigProxy.Configuration.TroublesSoundLind9MEnabled == 1;
            }

            set
            {
                ConfigProxy.Configuration.TroublesSoundLind9MEnabled = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedCheckLindNotifSound");
                Update();
            }
        }

        public bool OriginalCheckLindNotifSound
        {
            get => ConfigProxyOrig.Configuration.TroublesSoundLind9MEnabled == 1;
        }

        public bool IsChangedCheckLindNotifSound
        {
            // True when the edited flag differs from the unedited configuration; the setter above
            // raises its change notification.
            get => !CheckLindNotifSound.Equals(OriginalCheckLindNotifSound);
        }

        // SIREN
        public bool KeyboardSirenEnable
        {
            // The stored flag is inverted and only bit 0 is tested, so 0x02 reads as enabled. The
            // setter overwrites the whole byte with 0 or 1 and, unlike CheckLindNotifSound, does
            // not call Update.
            get => (ConfigProxy.Configuration.KeyboardSirenDisabled & 1) == 0;

            set
            {
                ConfigProxy.Configuration.KeyboardSirenDisabled = (byte)(value ?0 : 1);
                OnPropertyChanged("IsChangedKeyboardSirenEnable");
            }
        }

        public bool OriginalKeyboardSirenEnable
        {
            get =>
                (ConfigProxyOrig.Configuration.KeyboardSirenDisabled & 1) == 0;
        }

        public bool IsChangedKeyboardSirenEnable
        {
            get => !KeyboardSirenEnable.Equals(OriginalKeyboardSirenEnable);
        }
    }
}
