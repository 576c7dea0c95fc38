using System;

namespace NorbeRex.LunTK.Model.Enums
{
    /// <summary>
    /// Параметры настроек работы GSM-соединения
    /// </summary>
    [Flags]
    public enum GSMSettings : byte
    {
        Enable = (1 << 0),
        Roaming = (1 << 1),
        SendModemReboot = (1 << 2),
        AutoReturnToMainSim = (1 << 3)
    }
}
