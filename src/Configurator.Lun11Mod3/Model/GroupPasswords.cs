using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Пароли, ключи и телефоны группы (как у LUN-11: 16 ключей, 16 паролей пользователей + 16 паролей под принуждением, 7 телефонов)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupPasswords
    {
        public const int IButtonKeysCountConst = 16;
        public const int UserPasswordsCountConst = 32;
        public const int GroupPhoneNumbersCountConst = 7;

        /// <summary> Пароль администратора </summary>
        public uint AdminPassword;
        /// <summary> Пароль пожарного </summary>
        public uint FirePassword;
        /// <summary> Ключи iButton </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = IButtonKeysCountConst, ArraySubType = UnmanagedType.U4)]
        public uint[] IButtonKeys;
        /// <summary> Пароли пользователей (0..15) и пароли под принуждением (16..31) </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = UserPasswordsCountConst, ArraySubType = UnmanagedType.U4)]
        public uint[] UserPasswords;
        /// <summary> Телефоны пользователей </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GroupPhoneNumbersCountConst, ArraySubType = UnmanagedType.U8)]
        public ulong[] GroupPhoneNumbers;

        public static GroupPasswords Create()
        {
            return new GroupPasswords
            {
                AdminPassword = uint.MaxValue,
                FirePassword = uint.MaxValue,
                IButtonKeys = new uint[IButtonKeysCountConst],
                UserPasswords = new uint[UserPasswordsCountConst],
                GroupPhoneNumbers = new ulong[GroupPhoneNumbersCountConst]
            };
        }
    }
}
