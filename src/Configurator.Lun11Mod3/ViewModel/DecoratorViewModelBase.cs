/*
 * Serves as a base for view models backed by the configuration proxy. The protected model
 * constructor keeps the model in a read-only field for derived classes and passes an empty display
 * name. Update refreshes only this object's own bindings.
 */
using System;
using System.Collections.Generic;
using Configurator.CommonViewModel;
using NorbeRex.Lun11Mod3.Model;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class DecoratorViewModelBase : ViewModelBase
    {
        protected readonly BaseLun11M3ConfigurationProxy _model;
        /// <summary>
        /// Fixed table with keys 1 to 10. Keys 1 to 9 each map to four numbers and key 10 maps to
        /// one. Neighbouring keys within each run of three share an edge value; for example, 4 ends
        /// key 1 and starts key 2.
        /// </summary>
        public Dictionary<Int32, Int32[]> ExtendersVsAdresSensorMapping = new Dictionary<Int32, Int32[]>()
        {
            { 1, new Int32[]{1,2,3,4}},
            { 2, new Int32[]{4,5,6,7}},
            { 3, new Int32[]{7,8,9,10}},
            { 4, new Int32[]{11,12,13,14}},
            { 5, new Int32[]{14,15,16,17}},
            { 6, new Int32[]{17,18,19,20}},
            { 7, new Int32[]{21,22,23,24}},
            { 8, new Int32[]{24,25,26,27}},
            { 9, new Int32[]{27,28,29,30}},
            {10, new Int32[]{31}},
        };
        #region Конструкторы

        public DecoratorViewModelBase()
        {
        } // DecoratorViewModelBase

        protected DecoratorViewModelBase(String displayName)
            : base (displayName)
        {
        } // DecoratorViewModelBase

        protected DecoratorViewModelBase(BaseLun11M3ConfigurationProxy model)
            : base(String.Empty)
        {
            _model = model;
        } // DecoratorViewModelBase

        #endregion Конструкторы

        #region Методы

        public override void Update()
        {
            UpdateBinding(this);
        } // Update

        #endregion Методы
    } // DecoratorViewModelBase
}
