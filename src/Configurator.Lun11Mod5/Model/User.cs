using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Пользователь: ключ iButton, пароль, пароль под принуждением, телефон, маска групп
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct User
    {
        public uint key;            //ключ_iButton (0xFFFFFFFF - нет ключа)
        public uint pass;           //пароль_пользователя
        public uint duress_pass;    //пароль_под_принуждением
        public ulong user_phone_numb; //телефон_пользователя (0xFFFFFFFFFFFFFFFF - нет)
        public ushort group_mask;   //маска_групп_пользователя
    }
}
