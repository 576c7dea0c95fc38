/*
 * Base for view models that show a status image: subclasses set ImagePath to a file name, and
 * Image resolves it against the application's image folder.
 */
using System;
using NorbeRex.Lun23.Model;

namespace NorbeRex.Lun23.ViewModel
{
    public class Lun23ViewModelBase : DecoratorViewModelBase
    {
        protected const string CommonImagePath = "pack://application:,,,/Configurator.Lun11;component/images/";

        protected Lun23ViewModelBase()
        {
        }

        protected Lun23ViewModelBase(BaseLun23ConfigurationProxy model)
            : base(model)
        {
        }

        protected string ImagePath { get; set; }

        public override object Image
        {
            // A null or empty ImagePath yields no image.
            get { return string.IsNullOrEmpty(ImagePath) ? null : new System.Windows.Media.Imaging.BitmapImage(new Uri(CommonImagePath + ImagePath)); }
        }

    }
}
