/*
 * Byte-exact image of the GPRS settings block. Sequential layout with Pack = 1 places the fields
 * back to back with no padding, and the fixed-size strings keep its size constant for marshalling.
 */
using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct GPRSConfiguration
    {
        /// <summary>
        /// Holds GPRSWorkSettings bits, e.g. 0x03 sets both Enable and Roaming.
        /// </summary>
        public byte WorkSettings;

        /// <summary>
        /// ByValTStr with SizeConst 32 reserves 32 slots inline. A longer string is cut and the
        /// terminating null takes the last slot, so at most 31 characters survive.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string APN;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string UserName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Password;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string UpdateAPN;     //Дополнительные параметры доступа GPRS(обновление ПО)

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string UpdateUserName; //Дополнительные параметры доступа GPRS(обновление ПО)

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string UpdatePassword; //Дополнительные параметры доступа GPRS(обновление ПО)

        public byte Ack_Tout;

        public byte Attempt_Count;

        public byte Protocol;     //UDP или TCP

        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 2)]
        public SocketConfiguration[] SocketConfiguration;

    }

    [Flags]
    public enum GPRSWorkSettings : byte
    {
        Enable = 0x01,
        Roaming = 0x02,
    }
}
