/*
 * Builds the zone list view model. The constructor adds one ZoneViewModel to the collection for
 * each index from Lun19Strings.WrlsZoneCount up to, but not including, Lun19Consts.MaxZones. It
 * then snapshots the zones through CloneZone and calls Update.
 */
using System.Collections.ObjectModel;

using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun19.Resources;
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Consts;

namespace NorbeRex.Lun19.ViewModel
{
    public class ZonesViewModel : Lun11ViewModelBase
    {
        private readonly ObservableCollection<ZoneViewModel> _zones;

        public ZonesViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            _zones = new ObservableCollection<ZoneViewModel>();

            for (int i = Lun19Strings.WrlsZoneCount; i < Lun19Consts.MaxZones; i++)
            {
                _zones.Add(CreateZone(i));
            }
            _model.CloneZone();
            Update();
        }

        public ObservableCollection<ZoneViewModel> Zones
        {
            get { return _zones; }
        }

        protected virtual ZoneViewModel CreateZone(int i)
        {
            // Zone numbers are one-based, so index i becomes zone i + 1. If the model is not a
            // Lun19ConfigurationProxy, the "as" cast passes null.
            return new ZoneViewModel(_model as Lun19ConfigurationProxy, i + 1);
        }
    }
}
