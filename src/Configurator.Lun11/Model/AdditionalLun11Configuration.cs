using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun11.Model.Consts;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Дополнительная конфигурация LUN-11 (страница 0x0801F000): пароли, ключи и телефоны групп
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class AdditionalLun11Configuration
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun11Consts.MaxGroups)]
        public GroupPasswords[] GroupPasswords;
    }
}
