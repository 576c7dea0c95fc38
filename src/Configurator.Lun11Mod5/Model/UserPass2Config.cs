using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Вторая часть пользователей (257..512), пишется сразу за AdditionalLun11m5Configuration
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct UserPass2Config
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public User[] strUser;
    }
}
