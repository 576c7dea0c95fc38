namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EquipmentConfig
    {
        public EquipmentDescrConfig EquipmentDescr;
        public Byte zone_type;
        public Byte tamperEnabled; //for new FW
        public Byte group;
        public UInt32 w_id;
        public Byte retranslator_id;
        /// <summary>
        /// Настройки беспроводного датчика открытия магнитоконтаткного
        ///    sensor_type - тип датчика<br />
        ///    РИМ - 0xa2<br />
        ///    Gall - 0x02<br />
        ///    sensitive_bits - разрешение извещений типа "вскрытие" <br />
        ///    alarm_bits - извещение типа "вскрытие"<br />
        ///    blocking_bits - блокировка
        /// </summary>
        public UInt32 sensor_settings;
        public Byte pm_type;
        public EquipmentPmScheduleConf pm_schedule;
        public UInt32 group_mask;
        /// <summary>
        /// Беспроводные устройства типа "датчик дыма Gall":<br />
        /// property - тип датчика (0 - конвенциональный, 1 - адресируемый)<br />
        /// <br />
        /// Выходы PGM (только для устройств типа "реле Gall"):<br />
        /// property - внешнее воздействие<br />
        /// 0 - нет воздействия<br />
        /// 1 - постановка/снятие<br />
        /// 2 - включение по нажатию<br />
        /// 3 - включение на время задержки на вход<br />
        /// <br />
        /// Входы (только для устройств типа "датчик типа МС Gall"):<br />
        /// property - фронт срабатывания<br />
        /// 0 - передний фронт<br />
        /// 1 - задний фронт
        /// </summary>
        public Byte boolProp;
        public Byte zone_trigger;
        public UInt16 on_delay_tout;
        public UInt16 on_tout;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst=8, ArraySubType=UnmanagedType.U1)]
        public Byte[] reserv;
    }
}
