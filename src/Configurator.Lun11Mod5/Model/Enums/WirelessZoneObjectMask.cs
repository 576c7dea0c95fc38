namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// Маски поля ZoneTypeAndSilentAndKeyFob
    /// </summary>
    public enum WirelessZoneObjectMask
    {
        ZonesTypeMask = 0x0F,
        NotInUseMask = 0x80
    }
}
