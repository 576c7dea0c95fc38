/*
 * Base view model that keeps a configuration proxy in _model, plus a fixed table from extender
 * number to sensor addresses; only the proxy constructor sets _model, so the other two
 * constructors leave it null.
 */
using System;
using System.Collections.Generic;
using Configurator.CommonViewModel;
using NorbeRex.Lun25.Model;

namespace NorbeRex.Lun25.ViewModel
{
    public class DecoratorViewModelBase : ViewModelBase
    {
        #region Fields
        protected readonly BaseLun25ConfigurationProxy _model;

        #endregion Fields

        /// <summary>
        /// Keys 1 to 10 map to four addresses each, except key 10, which maps to 31 alone;
        /// neighbouring groups overlap, so 4 belongs to both key 1 and key 2.
        /// </summary>
        public Dictionary<int, int[]> ExtendersVsAdresSensorMapping = new Dictionary<int,int[]>
            {
                {1, new int[]{1,2,3,4}},
                {2, new int[]{4,5,6,7}},
                {3, new int[]{7,8,9,10}},
                {4, new int[]{11,12,13,14}},
                {5, new int[]{14,15,16,17}},
                {6, new int[]{17,18,19,20}},
                {7, new int[]{21,22,23,24}},
                {8, new int[]{24,25,26,27}},
                {9, new int[]{27,28,29,30}},
                {10, new int[]{31}}
            };

        #region .ctor
        public DecoratorViewModelBase()
        {
        }
        protected DecoratorViewModelBase(string displayName)
            : base(displayName)
        {
        }
        protected DecoratorViewModelBase(BaseLun25ConfigurationProxy model)
            : base(String.Empty)
        {
            _model = model;
        }
    #endregion .ctor

    public override void Update()
        {
            UpdateBinding(this);
        }

    }
}
