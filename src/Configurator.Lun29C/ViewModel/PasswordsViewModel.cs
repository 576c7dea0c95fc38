/*
 * Presents the user password page: a list of ten PassGroupsViewModel entries numbered 1 to 10, all
 * built on the same configuration proxy, plus the flags for disarming and arming from the PCN and
 * the quick-arm flag. When an entry is clicked it raises OnKeyChanged, and OnKeyChangedEvent turns
 * that index into the list selection and notifies the view. The flag properties read and write
 * single bytes in the current configuration and compare them with the original configuration proxy
 * to drive the IsChanged* indicators.
 */
using System.Collections.ObjectModel;
using System.Windows;
using NorbeRex.Lun29C.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using Configurator.CommonViewModel;
using Languages;

namespace NorbeRex.Lun29C.ViewModel
{
    ///<summary>
    /// This class represents passwords for all users; part of LUN-29C user settings.
    ///</summary>
    public class PasswordsViewModel : Lun29CViewModelBase
    {
        #region Properties

        private Lun29CConfigurationProxy ConfigProxy
        {
            get { return _model as Lun29CConfigurationProxy; }
        }

        private Lun29CConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy; }
        }


        public ObservableCollection<PassGroupsViewModel> GroupUserPass
        {
            get { return _groupUserPass; }
        }

        readonly ObservableCollection<PassGroupsViewModel> _groupUserPass = new ObservableCollection<PassGroupsViewModel>();

        private int _listSelectedIndex = 0;

        private PassGroupsViewModel _selectedListRight = null;

        /// <summary>
        /// These plain setters raise no PropertyChanged; OnKeyChangedEvent raises the notifications
        /// itself when the selection changes through a click.
        /// </summary>
        public PassGroupsViewModel SelectedListRight
        {
            get { return _selectedListRight; }
            set { _selectedListRight = value; }
        }

        public int ListSelectedIndex
        {
            get { return _listSelectedIndex; }
            set { _listSelectedIndex = value; }
        }
        #endregion

        #region Constructors

        public PasswordsViewModel(BaseLun29CConfigurationProxy model)
            : base(model)
        {
            // Entries are numbered from 1, and PassGroupsViewModel converts Number into the 0..9
            // array index itself.
            for (byte i = 1; i <= 10; ++i)
            {
                PassGroupsViewModel pg = new PassGroupsViewModel(ConfigProxy, i);
                // Every entry reports clicks to this page, which keeps the selection in one place.
                pg.OnKeyChanged += OnKeyChangedEvent;
                _groupUserPass.Add(pg);
            }
            _model.ClonePasswords();
        }

        #endregion

        #region Events
        #endregion

        #region Delegates and instances
        #endregion

        #region Methods

        /// <summary>
        /// Receives the zero-based index from an entry and clamps a negative index to 0. Example:
        /// clicking entry 4 sends 3, which selects _groupUserPass[3]. Both selection properties are
        /// then announced so the list and the detail view follow.
        /// </summary>
        void OnKeyChangedEvent(object sender, GenericEventArgs<int> e)
        {
            int iLocal = e.Value;
            if (iLocal < 0)     // -1
                iLocal = 0;     // 0..9
            _listSelectedIndex = iLocal;
            if (_groupUserPass.Count > 0)
            { 
                _selectedListRight = _groupUserPass[iLocal]; // 0..9
            }
            OnPropertyChanged("ListSelectedIndex");
            OnPropertyChanged("SelectedListRight");
        }

        public bool EnableDisarmingPcn
        {
            // Any non-zero byte counts as enabled, and the setter stores exactly 1 or 0; the same
            // encoding is used for the arming and quick-arm flags.
            get { return ConfigProxy.Configuration.enableDisarmingFromPcn != 0; }
            set
            {
                ConfigProxy.Configuration.enableDisarmingFromPcn = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedEnableDisarmingPcn");
            }
        }

        /// <summary>
        /// The value of original configuration
        /// </summary>
        public bool OriginalEnableDisarmingPcn
        {
            get { return ConfigProxyOrig.Configuration.enableDisarmingFromPcn != 0; }
        }

        /// <summary>
        /// If EnableDisarmingPcn value changed, return true
        /// </summary>
        public bool IsChangedEnableDisarmingPcn
        {
            get { return !EnableDisarmingPcn.Equals(OriginalEnableDisarmingPcn); }
        }

        public bool EnableArmingPcn
        {
            get { return ConfigProxy.Configuration.enableArmingFromPcn != 0; }
            set
            {
                ConfigProxy.Configuration.enableArmingFromPcn = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedEnableArmingPcn");
            }
        }

        /// <summary>
        /// The value of original configuration
        /// </summary>
        public bool OriginalEnableArmingPcn
        {
            get { return ConfigProxyOrig.Configuration.enableArmingFromPcn != 0; }
        }

        /// <summary>
        /// If EnableArmingPcn value changed, return true
        /// </summary>
        public bool IsChangedEnableArmingPcn
        {
            get { return !EnableArmingPcn.Equals(OriginalEnableArmingPcn); }
        }

        public bool QuickSet
        {
            get { return ConfigProxy.Configuration.quickArm != 0; }
            set
            {
                ConfigProxy.Configuration.quickArm = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedQuickSet");
                // After a quick-arm change, calls the inherited Update so dependent bindings are
                // refreshed.
                Update();
            }
        }

        /// <summary>
        /// The value of original configuration
        /// </summary>
        public bool OriginalQuickSet
        {
            get { return ConfigProxyOrig.Configuration.quickArm != 0; }
        }

        /// <summary>
        /// If QuickSet value changed, return true
        /// </summary>
        public bool IsChangedQuickSet
        {
            get { return !QuickSet.Equals(OriginalQuickSet); }
        }

        public string VisibleQuickArming
        {
            get
            {
                // Jumper settings 3 and 4 hide the quick-arming option and every other value shows
                // it; the result is a Visibility name passed as a string to the binding.
                switch (ConfigProxy.Configuration.SJumpers)
                {
                    case 3:
                    case 4:
                        return "Collapsed";
                }
                return "Visible";
            }
        }

        #endregion
    }
}
