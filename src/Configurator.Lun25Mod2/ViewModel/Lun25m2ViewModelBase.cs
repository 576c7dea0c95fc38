/*
 * Two view models built on DecoratorViewModelBase: a base for the Lun25m2 screens that turns a
 * relative image name into a pack-URI bitmap, and a master-group view model holding a group byte
 * and number, whose Enabled, NotUsed and OriginalEnabled flags all read as false.
 */
using System;
using System.Windows.Media.Imaging;
using Configurator.CommonViewModel;
using NorbeRex.Lun25Mod2.Model;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class Lun25m2ViewModelBase : DecoratorViewModelBase
    {
        protected const string CommonImagePath = @"pack://application:,,,/Configurator;component/images/";
        protected string ImagePath { get; set; }
        

        public override object Image
        {
            // A new BitmapImage is built on each read; for example, ImagePath "a.png" resolves to
            // CommonImagePath followed by "a.png", while a null or empty path yields no image.
            get { return string.IsNullOrEmpty(ImagePath) ? null : new BitmapImage(new Uri(CommonImagePath + ImagePath)); }
        }

        protected Lun25m2ViewModelBase()
        {
        }

        protected Lun25m2ViewModelBase(BaseLun25m2ConfigurationProxy model)
            : base(model)
        {
        }
    }

    public class MasterGroupViewModel : DecoratorViewModelBase
    {
        private readonly byte _group;

        public int Number { get; set; }

        public MasterGroupViewModel(BaseLun25m2ConfigurationProxy model, byte group)
            : base(model)
        {
            _group = group;
        }


        public bool OriginalEnabled
        {
            get { return false; }
        }

        public bool IsChangedEnabled
        {
            // Enabled and OriginalEnabled both return false, so this evaluates to false.
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        public bool Enabled
        {
            get
            {
                return false;
            }
            set
            {
                // The assigned value is not stored; the setter only tells bindings to re-read
                // IsChangedEnabled.
                OnPropertyChanged("IsChangedEnabled");
            }
        }

        public bool NotUsed
        {
            get { return false; }
        }

        public override void Update()
        {
            UpdateBinding(this);
        }
    }
}
