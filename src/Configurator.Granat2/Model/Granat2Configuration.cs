namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Основная конфигурация GT Panel (Гранат-2), блок по адресу 0.
    /// Первые 8 байт - CRC32 (от байта 4) и длина блока: их заполняет программа перед записью
    /// (см. QuickStartGranat2ViewModel.WriteMainConfig), как crcKey/sizeKey в AdditionalGranat2Configuration.
    /// Блок должен помещаться ниже адреса параметров (65536).
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Granat2Configuration
    {
        public UInt32 crc;
        public UInt32 size;
        public UInt32 version;

        public CommonConfiguration Common;

        public ARCConfig arc;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Granat2Consts.MaxSims)]
        public SimConfiguration[] Sims;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.U1)]
        public Byte[] res_sim;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Granat2Consts.MaxGroups)]
        public GroupConfiguration[] Groups;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.U1)]
        public Byte[] res_group;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Granat2Consts.MaxGroups)]
        public GroupScheduleTime[] GroupSchedule;

        /// <summary>
        /// Бит N - расписание группы N+1 включено.
        /// </summary>
        public UInt32 scheduleMode;

        public FireConfiguration FireConfig;

        public WifiConfiguration Wifi;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Granat2Consts.MaxEquipment)]
        public EquipmentConfig[] Equipment;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Granat2Consts.MaxEquipment)]
        public EquipmentExtraConfig[] EquipmentExtra;

        /// <summary>
        /// Последний байт блока (0xFF - конфигурация записана конфигуратором).
        /// </summary>
        public Byte Res00;
    }
}
