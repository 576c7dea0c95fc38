/*
 * Exposes one extender as a 1-based number and an enable flag, which is stored as a single bit of
 * the configuration's EnableExtender mask.
 */
using System.Collections.Generic;
using NorbeRex.Lun11.Model;

namespace NorbeRex.Lun11.ViewModel
{
    public class ExtenderViewModel : DecoratorViewModelBase
    {
        private int _number;

        public ExtenderViewModel(BaseLun11ConfigurationProxy model, int number) : base(model)
        {
            _number = number;
            Types = new List<string>(ExtendersViewModel.ExtenderTypes.Values);
        }

        /// <summary>
        /// Shown 1-based over the 0-based _number: a _number of 2 reads as 3 and selects bit 1
        /// &lt;&lt; 2 = 4.
        /// </summary>
        public int Number
        {
            get { return _number + 1; }
            set { _number = value - 1; }
        }
        public List<string> Types { get; set; }

        public bool Enabled
        {
            get { return (((Lun11ConfigurationProxy) _model).Configuration.EnableExtender & (1 << _number)) > 0; }
            // Sets or clears only this extender's bit. For example, with mask 0x0005 and _number
            // 1, disabling leaves 0x0005 and enabling gives 0x0007.
            set
            {
                if (value)
                    ((Lun11ConfigurationProxy)_model).Configuration.EnableExtender |= (ushort)(1 << _number);
                else
                    ((Lun11ConfigurationProxy)_model).Configuration.EnableExtender &= (ushort)~(1 << _number);
            }
        }
    }
}
