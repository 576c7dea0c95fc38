/*
 * Keeps the zone list of the zones page in step with the number of extenders stored in the
 * configuration. The count is read from the run of set bits at the bottom of EnableExtender.
 * Setting it rewrites that mask, recomputes EnableMON and calls Update, which prunes group masks
 * and then grows or shrinks Zones to ZonesPerLun plus ZonesPerExtender per extender. The count is
 * a static field, so all instances share it.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Consts;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.Extensions;

namespace NorbeRex.Lun11.ViewModel
{
    public class ZonesViewModel : Lun11ViewModelBase
    {
        /// <summary>
        /// Shared by all instances and rewritten by Update and by every read of ExtendersCount;
        /// IsChangedExtendersCount compares it with the value captured at construction.
        /// </summary>
        public static int _extendersCount = 0;

        private readonly ObservableCollection<ZoneViewModel> _zones = new ObservableCollection<ZoneViewModel>();

        public ZonesViewModel(BaseLun11ConfigurationProxy model) : base(model)
        {
            // Choices from "0" up to the maximum extender count inclusive, as strings for binding.
            ExtendersNumbers = new List<string>(Enumerable.Range(0, Configuration._maxExtendersCount + 1)
                    .Select(x => x.ToString()));
            _model.CloneZone();
            Update();
            // Taken after Update, so it holds the count read from the model; later edits are
            // measured against it.
            OriginalExtendersCount = _extendersCount;
        }
        public override void Update()
        {
            // The count must be known before the masks and the zone list are sized from it.
            GetExtendersCountFromModel();
            FillNotUsedZonesByDefault();
            CalculateZonesCount(_extendersCount);
            UpdateBinding(this);
        }

        private void GetExtendersCountFromModel()
        {
            _extendersCount = 0;
            // Counts consecutive set bits from bit 0 and stops at the first clear one:
            // EnableExtender 0b1011 gives 2.
            while ((((Lun11ConfigurationProxy)_model).Configuration.EnableExtender & (1 << _extendersCount)) > 0)
            {
                _extendersCount++;
            }
        }

        public ObservableCollection<ZoneViewModel> Zones
        {
            get
            {
                return _zones;
            }
        }

        public List<string> ExtendersNumbers { get; set; }

        public string ExtendersCount
        {
            get
            {
                _extendersCount = 0;
                // Same counting as GetExtendersCountFromModel, but capped at the maximum extender
                // count.
                for (int i = 0; i < Configuration._maxExtendersCount; i++)
                {
                    if ((((Lun11ConfigurationProxy)_model).Configuration.EnableExtender & (1 << i)) > 0)
                        _extendersCount++;
                    else
                        break;
                }
                return _extendersCount.ToString();
            }

            set
            {
                _extendersCount = int.Parse(value);

                OnPropertyChanged("IsChangedExtendersCount");
                // Order matters: the extender mask is written first, EnableMON is derived from it,
                // and Update then resizes the zones from the new count.
                EnableExtenders();
                CalculateMon(ref ((Lun11ConfigurationProxy)_model).Configuration);
                Update();
            }
        }

        protected virtual void EnableExtenders()
        {
            ((Lun11ConfigurationProxy)_model).Configuration.EnableExtender = 0;
            // Sets bits 0 to count minus 1, so a count of 3 gives EnableExtender 7; the reset
            // above leaves the higher bits clear.
            for (int i = 0; i < _extendersCount; i++)
            {
                int exp = 1 << i;
                ((Lun11ConfigurationProxy)_model).Configuration.EnableExtender |= (ushort)exp;
            }
        }

        protected virtual ZoneViewModel CreateZone()
        {
            // The zone number is the collection size plus one, so this must run before the new
            // zone is added; numbering starts at 1.
            return new ZoneViewModel(_model as Lun11ConfigurationProxy, _zones.Count + 1);
        }

        public static void CalculateMon(ref Lun11Configuration conf)
        {
            // 8190 is 0x1FFE, so extender bits 0 to 11 land on MON bits 1 to 12: EnableExtender 7
            // gives 14. Lancom's enable goes to bit 15, and the keyboard bits start at bit 16.
            conf.EnableMON = (uint)((conf.EnableExtender << 1) & 8190) | (uint)(conf.EnableKeyboard << 16) | (uint)(conf.Lancom.Enable << 15);
        }

        protected virtual void FillNotUsedZonesByDefault()
        {
            int nZ = Lun11Consts.ZonesPerLun + Lun11Consts.ZonesPerExtender * _extendersCount; // number of Zone 
            // With no extenders, group zone masks are not pruned here; CalculateZonesCount resets
            // the extender masks instead.
            if (nZ > Lun11Consts.ZonesPerLun)
            {
                for (int j = nZ + 1; j < Lun11Consts.MaxZones; j++)
                {
                    foreach (GroupConfiguration group in ((Lun11ConfigurationProxy)_model).Configuration.Groups)
                    {
                        group.ZonesMask[
                            (j - 1).zoneOffset32()] &= ~
                        (uint)(1 << (j - 1).zoneIndex32());
                    }
                }
            }
            for (int line = Lun11Consts.ZonesPerLun; line < Lun11Consts.MaxZones; line++)
            {
                // Runs once per extender zone, so each extender's group mask is rebuilt from the
                // distinct groups of its zones.
                int mod = Lun11ConfigurationProxy.GetExtenderNumberByZone(line) + 1;
                byte[] groups = Enumerable.Range((mod - 1) * Lun11Consts.ZonesPerExtender + Lun11Consts.ZonesPerLun,
                    Lun11Consts.ZonesPerExtender)
                    .Select(j => ((Lun11ConfigurationProxy)_model).Configuration.Zones[j].Group)
                    .Distinct()
                    .ToArray();
                ZoneViewModel._UpdateExtendersMask(mod, groups, ref ((Lun11ConfigurationProxy)_model).Configuration);
            }
        }

        protected virtual void CalculateZonesCount(int value)
        {
            // Counts above the maximum leave the zone list unchanged.
            if (value > Configuration._maxExtendersCount) return;
            int nZ = Lun11Consts.ZonesPerLun + Lun11Consts.ZonesPerExtender * value; // number of Zone 
            if (nZ > _zones.Count)
            {
                for (int j = _zones.Count; j < nZ; j++)
                {
                    _zones.Add(CreateZone());
                    ZoneViewModel newZone = _zones[j];
                    newZone._LineTypes.Remove(LineType.WireWithBatteryDebugging);
                }
            }
            else
            {
                for (int j = _zones.Count - 1; j >= nZ; j--)
                {
                    // A removed zone's bit is cleared from every group's ZonesMask before its view
                    // model is dropped.
                    foreach (GroupConfiguration group in ((Lun11ConfigurationProxy)_model).Configuration.Groups)
                    {
                        group.ZonesMask[
                            j.zoneOffset32()] &= ~
                        (uint)(1 << j.zoneIndex32());
                    }
                    _zones.RemoveAt(j);
                }
            }
            // With extenders, only the extender zones refresh their masks; without them, the base
            // zones refresh and every group's ExtendersMask is reset to 0.
            if (_extendersCount != 0)
            {
                for (int i = Lun11Consts.ZonesPerLun; i < nZ; i++)
                {
                    _zones[i].UpdateZoneMask(Zones[i].Group);
                }
            }
            else
            {
                for (int i = 0; i < Lun11Consts.ZonesPerLun; i++)
                {
                    _zones[i].UpdateZoneMask(Zones[i].Group);
                }
                for (int i = 0; i < Configuration._maxGroupsCount; i++)
                {
                    ((Lun11ConfigurationProxy)_model).Configuration.Groups[i].ExtendersMask = 0;
                }
            }
        }

        public int OriginalExtendersCount { get; set; }
        public bool IsChangedExtendersCount { get { return !_extendersCount.Equals(OriginalExtendersCount); } }
    }
}
