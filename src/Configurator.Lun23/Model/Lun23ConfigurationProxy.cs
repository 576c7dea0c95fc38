/*
 * Holds one panel configuration built with fixed-size arrays and copies its sections into a second
 * proxy kept in OriginalLunConfigurationProxy. The constructor builds Configuration and
 * AdditionalConfiguration, then marks every zone as new. CloneGroups creates the original proxy on
 * first use. Each Clone method that reads the original returns at once while it is null, and
 * otherwise copies one section field by field from this instance into it. Copy loops are bounded
 * by this instance's array lengths, so both proxies depend on sharing the array sizes from
 * CreateConfiguration. CloneZone copies only zones still flagged new and then clears the flag.
 */
using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun23.Model.Consts;

namespace NorbeRex.Lun23.Model
{
    /// <summary>
    /// Sequential layout with 1-byte packing keeps the fields in declaration order, with no
    /// padding, when the object is marshaled.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Lun23ConfigurationProxy : BaseLun23ConfigurationProxy
    {
        #region List of fields 
#pragma warning disable 649
        /// <summary>
        /// The main configuration, which GetRealConfiguration exposes and every Clone method reads
        /// from.
        /// </summary>
        public Lun23Configuration Configuration;
        /// <summary>
        /// Per-group iButton keys, phone numbers and keyboard passwords, filled by
        /// CreateConfiguration and copied by CloneGroups.
        /// </summary>
        public AdditionalLun23Configuration AdditionalConfiguration;
        public AdditionalLun23Configuration Lun23GroupPasswords;
#pragma warning restore 649
        #endregion List of fields 

        #region Public methods 
        /// <summary>
        /// Returns the main configuration typed as Object, so callers can take it without depending
        /// on its type.
        /// </summary>
        public virtual Object GetRealConfiguration()
        {
            return Configuration;
        }
        #endregion Public methods 

        #region Constructors 
        /// <summary>
        /// The order matters: the configuration arrays are built first, then IsNewZones is sized to
        /// MaxZones to run parallel to Configuration.Zones. Both calls are virtual, so an override
        /// in a derived class runs before that class's own constructor body.
        /// </summary>
        public Lun23ConfigurationProxy()
        {
            CreateConfiguration();
            InitializedIsNewZonesFlag();
        }     
        #endregion Constructors
        #region Protected methods 
        protected virtual void CreateOriginalModel()
        {
            // Builds the original lazily and keeps it on later calls. The new proxy gets default
            // arrays but does not create an original of its own, so construction does not recurse.
            OriginalLunConfigurationProxy = OriginalLunConfigurationProxy ?? (OriginalLunConfigurationProxy = new Lun23ConfigurationProxy());
        }

        protected virtual void InitializedIsNewZonesFlag()
        {
            // Every zone starts flagged new, so the first CloneZone copies all of them.
            IsNewZones = new IsNewZone[Lun23Consts.MaxZones];
            for (int i = 0; i < IsNewZones.Length; i++)
            {
                IsNewZones[i] = new IsNewZone(true);
            }
        }

        /// <summary>
        /// This is the hook that supplies the Configuration instance. If it leaves Configuration
        /// null, CreateConfiguration stops before filling anything, AdditionalConfiguration
        /// included.
        /// </summary>
        protected virtual void CreateLun23Configuration()
        {
            Configuration = new Lun23Configuration();
        }

        protected virtual void CreateConfiguration()
        {
            CreateLun23Configuration();

            if (Configuration == null) return;
            // The sizes set here are the bounds the Clone loops use. These are two SIMs with three
            // sockets each, five SMS numbers and filters, two balance commands and 17 zone names.
            // They also include two TanDevice bytes, two GPRS updates, three channel priorities
            // and one send-test flag per SIM.
            Configuration.Sims = new SimConfiguration[2];
            Configuration.Sims[0] = new SimConfiguration();
            Configuration.Sims[0].Sockets = new SocketConfiguration[3];
            Configuration.Sims[1] = new SimConfiguration();
            Configuration.Sims[1].Sockets = new SocketConfiguration[3];
            Configuration.SmsConfig = new SmsConfiguration();
            Configuration.SmsConfig.Phone_numbers = new DialNumber[5];
            Configuration.SmsConfig.FilterSet = new uint[5];
            Configuration.SmsConfig.CheckBalansCmd = new DialNumber[2];
            Configuration.zone_name = new ZoneName[17];
            Configuration.Groups = new GroupConfiguration[Lun23Consts.MaxGroups];
            Configuration.LindGroups = new byte[Lun23Consts.MaxLinds];
            Configuration.TanDevice = new byte[2];
            Configuration.PanelId = new byte[Lun23Consts.MaxPanelLength];
            Configuration.Zones = new ZoneConfiguration[Lun23Consts.MaxZones];
            Configuration.Outs = new OutConfiguration[Lun23Consts.MaxOuts];
            Configuration.GprsUpdates = new GprsUpdate[2];
            Configuration.ChannelPrior = new byte[3];
            Configuration.SendTestWhenSessionStarted = new byte[2];
            // Each group gets its own two-word ZonesMask, which CloneGroups copies word by word.
            for (int i = 0; i < Lun23Consts.MaxGroups; i++)
            {
                Configuration.Groups[i] = new GroupConfiguration();
                Configuration.Groups[i].ZonesMask = new uint[2];
            }
            // These are default level tables of four ascending values each; CloneAdditional
            // assigns the same values again.
            Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[] { 1570, 2429, 2554, 2764 };
            Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[] { 840, 1870, 2264, 2638 };
            AdditionalConfiguration = new AdditionalLun23Configuration();
            AdditionalConfiguration.GroupPass = new GroupPasswords[Lun23Consts.MaxGroups];
            AdditionalConfiguration.KeyboardPass = new KeyboardPasswords[Lun23Consts.MaxGroups];
            // Password holders and their arrays are created for every group, because CloneGroups
            // indexes each element without a null check.
            for (int i = 0; i < Lun23Consts.MaxGroups; i++)
            {
                AdditionalConfiguration.GroupPass[i] = new GroupPasswords();
                AdditionalConfiguration.GroupPass[i].IButtonKeys = new uint[Lun23Consts.IButtonKeysPerGroup];
                AdditionalConfiguration.GroupPass[i].GroupPhoneNumbers = new ulong[Lun23Consts.UserPhoneNumbersCountPerGroup];
                AdditionalConfiguration.KeyboardPass[i] = new KeyboardPasswords();
                AdditionalConfiguration.KeyboardPass[i].UserPasswords = new uint[Lun23Consts.UserPasswordsPerGroup];
            }
            // There are two entries, matching the two SIMs. Each gets two PCNDomainName entries,
            // whose IP CloneGPRS copies.
            Configuration.GsmSockets = new SocketsIPConfig[2];
            for (int i = 0; i < 2; i++)
            {
                Configuration.GsmSockets[i].PCNDomainName = new DomainNameConfig[2];

            }
            // SntpServer holds 32 characters; CloneAdditional copies it by this instance's length
            // into the original's array.
            Configuration.SntpServer = new char[32];
            Configuration.Res00 = 0xFF;
            Configuration.Res01 = 0xFF;

        }
        #endregion Protected methods 

        #region Internal & Public methods
        /// <summary>
        /// True for zone numbers from 0 up to, but not including, ZonesPerLun.
        /// </summary>
        public static bool IsLunZone(int zone)
        {
            return zone >= 0 && zone < Lun23Consts.ZonesPerLun;
        }

        public static int GetExtenderNumberByOut(int outNumber)
        {
            // Outs after the Lun's own OutsPerLun are counted off in blocks of OutsPerExtender.
            // Out OutsPerLun gives extender 0, and out OutsPerLun + OutsPerExtender gives 1. Lun
            // outs near the boundary can also give 0 because the division truncates, so the result
            // names an extender only when IsLunOut is false.
            return (outNumber - Lun23Consts.OutsPerLun) / Lun23Consts.OutsPerExtender;
        }

        public static bool IsLunOut(int outNumber)
        {
            // True for out numbers from 0 up to, but not including, OutsPerLun.
            return outNumber >= 0 && outNumber < Lun23Consts.OutsPerLun;
        }
        
        
        #endregion Internal & Private methods 
        #region Clone
        /// <summary>
        /// In this class only CloneGroups creates the original; the other Clone methods do nothing
        /// until it exists.
        /// </summary>
        public override void CloneGroups()
        {
            CreateOriginalModel();
            var model = OriginalLunConfigurationProxy as Lun23ConfigurationProxy;
            if (model == null) return;

            // Copies the enable flag, both timeouts and each zone mask word; LindsMask is left to
            // CloneLind.
            for (int g = 0; g < Configuration.Groups.Length; g++)
            {
                model.Configuration.Groups[g].enable = Configuration.Groups[g].enable;
                model.Configuration.Groups[g].ExitTimeout = Configuration.Groups[g].ExitTimeout;
                model.Configuration.Groups[g].EntryTimeout = Configuration.Groups[g].EntryTimeout;
                for (int w = 0; w < Configuration.Groups[g].ZonesMask.Length; w++)
                {
                    model.Configuration.Groups[g].ZonesMask[w] = Configuration.Groups[g].ZonesMask[w];
                }
            }
            // Phone numbers and iButton keys are copied element by element into the original's own
            // arrays rather than by replacing the arrays.
            for (int i = 0; i < AdditionalConfiguration.GroupPass.Length; i++)
            { 
                for (int j = 0; j < AdditionalConfiguration.GroupPass[i].GroupPhoneNumbers.Length; j++)
                    model.AdditionalConfiguration.GroupPass[i].GroupPhoneNumbers[j] = AdditionalConfiguration.GroupPass[i].GroupPhoneNumbers[j];
                for (int j = 0; j < AdditionalConfiguration.GroupPass[i].IButtonKeys.Length; j++)
                    model.AdditionalConfiguration.GroupPass[i].IButtonKeys[j] = AdditionalConfiguration.GroupPass[i].IButtonKeys[j];
            }
            // Copies the fire, admin and user passwords of each group; the loop runs to
            // KeyboardPass.Length, which is MaxGroups when CreateConfiguration built it.
            for (int g = 0; g < AdditionalConfiguration.KeyboardPass.Length; g++)
            {
                model.AdditionalConfiguration.KeyboardPass[g].FirePassword = AdditionalConfiguration.KeyboardPass[g].FirePassword;
                model.AdditionalConfiguration.KeyboardPass[g].AdminPassword = AdditionalConfiguration.KeyboardPass[g].AdminPassword;
               
                for (int j = 0; j < AdditionalConfiguration.KeyboardPass[g].UserPasswords.Length; j++)
                    model.AdditionalConfiguration.KeyboardPass[g].UserPasswords[j] = AdditionalConfiguration.KeyboardPass[g].UserPasswords[j];
            }
        }
        /// <summary>
        /// Copies panel-wide flags, timers and the master password. appconfig_par on the original
        /// is set to 2 whatever this instance holds.
        /// </summary>
        public override void CloneAdditional()
        {
            var model = OriginalLunConfigurationProxy as Lun23ConfigurationProxy;
            if (model == null) return;
            model.Configuration.EnableTamperTAN = Configuration.EnableTamperTAN;
            model.Configuration.EnableRemoteConfig = Configuration.EnableRemoteConfig;
            model.Configuration.ArmReadyBypassZoneMask = Configuration.ArmReadyBypassZoneMask;
            model.Configuration.EnableMiniExtender = Configuration.EnableMiniExtender;
            model.Configuration.appconfig_par = 2;
            model.Configuration.enableDisarmingFromPCN = Configuration.enableDisarmingFromPCN;
            model.Configuration.TimeSyncEnable = Configuration.TimeSyncEnable;
            model.Configuration.TimeSyncCorrection = Configuration.TimeSyncCorrection;
            model.Configuration.AltTestingModeEnable = Configuration.AltTestingModeEnable;
            model.Configuration.InactSimTestTout = Configuration.InactSimTestTout;
            model.Configuration.MainSimBackTout = Configuration.MainSimBackTout;
            model.Configuration.ChanIterationRule = Configuration.ChanIterationRule;
            model.Configuration.DetectFire2 = Configuration.DetectFire2;
            
            model.Configuration.MasterPassword = Configuration.MasterPassword;
            model.Configuration.enableJammingSiren = Configuration.enableJammingSiren;
            model.Configuration.enableJamming = Configuration.enableJamming;
            model.Configuration.disableMainSimReturn = Configuration.disableMainSimReturn;
            model.Configuration.Rs232ConfigWithoutPass = Configuration.Rs232ConfigWithoutPass;
            
            //Extended lines configurations
            Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[] { 1570, 2429, 2554, 2764 };
            // Together with the line above, this puts this instance's own level tables, not the
            // original's, back to the CreateConfiguration defaults.
            Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[] { 840, 1870, 2264, 2638 };
            model.Configuration.appconfig_par = 2;
            model.Configuration.DisableSurGardTime = Configuration.DisableSurGardTime;
            model.Configuration.SntpDisable = Configuration.SntpDisable;
            // A null SntpServer leaves the original's server name unchanged. Otherwise each
            // character is copied, so the original's array must be at least as long.
            if (Configuration.SntpServer != null)
            {
                for (int i = 0; i < Configuration.SntpServer.Length; i++)
                {
                    model.Configuration.SntpServer[i] = Configuration.SntpServer[i];
                }
            }
            model.Configuration.SntpPort = Configuration.SntpPort;
            //Возможность включения тампера от нескольких шлейфов
            model.Configuration.tamperEnable = Configuration.tamperEnable;
        }

        /// <summary>
        /// Copies only the FTP server name and port.
        /// </summary>
        public override void CloneFTP()
        {
            var model = OriginalLunConfigurationProxy as Lun23ConfigurationProxy;
            if (model == null) return;
            model.Configuration.Ftp.ServerName = Configuration.Ftp.ServerName;
            model.Configuration.Ftp.Port = Configuration.Ftp.Port;
        }

        /// <summary>
        /// Copies the three fire timeouts and the FireSettings value.
        /// </summary>
        public override void CloneFire()
        {
            var model = OriginalLunConfigurationProxy as Lun23ConfigurationProxy;
            if (model == null) return;
            model.Configuration.FireConfig.ResetTimeout = Configuration.FireConfig.ResetTimeout;
            model.Configuration.FireConfig.WaitTimeout = Configuration.FireConfig.WaitTimeout;
            model.Configuration.FireConfig.WaitForSecondAlarmTimeout = Configuration.FireConfig.WaitForSecondAlarmTimeout;
            model.Configuration.FireConfig.FireSettings = Configuration.FireConfig.FireSettings;
        }

        public override void CloneGPRS()
        {
            var model = OriginalLunConfigurationProxy as Lun23ConfigurationProxy;
            if (model == null) return;
            // Sims.Length is two here. The same index also reaches SendTestWhenSessionStarted and
            // GsmSockets, which CreateConfiguration also sizes to two.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                // Indexes 0 to 2 cover the three sockets each SIM gets in CreateConfiguration.
                model.Configuration.Sims[i].Sockets[0].IP = Configuration.Sims[i].Sockets[0].IP;//0
                model.Configuration.Sims[i].Sockets[1].IP = Configuration.Sims[i].Sockets[1].IP;//1
                model.Configuration.Sims[i].Sockets[2].IP = Configuration.Sims[i].Sockets[2].IP;//2

                model.Configuration.Sims[i].Sockets[0].Port = Configuration.Sims[i].Sockets[0].Port;//0
                model.Configuration.Sims[i].Sockets[1].Port = Configuration.Sims[i].Sockets[1].Port;//1
                model.Configuration.Sims[i].Sockets[2].Port = Configuration.Sims[i].Sockets[2].Port;//2

                model.Configuration.Sims[i].Sockets[0].Protocol = Configuration.Sims[i].Sockets[0].Protocol;//0
                model.Configuration.Sims[i].Sockets[1].Protocol = Configuration.Sims[i].Sockets[1].Protocol;//1
                model.Configuration.Sims[i].Sockets[2].Protocol = Configuration.Sims[i].Sockets[2].Protocol;//2

                model.Configuration.Sims[i].Sockets[0].SocketSettings = Configuration.Sims[i].Sockets[0].SocketSettings;//0
                model.Configuration.Sims[i].Sockets[1].SocketSettings = Configuration.Sims[i].Sockets[1].SocketSettings;//1
                model.Configuration.Sims[i].Sockets[2].SocketSettings = Configuration.Sims[i].Sockets[2].SocketSettings;//2

                // The APN name, user name and password are copied as separate fields, along with
                // the GPRS work settings, attempt count and confirmation timeout.
                model.Configuration.Sims[i].GPRS.WorkSettings = Configuration.Sims[i].GPRS.WorkSettings;
                model.Configuration.Sims[i].GPRS.Apn.UserName = Configuration.Sims[i].GPRS.Apn.UserName;
                model.Configuration.Sims[i].GPRS.Apn.Password = Configuration.Sims[i].GPRS.Apn.Password;
                model.Configuration.Sims[i].GPRS.Apn.Name = Configuration.Sims[i].GPRS.Apn.Name;
                model.Configuration.Sims[i].GPRS.AttemptCount = Configuration.Sims[i].GPRS.AttemptCount;
                model.Configuration.Sims[i].GPRS.ConfirmationTimeout = Configuration.Sims[i].GPRS.ConfirmationTimeout;
                model.Configuration.SendTestWhenSessionStarted[i] = Configuration.SendTestWhenSessionStarted[i];

                //панель захватывающая номера, примененные в др. устройствах
                model.Configuration.GsmSockets[i].PCNDomainName[0].IP = Configuration.GsmSockets[i].PCNDomainName[0].IP;
                model.Configuration.GsmSockets[i].PCNDomainName[1].IP = Configuration.GsmSockets[i].PCNDomainName[1].IP;
            }
            // Only the APN fields of each GPRS update entry are copied.
            for (int i = 0; i < Configuration.GprsUpdates.Length; i++)
            {
                model.Configuration.GprsUpdates[i].Apn.Name = Configuration.GprsUpdates[i].Apn.Name;
                model.Configuration.GprsUpdates[i].Apn.UserName = Configuration.GprsUpdates[i].Apn.UserName;
                model.Configuration.GprsUpdates[i].Apn.Password = Configuration.GprsUpdates[i].Apn.Password;
            }
        }

        public override void CloneCSD()
        {
        }

        public override void CloneVoice()
        {
            var model = OriginalLunConfigurationProxy as Lun23ConfigurationProxy;
            if (model == null) return;
            // Copies each SIM's voice settings except TestTimeout, which ClonePCN copies.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                model.Configuration.Sims[i].Voice.FirstPCNOrlan = Configuration.Sims[i].Voice.FirstPCNOrlan;
                model.Configuration.Sims[i].Voice.SecondPCNOrlan = Configuration.Sims[i].Voice.SecondPCNOrlan;
                model.Configuration.Sims[i].Voice.AttemptCount = Configuration.Sims[i].Voice.AttemptCount;
                model.Configuration.Sims[i].Voice.AckTimeout = Configuration.Sims[i].Voice.AckTimeout;
                model.Configuration.Sims[i].Voice.FirstQueryOrlan = Configuration.Sims[i].Voice.FirstQueryOrlan;
                model.Configuration.Sims[i].Voice.SecondQueryOrlan = Configuration.Sims[i].Voice.SecondQueryOrlan;
                model.Configuration.Sims[i].Voice.WorkSettings = Configuration.Sims[i].Voice.WorkSettings;
            }
        }

        public override void CloneSim()
        {
            var model = OriginalLunConfigurationProxy as Lun23ConfigurationProxy;
            if (model == null) return;
            // GSMSettings is copied as a single value per SIM.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                model.Configuration.Sims[i].GSMSettings = Configuration.Sims[i].GSMSettings;
            }
        }

        public override void CloneLind()
        {
            var model = OriginalLunConfigurationProxy as Lun23ConfigurationProxy;
            if (model == null) return;
            // Copies each LindGroups byte, the two enable flags, every group's LindsMask, the
            // TanDevice bytes and the trouble-sound flag.
            for (int i = 0; i < Configuration.LindGroups.Length; i++)
            {
                model.Configuration.LindGroups[i] = Configuration.LindGroups[i];
            }
            model.Configuration.EnableLind = Configuration.EnableLind;
            model.Configuration.EnableTAN = Configuration.EnableTAN;
            for (int i = 0; i < Configuration.Groups.Length; i++)
            {
                model.Configuration.Groups[i].LindsMask = Configuration.Groups[i].LindsMask;
            }
            for (int i = 0; i < Configuration.TanDevice.Length; i++)
            {
                model.Configuration.TanDevice[i] = Configuration.TanDevice[i];
            }
            model.Configuration.TroublesSoundLind9MEnabled = Configuration.TroublesSoundLind9MEnabled;
        }

        public override void ClonePCN()
        {
            var model = OriginalLunConfigurationProxy as Lun23ConfigurationProxy;
            if (model == null) return;
            // A value of 255 is set to 0 on this instance before copying, so both proxies then
            // hold 0; the same applies to PCN_Type.
            if (Configuration.WorkMode == 255) Configuration.WorkMode = 0;//Панель принимает неопределённые режимы работы ПЦН.
            model.Configuration.WorkMode = Configuration.WorkMode;
            if (Configuration.PCN_Type == 255) Configuration.PCN_Type = 0;//0xFF
            model.Configuration.PCN_Type = Configuration.PCN_Type;
            for (int i = 0; i < Configuration.ChannelPrior.Length; i++)
            {
                model.Configuration.ChannelPrior[i] = Configuration.ChannelPrior[i];
            }
            // The voice and GPRS test timeouts are copied here, not in CloneVoice or CloneGPRS.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                model.Configuration.Sims[i].Voice.TestTimeout = Configuration.Sims[i].Voice.TestTimeout;
                model.Configuration.Sims[i].GPRS.TestTimeout = Configuration.Sims[i].GPRS.TestTimeout;
            }
            // PanelId is copied byte by byte, MaxPanelLength bytes when CreateConfiguration built
            // it.
            for (int i = 0; i < Configuration.PanelId.Length; i++)
            {
                model.Configuration.PanelId[i] = Configuration.PanelId[i];
            }
            model.Configuration.keepConnection = Configuration.keepConnection;
            model.Configuration.locked_voice_disable = Configuration.locked_voice_disable;
        }

        public override void CloneSiren()
        {
            var model = OriginalLunConfigurationProxy as Lun23ConfigurationProxy;
            if (model == null) return;
            // Copies the secure and fire siren timeouts.
            model.Configuration.SirenTimeouts.Secure = Configuration.SirenTimeouts.Secure;
            model.Configuration.SirenTimeouts.Fire = Configuration.SirenTimeouts.Fire;
        }

        public override void CloneOut()
        {
            var model = OriginalLunConfigurationProxy as Lun23ConfigurationProxy;
            if (model == null) return;
            // Copies the type, group mask and linked zone of every out.
            for (int i = 0; i < Configuration.Outs.Length; i++)
            {
                model.Configuration.Outs[i].Type = Configuration.Outs[i].Type;
                model.Configuration.Outs[i].GroupMask = Configuration.Outs[i].GroupMask;
                model.Configuration.Outs[i].Zone = Configuration.Outs[i].Zone;
            }
        }

        public override void CloneZone()
        {
            var model = OriginalLunConfigurationProxy as Lun23ConfigurationProxy;
            if (model == null) return;
            // Zones already cleared in IsNewZones are skipped, so a zone is copied once unless its
            // flag is set back to true.
            for (int i = 0; i < Configuration.Zones.Length; i++)
            {
                if (!IsNewZones[i].IsNew)
                {
                    continue;
                }
                model.Configuration.Zones[i].Group = Configuration.Zones[i].Group;
                model.Configuration.Zones[i].ZoneType = Configuration.Zones[i].ZoneType;
                model.Configuration.Zones[i].Line.DebounceValue = Configuration.Zones[i].Line.DebounceValue;
                model.Configuration.Zones[i].Line.ReturnToNormaDebounce = Configuration.Zones[i].Line.ReturnToNormaDebounce;
                model.Configuration.Zones[i].Line.Treshold = Configuration.Zones[i].Line.Treshold;
                model.Configuration.Zones[i].Line.Type = Configuration.Zones[i].Line.Type;

                // The flag is cleared on both proxies: the original gets a fresh IsNewZone(false),
                // and this instance has IsNew set to false on its own element.
                model.IsNewZones[i] = new IsNewZone(false);
                IsNewZones[i].IsNew = false;

            }
            // Zone names are copied for all entries on every call, whether or not the zone itself
            // was copied.
            for (int i = 0; i < Configuration.zone_name.Length; i++)
            {
                model.Configuration.zone_name[i].Text = Configuration.zone_name[i].Text;
            }

        }

        public override void CloneSms()
        {
            var model = OriginalLunConfigurationProxy as Lun23ConfigurationProxy;
            if (model == null) return;
            // Filters, dial numbers and balance-check commands are copied entry by entry, followed
            // by the enable and call bit masks, the test timeout and the balance limit.
            for (int i = 0; i < Configuration.SmsConfig.FilterSet.Length; i++)
            {
                model.Configuration.SmsConfig.FilterSet[i] = Configuration.SmsConfig.FilterSet[i];
            }
            for (int i = 0; i < Configuration.SmsConfig.Phone_numbers.Length; i++)
            {
                string number = Configuration.SmsConfig.Phone_numbers[i].NumberForDial;
                model.Configuration.SmsConfig.Phone_numbers[i].NumberForDial = number;
            }
            for (int i = 0; i < Configuration.SmsConfig.CheckBalansCmd.Length; i++)
            {
                model.Configuration.SmsConfig.CheckBalansCmd[i].NumberForDial = Configuration.SmsConfig.CheckBalansCmd[i].NumberForDial;
            }
            model.Configuration.SmsConfig.PhoneEnableBits = Configuration.SmsConfig.PhoneEnableBits;
            model.Configuration.SmsConfig.SmsTestTout = Configuration.SmsConfig.SmsTestTout;
            model.Configuration.SmsConfig.lowerLimitBalance = Configuration.SmsConfig.lowerLimitBalance;
            model.Configuration.SmsConfig.CallToOwnerBits = Configuration.SmsConfig.CallToOwnerBits;
            model.Configuration.SmsConfig.CallOnlyOnAlarmBits = Configuration.SmsConfig.CallOnlyOnAlarmBits;
        }

        public override void CloneRemoteConfig()
        {
        }

        public override void CloneRemoteUpdate()
        {
        }
        #endregion
    }
}
