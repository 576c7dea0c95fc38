using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// LUN-25 mod 2 user configuration (group and user passwords), written to flash at 0x0807E000.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class AdditionalLun25m2Configuration
    {
        public GroupPasswords GroupPass;
    }
}
