using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun11Mod5.Model;

namespace NorbeRex.Lun11Mod9.Model
{
    /// <summary>
    /// Пользовательская конфигурация LUN-11 мод.9 (блок 0x0805E000): пароли групп и первые 256 пользователей,
    /// та же раскладка, что у мод.5
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AdditionalLun11m9Configuration
    {
        public GroupPasswords GroupPass;

        public static implicit operator AdditionalLun11m5Configuration(AdditionalLun11m9Configuration value)
        {
            return new AdditionalLun11m5Configuration { GroupPass = value.GroupPass };
        }

        public static implicit operator AdditionalLun11m9Configuration(AdditionalLun11m5Configuration value)
        {
            return new AdditionalLun11m9Configuration { GroupPass = value.GroupPass };
        }
    }
}
