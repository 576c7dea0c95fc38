using System;

namespace NorbeRex.LunTK.Model.Enums
{
    /// <summary>
    /// Параметры настроек канала доступа к сети
    /// </summary>
    [Flags]
    public enum NetworkEnum : byte
    {
        Enable = 1,
        Roaming = (1 << 1),
        CSD = (1 << 2),
        AutoDtmf = (1 << 3),
        ModemDtmf = (1 << 4),
        ToneDuration200 = 0x11,
        ToneDuration400 = 0x12
    }

}
