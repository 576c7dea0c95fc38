/*
 * Admin and fire passwords take two 32-bit words each, followed by a fixed table of 256 User
 * records. A shorter array makes marshaling throw.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Passwords of the groups and the 256 users
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupPasswords
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U4)]
        public uint[] AdminPassword;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U4)]
        public uint[] FirePassword;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public User[] strUser;
    }
}
