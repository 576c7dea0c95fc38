using System;
using System.Runtime.InteropServices;

namespace Configurator.QkStGranat2.Model
{
    /// <summary>
    /// Main configuration of the GT Panel (Granat-2) as the quick-start wizard reads and writes it from address 0
    /// (a class with sequential layout: the wizard edits it through a property and reads it with ByteArrayToStruct&lt;T&gt; where T : class).
    /// Byte for byte the device's block (NorbeRex.Granat2.Model.Granat2Configuration of the GT Panel plugin, which the
    /// program does not reference): CRC32 and length of the block first (the wizard fills them before writing), then the sections.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public class Granat2Configuration
    {
        public const int SimCount = 2;
        public const int EquipmentCount = 128;
        public const int GroupCount = 32;

        public uint crc;
        public uint size;
        public uint version;

        public CommonConfiguration Common;

        public ARCConfig arc;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = SimCount)]
        public SimConfiguration[] Sims;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.U1)]
        public byte[] res_sim;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GroupCount)]
        public GroupConfiguration[] Groups;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.U1)]
        public byte[] res_group;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GroupCount)]
        public GroupScheduleTime[] GroupSchedule;

        /// <summary>
        /// Bit N: schedule of group N+1 on.
        /// </summary>
        public uint scheduleMode;

        public FireConfiguration FireConfig;

        public WifiConfiguration Wifi;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = EquipmentCount)]
        public EquipmentConfig[] Equipment;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = EquipmentCount)]
        public EquipmentExtraConfig[] EquipmentExtra;

        /// <summary>
        /// Last byte of the block (0xFF: configuration written by the configurator).
        /// </summary>
        public byte Res00;
    }

    /// <summary>
    /// LAN / Wi-Fi connection of the panel.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct WifiConfiguration
    {
        /// <summary>
        /// Wi-Fi network name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string APN;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public string Password;

        public byte AttemptConnect;
        public byte dhcpEnabled;

        /// <summary>
        /// 0 - LAN, 1 - Wi-Fi (LanWifiWorkMode).
        /// </summary>
        public byte lan_wifi_mode;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] IPAddres;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] GW;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] SubNetMask;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] PrimDns;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] SecDns;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.U1)]
        public byte[] reserv;
    }

    /// <summary>
    /// Fire zones: double alarm and reset of the fire sensors.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FireConfiguration
    {
        public byte DetectFire2;
        public byte DoubleAlarm;
        public byte ResetTimeout;
        public byte WaitTimeout;
        public byte WaitForSecondAlarmTimeout;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64, ArraySubType = UnmanagedType.U1)]
        public byte[] reserv;
    }

    /// <summary>
    /// Keyfob buttons of an equipment slot.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EquipmentExtraConfig
    {
        public const int KeyfobButtons = 4;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = KeyfobButtons)]
        public KeyfobButon[] KeyfobButons;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KeyfobButon
    {
        public byte but_func;
        public byte out_num;
        public byte out_ctrl_type;
    }

    /// <summary>
    /// Kind of a wireless or wired device of an equipment slot.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EquipmentDescrConfig
    {
        public byte equipment_io;
        public byte wireless_sensor_type;
        public ushort ext;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TimeDst
    {
        public byte Month;
        public byte Week;
        public byte Day;
        public byte Hour;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct DialNumber
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string NumberForDial;
    }

    /// <summary>
    /// Users (passwords, keys, keyfobs) of the panel.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupPasswords
    {
        public const int UserCount = 32;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = UserCount)]
        public User[] Users;
    }
}
