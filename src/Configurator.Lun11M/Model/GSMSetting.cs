using System;

namespace NorbeRex.Lun11M.Model
{
    /// <summary> Биты SimConfiguration.GSMSettings </summary>
    [Flags]
    public enum GSMSetting : byte
    {
        Enable = 0x01
    }
}
