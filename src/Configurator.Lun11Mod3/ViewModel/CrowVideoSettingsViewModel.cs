/*
 * Shows a 16-entry per-camera video configuration as one enabled/disabled status with an icon. The
 * constructor either keeps the existing array or builds a default one, and Update re-derives the
 * icon and signals a refresh.
 */
namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class CrowVideoSettingsViewModel : Lun11M3ViewModelBase
    {

        private Model.Lun11M3ConfigurationProxy ConfigProxy => _model as Model.Lun11M3ConfigurationProxy;

        public CrowVideoSettingsViewModel(Model.BaseLun11M3ConfigurationProxy model) : base(model)
        {

            // An existing array is left untouched; only the status icon is derived from it.
            if (ConfigProxy.Configuration.CrowVideoConfiguration != null)
            {
                ChangeImagePath();
            }
            else
            {

                // Each of the 16 default entries gets a 4-byte zone_num array, and its StateMode
                // is passed through setBitfield with 1, 6 and 63.
                ConfigProxy.Configuration.CrowVideoConfiguration = new Model.Lun11MCrowVideoModel[16];
                for (int i = 0; i < 16; i++)
                {
                    ConfigProxy.Configuration.CrowVideoConfiguration[i] = new Model.Lun11MCrowVideoModel { cameraEventSettings = { zone_num = new byte[4] } };
                    ConfigProxy.Configuration.CrowVideoConfiguration[i].StateMode = (byte)Helpers.CameraEventSettingsHelper.setBitfield(ConfigProxy.Configuration.CrowVideoConfiguration[i].StateMode, 1, 6, (1 << 6) - 1);
                }
            }
        }
        protected virtual void ChangeImagePath()
        {
            // Enabled scans every entry, so the icon reflects the whole array.
            this.ImagePath = this.Enabled ? "ok-green.png" : "ko-red.png";
            OnPropertyChanged(nameof(Enabled));
        }
        public bool Enabled
        {
            get
            {
                foreach (var item in ConfigProxy.Configuration.CrowVideoConfiguration)
                {
                    // Bit 0 of StateMode marks an entry active, and one active entry is enough.
                    if ((item.StateMode & 1) == 1)
                        return true;
                }
                return false;
            }
        }
        public override void Update()
        {
            // The icon is recomputed before RaiseRefreshed so listeners see the current state.
            ChangeImagePath();
            RaiseRefreshed();
        }


    }
}
