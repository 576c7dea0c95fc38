/*
 * Base view model for Lun11 items that turns a relative ImagePath, set by subclasses, into an
 * image from this assembly's images folder.
 */
using System;
using System.Windows.Media.Imaging;
using Configurator.CommonViewModel;
using NorbeRex.Lun11.Model;

namespace NorbeRex.Lun11.ViewModel
{
    public class Lun11ViewModelBase : DecoratorViewModelBase
    {
        protected const string CommonImagePath = "pack://application:,,,/Configurator.Lun11;component/images/";
        protected string ImagePath { get; set; }

        /// <summary>
        /// Builds a new bitmap on every read, and yields null when ImagePath is null or empty.
        /// </summary>
        public override object Image => string.IsNullOrEmpty(ImagePath) ? null : new BitmapImage(new Uri(CommonImagePath + ImagePath));

        protected Lun11ViewModelBase() { }
        protected Lun11ViewModelBase(BaseLun11ConfigurationProxy model) : base(model)
        {

        }


    }
}
