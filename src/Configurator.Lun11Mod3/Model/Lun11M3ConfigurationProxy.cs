using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun11Mod5.Model.Enums;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Holds the panel configuration model and group-password data as public fields, builds a fully
    /// sized default model on construction, and offers a family of Clone methods. Each Clone method
    /// copies one settings area from Configuration into the model of OriginalLunConfigurationProxy,
    /// a second proxy held by the base class. Sequential layout with Pack = 1 fixes the field order
    /// and removes padding when the object is marshaled. Serializable marks it for runtime
    /// serialization, so the public fields below are part of its serialized shape.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Lun11M3ConfigurationProxy : BaseLun11M3ConfigurationProxy
    {
        public const int PcnPhoneCountConst = 2;

        /// <summary>
        /// The main model. CreateConfiguration gives nearly every array inside it a fixed length.
        /// The Clone methods index both this model and the copy's model with those lengths, so a
        /// length changed here has to fit both sides and every hard-coded loop bound below.
        /// </summary>
        public Lun11M3Configuration Configuration;
        /// <summary>
        /// Filled by CreateConfiguration with one GroupPasswords entry per group slot. CloneGroups
        /// rebuilds each entry of the copy from these.
        /// </summary>
        public AdditionalLun11M3Configuration AdditionalConfiguration;
        /// <summary>
        /// A single GroupPasswords set created next to AdditionalConfiguration. None of the Clone
        /// methods here copy it.
        /// </summary>
        public GroupPasswords Lun11GroupPasswords;

        /// <summary>
        /// Returns the model as object. Because it is virtual, a subclass can hand back a different
        /// model while keeping the rest of this proxy.
        /// </summary>
        public virtual object GetRealConfiguration()
        {
            return Configuration;
        }
        /// <summary>
        /// Builds the model first and then the per-zone flags. Both calls are virtual, so a derived
        /// override runs here before that derived class's constructor body. The constructor does
        /// not create OriginalLunConfigurationProxy, so building the copy inside
        /// CreateOriginalModel cannot recurse.
        /// </summary>
        public Lun11M3ConfigurationProxy()
        {
            CreateConfiguration();
            InitializedIsNewZonesFlag();
        }

        protected virtual void CreateOriginalModel()
        {
            // Creates the copy proxy lazily, only when none exists, so repeated calls keep the
            // same instance and the values already copied into it. The instance made here is a
            // plain Lun11M3ConfigurationProxy whose own constructor fills in default arrays. Of
            // the methods in this class, only CloneGroups calls this one; every other Clone method
            // returns without copying while OriginalLunConfigurationProxy is null or is not this
            // type.
            OriginalLunConfigurationProxy = OriginalLunConfigurationProxy ?? (OriginalLunConfigurationProxy = new Lun11M3ConfigurationProxy());
        }

        protected virtual void InitializedIsNewZonesFlag()
        {
            // One flag per zone, matching the 144 Zones entries. CloneZone indexes both arrays
            // with the same i, so the two lengths must stay equal.
            IsNewZones = new NorbeRex.Lun11Mod5.Model.IsNewZone[144];

            for (int i = 0; i < IsNewZones.Length; i++)
            {
                // Every flag starts true, so the first CloneZone call copies all 144 zones.
                IsNewZones[i] = new NorbeRex.Lun11Mod5.Model.IsNewZone(true);
            }
        }

        protected virtual void CreateLun11M3Configuration()
        {
            // Hook for subclasses to supply the model. CreateConfiguration sizes the arrays only
            // if Configuration is non-null after this call.
            Configuration = new Lun11M3Configuration();
        }

        /// <summary>
        /// Gives each array field of the model its fixed length and sets a few fields to non-zero
        /// defaults, so the Clone methods can index this model and the copy's model without null
        /// checks.
        /// </summary>
        protected virtual void CreateConfiguration()
        {
            // Lun11M3Configuration
            CreateLun11M3Configuration();

            // If CreateLun11M3Configuration left Configuration null, nothing below runs, and
            // AdditionalConfiguration and Lun11GroupPasswords stay null as well. Two SIM entries
            // with three sockets each are created first. CloneGPRS writes Sockets[0] to Sockets[2]
            // by fixed index, and it loops over Sims.Length while indexing the two-element
            // SendTestWhenSessionStarted and GsmSockets arrays, so these counts belong together.
            if (Configuration != null)
            {
                // SIM
                Configuration.Sims = new SimConfiguration[] {
                    new SimConfiguration() { Sockets = new SocketConfiguration[3] },
                    new SimConfiguration() { Sockets = new SocketConfiguration[3] }
                };

                // Groups
                Configuration.Groups = new GroupConfiguration[16];

                // Sixteen groups, each with a ZonesMask of eight 32-bit words (256 bits).
                // CloneGroups, CloneLind and CloneSiren loop over Groups.Length on both models
                // with the same index.
                for (int i = 0; i < 16; i++)
                {
                    // Each group gets its own mask array. CloneGroups copies masks element by
                    // element into the copy's array, so the two models never share one mask
                    // buffer.
                    Configuration.Groups[i] = new GroupConfiguration { ZonesMask = new uint[8] };
                }

                // keyboardGroups
                Configuration.KeyboardGroupMask = new ushort[16];

                // LindGroups
                Configuration.LindGroups = new byte[24];
                // PanelId
                Configuration.PanelId = new byte[6];
                // WirelesZones
                Configuration.WirelessZones = new WirelesZones[48];
                // Zones
                Configuration.Zones = new ZoneConfiguration[144];
                // Each zone gets its own three-element Level array, written through the array
                // index so the buffer lands in the stored element. CloneZone copies the zone's
                // group, type, debounce values, threshold and line type, but not Level.
                for (int i = 0; i < Configuration.Zones.Length; i++)
                    Configuration.Zones[i].Line.Level = new ushort[3];
                // Outs
                Configuration.Outs = new OutConfiguration[28];
                // gprs_Updates
                Configuration.GprsUpdates = new GprsUpdate[2];
                // EnableWirelesZones
                Configuration.EnableWirelesZones = new UInt16[3];
                // ChannelPrior
                Configuration.ChannelPrior = new byte[5];
                // ChannelTout
                Configuration.ChannelTout = new UInt32[5];
                // ArmReadyBypassZoneMask
                Configuration.ArmReadyBypassZoneMask = new UInt32[8];
                // Lancom configuration
                Configuration.Lancom = new LanComConfiguration
                {
                    IPAddres = new byte[4],
                    GW = new byte[4],
                    SubNetMask = new byte[4],
                    PCN1_IP = new byte[4],
                    PCN2_IP = new byte[4],
                    PrimDNS = new byte[4],
                    SecDNS = new byte[4],
                };

                // AdditionalConfiguration - Lun11M3Configuration: пароли, ключи и телефоны групп
                AdditionalConfiguration = new AdditionalLun11M3Configuration
                {
                    GroupPasswords = new GroupPasswords[AdditionalLun11M3Configuration.GroupsCountConst]
                };
                // One freshly created GroupPasswords per slot. The slot count comes from
                // AdditionalLun11M3Configuration.GroupsCountConst, and CloneGroups walks the same
                // length on both proxies.
                for (int i = 0; i < AdditionalConfiguration.GroupPasswords.Length; i++)
                    AdditionalConfiguration.GroupPasswords[i] = GroupPasswords.Create();
                Lun11GroupPasswords = GroupPasswords.Create();

                // ritm_pass
                Configuration.ritmPass = new byte[16];
                // ritmID
                Configuration.ritmID = new byte[4];

                // DozorConfigs
                Configuration.DozorConf = new Lun11MDozorConfig[4];
                // Four camera configurations, each with its own four-byte zone_num. CloneDozor
                // hard-codes both counts as 4, so these sizes and those loops must change
                // together.
                for (int i = 0; i < 4; i++)
                {
                    Configuration.DozorConf[i].cameraEventSettings.zone_num = new byte[4];
                }

                // TKPass
                Configuration.Tk17Configuration.PcnConfig.uDialNumb = new DialNumber[2];

                //Extended Fire
                Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[]
                    {
                        1590,
                        2461,
                        2588,
                        2800,

                    };
                // The EOL2NC table above and this EOL2NO table are fixed four-value defaults
                // written on every construction. No Clone method here copies them, so the copy
                // proxy keeps its own identical defaults.
                Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[]
                    {
                        851,
                        1895,
                        2294,
                        2673,
                    };

                //SessionConfig
                Configuration.SendTestWhenSessionStarted = new byte[2];

                // Sixteen video entries. Each starts with StateMode 255 and its own four-byte
                // zone_num buffer.
                Configuration.CrowVideoConfiguration = new Lun11MCrowVideoModel[16];
                for (int i = 0; i < 16; i++)
                {
                    Configuration.CrowVideoConfiguration[i] = new Lun11MCrowVideoModel { cameraEventSettings = { zone_num = new byte[4] }, StateMode = 255 };
                }

                // Eight MRV8 output entries. CloneOut copies them next to the 28 Outs, using the
                // same three fields.
                Configuration.Mrv8Configurations = new OutConfiguration[8];

                // 48 bytes. CloneAdditional copies exactly 48 with a hard-coded bound.
                Configuration.WLSSensorConfig = new byte[48];
                Configuration.QuickZoneDisable = new byte[16];
                // 192 entries. CloneZone copies two fields of each, bounded by this model's
                // length.
                Configuration.GrifZoneSettings = new GrifZonesSettings[192];
                // All 16 QuickZoneDisable bytes start at 0xFF, unlike the freshly allocated arrays
                // around them, which hold zeros.
                for (int i = 0; i < 16; i++)
                    Configuration.QuickZoneDisable[i] = 0xFF;

                // Two GSM socket sets and one LAN set, each from its own NewSockets call, so no
                // two sets share char buffers. CloneGPRS indexes GsmSockets by SIM index, so its
                // length follows Sims.
                Configuration.GsmSockets = new Lun11M3SocketsIPConfig[2];
                for (int i = 0; i < 2; i++)
                    Configuration.GsmSockets[i] = NewSockets();
                Configuration.LanSockets = NewSockets();
                // The array already exists at this point, so the null-coalescing keeps it. The
                // loop below then gives each entry a new four-byte zone_num, replacing the buffer
                // set in the initializer above, while StateMode keeps 255.
                Configuration.CrowVideoConfiguration = Configuration.CrowVideoConfiguration ?? new Lun11MCrowVideoModel[16];
                for (int i = 0; i < 16; i++)
                    Configuration.CrowVideoConfiguration[i].cameraEventSettings.zone_num = new byte[4];

                // Five phone numbers, five filter words and two balance-check entries. CloneSms
                // loops over each array's own length.
                Configuration.SmsConfig = new SmsConfiguration
                {
                    Phone_numbers = new DialNumber[5],
                    FilterSet = new UInt32[5],
                    CheckBalansCmd = new DialNumber[2]
                };

                // 192 zone texts. CloneZone copies only the txt field of each.
                Configuration.ZoneSms = new TextSms[192];
                // Res00 here, and Res01 to Res04 at the end, are set to 0xFF instead of being left
                // at zero. No Clone method here copies them.
                Configuration.Res00 = 0xFF;
                // Thirty-six on-delay and on-time values, which CloneOut copies element by
                // element.
                Configuration.PmOnDelayTout = new ushort[36];
                Configuration.PmOnTout = new ushort[36];

                // Sixteen auto-arm delays and alarm timeouts. CloneGroups copies them into the
                // copy's own arrays.
                Configuration.autoArmDelay = new ushort[16];
                Configuration.autoArmAlarmTout = new ushort[16];

                // Thirty-six output texts. CloneOut copies the txt of each.
                Configuration.OutsText = new TextSms[36];
                // Six words, which CloneZone copies element by element.
                Configuration.doorBellDisabled = new UInt32[6];
                // A 32-char buffer. CloneAdditional copies it character by character into the
                // copy's buffer, using the source length as the bound.
                Configuration.SntpServer = new char[32];
                // Sixteen schedules, each with seven-element arm and disarm time arrays.
                // CloneGroupStage uses timeArm.Length as the bound for both arrays, so they must
                // keep the same length.
                Configuration.GroupSchedule = new GroupScheduleTime[]
                {
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] },
                    new GroupScheduleTime() { timeDisarm = new UInt16[7], timeArm = new UInt16[7] }
                };

                // Sixteen siren ids and sixteen group masks. CloneWirelessSiren copies both
                // element by element.
                Configuration.WirelessSirens = new WirelessSirenConf { wid = new uint[16], groupMask = new ushort[16] };
                // 48 zone retranslator ids. CloneWireless loops over the copy's length.
                Configuration.WirelessZoneRetranslatorId = new byte[48];
                Configuration.WirelessSirenRetranslatorId = new byte[16];
                // 48 sensor entries. CloneWireless recreates this array if it finds it null.
                Configuration.crowWrlsSensors = new CrowWirelessSensors[48];
                Configuration.WrlsOuts = new WirelessOutConfig[16];

                // Every wireless output text starts as String.Empty rather than null.
                // CloneWirelessOutputs repeats this setup when it finds WrlsOuts null.
                for (int i = 0; i < 16; i++)
                    Configuration.WrlsOuts[i].txt = String.Empty;
                // Three words. CloneWireless copies indexes 0 to 2 by fixed index.
                Configuration.LunAirSensorTamperEnable = new UInt16[3];

                // Sixteen LED group bytes. CloneWirelessSiren recreates the array at this size if
                // it is null.
                Configuration.WirelessSirenLedGroup = new Byte[16];
                Configuration.Res01 = 0xFF;
                Configuration.Res02 = 0xFF;
                Configuration.Res03 = 0xFF;
                Configuration.Res04 = 0xFF;
            }
        }

        /// <summary>
        /// Сокеты ПЦН с пустыми (выделенными) доменными именами
        /// </summary>
        private static Lun11M3SocketsIPConfig NewSockets()
        {
            // Each call allocates new buffers: two PCN domain entries and one video domain entry,
            // each with its own 32-char IP array. Socket sets built by separate calls therefore
            // never share storage.
            var sockets = new Lun11M3SocketsIPConfig
            {
                PCNDomainName = new Lun11M3DomainNameConfig[2],
                VideoDomainName = new Lun11M3DomainNameConfig { IP = new char[32] }
            };
            // The loop writes through the array index, so each stored PCN entry receives its own
            // buffer.
            for (int i = 0; i < sockets.PCNDomainName.Length; i++)
                sockets.PCNDomainName[i].IP = new char[32];
            return sockets;
        }

        #region Zones
        /// <summary>
        /// Zones 0 to 7 pass IsLunZone. From 8 on, each run of ten zones maps to one extender: zone
        /// 8 gives 0, zone 17 gives 0, zone 18 gives 1 and zone 37 gives 2. Integer division
        /// truncates toward zero, so zones 0 to 7 also return 0 (for example (0 − 8) / 10 = 0). The
        /// result only picks an extender once IsLunZone is false.
        /// </summary>
        public static int GetExtenderNumberByZone(int zone)
        {
            return ((zone - 8) / 10);
        }

        /// <summary>
        /// True for zones 0 to 7 inclusive. Negative numbers and numbers from 8 upward give false.
        /// </summary>
        public static bool IsLunZone(int zone)
        {
            return zone >= 0 && zone < 8;
        }
        #endregion


        #region Outs
        /// <summary>
        /// Outputs 0 to 3 pass IsLunOut. From 4 on, each pair maps to one extender: outputs 4 and 5
        /// give 0, output 6 gives 1 and output 11 gives 3. With truncation, outputs 0 to 3 give −2,
        /// −1, −1 and 0, so output 3 yields the same value as output 4. Check IsLunOut first.
        /// </summary>
        public static int GetExtenderNumberByOut(int outNumber)
        {
            return ((outNumber - 4) / 2);
        }
        #endregion

        #region Sirens
        /// <summary>
        /// Dividing by one leaves sirenNumber − 1: siren 1 gives 0 and siren 4 gives 3. Siren 0,
        /// the only one IsLunSiren accepts, gives −1.
        /// </summary>
        public static int GetExtenderNumberBySiren(int sirenNumber)
        {
            return ((sirenNumber - 1) / 1);
        }

        /// <summary>
        /// True for outputs 0 to 3 inclusive. Higher numbers go through GetExtenderNumberByOut.
        /// </summary>
        public static bool IsLunOut(int outNumber)
        {
            return outNumber >= 0 && outNumber < 4;
        }

        /// <summary>
        /// Only siren 0 passes.
        /// </summary>
        public static bool IsLunSiren(int SirenNumber)
        {
            return SirenNumber >= 0 && SirenNumber < 1;
        }
        #endregion

        #region Cloning
        /// <summary>
        /// The only Clone method that calls CreateOriginalModel, so it is the one that brings the
        /// copy proxy into existence. It copies group scalars and zone masks, group passwords, and
        /// auto-arm settings. LindsMask and SirenMask are left to CloneLind and CloneSiren.
        /// </summary>
        public override void CloneGroups()
        {
            CreateOriginalModel();

            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;

            if (newOne == null) return;

            // Loops over this model's groups and indexes the copy's Groups with the same i. Both
            // were built with 16 entries.
            for (int i = 0; i < Configuration.Groups.Length; i++)
            {
                newOne.Configuration.Groups[i].ExtendersMask = Configuration.Groups[i].ExtendersMask;
                newOne.Configuration.Groups[i].KeyboardsMask = Configuration.Groups[i].KeyboardsMask;
                newOne.Configuration.Groups[i].ExitTimeout = Configuration.Groups[i].ExitTimeout;
                newOne.Configuration.Groups[i].EntryTimeout = Configuration.Groups[i].EntryTimeout;
                newOne.Configuration.Groups[i].GroupType = Configuration.Groups[i].GroupType;
                newOne.Configuration.Groups[i].MasterGroupMask = Configuration.Groups[i].MasterGroupMask;
                newOne.Configuration.Groups[i].GroupDepended = Configuration.Groups[i].GroupDepended;
                newOne.Configuration.Groups[i].Griff = Configuration.Groups[i].Griff;

                for (int j = 0; j < Configuration.Groups[i].ZonesMask.Length; j++)
                    newOne.Configuration.Groups[i].ZonesMask[j] = Configuration.Groups[i].ZonesMask[j];
            }
            for (int i = 0; i < AdditionalConfiguration.GroupPasswords.Length; i++)
            {
                var source = AdditionalConfiguration.GroupPasswords[i];
                // Replaces each copy entry with a new GroupPasswords whose arrays come from
                // Array.Clone, so later edits to this proxy's key, password or phone arrays do not
                // reach the copy. A null source array stays null through ?. instead of throwing.
                newOne.AdditionalConfiguration.GroupPasswords[i] = new GroupPasswords
                {
                    AdminPassword = source.AdminPassword,
                    FirePassword = source.FirePassword,
                    IButtonKeys = (uint[])source.IButtonKeys?.Clone(),
                    UserPasswords = (uint[])source.UserPasswords?.Clone(),
                    GroupPhoneNumbers = (ulong[])source.GroupPhoneNumbers?.Clone()
                };
            }

            newOne.Configuration.ProtectedKeyInGroupDisabledBits = Configuration.ProtectedKeyInGroupDisabledBits;
            newOne.Configuration.autoArmGroupMask = Configuration.autoArmGroupMask;

            // Copies the auto-arm values element by element into the copy's own arrays. Both
            // arrays have 16 entries as built.
            for (int i = 0; i < Configuration.autoArmDelay.Length; i++)
            {
                newOne.Configuration.autoArmDelay[i] = Configuration.autoArmDelay[i];
            }
            for (int i = 0; i < Configuration.autoArmAlarmTout.Length; i++)
            {
                newOne.Configuration.autoArmAlarmTout[i] = Configuration.autoArmAlarmTout[i];
            }
        }

        /// <summary>
        /// Does not create the copy and returns at once when there is none. If this model's
        /// GroupSchedule is null, the schedule loop is skipped but scheduleMode is still copied.
        /// </summary>
        public override void CloneGroupStage()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;

            if (newOne == null) return;

            if (Configuration.GroupSchedule != null)
            {
                for (int i = 0; i < Configuration.GroupSchedule.Length; i++)
                {
                    newOne.Configuration.GroupSchedule[i].armDisable = Configuration.GroupSchedule[i].armDisable;
                    newOne.Configuration.GroupSchedule[i].disarmDisable = Configuration.GroupSchedule[i].disarmDisable;
                    newOne.Configuration.GroupSchedule[i].athomeDisable = Configuration.GroupSchedule[i].athomeDisable;

                    // timeArm.Length also bounds the timeDisarm index, and values are copied into
                    // the copy's arrays rather than sharing them.
                    for (int j = 0; j < Configuration.GroupSchedule[i].timeArm.Length; j++)
                    {
                        newOne.Configuration.GroupSchedule[i].timeArm[j] = Configuration.GroupSchedule[i].timeArm[j];
                        newOne.Configuration.GroupSchedule[i].timeDisarm[j] = Configuration.GroupSchedule[i].timeDisarm[j];
                    }
                }
            }

            newOne.Configuration.scheduleMode = Configuration.scheduleMode;
        }

        /// <summary>
        /// Copies panel-wide flags and masks, time sync and DST settings, battery and wiring-delay
        /// values, WLS sensor bytes and the SNTP server name.
        /// </summary>
        public override void CloneAdditional()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;

            if (newOne == null) return;

            newOne.Configuration.MasterPassword = Configuration.MasterPassword;
            newOne.Configuration.EnableRemoteConfig = Configuration.EnableRemoteConfig;
            newOne.Configuration.EnableRemoteConfigUSB = Configuration.EnableRemoteConfigUSB;
            newOne.Configuration.SirenKeyFobAck = Configuration.SirenKeyFobAck;
            newOne.Configuration.OutsAsSirenKeyFobAck = Configuration.OutsAsSirenKeyFobAck;
            newOne.Configuration.KeychAckPM_MRV8 = Configuration.KeychAckPM_MRV8;
            // Sets this proxy's own ConfiguratorCapatibility to 6 and leaves the copy's value as
            // it was, unlike the surrounding lines, which write into newOne.
            Configuration.ConfiguratorCapatibility = 6;
            newOne.Configuration.DisarmGroupMask = Configuration.DisarmGroupMask;
            newOne.Configuration.CommonArmDisableMask = Configuration.CommonArmDisableMask;
            newOne.Configuration.KeyboardAlarmButtonEnableMask = Configuration.KeyboardAlarmButtonEnableMask;
            newOne.Configuration.KeyboardFireButtonEnableMask = Configuration.KeyboardFireButtonEnableMask;
            newOne.Configuration.TimeSyncEnable = Configuration.TimeSyncEnable;
            newOne.Configuration.TimeSyncCorrection = Configuration.TimeSyncCorrection;
            newOne.Configuration.EnableRemotePhoto = Configuration.EnableRemotePhoto;
            newOne.Configuration.DisableJammingSiren = Configuration.DisableJammingSiren;
            newOne.Configuration.ExtenderAKBControlEnable = Configuration.ExtenderAKBControlEnable;
            newOne.Configuration.GSMJammingDetEnable = Configuration.GSMJammingDetEnable;
            newOne.Configuration.alarms_filter_disable = Configuration.alarms_filter_disable;
            newOne.Configuration.alarms_amount = Configuration.alarms_amount;
            // The bound is fixed at 48, matching both arrays as CreateConfiguration builds them.
            for (int i = 0; i < 48; i++)
            {
                newOne.Configuration.WLSSensorConfig[i] = Configuration.WLSSensorConfig[i];
            }
            // Copies only when the source buffer is non-null. It indexes the copy's buffer with
            // the source length; both hold 32 as built.
            if (Configuration.SntpServer != null)
            {
                for (int i = 0; i < Configuration.SntpServer.Length; i++)
                {
                    newOne.Configuration.SntpServer[i] = Configuration.SntpServer[i];
                }
            }
            newOne.Configuration.SntpDisable = Configuration.SntpDisable;
            newOne.Configuration.SntpPort = Configuration.SntpPort;
            newOne.Configuration.KeyboardLoudAlarmDisabledMask = Configuration.KeyboardLoudAlarmDisabledMask;
            newOne.Configuration.DstEnable = Configuration.DstEnable;
            // DST start and end are copied field by field: month, week, day and hour.
            newOne.Configuration.DstStart.Month = Configuration.DstStart.Month;
            newOne.Configuration.DstStart.Week = Configuration.DstStart.Week;
            newOne.Configuration.DstStart.Day = Configuration.DstStart.Day;
            newOne.Configuration.DstStart.Hour = Configuration.DstStart.Hour;
            newOne.Configuration.DstEnd.Month = Configuration.DstEnd.Month;
            newOne.Configuration.DstEnd.Week = Configuration.DstEnd.Week;
            newOne.Configuration.DstEnd.Day = Configuration.DstEnd.Day;
            newOne.Configuration.DstEnd.Hour = Configuration.DstEnd.Hour;
            newOne.Configuration.wireZoneProcessingDelay = Configuration.wireZoneProcessingDelay;
            newOne.Configuration.chargeBoost = Configuration.chargeBoost;
            newOne.Configuration.batteryType = Configuration.batteryType;
            newOne.Configuration.DisableArmWithTroubleConfirmation = Configuration.DisableArmWithTroubleConfirmation;
            newOne.Configuration.wireZoneProcessingDelay2 = Configuration.wireZoneProcessingDelay2;
        }

        public override void CloneFTP()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;

            if (newOne == null) return;

            // Copies only the FTP server name and port.
            newOne.Configuration.Ftp.ServerName = Configuration.Ftp.ServerName;
            newOne.Configuration.Ftp.Port = Configuration.Ftp.Port;
        }

        public override void CloneFire()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;

            if (newOne == null) return;

            // Copies three fire timeouts, the fire settings and DetectFire2.
            newOne.Configuration.FireConfig.ResetTimeout = Configuration.FireConfig.ResetTimeout;
            newOne.Configuration.FireConfig.WaitTimeout = Configuration.FireConfig.WaitTimeout;
            newOne.Configuration.FireConfig.WaitForSecondAlarmTimeout = Configuration.FireConfig.WaitForSecondAlarmTimeout;
            newOne.Configuration.FireConfig.FireSettings = Configuration.FireConfig.FireSettings;
            newOne.Configuration.DetectFire2 = Configuration.DetectFire2;
        }

        /// <summary>
        /// For each SIM, copies IP, port, protocol and settings of three sockets, plus GPRS work
        /// settings, APN credentials, attempt count and confirmation timeout. It then copies the
        /// update profiles' APNs and, per SIM index, the session test flag and domain names.
        /// </summary>
        public override void CloneGPRS()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // Socket indexes 0 to 2 are written out by hand, so each SIM needs at least three
            // sockets, as CreateConfiguration provides.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                newOne.Configuration.Sims[i].Sockets[0].IP = Configuration.Sims[i].Sockets[0].IP;
                newOne.Configuration.Sims[i].Sockets[1].IP = Configuration.Sims[i].Sockets[1].IP;
                newOne.Configuration.Sims[i].Sockets[2].IP = Configuration.Sims[i].Sockets[2].IP;

                newOne.Configuration.Sims[i].Sockets[0].Port = Configuration.Sims[i].Sockets[0].Port;
                newOne.Configuration.Sims[i].Sockets[1].Port = Configuration.Sims[i].Sockets[1].Port;
                newOne.Configuration.Sims[i].Sockets[2].Port = Configuration.Sims[i].Sockets[2].Port;

                newOne.Configuration.Sims[i].Sockets[0].Protocol = Configuration.Sims[i].Sockets[0].Protocol;
                newOne.Configuration.Sims[i].Sockets[1].Protocol = Configuration.Sims[i].Sockets[1].Protocol;
                newOne.Configuration.Sims[i].Sockets[2].Protocol = Configuration.Sims[i].Sockets[2].Protocol;

                newOne.Configuration.Sims[i].Sockets[0].SocketSettings = Configuration.Sims[i].Sockets[0].SocketSettings;
                newOne.Configuration.Sims[i].Sockets[1].SocketSettings = Configuration.Sims[i].Sockets[1].SocketSettings;
                newOne.Configuration.Sims[i].Sockets[2].SocketSettings = Configuration.Sims[i].Sockets[2].SocketSettings;

                newOne.Configuration.Sims[i].GPRS.WorkSettings = Configuration.Sims[i].GPRS.WorkSettings;
                newOne.Configuration.Sims[i].GPRS.Apn.UserName = Configuration.Sims[i].GPRS.Apn.UserName;
                newOne.Configuration.Sims[i].GPRS.Apn.Password = Configuration.Sims[i].GPRS.Apn.Password;
                newOne.Configuration.Sims[i].GPRS.Apn.Name = Configuration.Sims[i].GPRS.Apn.Name;
                newOne.Configuration.Sims[i].GPRS.AttemptCount = Configuration.Sims[i].GPRS.AttemptCount;
                newOne.Configuration.Sims[i].GPRS.ConfirmationTimeout = Configuration.Sims[i].GPRS.ConfirmationTimeout;
            }

            for (int i = 0; i < Configuration.GprsUpdates.Length; i++)
            {
                newOne.Configuration.GprsUpdates[i].Apn.Name = Configuration.GprsUpdates[i].Apn.Name;
                newOne.Configuration.GprsUpdates[i].Apn.UserName = Configuration.GprsUpdates[i].Apn.UserName;
                newOne.Configuration.GprsUpdates[i].Apn.Password = Configuration.GprsUpdates[i].Apn.Password;
            }

            // Reuses the SIM index for SendTestWhenSessionStarted and GsmSockets. Both have two
            // entries, the same as Sims.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                newOne.Configuration.SendTestWhenSessionStarted[i] = Configuration.SendTestWhenSessionStarted[i];

                // These lines assign the IP char-array references rather than copying characters.
                // After this call both models point at the same buffers, and an in-place change to
                // one is visible in the other until either field is reassigned.
                newOne.Configuration.GsmSockets[i].PCNDomainName[0].IP = Configuration.GsmSockets[i].PCNDomainName[0].IP;
                newOne.Configuration.GsmSockets[i].VideoDomainName.IP = Configuration.GsmSockets[i].VideoDomainName.IP;
                newOne.Configuration.GsmSockets[i].PCNDomainName[1].IP = Configuration.GsmSockets[i].PCNDomainName[1].IP;
            }
        }

        public override void CloneCSD()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // Per SIM, copies the CSD channel settings: both PCN and query values, attempt count,
            // acknowledgement timeout and work settings.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                newOne.Configuration.Sims[i].CSD.FirstPCNOrlan = Configuration.Sims[i].CSD.FirstPCNOrlan;
                newOne.Configuration.Sims[i].CSD.SecondPCNOrlan = Configuration.Sims[i].CSD.SecondPCNOrlan;
                newOne.Configuration.Sims[i].CSD.AttemptCount = Configuration.Sims[i].CSD.AttemptCount;
                newOne.Configuration.Sims[i].CSD.AckTimeout = Configuration.Sims[i].CSD.AckTimeout;
                newOne.Configuration.Sims[i].CSD.FirstQueryOrlan = Configuration.Sims[i].CSD.FirstQueryOrlan;
                newOne.Configuration.Sims[i].CSD.SecondQueryOrlan = Configuration.Sims[i].CSD.SecondQueryOrlan;
                newOne.Configuration.Sims[i].CSD.WorkSettings = Configuration.Sims[i].CSD.WorkSettings;
            }
        }

        public override void CloneVoice()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // The same seven fields as CloneCSD, taken from each SIM's Voice settings.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                newOne.Configuration.Sims[i].Voice.FirstPCNOrlan = Configuration.Sims[i].Voice.FirstPCNOrlan;
                newOne.Configuration.Sims[i].Voice.SecondPCNOrlan = Configuration.Sims[i].Voice.SecondPCNOrlan;
                newOne.Configuration.Sims[i].Voice.AttemptCount = Configuration.Sims[i].Voice.AttemptCount;
                newOne.Configuration.Sims[i].Voice.AckTimeout = Configuration.Sims[i].Voice.AckTimeout;
                newOne.Configuration.Sims[i].Voice.FirstQueryOrlan = Configuration.Sims[i].Voice.FirstQueryOrlan;
                newOne.Configuration.Sims[i].Voice.SecondQueryOrlan = Configuration.Sims[i].Voice.SecondQueryOrlan;
                newOne.Configuration.Sims[i].Voice.WorkSettings = Configuration.Sims[i].Voice.WorkSettings;
            }
        }

        public override void CloneSim()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // Copies each SIM's GSMSettings as one value.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                newOne.Configuration.Sims[i].GSMSettings = Configuration.Sims[i].GSMSettings;
            }
        }

        public override void CloneLind()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // Copies the 24 LindGroups bytes element by element, then three enable flags. Each
            // group's LindsMask is copied here and not by CloneGroups.
            for (int i = 0; i < Configuration.LindGroups.Length; i++)
            {
                newOne.Configuration.LindGroups[i] = Configuration.LindGroups[i];
            }
            newOne.Configuration.EnableLind = Configuration.EnableLind;
            newOne.Configuration.EnableTAN = Configuration.EnableTAN;
            newOne.Configuration.EnableTamperTAN = Configuration.EnableTamperTAN;

            for (int i = 0; i < Configuration.Groups.Length; i++)
            {
                newOne.Configuration.Groups[i].LindsMask = Configuration.Groups[i].LindsMask;
            }
        }

        public override void CloneLanCom()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // Copies each address array (IP, gateway, mask, two DNS and two PCN addresses) byte by
            // byte into the copy's own four-byte buffers, so the models keep separate arrays.
            // Ports, retry values and the Wi-Fi settings are plain assignments.
            newOne.Configuration.EnableMON = Configuration.EnableMON;
            newOne.Configuration.Lancom.Enable = Configuration.Lancom.Enable;
            for (int i = 0; i < Configuration.Lancom.IPAddres.Length; i++)
            {
                newOne.Configuration.Lancom.IPAddres[i] = Configuration.Lancom.IPAddres[i];
            }
            for (int i = 0; i < Configuration.Lancom.GW.Length; i++)
            {
                newOne.Configuration.Lancom.GW[i] = Configuration.Lancom.GW[i];
            }
            for (int i = 0; i < Configuration.Lancom.SubNetMask.Length; i++)
            {
                newOne.Configuration.Lancom.SubNetMask[i] = Configuration.Lancom.SubNetMask[i];
            }
            for (int i = 0; i < Configuration.Lancom.PrimDNS.Length; i++)
            {
                newOne.Configuration.Lancom.PrimDNS[i] = Configuration.Lancom.PrimDNS[i];
            }
            for (int i = 0; i < Configuration.Lancom.SecDNS.Length; i++)
            {
                newOne.Configuration.Lancom.SecDNS[i] = Configuration.Lancom.SecDNS[i];
            }
            for (int i = 0; i < Configuration.Lancom.PCN1_IP.Length; i++)
            {
                newOne.Configuration.Lancom.PCN1_IP[i] = Configuration.Lancom.PCN1_IP[i];
            }
            newOne.Configuration.Lancom.PCN1_Port = Configuration.Lancom.PCN1_Port;
            for (int i = 0; i < Configuration.Lancom.PCN2_IP.Length; i++)
            {
                newOne.Configuration.Lancom.PCN2_IP[i] = Configuration.Lancom.PCN2_IP[i];
            }
            newOne.Configuration.Lancom.PCN2_Port = Configuration.Lancom.PCN2_Port;
            newOne.Configuration.Lancom.AttemptConnect = Configuration.Lancom.AttemptConnect;
            newOne.Configuration.Lancom.CountAttempt = Configuration.Lancom.CountAttempt;
            newOne.Configuration.Lancom.WaitAckAnswer = Configuration.Lancom.WaitAckAnswer;

            newOne.Configuration.WifiConfig.APN = Configuration.WifiConfig.APN;
            newOne.Configuration.WifiConfig.Password = Configuration.WifiConfig.Password;
            newOne.Configuration.WifiConfig.Enable = Configuration.WifiConfig.Enable;
            newOne.Configuration.WifiConfig.Uart = Configuration.WifiConfig.Uart;
        }

        public override void ClonePCN()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // Copies the five channel priorities and five channel timeouts, the per-SIM test
            // timeouts for voice, GPRS and CSD, the LAN test timeout, the six PanelId bytes,
            // several channel-rotation and SIM-return settings, and the ritm id and password
            // bytes.
            for (int i = 0; i < Configuration.ChannelPrior.Length; i++)
            {
                newOne.Configuration.ChannelPrior[i] = Configuration.ChannelPrior[i];
            }

            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                newOne.Configuration.Sims[i].Voice.TestTimeout = Configuration.Sims[i].Voice.TestTimeout;
                newOne.Configuration.Sims[i].GPRS.TestTimeout = Configuration.Sims[i].GPRS.TestTimeout;
                newOne.Configuration.Sims[i].CSD.TestTimeout = Configuration.Sims[i].CSD.TestTimeout;
            }

            for (int i = 0; i < Configuration.ChannelTout.Length; i++)
            {
                newOne.Configuration.ChannelTout[i] = Configuration.ChannelTout[i];
            }
            newOne.Configuration.Lancom.TestTimeout = Configuration.Lancom.TestTimeout;

            for (int i = 0; i < Configuration.PanelId.Length; i++)
            {
                newOne.Configuration.PanelId[i] = Configuration.PanelId[i];
            }

            newOne.Configuration.ritm_enable = Configuration.ritm_enable;
            newOne.Configuration.InactSimTestTout = Configuration.InactSimTestTout;
            newOne.Configuration.MainSimBackTout = Configuration.MainSimBackTout;
            newOne.Configuration.AltTestingModeEnable = Configuration.AltTestingModeEnable;
            newOne.Configuration.ChanIterationRule = Configuration.ChanIterationRule;
            newOne.Configuration.MainSimAutoreturnReturn = Configuration.MainSimAutoreturnReturn;
            newOne.Configuration.WebPcnModeEnable = Configuration.WebPcnModeEnable;
            // This loop and the next are bounded by the copy's array lengths (4 and 16) rather
            // than the source's. Both lengths come from CreateConfiguration.
            for (int i = 0; i < newOne.Configuration.ritmID.Length; i++)
            {
                newOne.Configuration.ritmID[i] = Configuration.ritmID[i];
            }

            for (int i = 0; i < newOne.Configuration.ritmPass.Length; i++)
            {
                newOne.Configuration.ritmPass[i] = Configuration.ritmPass[i];
            }

            newOne.Configuration.locked_voice_disable = Configuration.locked_voice_disable;
            newOne.Configuration.keepConnection = Configuration.keepConnection;
        }

        public override void CloneKeyboard()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // Copies the 16 keyboard group masks element by element, then the keyboard enable and
            // behaviour flags.
            for (int i = 0; i < Configuration.KeyboardGroupMask.Length; i++)
            {
                newOne.Configuration.KeyboardGroupMask[i] = Configuration.KeyboardGroupMask[i];
            }
            newOne.Configuration.EnableTamper = Configuration.EnableTamper;
            newOne.Configuration.EnableKeyboard = Configuration.EnableKeyboard;
            newOne.Configuration.EnableLind120 = Configuration.EnableLind120;
            newOne.Configuration.TroublesSoundLind9MEnabled = Configuration.TroublesSoundLind9MEnabled;
            newOne.Configuration.KeyboardSirenDisabled = Configuration.KeyboardSirenDisabled;
            newOne.Configuration.KeyboardMedicalButtonEnable = Configuration.KeyboardMedicalButtonEnable;
            newOne.Configuration.keyboards_alarms_memory_disable = Configuration.keyboards_alarms_memory_disable;
            newOne.Configuration.quick_arm_disable = Configuration.quick_arm_disable;
        }

        public override void CloneSiren()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // Copies both siren timeouts and each group's SirenMask, which CloneGroups does not
            // copy, then three siren-related flags.
            newOne.Configuration.SirenTimeouts.Secure = Configuration.SirenTimeouts.Secure;
            newOne.Configuration.SirenTimeouts.Fire = Configuration.SirenTimeouts.Fire;

            for (int i = 0; i < Configuration.Groups.Length; i++)
                newOne.Configuration.Groups[i].SirenMask = Configuration.Groups[i].SirenMask;

            newOne.Configuration.BellControlEnable = Configuration.BellControlEnable;
            newOne.Configuration.ZoneNextAlarmDelay = Configuration.ZoneNextAlarmDelay;
            newOne.Configuration.SirenArmAck = Configuration.SirenArmAck;
        }

        public override void CloneWirelessSystem()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null)
            {
            }
        }

        public override void CloneWireless()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // Copies the 48 wireless zones, three fields each, into the copy's existing entries.
            for (int i = 0; i < Configuration.WirelessZones.Length; i++)
            {
                newOne.Configuration.WirelessZones[i].Group = Configuration.WirelessZones[i].Group;
                newOne.Configuration.WirelessZones[i].SensorId = Configuration.WirelessZones[i].SensorId;
                newOne.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob = Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob;
            }

            for (int i = 0; i < Configuration.ArmReadyBypassZoneMask.Length; i++)
            {
                newOne.Configuration.ArmReadyBypassZoneMask[i] = Configuration.ArmReadyBypassZoneMask[i];
            }
            newOne.Configuration.TestTimeoutWrlsConnect = Configuration.TestTimeoutWrlsConnect;
            newOne.Configuration.WirelessZonesRecieverType = Configuration.WirelessZonesRecieverType;
            // EnableWirelesZones is assigned as an array reference, so afterwards both models
            // share one three-element array. ArmReadyBypassZoneMask just above is copied element
            // by element instead.
            newOne.Configuration.EnableWirelesZones = Configuration.EnableWirelesZones;
            newOne.Configuration.SendInterferenceCode = Configuration.SendInterferenceCode;
            newOne.Configuration.Rielta_key = Configuration.Rielta_key;
            newOne.Configuration.Rielta_network = Configuration.Rielta_network;
            newOne.Configuration.Rielta_user_conf_on = Configuration.Rielta_user_conf_on;
            for (int i = 0; i < newOne.Configuration.WirelessZoneRetranslatorId.Length; i++)
            {
                newOne.Configuration.WirelessZoneRetranslatorId[i] = Configuration.WirelessZoneRetranslatorId[i];
            }
            // If this model's array has been set to null, it is recreated with 48 default entries
            // before copying. The call then changes this proxy as well as the copy, and the copy's
            // own array must already exist.
            if (Configuration.crowWrlsSensors == null)
                Configuration.crowWrlsSensors = new CrowWirelessSensors[48];

            for (int i = 0; i < Configuration.crowWrlsSensors.Length; i++)
            {
                // Each sensor entry is assigned whole rather than field by field.
                newOne.Configuration.crowWrlsSensors[i] = Configuration.crowWrlsSensors[i];
            }
            newOne.Configuration.crowWirelessSensorsExtSettingsEnable = Configuration.crowWirelessSensorsExtSettingsEnable;
            
            newOne.Configuration.keyfobAlarmButtonEnabled = Configuration.keyfobAlarmButtonEnabled;
            newOne.Configuration.LunAirOutsEnergySaveModeDisable = Configuration.LunAirOutsEnergySaveModeDisable;
            newOne.Configuration.LunAirDoubleAlarm = Configuration.LunAirDoubleAlarm;
            // Same lazy recreation for the tamper array. Its three entries are then copied by
            // fixed index.
            if (Configuration.LunAirSensorTamperEnable == null)
                Configuration.LunAirSensorTamperEnable = new UInt16[3];
            newOne.Configuration.LunAirSensorTamperEnable[0] = Configuration.LunAirSensorTamperEnable[0];
            newOne.Configuration.LunAirSensorTamperEnable[1] = Configuration.LunAirSensorTamperEnable[1];
            newOne.Configuration.LunAirSensorTamperEnable[2] = Configuration.LunAirSensorTamperEnable[2];
            newOne.Configuration.LunAirSensorLedsEnable = Configuration.LunAirSensorLedsEnable;
        }

        public override void CloneWirelessSiren()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // wid and groupMask are each copied only when non-null, bounded by this model's
            // lengths. The retranslator ids further down are bounded by the copy's length.
            if (Configuration.WirelessSirens.wid != null)
            {
                for (int i = 0; i < Configuration.WirelessSirens.wid.Length; i++)
                {
                    newOne.Configuration.WirelessSirens.wid[i] = Configuration.WirelessSirens.wid[i];
                }
            }
            if (Configuration.WirelessSirens.groupMask != null)
            {
                for (int i = 0; i < Configuration.WirelessSirens.groupMask.Length; i++)
                {
                    newOne.Configuration.WirelessSirens.groupMask[i] = Configuration.WirelessSirens.groupMask[i];
                }
            }
            newOne.Configuration.WirelessSirens.enabledMask = Configuration.WirelessSirens.enabledMask;
            newOne.Configuration.WirelessSirens.armAckEnabled = Configuration.WirelessSirens.armAckEnabled;
            for (int i = 0; i < newOne.Configuration.WirelessSirenRetranslatorId.Length; i++)
            {
                newOne.Configuration.WirelessSirenRetranslatorId[i] = Configuration.WirelessSirenRetranslatorId[i];
            }
            newOne.Configuration.WirelessSirenArmAck = Configuration.WirelessSirenArmAck;
            newOne.Configuration.LunAirSirenTamperEnable = Configuration.LunAirSirenTamperEnable;
            newOne.Configuration.LunAirSirenLightEnable = Configuration.LunAirSirenLightEnable;

            // Recreated at 16 bytes if null, so the loop below always has a source array.
            if (Configuration.WirelessSirenLedGroup == null)
                Configuration.WirelessSirenLedGroup = new byte[16];
            for (int i = 0; i < Configuration.WirelessSirenLedGroup.Length; i++)
            {
                newOne.Configuration.WirelessSirenLedGroup[i] = Configuration.WirelessSirenLedGroup[i];
            }
        }

        public override void CloneWirelessOutputs()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            newOne.Configuration.WirelessOutDisabledMask = Configuration.WirelessOutDisabledMask;

            // A null WrlsOuts on this model is rebuilt exactly as CreateConfiguration builds it,
            // with 16 entries and empty texts, before eight fields of each entry are copied.
            if (Configuration.WrlsOuts == null)
            {
                Configuration.WrlsOuts = new WirelessOutConfig[16];
                for (int i = 0; i < 16; i++)
                    Configuration.WrlsOuts[i].txt = String.Empty;
            }

            for (int i = 0; i < Configuration.WrlsOuts.Length; i++)
            {
                newOne.Configuration.WrlsOuts[i].wid = Configuration.WrlsOuts[i].wid;
                newOne.Configuration.WrlsOuts[i].RetranslatorId = Configuration.WrlsOuts[i].RetranslatorId;
                newOne.Configuration.WrlsOuts[i].type = Configuration.WrlsOuts[i].type;
                newOne.Configuration.WrlsOuts[i].group_mask = Configuration.WrlsOuts[i].group_mask;
                newOne.Configuration.WrlsOuts[i].zone = Configuration.WrlsOuts[i].zone;
                newOne.Configuration.WrlsOuts[i].OnDelayTout = Configuration.WrlsOuts[i].OnDelayTout;
                newOne.Configuration.WrlsOuts[i].OnTout = Configuration.WrlsOuts[i].OnTout;
                newOne.Configuration.WrlsOuts[i].txt = Configuration.WrlsOuts[i].txt;  
            }
            newOne.Configuration.WirelessOutArmAckDisabled = Configuration.WirelessOutArmAckDisabled;
        }

        public override void CloneOut()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // For both the 28 Outs and the 8 MRV8 entries, only Type, GroupMask and Zone are
            // copied. The 36-entry timing arrays and output texts follow element by element.
            for (int i = 0; i < Configuration.Outs.Length; i++)
            {
                newOne.Configuration.Outs[i].Type = Configuration.Outs[i].Type;
                newOne.Configuration.Outs[i].GroupMask = Configuration.Outs[i].GroupMask;
                newOne.Configuration.Outs[i].Zone = Configuration.Outs[i].Zone;
            }

            for (int i = 0; i < Configuration.Mrv8Configurations.Length; i++)
            {
                newOne.Configuration.Mrv8Configurations[i].Type = Configuration.Mrv8Configurations[i].Type;
                newOne.Configuration.Mrv8Configurations[i].GroupMask = Configuration.Mrv8Configurations[i].GroupMask;
                newOne.Configuration.Mrv8Configurations[i].Zone = Configuration.Mrv8Configurations[i].Zone;
            }

            for (int i = 0; i < Configuration.PmOnDelayTout.Length; i++)
            {
                newOne.Configuration.PmOnDelayTout[i] = Configuration.PmOnDelayTout[i];
            }

            for (int i = 0; i < Configuration.PmOnTout.Length; i++)
            {
                newOne.Configuration.PmOnTout[i] = Configuration.PmOnTout[i];
            }

            for (int i = 0; i < Configuration.OutsText.Length; i++)
            {
                newOne.Configuration.OutsText[i].txt = Configuration.OutsText[i].txt;
            }

            newOne.Configuration.PmSirenArmAck = Configuration.PmSirenArmAck;
            newOne.Configuration.MRV8SirenArmAck = Configuration.MRV8SirenArmAck;
        }

        public override void CloneZone()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // Copies a zone's fields only while its flag is still true.
            for (int i = 0; i < Configuration.Zones.Length; i++)
            {
                if (!IsNewZones[i].IsNew)
                    continue;

                newOne.Configuration.Zones[i].Group = Configuration.Zones[i].Group;
                newOne.Configuration.Zones[i].ZoneType = Configuration.Zones[i].ZoneType;
                newOne.Configuration.Zones[i].Line.DebounceValue = Configuration.Zones[i].Line.DebounceValue;
                newOne.Configuration.Zones[i].Line.ReturnToNormaDebounce = Configuration.Zones[i].Line.ReturnToNormaDebounce;
                newOne.Configuration.Zones[i].Line.Treshold = Configuration.Zones[i].Line.Treshold;
                newOne.Configuration.Zones[i].Line.Type = Configuration.Zones[i].Line.Type;

                // After a zone is copied, its flag is cleared on both proxies, so a later call
                // skips that zone even if this model's zone has changed since. For example, the
                // first call copies all 144 zones and clears every flag; a second call then copies
                // no per-zone fields while all flags remain false.
                newOne.IsNewZones[i] = new NorbeRex.Lun11Mod5.Model.IsNewZone(false);
                IsNewZones[i].IsNew = false;
            }

            // Everything from here on is copied on every call, whatever the flags say.
            newOne.Configuration.EnableExtender = Configuration.EnableExtender;

            for (int i = 0; i < Configuration.QuickZoneDisable.Length; i++)
            {
                newOne.Configuration.QuickZoneDisable[i] = Configuration.QuickZoneDisable[i];
            }

            for (int i = 0; i < Configuration.GrifZoneSettings.Length; i++)
            {
                newOne.Configuration.GrifZoneSettings[i].TimeToPush = Configuration.GrifZoneSettings[i].TimeToPush;
                newOne.Configuration.GrifZoneSettings[i].TimeToBeep = Configuration.GrifZoneSettings[i].TimeToBeep;
            }

            for (int i = 0; i < Configuration.ZoneSms.Length; i++)
            {
                newOne.Configuration.ZoneSms[i].txt = Configuration.ZoneSms[i].txt;
            }

            for (int i = 0; i < Configuration.doorBellDisabled.Length; i++)
            {
                newOne.Configuration.doorBellDisabled[i] = Configuration.doorBellDisabled[i];
            }
        }

        public override void CloneExtenders()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // EnableExtender is also copied by CloneZone. Either call leaves the copy with the
            // same value.
            newOne.Configuration.ExtendersType = Configuration.ExtendersType;
            newOne.Configuration.EnableExtender = Configuration.EnableExtender;
        }

        public override void CloneDozor()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            newOne.Configuration.DozorEnable = Configuration.DozorEnable;
            newOne.Configuration.SendImageOnAlarmButton = Configuration.SendImageOnAlarmButton;

            // The bound is fixed at 4 cameras. Each zone_num byte is copied into the copy's own
            // buffer, so those buffers stay separate.
            for (int i = 0; i < 4; i++)
            {
                newOne.Configuration.DozorConf[i].amount_photo = Configuration.DozorConf[i].amount_photo;
                newOne.Configuration.DozorConf[i].memory_on_camera = Configuration.DozorConf[i].memory_on_camera;
                newOne.Configuration.DozorConf[i].timer_do_photo = Configuration.DozorConf[i].timer_do_photo;
                newOne.Configuration.DozorConf[i].CameraSettings = Configuration.DozorConf[i].CameraSettings;

                newOne.Configuration.DozorConf[i].cameraEventSettings.group_mask = Configuration.DozorConf[i].cameraEventSettings.group_mask;
                newOne.Configuration.DozorConf[i].cameraEventSettings.SettingsEvent = Configuration.DozorConf[i].cameraEventSettings.SettingsEvent;
                for (int j = 0; j < 4; j++)
                {
                    newOne.Configuration.DozorConf[i].cameraEventSettings.zone_num[j] = Configuration.DozorConf[i].cameraEventSettings.zone_num[j];
                }
            }
            // The 16 video entries are assigned whole, with the bound fixed at 16.
            for (int i = 0; i < 16; i++)
                newOne.Configuration.CrowVideoConfiguration[i] = Configuration.CrowVideoConfiguration[i];
        }

        public override void CloneTK()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;

            if (newOne == null) return;

            // Copies the TK enable flag, timing values and dialing parameters. The two dial
            // numbers are written at fixed indexes 0 and 1, matching the two entries
            // CreateConfiguration allocates.
            newOne.Configuration.Tk17Configuration.enabled = Configuration.Tk17Configuration.enabled;
            newOne.Configuration.Tk17Configuration.firstTestDelay = Configuration.Tk17Configuration.firstTestDelay;
            newOne.Configuration.Tk17Configuration.test_tout = Configuration.Tk17Configuration.test_tout;
            newOne.Configuration.Tk17Configuration.PcnConfig.uDialAttempt = Configuration.Tk17Configuration.PcnConfig.uDialAttempt;
            newOne.Configuration.Tk17Configuration.PcnConfig.uKissOffAttempt = Configuration.Tk17Configuration.PcnConfig.uKissOffAttempt;
            newOne.Configuration.Tk17Configuration.PcnConfig.uLossConnectTout = Configuration.Tk17Configuration.PcnConfig.uLossConnectTout;
            newOne.Configuration.Tk17Configuration.PcnConfig.uPauseTout = Configuration.Tk17Configuration.PcnConfig.uPauseTout;
            newOne.Configuration.Tk17Configuration.PcnConfig.uWaitHandshake = Configuration.Tk17Configuration.PcnConfig.uWaitHandshake;
            newOne.Configuration.Tk17Configuration.PcnConfig.uWaitKissOff = Configuration.Tk17Configuration.PcnConfig.uWaitKissOff;
            newOne.Configuration.Tk17Configuration.PcnConfig.uWaitPreDial = Configuration.Tk17Configuration.PcnConfig.uWaitPreDial;
            newOne.Configuration.Tk17Configuration.PcnConfig.uDialNumb[0].NumberForDial = Configuration.Tk17Configuration.PcnConfig.uDialNumb[0].NumberForDial;
            newOne.Configuration.Tk17Configuration.PcnConfig.uDialNumb[1].NumberForDial = Configuration.Tk17Configuration.PcnConfig.uDialNumb[1].NumberForDial;
            newOne.Configuration.Tk17Configuration.PcnConfig.CallSettings = Configuration.Tk17Configuration.PcnConfig.CallSettings;
        }

        public override void CloneSms()
        {
            Lun11M3ConfigurationProxy newOne = OriginalLunConfigurationProxy as Lun11M3ConfigurationProxy;
            if (newOne == null) return;

            // Each SMS array is copied element by element, bounded by this model's length: five
            // filters, five phone numbers and two balance commands. The scalar SMS settings
            // follow.
            for (int i = 0; i < Configuration.SmsConfig.FilterSet.Length; i++)
            {
                newOne.Configuration.SmsConfig.FilterSet[i] = Configuration.SmsConfig.FilterSet[i];
            }
            for (int i = 0; i < Configuration.SmsConfig.Phone_numbers.Length; i++)
            {
                newOne.Configuration.SmsConfig.Phone_numbers[i].NumberForDial = Configuration.SmsConfig.Phone_numbers[i].NumberForDial;
            }
            for (int i = 0; i < Configuration.SmsConfig.CheckBalansCmd.Length; i++)
            {
                newOne.Configuration.SmsConfig.CheckBalansCmd[i].NumberForDial = Configuration.SmsConfig.CheckBalansCmd[i].NumberForDial;
            }
            newOne.Configuration.SmsConfig.PhoneEnableBits = Configuration.SmsConfig.PhoneEnableBits;
            newOne.Configuration.SmsConfig.SmsTestTout = Configuration.SmsConfig.SmsTestTout;
            newOne.Configuration.SmsConfig.lowerLimitBalance = Configuration.SmsConfig.lowerLimitBalance;
            newOne.Configuration.SmsConfig.CallToOwnerBits = Configuration.SmsConfig.CallToOwnerBits;
            newOne.Configuration.SmsConfig.CallOnlyOnAlarmBits = Configuration.SmsConfig.CallOnlyOnAlarmBits;

        }

        public override void CloneRemoteConfig()
        {


        }

        public override void CloneRemoteUpdate()
        {

        }


        public override void CloneKeysPasswords()
        {

        }
        #endregion
    }
}
