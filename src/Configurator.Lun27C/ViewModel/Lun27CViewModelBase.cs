/*
 * Base for Lun27C section view models that turns a relative ImagePath into a bitmap from a shared
 * pack-URI image folder.
 */
using System;
using System.Windows.Media.Imaging;
using Configurator.CommonViewModel;
using NorbeRex.Lun27C.Model;

namespace NorbeRex.Lun27C.ViewModel
{
    public class Lun27CViewModelBase : DecoratorViewModelBase
    {
        protected const string CommonImagePath = "pack://application:,,,/Configurator.Lun11;component/images/";
        protected string ImagePath { get; set; }
        public override object Image
        {
            get
            {
                // A null or empty ImagePath gives no image; otherwise each read creates a new
                // BitmapImage.
                return string.IsNullOrEmpty(ImagePath) ? null : new BitmapImage(new Uri(CommonImagePath + ImagePath));
            }
        }

        protected Lun27CViewModelBase() { }
        protected Lun27CViewModelBase(BaseLun27CConfigurationProxy model) : base(model) { }
    }
}
