using Configurator.CommonViewModel;

using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun11.ViewModel
{
	public class KeyboardViewModel : DecoratorViewModelBase
	{
		#region Public properties

		public byte Number { get; set; }

		#region Group

		public bool Group1
		{
			get { return GetGroupValue(0); }
			set
			{
				SetGroupValue(0, value);
				OnPropertyChanged("IsChangedGroup1");
			}
		}

		public bool Group2
		{
			get { return GetGroupValue(1); }
			set
			{
				SetGroupValue(1, value);
				OnPropertyChanged("IsChangedGroup2");
			}
		}

		public bool Group3
		{
			get { return GetGroupValue(2); }
			set
			{
				SetGroupValue(2, value);
				OnPropertyChanged("IsChangedGroup3");
			}
		}
		public bool Group4
		{
			get { return GetGroupValue(3); }
			set
			{
				SetGroupValue(3, value);
				OnPropertyChanged("IsChangedGroup4");
			}
		}

		public bool Group5
		{
			get { return GetGroupValue(4); }
			set
			{
				SetGroupValue(4, value);
				OnPropertyChanged("IsChangedGroup5");
			}
		}

		public bool Group6
		{
			get { return GetGroupValue(5); }
			set
			{
				SetGroupValue(5, value);
				OnPropertyChanged("IsChangedGroup6");
			}
		}

		public bool Group7
		{
			get { return GetGroupValue(6); }
			set
			{
				SetGroupValue(6, value);
				OnPropertyChanged("IsChangedGroup7");
			}
		}
		public bool Group8
		{
			get { return GetGroupValue(7); }
			set
			{
				SetGroupValue(7, value);
				OnPropertyChanged("IsChangedGroup8");
			}
		}

		public bool Group9
		{
			get { return GetGroupValue(8); }
			set
			{
				SetGroupValue(8, value);
				OnPropertyChanged("IsChangedGroup9");
			}
		}

		public bool Group10
		{
			get { return GetGroupValue(9); }
			set
			{
				SetGroupValue(9, value);
				OnPropertyChanged("IsChangedGroup10");
			}
		}

		public bool Group11
		{
			get { return GetGroupValue(10); }
			set
			{
				SetGroupValue(10, value);
				OnPropertyChanged("IsChangedGroup11");
			}
		}

		public bool Group12
		{
			get { return GetGroupValue(11); }
			set
			{
				SetGroupValue(11, value);
                OnPropertyChanged("IsChangedGroup12");
            }
		}

		public bool Group13
		{
			get { return GetGroupValue(12); }
			set
			{
				SetGroupValue(12, value);
				OnPropertyChanged("IsChangedGroup13");
			}
		}

		public bool Group14
		{
			get { return GetGroupValue(13); }
			set
			{
				SetGroupValue(13, value);
                OnPropertyChanged("IsChangedGroup14");
            }
		}

		public bool Group15
		{
			get { return GetGroupValue(14); }
			set
			{
				SetGroupValue(14, value);
                OnPropertyChanged("IsChangedGroup15");
            }
		}

		public bool Group16
		{
			get { return GetGroupValue(15); }
			set
			{
				SetGroupValue(15, value);
                OnPropertyChanged("IsChangedGroup16");
            }
		}

        public bool IfGroup1Enable
        {
            get
            {
                return GetGroupEnable(0);
            }
        }

        public bool IfGroup2Enable
        {
            get
            {
                return GetGroupEnable(1);
            }
        }
        public bool IfGroup3Enable
        {
            get
            {
                return GetGroupEnable(2);
            }
        }
        public bool IfGroup4Enable
        {
            get
            {
                return GetGroupEnable(3);
            }
        }
        public bool IfGroup5Enable
        {
            get
            {
                return GetGroupEnable(4);
            }
        }
        public bool IfGroup6Enable
        {
            get
            {
                return GetGroupEnable(5);
            }
        }
        public bool IfGroup7Enable
        {
            get
            {
                return GetGroupEnable(6);
            }
        }
        public bool IfGroup8Enable
        {
            get
            {
                return GetGroupEnable(7);
            }
        }
        public bool IfGroup9Enable
        {
            get
            {
                return GetGroupEnable(8);
            }
        }
        public bool IfGroup10Enable
        {
            get
            {
                return GetGroupEnable(9);
            }
        }
        public bool IfGroup11Enable
        {
            get
            {
                return GetGroupEnable(10);
            }
        }
        public bool IfGroup12Enable
        {
            get
            {
                return GetGroupEnable(11);
            }
        }
        public bool IfGroup13Enable
        {
            get
            {
                return GetGroupEnable(12);
            }
        }
        public bool IfGroup14Enable
        {
            get
            {
                return GetGroupEnable(13);
            }
        }
        public bool IfGroup15Enable
        {
            get
            {
                return GetGroupEnable(14);
            }
        }
        public bool IfGroup16Enable
        {
            get
            {
                return GetGroupEnable(15);
            }
        }

        public bool GetGroupEnable(int groupNumber)
        {
            if (((Lun11ConfigurationProxy)_model).Configuration.Groups[groupNumber].GroupType == (byte)GroupType.NotUsed)
            {
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Исходное значение <see cref="Group1"/>.
        /// </summary>
        public bool OriginalGroup1
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 0));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group1"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup1
		{
			get { return !Group1.Equals(OriginalGroup1); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group2"/>.
		/// </summary>
		public bool OriginalGroup2
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 1));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group2"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup2
		{
			get { return !Group2.Equals(OriginalGroup2); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group3"/>.
		/// </summary>
		public bool OriginalGroup3
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 2));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group3"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup3
		{
			get { return !Group3.Equals(OriginalGroup3); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group4"/>.
		/// </summary>
		public bool OriginalGroup4
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 3));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group4"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup4
		{
			get { return !Group4.Equals(OriginalGroup4); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group5"/>.
		/// </summary>
		public bool OriginalGroup5
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 4));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group5"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup5
		{
			get { return !Group5.Equals(OriginalGroup5); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group6"/>.
		/// </summary>
		public bool OriginalGroup6
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 5));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group6"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup6
		{
			get { return !Group6.Equals(OriginalGroup6); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group7"/>.
		/// </summary>
		public bool OriginalGroup7
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 6));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group7"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup7
		{
			get { return !Group7.Equals(OriginalGroup7); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group8"/>.
		/// </summary>
		public bool OriginalGroup8
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 7));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group8"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup8
		{
			get { return !Group8.Equals(OriginalGroup8); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group9"/>.
		/// </summary>
		public bool OriginalGroup9
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 8));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group9"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup9
		{
			get { return !Group9.Equals(OriginalGroup9); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group10"/>.
		/// </summary>
		public bool OriginalGroup10
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 9));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group10"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup10
		{
			get { return !Group10.Equals(OriginalGroup10); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group11"/>.
		/// </summary>
		public bool OriginalGroup11
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 10));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group11"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup11
		{
			get { return !Group11.Equals(OriginalGroup11); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group12"/>.
		/// </summary>
		public bool OriginalGroup12
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 11));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group12"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup12
		{
			get { return !Group12.Equals(OriginalGroup12); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group13"/>.
		/// </summary>
		public bool OriginalGroup13
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 12));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group13"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup13
		{
			get { return !Group13.Equals(OriginalGroup13); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group14"/>.
		/// </summary>
		public bool OriginalGroup14
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 13));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group14"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup14
		{
			get { return !Group14.Equals(OriginalGroup14); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group15"/>.
		/// </summary>
		public bool OriginalGroup15
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 14));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group15"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup15
		{
			get { return !Group15.Equals(OriginalGroup15); }
		}

		/// <summary>
		/// Исходное значение <see cref="Group16"/>.
		/// </summary>
		public bool OriginalGroup16
		{
			get
			{
				var modelGroups = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.KeyboardGroupMask;
				return 0 < (modelGroups[Number - 1] & (1 << 15));
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="Group16"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedGroup16
		{
			get { return !Group16.Equals(OriginalGroup16); }
		}

		/// <summary>
		/// Исходное значение <see cref="TamperEnable"/>.
		/// </summary>
		public bool OriginalTamperEnable
		{
			get
			{
				return (((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.EnableTamper & (1 << (Number + 15))) > 0;
			}
            set { }
        }

        /// <summary>
        /// Возвращает значение, указывающее на то, что свойство <see cref="TamperEnable"/> было изменено.
        /// </summary>
        /// <returns>True, если свойство изменилось, иначе False.</returns>
        public bool IsChangedTamperEnable
		{
			get { return !TamperEnable.Equals(OriginalTamperEnable); }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="model">Модель представления.</param>
		public KeyboardViewModel(BaseLun11ConfigurationProxy model)
			: base(model)
		{
		}

		#endregion

		#region Private methods

		private bool GetGroupValue(int groupNumber)
		{
			return (((Lun11ConfigurationProxy) _model).Configuration.KeyboardGroupMask[Number - 1] & (ushort) (1 << groupNumber)) > 0;
		}

		public virtual void SetGroupValue(ushort groupNumber, bool value)
		{
			if (value)
			{
				((Lun11ConfigurationProxy)_model).Configuration.KeyboardGroupMask[Number - 1] |= (ushort)(1 << groupNumber);
				((Lun11ConfigurationProxy)_model).Configuration.Groups[groupNumber].KeyboardsMask |= (ushort)(1 << (Number - 1));
				((Lun11ConfigurationProxy)_model).Configuration.EnableKeyboard |= (ushort)(1 << (Number - 1));
			}
			else
			{
				((Lun11ConfigurationProxy)_model).Configuration.KeyboardGroupMask[Number - 1] &= (ushort)~(1 << groupNumber);
				((Lun11ConfigurationProxy)_model).Configuration.Groups[groupNumber].KeyboardsMask &= (ushort)~(1 << (Number - 1));
				for (int i = 0; i < (((Lun11ConfigurationProxy)_model).Configuration.Groups.Length); ++i)
				{
					if ((((Lun11ConfigurationProxy)_model).Configuration.Groups[i].KeyboardsMask & (1 << (Number - 1))) > 0)
					{
						return;
					}
				}
			}
			ZonesViewModel.CalculateMon(ref ((Lun11ConfigurationProxy)_model).Configuration);
		}
		#endregion

		#region TamperEnable

		public bool TamperEnable
		{
			get
			{
				return (((Lun11ConfigurationProxy)_model).Configuration.EnableTamper & (1 << (Number + 15))) > 0;
			}
			set
			{
				if (value)
				{
					((Lun11ConfigurationProxy)_model).Configuration.EnableTamper |= (uint)(1 << (Number + 15));
				}
				else
				{
					((Lun11ConfigurationProxy)_model).Configuration.EnableTamper &= ~(uint)(1 << (Number + 15));
				}
                OnPropertyChanged("IsChangedTamperEnable");
            }
		}
        #endregion
    }
}
