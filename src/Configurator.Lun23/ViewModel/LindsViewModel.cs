/*
 * Lists six peripheral slots, numbered 1 to 6, and holds a setting they share. Each slot calls
 * back RefreshBusEnabled when its enable bit changes and raises EventTanChanged, which moves the
 * selection to that slot. Update recomputes the status icon from whether any slot is enabled. The
 * Lind trouble-sound flag is also edited here and compared with the original configuration.
 */
using System;
using System.Collections.ObjectModel;
using NorbeRex.Lun23.Model;
using NorbeRex.Lun23.Model.Enums;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun23.ViewModel
{
    public class LindsViewModel : SimBaseViewModel
    {
        private LindGroupViewModel selectedItem;

    	private Lun23ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun23ConfigurationProxy; }
        }

        private Lun23ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy; }
        }


        public bool BusEnabled
        {
            get {
                // True only while no bit of EnableTAN is set, so enabling any slot makes it false.
                return ConfigProxy.Configuration.EnableTAN == 0;
            }
        }

        private bool _enable = false;
        private readonly ObservableCollection<LindGroupViewModel> _linds = new ObservableCollection<LindGroupViewModel>();
        private int _ListSelectedIndex = 0;

        public LindsViewModel(BaseLun23ConfigurationProxy model) : base(model)
        {
            // Numbers 1 to 4 become address modules and 5 to 6 become Lind device or keypad slots;
            // each slot gets RefreshBusEnabled as its callback.
            for (int i = 1; i <= 6; i++)
            {
                var svm = new LindGroupViewModel(model, i, RefreshBusEnabled);
                svm.EventTanChanged += OnTanChanged;
                _linds.Add(svm);
            }
            _ListSelectedIndex = 0;
            selectedItem = _linds[0];
            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("lstSelectedItem");

            // Runs after all six slot constructors have written to the configuration through their
            // Type and Group re-assignments.
            _model.CloneLind();
            Update();
        }

        protected override void ChangeImagePath()
        {
            ImagePath = _enable ? "ok-green.png" : "ko-red.png";
        }

        private void SetImage()
        {
            // Leaves _enable true if any slot is enabled, stopping at the first one found; when no
            // slot is enabled, every pass resets it to false.
            for (int i = 0; i < _linds.Count; i++)
            {
                _enable = false;
                if (_linds[i].Enabled)
                {
                    _enable = true;
                    break;
                }
            }
        }

        public override void Update()
        {
            // SetImage runs first so that _enable is current before the bindings and the base
            // update run.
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
            get
            {
                return _ListSelectedIndex;
            }
            set
            {
                _ListSelectedIndex = value;
            }
        }

        public LindGroupViewModel lstSelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; }
        }

        public ObservableCollection<LindGroupViewModel> Linds
        {
            get
            {
                return _linds;
            }
        }

        private void OnTanChanged(object sender, GenericEventArgs<int> e)
        {
            // Selecting the first slot before the sender's index (e.Value is Number - 1), with
            // notifications each time, makes both properties change value even when the sender was
            // already selected, unless the sender is slot 1.
            _ListSelectedIndex = 0;
            selectedItem = _linds[0];
            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("lstSelectedItem");

            _ListSelectedIndex = e.Value;
            selectedItem = _linds[e.Value];
            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("lstSelectedItem");
        }

        public bool CheckLindNotifSound
        {
            // The flag is stored as a byte: 1 means on, and any other value reads as off.
            get { return ConfigProxy.Configuration.TroublesSoundLind9MEnabled == 1; }
            set
            {
                ConfigProxy.Configuration.TroublesSoundLind9MEnabled = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedCheckLindNotifSound");
                Update();
            }
        }

        public bool IsChangedCheckLindNotifSound
        {
            get
            {
                return !CheckLindNotifSound.Equals(OriginalCheckLindNotifSound);
            }
        }

        public bool OriginalCheckLindNotifSound
        {
            get { return ConfigProxyOrig.Configuration.TroublesSoundLind9MEnabled == 1; }
        }

    }
}
