/*
 * Pairs a WPF BitmapImage with a string name in one mutable object.
 */
using System.Windows.Media.Imaging; 

namespace Configurator.ViewModel
{
    public class PicClass
    {
        public BitmapImage Img { get; set; }
        public string ImgName { get; set; }
    }
}
