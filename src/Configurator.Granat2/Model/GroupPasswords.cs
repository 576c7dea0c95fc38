/*
 * Wraps the panel's user table, marshalled with no padding as exactly MaxUsers (256) consecutive
 * User entries.
 */
namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Пользователи панели (пароли, ключи, брелоки).
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupPasswords
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Granat2Consts.MaxUsers)]
        public User[] strUser;
    }
}
