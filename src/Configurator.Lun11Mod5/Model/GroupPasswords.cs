using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Пароли администраторов и пожарных групп, пользователи 1..256
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupPasswords
    {
        //пароль_администратора_группы (16 групп)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U4)]
        public uint[] AdminPassword;
        //пароль_пожарного_группы (16 групп)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U4)]
        public uint[] FirePassword;
        //пользователи 1..256
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public User[] strUser;
    }
}
