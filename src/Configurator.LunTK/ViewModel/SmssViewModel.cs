/*
 * Manages SMS notification settings for five recipients. It builds one SmsViewModel per recipient,
 * listens for their SMS and call changes, and exposes the panel name used in messages and the
 * extended-header flag. The status icon is green when any recipient has SMS or calls to owner
 * enabled. Edited values come from the current configuration and are compared with the original to
 * drive the IsChanged flags.
 */
using System;
using System.Collections.ObjectModel;
using Languages;
using NorbeRex.LunTK.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.LunTK.ViewModel
{
    public class SmssViewModel : SimBaseViewModel
    {
        private LunTKConfigurationProxy ConfigProxy
        {
            get { return _model as LunTKConfigurationProxy; }
        }

        private LunTKConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as LunTKConfigurationProxy; }
        }
        #region Private Fields

        /// <summary>
        /// Five recipients, indices 0 to 4, created once in the constructor; the collection object
        /// is never replaced.
        /// </summary>
        readonly ObservableCollection<SmsViewModel> _smsRecipients = new ObservableCollection<SmsViewModel>(); 
        private int _listSelectedIndex = 0;
        /// <summary>
        /// Visibility of the selected recipient's SMS options, either "Visible" or "Collapsed".
        /// </summary>
        string _smsChecked = "Visible";

        #endregion // Private Fields


        #region Constructors

        public SmssViewModel(BaseLunTKConfigurationProxy model)
            : base(model)
        {
            // Each recipient index matches a bit of PhoneEnableBits, e.g. index 2 is bit value 4.
            for (int i = 0; i < 5; i++)
            {
                var sv = new SmsViewModel(model, i);
                sv.EventSmsChanged += OnSmsChanged;
                sv.EventCallChanged += OnCallChanged;
                _smsRecipients.Add(sv);
            }
            ChangeImagePath();
            _model.CloneSms();
            // Called last, so the icon and bindings reflect all five recipients.
            Update();
        }

        #endregion // Constructors

        #region Presentation Members

        public int ListSelectedIndex
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                // Each read recomputes SmsChecked from the selected index's enable bit, e.g. index
                // 3 with bits 0x08 gives "Visible".
                SmsChecked = (conf.SmsConfig.PhoneEnableBits & (1 << _listSelectedIndex)) > 0 ? "Visible" : "Collapsed";
                OnPropertyChanged("SmsChecked");
                return _listSelectedIndex; 
            }
            set
            {
                // No notification is raised here; SmsChecked follows on the next read of the
                // getter.
                _listSelectedIndex = value;
            }
        }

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

        void OnSmsChanged(object sender, GenericEventArgs<int> e)
        {
            // A change in a recipient selects it, and the visibility of its SMS options is
            // recomputed for that index.
            _listSelectedIndex = e.Value;
            OnPropertyChanged("ListSelectedIndex");
            ChangeImagePath();
            RaiseUpdated();
            var conf = ConfigProxy.Configuration;
            SmsChecked = (conf.SmsConfig.PhoneEnableBits & (1 << e.Value)) > 0 ? "Visible" : "Collapsed";
            OnPropertyChanged("SmsChecked");
        }
        void OnCallChanged(object sender, GenericEventArgs<int> e)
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

        public string ObjectNameSMS
        {
            get
            {
                // panelName holds big-endian UTF-16 text of up to 20 characters (40 bytes), ended
                // by the first NUL.
                var ar = ConfigProxy.Configuration.panelName;
                var byteString = System.Text.Encoding.BigEndianUnicode.GetChars(ar);
                int len = 0;
                // Stops at the first zero character; e.g. "AB" followed by zeros gives len 2, and
                // 4 bytes are decoded.
                for (len= 0; len < 20; len++) if (byteString[len]==0) break;
                if (len>0)
                {
                    return System.Text.Encoding.BigEndianUnicode.GetString(ar, 0, len * 2);
                }
                return string.Empty;
            }
            set
            {
                var bytes = System.Text.Encoding.BigEndianUnicode.GetBytes(value);
                // A name longer than 20 characters leaves the stored name unchanged, but the
                // change notification is still raised.
                if (bytes.Length < 41)
                {
                    // A new zeroed 40-byte buffer pads shorter names with NULs, which the getter
                    // reads as the end.
                    ConfigProxy.Configuration.panelName = new byte[40];
                    Array.Copy(bytes, 0, ConfigProxy.Configuration.panelName, 0, bytes.Length);
                }
                OnPropertyChanged("IsChangedObjectNameSMS");
            }
        }
        public string OriginalObjectNameSMS
        {
            get
            {
                var ar = ConfigProxyOrig.Configuration.panelName;
                var byteString = System.Text.Encoding.BigEndianUnicode.GetChars(ar);
                int len = 0;
                for (len= 0; len < 20; len++) if (byteString[len]==0) break;
                if (len>0)
                {
                    return System.Text.Encoding.BigEndianUnicode.GetString(ar, 0, len * 2);
                }
                return string.Empty;
            }
        }
        public bool IsChangedObjectNameSMS
        {
            get
            {
                return !ObjectNameSMS.Equals(OriginalObjectNameSMS);
            }
        }

        public bool SmsHeader
        {
            get
            {
                return ConfigProxy.Configuration.SmsExtendedHeaderEnable > 0;
            }
            set
            {
                // Stored as 1 or 0; the getter reads any non-zero value as true.
                if (value) ConfigProxy.Configuration.SmsExtendedHeaderEnable = 1;
                else  ConfigProxy.Configuration.SmsExtendedHeaderEnable = 0;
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
            get
            {
                return !SmsHeader.Equals(OriginalSmsHeader);
            }
        }
        protected override void ChangeImagePath()
        {
            var phoneOption = ConfigProxy.Configuration.SmsConfig.PhoneEnableBits;
            var call = ConfigProxy.Configuration.SmsConfig.CallToOwnerBits;
            // Green when either bit set is non-zero, e.g. PhoneEnableBits 0 with CallToOwnerBits
            // 0x02 gives green.
            ImagePath = (phoneOption | call) > 0 ? "ok-green.png" : "ko-red.png";
        }

        public override void Update()
        {
            ChangeImagePath();
            // The icon is set before Refreshed is raised, then bindings are updated.
            RaiseRefreshed();
            UpdateBinding(this);
        }
        #endregion
    }
}
