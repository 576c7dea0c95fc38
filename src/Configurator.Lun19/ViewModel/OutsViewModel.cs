namespace NorbeRex.Lun19.ViewModel
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using NorbeRex.Lun11.Extensions;
	using global::Configurator.Lun19.Model;
	using global::Configurator.Lun19.Model.Consts;
	using global::Configurator.Lun19.Model.Enum;
	using Languages;

	/// <summary>
	/// Class OutsViewModel.
	/// </summary>
	public class OutsViewModel : NorbeRex.Lun11.ViewModel.Lun11ViewModelBase
	{
		/// <summary>
		/// The _outs
		/// </summary>
		private ObservableCollection<OutViewModel> _Outs;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutsViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
		public OutsViewModel(NorbeRex.Lun11.Model.BaseLun11ConfigurationProxy model)
            : base(model)
        {
            _Outs = new ObservableCollection<OutViewModel>();
            for (int i = 0; i < Lun19Consts.MaxOuts; i++)
            {
                _Outs.Add(new OutViewModel(model, i));
            }
            _model.CloneOut();
            this.Update();
        }

        /// <summary>
        /// Gets the outs.
        /// </summary>
        /// <value>The outs.</value>
		public ObservableCollection<OutViewModel> Outs
		{
			get { return _Outs; }
		}
	}

	/// <summary>
	/// Class OutViewModel.
	/// </summary>
	public class OutViewModel : Lun11.ViewModel.DecoratorViewModelBase
	{
		/// <summary>
		/// The out types dictionary
		/// </summary>
		private static readonly Dictionary<OutTypeEnum, string> outTypesDictionary = new Dictionary<OutTypeEnum, string>
        {
			{ OutTypeEnum.PM_Unused, Language.NotUsed },
			{ OutTypeEnum.PM_Siren, Language.PM_Siren },
			{ OutTypeEnum.PM_Siren_wAck, Language.PM_Siren_wAck },
			{ OutTypeEnum.PM_ExtLed_Group1, Language.PM_ExtLed_Group1 },
			{ OutTypeEnum.PM_ExtLed_Group2, Language.PM_ExtLed_Group2 },
			{ OutTypeEnum.PM_Alarm_Common, Language.PM_Alarm_Common },
			{ OutTypeEnum.PM_Alarm_Group1, Language.PM_Alarm_Group1 },
			{ OutTypeEnum.PM_Alarm_Group2, Language.PM_Alarm_Group2 },			
			{ OutTypeEnum.PM_User_Group1, Language.PM_User_Group1 },
			{ OutTypeEnum.PM_User_Group2, Language.PM_User_Group2 },
			{ OutTypeEnum.PM_PCN, Language.PM_PCN },			
			{ OutTypeEnum.PM_Armed_Group1, Language.PM_Armed_Group1 },
			{ OutTypeEnum.PM_Armed_Group2, Language.PM_Armed_Group2 }
        };

		/// <summary>
		/// The number
		/// </summary>
		private int _number;

        /// <summary>
        /// Gets the configuration proxy.
        /// </summary>
        /// <value>The configuration proxy.</value>
		private Lun19ConfigurationProxy ConfigProxy
		{
			get
			{
				return _model as Lun19ConfigurationProxy;
			}
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="OutViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="number">The number.</param>
        public OutViewModel(NorbeRex.Lun11.Model.BaseLun11ConfigurationProxy model, int number)
            : base(model)
        {
            _number = number;
            OutTypes = new List<string>(outTypesDictionary.Values);
            NumberTxt = string.Format("PGM{0}", _number + 1);
        }

        /// <summary>
        /// Gets or sets the out types.
        /// </summary>
        /// <value>The out types.</value>
        public List<string> OutTypes
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>The number.</value>
        public int Number
        {
            get { return _number + 1; }
        }

        /// <summary>
        /// Gets or sets the number TXT.
        /// </summary>
        /// <value>The number TXT.</value>
		public string NumberTxt { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type
        {
			get 
			{
				string outType = Language.NotUsed;
				outTypesDictionary.TryGetValue((OutTypeEnum)ConfigProxy.Configuration.Outs[this.Number - 1].OutType, out outType);
				return outType; 
			}
            set
            {
                var outType = outTypesDictionary.FindKeyByValue(value);
				ConfigProxy.Configuration.Outs[this.Number - 1].OutType = (byte)outType;
                OnPropertyChanged("IsChangedType");
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether [is changed type].
        /// </summary>
        /// <value><c>true</c> if [is changed type]; otherwise, <c>false</c>.</value>
        public bool IsChangedType
        {
            get
            {
                return !Type.Equals(OriginType);
            }
        }
        
        /// <summary>
        /// Gets the origin type.
        /// </summary>
        /// <value>The origin type.</value>
        public string OriginType
        {
            get
            {
                string outType = Language.NotUsed;
                outTypesDictionary.TryGetValue((OutTypeEnum)((Lun19ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Outs[this.Number - 1].OutType, out outType);
                return outType;
            }
        }

        /// <summary>
        /// Gets or sets the time out.
        /// </summary>
        /// <value>The time out.</value>
        public ushort TimeOut
        {
            get { return ConfigProxy.Configuration.Outs[this.Number - 1].Tout; }
            set
            {
                ConfigProxy.Configuration.Outs[this.Number - 1].Tout = value;
                OnPropertyChanged("IsChangedTimeOut");
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is changed time out].
        /// </summary>
        /// <value><c>true</c> if [is changed time out]; otherwise, <c>false</c>.</value>
        public bool IsChangedTimeOut
        {
            get
            {
                return !TimeOut.Equals(OriginTimeOut);
            }
        }
        
        /// <summary>
        /// Gets the origin time out.
        /// </summary>
        /// <value>The origin time out.</value>
        public ushort OriginTimeOut
        {
            get
            {
                return ((Lun19ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Outs[this.Number - 1].Tout;
            }
        }

		/// <summary>
		/// Sets the out type by keypress.
		/// </summary>
		/// <param name="toNumber">To number.</param>
		public void SetOutTypeByKeypress(int toNumber)
		{
			string value = outTypesDictionary.GetValueByIndex(toNumber);
			if (value != string.Empty)
			{
				this.Type = value;
				OnPropertyChanged("Type");
			}
		}
    }
}
