using System;

namespace NorbeRex.Lun11M.Model
{
    /// <summary> Биты Lun11MCrowVideoModel.StateMode </summary>
    [Flags]
    public enum Lun11MCrowStateMode : byte
    {
        Enable = 0x01
    }
}
