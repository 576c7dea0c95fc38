using System;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Перечень настроек сокетов
    /// </summary>
    [Flags]
    public enum SocketEnum : byte
    {
        /// <summary>
        /// Использование сокетов разрешено
        /// </summary>
        Enable = 1 << 0
    }
}
