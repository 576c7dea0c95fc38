using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// User: key, passwords, phone, groups
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct User
    {
        public uint key;   //ключ_iButton
        public uint pass;   //пароль_пользователя
        public uint duress_pass;   //пароль_под_принуждением
        public ulong user_phone_numb;   //телефон_пользователя
        public ushort group_mask;   //маска_групп_пользователя
    }
}
