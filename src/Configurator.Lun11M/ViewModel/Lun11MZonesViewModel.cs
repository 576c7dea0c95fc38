/*
 * Keeps the Lun11M zone list and the group masks consistent with the configuration. The zone list
 * is sized to the fixed ZonesPerLun, and zones cut off are cleared from every group's ZonesMask.
 * Extender zones above that range have their group masks cleared or recomputed according to
 * EnableExtender. CalculateMon rebuilds EnableMON from the enable flags.
 */
using System.Linq;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model.ConstantsLun11M;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MZonesViewModel : ZonesViewModel
    {
        public Lun11MZonesViewModel(BaseLun11ConfigurationProxy model) : base(model) { }

        protected override void EnableExtenders() { }

        protected override void CalculateZonesCount(int value)
        {
            // The value argument is not used, because the target count is the fixed ZonesPerLun.
            var count = Lun11MConstants.ZonesPerLun;

            if (count > Zones.Count)
            {
                for (var i = Zones.Count; i < count; i++)
                {
                    Zones.Add(CreateZone());
                }
                return;
            }

            // Removing from the end keeps lower indexes valid. Each removed zone's bit is cleared
            // in every group first, so no group keeps a zone that is gone.
            for (var j = Zones.Count - 1; j >= count; j--)
            {
                foreach (var group in ((Lun11ConfigurationProxy)_model).Configuration.Groups)
                {
                    group.ZonesMask[Lun11Extensions.zoneOffset32(j)] &= ~(1u << Lun11Extensions.zoneIndex32(j));
                }
                Zones.RemoveAt(j);
            }
        }

        private Lun11ConfigurationProxy lun11ConfigurationProxy
        {
            get { return _model as Lun11ConfigurationProxy; }
        }

        protected override ZoneViewModel CreateZone()
        {
            // Zone numbers start at 1, so with 3 zones present the new one is number 4.
            return new NewLun11MOwnZoneViewModel(_model as Lun11ConfigurationProxy, Zones.Count + 1, true);
        }

        /// <summary>
        /// Rebuilds EnableMON and keeps only bit 14 (16384). Extender bits 0 to 11 move to bits 1
        /// to 12 (mask 8190), Tk17 goes to bit 13, Lancom to bit 15 and the keyboard flags start at
        /// bit 16. For example, EnableExtender 0b101 gives 10. conf must be a Lun11MConfiguration.
        /// </summary>
        public static void CalculateMon(ref Lun11Configuration conf)
        {
            var alarm = (conf.EnableMON & 16384) != 0;
            conf.EnableMON = (uint)conf.EnableExtender << 1 & 8190 | (uint)conf.EnableKeyboard << 16 | (uint)conf.Lancom.Enable << 15 | (uint)((Model.Lun11MConfiguration)conf).Tk17Configuration.enabled << 13;
            if (alarm)
                conf.EnableMON |= 16384;
        }
        protected override void FillNotUsedZonesByDefault()
        {
            for (var i = Lun11MConstants.ZonesPerLun; i < Lun11MConstants.MaxZones; i++)
            {
                var extender = Lun11ConfigurationProxy.GetExtenderNumberByZone(i) + 1;
                // Zone 9 gives (9 - 6) / 3 + 1 = 2.
                var tanI = ((i - 6) / 3) + 1;
                if ((lun11ConfigurationProxy.Configuration.EnableExtender & (1 << (extender - 1))) == 0)
                {
                    for (var j = 0; j < lun11ConfigurationProxy.Configuration.Groups.Count(); j++)
                    {
                        lun11ConfigurationProxy.Configuration.Groups[j].ExtendersMask &= (ushort)~(1 << (extender - 1));
                    }
                }
                else
                {
                    if ((lun11ConfigurationProxy.Configuration.EnableExtender & (1 << (extender - 1))) <= 0) continue;
                    var groups = Enumerable.Range((extender - 1) * Lun11MConstants.ZonesPerExtender + Lun11MConstants.ZonesPerLun, Lun11MConstants.ZonesPerExtender)
                        .Select(j => ((Lun11ConfigurationProxy) _model).Configuration.Zones[j].Group)
                        .Distinct()
                        .ToArray();
                    // A property cannot be passed by ref, so the configuration is copied to a
                    // local, updated and then written back.
                    Lun11Configuration conf = ((Lun11ConfigurationProxy)_model).Configuration;
                    ZoneViewModel._UpdateExtendersMask(extender, groups, ref conf);
                    ((Lun11ConfigurationProxy)_model).Configuration = conf;
                }
                // Zone i is cleared from every group only when its extender is off, EnableTAN bit
                // tanI is set, tanI is between 9 and 31, and EnableLind bit tanI - 8 is set.
                if ((lun11ConfigurationProxy.Configuration.EnableExtender & 1 << (extender - 1)) == 0 && ((lun11ConfigurationProxy.Configuration.EnableTAN & (ulong)1 << tanI) > 0 && tanI > 8 && tanI < 32 && (lun11ConfigurationProxy.Configuration.EnableLind & 1 << (tanI - 8)) > 0))
                {
                    for (var j = 0; j < lun11ConfigurationProxy.Configuration.Groups.Count(); j++)
                    {
                        lun11ConfigurationProxy.Configuration.Groups[j].ZonesMask[Lun11Extensions.zoneOffset32(i)] &= ~(1u << Lun11Extensions.zoneIndex32(i));
                    }
                }
            }
        }

    }
}
