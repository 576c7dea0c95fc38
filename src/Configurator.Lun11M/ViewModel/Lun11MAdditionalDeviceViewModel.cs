/*
 * Exposes one extender slot to the view: a zero-based slot index shown to the user as a one-based
 * Number, the list of extender type names, and an Enabled flag stored as one bit of the
 * configuration's EnableExtender mask.
 */
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;

using System.Collections.Generic;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MAdditionalDeviceViewModel : DecoratorViewModelBase
    {
        #region Fields

        /// <summary>
        /// Zero-based slot index; it is also the bit position used in EnableExtender.
        /// </summary>
        private int _number;

        #endregion Fields

        #region Constructors

        public Lun11MAdditionalDeviceViewModel(BaseLun11ConfigurationProxy model,int number) : base(model)
        {
            _number = number;
            // Names are taken from the ExtenderTypes values in the dictionary's enumeration order.
            Types = new List<string>(Lun11MExtendersViewModel.ExtenderTypes.Values);
        }
        #endregion Constructors
        #region Properties

        public int Number
        {
            // Example: slot index 2 reads as Number 3, and Enabled then tests bit 1 << 2 = 4.
            get { return _number+1; }
            set
            {
                _number = value-1;
            }
        }
        public List<string> Types { get; set; }
        public bool Enabled
        {
            get
            {
                return (((Lun11ConfigurationProxy)_model).Configuration.EnableExtender & (1 << (_number))) > 0;
            }
            set
            {
                if (value)
                    ((Lun11ConfigurationProxy)_model).Configuration.EnableExtender |= (ushort)(1 << (_number));
                else
                    ((Lun11ConfigurationProxy)_model).Configuration.EnableExtender &= (ushort)~(1 << (_number));
            }
        }
        #endregion Properties
    }
}
