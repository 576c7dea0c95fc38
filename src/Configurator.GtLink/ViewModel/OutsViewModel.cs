/*
 * Builds the output settings screen. OutsViewModel creates one OutViewModel for each of outputs 0
 * to 10. Each row reads and writes out_type, and for the first eight outputs also out_arm_type,
 * directly in the working configuration. After the rows exist, the constructor calls CloneOut, so
 * any existing second proxy holds a snapshot that the IsChanged properties compare labels against.
 * A row raises EventTypeChanged with its index when its value is set, and the list turns that into
 * its selected index.
 */
using System;
using System.Collections.Generic;
using NorbeRex.GtLink.Model;
using Configurator.CommonViewModel;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.GtLink.ViewModel
{
    public class OutsViewModel : GtLinkViewModelBase
    {
        #region Fields
        private GtLinkConfigurationProxy ConfigProxy { get { return _model as GtLinkConfigurationProxy; } }
        private GtLinkConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalGtLinkConfigurationProxy() as GtLinkConfigurationProxy; } }
        private int _index, _selectedIndex;

        private OutViewModel _lstSelectedItem;
        private List<OutViewModel> _lstOuts;
        #endregion

        #region Properties
        public List<OutViewModel> OutsList { get { return _lstOuts; } protected set { _lstOuts = value; } }
        public OutViewModel lstSelectedItem { get { return _lstSelectedItem; } set { _lstSelectedItem = value; } }
		/// <summary>
		/// Negative values are clamped to 0. Exactly -1 raises Refreshed instead of rebinding; for
		/// example -1 stores 0 and refreshes, while -5 stores 0 and rebinds.
		/// </summary>
		public int ListSelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				_selectedIndex = (value < 0) ? 0 : value;
				if(value == -1)
					RaiseRefreshed();
				else
					UpdateBinding(this);
			}
		}
        #endregion

        #region Constructors

        public OutsViewModel(BaseGtLinkConfigurationProxy model) : base(model)
        {
            OutsList = new List<OutViewModel>();
			// The 11 rows match out_type's 11 bytes and the 11 labels in OutViewModel.strNum.
			for (int i = 0; i < 11; i++)
			{
				OutViewModel ow = new OutViewModel(_model, i);
				ow.EventTypeChanged += OnTypeChanged;
				OutsList.Add(ow);
			}
  			// Snapshot is taken after the rows are built, so it reflects the configuration as
  			// loaded.
  			_model.CloneOut();
            Update();
        }

		/// <summary>
		/// Selects the row that changed; for example, a change in the Battery row (index 9) sets
		/// the selected index to 9. Negative indexes become 0.
		/// </summary>
		void OnTypeChanged(object sender, SharedResources.GenericEventArgs<Int32> e)
		{
			OnPropertyChanged("ListSelectedIndex");
			_index = (e.Value < 0) ? 0 : e.Value;
			_selectedIndex = _index;
			UpdateBinding(this);
		}
		
		/// <summary>
		/// Selects the first row; the loop breaks after one item. An empty list leaves the
		/// selection unchanged.
		/// </summary>
		public override void Update()
        {
            foreach (var vm in _lstOuts)
            {
                _lstSelectedItem = vm;
                OnPropertyChanged("lstSelectedItem");
                break;
            }
			UpdateBinding(this);
        }

		#endregion // Constructors

    }

    #region OutViewModel

    public class OutViewModel : DecoratorViewModelBase
    {
        #region Fields
        private GtLinkConfigurationProxy ConfigProxy { get { return _model as GtLinkConfigurationProxy; } }
        private GtLinkConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalGtLinkConfigurationProxy() as GtLinkConfigurationProxy; } }

        private readonly int _number;
        /// <summary>
        /// Labels for indexes 0 to 10. Any other _number makes Number throw.
        /// </summary>
        private readonly string[] strNum = new string[] { "Out1", "Out2", "Out3", "Out4", "Out5", "Out6", "Out7", "Out8", "Link", "Battery", "Tamper" };
		private Dictionary<byte, string> _outType;
		private Dictionary<byte, string> _outputSetting;
        #endregion

        #region Properties
        #region Number
        public string Number { get { return strNum[_number]; } }
        #endregion
        #region OutputSetting
        /// <summary>
        /// Only Out1 to Out8 (indexes 0 to 7) have an arm setting, matching out_arm_type's 8 bytes.
        /// The value is returned as a visibility name string.
        /// </summary>
        public string VisibleOutputSetting { get { if (_number < 8) return "Visible"; else return "Collapsed"; } }
        #endregion
        #endregion

        #region Events
        public event EventHandler<SharedResources.GenericEventArgs<Int32>> EventTypeChanged;
        #endregion
        #region Constructors
        public OutViewModel(BaseGtLinkConfigurationProxy model, int outNumber)
            : base(model)
        {
			_number = outNumber;
			// Maps stored bytes 0 and 1 to localized labels. The setters map a chosen label back
			// to its byte.
			_outType = new Dictionary<byte, string>()
			{
				{ 0, Languages.Language.NormallyOpen },
				{ 1, Languages.Language.NormallyClosed }
			};
			OutTypesList = new List<string>(_outType.Values);
			_outputSetting = new Dictionary<byte, string>()
			{
				{ 0, Languages.Language.ByLevel },
				{ 1, Languages.Language.ByImpulse }
			};
			OutputSettingList = new List<string>(_outputSetting.Values);
            Update();
        }
        #endregion
        #region Properties
		#region OutTypesList
		public List<string> OutTypesList { get; set; } 
		#endregion
		#region OutType
		public Dictionary<byte, string> OutTypes { get { return _outType; } set { _outType = value; } }
        /// <summary>
        /// A byte not in the map, such as 2 or 0xFF, makes TryGetValue set the result to null. With
        /// no proxy the result is an empty string instead.
        /// </summary>
        public string OutType
        {
            get
            {
                string outType = string.Empty;
                if (ConfigProxy != null)
                {
                    byte ot = ConfigProxy.Configuration.out_type[_number];
                    _outType.TryGetValue(ot, out outType);
                }
                return outType;
            }
            set
            {
                // After writing, the setter notifies IsChangedOutType and reports this row's index
                // to OutsViewModel.
                byte outTp = CommonExtension.KeyByValue(OutTypes, value);
                if (ConfigProxy != null)
                {
                    ConfigProxy.Configuration.out_type[_number] = outTp;
                }
                OnPropertyChanged("IsChangedOutType");
				if (EventTypeChanged != null)
					EventTypeChanged(this, new SharedResources.GenericEventArgs<Int32>(_number));
			}
        }
		public string OriginalOutType
		{
			get
			{
				string outType = string.Empty;
				if (ConfigProxyOrig != null)
				{
					byte ot = ConfigProxyOrig.Configuration.out_type[_number];
					_outType.TryGetValue(ot, out outType);
				}
				return outType;
			}
		}
		/// <summary>
		/// An unknown byte on either side gives a null label, so this reports no change. Otherwise
		/// it compares labels, not bytes.
		/// </summary>
		public bool IsChangedOutType
		{
            get {
                return ((OutType == null) || (OriginalOutType == null)) ? false : !OutType.Equals(OriginalOutType);
            }
        }
		#endregion

		#region OutputSettingList
		public List<string> OutputSettingList { get; set; }
		#endregion
		#region OutputSetting
		/// <summary>
		/// Outputs 8 to 10 always read an empty string. Setting them writes nothing but still
		/// raises both notifications.
		/// </summary>
		public string OutputSetting
		{
			get
			{
				string outputSetting = string.Empty;
				if (ConfigProxy != null && _number < 8)
				{
					byte ot = ConfigProxy.Configuration.out_arm_type[_number];
					_outputSetting.TryGetValue(ot, out outputSetting);
				}
				return outputSetting;
			}
			set
			{
				byte outSet = CommonExtension.KeyByValue(_outputSetting, value);
				if (ConfigProxy != null && _number < 8)
				{
					ConfigProxy.Configuration.out_arm_type[_number] = outSet;
				}
				OnPropertyChanged("IsChangedOutputSetting");
				if (EventTypeChanged != null)
					EventTypeChanged(this, new SharedResources.GenericEventArgs<Int32>(_number));
			}
		}
		public string OriginalOutputSetting
		{
			get
			{
				string outputSetting = string.Empty;
				if (ConfigProxyOrig != null && _number < 8)
				{
					byte ot = ConfigProxyOrig.Configuration.out_arm_type[_number];
					_outputSetting.TryGetValue(ot, out outputSetting);
				}
				return outputSetting;
			}
		}
		public bool IsChangedOutputSetting
		{
			get
			{
				return ((OutputSetting == null) || (OriginalOutputSetting == null)) ? false : !OutputSetting.Equals(OriginalOutputSetting);
			}
		}
		#endregion
        #endregion

        #region Methods
        public override void Update()
        {
            UpdateBinding(this);
        }
        #endregion
    }
    #endregion
}
