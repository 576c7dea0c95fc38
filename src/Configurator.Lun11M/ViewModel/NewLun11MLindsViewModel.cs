/*
 * View model for one Lind entry. It keeps a zero-based index, shows it one-based through Number,
 * and maps Enabled to one bit of the configuration's EnableLind mask.
 */
#region

using System.Collections.Generic;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;

#endregion

namespace NorbeRex.Lun11M.ViewModel
{
    public class NewLun11MLindsViewModel : DecoratorViewModelBase
    {
        #region Constructors

        public NewLun11MLindsViewModel(BaseLun11ConfigurationProxy model, int i)
            : base(model)
        {
            _number = i;
            Types = new List<string>(Lun11MExtendersViewModel.TANDeviceTypes.Values);
        }

        #endregion Constructors

        #region Properties
        private int _number;

        public int Number
        {
            get { return _number + 1; }

            set { _number = value - 1; }
        }

        public List<string> Types { get; set; }

        public bool Enabled
        {
            // Tests bit _number of EnableLind. For example, Number 3 gives _number 2 and the mask
            // 1 << 2 = 4. Indexes 0 to 15 fit the ushort mask.
            get { return (((Lun11ConfigurationProxy)_model).Configuration.EnableLind & (1 << _number)) > 0; }

            set
            {
                // Setting ORs the bit in, and clearing ANDs with its complement (for _number 2
                // that is 0xFFFB as a ushort), so the bits of other Linds stay unchanged.
                if (value)
                {
                    ((Lun11ConfigurationProxy)_model).Configuration.EnableLind |= (ushort) (1 << _number);
                }
                else
                {
                    ((Lun11ConfigurationProxy)_model).Configuration.EnableLind &= (ushort) ~(1 << _number);
                }
            }
        }
        #endregion
    }
}
