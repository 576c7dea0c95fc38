namespace NorbeRex.Granat2.ViewModel
{
    using System;
    using global::Configurator.CommonViewModel;
    using Model;

    /// <summary>
    /// Базовый класс страниц, работающих с моделью конфигурации.
    /// </summary>
    public class DecoratorViewModelBase : ViewModelBase
    {
        protected readonly BaseGranat2ConfigurationProxy _model;

        public DecoratorViewModelBase()
        { }

        protected DecoratorViewModelBase(String displayName) : base(displayName)
        { }

        protected DecoratorViewModelBase(BaseGranat2ConfigurationProxy model) : base(String.Empty)
        {
            _model = model;
        }

        /// <summary>
        /// Номер 32-битного слова маски для номера (пользователя, зоны).
        /// </summary>
        protected static Int32 zoneOffset32(Int32 value)
        {
            return value / 32;
        }

        /// <summary>
        /// Номер бита в 32-битном слове маски для номера (пользователя, зоны).
        /// </summary>
        protected static Int32 zoneIndex32(Int32 value)
        {
            return value % 32;
        }

        public override void Update()
        {
            UpdateBinding(this);
        }
    }
}
