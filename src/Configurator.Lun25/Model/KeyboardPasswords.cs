using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// Keyboard passwords of a group: users, fire and administrator
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KeyboardPasswords
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U4)]
        public uint[] UserPasswords;   //пароли_пользователей
        public int FirePassword;
        public int AdminPassword;
    }
}
