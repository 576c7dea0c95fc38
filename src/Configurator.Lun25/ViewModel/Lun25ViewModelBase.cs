/*
 * Base view model that turns a relative ImagePath, set by a subclass, into a bitmap under the
 * application's shared images pack URI.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace NorbeRex.Lun25.ViewModel
{
    public class Lun25ViewModelBase : DecoratorViewModelBase
    {
        protected const string CommonImagePath = "pack://application:,,,/Configurator;component/images/";

        protected string ImagePath { get; set; }

        public override object Image
        {
            get
            {
                // An unset or empty path gives null instead of a URI naming the folder itself, and
                // each read builds a new BitmapImage.
                return string.IsNullOrEmpty(this.ImagePath) ? null : new BitmapImage(new Uri(CommonImagePath + this.ImagePath));
            }
        }

        protected Lun25ViewModelBase()
        {

        }

        protected Lun25ViewModelBase(Model.BaseLun25ConfigurationProxy model)
            : base(model)
        {
             
        }
    }
}
