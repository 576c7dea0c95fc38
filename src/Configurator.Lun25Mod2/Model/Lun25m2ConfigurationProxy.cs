/*
 * Keeps an editable panel configuration plus a second proxy of the same type, and copies chosen
 * sections from the editable model into that second proxy one section at a time. The constructor
 * allocates every array and nested table the copy methods index, so the sizes fixed in
 * CreateConfiguration keep the later loops in range on both proxies. CloneGroups is the only
 * method that creates the second proxy, through CreateOriginalModel. The other copying methods
 * return early while OriginalLunConfigurationProxy is null or of another type, so CloneGroups must
 * run first unless the base class sets that property. Zone copying is gated by the IsNewZones
 * flags, which start true and are cleared on both proxies once a zone is copied. Static helpers
 * map zone and out indices to the panel itself or to an extender.
 */
namespace NorbeRex.Lun25Mod2.Model
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The lun 25m 2 configuration proxy.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Lun25m2ConfigurationProxy : BaseLun25m2ConfigurationProxy
    {
        /// <summary>
        /// The configuration.
        /// </summary>
        public Lun25m2Configuration Configuration = null;

        /// <summary>
        /// The additional configuration.
        /// </summary>
        public AdditionalLun25m2Configuration AdditionalConfiguration = null;

        /// <summary>
        /// The Passwords configuration.
        /// </summary>
        public AdditionalLun25m2Configuration Lun25GroupPasswords = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="Lun25m2ConfigurationProxy"/> class.
        /// </summary>
        public Lun25m2ConfigurationProxy()
        {
            // Builds the whole configuration tree before anything else. Most copy loops below take
            // this proxy's array lengths and use them to index the matching arrays of the second
            // proxy. That works because both proxies are built by this same constructor and so get
            // the same sizes.
            CreateConfiguration();
            // Gives one flag per wired zone, all set to true. As a result, the first CloneZone
            // call after construction copies every wired zone.
            InitializedIsNewZonesFlag();
        }
        
        /// <summary>
        /// Creates the original model.
        /// </summary>
        protected void CreateOriginalModel()
        {
            // Keeps an existing second proxy and creates one only when the property is null. The
            // new proxy runs its own constructor, which calls CreateConfiguration and sets the
            // zone flags but never calls CreateOriginalModel. So creating it does not start a
            // chain of further proxies.
            this.OriginalLunConfigurationProxy = this.OriginalLunConfigurationProxy ?? (this.OriginalLunConfigurationProxy = new Lun25m2ConfigurationProxy());
        }
        
        /// <summary>
        /// Initializeds the is new zones flag.
        /// </summary>
        protected void InitializedIsNewZonesFlag()
        {
            // Sized by ZonesCountConst, the same count used for Configuration.Zones. CloneZone
            // indexes this array and Zones with one index, so the two counts must stay equal.
            this.IsNewZones = new IsNewZone[Lun25m2Configuration.ZonesCountConst];

            for (int i = 0; i < this.IsNewZones.Length; i++)
            {
                // true means the zone has not been copied to the second proxy yet. CloneZone
                // copies only flagged zones and then sets the flag to false.
                this.IsNewZones[i] = new IsNewZone(true);
            }
        }

        /// <summary>
        /// Creates the lun 25m 2 configuration.
        /// </summary>
        protected void CreateLun25m2Configuration()
        {
	        // Always assigns a fresh configuration with its array members unset.
	        // CreateConfiguration fills those members in right after this call.
	        Configuration = new Lun25m2Configuration();
        }
        
        /// <summary>
        /// Creates the configuration.
        /// </summary>
        protected void CreateConfiguration()
        {
			// Must run before the assignments below. Every one of them writes into members of
			// Configuration and needs an instance to exist.
			CreateLun25m2Configuration();

            if (Configuration == null)
            {
                return;
            }

            // Creates two SIM entries. CloneGPRS, CloneVoice, CloneSim and ClonePCN all loop over
            // Sims.Length. CloneGPRS also indexes SendTestWhenSessionStarted and GsmSockets with
            // the SIM index, so all three arrays must keep a length of two.
            Configuration.Sims = new SimConfiguration[] {
                new SimConfiguration
                {
                    // CloneGPRS reads sockets 0, 1 and 2 of each SIM by literal index. Each SIM
                    // therefore needs at least three socket slots.
                    Sockets = new SocketConfiguration[3],
                },
                new SimConfiguration
                {
                    Sockets = new SocketConfiguration[3],
                }
            };

            // Allocates five phone numbers, five filter words and two balance-check commands.
            // CloneSms copies each of these arrays using this proxy's length, so the second
            // proxy's arrays must be at least as long.
            Configuration.SmsConfig = new SmsConfiguration
            {
                Phone_numbers = new DialNumber[5],
                FilterSet = new uint[5],
                CheckBalansCmd = new DialNumber[2],
            };

            // Sized by GroupsCountConst. CloneGroups and CloneLind walk Groups.Length entries, and
            // the group description table below uses the same count.
            Configuration.Groups = new GroupConfiguration[Lun25m2Configuration.GroupsCountConst];
            // Allocates three Lind group bytes, two TAN device bytes and a six-byte panel id.
            // CloneLind and ClonePCN copy these byte by byte using the lengths set here.
            Configuration.LindGroups = new byte[3];
            Configuration.TanDevice = new byte[2];
            Configuration.PanelId = new byte[6];
                    
	        // Wireless zones and their per-zone sensor configuration bytes share
	        // WirelessZonesCountConst. CloneAdditional copies a fixed 30 entries of WLSSensorConf,
	        // so this count must be at least 30.
	        Configuration.WirelessZones = new WirelesZone[Lun25m2Configuration.WirelessZonesCountConst];
	        Configuration.WLSSensorConf = new byte[Lun25m2Configuration.WirelessZonesCountConst];

	        // Wired zones use ZonesCountConst, the same count as IsNewZones. Keyboard zones and
	        // outs each have their own count constant. CloneZone and CloneOut loop over these
	        // arrays in full.
	        Configuration.Zones = new ZoneConfiguration[Lun25m2Configuration.ZonesCountConst];
	        Configuration.KeyboardZones = new ZoneConfiguration[Lun25m2Configuration.KeyboardZonesCountConst];
	        Configuration.Outs = new OutConfiguration[Lun25m2Configuration.OutsCountConst];
	        // Two GPRS update entries. CloneGPRS copies each entry's APN name, user name and
	        // password.
	        Configuration.GprsUpdates = new GprsUpdate[2];
  
            // Three words. CloneWireless gives the second proxy an Array.Clone copy of this array
            // rather than writing into that proxy's own array.
            Configuration.EnableWirelesZones = new ushort[3];
            // ChannelPrior is five bytes, copied by ClonePCN. SendTestWhenSessionStarted has one
            // entry per SIM, two in total.
            Configuration.ChannelPrior = new byte[5];
            Configuration.SendTestWhenSessionStarted = new byte[2];
            // Address, gateway and mask are four bytes each. There are two PCN domain entries,
            // which CloneWifi reads at indices 0 and 1.
            Configuration.Wifi = new WifiConfiguration
                                 {
                                     IPAddres = new byte[4],
                                     GW = new byte[4],
                                     SubNetMask = new byte[4],
                                     PCNDomainName =
                                         new Lun25DomainNameConfig[2]
                                 };

            // Only groups 0 and 1 get a two-word ZonesMask here. CloneGroups copies ZonesMask word
            // by word, using this proxy's mask length for each group it visits.
            for (int i = 0; i < 2; i++)
            {
                Configuration.Groups[i] = new GroupConfiguration
                {
                    ZonesMask = new uint[2],
                };
            }

            // Default levels for the two extended fire line modes. CloneAdditional writes these
            // same four values back into this proxy each time it runs, so changes made to these
            // arrays do not outlast that call.
            Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[]
                                  {
                                      2069, 3201, 3366, 3643,
                                  };

            Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[]
                                  {
                                      1107, 2464, 2984, 3477,
                                  };

            // Empty password tables: 256 user slots plus two words each for the admin and fire
            // passwords. CloneGroups copies all 256 slots and both words, and rebuilds this object
            // with the same sizes when strUser is null.
            AdditionalConfiguration = new AdditionalLun25m2Configuration
                                      {
                                          GroupPass = new GroupPasswords
                                                      {
                                                          strUser = new User[256],
                                                          AdminPassword = new uint[2],
                                                          FirePassword = new uint[2]
                                                      }
                                      };

            // the key table read from the panel (LoadFromKeysConfigurationDto) has the same layout
            Lun25GroupPasswords = new AdditionalLun25m2Configuration
                                  {
                                      GroupPass = new GroupPasswords { strUser = new User[256], AdminPassword = new uint[2], FirePassword = new uint[2] }
                                  };

            // Two GSM socket entries, one per SIM. Each has two PCN domain names, which CloneGPRS
            // copies at indices 0 and 1.
            Configuration.GsmSockets = new SocketsIPConfig[2];
            for (int j = 0; j < 2; j++)
            {

                // Each of the two entries gets its own two-slot domain name array.
                Configuration.GsmSockets[j].PCNDomainName = new DomainNameConfig[2];
            }

            // Two words that CloneZone copies without first checking for null. OutsText holds one
            // text per out and is copied by CloneOut.
            Configuration.doorBellDisabled = new uint[2];
            Configuration.OutsText = new TextSms[Lun25m2Configuration.OutsCountConst];

            // Sixteen wireless siren ids. CloneSiren and CloneWirelessSiren both copy them along
            // with the enable and arm acknowledgement settings.
            Configuration.WirelessSirens = new WirelessSirenConf
                                           {
                                               wid = new uint[16]
                                           };
            
            // A 32-character buffer. CloneAdditional copies it character by character using this
            // proxy's length.
            Configuration.SntpServer = new char[32];
                    // 25 mod2
            Configuration.GroupSchedule =
                new GroupScheduleTime[]
                {
                    new GroupScheduleTime
                    {
                        // Each of the two schedule entries holds seven arm times and seven disarm
                        // times.
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7],
                    },
                    new GroupScheduleTime
                    {
                        timeDisarm = new ushort[7],
                        timeArm = new ushort[7],
                    },
                };
                        
            // Retranslator ids, one per wireless zone and one per wireless siren. CloneWireless
            // copies both arrays in full.
            Configuration.WirelessZoneRetranslatorId = new byte[Lun25m2Configuration.WirelessZonesCountConst];
            Configuration.WirelessSirenRetranslatorId = new byte[Lun25m2Configuration.WirelessSirensCountConst];

            // One Crow sensor entry per wireless zone. CloneWireless copies each entry as a whole
            // element.
            Configuration.crowWrlsSensors = new CrowWirelessSensors[Lun25m2Configuration.WirelessZonesCountConst];
                        
            // A 40-byte panel name copied by CloneSms, and an eight-byte key copied by
            // CloneAdditional.
            Configuration.panelName = new byte[40];
            Configuration.secretIButtonKey = new byte[8];
            
            // Description tables sized by the zone, group and SMS message counts. The user
            // description table has 256 slots, matching the 256 user password slots.
            Configuration.DescriptionZone = new TextDescriptionZone[Lun25m2Configuration.DescriptionZoneCountConst];
            Configuration.DescriptionGroup = new TextDescriptionGroup[Lun25m2Configuration.GroupsCountConst];
            Configuration.SmsMessage = new TextSmsMessage[Lun25m2Configuration.SmsMessageCountConst];
            // Each SMS message text gets its own 40-byte buffer.
            for (int i = 0; i < Configuration.SmsMessage.Length; i++)
                Configuration.SmsMessage[i].txt = new byte[40];
            Configuration.DescriptionUser = new TextDescriptionUser[256];
            
            // Per-out delay and on-time values. CloneOut copies them and rebuilds either array
            // with this size when it is null.
            Configuration.PmOnDelayTout = new ushort[Lun25m2Configuration.OutsCountConst];
            Configuration.PmOnTout = new ushort[Lun25m2Configuration.OutsCountConst];

            // The loop below fills text buffers only for indices 0 to 15, so
            // WirelessOutsCountConst must be at least 16. CloneWirelessOutputs rebuilds a missing
            // array the same way.
            Configuration.WrlsOuts = new WirelessOutConfig[Lun25m2Configuration.WirelessOutsCountConst];

            for (int i = 0; i < 16; i++)
            {
                Configuration.WrlsOuts[i].txt = new byte[40];
            }

            // Primary and secondary DNS addresses, four bytes each, copied by CloneWifi.
            Configuration.PrimDns = new byte[4];
            Configuration.SecDns = new byte[4];

            // One LED group byte per wireless siren, copied by CloneWirelessSiren.
            Configuration.WirelessSirenLedGroup = new byte[Lun25m2Configuration.WirelessSirensCountConst];
        }
        
        /// <summary>
        /// Return true if zone from lun panel, else false.
        /// </summary>
        /// <param name="zone">Zone index</param>
        /// <returns>True if zone from lun panel</returns>
        public static bool IsLunZone(int zone)
        {
            // Indices 0 to 4 are the panel's own five zones. Negative indices and indices of 5 or
            // more return false.
            return zone >= 0 && zone < 5;
        }

        /// <summary>
        /// Return extender number by out number
        /// </summary>
        /// <param name="outNumber">For example: 4, 5, 6, 7, 8</param>
        /// <returns>Extender number</returns>
        public static int GetExtenderNumberByOut(int outNumber)
        {
            // For example: 0, 0, 1, 1, 2
            return (outNumber - 4) / 2;
        }

        /// <summary>
        /// Return true if 0,1,2,3, else false
        /// </summary>
        /// <param name="outNumber">For examle: 0, 1, 2, 3, 4</param>
        /// <returns>True if 0,1,2,3</returns>
        public static bool IsLunOut(int outNumber)
        {
            // Outs 0 to 3 belong to the panel. GetExtenderNumberByOut maps outs from 4 upward two
            // per extender, so 4 and 5 give 0 and 6 and 7 give 1. For panel outs its truncating
            // division gives 0 for out 3 and -1 for out 2. Its result names an extender only when
            // this method returns false for a non-negative out.
            return outNumber >= 0 && outNumber < 4;
        }

        /// <summary>
        /// Клонирование групп в Нейтив из текущей панели
        /// </summary>
        public override void CloneGroups()
        {
            // The only place the second proxy is created. Any copy method called later finds the
            // property already set.
            this.CreateOriginalModel();
            // The as cast gives null when the property holds a proxy of another type. In that case
            // the method returns without copying anything.
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // Loops over this proxy's group count and uses the same indices on the second proxy's
            // Groups and ZonesMask arrays. It relies on both proxies having been sized by the same
            // constructor.
            for (int i = 0; i < Configuration.Groups.Length; i++)
            {
                // Copies only the enable flag, the two timeouts and the zone mask. CloneLind
                // copies LindsMask separately.
                config.Configuration.Groups[i].enable = Configuration.Groups[i].enable;
                config.Configuration.Groups[i].ExitTimeout = Configuration.Groups[i].ExitTimeout;
                config.Configuration.Groups[i].EntryTimeout = Configuration.Groups[i].EntryTimeout;
                for (int j = 0; j < Configuration.Groups[i].ZonesMask.Length; j++)
                                {
                    config.Configuration.Groups[i].ZonesMask[j] = Configuration.Groups[i].ZonesMask[j];
                }
            }

            // When the user table is missing, the whole AdditionalConfiguration is replaced with
            // zeroed tables of the constructor's sizes. The loops below then copy zeros for both
            // passwords and every user slot.
            if (AdditionalConfiguration.GroupPass.strUser == null)
            {
                AdditionalConfiguration = new AdditionalLun25m2Configuration
                                          {
                                              GroupPass = new GroupPasswords
                                                          {
                                                              strUser = new User[256],
                                                              AdminPassword =
                                                                  new uint[2],
                                                              FirePassword =
                                                                  new uint[2]
                                                          }
                                          };
            }

            // The loop is bounded by FirePassword's length but also indexes AdminPassword. Both
            // arrays must therefore keep the same length, which is two each here.
            for (int j = 0; j < AdditionalConfiguration.GroupPass.FirePassword.Length; j++)
            {
                config.AdditionalConfiguration.GroupPass.FirePassword[j] =
                    this.AdditionalConfiguration.GroupPass.FirePassword[j];

                config.AdditionalConfiguration.GroupPass.AdminPassword[j] =
                    this.AdditionalConfiguration.GroupPass.AdminPassword[j];
            }

            // Copies all 256 user slots, five fields each, one field at a time.
            for (int i = 0; i < AdditionalConfiguration.GroupPass.strUser.Length; i++)
            {
                config.AdditionalConfiguration.GroupPass.strUser[i].group_mask =
                    this.AdditionalConfiguration.GroupPass.strUser[i].group_mask;

                config.AdditionalConfiguration.GroupPass.strUser[i].pass =
                    this.AdditionalConfiguration.GroupPass.strUser[i].pass;

                config.AdditionalConfiguration.GroupPass.strUser[i].duress_pass =
                    this.AdditionalConfiguration.GroupPass.strUser[i].duress_pass;

                config.AdditionalConfiguration.GroupPass.strUser[i].user_phone_numb =
                    this.AdditionalConfiguration.GroupPass.strUser[i].user_phone_numb;

                config.AdditionalConfiguration.GroupPass.strUser[i].key =
                    this.AdditionalConfiguration.GroupPass.strUser[i].key;
            }

            // Two group-wide settings that sit outside the Groups array, so the loop above does
            // not cover them.
            config.Configuration.CommonArmDisableMask = this.Configuration.CommonArmDisableMask;
            config.Configuration.ProtectedKeyInGroupDisabledBits =
                this.Configuration.ProtectedKeyInGroupDisabledBits;

            // A missing description table is replaced by an empty one of GroupsCountConst entries.
            // The second proxy then receives empty texts.
            if (Configuration.DescriptionGroup == null)
                            {
                this.Configuration.DescriptionGroup = new TextDescriptionGroup[Lun25m2Configuration.GroupsCountConst];
            }
            for (int j = 0; j < Configuration.DescriptionGroup.Length; j++)
            {
                config.Configuration.DescriptionGroup[j].txt =
                    this.Configuration.DescriptionGroup[j].txt;
            }

            // The same rule applies to user descriptions: a missing table becomes 256 empty
            // entries before the copy.
            if (Configuration.DescriptionUser == null)
            {
                this.Configuration.DescriptionUser = new TextDescriptionUser[256];
            }
            for (int j = 0; j < Configuration.DescriptionUser.Length; j++)
            {
                config.Configuration.DescriptionUser[j].txt =
                    this.Configuration.DescriptionUser[j].txt;
            }
        }

        /// <summary>
        /// Клонирование пошаговый режим постановки на охрану в Нейтив из текущей панели
        /// </summary>
        public override void CloneGroupStage()
        {
            // Does not create the second proxy itself. It copies only after CloneGroups, or
            // something else, has set the property.
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // For each schedule entry, copies the three disable flags and then its time tables.
            for (int k = 0; k < Configuration.GroupSchedule.Length; k++)
            {
                config.Configuration.GroupSchedule[k].armDisable = this.Configuration.GroupSchedule[k].armDisable;
                config.Configuration.GroupSchedule[k].disarmDisable = this.Configuration.GroupSchedule[k].disarmDisable;
                config.Configuration.GroupSchedule[k].athomeDisable = this.Configuration.GroupSchedule[k].athomeDisable;

                // timeArm.Length bounds both copies in this loop, so timeDisarm must be at least
                // as long. The constructor gives both arrays seven entries.
                for (int i = 0; i < Configuration.GroupSchedule[k].timeArm.Length; i++)
                                {
                    config.Configuration.GroupSchedule[k].timeArm[i]=Configuration.GroupSchedule[k].timeArm[i];
                    config.Configuration.GroupSchedule[k].timeDisarm[i]=Configuration.GroupSchedule[k].timeDisarm[i];
                }
            }

            // The schedule mode lives outside GroupSchedule, so it is copied once after the loop.
            config.Configuration.scheduleMode = Configuration.scheduleMode;
        }

        /// <summary>
        /// Клонирование дополнительных опций в Нейтива
        /// </summary>
        public override void CloneAdditional()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }
            
            // Copies a long run of scalar options one by one. Any option not named here keeps
            // whatever value the second proxy already had.
            config.Configuration.EnableTamperTAN = this.Configuration.EnableTamperTAN;
            config.Configuration.EnableRemoteConfig = this.Configuration.EnableRemoteConfig;
            config.Configuration.ArmReadyBypassZoneMask = this.Configuration.ArmReadyBypassZoneMask;
            config.Configuration.EnableMiniExtender = this.Configuration.EnableMiniExtender;
            // This value is set to the constant 1, not copied from this proxy. The same assignment
            // is repeated further down.
            config.Configuration.appconfig_par = 1;
            config.Configuration.enableDisarmingFromPCN = this.Configuration.enableDisarmingFromPCN;
            config.Configuration.TimeSyncEnable = this.Configuration.TimeSyncEnable;
            config.Configuration.TimeSyncCorrection = this.Configuration.TimeSyncCorrection;
            config.Configuration.AltTestingModeEnable = this.Configuration.AltTestingModeEnable;
            config.Configuration.InactSimTestTout = this.Configuration.InactSimTestTout;
            config.Configuration.MainSimBackTout = this.Configuration.MainSimBackTout;
            config.Configuration.ChanIterationRule = this.Configuration.ChanIterationRule;
            config.Configuration.DetectFire2 = this.Configuration.DetectFire2;
            config.Configuration.MasterPassword = this.Configuration.MasterPassword;
            config.Configuration.enableJammingSiren = this.Configuration.enableJammingSiren;
            config.Configuration.enableJamming = this.Configuration.enableJamming;
            config.Configuration.disableMainSimReturn = this.Configuration.disableMainSimReturn;
            config.Configuration.Rs232ConfigWithoutPass = this.Configuration.Rs232ConfigWithoutPass;
            config.Configuration.KeychainEnableSiren = this.Configuration.KeychainEnableSiren;
            config.Configuration.TamperDisable = this.Configuration.TamperDisable;

            // Also copied by CloneSiren. Calling either method carries both siren timeouts across.
            config.Configuration.SirenTimeouts.Secure = this.Configuration.SirenTimeouts.Secure;
            config.Configuration.SirenTimeouts.Fire = this.Configuration.SirenTimeouts.Fire;

            // Resets this proxy's own arrays, not the second proxy's, to the constructor defaults.
            // The second proxy keeps whatever fire line levels it already had.
            this.Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[]
                                  {
                                      2069, 3201, 3366, 3643,
                                  };

            this.Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[]
                                  {
                                      1107, 2464, 2984, 3477,
                                  };
            
            // Copies a fixed 30 entries whatever the array length. Both proxies' arrays must hold
            // at least 30 bytes, and the null check covers only this proxy's array.
            if (Configuration.WLSSensorConf != null)
            {
                for (int j = 0; j < 30; j++)
                {
                    config.Configuration.WLSSensorConf[j] = this.Configuration.WLSSensorConf[j];
                }
            }
            
            config.Configuration.appconfig_par = 1;

            // Copies character by character, bounded by this proxy's 32-character buffer. The
            // second proxy's buffer must be at least as long.
            if (Configuration.SntpServer != null)
            {
                for (int i = 0; i < Configuration.SntpServer.Length; i++)
                {
                    config.Configuration.SntpServer[i] = this.Configuration.SntpServer[i];
                }
            }
            config.Configuration.SntpDisable = this.Configuration.SntpDisable;
            config.Configuration.SntpPort = this.Configuration.SntpPort;
            config.Configuration.BuzzerOn = this.Configuration.BuzzerOn;

            // A missing key is replaced by eight zero bytes, which are then copied across.
            if (Configuration.secretIButtonKey == null)
            {
                this.Configuration.secretIButtonKey = new byte[8];
            }
            for (int j = 0; j < Configuration.secretIButtonKey.Length; j++)
            {
                config.Configuration.secretIButtonKey[j] = this.Configuration.secretIButtonKey[j];
            }

            config.Configuration.DisableSurGardTime = this.Configuration.DisableSurGardTime;

            // Alarm filter settings and audio options are copied as plain values.
            config.Configuration.alarms_filter_disable = this.Configuration.alarms_filter_disable;
            config.Configuration.alarms_amount = this.Configuration.alarms_amount;
            config.Configuration.PmSirenArmAck = this.Configuration.PmSirenArmAck;
            config.Configuration.BellControlDisable = this.Configuration.BellControlDisable;
            config.Configuration.audioCodecOn = this.Configuration.audioCodecOn;
            config.Configuration.audioTest = this.Configuration.audioTest;
            config.Configuration.audioVol = this.Configuration.audioVol;
            config.Configuration.audioCntTest = this.Configuration.audioCntTest;
            config.Configuration.audioEntryNumOn = this.Configuration.audioEntryNumOn;

            config.Configuration.BatteryChargeDelay = this.Configuration.BatteryChargeDelay;

            // Daylight saving start and end rules are each copied as four fields: month, week, day
            // and hour.
            config.Configuration.DstEnable = this.Configuration.DstEnable;
            config.Configuration.DstStart.Month = this.Configuration.DstStart.Month;
            config.Configuration.DstStart.Week = this.Configuration.DstStart.Week;
            config.Configuration.DstStart.Day = this.Configuration.DstStart.Day;
            config.Configuration.DstStart.Hour = this.Configuration.DstStart.Hour;
            config.Configuration.DstEnd.Month = this.Configuration.DstEnd.Month;
            config.Configuration.DstEnd.Week = this.Configuration.DstEnd.Week;
            config.Configuration.DstEnd.Day = this.Configuration.DstEnd.Day;
            config.Configuration.DstEnd.Hour = this.Configuration.DstEnd.Hour;
            config.Configuration.wireZoneProcessingDelay = this.Configuration.wireZoneProcessingDelay;
            config.Configuration.DisableArmWithTroubleConfirmation = this.Configuration.DisableArmWithTroubleConfirmation;
            config.Configuration.wireZoneProcessingDelay2 = this.Configuration.wireZoneProcessingDelay2;

            // The last option copied. Battery charge delay and the wire zone delays are copied
            // just above it.
            config.Configuration.batteryType = this.Configuration.batteryType;
        }

        /// <summary>
        /// Клонирование настроек FTP в Нейтив
        /// </summary>
        public override void CloneFTP()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // FTP copies only the server name and port.
            config.Configuration.Ftp.ServerName = this.Configuration.Ftp.ServerName;
            config.Configuration.Ftp.Port = this.Configuration.Ftp.Port;
        }

        /// <summary>
        /// Клонирование настроек Пожар в Нейтив
        /// </summary>
        public override void CloneFire()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // Fire handling copies three timeouts and the combined settings value.
            config.Configuration.FireConfig.ResetTimeout = this.Configuration.FireConfig.ResetTimeout;
            config.Configuration.FireConfig.WaitTimeout = this.Configuration.FireConfig.WaitTimeout;
            config.Configuration.FireConfig.WaitForSecondAlarmTimeout =
                this.Configuration.FireConfig.WaitForSecondAlarmTimeout;
            config.Configuration.FireConfig.FireSettings = this.Configuration.FireConfig.FireSettings;
        }

        /// <summary>
        /// Клонирование настроек GPRS в Нейтив
        /// </summary>
        public override void CloneGPRS()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // For each SIM, copies three sockets, the GPRS work settings, APN credentials and
            // retry settings. It also copies that SIM's test flag and two PCN domain entries.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                // Socket fields are copied by literal index 0, 1 and 2, so each SIM must have at
                // least three sockets in both proxies.
                config.Configuration.Sims[i].Sockets[0].IP = this.Configuration.Sims[i].Sockets[0].IP;
                config.Configuration.Sims[i].Sockets[1].IP = this.Configuration.Sims[i].Sockets[1].IP;
                config.Configuration.Sims[i].Sockets[2].IP = this.Configuration.Sims[i].Sockets[2].IP;
                config.Configuration.Sims[i].Sockets[0].Port = this.Configuration.Sims[i].Sockets[0].Port;
                config.Configuration.Sims[i].Sockets[1].Port = this.Configuration.Sims[i].Sockets[1].Port;
                config.Configuration.Sims[i].Sockets[2].Port = this.Configuration.Sims[i].Sockets[2].Port;
                config.Configuration.Sims[i].Sockets[0].Protocol = this.Configuration.Sims[i].Sockets[0].Protocol;
                config.Configuration.Sims[i].Sockets[1].Protocol = this.Configuration.Sims[i].Sockets[1].Protocol;
                config.Configuration.Sims[i].Sockets[2].Protocol = this.Configuration.Sims[i].Sockets[2].Protocol;
                config.Configuration.Sims[i].Sockets[0].SocketSettings =
                    this.Configuration.Sims[i].Sockets[0].SocketSettings;
                config.Configuration.Sims[i].Sockets[1].SocketSettings =
                    this.Configuration.Sims[i].Sockets[1].SocketSettings;
                config.Configuration.Sims[i].Sockets[2].SocketSettings =
                    this.Configuration.Sims[i].Sockets[2].SocketSettings;
                config.Configuration.Sims[i].GPRS.WorkSettings = this.Configuration.Sims[i].GPRS.WorkSettings;
                config.Configuration.Sims[i].GPRS.Apn.UserName = this.Configuration.Sims[i].GPRS.Apn.UserName;
                config.Configuration.Sims[i].GPRS.Apn.Password = this.Configuration.Sims[i].GPRS.Apn.Password;
                config.Configuration.Sims[i].GPRS.Apn.Name = this.Configuration.Sims[i].GPRS.Apn.Name;
                config.Configuration.Sims[i].GPRS.AttemptCount = this.Configuration.Sims[i].GPRS.AttemptCount;
                config.Configuration.Sims[i].GPRS.ConfirmationTimeout =
                    this.Configuration.Sims[i].GPRS.ConfirmationTimeout;

                // Indexed by the SIM index, so this array needs an entry for every SIM.
                config.Configuration.SendTestWhenSessionStarted[i] =
                    this.Configuration.SendTestWhenSessionStarted[i];

                // GsmSockets is also indexed by the SIM index. Only the IP of each of the two
                // domain entries is copied.
                config.Configuration.GsmSockets[i].PCNDomainName[0].IP =
                                this.Configuration.GsmSockets[i].PCNDomainName[0].IP;
                config.Configuration.GsmSockets[i].PCNDomainName[1].IP =
                    this.Configuration.GsmSockets[i].PCNDomainName[1].IP;
            }

            // Copies the APN name, user name and password of each GPRS update entry.
            for (int i = 0; i < Configuration.GprsUpdates.Length; i++)
            {
                config.Configuration.GprsUpdates[i].Apn.Name = this.Configuration.GprsUpdates[i].Apn.Name;
                config.Configuration.GprsUpdates[i].Apn.UserName =
                    this.Configuration.GprsUpdates[i].Apn.UserName;
                config.Configuration.GprsUpdates[i].Apn.Password =
                    this.Configuration.GprsUpdates[i].Apn.Password;
            }
        }

        /// <summary>
        /// Клонирование настроек CSD в Нейтив
        /// </summary>
        public override void CloneCSD()
        {
        }

        /// <summary>
        /// Клонирование настроек Голоса в Нейтив
        /// </summary>
        public override void CloneVoice()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // Copies seven voice fields per SIM. Voice test timeouts are copied by ClonePCN
            // instead.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                config.Configuration.Sims[i].Voice.FirstPCNOrlan = this.Configuration.Sims[i].Voice.FirstPCNOrlan;
                config.Configuration.Sims[i].Voice.SecondPCNOrlan = this.Configuration.Sims[i].Voice.SecondPCNOrlan;
                config.Configuration.Sims[i].Voice.AttemptCount = this.Configuration.Sims[i].Voice.AttemptCount;
                config.Configuration.Sims[i].Voice.AckTimeout = this.Configuration.Sims[i].Voice.AckTimeout;
                config.Configuration.Sims[i].Voice.FirstQueryOrlan = this.Configuration.Sims[i].Voice.FirstQueryOrlan;
                config.Configuration.Sims[i].Voice.SecondQueryOrlan = this.Configuration.Sims[i].Voice.SecondQueryOrlan;
                config.Configuration.Sims[i].Voice.WorkSettings = this.Configuration.Sims[i].Voice.WorkSettings;
            }
        }

        /// <summary>
        /// Клонирование настроек Сим карт Нейтив
        /// </summary>
        public override void CloneSim()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                // Copies each SIM's GSM settings as one value.
                config.Configuration.Sims[i].GSMSettings = this.Configuration.Sims[i].GSMSettings;
            }
        }

        /// <summary>
        /// Клонирование настроек Лин2 Нейтив
        /// </summary>
        public override void CloneLind()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // Copies the three Lind group bytes using this proxy's array length.
            for (int i = 0; i < Configuration.LindGroups.Length; i++)
            {
                config.Configuration.LindGroups[i] = this.Configuration.LindGroups[i];
            }

            config.Configuration.EnableLind = this.Configuration.EnableLind;
            config.Configuration.EnableTAN = this.Configuration.EnableTAN;

            for (int i = 0; i < Configuration.Groups.Length; i++)
            {
                // Each group's Lind mask is copied here rather than in CloneGroups.
                config.Configuration.Groups[i].LindsMask = this.Configuration.Groups[i].LindsMask;
            }

            // Copies the two TAN device bytes using this proxy's array length.
            for (int i = 0; i < Configuration.TanDevice.Length; i++)
            {
                config.Configuration.TanDevice[i] = this.Configuration.TanDevice[i];
            }

            // Keyboard masks and flags are copied as plain values.
            config.Configuration.TroublesSoundLind9MEnabled = this.Configuration.TroublesSoundLind9MEnabled;
            config.Configuration.EnableTamper = this.Configuration.EnableTamper;
            config.Configuration.KeyboardAlarmButtonEnableMask =
                this.Configuration.KeyboardAlarmButtonEnableMask;
            config.Configuration.KeyboardFireButtonEnableMask =
                this.Configuration.KeyboardFireButtonEnableMask;
            config.Configuration.KeyboardSirenDisabled = this.Configuration.KeyboardSirenDisabled;
            config.Configuration.KeyboardLoudAlarmDisabledMask =
                this.Configuration.KeyboardLoudAlarmDisabledMask;
            config.Configuration.KeyboardMedicalButtonEnable =
                this.Configuration.KeyboardMedicalButtonEnable;
            config.Configuration.GroupEmbeddedLind = this.Configuration.GroupEmbeddedLind;
            config.Configuration.quick_arm_disable = this.Configuration.quick_arm_disable;
        }

        /// <summary>
        /// Клонирование настроек Wifi Нейтив
        /// </summary>
        public override void CloneWifi()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // Copies the enable flag first, then the three four-byte address arrays.
            config.Configuration.Wifi.Enable = this.Configuration.Wifi.Enable;

            for (int i = 0; i < Configuration.Wifi.IPAddres.Length; i++)
            {
                config.Configuration.Wifi.IPAddres[i] = this.Configuration.Wifi.IPAddres[i];
            }

            for (int i = 0; i < Configuration.Wifi.GW.Length; i++)
            {
                config.Configuration.Wifi.GW[i] = this.Configuration.Wifi.GW[i];
            }

            for (int i = 0; i < Configuration.Wifi.SubNetMask.Length; i++)
            {
                config.Configuration.Wifi.SubNetMask[i] = this.Configuration.Wifi.SubNetMask[i];
            }

            // The two PCN domain IPs are copied by literal index, followed by the two ports.
            config.Configuration.Wifi.PCNDomainName[0].IP = this.Configuration.Wifi.PCNDomainName[0].IP;
            config.Configuration.Wifi.PCNDomainName[1].IP = this.Configuration.Wifi.PCNDomainName[1].IP;
            config.Configuration.Wifi.PCN1_Port = this.Configuration.Wifi.PCN1_Port;
            config.Configuration.Wifi.PCN2_Port = this.Configuration.Wifi.PCN2_Port;
            config.Configuration.Wifi.AttemptConnect = this.Configuration.Wifi.AttemptConnect;
            config.Configuration.Wifi.CountAttempt = this.Configuration.Wifi.CountAttempt;
            config.Configuration.Wifi.WaitAckAnswer = this.Configuration.Wifi.WaitAckAnswer;
            config.Configuration.Wifi.APN = this.Configuration.Wifi.APN;
            config.Configuration.Wifi.Password = this.Configuration.Wifi.Password;
            config.Configuration.Wifi.TestTimeout = this.Configuration.Wifi.TestTimeout;

            // Dns
            if (Configuration.PrimDns == null)
            {
                // A missing DNS array becomes four zero bytes before the copy, and the same holds
                // for the secondary DNS below.
                this.Configuration.PrimDns = new byte[4];
            }

            if (Configuration.SecDns == null)
            {
                this.Configuration.SecDns = new byte[4];
            }

            // Each DNS copy is bounded by this proxy's four-byte length.
            for (int i = 0; i < Configuration.PrimDns.Length; i++)
            {
                config.Configuration.PrimDns[i] = this.Configuration.PrimDns[i];
            }

            for (int i = 0; i < Configuration.SecDns.Length; i++)
            {
                config.Configuration.SecDns[i] = this.Configuration.SecDns[i];
            }
        }

        /// <summary>
        /// Клонирование настроек ПЦН панели в Нейтив
        /// </summary>
        public override void ClonePCN()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }
            
            // Copies the work mode and PCN type before the per-array copies.
            config.Configuration.WorkMode = this.Configuration.WorkMode;
            config.Configuration.PcnType = this.Configuration.PcnType;

            for (int i = 0; i < Configuration.ChannelPrior.Length; i++)
            {
                config.Configuration.ChannelPrior[i] = this.Configuration.ChannelPrior[i];
            }

            // Copies the voice and GPRS test timeouts for each SIM here, not in CloneVoice or
            // CloneGPRS.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                config.Configuration.Sims[i].Voice.TestTimeout = this.Configuration.Sims[i].Voice.TestTimeout;
                config.Configuration.Sims[i].GPRS.TestTimeout = this.Configuration.Sims[i].GPRS.TestTimeout;
            }

            // Copies all six panel id bytes.
            for (int i = 0; i < Configuration.PanelId.Length; i++)
            {
                config.Configuration.PanelId[i] = this.Configuration.PanelId[i];
            }

            config.Configuration.locked_voice_disable = this.Configuration.locked_voice_disable;
            config.Configuration.keepConnection = this.Configuration.keepConnection;
        }

        /// <summary>
        /// Клонирование настроек Сирен Нейтив
        /// </summary>
        public override void CloneSiren()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // The same two siren timeouts are also copied by CloneAdditional.
            config.Configuration.SirenTimeouts.Secure = this.Configuration.SirenTimeouts.Secure;
            config.Configuration.SirenTimeouts.Fire = this.Configuration.SirenTimeouts.Fire;
            
            // Siren ids are copied only when this proxy has the array. The mask and arm
            // acknowledgement flag below are copied either way.
            if (this.Configuration.WirelessSirens.wid != null)
            {
                for (int i = 0; i < this.Configuration.WirelessSirens.wid.Length; i++)
                {
                    config.Configuration.WirelessSirens.wid[i] = this.Configuration.WirelessSirens.wid[i];
                }
            }

            config.Configuration.WirelessSirens.enabledMask = this.Configuration.WirelessSirens.enabledMask;
            config.Configuration.WirelessSirens.armAckEnabled = this.Configuration.WirelessSirens.armAckEnabled;
        }

        /// <summary>
        /// Clones the wireless system settings.
        /// </summary>
        public override void CloneWirelessSystem()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
            }
        }

        /// <summary>
        /// Клонирование настроек Беспроводного в Нейтив
        /// </summary>
        public override void CloneWireless()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // Copies three fields for each wireless zone: group, sensor id and the combined type
            // value.
            for (int i = 0; i < Configuration.WirelessZones.Length; i++)
            {
                config.Configuration.WirelessZones[i].Group = this.Configuration.WirelessZones[i].Group;
                config.Configuration.WirelessZones[i].SensorId = this.Configuration.WirelessZones[i].SensorId;
                config.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob =
                    this.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob;
            }

            // ArmReadyBypassZoneMask is also copied by CloneAdditional.
            config.Configuration.ArmReadyBypassZoneMask = this.Configuration.ArmReadyBypassZoneMask;
            config.Configuration.TestTimeoutWrlsConnect = this.Configuration.TestTimeoutWrlsConnect;
            config.Configuration.WirelessZonesRecieverType = this.Configuration.WirelessZonesRecieverType;
            // Array.Clone gives the second proxy its own copy of the array, so later edits here do
            // not reach it. A null array stays null.
            config.Configuration.EnableWirelesZones = this.Configuration.EnableWirelesZones == null ? null : (ushort[])this.Configuration.EnableWirelesZones.Clone();
            config.Configuration.SendInterferenceCode = this.Configuration.SendInterferenceCode;
            config.Configuration.Rielta_user_conf_on = this.Configuration.Rielta_user_conf_on;
            config.Configuration.Rielta_network = this.Configuration.Rielta_network;
            config.Configuration.Rielta_key = this.Configuration.Rielta_key;

            // Both retranslator id tables are copied in full using this proxy's lengths.
            for (int i = 0; i < Configuration.WirelessZoneRetranslatorId.Length; i++)
            {
                config.Configuration.WirelessZoneRetranslatorId[i] =
                    this.Configuration.WirelessZoneRetranslatorId[i];
            }

            for (int i = 0; i < Configuration.WirelessSirenRetranslatorId.Length; i++)
            {
                config.Configuration.WirelessSirenRetranslatorId[i] =
                    this.Configuration.WirelessSirenRetranslatorId[i];
            }

            // A missing Crow table is replaced by one empty entry per wireless zone before the
            // copy.
            if (Configuration.crowWrlsSensors == null)
            {
                this.Configuration.crowWrlsSensors = new CrowWirelessSensors[Lun25m2Configuration.WirelessZonesCountConst];
            }
            for (int i = 0; i < Configuration.crowWrlsSensors.Length; i++)
            {
                config.Configuration.crowWrlsSensors[i] = this.Configuration.crowWrlsSensors[i];
            }

            // Keyfob and LunAir sensor options are copied as plain values.
            config.Configuration.keyfobAlarmButtonEnabled = this.Configuration.keyfobAlarmButtonEnabled;
            config.Configuration.LunAirOutsEnergySaveModeDisable =
                this.Configuration.LunAirOutsEnergySaveModeDisable;
            config.Configuration.LunAirDoubleAlarm = this.Configuration.LunAirDoubleAlarm;
            config.Configuration.LunAirSensorTamperEnable = this.Configuration.LunAirSensorTamperEnable;
            config.Configuration.LunAirSensorLedsEnable = this.Configuration.LunAirSensorLedsEnable;
        }


        /// <summary>
        /// Клонирование настроек Беспроводные сирены в Нейтив
        /// </summary>
        public override void CloneWirelessSiren()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // Copies every siren id along with the mask and arm acknowledgement flag, the same
            // fields CloneSiren handles.
            for (int i = 0; i < this.Configuration.WirelessSirens.wid.Length; i++)
            {
                config.Configuration.WirelessSirens.wid[i] = this.Configuration.WirelessSirens.wid[i];
            }

            config.Configuration.WirelessSirens.enabledMask = this.Configuration.WirelessSirens.enabledMask;
            config.Configuration.WirelessSirens.armAckEnabled =
                this.Configuration.WirelessSirens.armAckEnabled;

            // The extended bypass mask and the siren options are copied here.
            config.Configuration.ArmReadyBypassZoneMaskEx = this.Configuration.ArmReadyBypassZoneMaskEx;
            config.Configuration.WirelessSirenArmAck = this.Configuration.WirelessSirenArmAck;
            config.Configuration.LunAirSirenTamperEnable = this.Configuration.LunAirSirenTamperEnable;
            config.Configuration.SirenIndicator = this.Configuration.SirenIndicator;

            // A missing LED group array is replaced by one zero byte per wireless siren before the
            // copy.
            if (Configuration.WirelessSirenLedGroup == null)
            {
                Configuration.WirelessSirenLedGroup = new byte[Lun25m2Configuration.WirelessSirensCountConst];
            }
            for (int i = 0; i < Configuration.WirelessSirenLedGroup.Length; i++)
            {
                config.Configuration.WirelessSirenLedGroup[i] = this.Configuration.WirelessSirenLedGroup[i];
            }
        }

        /// <summary>
        /// Клонирование настроек Выходов укрупненного в Нейтив
        /// </summary>
        public override void CloneWirelessOutputs()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // The disabled mask is copied before the per-output table.
            config.Configuration.WirelessOutDisabledMask = this.Configuration.WirelessOutDisabledMask;

            // A missing output table is rebuilt the same way the constructor builds it, including
            // the 40-byte text buffers for the first 16 entries.
            if (this.Configuration.WrlsOuts == null)
            {
                this.Configuration.WrlsOuts = new WirelessOutConfig[Lun25m2Configuration.WirelessOutsCountConst];
                for (int i = 0; i < 16; i++)
                {
                    Configuration.WrlsOuts[i].txt = new byte[40];
                }
            }

            // Copies eight fields for each wireless output, including its text.
            for (int i = 0; i < this.Configuration.WrlsOuts.Length; i++)
            {
                config.Configuration.WrlsOuts[i].wid = Configuration.WrlsOuts[i].wid;
                config.Configuration.WrlsOuts[i].RetranslatorId = Configuration.WrlsOuts[i].RetranslatorId;
                config.Configuration.WrlsOuts[i].type = Configuration.WrlsOuts[i].type;
                config.Configuration.WrlsOuts[i].group_mask = Configuration.WrlsOuts[i].group_mask;
                config.Configuration.WrlsOuts[i].zone = Configuration.WrlsOuts[i].zone;
                config.Configuration.WrlsOuts[i].OnDelayTout = Configuration.WrlsOuts[i].OnDelayTout;
                config.Configuration.WrlsOuts[i].OnTout = Configuration.WrlsOuts[i].OnTout;
                config.Configuration.WrlsOuts[i].txt = Configuration.WrlsOuts[i].txt;
            }

            // The arm acknowledgement setting sits outside the table, so it is copied after the
            // loop.
            config.Configuration.WirelessOutArmAckDisabled = this.Configuration.WirelessOutArmAckDisabled;
        }

        /// <summary>
        /// Клонирование настроек Выходов Нейтив
        /// </summary>
        public override void CloneOut()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // Copies only type, group mask and zone for each out.
            for (int i = 0; i < Configuration.Outs.Length; i++)
            {
                config.Configuration.Outs[i].Type = this.Configuration.Outs[i].Type;
                config.Configuration.Outs[i].GroupMask = this.Configuration.Outs[i].GroupMask;
                config.Configuration.Outs[i].Zone = this.Configuration.Outs[i].Zone;
            }

            // A missing text table is replaced by one empty entry per out. The second proxy then
            // receives empty texts.
            if (this.Configuration.OutsText == null)
            {
                this.Configuration.OutsText = new TextSms[Lun25m2Configuration.OutsCountConst];
            }

            for (int i = 0; i < this.Configuration.OutsText.Length; i++)
                                {
                config.Configuration.OutsText[i].txt = Configuration.OutsText[i].txt;
            }

            // A missing delay or on-time array becomes zeros sized by OutsCountConst, and those
            // zeros are copied across.
            if (Configuration.PmOnDelayTout == null)
            {
                this.Configuration.PmOnDelayTout = new ushort[Lun25m2Configuration.OutsCountConst];
            }

            for (int i = 0; i < Configuration.PmOnDelayTout.Length; i++)
                    {
                config.Configuration.PmOnDelayTout[i] = Configuration.PmOnDelayTout[i];
            }

            if (Configuration.PmOnTout == null)
            {
                this.Configuration.PmOnTout = new ushort[Lun25m2Configuration.OutsCountConst];
            }

            for (int i = 0; i < Configuration.PmOnTout.Length; i++)
                    {
                config.Configuration.PmOnTout[i] = Configuration.PmOnTout[i];
            }
        }

        /// <summary>
        /// Клонирование настроек Зон в Нейтив
        /// </summary>
        public override void CloneZone()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            for (int i = 0; i < Configuration.Zones.Length; i++)
            {
                // Skips zones that were already copied. On a fresh proxy the first call copies
                // every zone; a second call copies none of them, but still copies descriptions,
                // door bell words and keyboard zones.
                if (!IsNewZones[i].IsNew)
                {
                    continue;
                }

                // Copies group, type and four line fields for each new zone.
                config.Configuration.Zones[i].Group = this.Configuration.Zones[i].Group;
                config.Configuration.Zones[i].ZoneType = this.Configuration.Zones[i].ZoneType;
                config.Configuration.Zones[i].Line.DebounceValue = this.Configuration.Zones[i].Line.DebounceValue;
                config.Configuration.Zones[i].Line.ReturnToNormaDebounce =
                    this.Configuration.Zones[i].Line.ReturnToNormaDebounce;
                config.Configuration.Zones[i].Line.Treshold = this.Configuration.Zones[i].Line.Treshold;
                config.Configuration.Zones[i].Line.Type = this.Configuration.Zones[i].Line.Type;

                // 22-zones for lun panel
                config.IsNewZones[i] = new IsNewZone(false);
                // Clears the flag on both proxies. The second proxy receives a new false flag just
                // above, and this proxy's flag is cleared in place.
                this.IsNewZones[i].IsNew = false;
            }

            // A missing description table is replaced by empty entries of
            // DescriptionZoneCountConst before the copy.
            if (Configuration.DescriptionZone == null)
            {
                this.Configuration.DescriptionZone = new TextDescriptionZone[Lun25m2Configuration.DescriptionZoneCountConst];
            }
            for (int i = 0; i < Configuration.DescriptionZone.Length; i++)
            {
                config.Configuration.DescriptionZone[i].txt = Configuration.DescriptionZone[i].txt;
            }

            // Copies both door bell words using this proxy's length.
            for (int i = 0; i < Configuration.doorBellDisabled.Length; i++)
            {
                config.Configuration.doorBellDisabled[i] = Configuration.doorBellDisabled[i];
            }
            
            // Keyboard zones are copied on every call, ignoring the IsNewZones flags, and only
            // when this proxy has the array.
            if (this.Configuration.KeyboardZones != null)
            {
                for (int i = 0; i < this.Configuration.KeyboardZones.Length; i++)
                                {
                    config.Configuration.KeyboardZones[i].Group = Configuration.KeyboardZones[i].Group;
                    config.Configuration.KeyboardZones[i].ZoneType = Configuration.KeyboardZones[i].ZoneType;
                    config.Configuration.KeyboardZones[i].Line.DebounceValue = Configuration.KeyboardZones[i].Line.DebounceValue;
                    config.Configuration.KeyboardZones[i].Line.ReturnToNormaDebounce = Configuration.KeyboardZones[i].Line.ReturnToNormaDebounce;
                    config.Configuration.KeyboardZones[i].Line.Treshold = Configuration.KeyboardZones[i].Line.Treshold;
                    config.Configuration.KeyboardZones[i].Line.Type = Configuration.KeyboardZones[i].Line.Type;
                }
            }
        }

        /// <summary>
        /// Клонирование настроек СМС в Нейтив
        /// </summary>
        public override void CloneSms()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }

            // Copies the five filter words using this proxy's length.
            for (int i = 0; i < Configuration.SmsConfig.FilterSet.Length; i++)
            {
                config.Configuration.SmsConfig.FilterSet[i] = this.Configuration.SmsConfig.FilterSet[i];
            }

            // Copies only the dial number of each phone entry and of each balance-check command.
            for (int i = 0; i < this.Configuration.SmsConfig.Phone_numbers.Length; i++)
            {
                config.Configuration.SmsConfig.Phone_numbers[i].NumberForDial =
                    this.Configuration.SmsConfig.Phone_numbers[i].NumberForDial;
            }

            for (int i = 0; i < Configuration.SmsConfig.CheckBalansCmd.Length; i++)
            {
                config.Configuration.SmsConfig.CheckBalansCmd[i].NumberForDial =
                    Configuration.SmsConfig.CheckBalansCmd[i].NumberForDial;
            }

            // Five SMS bit masks and limits are copied as plain values.
            config.Configuration.SmsConfig.PhoneEnableBits = this.Configuration.SmsConfig.PhoneEnableBits;
            config.Configuration.SmsConfig.SmsTestTout = this.Configuration.SmsConfig.SmsTestTout;
            config.Configuration.SmsConfig.lowerLimitBalance = this.Configuration.SmsConfig.lowerLimitBalance;
            config.Configuration.SmsConfig.CallToOwnerBits = this.Configuration.SmsConfig.CallToOwnerBits;
            config.Configuration.SmsConfig.CallOnlyOnAlarmBits = this.Configuration.SmsConfig.CallOnlyOnAlarmBits;

            // A missing panel name is replaced by 40 zero bytes before the copy.
            if (Configuration.panelName == null)
            {
                this.Configuration.panelName = new byte[40];
            }
            for (int i = 0; i < this.Configuration.panelName.Length; i++)
            {
                config.Configuration.panelName[i] = Configuration.panelName[i];
            }
            // The extended header flag is copied after the panel name bytes.
            config.Configuration.SmsExtendedHeaderEnable = Configuration.SmsExtendedHeaderEnable;
        }

        /// <summary>
        /// Клонирование текстов для СМС в Нейтив
        /// </summary>
        public override void CloneTextsSms()
        {
            var config = this.OriginalLunConfigurationProxy as Lun25m2ConfigurationProxy;

            if (config == null)
            {
                return;
            }
            
            // A missing message table is replaced by empty entries of SmsMessageCountConst. Only
            // each entry's txt is copied to the second proxy.
            if (this.Configuration.SmsMessage == null)
            {
                this.Configuration.SmsMessage = new TextSmsMessage[Lun25m2Configuration.SmsMessageCountConst];
            }
            for (int i = 0; i < Configuration.SmsMessage.Length; i++)
            {
                config.Configuration.SmsMessage[i].txt = Configuration.SmsMessage[i].txt;
            }
        }
        
        /// <summary>
        /// Клонирование настроек Удаленной конфигурации Нейтив
        /// </summary>
        public override void CloneRemoteConfig()
        {
        }

        /// <summary>
        /// Клонирование настроек Обновления ПО Нейтив
        /// </summary>
        public override void CloneRemoteUpdate()
        {
        }

        /// <summary>
        /// Клонирование настроек Пароли/Ключи Нейтив
        /// </summary>
        public override void CloneKeysPasswords()
        {
        }
    }
}
