/*
 * Adds a per-zone quick-disable flag to the zone view model. The flag is read from and written to
 * one bit of the LUN-11M QuickZoneDisable byte array, and it is compared with the same bit in the
 * snapshot configuration to report a change.
 */
#region

using System;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;

#endregion

namespace NorbeRex.Lun11M.ViewModel
{
    public class NewLun11MOwnZoneViewModel : ZoneViewModel
    {
        public NewLun11MOwnZoneViewModel(BaseLun11ConfigurationProxy model, int number, bool isLun11M) : base(model,
            number, isLun11M)
        {
        }

        public bool QuickZoneDisable
        {
            get
            {
                var hold = this._model as Lun11ConfigurationProxy;

                // The bit is inverted: a cleared bit reads as true and a set bit as false.
                // zoneOffset8 selects the byte and zoneIndex8 selects the bit, both from the
                // zero-based zone number. A model that is not a Lun11ConfigurationProxy reads as
                // false.
                return ((hold != null) &&
                        ((((Lun11MConfiguration) hold.Configuration).QuickZoneDisable[(this.Number - 1).zoneOffset8()] &
                          (byte) (1 << (this.Number - 1).zoneIndex8())) <= 0));
            }

            set
            {
                // Setting true clears this zone's bit and setting false sets it; the other bits in
                // the same byte are unchanged, and nothing is written without a matching model.
                if (value)
                {
                    var hold = this._model as Lun11ConfigurationProxy;

                    if (hold != null)
                        ((Lun11MConfiguration) hold.Configuration).QuickZoneDisable[(this.Number - 1).zoneOffset8()] &=
                            (byte) ~(1 << (this.Number - 1).zoneIndex8());
                }
                else
                {
                    var hold = this._model as Lun11ConfigurationProxy;

                    if (hold != null)
                        ((Lun11MConfiguration) hold.Configuration).QuickZoneDisable[(this.Number - 1).zoneOffset8()] |=
                            (byte) (1 << (this.Number - 1).zoneIndex8());
                }

                // Only IsChangedQuickZoneDisable is announced here, so bound views re-evaluate the
                // comparison with the snapshot.
                OnPropertyChanged(nameof(IsChangedQuickZoneDisable));
            }
        }

        public bool IsChangedQuickZoneDisable => !QuickZoneDisable.Equals(OriginalQuickZoneDisable);

        public bool OriginalQuickZoneDisable
        {
            get
            {
                var hold = this._model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;

                // Uses the same inverted bit test on the snapshot. A missing snapshot reads as
                // false, so IsChangedQuickZoneDisable is then true whenever the current flag is
                // true.
                return ((hold != null) &&
                        ((((Lun11MConfiguration) hold.Configuration).QuickZoneDisable[(this.Number - 1).zoneOffset8()] &
                          (byte) (1 << (this.Number - 1).zoneIndex8())) <= 0));
            }
        }
    }
}
