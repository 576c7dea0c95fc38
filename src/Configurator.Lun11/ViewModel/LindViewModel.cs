using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Consts;

namespace NorbeRex.Lun11.ViewModel
{
    /// <summary>
    /// Lind
    /// </summary>
    public class LindGroupViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Lind number
        /// </summary>
        private readonly int _number;

        /// <summary>
        /// Get ConfigProxy from Model
        /// </summary>
        private Lun11ConfigurationProxy ConfigProxy
        {
            get
            {
                return _model as Lun11ConfigurationProxy;
            }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        public int Number
        {
            get
            {
                return _number + 1;
            }
        }

        /// <summary>
        /// Gets the OriginalGroup.
        /// </summary>
        /// <value>
        /// The OriginalGroup.
        /// </value>
        public string OriginalGroup
        {
            get
            {
                var index = ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.LindGroups[_number] + 1;
                if (index >= 1 && index <= Lun11Consts.MaxGroups)
                    return index.ToString();
                return 1.ToString();
            }
            set
            {

            }
        }

        /// <summary>
        /// Gets the IsChangedGroup.
        /// </summary>
        /// <value>
        /// The IsChangedGroup.
        /// </value>
        public bool IsChangedGroup
        {
            get
            {
                return !Group.Equals(OriginalGroup);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LindGroupViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="number">The number.</param>
        public LindGroupViewModel(BaseLun11ConfigurationProxy model, int number)
            : base(model)
        {
            _number = number;
            Groups = new List<string>(Enumerable.Range(1, Lun11Consts.MaxGroups).Select(x => x.ToString()));
        }

        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>
        /// The group.
        /// </value>
        public string Group
        {
            get
            {
                var index = ConfigProxy.Configuration.LindGroups[_number] + 1;               
                if (index >= 1 && index <= Lun11Consts.MaxGroups)
                    return index.ToString();
                return 1.ToString();
            }
            set
            {
                ResetLindMaskInAllGroups();
                if (value == string.Empty)
                {
                    ConfigProxy.Configuration.EnableLind &= ~(uint)(1 << _number);
                    ConfigProxy.Configuration.LindGroups[_number] = 255;
                }
                else
                {
                    int index = int.Parse(value);
                    ConfigProxy.Configuration.LindGroups[_number] = (byte) (index - 1);
                    ConfigProxy.Configuration.EnableLind |= (uint)(1 << _number);
                    SetLindMaskForGroup(index);
                }
                CalculateTAN();
                OnPropertyChanged("IsChangedGroup");
            }
        }

        /// <summary>
        /// Gets or sets the groups.
        /// </summary>
        /// <value>
        /// The groups.
        /// </value>
        public List<string> Groups { get; set; }

        /// <summary>
        /// TANs the calculator.
        /// </summary>
        private void CalculateTAN()
        {
            ConfigProxy.Configuration.EnableTAN = ConfigProxy.Configuration.EnableLind << 8;
        }

        /// <summary>
        /// Sets the LIND mask for group.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetLindMaskForGroup(int value)
        {
            ConfigProxy.Configuration.Groups[value - 1].LindsMask |= (uint)(1 << _number);
        }

        /// <summary>
        /// Resets the LIND mask in all groups.
        /// </summary>
        private void ResetLindMaskInAllGroups()
        {
            for (int indexGropup = 0; indexGropup < ConfigProxy.Configuration.Groups.Length; indexGropup++)
            {
                ConfigProxy.Configuration.Groups[indexGropup].LindsMask &= ~(uint)(1 << _number);
            }
        }

        /// <summary>
        /// Equalses the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public bool Equals(LindGroupViewModel other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return other.Number == Number;
        }

        /// <summary>
        /// Определяет, равен ли заданный объект текущему объекту.
        /// </summary>
        /// <returns>
        /// true, если указанный объект равен текущему объекту; в противном случае — false.
        /// </returns>
        /// <param name="obj">Объект, который нужно сравнить с текущим объектом. </param>
        public override bool Equals(Object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (LindGroupViewModel)) return false;
            return Equals((LindGroupViewModel) obj);
        }

        /// <summary>
        /// Служит хэш-функцией по умолчанию. 
        /// </summary>
        /// <returns>
        /// Хэш-код для текущего объекта <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            return _number;
        }

        /// <summary>
        /// Обновляет линии связи (LIND)
        /// </summary>
        public override void Update()
        {
            CalculateTAN();
            UpdateBinding(this);
        }
    }

    /// <summary>
    /// LindsViewModel
    /// </summary>
    public class LindsViewModel : Lun11ViewModelBase
    {
        /// <summary>
        /// Lind count
        /// </summary>
        private int _lindsCount;

        /// <summary>
        /// Lind groups
        /// </summary>
        private readonly ObservableCollection<LindGroupViewModel> _lindgroup = new ObservableCollection<LindGroupViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="LindsViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public LindsViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            LindsNumbers = new List<string>(Enumerable.Range(0, 25).Select(x => x.ToString()));
            _model.CloneLind();
            Update();
            OriginalLindsCount = _lindsCount;
        }

        /// <summary>
        /// Gets the lind count from model.
        /// </summary>
        public void GetLindsCountFromModel()
        {
            _lindsCount = 0;
            for (int i = 0; i < Lun11Consts.MaxLinds; i++)
            {
                if ((((Lun11ConfigurationProxy)_model).Configuration.EnableLind & (1 << i)) > 0)
                    _lindsCount++;
                else break;
            }
        }

        /// <summary>
        /// Gets or sets the lind numbers.
        /// </summary>
        /// <value>
        /// The lind numbers.
        /// </value>
        public List<string> LindsNumbers { get; set; }


        /// <summary>
        /// Gets the linds.
        /// </summary>
        /// <value>
        /// The linds.
        /// </value>
        public ObservableCollection<LindGroupViewModel> Linds
        {
            get
            {
                return _lindgroup;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LindsViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="count">The count.</param>
        public LindsViewModel(BaseLun11ConfigurationProxy model, int count)
            : base(model)
        {
            _lindsCount = count;
            for (byte i = 0; i < _lindsCount; i++)
            {
                Linds.Add(new LindGroupViewModel(_model as Lun11ConfigurationProxy, i));
                Linds[i].Group = Linds[i].Group;
            }
        }

        /// <summary>
        /// Gets or sets the lind count.
        /// </summary>
        /// <value>
        /// The lind count.
        /// </value>
        public string LindsCount
        {
            get
            {
                return _lindsCount.ToString();
            }
            set
            {
                _lindsCount = int.Parse(value);
                EnableLinds();
                for (int i = 0; i < Lun11Consts.MaxGroups; i++)
                    (_model as Lun11ConfigurationProxy).Configuration.Groups[i].LindsMask &= (_model as Lun11ConfigurationProxy).Configuration.EnableLind;
                CalculateLindsCount();
                OnPropertyChanged("IsChangedLindsCount");
            }
        }

        /// <summary>
        /// Enables the linds.
        /// </summary>
        private void EnableLinds()
        {
            (_model as Lun11ConfigurationProxy).Configuration.EnableLind = 0;
            for (int i = 0; i < _lindsCount; i++)
            {
                (_model as Lun11ConfigurationProxy).Configuration.EnableLind |= (uint)(1 << i);
            }
        }

        /// <summary>
        /// Calculates the lind count.
        /// </summary>
        private void CalculateLindsCount()
        {
            Linds.Clear();
            for (byte i = 0; i < _lindsCount; i++)
            {
                Linds.Add(new LindGroupViewModel(_model as Lun11ConfigurationProxy, i));
                Linds[i].Group = Linds[i].Group;
            }

            if (_lindsCount != 0) return;
            for (int i = 0; i < Lun11Consts.MaxGroups; i++)
            (_model as Lun11ConfigurationProxy).Configuration.Groups[i].LindsMask = 0x00000000;
            for (int ln = 0; ln < Lun11Consts.MaxLinds; ln++)
                (_model as Lun11ConfigurationProxy).Configuration.LindGroups[ln] = 0xFF;
            (_model as Lun11ConfigurationProxy).Configuration.EnableTAN = 0x00000000;
        }

        /// <summary>
        /// Обновляет линии связи
        /// </summary>
        public override void Update()
        {
            GetLindsCountFromModel();
            CalculateLindsCount();
            EnableLinds();
            UpdateBinding(this);
        }

        /// <summary>
        /// Gets or sets the OriginalLindsCount.
        /// </summary>
        /// <value>
        /// The OriginalLindsCount.
        /// </value>
        public int OriginalLindsCount { get; set; }

        /// <summary>
        /// Gets the IsChangedLindsCount.
        /// </summary>
        /// <value>
        /// The IsChangedLindsCount.
        /// </value>
        public bool IsChangedLindsCount
        {
            get
            {
                return !_lindsCount.Equals(OriginalLindsCount);
            }
        }
    }
}
