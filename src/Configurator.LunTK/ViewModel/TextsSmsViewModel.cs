/*
 * Wraps a configuration proxy as a bindable list of 22 SMS text view models, one per index; the
 * constructor clones the proxy's SMS texts, fills the list, then calls the base update.
 */
using System.Collections.ObjectModel;
using NorbeRex.LunTK.Model;

namespace NorbeRex.LunTK.ViewModel
{
    public class TextsSmsViewModel : LunTKViewModelBase
    {
        /// <summary>
        /// Filled once in the constructor and never replaced, so bindings to it stay valid.
        /// </summary>
        private readonly ObservableCollection<TextSmsViewModel> _lstTextsSms = new ObservableCollection<TextSmsViewModel>();
        public ObservableCollection<TextSmsViewModel> LstTextsSms
        {
            get
            {
                return _lstTextsSms;
            }
        }

        #region Constructors

        public TextsSmsViewModel(BaseLunTKConfigurationProxy model) : base(model)
        {
            _model.CloneTextsSms();
            // Index i runs 0 to 21 and is passed to each entry.
            for (byte i = 0; i < 22; i++)
                _lstTextsSms.Add(new TextSmsViewModel(model, i));
            // Runs after the list is complete.
            base.Update();
        }
        #endregion // Constructors

    }
}
