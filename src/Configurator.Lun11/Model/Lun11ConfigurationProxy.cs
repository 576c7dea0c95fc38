/*
 * Wraps the EEPROM-layout configuration together with an additional configuration block, and keeps
 * a second proxy, OriginalLunConfigurationProxy, that receives copies of selected settings. The
 * constructor allocates every array at fixed sizes and marks all 144 zones as new. Each Clone
 * method copies one area of settings from this proxy's Configuration and AdditionalConfiguration
 * into the other proxy, mostly element by element into that proxy's own arrays. Within this class
 * only CloneGroups creates the other proxy when it is missing; the other Clone methods write
 * nothing while it is null or not a Lun11ConfigurationProxy. Static helpers tell whether a zone,
 * output or siren number belongs to the panel itself, and compute an extender index from it.
 */
#region Usings

using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun11.Model.Consts;

#endregion

namespace NorbeRex.Lun11.Model
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Lun11ConfigurationProxy : BaseLun11ConfigurationProxy
    {
        #region Fields

        /// <summary>
        /// Основная конфигурация ББ
        /// </summary>
        public Lun11Configuration Configuration;

        /// <summary>
        /// Дополнительная конфигурация ББ
        /// </summary>
        public AdditionalLun11Configuration AdditionalConfiguration;

        /// <summary>
        /// Пароли групп
        /// </summary>
        public GroupPasswords Lun11GroupPasswords;

        #endregion

        #region Methods

        /// <summary>
        /// Получить внутреннюю модель
        /// </summary>
        public virtual object GetRealConfiguration()
        {
            // Returns the EEPROM-layout object typed as object. It is null if an overriding
            // CreateLun11Configuration left Configuration unset, and an override of this method
            // can return a different model.
            return Configuration;
        }

        /// <summary>
        /// Both calls are virtual, so in a derived type the overrides run before the derived
        /// constructor body, while fields assigned in that body still hold their defaults.
        /// </summary>
        public Lun11ConfigurationProxy()
        {
            // Must run before anything reads Configuration or AdditionalConfiguration, since every
            // array they hold is allocated there.
            CreateConfiguration();
            // Starts every zone flagged as new, so the first CloneZone call copies all 144 zones.
            InitializedIsNewZonesFlag();
        }

        /// <summary>
        /// Создать оригинальную модель
        /// </summary>
        protected virtual void CreateOriginalModel()
        {
            // Creates the other proxy only when it is absent, so repeated CloneGroups calls keep
            // writing into the same instance. Its constructor builds a separate full set of arrays
            // with the same lengths, and the Clone methods rely on that when indexing it in step
            // with this proxy. That constructor does not call this method, so no chain of proxies
            // is built.
            OriginalLunConfigurationProxy = OriginalLunConfigurationProxy ?? (OriginalLunConfigurationProxy = new Lun11ConfigurationProxy());
        }

        /// <summary>
        /// Инициализировать флаг считана ли зона или создана
        /// </summary>
        protected virtual void InitializedIsNewZonesFlag()
        {
            // Sized to the 144 entries of Configuration.Zones. CloneZone indexes this array with
            // each zone index, so it must be at least as long as Zones.
            IsNewZones = new IsNewZone[144];
            for (int i = 0; i < IsNewZones.Length; i++)
            {
                IsNewZones[i] = new IsNewZone(true);
            }
        }

        /// <summary>
        /// Создать внутреннюю модель конфигурации
        /// </summary>
        protected virtual void CreateLun11Configuration()
        {
            // Hook for derived proxies, which may create another instance here or leave it null;
            // CreateConfiguration checks for null right after this call.
            Configuration = new Lun11Configuration();
        }

        /// <summary>
        /// Создать все модели данных необходимые для корректной работы с EEPROM LUN-11
        /// </summary>
        protected virtual void CreateConfiguration()
        {
            CreateLun11Configuration();
            
            // If the hook produced no model, nothing else is allocated, AdditionalConfiguration
            // included. The Clone methods dereference Configuration without a check, so they
            // require this model to exist.
            if (Configuration == null) return;
            
            // Two SIM entries, matching the SizeConst of 2 on Sims, each with three socket slots.
            // CloneGPRS reads sockets 0 to 2 directly, so fewer than three slots would throw
            // IndexOutOfRangeException.
            Configuration.Sims = new[]
                {
                    new SimConfiguration
                    {
                        Sockets = new SocketConfiguration[3]
                    },

                    new SimConfiguration
                    {
                        Sockets = new SocketConfiguration[3]
                    }
                };

            // Each length here equals the SizeConst declared on the matching Lun11Configuration
            // field, so the sequential ByValArray layout gets exactly that many elements. The
            // Clone methods also loop over these lengths and index both proxies with the same
            // index.
            Configuration.Groups = new GroupConfiguration[Lun11Consts.MaxGroups];
            Configuration.KeyboardGroupMask = new ushort[Lun11Consts.MaxGroups];
            Configuration.LindGroups = new byte[Lun11Consts.MaxLinds];
            Configuration.PanelId = new byte[Lun11Consts.MaxPanelLength];
            Configuration.WirelessZones = new WirelesZones[Lun11Consts.MaxWirelessZones];
            // The 144 zones match the Zones SizeConst and the number of IsNewZones flags.
            Configuration.Zones = new ZoneConfiguration[144];
            Configuration.Outs = new OutConfiguration[Lun11Consts.MaxOuts];
            Configuration.GprsUpdates = new GprsUpdate[2];
            Configuration.EnableWirelesZones = new ushort[3];
            Configuration.ChannelPrior = new byte[5];
            Configuration.ChannelTout = new uint[5];
            Configuration.ArmReadyBypassZoneMask = new uint[8];
            Configuration.ZonesQueue = new GriffQueue[64];
            Configuration.Griffs = new GriffConfiguration[Lun11Consts.MaxGroups];
            // Gives each zone's Line.Level its own three-element array.
            for (var i = 0; i < Configuration.Zones.Length; i++)
                Configuration.Zones[i].Line.Level = new ushort[3];

            // Each address field holds four bytes, one per IPv4 octet. CloneLanCom copies them
            // byte by byte, so the other proxy's arrays must be at least this long.
            Configuration.Lancom = new LanComConfiguration
            {
                IPAddres = new byte[4],
                GW = new byte[4],
                SubNetMask = new byte[4],
                PCN1_IP = new byte[4],
                PCN2_IP = new byte[4],
                PrimDNS = new byte[4],
                SecDNS = new byte[4]
            };

            // Every group gets its own eight-element ZonesMask. CloneGroups copies this array
            // element by element and relies on the same length in both proxies.
            for (var i = 0; i < Lun11Consts.MaxGroups; i++)
            {
                Configuration.Groups[i] = new GroupConfiguration { ZonesMask = new uint[8] };
            }

            // One password set per group. Each set has fixed-size arrays for iButton keys, user
            // passwords and phone numbers, sized by the per-group constants.
            AdditionalConfiguration = new AdditionalLun11Configuration
            {
                GroupPasswords = new GroupPasswords[Lun11Consts.MaxGroups]
            };

            for (var i = 0; i < Lun11Consts.MaxGroups; i++)
            {
                AdditionalConfiguration.GroupPasswords[i] = new GroupPasswords
                {
                    IButtonKeys = new uint[Lun11Consts.IButtonKeysPerGroup],
                    UserPasswords = new uint[Lun11Consts.UserPasswordsPerGroup],
                    GroupPhoneNumbers = new ulong[Lun11Consts.UserPhoneNumbersCountPerGroup]
                };
            }
        }

        /// <summary>
        /// По зоне индекс модуля расширения
        /// </summary>
        /// <param name="zone">Зона</param>
        /// <returns></returns>
        public static int GetExtenderNumberByZone(int zone)
        {
            // 8 зон в lun + 10 зон в каждом расширителе
            return (zone - Lun11Consts.ZonesPerLun) / Lun11Consts.ZonesPerExtender;
        }

        /// <summary>
        /// Является ли зона lun'овской
        /// </summary>
        /// <param name="zone">Зона</param>
        /// <returns></returns>
        public static bool IsLunZone(int zone)
        {
            // Negative numbers return false. Check this before calling GetExtenderNumberByZone,
            // which subtracts ZonesPerLun and divides by ZonesPerExtender. C# integer division
            // truncates toward zero, so the panel zone ZonesPerLun − 1 yields 0 whenever
            // ZonesPerExtender is above 1, the same index as the first extender. Example: zone
            // ZonesPerLun + ZonesPerExtender gives ZonesPerExtender / ZonesPerExtender = 1.
            return zone >= 0 && zone < Lun11Consts.ZonesPerLun;
        }

        /// <summary>
        /// Получить индекс расширителя по выходу
        /// </summary>
        public static int GetExtenderNumberByOut(int outNumber)
        {
            // 4 выхода в lun + 2 выхода в каждом расширителе
            return (outNumber - Lun11Consts.OutsPerLun) / Lun11Consts.OutsPerExtender;
        }

        /// <summary>
        /// Получить индекс расширителя по сирене
        /// </summary>
        public static int GetExtenderNumberBySiren(int sirenNumber)
        {
            // 1 сирена в lun + 1 сирена в каждом расширителе
            return (sirenNumber - Lun11Consts.SirenPerLun) / Lun11Consts.SirensPerExtender;
        }

        /// <summary>
        /// Является ли выход lun'овским
        /// </summary>
        public static bool IsLunOut(int outNumber)
        {
            // The same rule applies to outputs: GetExtenderNumberByOut is meaningful only for a
            // number this returns false for. For example, outNumber = OutsPerLun + 2 *
            // OutsPerExtender + 1 gives (2 * OutsPerExtender + 1) / OutsPerExtender = 2 when
            // OutsPerExtender is above 1.
            return outNumber >= 0 && outNumber < Lun11Consts.OutsPerLun;
        }

        /// <summary>
        /// Является ли сирена lun'овской
        /// </summary>
        public static bool IsLunSiren(int SirenNumber)
        {
            // Siren counterpart of the checks above. GetExtenderNumberBySiren subtracts
            // SirenPerLun and divides by SirensPerExtender, so sirenNumber = SirenPerLun maps to
            // extender 0.
            return SirenNumber >= 0 && SirenNumber < Lun11Consts.SirenPerLun;
        }

        #endregion Methods

        #region Clone

        /// <summary>
        /// Copies the per-group settings and the per-group password data. Each group's SirenMask is
        /// copied by CloneSiren and its LindsMask by CloneLind, not here.
        /// </summary>
        public override void CloneGroups()
        {
            // This is the only call in the class that creates the other proxy. Calling CloneGroups
            // first lets the other Clone methods take effect when nothing else has set that proxy.
            CreateOriginalModel();
            for (var i = 0; i < Configuration.Groups.Length; i++)
            {
                // The cast yields null when the stored proxy is of another type, and then every
                // iteration is skipped.
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model == null) continue;
                model.Configuration.Groups[i].ExtendersMask = Configuration.Groups[i].ExtendersMask;
                model.Configuration.Groups[i].KeyboardsMask = Configuration.Groups[i].KeyboardsMask;
                model.Configuration.Groups[i].ExitTimeout = Configuration.Groups[i].ExitTimeout;
                model.Configuration.Groups[i].EntryTimeout = Configuration.Groups[i].EntryTimeout;
                model.Configuration.Groups[i].GroupType = Configuration.Groups[i].GroupType;
                model.Configuration.Groups[i].MasterGroupMask = Configuration.Groups[i].MasterGroupMask;
                model.Configuration.Groups[i].GroupDepended = Configuration.Groups[i].GroupDepended;
                model.Configuration.Groups[i].Griff = Configuration.Groups[i].Griff;

                // Mask words are copied one by one into the other proxy's own array instead of
                // sharing the reference, so later edits here leave the copy unchanged.
                for (var j = 0; j < Configuration.Groups[i].ZonesMask.Length; j++)
                    model.Configuration.Groups[i].ZonesMask[j] = Configuration.Groups[i].ZonesMask[j];
            }

            // Loops over this proxy's password count and indexes the other proxy with the same i;
            // both proxies hold MaxGroups entries from their constructors.
            for (var i = 0; i < AdditionalConfiguration.GroupPasswords.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model == null) continue;
                model.AdditionalConfiguration.GroupPasswords[i].FirePassword = AdditionalConfiguration.GroupPasswords[i].FirePassword;
                model.AdditionalConfiguration.GroupPasswords[i].AdminPassword = AdditionalConfiguration.GroupPasswords[i].AdminPassword;

                for (var j = 0; j < AdditionalConfiguration.GroupPasswords[i].GroupPhoneNumbers.Length; j++)
                    model.AdditionalConfiguration.GroupPasswords[i].GroupPhoneNumbers[j] = AdditionalConfiguration.GroupPasswords[i].GroupPhoneNumbers[j];

                for (var j = 0; j < AdditionalConfiguration.GroupPasswords[i].IButtonKeys.Length; j++)
                    model.AdditionalConfiguration.GroupPasswords[i].IButtonKeys[j] = AdditionalConfiguration.GroupPasswords[i].IButtonKeys[j];

                for (var j = 0; j < AdditionalConfiguration.GroupPasswords[i].UserPasswords.Length; j++)
                    model.AdditionalConfiguration.GroupPasswords[i].UserPasswords[j] = AdditionalConfiguration.GroupPasswords[i].UserPasswords[j];
            }
        }

        public override void CloneGroupStage()
        {
            
        }

        public override void CloneWirelessSiren()
        {
            
        }

        /// <summary>
        /// Copies only the master password and the remote-configuration switch.
        /// </summary>
        public override void CloneAdditional()
        {
            var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (model == null) return;

            model.Configuration.MasterPassword = Configuration.MasterPassword;
            model.Configuration.EnableRemoteConfig = Configuration.EnableRemoteConfig;
        }

        /// <summary>
        /// Copies only the FTP server name and port.
        /// </summary>
        public override void CloneFTP()
        {
            var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (model == null) return;

            model.Configuration.Ftp.ServerName = Configuration.Ftp.ServerName;
            model.Configuration.Ftp.Port = Configuration.Ftp.Port;
        }

        /// <summary>
        /// Copies the three fire timeouts and the fire settings value.
        /// </summary>
        public override void CloneFire()
        {
            var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (model == null) return;

            model.Configuration.FireConfig.ResetTimeout = Configuration.FireConfig.ResetTimeout;
            model.Configuration.FireConfig.WaitTimeout = Configuration.FireConfig.WaitTimeout;
            model.Configuration.FireConfig.WaitForSecondAlarmTimeout = Configuration.FireConfig.WaitForSecondAlarmTimeout;

            model.Configuration.FireConfig.FireSettings = Configuration.FireConfig.FireSettings;
        }

        /// <summary>
        /// For each SIM, copies all three sockets, the GPRS work settings, APN credentials, attempt
        /// count and confirmation timeout, and then the APN data of each GPRS update entry. The
        /// GPRS test timeout is copied by ClonePCN instead.
        /// </summary>
        public override void CloneGPRS()
        {
            for (var i = 0; i < Configuration.Sims.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model == null) continue;
                model.Configuration.Sims[i].Sockets[0].IP = Configuration.Sims[i].Sockets[0].IP;
                model.Configuration.Sims[i].Sockets[1].IP = Configuration.Sims[i].Sockets[1].IP;
                model.Configuration.Sims[i].Sockets[2].IP = Configuration.Sims[i].Sockets[2].IP;

                model.Configuration.Sims[i].Sockets[0].Port = Configuration.Sims[i].Sockets[0].Port;
                model.Configuration.Sims[i].Sockets[1].Port = Configuration.Sims[i].Sockets[1].Port;
                model.Configuration.Sims[i].Sockets[2].Port = Configuration.Sims[i].Sockets[2].Port;

                model.Configuration.Sims[i].Sockets[0].Protocol = Configuration.Sims[i].Sockets[0].Protocol;
                model.Configuration.Sims[i].Sockets[1].Protocol = Configuration.Sims[i].Sockets[1].Protocol;
                model.Configuration.Sims[i].Sockets[2].Protocol = Configuration.Sims[i].Sockets[2].Protocol;

                model.Configuration.Sims[i].Sockets[0].SocketSettings = Configuration.Sims[i].Sockets[0].SocketSettings;
                model.Configuration.Sims[i].Sockets[1].SocketSettings = Configuration.Sims[i].Sockets[1].SocketSettings;
                model.Configuration.Sims[i].Sockets[2].SocketSettings = Configuration.Sims[i].Sockets[2].SocketSettings;

                model.Configuration.Sims[i].GPRS.WorkSettings = Configuration.Sims[i].GPRS.WorkSettings;

                model.Configuration.Sims[i].GPRS.Apn.UserName = Configuration.Sims[i].GPRS.Apn.UserName;
                model.Configuration.Sims[i].GPRS.Apn.Password = Configuration.Sims[i].GPRS.Apn.Password;
                model.Configuration.Sims[i].GPRS.Apn.Name = Configuration.Sims[i].GPRS.Apn.Name;

                model.Configuration.Sims[i].GPRS.AttemptCount = Configuration.Sims[i].GPRS.AttemptCount;
                model.Configuration.Sims[i].GPRS.ConfirmationTimeout = Configuration.Sims[i].GPRS.ConfirmationTimeout;
            }

            // GprsUpdates has two entries, and only their APN name, user name and password are
            // copied.
            for (var i = 0; i < Configuration.GprsUpdates.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model == null) continue;
                model.Configuration.GprsUpdates[i].Apn.Name = Configuration.GprsUpdates[i].Apn.Name;
                model.Configuration.GprsUpdates[i].Apn.UserName = Configuration.GprsUpdates[i].Apn.UserName;
                model.Configuration.GprsUpdates[i].Apn.Password = Configuration.GprsUpdates[i].Apn.Password;
            }
        }

        /// <summary>
        /// Copies each SIM's CSD channel settings except its test timeout, which ClonePCN copies.
        /// </summary>
        public override void CloneCSD()
        {
            for (var i = 0; i < Configuration.Sims.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model == null) continue;
                model.Configuration.Sims[i].CSD.FirstPCNOrlan = Configuration.Sims[i].CSD.FirstPCNOrlan;
                model.Configuration.Sims[i].CSD.SecondPCNOrlan = Configuration.Sims[i].CSD.SecondPCNOrlan;
                model.Configuration.Sims[i].CSD.AttemptCount = Configuration.Sims[i].CSD.AttemptCount;
                model.Configuration.Sims[i].CSD.AckTimeout = Configuration.Sims[i].CSD.AckTimeout;
                model.Configuration.Sims[i].CSD.FirstQueryOrlan = Configuration.Sims[i].CSD.FirstQueryOrlan;
                model.Configuration.Sims[i].CSD.SecondQueryOrlan = Configuration.Sims[i].CSD.SecondQueryOrlan;
                model.Configuration.Sims[i].CSD.WorkSettings = Configuration.Sims[i].CSD.WorkSettings;
            }
        }

        /// <summary>
        /// Copies each SIM's voice channel settings except its test timeout, which ClonePCN copies.
        /// </summary>
        public override void CloneVoice()
        {
            for (var i = 0; i < Configuration.Sims.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model == null) continue;
                model.Configuration.Sims[i].Voice.FirstPCNOrlan = Configuration.Sims[i].Voice.FirstPCNOrlan;
                model.Configuration.Sims[i].Voice.SecondPCNOrlan = Configuration.Sims[i].Voice.SecondPCNOrlan;
                model.Configuration.Sims[i].Voice.AttemptCount = Configuration.Sims[i].Voice.AttemptCount;
                model.Configuration.Sims[i].Voice.AckTimeout = Configuration.Sims[i].Voice.AckTimeout;
                model.Configuration.Sims[i].Voice.FirstQueryOrlan = Configuration.Sims[i].Voice.FirstQueryOrlan;
                model.Configuration.Sims[i].Voice.SecondQueryOrlan = Configuration.Sims[i].Voice.SecondQueryOrlan;
                model.Configuration.Sims[i].Voice.WorkSettings = Configuration.Sims[i].Voice.WorkSettings;
            }
        }

        /// <summary>
        /// Copies only each SIM's GSM settings.
        /// </summary>
        public override void CloneSim()
        {
            for (var i = 0; i < Configuration.Sims.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.Sims[i].GSMSettings = Configuration.Sims[i].GSMSettings;
            }
        }

        /// <summary>
        /// Copies the LIND group bytes, the EnableLind and EnableTAN values, and each group's
        /// LindsMask.
        /// </summary>
        public override void CloneLind()
        {
            for (var i = 0; i < Configuration.LindGroups.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.LindGroups[i] = Configuration.LindGroups[i];
            }

            var connectionModel = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (connectionModel != null)
                connectionModel.Configuration.EnableLind = Configuration.EnableLind;

            var moningModel = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (moningModel != null)
                moningModel.Configuration.EnableTAN = Configuration.EnableTAN;

            for (var i = 0; i < Configuration.Groups.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.Groups[i].LindsMask = Configuration.Groups[i].LindsMask;
            }
        }

        /// <summary>
        /// Copies EnableMON and the LanCom settings. Each address array is copied byte by byte into
        /// the other proxy's array, and the LanCom test timeout is copied by ClonePCN.
        /// </summary>
        public override void CloneLanCom()
        {
            var connectionModel = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (connectionModel != null)
                connectionModel.Configuration.EnableMON = Configuration.EnableMON;

            var lanComModel = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (lanComModel != null)
                lanComModel.Configuration.Lancom.Enable = Configuration.Lancom.Enable;

            for (var i = 0; i < Configuration.Lancom.IPAddres.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.Lancom.IPAddres[i] = Configuration.Lancom.IPAddres[i];
            }

            for (var i = 0; i < Configuration.Lancom.GW.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.Lancom.GW[i] = Configuration.Lancom.GW[i];
            }

            for (var i = 0; i < Configuration.Lancom.SubNetMask.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.Lancom.SubNetMask[i] = Configuration.Lancom.SubNetMask[i];
            }

            for (var i = 0; i < Configuration.Lancom.PrimDNS.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.Lancom.PrimDNS[i] = Configuration.Lancom.PrimDNS[i];
            }

            for (var i = 0; i < Configuration.Lancom.SecDNS.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.Lancom.SecDNS[i] = Configuration.Lancom.SecDNS[i];
            }

            for (var i = 0; i < Configuration.Lancom.PCN1_IP.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.Lancom.PCN1_IP[i] = Configuration.Lancom.PCN1_IP[i];
            }

            var lanCom = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (lanCom != null)
                lanCom.Configuration.Lancom.PCN1_Port = Configuration.Lancom.PCN1_Port;

            for (var i = 0; i < Configuration.Lancom.PCN2_IP.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.Lancom.PCN2_IP[i] = Configuration.Lancom.PCN2_IP[i];
            }

            var pcn2PortModel = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (pcn2PortModel != null)
                pcn2PortModel.Configuration.Lancom.PCN2_Port = Configuration.Lancom.PCN2_Port;

            var attempConnectModel = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (attempConnectModel != null)
                attempConnectModel.Configuration.Lancom.AttemptConnect = Configuration.Lancom.AttemptConnect;

            var countAttemModel = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (countAttemModel != null)
                countAttemModel.Configuration.Lancom.CountAttempt = Configuration.Lancom.CountAttempt;

            var waitAckAnswerModel = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (waitAckAnswerModel != null)
                waitAckAnswerModel.Configuration.Lancom.WaitAckAnswer = Configuration.Lancom.WaitAckAnswer;
        }

        /// <summary>
        /// Copies the channel priorities and timeouts, the voice, GPRS and CSD test timeouts of
        /// each SIM, the LanCom test timeout and the panel identifier bytes.
        /// </summary>
        public override void ClonePCN()
        {
            for (var i = 0; i < Configuration.ChannelPrior.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.ChannelPrior[i] = Configuration.ChannelPrior[i];
            }

            for (var i = 0; i < Configuration.Sims.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model == null) continue;
                
                model.Configuration.Sims[i].Voice.TestTimeout = Configuration.Sims[i].Voice.TestTimeout;
                model.Configuration.Sims[i].GPRS.TestTimeout = Configuration.Sims[i].GPRS.TestTimeout;
                model.Configuration.Sims[i].CSD.TestTimeout = Configuration.Sims[i].CSD.TestTimeout;
            }

            for (var i = 0; i < Configuration.ChannelTout.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.ChannelTout[i] = Configuration.ChannelTout[i];
            }

            var lanModel = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (lanModel != null)
                lanModel.Configuration.Lancom.TestTimeout = Configuration.Lancom.TestTimeout;

            for (var i = 0; i < Configuration.PanelId.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.PanelId[i] = Configuration.PanelId[i];
            }
        }

        /// <summary>
        /// Copies the keyboard group masks and the EnableTamper and EnableKeyboard values.
        /// </summary>
        public override void CloneKeyboard()
        {
            for (var i = 0; i < Configuration.KeyboardGroupMask.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.KeyboardGroupMask[i] = Configuration.KeyboardGroupMask[i];
            }

            var tamperModel = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (tamperModel != null)
                tamperModel.Configuration.EnableTamper = Configuration.EnableTamper;

            var model1 = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (model1 != null)
                model1.Configuration.EnableKeyboard = Configuration.EnableKeyboard;
        }

        /// <summary>
        /// Copies the two siren timeouts and each group's SirenMask; if the other proxy is missing,
        /// the method returns before writing anything.
        /// </summary>
        public override void CloneSiren()
        {
            var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (model == null) return;
            
            model.Configuration.SirenTimeouts.Secure = Configuration.SirenTimeouts.Secure;
            model.Configuration.SirenTimeouts.Fire = Configuration.SirenTimeouts.Fire;

            for (var i = 0; i < Configuration.Groups.Length; i++)
                model.Configuration.Groups[i].SirenMask = Configuration.Groups[i].SirenMask;
        }

        /// <summary>
        /// Copies the wireless zone entries, the bypass zone masks and the wireless receiver
        /// settings.
        /// </summary>
        public override void CloneWireless()
        {
            for (var i = 0; i < Configuration.WirelessZones.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model == null) continue;
                
                model.Configuration.WirelessZones[i].Group = Configuration.WirelessZones[i].Group;
                model.Configuration.WirelessZones[i].SensorId = Configuration.WirelessZones[i].SensorId;
                model.Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob = Configuration.WirelessZones[i].ZoneTypeAndSilentAndKeyFob;
            }

            for (var i = 0; i < Configuration.ArmReadyBypassZoneMask.Length; i++)
            {
                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                if (model != null)
                    model.Configuration.ArmReadyBypassZoneMask[i] = Configuration.ArmReadyBypassZoneMask[i];
            }

            var model1 = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (model1 == null) return;
            
            model1.Configuration.TestTimeoutWrlsConnect = Configuration.TestTimeoutWrlsConnect;
            model1.Configuration.WirelessZonesRecieverType = Configuration.WirelessZonesRecieverType;
            // Unlike the element loops above, this replaces the other proxy's array with a fresh
            // copy, so the two never share it. A null array stays null in the other proxy.
            model1.Configuration.EnableWirelesZones = Configuration.EnableWirelesZones == null ? null : (ushort[])Configuration.EnableWirelesZones.Clone();
            model1.Configuration.SendInterferenceCode = Configuration.SendInterferenceCode;
        }

        /// <summary>
        /// Copies the type, group mask and zone of every output.
        /// </summary>
        public override void CloneOut()
        {
            var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (model == null) return;
            
            for (var i = 0; i < Configuration.Outs.Length; i++)
            {
                model.Configuration.Outs[i].Type = Configuration.Outs[i].Type;
                model.Configuration.Outs[i].GroupMask = Configuration.Outs[i].GroupMask;
                model.Configuration.Outs[i].Zone = Configuration.Outs[i].Zone;
            }
        }

        /// <summary>
        /// Copies only zones still flagged as new, then clears their flags, so each zone is copied
        /// once. EnableExtender is copied on every call.
        /// </summary>
        public override void CloneZone()
        {
            for (var i = 0; i < Configuration.Zones.Length; i++)
            {
                // The constructor flags every zone as new, so the first call copies them all;
                // later calls skip zones already copied unless a flag is set again.
                if (!IsNewZones[i].IsNew) continue;

                var model = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
                // When no other proxy exists, this skips the flag reset too, so the zone is still
                // copied on a later call once that proxy is available.
                if (model == null) continue;
                model.Configuration.Zones[i].Group = Configuration.Zones[i].Group;
                model.Configuration.Zones[i].ZoneType = Configuration.Zones[i].ZoneType;
                model.Configuration.Zones[i].Line.DebounceValue = Configuration.Zones[i].Line.DebounceValue;
                model.Configuration.Zones[i].Line.ReturnToNormaDebounce = Configuration.Zones[i].Line.ReturnToNormaDebounce;
                model.Configuration.Zones[i].Line.Treshold = Configuration.Zones[i].Line.Treshold;
                model.Configuration.Zones[i].Line.Type = Configuration.Zones[i].Line.Type;

                // The other proxy gets a fresh non-new flag object for this zone.
                model.IsNewZones[i] = new IsNewZone(false);

                // Cleared only after the copy succeeds, which keeps the next CloneZone call from
                // copying this zone again.
                IsNewZones[i].IsNew = false;
            }

            var model1 = OriginalLunConfigurationProxy as Lun11ConfigurationProxy;
            if (model1 != null)
                model1.Configuration.EnableExtender = Configuration.EnableExtender;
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

        public override void CloneSms()
        {
        }

        public override void CloneRemoteConfig()
        {
        }

        public override void CloneRemoteUpdate()
        {
        }

        /// <summary>
        /// Throws for this model. The iButton keys and user passwords are copied by CloneGroups.
        /// </summary>
        public override void CloneKeysPasswords()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
