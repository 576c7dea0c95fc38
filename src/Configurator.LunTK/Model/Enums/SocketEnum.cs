using System;

namespace NorbeRex.LunTK.Model.Enums
{
    /// <summary>
    /// Параметры настроек работы сокетов
    /// </summary>
    [Flags]
    public enum SocketEnum : byte
    {
        Enable = 1
    }
}
