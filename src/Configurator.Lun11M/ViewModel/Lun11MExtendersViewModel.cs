/*
 * Builds the list of extender slot view models for a configuration and shows a green or red status
 * image depending on whether any slot is enabled. The constructor fills the list, selects the
 * first slot and runs Update, and only then asks the model to clone its extenders. Each slot's
 * enabled-changed event moves the selection to the position the event carries and reruns Update,
 * which recomputes the enabled flag before refreshing bindings.
 */
using Languages;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using NorbeRex.Lun11M.Model.Enums;

using NorbeRex.SharedResources;

namespace NorbeRex.Lun11M.ViewModel
{
    class Lun11MExtendersViewModel : SimBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Shared lookup from extender type to its localized display name; its values also fill
        /// each additional device's Types list.
        /// </summary>
        public static readonly Dictionary<ExtenderType, string> ExtenderTypes = new Dictionary<ExtenderType, string>
        {
            {
                ExtenderType.H_Extender,Language.ExtenderType_Lun11H
            },
            {
                ExtenderType.E_Extender,Language.ExtenderType_Lun11E
            },
        };

        public static readonly Dictionary<PeripheralsType, string> TANDeviceTypes = new Dictionary<PeripheralsType, string>
        {
            {
                PeripheralsType.LindTM,Language.LindTM
            },
            {
                PeripheralsType.AddressSensor,Language.AddressModule
            },
        };

        private readonly ObservableCollection<Lun11MExtenderViewModel> _extenders;
        private int _ListSelectedIndex;
        private Lun11MExtenderViewModel selectedItem;
        /// <summary>
        /// True when at least one extender is enabled; written by SetImage and read by
        /// ChangeImagePath.
        /// </summary>
        private bool _enable;

        #endregion Fields

        #region Constructors

        public Lun11MExtendersViewModel(BaseLun11ConfigurationProxy model) : base(model)
        {
            _extenders = new ObservableCollection<Lun11MExtenderViewModel>();
            _ListSelectedIndex = 0;
            _enable = false;
            InitExtenders(model);
            _model.CloneExtenders();
        }

        private void InitExtenders(BaseLun11ConfigurationProxy model)
        {
            _extenders.Clear();
            // Slots are numbered from 1 to MaxExtenders, while the list and the selection use
            // zero-based positions.
            for (var i = 1; i <= Properties.Resources.MaxExtenders; i++)
            {
                var extender = new Lun11MExtenderViewModel(model, i);
                extender.OnExtenderEnabledChanged += OnExtenderEnabledChangedEvent;
                _extenders.Add(extender);
            }
            _ListSelectedIndex = 0;

            // MaxExtenders must be at least 1, or indexing the empty list throws.
            selectedItem = _extenders[0];

            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("lstSelectedItem");

            Update();
        }

        #endregion Constructors
        
        #region Properties

        public int ListSelectedIndex
        {
            get { return _ListSelectedIndex; }
            set
            {
                _ListSelectedIndex = value;
            }
        }

        public Lun11MExtenderViewModel lstSelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
            }
        }

        public ObservableCollection<Lun11MExtenderViewModel> Extenders
        {
            get { return _extenders; }
        }
       
        private void OnExtenderEnabledChangedEvent(object sender, GenericEventArgs<int> e)
        {
            // The selection is first reset to index 0 and announced, then set to e.Value and
            // announced again, so bound views see a change even when e.Value equals the current
            // index. e.Value must be a valid zero-based list position.
            _ListSelectedIndex = 0;
            selectedItem = _extenders[0];
            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("lstSelectedItem");
            _ListSelectedIndex = e.Value;
            selectedItem = _extenders[e.Value];

            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("lstSelectedItem");

            Update();
        }
        #endregion Properties

        #region Methods
        protected override void ChangeImagePath()
        {
            ImagePath = _enable ? "ok-green.png" : "ko-red.png";
        }
        private void SetImage()
        {
            for (var i = 0; i < _extenders.Count; i++)
            {
                // The first enabled slot sets true and ends the scan; if none is enabled, the last
                // pass leaves false.
                _enable = false;
                if (_extenders[i].Enabled)
                {
                    _enable = true;
                    return;
                }
            }
        }

        
        public override void Update()
        {
            // The flag is computed before the bindings and the base update run, so they see the
            // current state.
            SetImage();
            UpdateBinding(this);

           base.Update();
        }


        #endregion Methods
    }
}
