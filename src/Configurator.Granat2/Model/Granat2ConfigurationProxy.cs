/*
 * Holds an editable GT Panel configuration: the main block plus two additional blocks, all filled
 * with defaults when the object is built. A second instance of this class, created on first demand
 * and kept in OriginalLunConfigurationProxy, serves as the original model. Each Clone* override
 * copies one settings section from this instance into that original. Struct sections go through a
 * binary round trip so the two instances share no inner arrays. Byte arrays are cloned and scalar
 * fields are assigned.
 */
namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;
    using NorbeRex.SharedResources;

    /// <summary>
    /// Прокси конфигурации GT Panel: основная конфигурация (адрес 0) и параметры (пользователи, адрес 65536).
    /// </summary>
    [Serializable]
    public class Granat2ConfigurationProxy : BaseGranat2ConfigurationProxy
    {
#pragma warning disable 649
        public Granat2Configuration Configuration;
        /// <summary>
        /// Both additional blocks come from separate CreateAdditional calls, so they are
        /// independent objects with their own user arrays.
        /// </summary>
        public AdditionalGranat2Configuration AdditionalConfiguration;
        public AdditionalGranat2Configuration Granat2GroupPasswords;
#pragma warning restore 649

        public Granat2ConfigurationProxy()
        {
            // Defaults are built in the constructor. The original created by CreateOriginalModel
            // is constructed the same way, so it starts with the same defaults.
            CreateConfiguration();
        }

        protected override void CreateOriginalModel()
        {
            // The original is created only once and later calls keep it, so baselines written by
            // earlier Clone* calls survive.
            if (OriginalLunConfigurationProxy == null)
                OriginalLunConfigurationProxy = new Granat2ConfigurationProxy();
        }

        private Granat2ConfigurationProxy Original
        {
            get
            {
                // Every Clone* path reads the original through this property, which makes sure the
                // instance exists before it is written.
                CreateOriginalModel();
                return OriginalLunConfigurationProxy as Granat2ConfigurationProxy;
            }
        }

        /// <summary>
        /// Создаёт конфигурацию по умолчанию со всеми массивами.
        /// </summary>
        protected virtual void CreateConfiguration()
        {
            // Copy's struct constraint means Common, arc, FireConfig and Wifi are all structs.
            // Their inner arrays are therefore set in place through Configuration, and each size
            // matches the SizeConst in the layout.
            Configuration = new Granat2Configuration();
            Configuration.Common = CreateCommon();
            Configuration.arc = CreateArc();

            // Apn text starts empty rather than null in both SIM slots (MaxSims = 2).
            Configuration.Sims = new SimConfiguration[Granat2Consts.MaxSims];
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                Configuration.Sims[i].Apn.Name = string.Empty;
                Configuration.Sims[i].Apn.UserName = string.Empty;
                Configuration.Sims[i].Apn.Password = string.Empty;
            }
            Configuration.res_sim = new Byte[128];
            Configuration.Groups = new GroupConfiguration[Granat2Consts.MaxGroups];
            Configuration.res_group = new Byte[128];

            // Each of the 32 group schedules gets seven UInt16 arm entries and seven disarm
            // entries.
            Configuration.GroupSchedule = new GroupScheduleTime[Granat2Consts.MaxGroups];
            for (int i = 0; i < Configuration.GroupSchedule.Length; i++)
            {
                Configuration.GroupSchedule[i].timeDisarm = new UInt16[7];
                Configuration.GroupSchedule[i].timeArm = new UInt16[7];
            }

            // These sizes follow the declared layouts: 64 for FireConfig.reserv, 4 for each Wifi
            // address array and 128 for Wifi.reserv.
            Configuration.FireConfig.reserv = new Byte[64];

            Configuration.Wifi.APN = string.Empty;
            Configuration.Wifi.Password = string.Empty;
            Configuration.Wifi.IPAddres = new Byte[4];
            Configuration.Wifi.GW = new Byte[4];
            Configuration.Wifi.SubNetMask = new Byte[4];
            Configuration.Wifi.PrimDns = new Byte[4];
            Configuration.Wifi.SecDns = new Byte[4];
            Configuration.Wifi.reserv = new Byte[128];

            Configuration.Equipment = new EquipmentConfig[Granat2Consts.MaxEquipment];
            Configuration.EquipmentExtra = new EquipmentExtraConfig[Granat2Consts.MaxEquipment];
            for (int i = 0; i < Granat2Consts.MaxEquipment; i++)
            {
                // свободное место: нет устройства (как его освобождает EquipmentViewModel)
                Configuration.Equipment[i].EquipmentDescr.ext = 0xFFFF;
                Configuration.Equipment[i].EquipmentDescr.wireless_sensor_type = 0xFF;
                Configuration.Equipment[i].EquipmentDescr.equipment_io = 0xFF;
                Configuration.Equipment[i].w_id = 0xFFFFFFFF;
                Configuration.Equipment[i].retranslator_id = 0xFF;
                Configuration.Equipment[i].pm_schedule.timeOn = new UInt16[7];
                Configuration.Equipment[i].pm_schedule.timeOff = new UInt16[7];
                Configuration.Equipment[i].reserv = new Byte[8];

                // Each of the 128 equipment slots gets KeyfobButtons (4) button entries, with
                // out_num preset to 0xFF.
                Configuration.EquipmentExtra[i].KeyfobButons = new KeyfobButon[Granat2Consts.KeyfobButtons];
                for (int b = 0; b < Granat2Consts.KeyfobButtons; b++)
                    Configuration.EquipmentExtra[i].KeyfobButons[b].out_num = 0xFF;
            }

            Configuration.Res00 = 0xFF;

            // Two calls give two distinct blocks. CloneKeysPasswords baselines only the first of
            // them.
            AdditionalConfiguration = CreateAdditional();
            Granat2GroupPasswords = CreateAdditional();
        }

        private static CommonConfiguration CreateCommon()
        {
            // SntpServer gets 32 chars and reserv 121 bytes, and FtpIp starts as empty text.
            return new CommonConfiguration
            {
                SntpServer = new char[32],
                FtpIp = string.Empty,
                reserv = new Byte[121]
            };
        }

        private static ARCConfig CreateArc()
        {
            var arc = new ARCConfig
            {
                PanelId = new char[16],
                Sockets = new SocketConfiguration[Granat2Consts.MaxArcSockets],
                SIA_key = new Byte[16],
                arcID = new char[37],
                arcKey = new char[37],
                reserv = new Byte[128]
            };
            // Only the first four of PanelId's 16 chars are set, so it starts as "0000" followed
            // by twelve '\0' chars.
            for (int i = 0; i < 4; i++)
                arc.PanelId[i] = '0';
            for (int i = 0; i < arc.Sockets.Length; i++)
                arc.Sockets[i].IP = string.Empty;
            return arc;
        }

        private static AdditionalGranat2Configuration CreateAdditional()
        {
            // Builds MaxUsers (256) user entries, each with its own 28-byte id array.
            var additional = new AdditionalGranat2Configuration();
            additional.GroupPass.strUser = new User[Granat2Consts.MaxUsers];
            for (int i = 0; i < Granat2Consts.MaxUsers; i++)
                additional.GroupPass.strUser[i].id = new Byte[28];
            return additional;
        }

        /// <summary>
        /// Глубокая копия структуры (через её двоичное представление).
        /// </summary>
        private static T Copy<T>(T value) where T : struct
        {
            // A plain struct assignment would copy only references to the inner arrays, so editing
            // Wifi.IPAddres in the working copy would also change the original. Converting to
            // bytes and back yields new arrays and strings.
            return value.StructToByteArray().MyByteArrayToStruct<T>();
        }

        private static T[] Copy<T>(T[] values) where T : struct
        {
            // A null array passes through as null. Otherwise every element gets its own round-trip
            // copy.
            if (values == null) return null;
            var result = new T[values.Length];
            for (int i = 0; i < values.Length; i++)
                result[i] = Copy(values[i]);
            return result;
        }

        private static Byte[] Copy(Byte[] values)
        {
            // Byte arrays need only a shallow Clone, because bytes hold no references.
            return values == null ? null : (Byte[])values.Clone();
        }

        #region Clone

        /// <summary>
        /// Дополнительно: общие настройки (время, SNTP, DST, сирена, светодиоды, мастер-пароль), SurGard-время.
        /// </summary>
        public override void CloneAdditional()
        {
            var model = Original;
            // This copies the whole Common block, which CloneFTP and CloneWirelessSystem also
            // cover. Calling any of these three resets the FTP fields' baseline.
            model.Configuration.Common = Copy(Configuration.Common);
            model.Configuration.arc.surgard_time_enabled = Configuration.arc.surgard_time_enabled;
        }

        public override void CloneFTP()
        {
            var model = Original;
            // FtpIp is assigned string text, which cannot change in place, so plain assignment is
            // enough here.
            model.Configuration.Common.FtpIp = Configuration.Common.FtpIp;
            model.Configuration.Common.FtpPort = Configuration.Common.FtpPort;
        }

        public override void CloneFire()
        {
            Original.Configuration.FireConfig = Copy(Configuration.FireConfig);
        }

        /// <summary>
        /// Каналы ПЦН: настройки ARC (тип ПЦН, сокеты, ключи, идентификаторы).
        /// </summary>
        public override void CloneGPRS()
        {
            // Copies the whole arc block, including surgard_time_enabled, which CloneAdditional
            // also copies on its own.
            Original.Configuration.arc = Copy(Configuration.arc);
        }

        public override void CloneGroupStage()
        {
            var model = Original;
            model.Configuration.GroupSchedule = Copy(Configuration.GroupSchedule);
            // The bitmask is copied together with the schedules. For example, 0x5 (bits 0 and 2)
            // marks groups 1 and 3 as scheduled.
            model.Configuration.scheduleMode = Configuration.scheduleMode;
        }

        public override void CloneGroups()
        {
            var model = Original;
            model.Configuration.Groups = Copy(Configuration.Groups);
            model.Configuration.res_group = Copy(Configuration.res_group);
        }

        public override void CloneKeysPasswords()
        {
            var model = Original;
            // Only AdditionalConfiguration is baselined here. Granat2GroupPasswords in the
            // original keeps its defaults.
            model.AdditionalConfiguration = Copy(AdditionalConfiguration);
        }

        public override void CloneSim()
        {
            var model = Original;
            model.Configuration.Sims = Copy(Configuration.Sims);
            model.Configuration.res_sim = Copy(Configuration.res_sim);
        }

        /// <summary>
        /// SMS-оповещение GT Panel не хранится в блоке конфигурации: копировать нечего.
        /// </summary>
        public override void CloneSms()
        {
            // Only makes sure the original exists, so readers of it have an object to compare
            // against.
            CreateOriginalModel();
        }

        public override void CloneWifi()
        {
            Original.Configuration.Wifi = Copy(Configuration.Wifi);
        }

        /// <summary>
        /// Радиоустройства: датчики, выходы, брелоки и их кнопки.
        /// </summary>
        public override void CloneWireless()
        {
            var model = Original;
            model.Configuration.Equipment = Copy(Configuration.Equipment);
            // Both arrays are indexed by the same slot number, so they are baselined together to
            // keep each slot consistent.
            model.Configuration.EquipmentExtra = Copy(Configuration.EquipmentExtra);
        }

        /// <summary>
        /// Радиосистема: общие настройки (тревожная кнопка брелока, связь с радиоустройствами, сирена).
        /// </summary>
        public override void CloneWirelessSystem()
        {
            // Copies all of Common, the same block CloneAdditional copies, but leaves
            // arc.surgard_time_enabled as it was.
            Original.Configuration.Common = Copy(Configuration.Common);
        }

        #endregion Clone
    }
}
