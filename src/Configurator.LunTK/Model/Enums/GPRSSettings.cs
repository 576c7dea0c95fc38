using System;

namespace NorbeRex.LunTK.Model.Enums
{
    /// <summary>
    /// Параметры настроек работы GPRS-соединения
    /// </summary>
    [Flags]
    public enum GPRSSettings : byte
    {
        Enable = (1 << 0),
        Roaming = (1 << 1),
        DestinationIP = (1 << 2)
    }
}
