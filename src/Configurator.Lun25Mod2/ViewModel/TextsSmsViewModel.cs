/*
 * Builds the editable list of all 107 SMS text slots over one shared configuration model, then has
 * the model clone its texts and refreshes.
 */
using System.Collections.ObjectModel;
using NorbeRex.Lun25Mod2.Model;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class TextsSmsViewModel: Lun25m2ViewModelBase
    {
        private readonly ObservableCollection<TextSmsViewModel> _lstTextsSms = new ObservableCollection<TextSmsViewModel>();

        private Lun25m2ConfigurationProxy ConfigProxy {get{return _model as Lun25m2ConfigurationProxy;}}

        public ObservableCollection<TextSmsViewModel> LstTextsSms { get { return _lstTextsSms; } }
        
        public TextsSmsViewModel(BaseLun25m2ConfigurationProxy model)
            : base(model)
        {
            // t1 runs from 0 to 106, matching the 107-entry description table; each child turns it
            // into Number t1 + 1.
            for (byte t1 = 0; t1 < 107; t1++)
                _lstTextsSms.Add(new TextSmsViewModel(model, t1));

            
            _model.CloneTextsSms();
            
            Update();
        }
    }
}
