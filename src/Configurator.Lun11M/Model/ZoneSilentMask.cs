using System;

namespace NorbeRex.Lun11M.Model
{
    /// <summary> Биты WirelesZones.ZoneTypeAndSilentAndKeyFob </summary>
    [Flags]
    public enum ZoneSilentMask : byte
    {
        Silent = 0x10
    }
}
