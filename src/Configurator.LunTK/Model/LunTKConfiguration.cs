/*
 * Binary image of the device configuration, laid out field by field for interop marshalling. Field
 * order, Pack = 1 and each SizeConst fix every byte offset, so reordering, retyping or resizing a
 * field shifts everything after it.
 */
#region

using System;
using System.Runtime.InteropServices;

#endregion

namespace NorbeRex.LunTK.Model
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public class LunTKConfiguration
    {
        /// <summary>
        /// Six raw bytes inline with no padding.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6, ArraySubType = UnmanagedType.U1)]
        public byte[] PanelId;
        /// <summary>
        /// Two SimConfiguration structures stored inline rather than as a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SimConfiguration[] Sims;
        public uint MasterPassword;
        /// <summary>
        /// Three uint timeouts inline, twelve bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] ChannelTout;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] ChannelPrior;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public GprsUpdate[] GprsUpdates;
        public FtpSettings Ftp;
        public byte EnableRemoteConfig;
        public byte EnableRemoteConfigUSB;
        public ushort ConfiguratorCapatibility;
        public byte TimeSyncEnable;
        /// <summary>
        /// Marshalled as one signed byte, so the correction ranges from -128 to 127.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public sbyte TimeSyncCorrection;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
        public byte[] SendTestWhenSessionStarted;
        public byte CommunicatorMode;
        public byte WorkModeSleep;
        public byte KeyNotificationSound;
        public byte KeyNotificationVibro;
        public byte AKB_NotificationSound;
        public byte AKB_NotificationVibro;
        public byte SntpDisable;
        /// <summary>
        /// ArraySubType U1 stores each char as one byte, giving a 32-byte field rather than 64
        /// bytes of UTF-16.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
        public char[] SntpServer;
        public ushort SntpPort;
        public byte DstEnable;
        public TimeDst DstStart;
        public TimeDst DstEnd;
        public byte TimeButtonToAlarm;
        public byte EnablePowerCtrl;
        public byte EnableAkbCtrl;
        public byte DisableSurGardTime;
        public byte CodeNotificationSound;
        public byte CodeNotificationVibro;
        public byte EnableExternalButton;
        public SmsConfiguration SmsConfig;
        /// <summary>
        /// Forty raw bytes kept as byte[] rather than char[], so text must be encoded and decoded
        /// explicitly.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40, ArraySubType = UnmanagedType.U1)]
        public byte[] panelName;
        public byte SmsExtendedHeaderEnable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public TextDescriptionZone[] DescriptionZone;
        /// <summary>
        /// Thirty-two TextSmsMessage structures embedded inline.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public TextSmsMessage[] SmsMessage;
        public byte locked_voice_disable;
        public ushort InternalCid;
        public ushort ExternalCid;
        /// <summary>
        /// Single trailing byte at the end of the packed layout.
        /// </summary>
        public byte Res00;

    }
}
