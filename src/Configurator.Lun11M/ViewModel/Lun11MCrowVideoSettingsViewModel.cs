/*
 * Backs a settings view for the video entries of a Lun11M configuration and shows an ok or ko icon
 * depending on whether any entry is switched on. The constructor either keeps an existing entry
 * array or fills a new sixteen-entry one with defaults, Enabled reads each entry's StateMode, and
 * Update recomputes the icon before signalling a refresh.
 */
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Helpers;
using NorbeRex.Lun11M.Model;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MCrowVideoSettingsViewModel : Lun11ViewModelBase
    {
        public Lun11MCrowVideoSettingsViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            // The casts assume the model is a Lun11MConfigurationProxy; an existing array is kept
            // as is.
            if (((Lun11MConfiguration)lun11ConfigurationProxy.Configuration).CrowVideoConfiguration != null)
            {
                ChangeImagePath();
            }
            else
            {
                ((Lun11MConfiguration)lun11ConfigurationProxy.Configuration).CrowVideoConfiguration = new Lun11MCrowVideoModel[16];
                // Each default entry gets a four-byte zone_num buffer, and its StateMode is passed
                // once through setBitfield.
                for (int s = 0; s < 16; s++)
                {
                    ((Lun11MConfigurationProxy)this._model).Configuration.CrowVideoConfiguration[s] = new Lun11MCrowVideoModel()
                    {
                        cameraEventSettings = new CameraEventSettings()
                        {
                            zone_num = new byte[4]
                        },
                    };
                    ((Lun11MConfigurationProxy)this._model).Configuration.CrowVideoConfiguration[s].StateMode = (byte)CameraEventSettingsHelper.setBitfield(((Lun11MConfigurationProxy)this._model).Configuration.CrowVideoConfiguration[s].StateMode, 1, 6, 0x3F);
                }
            }
        }

        protected virtual void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
            // Enabled has no backing field, so its change is raised here for bindings to re-read
            // it.
            this.OnPropertyChanged("Enabled");
        }

        public bool Enabled
        {
            get
            {
                foreach (var value in ((Lun11MConfigurationProxy)this._model).Configuration.CrowVideoConfiguration)
                {
                    // An entry counts as on when bit 0 of StateMode is set; an empty array yields
                    // false.
                    if ((value.StateMode & 1) == 1)
                        return true;
                }
                return false;
            }
            // Writes are ignored because the value is always derived from the entries.
            set { }
        }
        public Lun11ConfigurationProxy lun11ConfigurationProxy
        {
            get
            {
                return _model as Lun11ConfigurationProxy;
            }
        }

        public override void Update()
        {
           
            ChangeImagePath();
            RaiseRefreshed();
        }
    }
}
