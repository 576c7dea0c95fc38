/*
 * Builds the zone page of the configuration: three ordinary zone view models (numbers 1 to 3, not
 * extenders) and three fire zone view models over the same model. Each fire zone is wired so that
 * a line change refreshes this page's bindings. After construction it calls _model.CloneZone() and
 * then Update, which selects the first item of each list. It also exposes the group SMS text with
 * its original and changed flag, the displayed group number, and string visibility values for the
 * fire block.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using NorbeRex.Lun29C.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun29C.ViewModel
{
    public class ZonesViewModel : Lun29CViewModelBase {
        #region [. Zone. ]

        #region [. Proxy. ]
        private Lun29CConfigurationProxy ConfigProxy
        {
            get { return _model as Lun29CConfigurationProxy; }
        }
        private Lun29CConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy; }
        }
        #endregion
        
        #endregion

        private ZoneViewModel _lstSelectedItem;
        private FireZoneViewModel _lstFireSelectedItem;

        /// <summary>
        /// Created once and filled by the constructor; the collection properties return these same
        /// instances.
        /// </summary>
        private readonly ObservableCollection<ZoneViewModel> _zones = new ObservableCollection<ZoneViewModel>();
        private readonly ObservableCollection<FireZoneViewModel> _zonesFire = new ObservableCollection<FireZoneViewModel>();

        public ZonesViewModel(BaseLun29CConfigurationProxy model)
            : base(model)
        {
            var numberZone1 = new ZoneViewModel(_model as Lun29CConfigurationProxy, 1, false);
            _zones.Add(numberZone1);

            var numberZone2 = new ZoneViewModel(_model as Lun29CConfigurationProxy, 2, false);
            _zones.Add(numberZone2);

            var numberZone3 = new ZoneViewModel(_model as Lun29CConfigurationProxy, 3, false);
            _zones.Add(numberZone3);

            // Fire zone numbers run from 1 to 3, matching the ordinary zones above.
            for (int number = 1; number < 4; number++)
            {
                var fireNumberZone = new FireZoneViewModel(_model as Lun29CConfigurationProxy, number);
                // A fire line change refreshes this whole page's bindings.
                fireNumberZone.OnFireLineChanged += OnFireLineChangedEvent;

                _zonesFire.Add(fireNumberZone);
            }

            // Called only after all six child view models exist.
            _model.CloneZone();
            Update();
        }

        public ObservableCollection<ZoneViewModel> Zones
        {
            get { return _zones; }
        }
        #region [. Lun9C Zone Fire. ]
        public ObservableCollection<FireZoneViewModel> LstZonesFireLun9C
        {
            get { return _zonesFire; }
        }

        private void OnFireLineChangedEvent(object sender, EventArgs e)
        {
            UpdateBinding(this);
        }
        #endregion
        
        #region [. Mansiaon .]
        #region [. Mysmsgroup. ]

        public string MyGroupSmsTxt
        {
            get
            {
                // DescriptionMyGroup holds up to 20 UTF-16 big-endian characters in 40 bytes; the
                // text ends at the first 0 character or after 20 characters.
                var bytes = ConfigProxy.Configuration.DescriptionMyGroup;

                if (bytes == null)
                    return string.Empty;

                var chars = Encoding.BigEndianUnicode.GetChars(bytes);
                var i = 0;
                for (i = 0; i < 20; i++)
                    if (chars[i] == 0)
                        break;
                if (i > 0)
                {
                    // Each character takes two bytes, so i characters are the first i * 2 bytes,
                    // e.g. "AB" followed by a zero gives i = 2 and 4 bytes.
                    return Encoding.BigEndianUnicode.GetString(bytes, 0, i * 2);
                }
                return string.Empty;
            }
            set
            {
                var bytes = Encoding.BigEndianUnicode.GetBytes(value);
                // Only text of at most 40 bytes (20 characters) is stored, in a new zero-filled
                // buffer; longer text is not stored, but the change notification still fires.
                if (bytes.Length < 41)
                {
                    ConfigProxy.Configuration.DescriptionMyGroup = new byte[40];
                    Array.Copy(bytes, 0, ConfigProxy.Configuration.DescriptionMyGroup, 0,
                        bytes.Length);
                }
                OnPropertyChanged("IsChangedMyGroupSmsTxt");
            }
        }
        public string OriginalMyGroupSmsTxt
        {
            get
            {
                // Same decoding as MyGroupSmsTxt, applied to the original configuration.
                var bytes = ConfigProxyOrig.Configuration.DescriptionMyGroup;

                if (bytes == null)
                    return string.Empty;

                var chars = Encoding.BigEndianUnicode.GetChars(bytes);
                var i = 0;
                for (i = 0; i < 20; i++)
                    if (chars[i] == 0)
                        break;
                if (i > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(bytes, 0, i * 2);
                }
                return string.Empty;
            }
        }
        public bool IsChangedMyGroupSmsTxt
        {
            get { return !MyGroupSmsTxt.Equals(OriginalMyGroupSmsTxt); }
        }

       
        public string NumberGroupZones  // Display mGroup only!      
        {
            get
            {
                var mLun29CConf = ConfigProxy.Configuration;          
                // The getter writes mainZoneGroup, 15 when DialMode is 0 and otherwise 0, and
                // displays it one-based, so the result is "16" or "1".
                mLun29CConf.mainZoneGroup = (mLun29CConf.DialMode == 0) ? (byte)(15) : (byte)0;
                return (mLun29CConf.mainZoneGroup+1).ToString();
            }
        }  
        #endregion
        #endregion

        private void OnZoneNumberTransmitChanged(object sender, GenericEventArgs<int> e)
        {
            _selectedIndex = e.Value;
            OnPropertyChanged("ListSelectedIndex");
            UpdateBinding(this);
        }

        /// <summary>
        /// Backs both ListSelectedIndex and ListFireSelectedIndex, so setting one also moves the
        /// other.
        /// </summary>
        private int _selectedIndex = 0;
        public int ListSelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                UpdateBinding(this);
            }
        }

        public ZoneViewModel lstSelectedItem
        {
            get { return _lstSelectedItem; }
            set { _lstSelectedItem = value; }
        }

        public int ListFireSelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                UpdateBinding(this);
            }
        }

        public FireZoneViewModel lstFireSelectedItem
        {
            get { return _lstFireSelectedItem; }
            set { _lstFireSelectedItem = value; }
        }

        #region [. SJump <=16 for Lun9C only .]
        public string FireLun9C
        {
            get
             {
                 bool Lun9C = (ConfigProxy.Configuration.DialMode == 1);
                 bool FireZonesConfigured = (ConfigProxy.Configuration.SJumpers > 16);
                 // Visibility as a string: "Visible" only when DialMode is 1 and SJumpers is above
                 // 16, otherwise "Collapsed".
                 return (Lun9C & FireZonesConfigured) ? "Visible" : "Collapsed";
            }
        }

        public string NotFireLun9C
        {
            get
            {
                // The exact opposite of FireLun9C, for the non-fire block.
                return (FireLun9C == "Visible") ? "Collapsed" : "Visible";
            }
        }
        #endregion

        public override void Update()
        {
            // Each loop takes only the first item and breaks, making it the selection; an empty
            // collection leaves the previous selection in place.
            foreach (var mNumberZone in _zones)
            {
                _lstSelectedItem = mNumberZone;
                OnPropertyChanged("lstSelectedItem");
                break;
            }            
            foreach (var FireZone in _zonesFire)
            {
                _lstFireSelectedItem = FireZone;
                OnPropertyChanged("lstFireSelectedItem");
                break;
            }
            UpdateBinding(this);
        }
    }    
}
