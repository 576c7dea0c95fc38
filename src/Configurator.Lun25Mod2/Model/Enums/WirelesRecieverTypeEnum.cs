/*
 * Byte codes of radio receiver types from 0x0 to 0xF, each with a long WirelesRecieverType* name
 * and most with one or more short aliases of the same value. Because aliases share values,
 * Enum.ToString on such a value returns one of several names, and which one is not specified.
 */
namespace NorbeRex.Lun25Mod2.Model.Enums
{
    /// <summary>
    /// Radio receiver codes of Lun25m2Configuration.WirelessZonesRecieverType (the WirelesZonesViewModel list);
    /// the short names are the LUN-11 mod 5 names of the same codes
    /// </summary>
    public enum WirelesRecieverTypeEnum : byte
    {
        WirelesRecieverTypeUnused = 0x0,
        WirelesRecieverTypeViSonic = 0x1,
        WirelesRecieverTypeAstra = 0x3,
        WirelesRecieverTypeRielta = 0x4,
        WirelesRecieverTypeRoiscok = 0x5,
        WirelesRecieverTypeR433Visonic = 0x6,
        WirelesRecieverTypeCrow = 0x7,
        WirelesRecieverTypeJablotron = 0x8,
        WirelesRecieverTypeAstraRim = 0x9,
        WirelesRecieverTypeAjax = 0xA,
        WirelesRecieverTypeRK = 0xB,
        WirelesRecieverTypeRKNew = 0xC,
        WirelesRecieverTypeAstraRimNew = 0xD,
        WirelesRecieverTypePIRRLunR = 0xE,
        WirelesRecieverTypeLunAir = 0xF,

        Unused = WirelesRecieverTypeUnused,
        ViSonic = WirelesRecieverTypeViSonic,
        Visonic = WirelesRecieverTypeViSonic,
        /// <summary>
        /// Ajax is 0x2, a code with no long name, while AjaxMRR101 is 0xA, the value of
        /// WirelesRecieverTypeAjax.
        /// </summary>
        Ajax = 0x2,
        AjaxMRR101 = WirelesRecieverTypeAjax,
        Astra = WirelesRecieverTypeAstra,
        Rielta = WirelesRecieverTypeRielta,
        Roiscok = WirelesRecieverTypeRoiscok,
        R433Visonic = WirelesRecieverTypeR433Visonic,
        Crow = WirelesRecieverTypeCrow,
        Р433МJablotron = WirelesRecieverTypeJablotron,
        /// <summary>
        /// AstraRim_Old is 0x9 (WirelesRecieverTypeAstraRim), while AstraRim is 0xD
        /// (WirelesRecieverTypeAstraRimNew).
        /// </summary>
        AstraRim_Old = WirelesRecieverTypeAstraRim,
        AstraRim = WirelesRecieverTypeAstraRimNew,
        Rielta_RK = WirelesRecieverTypeRK,
        Rielta_RK_Axsem = WirelesRecieverTypeRKNew,
        ProtectionAndSecurity = WirelesRecieverTypePIRRLunR,
        LunAir = WirelesRecieverTypeLunAir
    }
}
