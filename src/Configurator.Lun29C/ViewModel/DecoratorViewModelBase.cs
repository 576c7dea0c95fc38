/*
 * Base view model that holds a configuration proxy, which is set only at construction, and a fixed
 * lookup table from keys 1 to 10 to int arrays. Derived view models read the proxy through the
 * protected field, and Update passes this instance to UpdateBinding.
 */
using System.Collections.Generic;
using NorbeRex.Lun29C.Model;

namespace NorbeRex.Lun29C.ViewModel
{
    public class DecoratorViewModelBase : global::Configurator.CommonViewModel.ViewModelBase
    {
        protected readonly BaseLun29CConfigurationProxy _model;
        /// <summary>
        /// Each key holds up to four values, and within each run of three keys the last value of
        /// one array repeats as the first of the next: key 1 ends at 4 and key 2 starts at 4. Key 4
        /// restarts at 11, and key 10 holds only 31.
        /// </summary>
        public Dictionary<int, int[]> ExtendersVsAdresSensorMapping = new Dictionary<int, int[]>()
                                                                      {
                                                                          { 1, new [] { 1, 2, 3, 4 } },
                                                                          { 2, new [] { 4, 5, 6, 7 } },
                                                                          { 3, new [] { 7, 8, 9, 10 } },
                                                                          { 4, new [] { 11, 12, 13, 14 } },
                                                                          { 5, new [] { 14, 15, 16, 17 } },
                                                                          { 6, new [] { 17, 18, 19, 20 } },
                                                                          { 7, new [] { 21, 22, 23, 24 } },
                                                                          { 8, new [] { 24, 25, 26, 27 } },
                                                                          { 9, new [] { 27, 28, 29, 30 } },
                                                                          { 10, new [] { 31 } }
                                                                      };

        public DecoratorViewModelBase()
        {
        }

        protected DecoratorViewModelBase(string displayName) : base(displayName)
        {
        }

        /// <summary>
        /// Only this constructor sets _model, and it passes an empty display name. The other two
        /// leave _model null.
        /// </summary>
        protected DecoratorViewModelBase(BaseLun29CConfigurationProxy model)
            : base(string.Empty)
        {
            _model = model;
        }
        public override void Update() { UpdateBinding(this); }
    }
}
