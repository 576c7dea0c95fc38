/*
 * Exposes the Dozor on/off flag of a Lun11M configuration to the UI, together with read-only
 * checks on SIM, GPRS, crow-video and Wi-Fi settings. All reads and writes go through the
 * configuration held by the inherited _model proxy. Switching Dozor on or off also edits related
 * crow-video, Wi-Fi and camera bits, then refreshes the status image and raises change
 * notifications. The value from the original proxy lets the UI mark whether the flag differs from
 * what was loaded.
 */
using System.Linq;

using NorbeRex.Lun11;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MDozorViewModel : Lun11ViewModelBase
    {
		public Lun11MDozorViewModel()
		{
			ChangeImagePath();
		}

        public Lun11MDozorViewModel(BaseLun11ConfigurationProxy model) : base(model)
        {
			ChangeImagePath();
			// The status image is set from the incoming configuration's flag before the proxy,
			// cast to Lun11MConfigurationProxy, is asked to clone its Dozor data.
			var configurationProxy = _model as Lun11MConfigurationProxy;
			configurationProxy.CloneDozor();
        }

		/// <summary>
		/// Picks the green or red icon from the current DozorEnable byte and notifies Enabled, so
		/// any bound check box is re-read along with the image.
		/// </summary>
		protected virtual void ChangeImagePath()
		{
		    ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
		    OnPropertyChanged("Enabled");
		}

        private Lun11ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11ConfigurationProxy; }
        }

        public bool DozorEnabled
        {
            get
            {
                // True only when CrowOrWifiEnable and IsSimEnabled both hold.
                return CrowOrWifiEnable && IsSimEnabled;
            }
        }
        public bool CrowOrWifiEnable
        {
            get
            {
                // True only when no crow-video entry has its Enable bit set and the Wi-Fi block
                // does not have both Enable and Uart equal to the enable value.
                return ((Lun11MConfiguration)ConfigProxy.Configuration).CrowVideoConfiguration.All(lun11MCrowVideoModel => (lun11MCrowVideoModel.StateMode& (byte)Lun11MCrowStateMode.Enable)!=(byte) Lun11MCrowStateMode.Enable) && 
                    (((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Enable != (ushort)Lun11MWiFiStateMode.Enable || ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Uart != (byte)Lun11MWiFiStateMode.Enable);
            }
        }

        public bool IsSimEnabled
        {
            get
            {
                // The GSM and GPRS checks are separate, so the SIMs need not match: SIM 0 with GSM
                // on and SIM 1 with GPRS on gives true.
                return (((((Lun11MConfiguration)ConfigProxy.Configuration).Sims[0].GSMSettings & (byte) GSMSetting.Enable) > 0) ||
                        ((((Lun11MConfiguration)ConfigProxy.Configuration).Sims[1].GSMSettings & (byte) GSMSetting.Enable) > 0)) &&
                       (((((Lun11MConfiguration)ConfigProxy.Configuration).Sims[0].GPRS.WorkSettings & (byte) Lun11GPRSWorkSettings.Enable) >
                         0) ||
                        ((((Lun11MConfiguration)ConfigProxy.Configuration).Sims[1].GPRS.WorkSettings & (byte) Lun11GPRSWorkSettings.Enable) >
                         0));
            }
        }

	    public bool Enabled
	    {
            get { return ((Lun11MConfiguration)ConfigProxy.Configuration).DozorEnable == (byte) EnableMode.Enable; }
            set
            {
                if (value)
                {
                    ((Lun11MConfiguration)ConfigProxy.Configuration).DozorEnable = (byte) EnableMode.Enable;
	                
                    // Clears bit 0 (mask 254) of the state byte in all 16 crow-video entries.
                    for (var i = 0; i < 16; i++)
                    {
                        ((Lun11MConfiguration) ConfigProxy.Configuration).CrowVideoConfiguration[i].StateMode &= 254;
	                }
					// Wi-Fi is switched off and its Uart byte set to 0xFF unless the wireless
					// receiver type is WifiUart.
					if (((Lun11MConfiguration)ConfigProxy.Configuration).WirelessZonesRecieverType !=(int) WirelessZonesRecieverType.WifiUart)
					{
					    ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Enable = (byte) Lun11MWiFiStateMode.Disable;
					    ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Uart =  0xFF;
					}
				}
                else
                {
                    ((Lun11MConfiguration)ConfigProxy.Configuration).DozorEnable = (byte) EnableMode.Disable;
                    // Turning Dozor off also clears bit 0 in the camera settings of all four Dozor
                    // entries.
                    DisableAllCamera();
                   
                }

		        // IsChangedEnabled is notified before ChangeImagePath and RaiseUpdated, so all
		        // three run after both branches have written the configuration.
		        OnPropertyChanged("IsChangedEnabled");
				ChangeImagePath();
                RaiseUpdated();
            }
	    }

        protected void SetNewValueEnabledDozor(bool enabled)
        {
            // A request to disable is dropped with no change when any of the four Dozor camera
            // entries still has bit 0 set.
            if (!enabled)
            {
                for (var i = 0; i < 4; i++)
                {
                    if ((((Lun11MConfiguration) ConfigProxy.Configuration).DozorConf[i].CameraSettings & 1) == 1)
                        return;
                }
            }

            // The change is applied through the Enabled setter of a new view model built on the
            // same proxy, so its writes land in this configuration too.
            var newModel = new Lun11MDozorViewModel(_model as Lun11ConfigurationProxy)
            {
                Enabled = enabled
            };

        }

        private void DisableAllCamera()
        {
            for (int i = 0; i < 4; i++)
            {
                ((Lun11MConfiguration) ConfigProxy.Configuration).DozorConf[i].CameraSettings &= 254;
            }
        }

		public bool IsChangedEnabled
		{
			get { return !Enabled.Equals(OriginalEnabled); }
		}

		/// <summary>
		/// Reads DozorEnable from the original proxy; gives false when no original
		/// Lun11MConfigurationProxy is available.
		/// </summary>
		public object OriginalEnabled
		{
			get
			{
				var originalConfigurationProxy = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
				return originalConfigurationProxy != null && ((Lun11MConfiguration)originalConfigurationProxy.Configuration).DozorEnable == (byte)EnableMode.Enable;
			}
		}

        /// <summary>
        /// Only the icon is recomputed before RaiseRefreshed.
        /// </summary>
        public override void Update()
        {
            ChangeImagePath();
           
            RaiseRefreshed();
        }

    }
}
