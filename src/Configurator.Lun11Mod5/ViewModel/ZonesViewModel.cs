/*
 * Keeps the zones page and the configuration's extender, group and MON masks in line with the
 * EnableExtender bitmask. Update reads the extender count, clears or rebuilds per-group extender
 * and zone bits for zones 8 to 127, resizes Zones to eight entries, then refreshes bindings.
 * Setting ExtendersCount rebuilds EnableMON through CalculateMon and runs Update again. The count
 * sits in a static field, so every instance reads and overwrites the same value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun11Mod5.ViewModel
{
    public class ZonesViewModel : SimBaseViewModel
    {
        private Lun11m5ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11m5ConfigurationProxy; }
        }

        private readonly ObservableCollection<Zone11ViewModel> _zones = new ObservableCollection<Zone11ViewModel>();

        private static int _extendersCount;

        public ZonesViewModel(BaseLun11m5ConfigurationProxy model):base(model)
        {
            ExtendersNumbers = new List<string>(from x in Enumerable.Range(0, 13) select x.ToString());
            GetExtendersCountFromModel();
            // Captured right after the model is first read, before any edit, as the baseline for
            // IsChangedExtendersCount.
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

        /// <summary>
        /// Counts consecutive set bits from bit 0 and stops at the first clear one: EnableExtender
        /// 0b1011 gives 2, because bit 2 is clear.
        /// </summary>
        private void GetExtendersCountFromModel()
        {
            _extendersCount = 0;
            while ((ConfigProxy.Configuration.EnableExtender & (1 << _extendersCount)) > 0)
            {
                _extendersCount++;
            }
        }

        public ObservableCollection<Zone11ViewModel> Zones
        {
            get { return _zones; }
        }

        public List<string> ExtendersNumbers { get; set; }

        public string ExtendersCount
        {
            get
            {
                // Same run-of-bits count as GetExtendersCountFromModel but capped at 12 bits, so
                // 0xFFFF reads as 12; reading the property also rewrites the shared static field.
                _extendersCount = 0;
                for (int i = 0; i < 1*12; i++)
                {
                    if ((ConfigProxy.Configuration.EnableExtender & (1 << i)) > 0)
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
                EnableExtenders();
                CalculateMon(ref ConfigProxy.Configuration);
                Update();
            }
        }

        public int OriginalExtendersCount { get; set; }

        public bool IsChangedExtendersCount
        {
            get { return !_extendersCount.Equals(OriginalExtendersCount); }
        }

        private void EnableExtenders()
        {
        }

        private void CalculateZonesCount(int value)
        {
            // The target size is fixed at eight: a shorter list gets new zones appended, and a
            // longer one is trimmed from the end.
            int count = 8;
            if (count > Zones.Count)
            {
                for (int i = Zones.Count; i < count; i++)
                {
                    Zones.Add(CreateZone());
                }
            }
            else
            {
                for (int i = Zones.Count - 1; i >= count; i--)
                {
                    // Before a zone view model is dropped, its bit is cleared in every group's
                    // ZonesMask, at the word from zoneOffset32 and the bit from zoneIndex32 for
                    // index i - 1.
                    foreach (var group in ConfigProxy.Configuration.Groups)
                    {
                        group.ZonesMask[CommonExtension.zoneOffset32(i - 1)] &= ~(1u << CommonExtension.zoneIndex32(i - 1));
                    }
                    Zones.RemoveAt(i);
                }
            }
        }

        protected Zone11ViewModel CreateZone()
        {
            return new OwnZoneViewModel(_model as Lun11m5ConfigurationProxy, Zones.Count + 1, true);
        }

        public static void CalculateMon(ref Lun11m5Configuration conf)
        {
            // Bit 14 is saved first because the rebuild below assigns EnableMON from scratch and
            // would otherwise drop it.
            bool enableRdp = (conf.EnableMON & (16384)) != 0;
            // Extender bits move up one and are masked to bits 1-12, so 0b111 becomes 0b1110 and a
            // bit at 0x1000 lands on bit 13 and is dropped; keyboard goes to bit 16, Lancom to 15,
            // Tk17 to 13.
            conf.EnableMON = (uint)(conf.EnableExtender << 1) & (8190U) | 
                             (uint)conf.EnableKeyboard << 16 | (uint)conf.Lancom.Enable << 15 | (uint)conf.Tk17Config.enabled << 13;
            if (enableRdp) conf.EnableMON |= 16384;
        }

        private void FillNotUsedZonesByDefault()
        {
            for (int z = 8; z < 128; z++)
            {
                // extNum is the 1-based extender serving zone z; eTan is derived from z, so zone
                // 30 gives (30 - 6) / 3 + 1 = 9.
                int extNum = Lun11m5ConfigurationProxy.GetExtenderNumberByZone(z) + 1;
                int eTan = (z - 6) / 3 + 1;
                if ((ConfigProxy.Configuration.EnableExtender & (1 << (extNum - 1))) == 0)
                {
                    for (int i = 0; i < Enumerable.Count(ConfigProxy.Configuration.Groups); i++)
                    {
                        ConfigProxy.Configuration.Groups[i].ExtendersMask &= (ushort)~(1 << (extNum - 1));
                    }
                }
                else if ((ConfigProxy.Configuration.EnableExtender & (1 << (extNum - 1))) > 0)
                {
                    // Collects the distinct group numbers of the ten zones this extender serves,
                    // starting at index (extNum - 1) * 10 + 8, so extender 1 covers zones 8 to 17.
                    byte[] groups = Enumerable.Range((extNum - 1) * 10 + 8, 10)
                        .Select(j => ConfigProxy.Configuration.Zones[j].Group)
                        .Distinct()
                        .ToArray();
                    ZoneViewModel._UpdateExtendersMask(extNum, groups, ref ConfigProxy.Configuration);
                }
                // Zone bits are cleared in every group only when the extender is off and EnableTAN
                // bit eTan and EnableLind bit eTan - 8 are both set; eTan from 9 to 31 limits this
                // to zones 30 to 98.
                if ((ConfigProxy.Configuration.EnableExtender & (1 << (extNum - 1))) == 0
                    && (ConfigProxy.Configuration.EnableTAN & (1 << eTan)) > 0
                    && (ConfigProxy.Configuration.EnableLind & (1 << (eTan - 8))) > 0
                    && eTan > 8 && eTan < 32)
                {
                    for (int i = 0; i < Enumerable.Count(ConfigProxy.Configuration.Groups); i++)
                    {
                        ConfigProxy.Configuration.Groups[i].ZonesMask[CommonExtension.zoneOffset32(z)] &= ~(1u << CommonExtension.zoneIndex32(z));
                    }
                }
            }
        }
    }
}
