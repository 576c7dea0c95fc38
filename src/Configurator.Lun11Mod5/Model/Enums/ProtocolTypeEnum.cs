/*
 * Four protocol codes 0–3 in a byte; 3 equals 1 and 2 combined.
 */
using System;

namespace NorbeRex.Lun11Mod5.Model.Enums
{
    [Flags]
    public enum ProtocolTypeEnum : byte
    {
        PulsEv_p = 0,
        PulsAm_p = 1,
        ContID_p2 = 2,
        ContID_p3 = 3
    }
}
