using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun27C.Model
{
    /// <summary>
    /// Дополнительная конфигурация LUN-27C (0x08079000): коды пользователей и телефоны групп
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class AdditionalLun27CConfiguration
    {
        public KeyboardPasswords KeyboardPass;
    }
}
