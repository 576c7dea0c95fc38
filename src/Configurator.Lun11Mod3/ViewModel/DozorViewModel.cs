/*
 * Presents the Dozor flag of a Lun11M3 configuration to the UI and keeps related configuration
 * bits consistent with it. Enabled reads DozorEnable. Setting it true takes effect only when one
 * of the first four DozorConf entries has nonzero CameraSettings; it then clears bit 0 of all 16
 * CrowVideo StateMode values and, for a nonzero wireless receiver type, moves Wi-Fi off the UART
 * and turns Lancom on. Setting it false clears DozorEnable and bit 0 of each camera's settings.
 * CrowOrWifiEnable, CrowDisable and IsSimEnabled are read-only flags derived from the same
 * configuration.
 */
using System;
using System.Linq;
using NorbeRex.Lun11Mod3.Model;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class DozorViewModel : Lun11M3ViewModelBase
    {
        /// <summary>
        /// The "as" cast yields null when _model is not a Lun11M3ConfigurationProxy.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11M3ConfigurationProxy; }
        }

        #region constructor

        public DozorViewModel()
        {
            ChangeImagePath();
        }

        public DozorViewModel(BaseLun11M3ConfigurationProxy model)
            : base(model)
        {
            ChangeImagePath();

            // This runs for every instance built with a model, including the short-lived ones
            // created by SetNewValueEnabledDozor.
            ConfigProxy.CloneDozor();
        }

        #endregion

        protected virtual void ChangeImagePath()
        {
            // The icon follows DozorEnable == 1, and raising "Enabled" makes bound controls reread
            // that flag.
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
            OnPropertyChanged("Enabled");
        }

        #region Радиоканал/Wi-Fi
        
        /// <summary>
        /// Радиоканал/Wi-Fi
        /// <para> false - видимо</para>
        /// <para> true - не видем</para>
        /// </summary>
        public bool CrowOrWifiEnable
        {
            get
            {
                // True only when no CrowVideo entry has bit 0 of StateMode set and, if Wi-Fi is
                // enabled, Wi-Fi is not on Uart 1; e.g. all StateMode even with Enable 1 and Uart
                // 1 gives false, while with Enable 0 the Uart value is ignored and the result is
                // true.
                bool result = ConfigProxy.Configuration.CrowVideoConfiguration.All(lun11MCrowVideoModel => !((lun11MCrowVideoModel.StateMode & 1) == 1));
                if (result)
                    if (ConfigProxy.Configuration.WifiConfig.Enable == 1)
                    {
                        result = !(ConfigProxy.Configuration.WifiConfig.Uart == 1);
                    }
                return result;
            }
        }
        #endregion

        #region SIM

            /// <summary>
            /// Если SIM включен связан с дозором, вернём true
            /// </summary>
            public bool IsSimEnabled
            {
                get
                {
                    // GSM bit 0 and GPRS bit 0 may come from different SIMs, so SIM0 with GSM on
                    // and SIM1 with GPRS on still gives true.
                    return ((ConfigProxy.Configuration.Sims[0].GSMSettings & 1) > 0
                                || (ConfigProxy.Configuration.Sims[1].GSMSettings & 1) > 0)
                               &&
                               ((ConfigProxy.Configuration.Sims[0].GPRS.WorkSettings & 1) > 0
                                || (ConfigProxy.Configuration.Sims[1].GPRS.WorkSettings & 1) > 0);
                }
            }

        #endregion



        public bool CrowDisable
        {
            get
            {
                // Same test as CrowOrWifiEnable, but it indexes exactly the first 16 entries and
                // stops at the first one with bit 0 set.
                for (int i = 0; i < 16; i++)
                {
                    if ((ConfigProxy.Configuration.CrowVideoConfiguration[i].StateMode & 1) == 1)
                    {
                        return false;
                    }
                }
                if (ConfigProxy.Configuration.WifiConfig.Uart == 1 && ConfigProxy.Configuration.WifiConfig.Enable == 1)
                    return false;

                return true;
            }
        }



        public bool NotVisible//Для XAML, вычислили и слали в UI
        {
            get
            {
                return !CrowDisable;
            }

        }

        public bool Enabled
        {
            get
            {
                return ConfigProxy.Configuration.DozorEnable == 1;
            }
            set
            {
                Lun11M3Configuration lun11MConfiguration = ConfigProxy.Configuration;
                if (value)
                {
                    // With all four CameraSettings zero, assigning true still stores 0, so Enabled
                    // can read false right after being set true.
                    byte part0 = lun11MConfiguration.DozorConf[0].CameraSettings;
                    byte part1 = lun11MConfiguration.DozorConf[1].CameraSettings;
                    byte part2 = lun11MConfiguration.DozorConf[2].CameraSettings;
                    byte part3 = lun11MConfiguration.DozorConf[3].CameraSettings;
                    if (part0 == 0 && part1 == 0 && part2 == 0 && part3 == 0)
                    {
                        lun11MConfiguration.DozorEnable = 0;
                    }
                    else
                    {
                        lun11MConfiguration.DozorEnable = 1;

                        for (int j = 0; j < 16; j++)
                        {
                            // Clearing bit 0 removes the mark that CrowDisable and
                            // CrowOrWifiEnable test.
                            lun11MConfiguration.CrowVideoConfiguration[j].StateMode &= 254;
                        }

                        // Uart 255 and Wi-Fi Enable 0 also make the Wi-Fi condition in CrowDisable
                        // false.
                        if (lun11MConfiguration.WirelessZonesRecieverType != 0)
                        {
                            lun11MConfiguration.WifiConfig.Enable = 0;
                            lun11MConfiguration.Lancom.Enable = 1;
                            lun11MConfiguration.WifiConfig.Uart = 255;
                        }
                    }
                }
                else
                {
                    lun11MConfiguration.DozorEnable = 0;
                    DisableAllCamera();
                }
                // Notifications fire in every branch, including when enabling was refused.
                OnPropertyChanged("IsChangedEnabled");
                ChangeImagePath();
                RaiseUpdated();
            }
        }
        /// <summary>
        /// В зависимости от согласованной камеры выставляет соответствующий Enabled
        /// </summary>
        /// <param name="enabled"></param>
        protected void SetNewValueEnabledDozor(bool enabled)
        {
            // For false, nothing changes while any camera still has bit 0 set. Otherwise a new
            // view model on the same model is built only so its Enabled setter writes to the
            // shared configuration; that instance is then discarded, and its constructor calls
            // CloneDozor again.
            if (!enabled)
            {
                for (int i = 0; i < 4; i++)
                {
                    if ((ConfigProxy.Configuration.DozorConf[i].CameraSettings & 1) == 1)
                        return;
                }
            }
            new DozorViewModel(_model as Lun11M3ConfigurationProxy) { Enabled = enabled }; // синтаксис необычен, но вызывает конструктор
        }

        private void DisableAllCamera()
        {
            for (int i = 0; i < 4; i++)
            {
                ConfigProxy.Configuration.DozorConf[i].CameraSettings &= 254;
            }
        }

        public bool IsChangedEnabled
        {
            get
            {
                // OriginalEnabled is a boxed bool, and Equals on bools compares by value.
                return !(Enabled.Equals(OriginalEnabled));
            }
        }


        public object OriginalEnabled
        {
            get
            {
                Lun11M3ConfigurationProxy config = (_model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy);
                // With no original configuration, the original state counts as disabled.
                return config != null && config.Configuration.DozorEnable == 1;
            }
        }

        public override void Update()
        {
            ChangeImagePath();

            RaiseRefreshed();
        }
    }
}
