/*
 * Turns the relative ImagePath that subclasses set into an image from the application's images
 * folder, using a pack URI. An empty or null path yields no image, and each read creates a new
 * BitmapImage.
 */
using System;
using System.Windows.Media.Imaging;
using NorbeRex.Lun11Mod3.Model;

namespace NorbeRex.Lun11Mod3.ViewModel
{
	public class Lun11M3ViewModelBase : DecoratorViewModelBase
	{
		protected const string CommonImagePath = @"pack://application:,,,/Configurator;component/images/";

		protected string ImagePath { get; set; }
		public override object Image
		{
			get { return String.IsNullOrEmpty(ImagePath) ? null : new BitmapImage(new Uri(CommonImagePath + ImagePath)); }
		}

		protected Lun11M3ViewModelBase() { }
		protected Lun11M3ViewModelBase(BaseLun11M3ConfigurationProxy model) : base (model) { }
	}
}
