/*
 * Holds 31 LindGroupViewModel slots numbered 1 to 31 and moves the list selection to whichever
 * slot had its Enabled set. It shows a green image when any slot is enabled and a red one
 * otherwise. Every slot receives RefreshBusEnabled as its callback, so each Enabled change
 * re-raises BusEnabled. BusEnabled is true only while no EnableTAN bit is set at all.
 */
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.SharedResources;
using System.Collections.ObjectModel;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class LindsViewModel : SimBaseViewModel
    {
        private LindGroupViewModel selectedItem;
        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11M3ConfigurationProxy; }
        }

        public bool BusEnabled { get { return ConfigProxy.Configuration.EnableTAN == 0; } }

        private bool _enable = false;

        private readonly ObservableCollection<LindGroupViewModel> _linds = new ObservableCollection<LindGroupViewModel>();

        public LindsViewModel(BaseLun11M3ConfigurationProxy model)
            : base(model)
        {
			for (int i = 1; i <= 31; i++)
			{
				LindGroupViewModel lind = new LindGroupViewModel(model, i, RefreshBusEnabled);
				lind.OnTanChanged+=OnTanChangedEvent;
				_linds.Add(lind);
			}
            _ListSelectedIndex = 0;
            selectedItem = _linds[0];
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
                // _enable ends true at the first enabled slot, and false when no slot is enabled.
                _enable = false;
                if (_linds[i].Enabled)
                {
                    _enable = true;
                    return;
                }
            }
        }

        public override void Update()
        {
            // SetImage runs before base.Update so _enable is already current during the base
            // update.
            SetImage();
            base.Update();
            UpdateBinding(this);
        }

        protected void RefreshBusEnabled()
        {
            OnPropertyChanged("BusEnabled");
        }

        private int _ListSelectedIndex = 0;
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
            get
            {
                return selectedItem;
            }
            set
            {
                selectedItem = value;
            }
        }

        public ObservableCollection<LindGroupViewModel> Linds
        {
            get { return _linds; }
        }

        /// <summary>
        /// e.Value is the changed slot's Number-1, which is its index in _linds. The selection
        /// first goes to item 0 with both notifications, then to that index with a second pair of
        /// notifications.
        /// </summary>
        private void OnTanChangedEvent(object sender,GenericEventArgs<int> e)
        {
                _ListSelectedIndex = 0;
                selectedItem = _linds[0];
                OnPropertyChanged("ListSelectedIndex");
                OnPropertyChanged("lstSelectedItem");

            _ListSelectedIndex = e.Value;
            selectedItem = _linds[e.Value];
                OnPropertyChanged("ListSelectedIndex");
                OnPropertyChanged("lstSelectedItem");
        }
    }
}
