/*
 * Wraps a configuration proxy as a view model for one group, identified by the byte given at
 * construction, and exposes enabled-state flags for binding.
 */
using NorbeRex.Lun25.Extensions;
using NorbeRex.Lun25.Model;

namespace NorbeRex.Lun25.ViewModel
{
    public class MasterGroupViewModel : DecoratorViewModelBase
    {
        public int Number { get; set; }

        private readonly byte _group;

        public MasterGroupViewModel(BaseLun25ConfigurationProxy model, byte group)
            : base(model)
        {
            _group = group;
        }

        /// <summary>
        /// Первоначальное значение.
        /// </summary>
        public bool OriginalEnabled
        {
            get { return false; }
        }

       
        /// <summary>
        /// Признак того, что значение изменно.
        /// </summary>
        public bool IsChangedEnabled
        {
            // True only when Enabled differs from OriginalEnabled, and both getters as shown
            // return false, so this evaluates to false.
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        /// <summary>
        ///  Доступность.
        /// </summary>
        public bool Enabled
        {
            get { return false; }
            set
            {
                if (value)
                {

                }
                else
                {
                    
                }
                // Raised after every assignment, whatever the value, so bindings re-read the
                // derived IsChangedEnabled flag.
                OnPropertyChanged("IsChangedEnabled");
            }
        }
        
        /// <summary>
        ///  Не используется.
        /// </summary>
        public bool NotUsed
        {
            get { return false; }
        }

        public override void Update()
        {
            // Delegates to the inherited UpdateBinding with this instance as the target.
            UpdateBinding(this);
        }
    }
        
}
