/*
 * Drives the SMS page. It owns five recipient view models for slot indices 0 to 4 and a page-wide
 * switch stored in the configuration's WorkMode. The constructor builds the recipients, sets the
 * icon and status text, calls CloneSms on the model, and then runs Update. Each time the switch
 * changes, the icon path and status text are recomputed and RaiseUpdated is raised.
 */
using System.Collections.ObjectModel;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun23.Model;
using System;

namespace NorbeRex.Lun23.ViewModel
{
    public class SmssViewModel : SimBaseViewModel
    {
        private readonly ObservableCollection<SmsViewModel> _smsRecipients = new ObservableCollection<SmsViewModel>();
        private string _message = String.Empty;

        public SmssViewModel(BaseLun23ConfigurationProxy model )
            :base(model)
        {
            for (var index = 0; index < 5; index++)
            {
                _smsRecipients.Add(new SmsViewModel(model, index));
            }

            ChangeImagePath();
            _model.CloneSms();
            Update();
        }

        public bool Enabled
        {
            // Only WorkMode 1 reads as on; any other value, such as 2, reads as off, and the
            // setter writes only 1 or 0.
            get { return ((Lun23ConfigurationProxy)_model).Configuration.WorkMode == 0x01; }
            set
            {
                if (value) ((Lun23ConfigurationProxy)_model).Configuration.WorkMode = 1;
                else ((Lun23ConfigurationProxy)_model).Configuration.WorkMode = 0;

                OnPropertyChanged("IsChangedEnabled");
                ChangeImagePath();
                RaiseUpdated();
            }
        }

        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        public bool OriginalEnabled
        {
            get { return ((Lun23ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.WorkMode == 0x01; }
        }

        public ObservableCollection<SmsViewModel> SmsRecipients
        {
            get { return _smsRecipients; }
        }

        /// <summary>
        /// Holds the status text chosen by ChangeImagePath; this setter raises no notification, so
        /// ChangeImagePath raises it itself.
        /// </summary>
        public string SetTextMessage
        {
            get { return _message; }
            set { _message = value; }
        }

        protected override void ChangeImagePath()
        {
            var cfg = _model as Lun23ConfigurationProxy;
            // WorkMode 1 selects the green icon and the MustBeIncludedOneSimCard text; any other
            // value selects the red icon and the SmsModeSelect text.
            bool workMode = cfg.Configuration.WorkMode == 0x01;

            ImagePath = workMode ?
                @"ok-green.png" :
                @"ko-red.png";

            SetTextMessage = workMode ?
                Language.MustBeIncludedOneSimCard :
                Language.SmsModeSelect;
            OnPropertyChanged("SetTextMessage");
        }

        public override void Update()
        {

            // Recomputes the icon and text first, so the refresh and rebinding that follow see the
            // current WorkMode.
            ChangeImagePath();
            RaiseRefreshed();
            UpdateBinding(this);
        }
    }
}
