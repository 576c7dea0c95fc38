/*
 * Builds the list of 52 text-message view models over the same model, one for each index 0 to 51.
 * It then calls CloneTextsSms and refreshes through the base Update.
 */
using System.Collections.ObjectModel;
using NorbeRex.Lun27C.Model;

namespace NorbeRex.Lun27C.ViewModel
{
    public class TextsSmsViewModel : Lun27CViewModelBase
    {
		private Lun27CConfigurationProxy ConfigProxy 
		{ 
			get 
			{
				return _model as Lun27CConfigurationProxy;
			} 
		}

		public ObservableCollection<TextSmsViewModel> LstTextsSms { get { return _lstTextsSms; } }
		private readonly ObservableCollection<TextSmsViewModel> _lstTextsSms = new ObservableCollection<TextSmsViewModel>();

		public TextsSmsViewModel(BaseLun27CConfigurationProxy model)
			: base(model)
        {
            for (byte i = 0; i < 52; i++)
                _lstTextsSms.Add(new TextSmsViewModel(model, i));
			_model.CloneTextsSms();
            // base.Update is the same Update here, since this class does not override it.
            base.Update();
        }


    }
}
