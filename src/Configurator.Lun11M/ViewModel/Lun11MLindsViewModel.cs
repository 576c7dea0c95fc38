/*
 * Presents the 31 lind groups of a configuration as a selectable list and shows a green or red
 * status image depending on whether any group is enabled. Each group gets a callback that
 * refreshes BusEnabled and reruns Update, and its TAN-changed event moves the list selection to
 * the position the event carries.
 */
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;

using System.Collections.ObjectModel;

using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11M.Model;

using Languages;

using NorbeRex.SharedResources;

namespace NorbeRex.Lun11M.ViewModel
{
	public class Lun11MLindsViewModel : SimBaseViewModel
	{
		private Lun11MLindGroupViewModel selectedItem;
        #region Properties

        private Lun11ConfigurationProxy lun11ConfigurationProxy
        {
            get { return _model as Lun11ConfigurationProxy; }
        }

        public bool BusEnabled
        {
            // True only while EnableTAN is zero, that is, while no bit of it is set.
            get { return lun11ConfigurationProxy.Configuration.EnableTAN==0; }
        }

	    private bool _enable = false;

		private readonly ObservableCollection<Lun11MLindGroupViewModel> _linds = new ObservableCollection<Lun11MLindGroupViewModel>();
		private int _ListSelectedIndex = 0;

		public Lun11MLindsViewModel(BaseLun11ConfigurationProxy model) : base(model)
		{
			// Groups are created with numbers 1 to 31, while list positions run 0 to 30.
			for (var i = 1; i <= 31; i++)
			{
				var lind = new Lun11MLindGroupViewModel(model, i, RefreshBusEnabled);
				lind.OnTanChanged += OnTanChangedEvent;
				_linds.Add(lind);
			}

            _ListSelectedIndex = 0;

		    selectedItem = _linds[0];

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
            for (var i = 0; i < _linds.Count; i++)
            {
	            // The first enabled group sets true and ends the scan; if none is enabled, the
	            // last pass leaves false.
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
            SetImage();
           
			base.Update();
		}

		/// <summary>
		/// Passed to each group as a callback; it announces BusEnabled and recomputes the status
		/// image.
		/// </summary>
		protected void RefreshBusEnabled()
		{
			OnPropertyChanged("BusEnabled");
			Update();
		}
		public int ListSelectedIndex
		{
			get { return _ListSelectedIndex; }
			set
			{
				_ListSelectedIndex = value;
			}
		}

		public Lun11MLindGroupViewModel lstSelectedItem
		{
			get { return selectedItem; }
			set
			{
				selectedItem = value;
			}
		}

		public ObservableCollection<Lun11MLindGroupViewModel> Linds
		{
			get { return _linds; }
		}

		

		private void OnTanChangedEvent(object sender, GenericEventArgs<int> e)
		{
			// Selection is reset to 0 and announced before being set to e.Value, so the view
			// notices even an unchanged index; unlike the extender list, this handler does not
			// call Update.
			_ListSelectedIndex = 0;
			selectedItem = _linds[0];
			OnPropertyChanged("ListSelectedIndex");
			OnPropertyChanged("lstSelectedItem");
			_ListSelectedIndex = e.Value;
			selectedItem = _linds[e.Value];

			OnPropertyChanged("ListSelectedIndex");
			OnPropertyChanged("lstSelectedItem");
		}


		#endregion Methods
	}
}
