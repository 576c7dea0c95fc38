using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    /// <summary>
    /// Дополнительная конфигурация LUN-29C (0x08079000): коды пользователей и телефоны групп
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class AdditionalLun29CConfiguration
    {
        public KeyboardPasswords KeyboardPass;
    }
}
