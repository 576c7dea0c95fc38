using System;
using System.Runtime.InteropServices;

namespace Configurator.QkStGranat2.Model
{
    /// <summary>
    /// Main configuration of the GT Panel (Granat-2) as the quick-start wizard reads and writes it from address 0
    /// (a class with sequential layout: the wizard edits it through a property and reads it with ByteArrayToStruct&lt;T&gt; where T : class):
    /// CRC32 and length of the block first (as MainWindowViewModel.AddCrcToBuff fills them), then the sections.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public class Granat2Configuration
    {
        public const int EquipmentCount = 128;
        public const int GroupCount = 16;

        public uint crc;
        public uint size;
        public uint version;

        public ARCConfig arc;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SimConfiguration[] Sims;

        public GprsConfiguration Gprs;

        public CommonConfiguration Common;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GroupCount)]
        public GroupConfiguration[] Groups;

        public WifiConfiguration Wifi;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = EquipmentCount)]
        public EquipmentConfig[] Equipment;

        public SmsConfiguration Sms;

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
        /// 0 - LAN, 1 - Wi-Fi (LanWifiWorkMode).
        /// </summary>
        public byte lan_wifi_mode;

        /// <summary>
        /// Wi-Fi network name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string APN;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public string Password;

        public byte dhcp;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Ip;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Mask;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Gateway;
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
