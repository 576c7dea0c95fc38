using System;

namespace NorbeRex.Lun11M.Model
{
    /// <summary> Биты GprsConfiguration.WorkSettings </summary>
    [Flags]
    public enum Lun11GPRSWorkSettings : byte
    {
        Enable = 0x01
    }
}
