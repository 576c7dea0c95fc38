/*
 * Keeps a Lun19 panel configuration in memory and copies chosen sections of it, one Clone method
 * per settings area, into a second proxy held in OriginalLunConfigurationProxy. The constructor
 * allocates every nested array the Clone methods index into, so a freshly built proxy can act as
 * either the source or the target of a copy. CloneGroups is the only method here that creates the
 * target, through CreateOriginalModel; every other Clone method returns or skips its loop while
 * OriginalLunConfigurationProxy is not a Lun19ConfigurationProxy. Zone copying is gated by
 * per-zone IsNewZones flags that start true and are cleared once a zone has been copied.
 */
using System;
using System.Runtime.InteropServices;
using Configurator.Lun19.Model.Consts;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun19.Model;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Sequential layout with one-byte packing makes the fields follow one another in declaration
    /// order, with no padding between them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public class Lun19ConfigurationProxy : BaseLun11ConfigurationProxy
    {
        /// <summary>
        /// Reference-typed, as the null test in CreateConfiguration shows; every Clone method reads
        /// it as the source and writes the same member of the target proxy.
        /// </summary>
        public Lun19Configuration Configuration;

        /// <summary>
        /// Holds the 128-entry Users array that CreateConfiguration builds and CloneGroups copies
        /// field by field.
        /// </summary>
        public Lun19AdditionalConfiguration AdditionalConfiguration;

        public UserConfig Lun19UserConfig;
        
        /// <summary>
        /// Hands out the Configuration field typed as object, so callers must cast it back to
        /// Lun19Configuration before using its members.
        /// </summary>
        public virtual object GetRealConfiguration()
        {
            return Configuration;
        }
        
        /// <summary>
        /// CreateConfiguration runs first so that Zones exists before the flags are built; both
        /// calls are virtual, so a derived override runs here before the derived constructor body.
        /// </summary>
        public Lun19ConfigurationProxy()
        {
            CreateConfiguration();
            InitializedIsNewZonesFlag();
        }
        
        /// <summary>
        /// Builds the target proxy only once; the new proxy's constructor does not call this
        /// method, so creating it cannot recurse.
        /// </summary>
        protected virtual void CreateOriginalModel()
        {
            OriginalLunConfigurationProxy =
                OriginalLunConfigurationProxy ?? (OriginalLunConfigurationProxy = new Lun19ConfigurationProxy());
        }

		/// <summary>
		/// Creates one flag per zone, MaxZones in all, matching the length of Configuration.Zones,
		/// so CloneZone can index both arrays with the same i.
		/// </summary>
		protected virtual void InitializedIsNewZonesFlag()
        {
            // Every zone starts marked new, so the first CloneZone call copies all of them into
            // the target.
            IsNewZones = new IsNewZone[Lun19Consts.MaxZones];
            for (var i = 0; i < IsNewZones.Length; i++)
                IsNewZones[i] = new IsNewZone(true);
        }

        protected virtual void CreateLun19Configuration()
        {
            Configuration = new Lun19Configuration();
        }

        /// <summary>
        /// Every array built here has the length that a Clone method later loops over or indexes by
        /// a fixed count, such as 2 SIMs, 3 remote entries or 32 wireless sensors; shortening one
        /// makes the matching copy throw IndexOutOfRangeException.
        /// </summary>
        protected virtual void CreateConfiguration()
        {
            CreateLun19Configuration();
            // An override of CreateLun19Configuration that leaves Configuration null skips all
            // allocation below, including AdditionalConfiguration, and any later Clone call would
            // then fail on null.
            if (Configuration == null)
                return;
            Configuration.Groups = new GroupConfiguration[Lun19Consts.MaxGroups];
            Configuration.Zones = new ZoneConfiguration[Lun19Consts.MaxZones];
            // The array lengths match the SizeConst values declared on ARCConfiguration (4, 16, 2,
            // 2 and 4), since by-value array marshaling works on exactly that many elements.
            Configuration.ArcConfiguration = new ARCConfiguration
                                             {
                                                 PanelId = new byte[4]
                                                 , ritmPass = new byte[16]
                                                 , GPRS_TestTout = new uint[2]
                                                 , VoiceCSD_TestTout = new uint[2]
                                                 , ChannelPriority = new byte[4]
                                             };
            // Two SIM entries, each with two sockets, two dial numbers and two query numbers;
            // CloneGPRS and CloneVoice loop over indexes 0 and 1 of each.
            Configuration.Sims = new[]
                                 {
                                     new SimConfiguration
                                     {
                                         GprsConfiguration =
                                             new GPRSConfiguration
                                             {
                                                 SocketConfiguration = new SocketConfiguration[2]
                                             },
                                         VoiceCsdConfiguration = new VoiceCSDConfiguration
                                                                 {
                                                                     uDialNumb = new DialNumber[2]
                                                                     , QueryDialNumbers = new DialNumber[2]
                                                                 }
                                     }
                                     ,
                                     new SimConfiguration
                                     {
                                         GprsConfiguration =
                                             new GPRSConfiguration
                                             {
                                                 SocketConfiguration = new SocketConfiguration[2]
                                             },
                                         VoiceCsdConfiguration = new VoiceCSDConfiguration
                                                                 {
                                                                     uDialNumb = new DialNumber[2]
                                                                     , QueryDialNumbers = new DialNumber[2]
                                                                 }
                                     }
                                 };
            // Moves whatever bits WorkMode already holds up two places and then ORs in Operator3;
            // both SIMs receive the same treatment.
            Configuration.Sims[0].VoiceCsdConfiguration.WorkMode <<= 2;
            Configuration.Sims[0].VoiceCsdConfiguration.WorkMode |= (byte) WorkMode.Operator3;
            Configuration.Sims[1].VoiceCsdConfiguration.WorkMode <<= 2;
            Configuration.Sims[1].VoiceCsdConfiguration.WorkMode |= (byte) WorkMode.Operator3;
            Configuration.SMSConfiguration = new SMSConfiguration
                                             {
                                                 Phone_numbers = new DialNumber[8]
                                                 , FilterSet = new uint[8]
                                             };
            Configuration.LanWifi = new LAN_WifiConfiguration
                                    {
                                        SocketConfiguration = new SocketConfiguration[2]
                                    };
            // Sized by Lun19Consts.MaxOuts; CloneOut walks the full length of this array.
            Configuration.Outs = new OutsConfiguration[Lun19Consts.MaxOuts];
            Configuration.RemoteConfigurations = new RemoteConfiguration[2];

            Configuration.RemoteDisarmingEnable = new byte[2];
            Configuration.ReturnGPRSTest = new byte[2];
            // Three entries whose CMDNumber arrays are filled by the loop that follows;
            // CloneRemoteConfig loops over both levels by their lengths.
            Configuration.NewRemoteConfigurations = new NewRemoteConfiguration[3];

            for (var i = 0; i < 3; i++)
                Configuration.NewRemoteConfigurations[i].CMDNumber = new DialNumber[2];

            // Every zone slot receives its own new ZoneConfiguration object.
            for (var z = 0; z < Lun19Consts.MaxZones; z++)
            {
                Configuration.Zones[z] = new ZoneConfiguration();
            }

            // Users is sized 128, and CloneGroups copies every one of those slots into the target.
            AdditionalConfiguration =
                new Lun19AdditionalConfiguration
                {
                    Users = new UserConfig[128]
                };
            Configuration.CheckBalansCmd = new DialNumber[2];
            Configuration.WLSSensorConfig = new WLSSensorConfig[32];
            // All 32 sensor entries start with 0xff in TerminalZoneNumber and WlsConfig instead of
            // zero; CloneWireless copies these entries whole.
            for (int i = 0; i < 32; i++)
            {
                Configuration.WLSSensorConfig[i].TerminalZoneNumber = 0xff;
                Configuration.WLSSensorConfig[i].WlsConfig = 0xff;
            }
            // Two GSM socket entries, each with two domain-name slots; CloneGPRS copies the IP of
            // both slots for SIM index 0 and index 1.
            Configuration.GsmSockets = new SocketsIPConfig[2];
            Configuration.GsmSockets[0].PCNDomainName = new DomainNameConfig[2];
            Configuration.GsmSockets[1].PCNDomainName = new DomainNameConfig[2];
            Configuration.LanSockets = new SocketsIPConfig { PCNDomainName = new DomainNameConfig[2] };
            // The wid array is sized by MaxWirelessSirens, and CloneSiren loops over its full
            // length.
            Configuration.WirelessSirens = new WirelessSirenConf {wid = new uint[Lun19Consts.MaxWirelessSirens]};
            Configuration.WirelessZoneRetranslatorId = new byte[30];
            Configuration.WirelessSirenRetranslatorId = new byte[0x10];
            Configuration.crowWrlsSensors =
                new CrowWirelessSensors[30];
            Configuration.SntpServer = new char[32];
            // Two schedules, each with seven arm times and seven disarm times; CloneGroupStage
            // copies both arrays over the length of timeArm.
            Configuration.GroupSchedule = new[]
                                          {
                                              new GroupScheduleTime
                                              {
                                                  timeDisarm = new ushort[7]
                                                  , timeArm = new ushort[7]
                                              }
                                              , new GroupScheduleTime
                                                {
                                                    timeDisarm = new ushort[7]
                                                    , timeArm = new ushort[7]
                                                }
                                          };
            Configuration.WrlsOuts = new WirelessOutConfig[Lun19Consts.MaxWirelessOutputs];
            Configuration.keyfobAlarmBtnEnabled = new byte[2];
        }

        /// <summary>
        /// Besides group timeouts, this copies users, remote disarming, GPRS test return and keyfob
        /// alarm flags, and it is the only method that creates the target proxy before copying.
        /// </summary>
        public override void CloneGroups()
        {
            CreateOriginalModel();
            var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
            if (target == null)
                return;
            // Loops over the source group count, so the target must hold at least that many
            // groups; a target built by CreateOriginalModel has MaxGroups, the same as the source.
            for (var i = 0; i < Configuration.Groups.Length; i++)
            {
                target.Configuration.Groups[i].EntryTimeout = Configuration.Groups[i].EntryTimeout;
                target.Configuration.Groups[i].ExitTimeout = Configuration.Groups[i].ExitTimeout;
                target.Configuration.Groups[i].QuickAlarm = Configuration.Groups[i].QuickAlarm;
            }
            // Copies four fields of each user; all other user fields in the target keep their
            // earlier values.
            for (var i = 0; i < AdditionalConfiguration.Users.Length; i++)
            {
                target.AdditionalConfiguration.Users[i].Attribute = AdditionalConfiguration.Users[i].Attribute;
                target.AdditionalConfiguration.Users[i].DuresPassword = AdditionalConfiguration.Users[i].DuresPassword;
                target.AdditionalConfiguration.Users[i].Password = AdditionalConfiguration.Users[i].Password;
                target.AdditionalConfiguration.Users[i].UserPhone = AdditionalConfiguration.Users[i].UserPhone;
            }
            target.Configuration.RemoteDisarmingEnable[0] = Configuration.RemoteDisarmingEnable[0];
            target.Configuration.RemoteDisarmingEnable[1] = Configuration.RemoteDisarmingEnable[1];
            target.Configuration.ReturnGPRSTest[0] = Configuration.ReturnGPRSTest[0];
            target.Configuration.ReturnGPRSTest[1] = Configuration.ReturnGPRSTest[1];
            // Only the source array is repaired when null, so the two-element target array must
            // already exist; a target made by the constructor has one.
            if (Configuration.keyfobAlarmBtnEnabled == null)
                Configuration.keyfobAlarmBtnEnabled = new byte[2];
            target.Configuration.keyfobAlarmBtnEnabled[0] = Configuration.keyfobAlarmBtnEnabled[0];
            target.Configuration.keyfobAlarmBtnEnabled[1] = Configuration.keyfobAlarmBtnEnabled[1];
        }

        /// <summary>
        /// Does not create the target; until CloneGroups has run, the cast yields null and nothing
        /// is copied.
        /// </summary>
        public override void CloneGroupStage()
        {
            var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
            if (target == null)
                return;
            // Rebuilds the source schedule with the constructor's shape when it is missing, so the
            // copy below reads zeros instead of failing on null.
            if (Configuration.GroupSchedule == null)
            {
                Configuration.GroupSchedule = new[]
                                              {
                new GroupScheduleTime
                {
                    timeDisarm = new ushort[7]
                    , timeArm = new ushort[7]
                }
                , new GroupScheduleTime
                  {
                      timeDisarm = new ushort[7]
                      , timeArm = new ushort[7]
                  }
            };
            }
            for (var i = 0; i < Configuration.GroupSchedule.Length; i++)
            {
                target.Configuration.GroupSchedule[i].armDisable = Configuration.GroupSchedule[i].armDisable;
                target.Configuration.GroupSchedule[i].disarmDisable = Configuration.GroupSchedule[i].disarmDisable;
                target.Configuration.GroupSchedule[i].athomeDisable = Configuration.GroupSchedule[i].athomeDisable;

                // Loop bound is the source timeArm length, seven for a constructor-built schedule,
                // and the same index is used for timeDisarm, so both arrays must be at least that
                // long.
                for (var j = 0; j < Configuration.GroupSchedule[i].timeArm.Length; j++)
                {
                    target.Configuration.GroupSchedule[i].timeArm[j] = Configuration.GroupSchedule[i].timeArm[j];
                    target.Configuration.GroupSchedule[i].timeDisarm[j] = Configuration.GroupSchedule[i].timeDisarm[j];
                }
            }
        }

        /// <summary>
        /// Empty body, so calling it leaves the target unchanged.
        /// </summary>
        public override void CloneWirelessSiren()
        {

        }

        /// <summary>
        /// Copies time sync, admin and master passwords, USB access, siren, alarm button, jamming
        /// and SNTP settings into the target.
        /// </summary>
        public override void CloneAdditional()
        {
            var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
            if (target == null)
                return;
            target.Configuration.CommonConfiguration.ARC_tymesync_correction = Configuration.CommonConfiguration.ARC_tymesync_correction;
            target.Configuration.CommonConfiguration.ARC_tymesync_enable = Configuration.CommonConfiguration.ARC_tymesync_enable;
            target.Configuration.CommonConfiguration.AdminPass = Configuration.CommonConfiguration.AdminPass;
            target.Configuration.CommonConfiguration.MasterPass = Configuration.CommonConfiguration.MasterPass;
            target.Configuration.CommonConfiguration.USB_config_wopass = Configuration.CommonConfiguration.USB_config_wopass;
            target.Configuration.SecureAlarmSiren = Configuration.SecureAlarmSiren;
            target.Configuration.timeoutMedicalSiren = Configuration.timeoutMedicalSiren;
            target.Configuration.SecureFireSiren = Configuration.SecureFireSiren;
            target.Configuration.AlarmButtonEnable = Configuration.AlarmButtonEnable;
            target.Configuration.JammingConfiguration.Enable = Configuration.JammingConfiguration.Enable;
            target.Configuration.GSMJammingDetEnable = Configuration.GSMJammingDetEnable;
            // The source SNTP buffer is recreated as 32 zero characters when null, so the target
            // receives empty characters instead of the copy failing.
            if (Configuration.SntpServer == null)
                Configuration.SntpServer=new char[32];
            // Copies character by character over the source length, which matches the 32-character
            // target built by the constructor.
            for (var i = 0; i < Configuration.SntpServer.Length; i++)
            {
                target.Configuration.SntpServer[i] = Configuration.SntpServer[i];
            }
            target.Configuration.SntpPort = Configuration.SntpPort;
            target.Configuration.ButtonWithSiren = Configuration.ButtonWithSiren;
        }

        public override void CloneFTP()
        {

        }

        public override void CloneFire()
        {

        }

        /// <summary>
        /// For each of the two SIMs, copies APN credentials, timeouts, protocol and the two socket
        /// endpoints, plus the two domain-name IPs of the GSM socket at the same index.
        /// </summary>
        public override void CloneGPRS()
        {
            var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
            if (target == null)
                return;
            for (var i = 0; i < 2; i++)
            {
                //GPRS
                target.Configuration.Sims[i].GprsConfiguration.UpdateAPN = Configuration.Sims[i].GprsConfiguration.UpdateAPN;
                target.Configuration.Sims[i].GprsConfiguration.UpdateUserName = Configuration.Sims[i].GprsConfiguration.UpdateUserName;
                target.Configuration.Sims[i].GprsConfiguration.UpdatePassword = Configuration.Sims[i].GprsConfiguration.UpdatePassword;
                target.Configuration.Sims[i].GprsConfiguration.APN = Configuration.Sims[i].GprsConfiguration.APN;
                target.Configuration.Sims[i].GprsConfiguration.Password = Configuration.Sims[i].GprsConfiguration.Password;
                target.Configuration.Sims[i].GprsConfiguration.UserName = Configuration.Sims[i].GprsConfiguration.UserName;

                target.Configuration.Sims[i].GprsConfiguration.Ack_Tout = Configuration.Sims[i].GprsConfiguration.Ack_Tout;
                target.Configuration.Sims[i].GprsConfiguration.Attempt_Count = Configuration.Sims[i].GprsConfiguration.Attempt_Count;
                target.Configuration.Sims[i].GprsConfiguration.Protocol = Configuration.Sims[i].GprsConfiguration.Protocol;
                target.Configuration.Sims[i].GprsConfiguration.WorkSettings = Configuration.Sims[i].GprsConfiguration.WorkSettings;
                // GSM socket i is paired with SIM i, so GsmSockets must hold at least two entries
                // on both sides.
                target.Configuration.GsmSockets[i].PCNDomainName[0].IP = Configuration.GsmSockets[i].PCNDomainName[0].IP;
                target.Configuration.GsmSockets[i].PCNDomainName[1].IP = Configuration.GsmSockets[i].PCNDomainName[1].IP;
                for (var j = 0; j < 2; j++)
                {
                    target.Configuration.Sims[i].GprsConfiguration.SocketConfiguration[j].IP = Configuration.Sims[i].GprsConfiguration.SocketConfiguration[j].IP;
                    target.Configuration.Sims[i].GprsConfiguration.SocketConfiguration[j].Port =
                        Configuration.Sims[i].GprsConfiguration.SocketConfiguration[j].Port;
                }
            }
        }

        public override void CloneCSD()
        {

        }

        /// <summary>
        /// Copies timeouts, attempt count, work mode and both dial-number lists for each SIM; the
        /// DialNumber entries are assigned whole here, while CloneSim and CloneSms copy only their
        /// NumberForDial field.
        /// </summary>
        public override void CloneVoice()
        {
            var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
            if (target == null)
                return;
            for (var i = 0; i < 2; i++)
            {
                //VoiceCSD
                target.Configuration.Sims[i].VoiceCsdConfiguration.Ack_tout = Configuration.Sims[i].VoiceCsdConfiguration.Ack_tout;
                target.Configuration.Sims[i].VoiceCsdConfiguration.Atempt_count = Configuration.Sims[i].VoiceCsdConfiguration.Atempt_count;
                for (var j = 0; j < 2; j++)
                {
                    target.Configuration.Sims[i].VoiceCsdConfiguration.QueryDialNumbers[j] =
                        Configuration.Sims[i].VoiceCsdConfiguration.QueryDialNumbers[j];
                    target.Configuration.Sims[i].VoiceCsdConfiguration.uDialNumb[j] = Configuration.Sims[i].VoiceCsdConfiguration.uDialNumb[j];
                }
                // Copies the combined work mode value as it stands, including the Operator3 bits
                // that CreateConfiguration ORs in.
                target.Configuration.Sims[i].VoiceCsdConfiguration.WorkMode = Configuration.Sims[i].VoiceCsdConfiguration.WorkMode;
            }
        }

        /// <summary>
        /// Copies each SIM's work type and the number of the balance check command at the same
        /// index; CheckBalansCmd needs two entries on both sides.
        /// </summary>
        public override void CloneSim()
        {
            var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
            if (target == null)
                return;
            for (var i = 0; i < 2; i++)
            {
                target.Configuration.Sims[i].WorkType = Configuration.Sims[i].WorkType;
                target.Configuration.CheckBalansCmd[i].NumberForDial = Configuration.CheckBalansCmd[i].NumberForDial;
            }
        }

        public override void CloneLind()
        {

        }

        /// <summary>
        /// Uses an if block instead of an early return, with the same result: a null target leaves
        /// everything untouched.
        /// </summary>
        public override void CloneLanCom()
        {
            var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
            if (target != null)
            {
                //LanWifi
                target.Configuration.LanWifi.APN = Configuration.LanWifi.APN;
                target.Configuration.LanWifi.Gateway = Configuration.LanWifi.Gateway;
                target.Configuration.LanWifi.Password = Configuration.LanWifi.Password;
                target.Configuration.LanWifi.PrimDNS = Configuration.LanWifi.PrimDNS;
                target.Configuration.LanWifi.SecDNS = Configuration.LanWifi.SecDNS;
                target.Configuration.LanWifi.StaticIP = Configuration.LanWifi.StaticIP;
                target.Configuration.LanWifi.SubNetMask = Configuration.LanWifi.SubNetMask;
                target.Configuration.LanWifi.Ack_Tout = Configuration.LanWifi.Ack_Tout;
                target.Configuration.LanWifi.AttemptCount = Configuration.LanWifi.AttemptCount;
                target.Configuration.LanWifi.DHCP_Enable = Configuration.LanWifi.DHCP_Enable;
                target.Configuration.LanWifi.SecutiryType = Configuration.LanWifi.SecutiryType;
                target.Configuration.LanWifi.WorkMode = Configuration.LanWifi.WorkMode;

                // Only the IP and Port of the two LAN/WiFi sockets are copied; other socket
                // members keep their target values.
                for (var j = 0; j < 2; j++)
                {
                    target.Configuration.LanWifi.SocketConfiguration[j].IP = Configuration.LanWifi.SocketConfiguration[j].IP;
                    target.Configuration.LanWifi.SocketConfiguration[j].Port =
                        Configuration.LanWifi.SocketConfiguration[j].Port;
                }
                target.Configuration.LanSockets.PCNDomainName[0].IP = Configuration.LanSockets.PCNDomainName[0].IP;
                target.Configuration.LanSockets.PCNDomainName[1].IP = Configuration.LanSockets.PCNDomainName[1].IP;
            }
        }

        /// <summary>
        /// Copies channel test intervals, the balance limit, PCN type and mode, channel priority,
        /// panel id and the ritm password into the target ARC block.
        /// </summary>
        public override void ClonePCN()
        {
            var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
            if (target == null)
                return;
            // Index 0 and 1 of the GPRS and Voice/CSD interval arrays are copied together,
            // matching their SizeConst of 2.
            for (var j = 0; j < 2; j++)
            {
                target.Configuration.ArcConfiguration.GPRS_TestTout[j] = Configuration.ArcConfiguration.GPRS_TestTout[j];
                target.Configuration.ArcConfiguration.VoiceCSD_TestTout[j] = Configuration.ArcConfiguration.VoiceCSD_TestTout[j];

            }
            target.Configuration.ArcConfiguration.LAN_Wifi_TestTout = Configuration.ArcConfiguration.LAN_Wifi_TestTout;
            target.Configuration.ArcConfiguration.SMS_TestTout = Configuration.ArcConfiguration.SMS_TestTout;
            target.Configuration.LowerLimitBalance = Configuration.LowerLimitBalance;


            target.Configuration.ArcConfiguration.PCN_Type = Configuration.ArcConfiguration.PCN_Type;
            target.Configuration.ArcConfiguration.WorkMode = Configuration.ArcConfiguration.WorkMode;

            for (var i = 0; i < 3; i++)
            {
                target.Configuration.ArcConfiguration.ChannelPriority[i] = Configuration.ArcConfiguration.ChannelPriority[i];
            }
            // Panel id and password loop over the source lengths, 4 and 16 bytes from the
            // constructor; the target arrays need the same sizes.
            for (var i = 0; i < Configuration.ArcConfiguration.PanelId.Length; i++)
            {
                target.Configuration.ArcConfiguration.PanelId[i] = Configuration.ArcConfiguration.PanelId[i];
            }
            for (var i = 0; i < Configuration.ArcConfiguration.ritmPass.Length; i++)
            {
                target.Configuration.ArcConfiguration.ritmPass[i] =
                    Configuration.ArcConfiguration.ritmPass[i];
            }
        }

        public override void CloneKeyboard()
        {

        }

        /// <summary>
        /// Copies wireless siren ids and masks, siren repeater ids and the Crow sensor table, first
        /// repairing any of those source arrays that are null.
        /// </summary>
        public override void CloneSiren()
        {
            var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
            if (target == null)
                return;
            // Replaces the whole source WirelessSirens value, not only wid, so enabledMask and
            // armAckEnabled are reset to whatever a fresh WirelessSirenConf holds before they are
            // copied below.
            if (Configuration.WirelessSirens.wid == null)
                Configuration.WirelessSirens = new WirelessSirenConf { wid = new uint[Lun19Consts.MaxWirelessSirens] };
            if (Configuration.WirelessSirens.wid != null)
            {
                for (var i = 0; i < Configuration.WirelessSirens.wid.Length; i++)
                {
                    target.Configuration.WirelessSirens.wid[i] = Configuration.WirelessSirens.wid[i];
                }
            }
            target.Configuration.WirelessSirens.enabledMask = Configuration.WirelessSirens.enabledMask;
            target.Configuration.WirelessSirens.armAckEnabled = Configuration.WirelessSirens.armAckEnabled;
            if (Configuration.WirelessSirenRetranslatorId == null)
                Configuration.WirelessSirenRetranslatorId = new byte[0x10];
            for (var i = 0; i < Configuration.WirelessSirenRetranslatorId.Length; i++)
            {
                target.Configuration.WirelessSirenRetranslatorId[i] = Configuration.WirelessSirenRetranslatorId[i];
            }
            // A missing sensor table is recreated with 30 entries, the constructor's size, so the
            // loop below reads 30 default entries.
            if (Configuration.crowWrlsSensors == null)
                Configuration.crowWrlsSensors = new CrowWirelessSensors[30];
            for (var i = 0; i < Configuration.crowWrlsSensors.Length; i++)
            {
                target.Configuration.crowWrlsSensors[i] = Configuration.crowWrlsSensors[i];
            }
            target.Configuration.crowWirelessSensorsExtSettingsEnable = Configuration.crowWirelessSensorsExtSettingsEnable;
        }

        /// <summary>
        /// Copies radio timeouts and receiver type, network setting, sensor table, zone repeater
        /// ids and wireless output settings into the target.
        /// </summary>
        public override void CloneWireless()
        {
            var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
            if (target == null)
                return;

            target.Configuration.Radio.SensorAutoRestoreTout = Configuration.Radio.SensorAutoRestoreTout;
            target.Configuration.Radio.SensorLostTout = Configuration.Radio.SensorLostTout;
            target.Configuration.Radio.WirelessZonesRecieverType = Configuration.Radio.WirelessZonesRecieverType;
            target.Configuration.RieltaNetwork = Configuration.RieltaNetwork;
            // Unlike the other arrays here, a null sensor table is skipped rather than recreated;
            // when present, exactly 32 entries are copied, so both sides need at least 32.
            if (Configuration.WLSSensorConfig != null)
            {
                for (var i = 0; i < 32; i++)
                {
                    target.Configuration.WLSSensorConfig[i] = Configuration.WLSSensorConfig[i];
                }
            }
            if (Configuration.WirelessZoneRetranslatorId == null)
                Configuration.WirelessZoneRetranslatorId = new byte[30];
            for (var i = 0; i < Configuration.WirelessZoneRetranslatorId.Length; i++)
            {
                target.Configuration.WirelessZoneRetranslatorId[i] = Configuration.WirelessZoneRetranslatorId[i];
            }
            target.Configuration.WirelessOutDisabledMask = Configuration.WirelessOutDisabledMask;
            // A null wireless output array is recreated with MaxWirelessOutputs entries, so the
            // loop copies that many default entries into the target.
            if (Configuration.WrlsOuts == null)
            {
                Configuration.WrlsOuts = new WirelessOutConfig[Lun19Consts.MaxWirelessOutputs];
            }
            for (var i = 0; i < Configuration.WrlsOuts.Length; i++)
            {
                target.Configuration.WrlsOuts[i].wid = Configuration.WrlsOuts[i].wid;
                target.Configuration.WrlsOuts[i].RetranslatorId = Configuration.WrlsOuts[i].RetranslatorId;
                target.Configuration.WrlsOuts[i].type = Configuration.WrlsOuts[i].type;
                target.Configuration.WrlsOuts[i].tout = Configuration.WrlsOuts[i].tout;
            }
            target.Configuration.WirelessOutArmAckDisabled = Configuration.WirelessOutArmAckDisabled;
        }

        /// <summary>
        /// The target is looked up inside the loop, so with no target every iteration is skipped
        /// and nothing is copied.
        /// </summary>
        public override void CloneOut()
        {
            for (var i = 0; i < Configuration.Outs.Length; i++)
            {
                var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
                if (target == null)
                    continue;
                target.Configuration.Outs[i].OutType = Configuration.Outs[i].OutType;
                target.Configuration.Outs[i].Tout = Configuration.Outs[i].Tout;
            }
        }

        /// <summary>
        /// Only zones still flagged as new are copied, and each copied zone then has its flag
        /// cleared on both proxies. Example: the first call copies all MaxZones zones; a second
        /// call copies none until something sets a flag back to true.
        /// </summary>
        public override void CloneZone()
        {
            for (var i = 0; i < Configuration.Zones.Length; i++)
            {
                if (!IsNewZones[i].IsNew)
                    continue;
                var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
                if (target == null)
                    continue;
                target.Configuration.Zones[i].Group = Configuration.Zones[i].Group;
                target.Configuration.Zones[i].ZoneType = Configuration.Zones[i].ZoneType;
                target.Configuration.Zones[i].Info = Configuration.Zones[i].Info;
                target.Configuration.Zones[i].RadioID = Configuration.Zones[i].RadioID;
                target.Configuration.Zones[i].Silent = Configuration.Zones[i].Silent;
                // The target gets a fresh flag object set to false, while the source flag below is
                // changed in place.
                target.IsNewZones[i] = new IsNewZone(false);
                IsNewZones[i].IsNew = false;
            }
        }

        public override void CloneExtenders()
        {
            
        }

        public override void CloneDozor()
        {
                
        }

        public override void CloneTK()
        {
            
        }

        /// <summary>
        /// Copies the enable flags, all eight filter values and the numbers of the eight SMS phone
        /// entries, plus the call-to-owner and alarm-only bits.
        /// </summary>
        public override void CloneSms()
        {
            var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
            if (target == null)
                return;
            target.Configuration.SMSConfiguration.EnableNumbers = Configuration.SMSConfiguration.EnableNumbers;
            for (var i = 0; i < Configuration.SMSConfiguration.FilterSet.Length; i++)
            {
                target.Configuration.SMSConfiguration.FilterSet[i] = Configuration.SMSConfiguration.FilterSet[i];
            }
            // Only NumberForDial of each phone entry is copied; other DialNumber fields keep their
            // target values.
            for (var i = 0; i < Configuration.SMSConfiguration.Phone_numbers.Length; i++)
            {
                target.Configuration.SMSConfiguration.Phone_numbers[i].NumberForDial =
                    Configuration.SMSConfiguration.Phone_numbers[i].NumberForDial;
            }
            target.Configuration.SmsConf.CallToOwnerBits = Configuration.SmsConf.CallToOwnerBits;
            target.Configuration.SmsConf.CallOnlyOnAlarmBits = Configuration.SmsConf.CallOnlyOnAlarmBits;

        }

        /// <summary>
        /// Loops over the source lengths, three entries with two command numbers each from the
        /// constructor; the target needs at least as many at both levels.
        /// </summary>
        public override void CloneRemoteConfig()
        {
            var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;
            if (target == null)
                return;
            for (var i = 0; i < Configuration.NewRemoteConfigurations.Length; i++)
            {
                target.Configuration.NewRemoteConfigurations[i].Port = Configuration.NewRemoteConfigurations[i].Port;
                target.Configuration.NewRemoteConfigurations[i].IP = Configuration.NewRemoteConfigurations[i].IP;
                target.Configuration.NewRemoteConfigurations[i].WorkMode = Configuration.NewRemoteConfigurations[i].WorkMode;
                for (var j = 0; j < Configuration.NewRemoteConfigurations[i].CMDNumber.Length; j++)
                {
                    target.Configuration.NewRemoteConfigurations[i].CMDNumber[j].NumberForDial
                        = Configuration.NewRemoteConfigurations[i].CMDNumber[j].NumberForDial;
                }
            }
        }

        /// <summary>
        /// Copies the remote update server and port into the target.
        /// </summary>
        public override void CloneRemoteUpdate()
        {
            var target = OriginalLunConfigurationProxy as Lun19ConfigurationProxy;

            if (target == null)
            {
                return;
            }
            target.Configuration.RemoteUpdate.port = Configuration.RemoteUpdate.port;
            target.Configuration.RemoteUpdate.Server = Configuration.RemoteUpdate.Server;
        }

        /// <summary>
        /// Empty body, so keys and passwords are not copied by this proxy.
        /// </summary>
        public override void CloneKeysPasswords()
        {
        }
    }
}
