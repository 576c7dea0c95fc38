namespace NorbeRex.Lun25Mod2.Model.Enums
{
    /// <summary>
    /// Lun25m2Configuration.WirelessZonesRecieverType: LunAir = 15 as in LUN-11 mod 5 and
    /// WirelesRecieverTypeEnum; the other receivers have no code among 0..15, so they take codes above it
    /// </summary>
    public enum RecieverType : byte
    {
        LunAir = 15,
        LunFlex = 16,
        ReaderLunAir = 17,
        VHF = 18,
        EV = 19,
        GSM = 20,
        WIFI = 21,
        Ethernet = 22,
        Lun25 = 23
    }
}
