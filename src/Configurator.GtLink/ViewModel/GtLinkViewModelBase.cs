/*
 * Base view model for the device screens. It builds Image from a relative ImagePath appended to a
 * pack URI under the application's images folder, and returns null when no path is set.
 */
using System;
using System.Windows.Media.Imaging;
using Configurator.CommonViewModel;
using NorbeRex.GtLink.Model;
using NorbeRex.SharedResources.Interfaces;

namespace NorbeRex.GtLink.ViewModel
{
	public class GtLinkViewModelBase : DecoratorViewModelBase
	{
		protected const string CommonImagePath = @"pack://application:,,,/Configurator;component/images/";

		protected string ImagePath { get; set; }
		
		public override Object Image
		{
			// A new BitmapImage is created on every read of Image.
			get { return String.IsNullOrEmpty(ImagePath) ? null :
				new BitmapImage(new Uri(CommonImagePath + ImagePath)); }
		}
		protected GtLinkViewModelBase()
		{
		}

		protected GtLinkViewModelBase(BaseGtLinkConfigurationProxy model)
			: base(model)
		{
		}
	}
}
