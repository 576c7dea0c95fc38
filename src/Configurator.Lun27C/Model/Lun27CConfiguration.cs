/*
 * Mirrors the main LUN-27C settings block byte for byte. Sequential layout with Pack = 1 places
 * the fields in declaration order with no padding, and every array is marshalled inline at the
 * length given by its SizeConst. Lun27CConfigurationProxy allocates arrays of these lengths and
 * snapshots groups of fields area by area. Moving, adding or resizing a field shifts the offset of
 * everything after it.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun27C.Model
{
    /// <summary>
    /// Основная конфигурация LUN-27C (0x08071000, не более 0x8000 байт до 0x08079000)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public class Lun27CConfiguration
    {
        #region Каналы связи
        /// <summary>
        /// Two SIM records; ClonePCN, CloneSim, CloneGPRS and CloneVoice index the snapshot's Sims
        /// with the same indexes as these.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SimConfiguration[] Sims;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U1)]
        public byte[] ChannelPrior;         // ChannelTypesEnum
        public byte WorkMode;               // PcnWorkMode
        public byte AltTestingModeEnable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
        public byte[] SendTestWhenSessionStarted;
        /// <summary>
        /// Each char takes a single byte in the marshalled layout.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
        public char[] SIA_acct;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
        public byte[] SIA_key;
        public WifiConfiguration Wifi;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] PrimDns;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] SecDns;
        public SmsConfiguration SmsConfig;
        public byte SmsExtendedHeaderEnable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40, ArraySubType = UnmanagedType.U1)]
        public byte[] panelName;
        #endregion

        #region Удалённое обновление и дополнительно
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public GprsUpdate[] GprsUpdates;
        public FtpSettings Ftp;
        public uint MasterPassword;
        public byte EnableRemoteConfig;
        public byte UsbConfigWithoutPass;
        public byte enableJamming;
        public byte TimeSyncEnable;
        /// <summary>
        /// Signed, so the correction can be negative, within -128 to 127.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public sbyte TimeSyncCorrection;
        public byte SntpDisable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
        public char[] SntpServer;
        public ushort SntpPort;
        public byte DstEnable;
        public TimeDst DstStart;
        public TimeDst DstEnd;
        #endregion

        #region Контрольная панель (ЦП)
        public byte SJumpers;               // тип ЦП (перемычки J3 J4)
        public byte PESystem_AB;            // 0 - System A, 1 - System A + System B
        public byte enableArmingFromPcn;
        public byte enableDisarmingFromPcn;
        public byte quickArm;
        /// <summary>
        /// Texts for the panel's zones and groups, 64 and 8 entries; the proxy gives each entry a
        /// 40-byte txt buffer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public TextSmsMessage[] DescriptionPanelZone;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public TextSmsMessage[] DescriptionPanelGroup;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public TextDescriptionUser[] DescriptionUser;
        #endregion

        #region Собственные зоны
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public ZoneConfiguration[] Zones;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
        public byte[] mainNumZone;
        public byte mainZoneGroup;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40, ArraySubType = UnmanagedType.U1)]
        public byte[] DescriptionMyGroup;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public TextSmsMessage[] DescriptionMyZone;
        #endregion

        #region Выходы
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public OutConfiguration[] Outs;
        public ushort OutsPGM;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
        public byte[] mainNumPM;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U4)]
        public uint[] pgmLedGroups;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.U1)]
        public byte[] PSpgmOn;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.U1)]
        public byte[] PSpgmOff;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public TextSmsMessage[] SmsMessageOuts;
        #endregion

        #region Тексты SMS
        /// <summary>
        /// 0x34 text entries; CloneTextsSms rebuilds the array at this count when it is missing.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 0x34)]
        public TextSmsMessage[] SmsMessage;
        #endregion

        /// <summary>
        /// Trailing bytes that the proxy initialises to 0xFF.
        /// </summary>
        public byte Res00;
        public byte Res01;
    }
}
