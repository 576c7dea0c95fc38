/*
 * Declares flag and event enums for camera, photo-trigger and call settings, plus two structs with
 * fixed layouts. Their StructLayout and MarshalAs attributes set the byte image the interop
 * marshaller produces, so reordering, retyping or resizing a field changes that image.
 */
using System;

namespace NorbeRex.Lun11M.Model
{
    /// <summary>
    /// Flags for camera settings
    /// </summary>
    [Flags]
    public enum CameraSettings : byte
    {
        /// <summary>
        /// Bits combine, so Enabled|Resolution is 0x03.
        /// </summary>
        Enabled = 0x01,
        Resolution = 0x02
    }

    /// <summary>
    /// Types of events associated with photographing
    /// </summary>
    public enum EventsSettings
    {
        ZonesAlarm,
        GroupsAlarm,
        GroupsArm,
        GroupsDisarm,
        GroupsFire
    }

    /// <summary>
    /// Flags for GSM settings
    /// </summary>
    [Flags]
    public enum CallSettings : byte
    {
        /// <summary>
        /// Named bits start at 0x04 and can be OR-ed, so LineBusy|DtmfDial is 0x14.
        /// </summary>
        LineBusy = 0x04,
        Wait425 = 0x08,
        DtmfDial = 0x10
    }

    /// <summary>
    /// Structure of group configuration
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 2)]
    public struct Lun11MGroupConfiguration
    {
        /// <summary>
        /// Needs 8 elements, or 32 bytes, when marshalled. With Pack 2 the fields end at offset 55,
        /// and the struct is padded to 56 bytes.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U4)]
        public uint[] ZonesMask;
        public ushort ExtendersMask;
        public ushort KeyboardsMask;
        public uint LindsMask;

        public ushort MasterGroupMask;
        public ushort SirenMask;

        // 32
        public uint ExitTimeout;
        // 32
        public uint EntryTimeout;

        // 8
        public byte GroupDepended;
        // 8
        public byte Griff;
        // 8
        public byte GroupType;
    };

    /// <summary>
    /// Структура для конфигурации WiFi модуля
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct Lun11MWifiConfiguration
    {
        public byte Enable;
        public byte Uart;

        /// <summary>
        /// ANSI by default, so each string takes 32 bytes and holds up to 31 characters plus a
        /// terminator, giving a 66-byte struct.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 32)]
        public string APN;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Password;
    }
}
