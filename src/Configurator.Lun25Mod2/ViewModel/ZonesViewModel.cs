/*
 * Keeps the zone list of the Lun25 Mod2 zones page in step with the model. The constructor has the
 * model clone its zone data and then calls Update. Update resets the shared extender count, brings
 * the ZoneViewModel collection to five entries and builds a one-time list of five AddZoneViewModel
 * items. Each zone's EventNumZoneLineChanged is routed to OnNumZoneLineChanged, which marks the
 * global variables and refreshes the bindings. _extendersCount is static, so every instance reads
 * and writes the same count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.Lun25Mod2.Model.Enums;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class ZonesViewModel : Lun25m2ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Static and public, so it is shared by all instances; GetExtendersCountFromModel and the
        /// ExtendersCount getter both set it to 0.
        /// </summary>
        public static int _extendersCount = 0;
        private readonly ObservableCollection<ZoneViewModel> _zones = new ObservableCollection<ZoneViewModel>();
        private List<AddZoneViewModel> _addZonesList;
        private int _selectIndexAZ = 0;

        private AddZoneViewModel _lstSelectedItemAZ;
        private int _trgOn = 0;
        private VariablesGglobal _varG;
        #endregion

        #region New code

        public ZonesViewModel(VariablesGglobal varG, BaseLun25m2ConfigurationProxy model)
            : base(model)
        {
            // Must be assigned before Update runs, because CreateZone hands _varG to every new
            // ZoneViewModel.
            _varG = varG;

            // Offers a single choice, "0", as the extender number list.
            ExtendersNumbers = new List<string>(Enumerable.Range(0, 1).Select(x => x.ToString()));

            // Captured before Update runs, so IsChangedExtendersCount compares against the count
            // as it stood when the page was built.
            OriginalExtendersCount = _extendersCount;

            _model.CloneZone();

            Update();
        }

        private void GetExtendersCountFromModel()
        {
            _extendersCount = 0;
        }

        public ObservableCollection<ZoneViewModel> ZonesList
        {
            get { return _zones; }
        }

        public List<string> ExtendersNumbers { get; set; }

        #endregion New code

        #region Old code

        /// <summary>
        /// Reading this property sets the shared _extendersCount to 0, so it returns "0".
        /// </summary>
        public string ExtendersCount
        {
            get
            {
                _extendersCount = 0;
                return _extendersCount.ToString();
            }
        }

        protected virtual void EnableExtenders()
        {

        }

        /// <summary>
        /// Numbers the new zone one past the current count; with three zones present, the next zone
        /// gets number 4.
        /// </summary>
        protected virtual ZoneViewModel CreateZone()
        {
            return new ZoneViewModel(_varG, _model as Lun25m2ConfigurationProxy, _zones.Count + 1, false);
        }

        protected virtual void FillNotUsedZonesByDefault()
        {

        }

        /// <summary>
        /// Does its work only when value is 0 or below. Update passes _extendersCount, which
        /// GetExtendersCountFromModel has just set to 0. The list ends with exactly five zones, and
        /// the group masks of the first five are then refreshed.
        /// </summary>
        protected void CalculateZonesCount(int value)
        {
            if (value > 0) return;
            {
                var zonesCount = 5;
                if (zonesCount > _zones.Count)
                {
                    // When growing, each added zone loses the virtual-zone line type and is
                    // subscribed to line-number changes. For example, with 3 zones, zones numbered
                    // 4 and 5 are added at indexes 3 and 4.
                    for (var i = _zones.Count; i < zonesCount; i++)
                    {
                        _zones.Add(CreateZone());
                        var curr = _zones[i];
                        curr._LineTypes.Remove(LineType.LineVirtualZone);
                        curr.EventNumZoneLineChanged += OnNumZoneLineChanged;
                    }
                }
                else
                {
                    // When shrinking, zones go from the end. With 7 zones, i = 6 clears the
                    // ZonesMask bit that CommonExtension picks for index 5 in every group, then
                    // removes zone 6. Next, i = 5 does the same for index 4, which leaves 5 zones.
                    for (var i = _zones.Count - 1; i >= zonesCount; i--)
                    {
                        foreach (var groups in ((Lun25m2ConfigurationProxy)_model).Configuration.Groups)
                        {
                            groups.ZonesMask[CommonExtension.zoneOffset32(i - 1)] &= ~(1u << CommonExtension.zoneIndex32(i - 1));
                        }
                        _zones.RemoveAt(i);
                    }
                }
                if (_extendersCount != 0)
                {
                    for (var i = 5; i < zonesCount; i++)
                    {
                        _zones[i].UpdateZoneMask(ZonesList[i].Group);
                    }
                }
                else
                {
                    // Re-applies the group of each of the first five zones to its mask; this needs
                    // five entries, which the branches above provide.
                    for (var i = 0; i < 5; i++)
                    {
                        _zones[i].UpdateZoneMask(ZonesList[i].Group);
                    }
                }
            }
        }

        public int OriginalExtendersCount { get; set; }

        public bool IsChangedExtendersCount
        {
            get { return !_extendersCount.Equals(OriginalExtendersCount); }
        }

        public List<AddZoneViewModel> AddZonesList
        {
            get { return _addZonesList; }
            protected set { _addZonesList = value; }
        }

        public int ListSelectedIndexAZ
        {
            get { return _selectIndexAZ; }
            set
            {
                _selectIndexAZ = value;
                UpdateBinding(this);
            }
        }

        public AddZoneViewModel lstSelectedItemAZ
        {
            get { return _lstSelectedItemAZ; }
            set { _lstSelectedItemAZ = value; }
        }

        #endregion Old code

        /// <summary>
        /// After any zone's line number changes, leaves _trgOn at -1, stores 111 in FromWhomUpdate
        /// and refreshes the bindings.
        /// </summary>
        private void OnNumZoneLineChanged(object sender, GenericEventArgs<int> e)
        {
            _trgOn++;
            _trgOn = -1;
            _varG.FromWhomUpdate = 111;
            UpdateBinding(this);
        }

        public override void Update()
        {
            // The extender count is reset before CalculateZonesCount reads it, so the zone list is
            // sized from 0.
            GetExtendersCountFromModel();
            FillNotUsedZonesByDefault();
            CalculateZonesCount(_extendersCount);

            // Built only once per instance; later Update calls keep the existing list and
            // selection. Items are created for indexes 5 to 9 (i + 5), and the first one becomes
            // the selected item, with a change notification.
            if (AddZonesList == null)
            {
                AddZonesList = new List<AddZoneViewModel>();

                for (int i = 0; i < 5; i++)
                {
                    AddZoneViewModel tmp = new AddZoneViewModel(_model, (i + 5));
                    AddZonesList.Add(tmp);
                }
                foreach (var az in AddZonesList)
                {
                    _lstSelectedItemAZ = az;
                    OnPropertyChanged("lstSelectedItemAZ");
                    break;
                }
            }

            UpdateBinding(this);
        }
    }
}
