/*
 * Holds the configuration proxy that derived view models read and write, a fixed table from
 * extender numbers to address sensor numbers, and an Update that rebinds the object to itself.
 */
using System.Collections.Generic;
using NorbeRex.Lun27C.Model;
using Configurator.CommonViewModel;

namespace NorbeRex.Lun27C.ViewModel
{
    public class DecoratorViewModelBase : ViewModelBase
    {
        #region Data

        protected readonly BaseLun27CConfigurationProxy _model;
		/// <summary>
		/// Keys 1 to 10 each map to four numbers, except key 10, which maps only to 31.
		/// Neighbouring groups can share an end value; for example, 4 appears under both key 1 and
		/// key 2.
		/// </summary>
		public Dictionary<int, int[]> ExtendersVsAdresSensorMapping = new Dictionary<int, int[]> { { 1, new int[] { 1, 2, 3, 4} }, { 2, new int[] { 4, 5, 6, 7 } }, { 3, new int[] { 7, 8, 9, 10 } }, { 4, new int[] { 11, 12, 13, 14 } }, { 5, new int[] { 14, 15, 16, 17 } }, { 6, new int[] { 17, 18, 19, 20 } }, { 7, new int[] { 21, 22, 23, 24 } }, { 8, new int[] { 24, 25, 26, 27 } }, { 9, new int[] { 27, 28, 29, 30 } }, { 10, new int[] { 31 } } };
        #endregion

        #region Constructors
        public DecoratorViewModelBase()
        {
        }
        protected DecoratorViewModelBase(string displayName)
            : base(displayName)
        {
        }
        protected DecoratorViewModelBase(BaseLun27CConfigurationProxy model) : base(string.Empty)
        {
            _model = model;
        }
        #endregion

        #region ViewModelBase Members
        public override void Update()
        {
            this.UpdateBinding(this);
        }
        #endregion // ViewModelBase Members

    }
}
