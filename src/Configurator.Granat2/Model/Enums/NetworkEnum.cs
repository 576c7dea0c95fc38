/*
 * Byte of combinable network option bits.
 */
namespace NorbeRex.Granat2.Model.Enums
{
    [System.FlagsAttribute]
    public enum NetworkEnum : byte
    {
        Enable = 0x1,
        Roaming = 2,
        CSD = 4,
        AutoDtmf = 8,
        ModemDtmf = 0x10,
        /// <summary>
        /// 17 equals ModemDtmf | Enable, so it reads as set whenever both those bits are.
        /// </summary>
        ToneDuration200 = 17,
        ToneDuration400 = 18,
    }
}
