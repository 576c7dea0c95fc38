/*
 * Keeps a collection of zone view models sized to five zones and keeps the extender count at zero.
 * The constructor saves the shared extender count as the original value, asks the model to clone
 * its zones, and then runs Update. Update resets the count, sizes the collection, refreshes each
 * zone's group mask and then refreshes bindings, in that order. Because _extendersCount is static,
 * every instance reads and resets the same value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun25.Extensions;
using NorbeRex.Lun25.Model;
using NorbeRex.Lun25.Model.Enums;

namespace NorbeRex.Lun25.ViewModel
{
    public class ZonesViewModel : Lun25ViewModelBase
    {
        public static int _extendersCount;
        private readonly ObservableCollection<ZoneViewModel> _zones = new ObservableCollection<ZoneViewModel>();

        public ZonesViewModel(BaseLun25ConfigurationProxy model) : base(model)
        {
            ExtendersNumbers = new List<string>(Enumerable.Range(0, 1).Select(x => x.ToString()));

            // This is read before Update resets the count, so it keeps whatever static value
            // earlier code left. IsChangedExtendersCount compares against it.
            OriginalExtendersCount = _extendersCount;        
            _model.CloneZone();
            Update();
        }

        public override void Update()
        {
            GetExtendersCountFromModel();
            FillNotUsedZonesByDefault();
            CalculateZonesCount(_extendersCount);

            UpdateBinding(this);
        }

        private void GetExtendersCountFromModel()
        {
           _extendersCount = 0;
        }

        public ObservableCollection<ZoneViewModel> Zones
        {
            get { return _zones; }
        }

        public List<string> ExtendersNumbers { get; set; }

        public string ExtendersCount
        {
            get 
            {
                // The getter writes 0 to the shared field before returning, so just reading it
                // resets _extendersCount. The setter discards any value.
                _extendersCount = 0;
                return _extendersCount.ToString(); 
            }
            set
            {
            }
        }

        protected virtual void EnableExtenders() {}
        protected virtual ZoneViewModel CreateZone()
        {
            // Zone numbers start at 1, so with four zones present the new one gets 5. The as cast
            // yields null when the model is another proxy type.
            return new ZoneViewModel(_model as Lun25ConfigurationProxy, _zones.Count + 1, false);
        }

        protected virtual void FillNotUsedZonesByDefault() {}

        protected void CalculateZonesCount(int value)
        {
            // A positive count leaves the collection untouched. Zero or a negative count sizes it
            // to five.
            if (value > 0) return;

            var zones = 5;

            if (zones > _zones.Count)
            {
                for (var i = _zones.Count; i < zones; i++)
                {
                    _zones.Add(CreateZone());
                    var zone = _zones[i];
                    zone._LineTypes.Remove(LineType.NotUsed);
                }
            }
            else
            {
                // Surplus zones are removed from the end; with seven zones, index 6 goes before 5.
                // Before each RemoveAt, every group's ZonesMask has one bit cleared: the array
                // word comes from zoneOffset32(i - 1) and the shift from zoneIndex32(i - 1).
                for (var i = _zones.Count - 1; i >= zones; i--)
                {
                    foreach (var group in ((Lun25ConfigurationProxy)_model).Configuration.Groups)
                    {
                        group.ZonesMask[Lun25Extensions.zoneOffset32(i - 1)] &= ~(1u << Lun25Extensions.zoneIndex32(i - 1));
                    }
                    _zones.RemoveAt(i);
                }
            }

            if(_extendersCount != 0)
            { 
                for (var i = 5; i < zones; i++)
                {
                   _zones[i].UpdateZoneMask(Zones[i].Group);
                } 
            }
            else
            {
                // With a zero count, this refreshes the group mask of the first five zones, which
                // the sizing step above guarantees exist.
                for (var i = 0; i < 5; i++)
                {
                    _zones[i].UpdateZoneMask(Zones[i].Group);
                }
            }
        }

        public int OriginalExtendersCount { get; set; }

        public bool IsChangedExtendersCount
        {
            get
            {
               return !_extendersCount.Equals(OriginalExtendersCount);
            }
        }
    }
}
