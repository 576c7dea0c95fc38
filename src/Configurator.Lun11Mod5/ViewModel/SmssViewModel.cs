/*
 * Builds the SMS page state from five SmsViewModel children, created with indexes 0 through 4 and
 * subscribed to their SMS and call change events. Each child event recomputes the status image and
 * hint text from the configuration's bit masks and calls RaiseUpdated. An SMS change also moves
 * the selected index to the reporting child and sets SmsChecked from that child's bit in
 * PhoneEnableBits. The constructor computes the image, calls CloneSms on the model, then calls
 * Update.
 */
using System.Collections.ObjectModel;
using Languages;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun11Mod5.ViewModel
{
    /// <summary>
    ///     The SmssViewModel class
    /// </summary>
    public class SmssViewModel : SimBaseViewModel
    {
        private readonly ObservableCollection<SmsViewModel> _smsRecipients = new ObservableCollection<SmsViewModel>();
        private int _listSelectedIndex = 0;
        private string _smsChecked = "Visible";
        private string _message = string.Empty;

        /// <summary>
        ///     Initializes a new instance of the SmssViewModel class
        /// </summary>
        /// <param name="model"></param>
        public SmssViewModel(BaseLun11m5ConfigurationProxy model) : base(model)
        {
            // Five recipient slots are created, and the loop index i is passed to each child.
            for (var i = 0; i < 5; i++)
            {
                var vm = new SmsViewModel(model, i);
                vm.EventSmsChanged += OnSmsChanged;
                vm.EventCallChanged += OnCallChanged;
                _smsRecipients.Add(vm);
            }

            ChangeImagePath();
            _model.CloneSms();
            Update();
        }

        /// <summary>
        /// Reading the index has a side effect: SmsChecked is recomputed from the selected slot's
        /// bit. For example, PhoneEnableBits 0b00101 with index 2 tests 1 &lt;&lt; 2 = 4, which is
        /// nonzero, so the result is "Visible"; index 1 gives 0, so "Collapsed". If the model is
        /// not a Lun11m5ConfigurationProxy, the previous value stays, though the notification is
        /// still raised. The setter only stores the value.
        /// </summary>
        public int ListSelectedIndex
        {
            get
            {
                var model = _model as Lun11m5ConfigurationProxy;
                if (model != null)
                    SmsChecked = (model.Configuration.SmsConfig.PhoneEnableBits & (1 << _listSelectedIndex)) > 0
                        ? "Visible"
                        : "Collapsed";
                OnPropertyChanged("SmsChecked");
                return _listSelectedIndex;
            }
            set { _listSelectedIndex = value; }
        }

        public string SmsChecked
        {
            get { return _smsChecked; }
            set { _smsChecked = value; }
        }

        private void OnSmsChanged(object sender, GenericEventArgs<int> e)
        {
            // The field is written directly, bypassing the setter, and the change is then
            // announced by name.
            _listSelectedIndex = e.Value;
            OnPropertyChanged("ListSelectedIndex");
            ChangeImagePath();
            RaiseUpdated();
            var model = _model as Lun11m5ConfigurationProxy;
            if (model == null) return;
            SmsChecked = (model.Configuration.SmsConfig.PhoneEnableBits & (1 << e.Value)) > 0 ? "Visible" : "Collapsed";
            OnPropertyChanged("SmsChecked");
        }
        /// <summary>
        /// A call-to-owner change only refreshes the image and raises the update; the selected
        /// index and SmsChecked are left as they are.
        /// </summary>
        private void OnCallChanged(object sender, GenericEventArgs<int> e)
        {
            ChangeImagePath();
            RaiseUpdated();
        }

        public ObservableCollection<SmsViewModel> SmsRecipients
        {
            get { return _smsRecipients; }
        }

        public string SetTextMessage
        {
            get { return _message; }
            set { _message = value; }
        }

        protected sealed override void ChangeImagePath()
        {
            var model = _model as Lun11m5ConfigurationProxy;
            if (model == null) return;
            var smsEnable = model.Configuration.SmsConfig.PhoneEnableBits;
            var callEnable = model.Configuration.SmsConfig.CallToOwnerBits;
            // The image is green when any bit is set in either mask: masks 0 and 0x02 combine to
            // 0x02, giving green, while both zero gives red.
            ImagePath = (smsEnable | callEnable) > 0 ? "ok-green.png" : "ko-red.png";
            var webPcn = model.Configuration.WebPcnModeEnable;
            // A WebPcnModeEnable value of 2 selects the SIM-card hint text; any other value
            // selects the SMS mode hint.
            SetTextMessage = webPcn == 2 ? Language.MustBeIncludedOneSimCard : Language.SmsModeSelect;
            OnPropertyChanged("SetTextMessage");
        }

        public override void Update()
        {
            ChangeImagePath();
            RaiseRefreshed();
            UpdateBinding(this);
        }
    }
}
