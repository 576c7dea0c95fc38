/*
 * Groups the SMS settings page. It owns five SmsViewModel recipients for indices 0 to 4, listens
 * to their enable and call events, and exposes the shared extended-header switch. Any recipient
 * change recomputes the status image and message text and raises Updated. An enable change also
 * moves the selection to that recipient and recomputes SmsChecked from its enable bit. The
 * constructor builds the recipients before calling ChangeImagePath, CloneSms and Update.
 */
using System.Collections.ObjectModel;
using Languages;
using NorbeRex.Lun27C.Model;
using NorbeRex.SharedResources;


namespace NorbeRex.Lun27C.ViewModel
{
    public class SmssViewModel : SimBaseViewModel
    {
		private Lun27CConfigurationProxy ConfigProxy
		{
			get
			{
				return _model as Lun27CConfigurationProxy;
			}
		}

		private Lun27CConfigurationProxy ConfigProxyOrig
		{
			get
			{
				return _model.GetOriginalLunConfigurationProxy() as Lun27CConfigurationProxy;
			}
		}

        private readonly ObservableCollection<SmsViewModel> _smsRecipients = new ObservableCollection<SmsViewModel>();

        public SmssViewModel(BaseLun27CConfigurationProxy model)
			: base(model)
        {
            for (int i = 0; i < 5; i++)
            {
                var smsViewModel = new SmsViewModel(model, i);
                smsViewModel.EventSmsChanged += OnSmsChanged;
                smsViewModel.EventCallChanged += OnCallChanged;
                _smsRecipients.Add(smsViewModel);
            }
            ChangeImagePath();
			_model.CloneSms();
            Update();
        }
        private int _listSelectedIndex = 0;
        public int ListSelectedIndex
        {
            get
            {
                var cCfg = ConfigProxy.Configuration;
                // Reading the index also recomputes SmsChecked. It is "Visible" when the selected
                // recipient's PhoneEnableBits bit is set and "Collapsed" otherwise. For example,
                // bits 5 with index 2 give mask 4, and 5 & 4 = 4, so the result is "Visible".
                SmsChecked = (cCfg.SmsConfig.PhoneEnableBits & (1 << _listSelectedIndex)) > 0 ? "Visible" : "Collapsed";
                OnPropertyChanged("SmsChecked");
                return _listSelectedIndex;                
            }
            set
            {
                // Setting stores the index only. SmsChecked follows on the next read.
                _listSelectedIndex = value;                
            }
        }


        private string _smsChecked = "Visible";
        public string SmsChecked
        {
            get
            {
                return _smsChecked;
            }
            set
            {
                _smsChecked = value;
            }
        }

        private void OnSmsChanged(object sender, GenericEventArgs<int> e)
        {
            // The event value is the zero-based recipient index, which matches the recipient's
            // position in SmsRecipients, so the changed recipient becomes selected.
            _listSelectedIndex = e.Value;   
            OnPropertyChanged("ListSelectedIndex");
            ChangeImagePath();
            RaiseUpdated();
            var cCfg = ConfigProxy.Configuration;
            SmsChecked = (cCfg.SmsConfig.PhoneEnableBits & (1 << e.Value)) > 0 ? "Visible" : "Collapsed";
            OnPropertyChanged("SmsChecked");
        }

        private void OnCallChanged(object sender, GenericEventArgs<int> e)
        {
            ChangeImagePath();
            RaiseUpdated();
        }

        public ObservableCollection<SmsViewModel> SmsRecipients
        {
            get
            {
                return _smsRecipients;
            }
        }

        #region SmsHeader control properties

        public bool SmsHeader
        {
            get
            {
                return ConfigProxy.Configuration.SmsExtendedHeaderEnable > 0;
            }
            set
            {
				// True stores 1 and false stores 0, while the getter treats every nonzero value as
				// on.
				if (value) ConfigProxy.Configuration.SmsExtendedHeaderEnable = 1;
				else ConfigProxy.Configuration.SmsExtendedHeaderEnable = 0;
                OnPropertyChanged("IsChangedSmsHeader");
            }
        }

        public bool OriginalSmsHeader
        {
            get
            {
				return ConfigProxyOrig.Configuration.SmsExtendedHeaderEnable > 0;
            }
        }

        public bool IsChangedSmsHeader
        {
            get { return !SmsHeader.Equals(OriginalSmsHeader); }
        }

        #endregion

        private string _message = string.Empty;

        public string SetTextMessage
        {
            get 
            {
                return _message;
            }
            set
            {
                _message = value;
            }
        }

		protected override void ChangeImagePath()
		{
			var phoneOption = ConfigProxy.Configuration.SmsConfig.PhoneEnableBits;
			var callOption = ConfigProxy.Configuration.SmsConfig.CallToOwnerBits;
			// Green when any recipient has either its enable bit or its call-to-owner bit set. For
			// example, 0 | 4 = 4 gives green.
			ImagePath = (phoneOption | callOption) > 0 ? "ok-green.png" : "ko-red.png";

            var workModeOption = ConfigProxy.Configuration.WorkMode;
            // WorkMode 1 selects Language.MustBeIncludedOneSimCard, and any other value selects
            // Language.SmsModeSelect. The property's setter raises no notification, so the change
            // is raised here by name.
            SetTextMessage = workModeOption == 1 ? Language.MustBeIncludedOneSimCard : Language.SmsModeSelect;
            OnPropertyChanged("SetTextMessage");
		}

		public override void Update()
		{
			ChangeImagePath();
			// Всегда когда вызывается метод Update ViewModel обновляется полностью
			RaiseRefreshed();
			// Unlike SimViewModel.Update, bindings are refreshed after Refreshed is raised.
			UpdateBinding(this);
		}
    }
}
