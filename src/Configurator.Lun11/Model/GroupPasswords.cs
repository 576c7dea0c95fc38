using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun11.Model.Consts;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Пароли, ключи и телефоны группы
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupPasswords
    {
        /// <summary> Пароль администратора (BCD) </summary>
        public int AdminPassword;
        /// <summary> Пароль пожарного (BCD) </summary>
        public int FirePassword;
        /// <summary> Ключи iButton </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun11Consts.IButtonKeysPerGroup, ArraySubType = UnmanagedType.U4)]
        public uint[] IButtonKeys;
        /// <summary> Пароли пользователей </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun11Consts.UserPasswordsPerGroup, ArraySubType = UnmanagedType.U4)]
        public uint[] UserPasswords;
        /// <summary> Телефоны пользователей </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun11Consts.UserPhoneNumbersCountPerGroup, ArraySubType = UnmanagedType.U8)]
        public ulong[] GroupPhoneNumbers;
    }
}
