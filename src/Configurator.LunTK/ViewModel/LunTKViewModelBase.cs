/*
 * Base view model that exposes an optional image, resolved from a relative name under a shared
 * pack URI folder.
 */
namespace NorbeRex.LunTK.ViewModel
{
    using System;
    using System.Windows.Media.Imaging;

    using global::Configurator.CommonViewModel;

    using Model;

    public class LunTKViewModelBase : DecoratorViewModelBase
    {
        #region Fields

        protected const string CommonImagePath = "pack://application:,,,/Configurator.Lun11;component/images/";

        #endregion Fields

        protected string ImagePath { get; set; }

        public override object Image
        {
            get
            {
                // Each read builds a new BitmapImage; a null or empty ImagePath yields null,
                // otherwise ImagePath is appended to CommonImagePath, so it holds only a relative
                // name.
                return string.IsNullOrEmpty(ImagePath) ? null : new BitmapImage(new Uri(CommonImagePath + ImagePath));
            }
        }

        protected LunTKViewModelBase()
        {
        }

        protected LunTKViewModelBase(BaseLunTKConfigurationProxy model)
            : base(model)
        {
        }
    }
}
