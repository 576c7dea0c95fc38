#region Usings

using NorbeRex.Lun11.Model.Consts;
using System;
using System.Runtime.InteropServices;

#endregion Usings

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Структура конфигурации LUN-11 соответствующая EEPROM
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public class Lun11Configuration
    {
        /// <summary> Идентификатор проекта </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun11Consts.MaxPanelLength, ArraySubType = UnmanagedType.U1)]
        public byte[] PanelId;
        /// <summary> Настройки SIM карт </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SimConfiguration[] Sims;
        /// <summary> Мастер пароль </summary>
        public UInt32 MasterPassword;
        /// <summary> Группы </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun11Consts.MaxGroups)]
        public GroupConfiguration[] Groups;
        /// <summary> Настройки пожара </summary>
        public FireConfiguration FireConfig;
        /// <summary> Очередь снятия зон </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public GriffQueue[] ZonesQueue;
        /// <summary>Дополнительные настройки задержек на постановку и снятие для каждой группы </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun11Consts.MaxGroups)]
        public GriffConfiguration[] Griffs;
        /// <summary> Зоны </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 144)]
        public ZoneConfiguration[] Zones;
        /// <summary> Беспроводные зоны </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun11Consts.MaxWirelessZones)]
        public WirelesZones[] WirelessZones;
        /// <summary> Маски беспроводных зон </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public UInt16[] EnableWirelesZones;
        /// <summary> Тип приемника беспроводных зон </summary>
        public Byte WirelessZonesRecieverType;
        /// <summary> Таймауты отсутствия принятия с беспроводных каналов </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public UInt32[] ChannelTout;
        /// <summary> Приоритеты беспроводных каналов </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] ChannelPrior;
        /// <summary> Включить/выключить ЦПН </summary>
        public UInt32 EnableMON;
        /// <summary> Включить/выключить ЦПН TAN </summary>
        public UInt32 EnableTAN;
        /// <summary> Зоны расширителей </summary>
        public UInt16 EnableExtender;
        /// <summary> Клавиатуры </summary>
        public UInt16 EnableKeyboard;
        /// <summary> Маски групп для клавиатур </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun11Consts.MaxGroups, ArraySubType = UnmanagedType.U2)]
        public UInt16[] KeyboardGroupMask;
        /// <summary> Подключение LIND </summary>
        public UInt32 EnableLind;
        /// <summary> LIND </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun11Consts.MaxLinds, ArraySubType = UnmanagedType.U1)]
        public byte[] LindGroups;
        /// <summary> Таймауты постановки/снятия (для каждой сирены) </summary>
        public SirenTimeouts SirenTimeouts;
        /// <summary> Выходы </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun11Consts.MaxOuts)]
        public OutConfiguration[] Outs;
        /// <summary> Настройки обновления GPRS для каждой сим </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public GprsUpdate[] GprsUpdates;
        /// <summary> Ftp </summary>
        public FtpSettings Ftp;
        /// <summary> LanCom </summary>
        public LanComConfiguration Lancom;
        /// <summary> Тампер </summary>
        public UInt32 EnableTamper;
        /// <summary> Тампер TAN </summary>
        public UInt32 EnableTamperTAN;
        /// <summary> Разрешить длинные и короткие запросы/ответы от удаленного конфигуратора </summary>
        public byte EnableRemoteConfig;
        /// <summary> Битовая маска для зон без датчиков, которые не проверяются при постановке (для каждой группы) </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public UInt32[] ArmReadyBypassZoneMask;
        /// <summary> Таймаут теста беспроводного приемника </summary>
        public UInt32 TestTimeoutWrlsConnect;
        /// <summary> Отправка ID зоны при помехах</summary>
        public byte SendInterferenceCode;
    }
}
