/*
 * Base view model that shows an optional status image whose relative file name is resolved under
 * the shared pack URI images folder.
 */
using System;
using System.Windows.Media.Imaging;
using NorbeRex.Lun11Mod5.Model;

namespace NorbeRex.Lun11Mod5.ViewModel
{
	public class Lun11m5ViewModelBase : DecoratorViewModelBase
	{
		protected const string CommonImagePath = @"pack://application:,,,/Configurator;component/images/";

		protected string ImagePath { get; set; }
		public override object Image
		{
			// A new BitmapImage is built on every read; a null or empty ImagePath returns null, so
			// no image is shown.
			get { return String.IsNullOrEmpty(ImagePath) ? null : new BitmapImage(new Uri(CommonImagePath + ImagePath)); }
		}

		protected Lun11m5ViewModelBase() { }
		protected Lun11m5ViewModelBase(BaseLun11m5ConfigurationProxy model) : base (model) { }
	}
}
