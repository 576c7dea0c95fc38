using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Пользовательская конфигурация (блок 0x0805E000): пароли групп и первые 256 пользователей
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AdditionalLun11m5Configuration
    {
        public GroupPasswords GroupPass;
    }
}
