using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Дополнительная конфигурация LUN-11 мод.3 (с адреса 0x0805F000): пароли, ключи и телефоны 16 групп
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class AdditionalLun11M3Configuration
    {
        public const int GroupsCountConst = 16;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GroupsCountConst)]
        public GroupPasswords[] GroupPasswords;
    }
}
