/*
 * Holds the zones page of the configuration. It creates view models for the two built-in zones and
 * exposes the device's own group SMS text and main zone group number, each with an original value
 * and a change flag. Text and group values are read from and written to the configuration model
 * directly. Zone-level editing is left to each ZoneViewModel, which shares the same model. Update
 * selects the first zone and then refreshes bindings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using NorbeRex.Lun27C.Model;
using NorbeRex.SharedResources;
using Configurator.CommonViewModel;

namespace NorbeRex.Lun27C.ViewModel
{
    public class ZonesViewModel : Lun27CViewModelBase
    {
        private NorbeRex.Lun27C.Model.Lun27CConfigurationProxy ConfigProxy
        {
            get { return _model as NorbeRex.Lun27C.Model.Lun27CConfigurationProxy; }
        }

        private NorbeRex.Lun27C.Model.Lun27CConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return _model.GetOriginalLunConfigurationProxy() as NorbeRex.Lun27C.Model.Lun27CConfigurationProxy;
            }
        }
        /// <summary>
        /// Filled once in the constructor with zones 1 and 2, in that order; Update relies on that
        /// order to select zone 1.
        /// </summary>
        private readonly ObservableCollection<ZoneViewModel> _zones = new ObservableCollection<ZoneViewModel>();
        private int _selectedIndex = 0;
        public ZonesViewModel(BaseLun27CConfigurationProxy model)
            : base(model)
        {
            // Display choices "1" through "16"; the model stores the group as zero-based, so these
            // map to 0..15.
            NumberGroupZonesList = Enumerable.Range(1, 16).Select(x => x.ToString()).ToList();
            // Both zones are created as non-extender zones, so each gets full type and line lists.
            ZoneViewModel zone1 = new ZoneViewModel(_model as Lun27CConfigurationProxy, 1, false);
            _zones.Add(zone1);
            ZoneViewModel zone2 = new ZoneViewModel(_model as Lun27CConfigurationProxy, 2, false);
            _zones.Add(zone2);
            _model.CloneZone();
            Update();
        }

        public ObservableCollection<ZoneViewModel> Zones
        {
            get { return _zones; }
        }

        #region MyGroupSmsTxt

        public string MyGroupSmsTxt
        {
            get
            {
                var arr = ConfigProxy.Configuration.DescriptionMyGroup;
                if (arr == null) return string.Empty;
                char[] charArr = Encoding.BigEndianUnicode.GetChars(arr);
                var length = 0;
                // Only the first 20 characters are scanned for a zero terminator, matching the
                // 40-byte slot; length * 2 converts the character count into the byte count to
                // decode.
                for (length = 0; length < 20; length++)
                {
                    if (charArr[length] == 0) break;
                }
                if (length > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(arr, 0, length * 2);
                }
                return string.Empty;
            }
            set
            {
                                
                var newArr = Encoding.BigEndianUnicode.GetBytes(value);
                // Accepts at most 40 encoded bytes (20 characters) and writes them into a new
                // zero-filled buffer. Longer text leaves the stored value unchanged, but the
                // change flag is still raised.
                if (newArr.Length < 41)
                {
                    ConfigProxy.Configuration.DescriptionMyGroup = new byte[40];
                    System.Array.Copy(newArr, 0, ConfigProxy.Configuration.DescriptionMyGroup, 0, newArr.Length);
                }

                OnPropertyChanged("IsChangedMyGroupSmsTxt");
            }
        }
        #endregion

        #region OriginalMyGroupSmsTxt
        public string OriginalMyGroupSmsTxt
        {
            get
            {
                // Decoded the same way as MyGroupSmsTxt, but from the unmodified configuration, so
                // the two can be compared.
                var arr = ConfigProxyOrig.Configuration.DescriptionMyGroup;
                if (arr == null) return string.Empty;
                char[] charArr = Encoding.BigEndianUnicode.GetChars(arr);
                var length = 0;
                for (length = 0; length < 20; length++)
                {
                    if (charArr[length] == 0)break;
                }
                if (length > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(arr, 0, length*2);
                }
                return string.Empty;
            }
        }
        #endregion

        #region IsChangedMyGroupSmsTxt

        public bool IsChangedMyGroupSmsTxt
        {
            get { return !MyGroupSmsTxt.Equals(OriginalMyGroupSmsTxt); }
        }

        public List<string> NumberGroupZonesList { get; set; }
        #endregion

        #region NumberGroupZones

        public string NumberGroupZones
        {
            get
            {
                // Stored zero-based and shown one-based: a stored 2 displays as "3".
                return (ConfigProxy.Configuration.mainZoneGroup + 1).ToString();
            }
            set
            {
                // Reverses the offset, so "3" is stored as 2; int.Parse throws on a non-numeric
                // string.
                ConfigProxy.Configuration.mainZoneGroup = (byte)(int.Parse(value) - 1);
                OnPropertyChanged("IsChangedNumberGroupZones");
            }
        
        }
        #endregion

        #region Original

        public string OriginalNumberGroupZones
        {
            get { return (ConfigProxyOrig.Configuration.mainZoneGroup + 1).ToString(); }
        }
        #endregion

        #region IsChanged

        public bool IsChangedNumberGroupZones
        {
            get { return !NumberGroupZones.Equals(OriginalNumberGroupZones); }
        }
        #endregion
        private void OnZoneNumberTransmitChanged(object sender, GenericEventArgs<int> e)
        {
            // Records the zone index from the event and announces ListSelectedIndex, so the list
            // follows a selection made elsewhere.
            _selectedIndex = e.Value;
            OnPropertyChanged("ListSelectedIndex");

            UpdateBinding(this);
        }

        public int ListSelectedIndex
        {
            get
            {
                return _selectedIndex;

            }
            set
            {
                // Raises no notification for ListSelectedIndex itself; bindings are refreshed
                // through UpdateBinding.
                _selectedIndex = value;
                UpdateBinding(this);
            }
        }

        private ZoneViewModel _lstSelectedItem;
        public ZoneViewModel lstSelectedItem
        {
            get { return _lstSelectedItem; }
            set { _lstSelectedItem = value; }
        }

        public override void Update()
        {
            // Picks only the first zone (the loop breaks after one pass) and announces it; with an
            // empty collection the selection stays unchanged.
            foreach (var zone in _zones)
            {
                this._lstSelectedItem = zone;
                OnPropertyChanged("lstSelectedItem");
                break;
            }
            UpdateBinding(this);
        }
    }
}
