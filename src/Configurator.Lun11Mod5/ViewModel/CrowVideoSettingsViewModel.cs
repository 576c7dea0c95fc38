/*
 * Shows, as a green or red image, whether any crow video configuration entry is enabled. The
 * constructor either refreshes the image from the existing entries or creates sixteen default
 * entries, each with a four-byte zone array and a StateMode set through the bitfield helper.
 * Update recomputes the image and then raises the refresh event.
 */
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Helpers;
using System.Windows;

namespace NorbeRex.Lun11Mod5.ViewModel
{
  public class CrowVideoSettingsViewModel : Lun11m5ViewModelBase
  {
    /// <summary>
    /// Returns null when the model is not this proxy type.
    /// </summary>
    private Lun11m5ConfigurationProxy ConfigProxy
    {
      get
      {
        return _model as Lun11m5ConfigurationProxy;
      }
    }
 
    #region Constructors
    public CrowVideoSettingsViewModel(BaseLun11m5ConfigurationProxy model) : base(model)
    {
        if (ConfigProxy.Configuration.CrowVideoConfig != null)
        {
            ChangeImagePath();
        }
        else
        {
            // This branch does not set ImagePath; it stays unset until Update runs.
            ConfigProxy.Configuration.CrowVideoConfig = new CrowVideoConfiguration[16];
            for (int i = 0; i < 16; i++)
            {
                ConfigProxy.Configuration.CrowVideoConfig[i] = new CrowVideoConfiguration { cameraEventSettings = { zone_num = new byte[4] } };
                ConfigProxy.Configuration.CrowVideoConfig[i].StateMode = (byte)CameraEventSettingsHelper.setBitfield(ConfigProxy.Configuration.CrowVideoConfig[i].StateMode, 1, 6, 63u);
            }
        }
    }
 
    #endregion
 
    #region Private Methods
 
    protected virtual void ChangeImagePath()
    {
        ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        OnPropertyChanged("Enabled");
    }
 
    #region public Methods
 
    public bool Enabled
    {
        get
        {
            foreach (CrowVideoConfiguration crowVideoConfiguration in ConfigProxy.Configuration.CrowVideoConfig)
            {
                // Bit 0 of StateMode marks an entry as enabled. The first match returns true, so
                // an empty array yields false.
                if ((crowVideoConfiguration.StateMode & 1) == 1)
                    return true;
            }
 
            // all are disabled return false
            return false;
        }
 
        // Assignments are ignored, because Enabled is always derived from the StateMode values.
        set
        {
        }
    }
 
    public override void Update()
    {
        // The image path is set before the refresh event, so listeners read the new path.
        ChangeImagePath();
        base.RaiseRefreshed();
    }
 
    #endregion
 
    #endregion
  }
}
