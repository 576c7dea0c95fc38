/*
 * Builds one TextSmsViewModel for each of the 52 message slots, indices 0..51. It then calls
 * CloneTextsSms on the model and runs base.Update.
 */
using System.Collections.ObjectModel;
using NorbeRex.Lun29C.Model;

namespace NorbeRex.Lun29C.ViewModel
{
    public class TextsSmsViewModel : Lun29CViewModelBase
    {
		private Lun29CConfigurationProxy ConfigProxy 
		{ 
			get 
			{
				return _model as Lun29CConfigurationProxy;
			} 
		}

		public ObservableCollection<TextSmsViewModel> LstTextsSms { get { return _lstTextsSms; } }
		private readonly ObservableCollection<TextSmsViewModel> _lstTextsSms = new ObservableCollection<TextSmsViewModel>();

		public TextsSmsViewModel(BaseLun29CConfigurationProxy model)
			: base(model)
        {
            for (byte i = 0; i < 52; i++)
                _lstTextsSms.Add(new TextSmsViewModel(model, i));
			// Called only after all slots are built, each of which has already run its own Update.
			_model.CloneTextsSms();
            base.Update();
        }


    }
}
