namespace NorbeRex.Granat2.ViewModel
{
    using System;
    using System.Windows.Media.Imaging;

    using Granat2.Model;

    /// <summary>
    /// Базовый класс для ViewModel-представителей.
    /// </summary>
    public class Granat2ViewModelBase: DecoratorViewModelBase
    {
        /// <summary>
        /// Базовый путь для изображения.
        /// </summary>
        protected const String CommonImagePath = "pack://application:,,,/Configurator;component/images/";

        /// <summary>
        /// Путь для изображения.
        /// </summary>
        protected String ImagePath { get; set; }

        /// <summary>
        /// Интерфейс для отображения иконки настроек.
        /// </summary>
        public override Object Image
        {
            get
            {
                return String.IsNullOrEmpty(ImagePath) ? null : new BitmapImage(new Uri(CommonImagePath + ImagePath));
            }
        }

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        protected Granat2ViewModelBase() { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="model">Модель оборудования.</param>
        protected Granat2ViewModelBase(BaseGranat2ConfigurationProxy model)
            : base(model)
        { }
    }
}
