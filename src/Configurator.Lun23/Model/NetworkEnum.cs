/*
 * ToneDuration200 (17) and ToneDuration400 (18) set ModemDtmf's 16 plus bit 1 or bit 2.
 */
using System;

namespace NorbeRex.Lun23.Model
{
    [Flags]
    public enum NetworkEnum : byte
    {
        Enable = 1,
        Roaming = 2,
        CSD = 4,
        AutoDtmf = 8,
        ModemDtmf = 16,
        ToneDuration200 = 17,
        ToneDuration400 = 18,
    }
}
