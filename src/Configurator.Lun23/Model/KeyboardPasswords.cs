/*
 * Packed keypad codes: signed 32-bit admin and fire passwords, then a fixed count of unsigned user
 * passwords sized by Lun23Consts.UserPasswordsPerGroup.
 */
using System.Runtime.InteropServices;
using NorbeRex.Lun23.Model.Consts;

namespace NorbeRex.Lun23.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KeyboardPasswords
    {
        public int AdminPassword;

        public int FirePassword;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun23Consts.UserPasswordsPerGroup, ArraySubType = UnmanagedType.U4)]
        public uint[] UserPasswords;
    }
}
