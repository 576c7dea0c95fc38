/*
 * Extends the LUN-11 configuration proxy for the LUN-11M model. It builds a Lun11MConfiguration
 * whose arrays have fixed sizes and start with default values, and it keeps a second proxy of the
 * same type in OriginalLunConfigurationProxy as a snapshot. Most Clone* overrides run the base
 * step first and then copy the LUN-11M-only values from the current Configuration into the
 * snapshot's Configuration. Byte arrays are copied element by element or cloned rather than
 * shared, so the snapshot keeps its own array instances. The hard-coded loop bounds (4 Dozor
 * entries, 16 cameras, 2 dial numbers) match the sizes allocated in CreateLun11Configuration, so
 * both configurations need arrays at least that large.
 */
#region

using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11M.Model.ConstantsLun11M;

#endregion

namespace NorbeRex.Lun11M.Model
{
    /// <summary>
    /// XmlInclude lets XmlSerializer accept a Lun11MConfiguration where the base Configuration
    /// property's declared type is expected, which is how the configuration reaches XML while the
    /// new property below is ignored.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Xml.Serialization.XmlInclude(typeof(Lun11MConfiguration))]
    public class Lun11MConfigurationProxy : Lun11ConfigurationProxy
    {
        /// <summary>
        /// Основная конфигурация ББ LUN-11M (хранится в поле базового класса; в XML — через него)
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public new Lun11MConfiguration Configuration
        {
            // This is a hard cast, so it throws InvalidCastException if the base field holds a
            // configuration that is not a Lun11MConfiguration; the setter writes the same base
            // field, so both properties see one object.
            get => (Lun11MConfiguration) base.Configuration;
            set => base.Configuration = value;
        }

        #region HideData

        protected override void CreateOriginalModel()
        {
            // Creates the snapshot proxy only when none exists yet, so repeated calls keep the
            // same instance and whatever has already been cloned into it.
            OriginalLunConfigurationProxy = OriginalLunConfigurationProxy ??
                                            (OriginalLunConfigurationProxy = new Lun11MConfigurationProxy());
        }

        protected override void CreateLun11Configuration()
        {
            // Builds a fresh configuration and allocates the arrays that the Clone* methods index
            // into; a later copy into an unallocated array here would throw
            // NullReferenceException.
            Configuration = new Lun11MConfiguration();
            ((Lun11MConfiguration) Configuration).ritmPass = new byte[16];
            ((Lun11MConfiguration) Configuration).ritmID = new byte[4];
            ((Lun11MConfiguration) Configuration).DozorConf = new Lun11MDozorConfig[4];
            // Each of the four Dozor entries gets its own four-byte zone_num, which matches the 4
            // by 4 nested loop in CloneDozor.
            for (var i = 0; i < 4; i++)
            {
                ((Lun11MConfiguration) Configuration).DozorConf[i].cameraEventSettings.zone_num = new byte[4];
            }
            ((Lun11MConfiguration) Configuration).Tk17Configuration.PcnConfig.uDialNumb = new DialNumber[2];

            ((Lun11MConfiguration) Configuration).ExtendedFireLineLevels_EOL2NC = new ushort[]
            {
                1590, 2461, 2588, 2800
            };
            ((Lun11MConfiguration) Configuration).ExtendedFireLineLevels_EOL2NO = new ushort[]
            {
                851, 1895, 2294, 2673
            };
            ((Lun11MConfiguration) Configuration).SendTestWhenSessionStarted = new byte[2];
            ((Lun11MConfiguration) Configuration).CrowVideoConfiguration = new Lun11MCrowVideoModel[16];
            // Sixteen camera entries, each with its own four-byte zone_num and StateMode set to
            // 0xFF; CloneDozor copies exactly these 16 entries.
            for (var i = 0; i < 16; i++)
            {
                ((Lun11MConfiguration) Configuration).CrowVideoConfiguration[i] = new Lun11MCrowVideoModel
                {
                    cameraEventSettings = {zone_num = new byte[4]}
                };
                ((Lun11MConfiguration) Configuration).CrowVideoConfiguration[i].StateMode = 0xFF;
            }
            ((Lun11MConfiguration) Configuration).Mrv8Configurations = new OutConfiguration[8];

            ((Lun11MConfiguration) Configuration).WLSSensorConfig = new byte[48];

            ((Lun11MConfiguration) Configuration).QuickZoneDisable = new byte[16];
            // All 16 bytes start as 0xFF, so all 128 quick-disable bits are set.
            // NewLun11MOwnZoneViewModel reads a set bit as QuickZoneDisable = false, so no zone
            // starts quick-disabled.
            for (var i = 0; i < 16; i++) ((Lun11MConfiguration) Configuration).QuickZoneDisable[i] = 0xFF;
        }

        #endregion

        #region Clone

        public override void CloneGroups()
        {
            base.CloneGroups();
        }

        public override void CloneAdditional()
        {
            base.CloneAdditional();
            // The type test checks only the current configuration. The snapshot is cast directly
            // to Lun11MConfigurationProxy, so a snapshot of another type throws
            // InvalidCastException here. ConfiguratorCapatibility is written to the current
            // configuration and is not copied, so each call resets it to 0x05 whatever value was
            // loaded.
            if (Configuration is Lun11MConfiguration)
            {
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .EnableRemoteConfigUSB = ((Lun11MConfiguration) Configuration).EnableRemoteConfigUSB;
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .SirenKeyFobAck = ((Lun11MConfiguration) Configuration).SirenKeyFobAck;
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .OutsAsSirenKeyFobAck = ((Lun11MConfiguration) Configuration).OutsAsSirenKeyFobAck;
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .KeychAckPM_MRV8 = ((Lun11MConfiguration) Configuration).KeychAckPM_MRV8;
                ((Lun11MConfiguration) Configuration).ConfiguratorCapatibility = 0x05;
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .DisarmGroupMask = ((Lun11MConfiguration) Configuration).DisarmGroupMask;
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .CommonArmDisableMask = ((Lun11MConfiguration) Configuration).CommonArmDisableMask;
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .KeyboardAlarmButtonEnableMask =
                    ((Lun11MConfiguration) Configuration).KeyboardAlarmButtonEnableMask;
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .KeyboardFireButtonEnableMask =
                    ((Lun11MConfiguration) Configuration).KeyboardFireButtonEnableMask;
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .TimeSyncEnable = ((Lun11MConfiguration) Configuration).TimeSyncEnable;
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .TimeSyncCorrection = ((Lun11MConfiguration) Configuration).TimeSyncCorrection;
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .EnableRemotePhoto = ((Lun11MConfiguration) Configuration).EnableRemotePhoto;
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .DisableJammingSiren = ((Lun11MConfiguration) Configuration).DisableJammingSiren;
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .ExtenderAKBControlEnable =
                    ((Lun11MConfiguration) Configuration).ExtenderAKBControlEnable;
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .GSMJammingDetEnable = ((Lun11MConfiguration) Configuration).GSMJammingDetEnable;
                // Copies Lun11MConstants.MaxWirelessZones bytes. Both WLSSensorConfig arrays (48
                // bytes when created here) must be at least that long, and only the current array
                // is null-checked, so a null array in the snapshot would throw.
                if (((Lun11MConfiguration) Configuration).WLSSensorConfig != null)
                    for (var i = 0; i < Lun11MConstants.MaxWirelessZones; i++)
                    {
                        ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy)
                            .Configuration).WLSSensorConfig[i] =
                            ((Lun11MConfiguration) Configuration).WLSSensorConfig[i];
                    }
            }
        }

        public override void CloneFTP()
        {
            base.CloneFTP();
        }

        public override void CloneFire()
        {
            base.CloneFire();
            if (Configuration is Lun11MConfiguration)
            {
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy).Configuration)
                    .DetectFire2 = ((Lun11MConfiguration) Configuration).DetectFire2;
            }
        }

        public override void CloneGPRS()
        {
            base.CloneGPRS();

            // The bound is the current Sims length, but SendTestWhenSessionStarted is allocated
            // with 2 entries, so more than two SIMs would throw IndexOutOfRangeException.
            for (var i = 0; i < Configuration.Sims.Length; i++)
            {
                // If the snapshot is null or is not a Lun11ConfigurationProxy, the pattern test
                // fails and every iteration is skipped. The cast to Lun11MConfiguration below
                // still throws if the snapshot holds a base-type configuration.
                if (!(OriginalLunConfigurationProxy is Lun11ConfigurationProxy hold))
                    continue;

                ((Lun11MConfiguration) hold.Configuration).SendTestWhenSessionStarted[i] =
                    ((Lun11MConfiguration) Configuration).SendTestWhenSessionStarted[i];
            }
        }

        public override void CloneCSD()
        {
            base.CloneCSD();
        }

        public override void CloneVoice()
        {
            base.CloneVoice();
        }

        public override void CloneSim()
        {
            base.CloneSim();
        }

        public override void CloneLind()
        {
            base.CloneLind();
        }

        public override void CloneLanCom()
        {
            base.CloneLanCom();
            // With no LUN-11M snapshot, the method returns after the base values have been copied,
            // and the Wi-Fi settings are left as they were.
            var hold = OriginalLunConfigurationProxy as Lun11MConfigurationProxy;
            if (hold == null) return;
            ((Lun11MConfiguration) hold.Configuration).WifiConfig.APN =
                ((Lun11MConfiguration) Configuration).WifiConfig.APN;
            ((Lun11MConfiguration) hold.Configuration).WifiConfig.Password =
                ((Lun11MConfiguration) Configuration).WifiConfig.Password;
            ((Lun11MConfiguration) hold.Configuration).WifiConfig.Enable =
                ((Lun11MConfiguration) Configuration).WifiConfig.Enable;
            ((Lun11MConfiguration) hold.Configuration).WifiConfig.Uart =
                ((Lun11MConfiguration) Configuration).WifiConfig.Uart;
        }

        public override void ClonePCN()
        {
            base.ClonePCN();
            var hold = OriginalLunConfigurationProxy as Lun11MConfigurationProxy;
            // Same early return as in CloneLanCom, so the ritm and SIM-channel values are copied
            // only into a LUN-11M snapshot.
            if (hold == null) return;
            ((Lun11MConfiguration) hold.Configuration).ritm_enable =
                ((Lun11MConfiguration) Configuration).ritm_enable;

            ((Lun11MConfiguration) hold.Configuration).InactSimTestTout =
                ((Lun11MConfiguration) Configuration).InactSimTestTout;
            ((Lun11MConfiguration) hold.Configuration).MainSimBackTout =
                ((Lun11MConfiguration) Configuration).MainSimBackTout;
            ((Lun11MConfiguration) hold.Configuration).AltTestingModeEnable =
                ((Lun11MConfiguration) Configuration).AltTestingModeEnable;
            ((Lun11MConfiguration) hold.Configuration).ChanIterationRule =
                ((Lun11MConfiguration) Configuration).ChanIterationRule;
            ((Lun11MConfiguration) hold.Configuration).MainSimAutoreturnReturn =
                ((Lun11MConfiguration) Configuration).MainSimAutoreturnReturn;

            // Copies byte by byte instead of assigning the array, so the snapshot keeps its own
            // ritmID array. The bound is the snapshot's length (4 bytes as created), so the
            // current array must be at least as long.
            for (var i = 0; i < ((Lun11MConfiguration) hold.Configuration).ritmID.Length; ++i)
            {
                var renvetroGPRSConfigModel =
                    (OriginalLunConfigurationProxy as Lun11ConfigurationProxy);
                ((Lun11MConfiguration) renvetroGPRSConfigModel.Configuration).ritmID[i] =
                    ((Lun11MConfiguration) Configuration).ritmID[i];
            }

            // The same element-wise copy for ritmPass (16 bytes as created), bounded by the
            // snapshot's array length.
            for (var i = 0; i < ((Lun11MConfiguration) hold.Configuration).ritmPass.Length; ++i)
            {
                var renvetroGPRSConfigModel =
                    (OriginalLunConfigurationProxy as Lun11ConfigurationProxy);
                ((Lun11MConfiguration) renvetroGPRSConfigModel.Configuration).ritmPass[i] =
                    ((Lun11MConfiguration) Configuration).ritmPass[i];
            }
        }

        public override void CloneKeyboard()
        {
            base.CloneKeyboard();
        }

        public override void CloneSiren()
        {
            base.CloneSiren();
        }

        public override void CloneWireless()
        {
            base.CloneWireless();
            var hold = OriginalLunConfigurationProxy as Lun11MConfigurationProxy;
            // The Rielta key, network and user-configuration flag reach the snapshot only when it
            // is a LUN-11M proxy.
            if (hold == null) return;
            
            ((Lun11MConfiguration) hold.Configuration).Rielta_key =
                ((Lun11MConfiguration) Configuration).Rielta_key;
            ((Lun11MConfiguration) hold.Configuration).Rielta_network =
                ((Lun11MConfiguration) Configuration).Rielta_network;
            ((Lun11MConfiguration) hold.Configuration).Rielta_user_conf_on =
                ((Lun11MConfiguration) Configuration).Rielta_user_conf_on;
        }

        public override void CloneOut()
        {
            base.CloneOut();

            // Only Type, GroupMask and Zone are copied for each MRV-8 entry. The bound is the
            // current array (8 entries as created), and the snapshot's array must be at least as
            // long.
            for (var i = 0; i < ((Lun11MConfiguration) Configuration).Mrv8Configurations.Length; i++)
            {
                // The pattern test sits inside the loop, so a null or non-LUN-11M snapshot skips
                // every entry.
                if (!(OriginalLunConfigurationProxy is Lun11MConfigurationProxy hold))
                    continue;

                ((Lun11MConfiguration) hold.Configuration).Mrv8Configurations[i].Type =
                    ((Lun11MConfiguration) Configuration).Mrv8Configurations[i].Type;

                ((Lun11MConfiguration) hold.Configuration).Mrv8Configurations[i].GroupMask =
                    ((Lun11MConfiguration) Configuration).Mrv8Configurations[i].GroupMask;

                ((Lun11MConfiguration) hold.Configuration).Mrv8Configurations[i].Zone =
                    ((Lun11MConfiguration) Configuration).Mrv8Configurations[i].Zone;
            }
        }

        public override void CloneZone()
        {
            base.CloneZone();
            // Copies the 16 quick-disable bytes one at a time into the snapshot's own array, which
            // must have at least as many entries as the current one.
            for (var i = 0; i < ((Lun11MConfiguration) Configuration).QuickZoneDisable.Length; i++)
            {
                if (OriginalLunConfigurationProxy is Lun11ConfigurationProxy hold)
                    ((Lun11MConfiguration) hold.Configuration).QuickZoneDisable[i] =
                        ((Lun11MConfiguration) Configuration).QuickZoneDisable[i];
            }
        }

        public override void CloneExtenders()
        {
            // This override does not call the base implementation, so this step copies only
            // ExtendersType and EnableExtender.
            var hold = OriginalLunConfigurationProxy as Lun11MConfigurationProxy;
            if (hold == null) return;

            ((Lun11MConfiguration) hold.Configuration).ExtendersType =
                ((Lun11MConfiguration) Configuration).ExtendersType;
            ((Lun11ConfigurationProxy) hold).Configuration.EnableExtender =
                Configuration.EnableExtender;
        }

        public override void CloneDozor()
        {
            var hold = OriginalLunConfigurationProxy as Lun11MConfigurationProxy;
            if (hold == null) return;

            ((Lun11MConfiguration) hold.Configuration).DozorEnable =
                ((Lun11MConfiguration) Configuration).DozorEnable;
            ((Lun11MConfiguration) hold.Configuration).SendImageOnAlarmButton =
                ((Lun11MConfiguration) Configuration).SendImageOnAlarmButton;
            // Four Dozor entries, matching CreateLun11Configuration. The photo and camera settings
            // are assigned directly, and zone_num is copied byte by byte into the snapshot's
            // existing array.
            for (var i = 0; i < 4; i++)
            {
                ((Lun11MConfiguration) hold.Configuration).DozorConf[i].amount_photo =
                    ((Lun11MConfiguration) Configuration).DozorConf[i].amount_photo;
                ((Lun11MConfiguration) hold.Configuration).DozorConf[i].memory_on_camera =
                    ((Lun11MConfiguration) Configuration).DozorConf[i].memory_on_camera;
                ((Lun11MConfiguration) hold.Configuration).DozorConf[i].timer_do_photo =
                    ((Lun11MConfiguration) Configuration).DozorConf[i].timer_do_photo;
                ((Lun11MConfiguration) hold.Configuration).DozorConf[i].CameraSettings =
                    ((Lun11MConfiguration) Configuration).DozorConf[i].CameraSettings;

                ((Lun11MConfiguration) hold.Configuration).DozorConf[i].cameraEventSettings.group_mask =
                    ((Lun11MConfiguration) Configuration).DozorConf[i].cameraEventSettings.group_mask;
                ((Lun11MConfiguration) hold.Configuration).DozorConf[i].cameraEventSettings.SettingsEvent =
                    ((Lun11MConfiguration) Configuration).DozorConf[i].cameraEventSettings.SettingsEvent;
                for (var j = 0; j < 4; j++)
                {
                    ((Lun11MConfiguration) hold.Configuration).DozorConf[i].cameraEventSettings
                        .zone_num[j] =
                        ((Lun11MConfiguration) Configuration).DozorConf[i].cameraEventSettings.zone_num[j];
                }
            }

            // Each of the 16 camera entries is assigned whole, and then its zone_num is set to a
            // copy made by Array.Clone. A null zone_num stays null through the ?. operator.
            for (var i = 0; i < 16; i++)
            {
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy)
                    .Configuration).CrowVideoConfiguration[i] =
                    ((Lun11MConfiguration) Configuration).CrowVideoConfiguration[i];
                ((Lun11MConfiguration) ((Lun11MConfigurationProxy) OriginalLunConfigurationProxy)
                    .Configuration).CrowVideoConfiguration[i].cameraEventSettings.zone_num =
                    (byte[]) ((Lun11MConfiguration) Configuration).CrowVideoConfiguration[i]
                        .cameraEventSettings.zone_num?.Clone();
            }
        }

        /// <summary>
        /// Copies the Tk17 timing, attempt and call settings. The two dial numbers are copied by
        /// the fixed indices 0 and 1, so both uDialNumb arrays need at least two entries, as
        /// allocated in CreateLun11Configuration.
        /// </summary>
        public override void CloneTK()
        {
            var hold = OriginalLunConfigurationProxy as Lun11MConfigurationProxy;
            if (hold == null) return;

            ((Lun11MConfiguration) hold.Configuration).Tk17Configuration.enabled =
                ((Lun11MConfiguration) Configuration).Tk17Configuration.enabled;
            ((Lun11MConfiguration) hold.Configuration).Tk17Configuration.firstTestDelay =
                ((Lun11MConfiguration) Configuration).Tk17Configuration.firstTestDelay;
            ((Lun11MConfiguration) hold.Configuration).Tk17Configuration.test_tout =
                ((Lun11MConfiguration) Configuration).Tk17Configuration.test_tout;
            ((Lun11MConfiguration) hold.Configuration).Tk17Configuration.PcnConfig.uDialAttempt =
                ((Lun11MConfiguration) Configuration).Tk17Configuration.PcnConfig.uDialAttempt;
            ((Lun11MConfiguration) hold.Configuration).Tk17Configuration.PcnConfig.uKissOffAttempt =
                ((Lun11MConfiguration) Configuration).Tk17Configuration.PcnConfig.uKissOffAttempt;
            ((Lun11MConfiguration) hold.Configuration).Tk17Configuration.PcnConfig.uLossConnectTout =
                ((Lun11MConfiguration) Configuration).Tk17Configuration.PcnConfig.uLossConnectTout;
            ((Lun11MConfiguration) hold.Configuration).Tk17Configuration.PcnConfig.uPauseTout =
                ((Lun11MConfiguration) Configuration).Tk17Configuration.PcnConfig.uPauseTout;
            ((Lun11MConfiguration) hold.Configuration).Tk17Configuration.PcnConfig.uWaitHandshake =
                ((Lun11MConfiguration) Configuration).Tk17Configuration.PcnConfig.uWaitHandshake;
            ((Lun11MConfiguration) hold.Configuration).Tk17Configuration.PcnConfig.uWaitKissOff =
                ((Lun11MConfiguration) Configuration).Tk17Configuration.PcnConfig.uWaitKissOff;
            ((Lun11MConfiguration) hold.Configuration).Tk17Configuration.PcnConfig.uWaitPreDial =
                ((Lun11MConfiguration) Configuration).Tk17Configuration.PcnConfig.uWaitPreDial;
            ((Lun11MConfiguration) hold.Configuration).Tk17Configuration.PcnConfig.uDialNumb[0]
                .NumberForDial =
                ((Lun11MConfiguration) Configuration).Tk17Configuration.PcnConfig.uDialNumb[0]
                    .NumberForDial;
            ((Lun11MConfiguration) hold.Configuration).Tk17Configuration.PcnConfig.uDialNumb[1]
                .NumberForDial =
                ((Lun11MConfiguration) Configuration).Tk17Configuration.PcnConfig.uDialNumb[1]
                    .NumberForDial;
            ((Lun11MConfiguration) hold.Configuration).Tk17Configuration.PcnConfig.CallSettings =
                ((Lun11MConfiguration) Configuration).Tk17Configuration.PcnConfig.CallSettings;
        }

        public override void Clone()
        {
            // The base cloning runs first, and the Dozor and TK steps are then run explicitly here
            // after it.
            base.Clone();
            CloneDozor();
            CloneTK();
        }

        #endregion
    }
}
