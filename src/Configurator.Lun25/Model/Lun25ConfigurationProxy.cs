/*
 * Builds a panel configuration model with every array member pre-sized, and keeps a second copy of
 * it, the "original", that can be refreshed one settings section at a time. The constructor
 * allocates the main settings, the password settings and a per-zone "new" flag table. Each Clone*
 * override casts the inherited OriginalLunConfigurationProxy to this type and copies one section
 * from this instance into it, usually element by element into arrays the original already owns. In
 * this class only CloneGroups creates the original when it is missing, so the other Clone* methods
 * copy nothing until an original exists. The static helpers map zone and output numbers onto the
 * panel's own inputs and outputs and onto extender numbers.
 */
namespace NorbeRex.Lun25.Model
{
    using System;
    using System.Runtime.InteropServices;
    using System.Diagnostics.CodeAnalysis;

    using NorbeRex.Lun25.Model;

    /// <summary>
    /// Sequential layout with Pack = 1 makes these fields marshal in declaration order with no
    /// padding, so reordering or inserting fields changes the marshaled layout.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [SuppressMessage("ReSharper", "CheckNamespace")]
    public class Lun25ConfigurationProxy : BaseLun25ConfigurationProxy
    {
        /// <summary>
        /// Main panel settings; every Clone* method reads from this object and writes into the
        /// original's matching object.
        /// </summary>
        public Lun25Configuration Configuration;
        /// <summary>
        /// Password and phone-number settings; the constructor fills entries 0 and 1 of GroupPass
        /// and KeyboardPass with their inner arrays, and CloneGroups copies from them.
        /// </summary>
        public AdditionalLun25Configuration AdditionalConfiguration;
        /// <summary>
        /// Its GroupPass and KeyboardPass arrays are allocated in CreateConfiguration, but unlike
        /// AdditionalConfiguration their entries are not filled with inner arrays here.
        /// </summary>
        public AdditionalLun25Configuration Lun25GroupPasswords;

        /// <summary>
        /// The arrays must exist before any Clone* method runs, because those methods index them
        /// without null checks; the zone flags start as "new" so the first CloneZone copies every
        /// wired zone.
        /// </summary>
        public Lun25ConfigurationProxy()
        {
            this.CreateConfiguration();
            this.InitializedIsNewZonesFlag();
        }

        /// <summary>
        /// Creates the original lazily: the ?? leaves an existing original untouched and only
        /// builds a fresh proxy when it is null. Building that proxy runs this constructor, which
        /// does not call back here, so there is no recursion.
        /// </summary>
        protected void CreateOriginalModel()
        {
            OriginalLunConfigurationProxy = OriginalLunConfigurationProxy ?? (OriginalLunConfigurationProxy = new Lun25ConfigurationProxy());
        }

        /// <summary>
        /// Gives every wired zone a flag set to true. CloneZone copies only zones whose flag is
        /// still true and then clears it on both sides, so a zone reaches the original once until
        /// something sets its flag again.
        /// </summary>
        protected void InitializedIsNewZonesFlag()
        {
            this.IsNewZones = new IsNewZone[Lun25Configuration.ZonesCountConst];
            for (int index = 0; index < this.IsNewZones.Length; index++)
            {
                this.IsNewZones[index] = new IsNewZone(true);
            }
        }

        protected void CreateLun25Configuration()
        {
            this.Configuration = new Lun25Configuration();
        }

        /// <summary>
        /// Allocates every array the Clone* methods and marshaling expect, at fixed or constant
        /// sizes. Copy loops elsewhere index the original's arrays with this instance's lengths, so
        /// both sides depend on these sizes matching.
        /// </summary>
        protected void CreateConfiguration()
        {
            this.CreateLun25Configuration();

            if (this.Configuration == null)
                return;
            
            // Two SIM entries, each with three socket slots; CloneGPRS addresses sockets 0, 1 and
            // 2 directly and needs all three.
            this.Configuration.Sims = new SimConfiguration[2] { new SimConfiguration() { Sockets = new SocketConfiguration[3] }, new SimConfiguration() { Sockets = new SocketConfiguration[3] } };
            // Five dial numbers, five filter words and two balance-check numbers; CloneSms copies
            // each array over its full length.
            this.Configuration.SmsConfig = new SmsConfiguration() { Phone_numbers = new DialNumber[5], FilterSet = new uint[5], CheckBalansCmd = new DialNumber[2] };
            this.Configuration.ZoneSms = new ZoneName[Lun25Configuration.ZoneSmsCountConst];
            this.Configuration.KeyboardZoneSms = new ZoneName[Lun25Configuration.KeyboardZonesCountConst];
            // GroupSchedule below uses a sized array initializer with two elements, which C# only
            // accepts when the size is a constant equal to the element count, so this array has
            // exactly two entries.
            this.Configuration.Groups = new GroupConfiguration[Lun25Configuration.GroupsCountConst];
            this.Configuration.LindGroups = new byte[3];
            this.Configuration.TanDevice = new byte[2];
            this.Configuration.PanelId = new byte[6]; 
            this.Configuration.WirelessZones = new WirelesZone[Lun25Configuration.WirelessZonesCountConst];
            this.Configuration.WLSSensorConf = new byte[Lun25Configuration.WirelessZonesCountConst];
            this.Configuration.Zones = new ZoneConfiguration[Lun25Configuration.ZonesCountConst];
            this.Configuration.KeyboardZones = new ZoneConfiguration[Lun25Configuration.KeyboardZonesCountConst];
            this.Configuration.Outs = new OutConfiguration[Lun25Configuration.OutsCountConst];
            this.Configuration.GprsUpdates = new GprsUpdate[2];
            this.Configuration.EnableWirelesZones = new ushort[3];
            this.Configuration.ChannelPrior = new byte[5];
            this.Configuration.SendTestWhenSessionStarted = new byte[2];
            this.Configuration.Wifi = new WifiConfiguration { IPAddres = new byte[4], GW = new byte[4], SubNetMask = new byte[4], PCNDomainName = new Lun25DomainNameConfig[2] };
            // Fills both group entries with a two-word zone mask, the array CloneGroups copies
            // word by word.
            for (int i = 0; i < 2; i++)
            {
                this.Configuration.Groups[i] = new GroupConfiguration() { ZonesMask = new uint[2] };
            }

            // Two four-value level tables are filled with fixed numbers here; both tables rise
            // strictly from first to last value.
            this.Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[4] 
            { 
                1570,
                2429,
                2554,
                2764
            };

            this.Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[4]
            { 
                840,
                1870,
                2264,
                2638
            };            

            // Only indexes 0 and 1 are filled; each group gets 16 iButton key words and 7 phone
            // numbers, and each keyboard gets 32 user password words.
            this.AdditionalConfiguration = new AdditionalLun25Configuration { GroupPass = new GroupPasswords[AdditionalLun25Configuration.GroupsCountConst], KeyboardPass = new KeyboardPasswords[AdditionalLun25Configuration.GroupsCountConst] };
            for (int index = 0; index < 2; index++)
            {
                this.AdditionalConfiguration.GroupPass[index] = new GroupPasswords
                { 
                    IButtonKeys = new uint[16],
                    GroupPhoneNumbers = new ulong[7]
                };

                this.AdditionalConfiguration.KeyboardPass[index] = new KeyboardPasswords 
                { 
                    UserPasswords = new uint[32] 
                };
            }

            this.Lun25GroupPasswords = new AdditionalLun25Configuration { GroupPass = new GroupPasswords[AdditionalLun25Configuration.GroupsCountConst], KeyboardPass = new KeyboardPasswords[AdditionalLun25Configuration.GroupsCountConst] };
            // Each PCNDomainName array is assigned straight into the array element, which works
            // because indexing an array gives a variable rather than a copy; CloneGPRS later reads
            // entries 0 and 1 of each.
            this.Configuration.GsmSockets = new SocketsIPConfig[2];

            for (int i = 0; i < 2; i++)
            {
                this.Configuration.GsmSockets[i].PCNDomainName = new DomainNameConfig[2];
            }

            this.Configuration.doorBellDisabled = new uint[2];
            this.Configuration.OutsText = new TextSms[Lun25Configuration.OutsCountConst];
            // Sixteen wireless siren ids; CloneSiren and CloneWirelessSiren copy over this array's
            // length.
            this.Configuration.WirelessSirens = new WirelessSirenConf { wid = new uint[16] };
            this.Configuration.SntpServer = new char[32];
            // Each group schedule holds seven arm times and seven disarm times; CloneGroupStage
            // loops over timeArm's length and uses that same index for timeDisarm.
            this.Configuration.GroupSchedule = new GroupScheduleTime[Lun25Configuration.GroupsCountConst] {
                new GroupScheduleTime { timeDisarm = new ushort[7], timeArm = new ushort[7] },
                new GroupScheduleTime { timeDisarm = new ushort[7], timeArm = new ushort[7] }
            };
            this.Configuration.WirelessZoneRetranslatorId = new byte[Lun25Configuration.WirelessZonesCountConst];
            this.Configuration.WirelessSirenRetranslatorId = new byte[Lun25Configuration.WirelessSirensCountConst];
            this.Configuration.crowWrlsSensors = new Enums.CrowWirelessSensors[Lun25Configuration.WirelessZonesCountConst];
            this.Configuration.panelName = new char[21];
            this.Configuration.secretIButtonKey = new byte[8];
            this.Configuration.WrlsOuts = new WirelessOutConfig[Lun25Configuration.WirelessOutsCountConst];
            // The first 16 wireless outputs start with an empty text rather than null;
            // CloneWirelessOutputs repeats this when it has to recreate the array.
            for (int i = 0; i < 16; i++) this.Configuration.WrlsOuts[i].txt = string.Empty;
            this.Configuration.PrimDns = new byte[4];
            this.Configuration.SecDns = new byte[4];
            this.Configuration.WirelessSirenLedGroup = new byte[Lun25Configuration.WirelessSirensCountConst];

            this.Configuration.Res00 = 0xFF;
        }

        /// <summary>
        /// True for zone numbers 0 through 4 inclusive; negative numbers and 5 or above return
        /// false.
        /// </summary>
        public static bool IsLunZone(int zone)
        {
            return zone >= 0 && zone < 5;
        }

        /// <summary>
        /// Outputs from 4 upward are grouped in pairs per extender: 4 and 5 give (0)/2 and (1)/2,
        /// both 0; 6 and 7 give 1; 8 gives 2. Integer division truncates toward zero, so 3 gives
        /// (-1)/2 = 0 and 2 gives -1; check IsLunOut first.
        /// </summary>
        public static int GetExtenderNumberByOut(int outNumber)
        {
            return (outNumber - 4) / 2;
        }

        /// <summary>
        /// True for outputs 0 through 3, the same range that GetExtenderNumberByOut leaves out by
        /// subtracting 4.
        /// </summary>
        public static bool IsLunOut(int outNumber)
        {
            return (outNumber >= 0) && (outNumber < 4);
        }
        #region Override
        #region Clone

        /// <summary>
        /// Copies group enable flags, entry and exit timeouts, zone masks, group phone numbers,
        /// iButton keys, keyboard passwords and two common masks into the original. Because this is
        /// the only Clone* method here that creates a missing original, it has to run before the
        /// others for them to have any effect.
        /// </summary>
        public override void CloneGroups()
        {
            this.CreateOriginalModel();

            // The as cast yields null when the stored original is not this type, and the method
            // then returns without copying anything.
            var original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null)
                return;

            for (int i = 0; i < this.Configuration.Groups.Length; i++)
            {
                original.Configuration.Groups[i].enable = this.Configuration.Groups[i].enable;
                original.Configuration.Groups[i].ExitTimeout = this.Configuration.Groups[i].ExitTimeout;
                original.Configuration.Groups[i].EntryTimeout = this.Configuration.Groups[i].EntryTimeout;

                // Copies element by element into the original's own ZonesMask, so the two proxies
                // keep separate arrays and later edits here do not reach the original.
                for (int index = 0; index < this.Configuration.Groups[i].ZonesMask.Length; index++)
                {
                    original.Configuration.Groups[i].ZonesMask[index] = this.Configuration.Groups[i].ZonesMask[index];
                }
            }

            // Walks GroupPass by this instance's length and fills the original's inner arrays in
            // place; the original needs inner arrays at least as long, which the constructor
            // provides for indexes 0 and 1.
            for (int index = 0; index < this.AdditionalConfiguration.GroupPass.Length; index++)
            {
                for (int i = 0; i < this.AdditionalConfiguration.GroupPass[index].GroupPhoneNumbers.Length; i++)
                    original.AdditionalConfiguration.GroupPass[index].GroupPhoneNumbers[i] = this.AdditionalConfiguration.GroupPass[index].GroupPhoneNumbers[i]; 
                for (int i = 0; i < this.AdditionalConfiguration.GroupPass[index].IButtonKeys.Length; i++)
                    original.AdditionalConfiguration.GroupPass[index].IButtonKeys[i] = this.AdditionalConfiguration.GroupPass[index].IButtonKeys[i];
            }

            // Fire and admin passwords are single values copied directly; user passwords are
            // copied word by word over all 32 entries.
            for (int index = 0; index < this.AdditionalConfiguration.KeyboardPass.Length; index++)
            {
                    original.AdditionalConfiguration.KeyboardPass[index].FirePassword = this.AdditionalConfiguration.KeyboardPass[index].FirePassword;
                    original.AdditionalConfiguration.KeyboardPass[index].AdminPassword = this.AdditionalConfiguration.KeyboardPass[index].AdminPassword;

                for (int i = 0; i < this.AdditionalConfiguration.KeyboardPass[index].UserPasswords.Length; i++)
                    original.AdditionalConfiguration.KeyboardPass[index].UserPasswords[i] = this.AdditionalConfiguration.KeyboardPass[index].UserPasswords[i];
            }

            original.Configuration.CommonArmDisableMask = this.Configuration.CommonArmDisableMask;
            original.Configuration.ProtectedKeyInGroupDisabledBits = this.Configuration.ProtectedKeyInGroupDisabledBits;
        }

        /// <summary>
        /// Copies the per-group arm, disarm and at-home disable flags, both seven-entry time tables
        /// and the schedule mode. It does not create the original, so it returns without copying
        /// when no original exists.
        /// </summary>
        public override void CloneGroupStage()
        {
            var original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null)
                return;

            for (int i = 0; i < this.Configuration.GroupSchedule.Length; i++)
            {
                original.Configuration.GroupSchedule[i].armDisable = this.Configuration.GroupSchedule[i].armDisable;
                original.Configuration.GroupSchedule[i].disarmDisable = this.Configuration.GroupSchedule[i].disarmDisable;
                original.Configuration.GroupSchedule[i].athomeDisable = this.Configuration.GroupSchedule[i].athomeDisable;
                // Both time tables are copied in one loop bounded by timeArm's length, which
                // relies on timeArm and timeDisarm having the same length (seven each from the
                // constructor).
                for (var t = 0; t < this.Configuration.GroupSchedule[i].timeArm.Length; t++)
                {
                    original.Configuration.GroupSchedule[i].timeArm[t] = this.Configuration.GroupSchedule[i].timeArm[t];
                    original.Configuration.GroupSchedule[i].timeDisarm[t] = this.Configuration.GroupSchedule[i].timeDisarm[t];
                }
            }
            original.Configuration.scheduleMode = this.Configuration.scheduleMode;
        }

        /// <summary>
        /// Copies a mixed set of single settings into the original: tamper, remote config, time
        /// sync, SIM fallback, jamming, siren timeouts, SNTP, iButton key, daylight saving and
        /// battery fields. It sets appconfig_par on the original to 1 rather than copying it.
        /// </summary>
        public override void CloneAdditional()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            original.Configuration.EnableTamperTAN = this.Configuration.EnableTamperTAN;
            original.Configuration.EnableRemoteConfig = this.Configuration.EnableRemoteConfig;
            original.Configuration.ArmReadyBypassZoneMask = this.Configuration.ArmReadyBypassZoneMask;
            original.Configuration.EnableMiniExtender = this.Configuration.EnableMiniExtender;
            original.Configuration.appconfig_par = 1;
            original.Configuration.enableDisarmingFromPCN = this.Configuration.enableDisarmingFromPCN;
            original.Configuration.TimeSyncEnable = this.Configuration.TimeSyncEnable;
            original.Configuration.TimeSyncCorrection = this.Configuration.TimeSyncCorrection;
            original.Configuration.AltTestingModeEnable = this.Configuration.AltTestingModeEnable;
            original.Configuration.InactSimTestTout = this.Configuration.InactSimTestTout;
            original.Configuration.MainSimBackTout = this.Configuration.MainSimBackTout;
            original.Configuration.ChanIterationRule = this.Configuration.ChanIterationRule;
            original.Configuration.DetectFire2 = this.Configuration.DetectFire2;
            original.Configuration.MasterPassword = this.Configuration.MasterPassword;
            original.Configuration.enableJammingSiren = this.Configuration.enableJammingSiren;
            original.Configuration.enableJamming = this.Configuration.enableJamming;
            original.Configuration.disableMainSimReturn = this.Configuration.disableMainSimReturn;
            original.Configuration.Rs232ConfigWithoutPass = this.Configuration.Rs232ConfigWithoutPass;
            original.Configuration.KeychainEnableSiren = this.Configuration.KeychainEnableSiren;
            original.Configuration.TamperDisable = this.Configuration.TamperDisable;
            original.Configuration.SirenTimeouts.Secure = this.Configuration.SirenTimeouts.Secure;
            original.Configuration.SirenTimeouts.Fire = this.Configuration.SirenTimeouts.Fire;

            Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[4] 
            { 
                1570,
                2429,
                2554,
                2764
            };

            Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[4]
            { 
                840,
                1870,
                2264,
                2638
            };

            // Copies a fixed 30 entries whatever the array length, so both sides' WLSSensorConf
            // arrays need at least 30 entries.
            if (this.Configuration.WLSSensorConf != null)
            {
                for (int i = 0; i < 30; i++)
                {
                    original.Configuration.WLSSensorConf[i] = this.Configuration.WLSSensorConf[i];
                }
            }

            original.Configuration.appconfig_par = 1;

            // The server name is copied character by character into the original's existing array,
            // bounded by this side's length.
            if (this.Configuration.SntpServer != null)
            {
                for (int i = 0; i < this.Configuration.SntpServer.Length; i++)
                {
                    original.Configuration.SntpServer[i] = this.Configuration.SntpServer[i];
                }
            }

            original.Configuration.SntpDisable = this.Configuration.SntpDisable;
            original.Configuration.SntpPort = this.Configuration.SntpPort;
            original.Configuration.BuzzerOn = this.Configuration.BuzzerOn;
            // A null key is replaced on this side with eight zero bytes, so the loop below then
            // writes zeros into the original's key instead of failing.
            if (this.Configuration.secretIButtonKey == null)
                this.Configuration.secretIButtonKey = new byte[8];

            for (int i = 0; i < this.Configuration.secretIButtonKey.Length; i++)
            {
                original.Configuration.secretIButtonKey[i] = this.Configuration.secretIButtonKey[i];
            }

            original.Configuration.DisableSurGardTime = this.Configuration.DisableSurGardTime;
            original.Configuration.DstEnable = this.Configuration.DstEnable;
            // Start and end of daylight saving are copied one field at a time (month, week, day,
            // hour) into the original's existing values.
            original.Configuration.DstStart.Month = this.Configuration.DstStart.Month;
            original.Configuration.DstStart.Week = this.Configuration.DstStart.Week;
            original.Configuration.DstStart.Day = this.Configuration.DstStart.Day;
            original.Configuration.DstStart.Hour = this.Configuration.DstStart.Hour;
            original.Configuration.DstEnd.Month = this.Configuration.DstEnd.Month;
            original.Configuration.DstEnd.Week = this.Configuration.DstEnd.Week;
            original.Configuration.DstEnd.Day = this.Configuration.DstEnd.Day;
            original.Configuration.DstEnd.Hour = this.Configuration.DstEnd.Hour;
            original.Configuration.wireZoneProcessingDelay = this.Configuration.wireZoneProcessingDelay;
            original.Configuration.BatteryChargeDelay = this.Configuration.BatteryChargeDelay;
            original.Configuration.wireZoneProcessingDelay2 = this.Configuration.wireZoneProcessingDelay2;
            original.Configuration.batteryType = this.Configuration.batteryType;
        }

        /// <summary>
        /// Copies the FTP server name and port into the original's Ftp settings; returns without
        /// copying when no original exists.
        /// </summary>
        public override void CloneFTP()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            original.Configuration.Ftp.ServerName = Configuration.Ftp.ServerName;
            original.Configuration.Ftp.Port = Configuration.Ftp.Port;
        }


        /// <summary>
        /// Copies the three fire timeouts and the fire settings value into the original's
        /// FireConfig.
        /// </summary>
        public override void CloneFire()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            original.Configuration.FireConfig.ResetTimeout = this.Configuration.FireConfig.ResetTimeout;
            original.Configuration.FireConfig.WaitTimeout = this.Configuration.FireConfig.WaitTimeout;
            original.Configuration.FireConfig.WaitForSecondAlarmTimeout = this.Configuration.FireConfig.WaitForSecondAlarmTimeout;
            original.Configuration.FireConfig.FireSettings = this.Configuration.FireConfig.FireSettings;
        }

        /// <summary>
        /// For each SIM, copies IP, port, protocol and settings of all three sockets, GPRS work
        /// settings, APN credentials, attempt count and confirmation timeout. It then copies the
        /// APN fields of every GPRS update entry.
        /// </summary>
        public override void CloneGPRS()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            for (int i = 0; i < this.Configuration.Sims.Length; i++)
            {
                original.Configuration.Sims[i].Sockets[0].IP = this.Configuration.Sims[i].Sockets[0].IP;
                original.Configuration.Sims[i].Sockets[1].IP = this.Configuration.Sims[i].Sockets[1].IP;
                original.Configuration.Sims[i].Sockets[2].IP = Configuration.Sims[i].Sockets[2].IP;
                original.Configuration.Sims[i].Sockets[0].Port = this.Configuration.Sims[i].Sockets[0].Port;
                original.Configuration.Sims[i].Sockets[1].Port = this.Configuration.Sims[i].Sockets[1].Port;
                original.Configuration.Sims[i].Sockets[2].Port = Configuration.Sims[i].Sockets[2].Port;
                original.Configuration.Sims[i].Sockets[0].Protocol = Configuration.Sims[i].Sockets[0].Protocol;
                original.Configuration.Sims[i].Sockets[1].Protocol = Configuration.Sims[i].Sockets[1].Protocol;
                original.Configuration.Sims[i].Sockets[2].Protocol = Configuration.Sims[i].Sockets[2].Protocol;
                original.Configuration.Sims[i].Sockets[0].SocketSettings = this.Configuration.Sims[i].Sockets[0].SocketSettings;
                original.Configuration.Sims[i].Sockets[1].SocketSettings = this.Configuration.Sims[i].Sockets[1].SocketSettings;
                original.Configuration.Sims[i].Sockets[2].SocketSettings = this.Configuration.Sims[i].Sockets[2].SocketSettings;
                original.Configuration.Sims[i].GPRS.WorkSettings = this.Configuration.Sims[i].GPRS.WorkSettings;
                original.Configuration.Sims[i].GPRS.Apn.UserName = this.Configuration.Sims[i].GPRS.Apn.UserName;
                original.Configuration.Sims[i].GPRS.Apn.Password = this.Configuration.Sims[i].GPRS.Apn.Password;
                original.Configuration.Sims[i].GPRS.Apn.Name = this.Configuration.Sims[i].GPRS.Apn.Name;
                original.Configuration.Sims[i].GPRS.AttemptCount = this.Configuration.Sims[i].GPRS.AttemptCount;
                original.Configuration.Sims[i].GPRS.ConfirmationTimeout = this.Configuration.Sims[i].GPRS.ConfirmationTimeout;
                // Indexed by the SIM counter, so SendTestWhenSessionStarted and GsmSockets need at
                // least as many entries as Sims; the constructor gives all three two entries.
                original.Configuration.SendTestWhenSessionStarted[i] = this.Configuration.SendTestWhenSessionStarted[i];

                // Only the IP of the two domain-name entries per GSM socket is copied; other
                // members of those entries are left as they are in the original.
                original.Configuration.GsmSockets[i].PCNDomainName[0].IP = Configuration.GsmSockets[i].PCNDomainName[0].IP;
                original.Configuration.GsmSockets[i].PCNDomainName[1].IP = Configuration.GsmSockets[i].PCNDomainName[1].IP;
            }

            // Bounded by this side's GprsUpdates length (two from the constructor); name, user
            // name and password are copied for each entry.
            for (int i = 0; i < this.Configuration.GprsUpdates.Length; i++)
            {
                original.Configuration.GprsUpdates[i].Apn.Name = Configuration.GprsUpdates[i].Apn.Name;                
                original.Configuration.GprsUpdates[i].Apn.UserName = Configuration.GprsUpdates[i].Apn.UserName;
                original.Configuration.GprsUpdates[i].Apn.Password = Configuration.GprsUpdates[i].Apn.Password;
            }
        }

        public override void CloneCSD()
        {
        }

        /// <summary>
        /// Copies each SIM's voice settings into the original: both PCN and query numbers, attempt
        /// count, acknowledge timeout and work settings.
        /// </summary>
        public override void CloneVoice()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            for (int i = 0; i < this.Configuration.Sims.Length; i++)
            {
                original.Configuration.Sims[i].Voice.FirstPCNOrlan = Configuration.Sims[i].Voice.FirstPCNOrlan;
                original.Configuration.Sims[i].Voice.SecondPCNOrlan = Configuration.Sims[i].Voice.SecondPCNOrlan;
                original.Configuration.Sims[i].Voice.AttemptCount = Configuration.Sims[i].Voice.AttemptCount;
                original.Configuration.Sims[i].Voice.AckTimeout = Configuration.Sims[i].Voice.AckTimeout;
                original.Configuration.Sims[i].Voice.FirstQueryOrlan = Configuration.Sims[i].Voice.FirstQueryOrlan;
                original.Configuration.Sims[i].Voice.SecondQueryOrlan = Configuration.Sims[i].Voice.SecondQueryOrlan;
                original.Configuration.Sims[i].Voice.WorkSettings = Configuration.Sims[i].Voice.WorkSettings;
            }
        }

        /// <summary>
        /// Copies only the GSM settings value of each SIM.
        /// </summary>
        public override void CloneSim()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            for (int i = 0; i < this.Configuration.Sims.Length; i++)
            {
                original.Configuration.Sims[i].GSMSettings = this.Configuration.Sims[i].GSMSettings;    
            }
        }

        /// <summary>
        /// Copies the keypad and bus device settings: the three LindGroups bytes, enable flags,
        /// per-group LindsMask, the two TanDevice bytes, keyboard button and siren masks, the
        /// embedded group and the quick-arm flag.
        /// </summary>
        public override void CloneLind()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;        
            for (int i = 0; i < Configuration.LindGroups.Length; i++)
            {
                original.Configuration.LindGroups[i] = Configuration.LindGroups[i];
            }

            original.Configuration.EnableLind = Configuration.EnableLind;
            original.Configuration.EnableTAN = Configuration.EnableTAN;

            // Only LindsMask is copied per group here; the other group fields belong to
            // CloneGroups.
            for (int i = 0; i < this.Configuration.Groups.Length; i++)
            {
                original.Configuration.Groups[i].LindsMask = Configuration.Groups[i].LindsMask;
            }

            for (int i = 0; i < Configuration.TanDevice.Length; i++)
            {
                original.Configuration.TanDevice[i] = Configuration.TanDevice[i];
            }

            original.Configuration.TroublesSoundLind9MEnabled = Configuration.TroublesSoundLind9MEnabled;
            original.Configuration.EnableTamper = Configuration.EnableTamper;
            original.Configuration.KeyboardAlarmButtonEnableMask = Configuration.KeyboardAlarmButtonEnableMask;
            original.Configuration.KeyboardFireButtonEnableMask = Configuration.KeyboardFireButtonEnableMask;
            original.Configuration.KeyboardSirenDisabled = Configuration.KeyboardSirenDisabled;
            original.Configuration.KeyboardLoudAlarmDisabledMask = Configuration.KeyboardLoudAlarmDisabledMask;
            original.Configuration.KeyboardMedicalButtonEnable = Configuration.KeyboardMedicalButtonEnable;
            original.Configuration.GroupEmbeddedLind = Configuration.GroupEmbeddedLind;

            original.Configuration.quick_arm_disable = this.Configuration.quick_arm_disable;
        }

        /// <summary>
        /// Copies Wi-Fi enable, IP address, gateway and subnet mask bytes, both PCN domain IPs and
        /// ports, retry and timeout values, credentials, and the primary and secondary DNS
        /// addresses.
        /// </summary>
        public override void CloneWifi()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null)
                return;

            original.Configuration.Wifi.Enable = Configuration.Wifi.Enable;

            // Each four-byte address is copied into the original's existing array, bounded by this
            // side's length.
            for (int i = 0; i < Configuration.Wifi.IPAddres.Length; i++)
            {
                original.Configuration.Wifi.IPAddres[i] = Configuration.Wifi.IPAddres[i];
            }

            for (int i = 0; i < Configuration.Wifi.GW.Length; i++)
            {
                original.Configuration.Wifi.GW[i] = Configuration.Wifi.GW[i];
            }

            for (int i = 0; i < Configuration.Wifi.SubNetMask.Length; i++)
            {
                original.Configuration.Wifi.SubNetMask[i] = Configuration.Wifi.SubNetMask[i];
            }

            original.Configuration.Wifi.PCNDomainName[0].IP = Configuration.Wifi.PCNDomainName[0].IP;
            original.Configuration.Wifi.PCNDomainName[1].IP = Configuration.Wifi.PCNDomainName[1].IP;
            original.Configuration.Wifi.PCN1_Port = Configuration.Wifi.PCN1_Port;
            original.Configuration.Wifi.PCN2_Port = Configuration.Wifi.PCN2_Port;
            original.Configuration.Wifi.AttemptConnect = Configuration.Wifi.AttemptConnect;
            original.Configuration.Wifi.CountAttempt = Configuration.Wifi.CountAttempt;
            original.Configuration.Wifi.WaitAckAnswer = Configuration.Wifi.WaitAckAnswer;
            original.Configuration.Wifi.APN = Configuration.Wifi.APN;
            original.Configuration.Wifi.Password = Configuration.Wifi.Password;
            original.Configuration.Wifi.TestTimeout = Configuration.Wifi.TestTimeout;

            // Null DNS arrays on this side are replaced with four zero bytes, so the original's
            // DNS ends up zeroed rather than the copy failing.
            if (this.Configuration.PrimDns == null)
                this.Configuration.PrimDns = new byte[4];
            if (this.Configuration.SecDns == null)
                this.Configuration.SecDns = new byte[4];

            for (int i = 0; i < this.Configuration.PrimDns.Length; i++)
            {
                original.Configuration.PrimDns[i] = this.Configuration.PrimDns[i];
            }

            for (int i = 0; i < this.Configuration.SecDns.Length; i++)
            {
                original.Configuration.SecDns[i] = this.Configuration.SecDns[i];
            }
        }

        /// <summary>
        /// Copies work mode, PCN type, the five channel priorities, each SIM's voice and GPRS test
        /// timeouts, the six panel id bytes, and two connection flags.
        /// </summary>
        public override void ClonePCN()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            original.Configuration.WorkMode = Configuration.WorkMode;
            original.Configuration.PcnType = Configuration.PcnType;

            for (int i = 0; i < Configuration.ChannelPrior.Length; i++)
            {
                original.Configuration.ChannelPrior[i] = Configuration.ChannelPrior[i];
            }

            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                original.Configuration.Sims[i].Voice.TestTimeout = Configuration.Sims[i].Voice.TestTimeout;
                original.Configuration.Sims[i].GPRS.TestTimeout = Configuration.Sims[i].GPRS.TestTimeout;
            }

            for (int i = 0; i < Configuration.PanelId.Length; i++)
            {
                original.Configuration.PanelId[i] = this.Configuration.PanelId[i];
            }

            original.Configuration.locked_voice_disable = this.Configuration.locked_voice_disable;
            original.Configuration.keepConnection = this.Configuration.keepConnection;
        }

        /// <summary>
        /// Copies siren timeouts and the wireless siren ids, enabled mask and arm acknowledge flag;
        /// the same siren-timeout fields are also copied by CloneAdditional, and the wireless siren
        /// fields by CloneWirelessSiren.
        /// </summary>
        public override void CloneSiren()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            original.Configuration.SirenTimeouts.Secure = this.Configuration.SirenTimeouts.Secure;
            original.Configuration.SirenTimeouts.Fire = this.Configuration.SirenTimeouts.Fire;

            // When wid is null the id copy is skipped and the original keeps its ids, while the
            // mask and acknowledge flag below are still copied.
            if (this.Configuration.WirelessSirens.wid != null)
            {
                for (int i = 0; i < this.Configuration.WirelessSirens.wid.Length; i++)
                {
                    original.Configuration.WirelessSirens.wid[i] = this.Configuration.WirelessSirens.wid[i];
                }
            }

            original.Configuration.WirelessSirens.enabledMask = this.Configuration.WirelessSirens.enabledMask;
            original.Configuration.WirelessSirens.armAckEnabled = this.Configuration.WirelessSirens.armAckEnabled;
        }

        public override void CloneWirelessSystem()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null)
            {
                return;
            }
        }

        /// <summary>
        /// Copies each wireless zone's group, sensor id and type byte, receiver and test settings,
        /// radio network values, repeater ids for zones and sirens, sensor models, the keyfob alarm
        /// flag and four sensor options.
        /// </summary>
        public override void CloneWireless()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            for (int i = 0; i < this.Configuration.WirelessZones.Length; i++)
            {
                original.Configuration.WirelessZones[i].Group = this.Configuration.WirelessZones[i].Group;
                original.Configuration.WirelessZones[i].SensorId = this.Configuration.WirelessZones[i].SensorId;
                original.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob = this.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob;
            }

            original.Configuration.ArmReadyBypassZoneMask = this.Configuration.ArmReadyBypassZoneMask;
            original.Configuration.TestTimeoutWrlsConnect = this.Configuration.TestTimeoutWrlsConnect;
            original.Configuration.WirelessZonesRecieverType = this.Configuration.WirelessZonesRecieverType;
            // Unlike the element-wise copies elsewhere, this gives the original a fresh array from
            // Clone(), so afterwards the two proxies no longer share or reuse an
            // EnableWirelesZones array; a null here makes the original's array null too.
            original.Configuration.EnableWirelesZones = this.Configuration.EnableWirelesZones == null ? null : (ushort[])this.Configuration.EnableWirelesZones.Clone();
            original.Configuration.SendInterferenceCode = this.Configuration.SendInterferenceCode;
            original.Configuration.Rielta_user_conf_on = this.Configuration.Rielta_user_conf_on;
            original.Configuration.Rielta_network = this.Configuration.Rielta_network;
            original.Configuration.Rielta_key = this.Configuration.Rielta_key;

            for (int i = 0; i < this.Configuration.WirelessZoneRetranslatorId.Length; i++)
            {
                original.Configuration.WirelessZoneRetranslatorId[i] = this.Configuration.WirelessZoneRetranslatorId[i];
            }

            for (int i = 0; i < this.Configuration.WirelessSirenRetranslatorId.Length; i++)
            {
                original.Configuration.WirelessSirenRetranslatorId[i] = this.Configuration.WirelessSirenRetranslatorId[i];
            }

            // A null sensor-model array on this side is replaced with a default-filled one of
            // WirelessZonesCountConst entries, so the original receives default values.
            if (this.Configuration.crowWrlsSensors == null)
                this.Configuration.crowWrlsSensors = new Enums.CrowWirelessSensors[Lun25Configuration.WirelessZonesCountConst];

            for (int i = 0; i < this.Configuration.crowWrlsSensors.Length; i++)
            {
                original.Configuration.crowWrlsSensors[i] = this.Configuration.crowWrlsSensors[i];
            }

            original.Configuration.keyfobAlarmButtonEnabled = this.Configuration.keyfobAlarmButtonEnabled;

            original.Configuration.LunAirOutsEnergySaveModeDisable = this.Configuration.LunAirOutsEnergySaveModeDisable;
            original.Configuration.LunAirDoubleAlarm = this.Configuration.LunAirDoubleAlarm;
            original.Configuration.LunAirSensorTamperEnable = this.Configuration.LunAirSensorTamperEnable;
            original.Configuration.LunAirSensorLedsEnable = this.Configuration.LunAirSensorLedsEnable;
        }

        /// <summary>
        /// Copies wireless siren ids, enabled mask, arm acknowledge flag, the extended bypass mask,
        /// two siren options and the per-siren LED group bytes. Unlike CloneSiren it reads wid
        /// without a null check.
        /// </summary>
        public override void CloneWirelessSiren()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            for (int i = 0; i < this.Configuration.WirelessSirens.wid.Length; i++)
            {
                original.Configuration.WirelessSirens.wid[i] = this.Configuration.WirelessSirens.wid[i];
            }

            original.Configuration.WirelessSirens.enabledMask = this.Configuration.WirelessSirens.enabledMask;
            original.Configuration.WirelessSirens.armAckEnabled = this.Configuration.WirelessSirens.armAckEnabled;
            original.Configuration.ArmReadyBypassZoneMaskEx = this.Configuration.ArmReadyBypassZoneMaskEx;

            original.Configuration.LunAirSirenTamperEnable = this.Configuration.LunAirSirenTamperEnable;
            original.Configuration.LunAirSirenLightEnable = this.Configuration.LunAirSirenLightEnable;

            // Recreated with default bytes when null, sized by WirelessSirensCountConst as in the
            // constructor.
            if (this.Configuration.WirelessSirenLedGroup == null)
                this.Configuration.WirelessSirenLedGroup = new byte[Lun25Configuration.WirelessSirensCountConst];

            for (int i = 0; i < this.Configuration.WirelessSirenLedGroup.Length; i++)
            {
                original.Configuration.WirelessSirenLedGroup[i] = this.Configuration.WirelessSirenLedGroup[i];
            }
        }

        /// <summary>
        /// Copies the wireless output disabled mask, every output's id, repeater id, type, group
        /// mask, zone and text, and the arm acknowledge flag.
        /// </summary>
        public override void CloneWirelessOutputs()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            original.Configuration.WirelessOutDisabledMask = this.Configuration.WirelessOutDisabledMask;

            // A null output table is rebuilt the same way the constructor builds it, with the
            // first 16 texts set to empty, so the original gets default outputs and empty texts.
            if (this.Configuration.WrlsOuts == null)
            {
                this.Configuration.WrlsOuts = new WirelessOutConfig[Lun25Configuration.WirelessOutsCountConst];
                for (int i = 0; i < 16; i++) this.Configuration.WrlsOuts[i].txt = string.Empty;
            }

            // Fields are written one by one into the original's existing entries, so the
            // original's WrlsOuts must be at least as long as this one.
            for (int i = 0; i < this.Configuration.WrlsOuts.Length; i++)
            {
                original.Configuration.WrlsOuts[i].wid = this.Configuration.WrlsOuts[i].wid;
                original.Configuration.WrlsOuts[i].RetranslatorId = this.Configuration.WrlsOuts[i].RetranslatorId;
                original.Configuration.WrlsOuts[i].type = this.Configuration.WrlsOuts[i].type;
                original.Configuration.WrlsOuts[i].group_mask = this.Configuration.WrlsOuts[i].group_mask;
                original.Configuration.WrlsOuts[i].zone = this.Configuration.WrlsOuts[i].zone;
                original.Configuration.WrlsOuts[i].txt = this.Configuration.WrlsOuts[i].txt;
            }

            original.Configuration.WirelessOutArmAckDisabled = this.Configuration.WirelessOutArmAckDisabled;
        }

        /// <summary>
        /// Copies type, group mask and zone for each wired output, then each output's SMS text.
        /// </summary>
        public override void CloneOut()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            for (int i = 0; i < this.Configuration.Outs.Length; i++)
            {
                original.Configuration.Outs[i].Type = this.Configuration.Outs[i].Type;
                original.Configuration.Outs[i].GroupMask = this.Configuration.Outs[i].GroupMask;
                original.Configuration.Outs[i].Zone = this.Configuration.Outs[i].Zone;
            }

            for (int i = 0; i < this.Configuration.OutsText.Length; i++)
            {
                original.Configuration.OutsText[i].txt = Configuration.OutsText[i].txt;

            }
        }

        /// <summary>
        /// Copies wired zones still flagged as new, then all zone SMS texts, keyboard zone texts,
        /// door-bell bits and keyboard zone settings. Wired zones are copied at most once per flag:
        /// for example, if zone 2 is flagged, the first call copies it and clears the flag, and a
        /// second call skips it even if it was edited in between.
        /// </summary>
        public override void CloneZone()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            for (int i = 0; i < this.Configuration.Zones.Length; i++)
            {
                // IsNewZones is indexed with the Zones index, so it needs at least as many entries
                // as Zones; both use ZonesCountConst from the constructor.
                if (this.IsNewZones[i].IsNew)
                {
                    original.Configuration.Zones[i].Group = this.Configuration.Zones[i].Group;
                    original.Configuration.Zones[i].ZoneType = this.Configuration.Zones[i].ZoneType;
                    original.Configuration.Zones[i].Line.DebounceValue = this.Configuration.Zones[i].Line.DebounceValue;
                    original.Configuration.Zones[i].Line.ReturnToNormaDebounce = this.Configuration.Zones[i].Line.ReturnToNormaDebounce;
                    original.Configuration.Zones[i].Line.Treshold = this.Configuration.Zones[i].Line.Treshold;
                    original.Configuration.Zones[i].Line.Type = this.Configuration.Zones[i].Line.Type;

                    // Clears the flag on both proxies, replacing the original's entry and changing
                    // this side's entry in place, so neither side treats the zone as new on later
                    // calls.
                    original.IsNewZones[i] = new IsNewZone(false);
                    this.IsNewZones[i].IsNew = false;
                }
            }
            
            // Zone SMS texts are copied for every index regardless of the new-zone flags.
            for (int i = 0; i < this.Configuration.ZoneSms.Length; i++)
            {
                original.Configuration.ZoneSms[i].Text = this.Configuration.ZoneSms[i].Text;
            }

            if (this.Configuration.KeyboardZoneSms != null)
            {
                for (int i = 0; i < this.Configuration.KeyboardZoneSms.Length; i++)
                {
                    original.Configuration.KeyboardZoneSms[i].Text = this.Configuration.KeyboardZoneSms[i].Text;
                }
            }

            for (int i = 0; i < this.Configuration.doorBellDisabled.Length; i++)
            {
                original.Configuration.doorBellDisabled[i] = this.Configuration.doorBellDisabled[i];
            }

            // Keyboard zones have no new flag and are copied on every call; a null array here
            // skips them and leaves the original's keyboard zones unchanged.
            if (this.Configuration.KeyboardZones != null)
            {
                for (int i = 0; i < this.Configuration.KeyboardZones.Length; i++)
                {
                    original.Configuration.KeyboardZones[i].Group = this.Configuration.KeyboardZones[i].Group;
                    original.Configuration.KeyboardZones[i].ZoneType = this.Configuration.KeyboardZones[i].ZoneType;
                    original.Configuration.KeyboardZones[i].Line.DebounceValue = this.Configuration.KeyboardZones[i].Line.DebounceValue;
                    original.Configuration.KeyboardZones[i].Line.ReturnToNormaDebounce = this.Configuration.KeyboardZones[i].Line.ReturnToNormaDebounce;
                    original.Configuration.KeyboardZones[i].Line.Treshold = this.Configuration.KeyboardZones[i].Line.Treshold;
                    original.Configuration.KeyboardZones[i].Line.Type = this.Configuration.KeyboardZones[i].Line.Type;
                }
            } 
        }

        /// <summary>
        /// Copies SMS filter words, dial numbers, balance-check numbers, phone enable and call bit
        /// masks, test timeout, balance limit, panel name and the extended header flag.
        /// </summary>
        public override void CloneSms()
        {
            Lun25ConfigurationProxy original = OriginalLunConfigurationProxy as Lun25ConfigurationProxy;
            if (original == null) return;
            for (int i = 0; i < this.Configuration.SmsConfig.FilterSet.Length; i++)
                original.Configuration.SmsConfig.FilterSet[i] = Configuration.SmsConfig.FilterSet[i];
            // Only NumberForDial of each dial entry is copied; any other member of those entries
            // keeps the original's value.
            for (int i = 0; i < this.Configuration.SmsConfig.Phone_numbers.Length; i++)
                original.Configuration.SmsConfig.Phone_numbers[i].NumberForDial = this.Configuration.SmsConfig.Phone_numbers[i].NumberForDial;

            for (int i = 0; i < Configuration.SmsConfig.CheckBalansCmd.Length; i++)
                original.Configuration.SmsConfig.CheckBalansCmd[i].NumberForDial = Configuration.SmsConfig.CheckBalansCmd[i].NumberForDial;

            original.Configuration.SmsConfig.PhoneEnableBits = Configuration.SmsConfig.PhoneEnableBits;
            original.Configuration.SmsConfig.SmsTestTout = Configuration.SmsConfig.SmsTestTout;
            original.Configuration.SmsConfig.lowerLimitBalance = Configuration.SmsConfig.lowerLimitBalance;
            original.Configuration.SmsConfig.CallToOwnerBits = Configuration.SmsConfig.CallToOwnerBits;
            original.Configuration.SmsConfig.CallOnlyOnAlarmBits = Configuration.SmsConfig.CallOnlyOnAlarmBits;

            // A null name on this side becomes 21 default characters, so the original's name is
            // overwritten with default characters rather than the copy failing.
            if (this.Configuration.panelName == null)
                this.Configuration.panelName = new char[21];
            for (int i = 0; i < this.Configuration.panelName.Length; i++)
                original.Configuration.panelName[i] = this.Configuration.panelName[i];
            original.Configuration.SmsExtendedHeaderEnable = this.Configuration.SmsExtendedHeaderEnable;
        }

        public override void CloneRemoteConfig()
        {
        }

        public override void CloneRemoteUpdate()
        {
        }

        #endregion

        #endregion
    }
}
