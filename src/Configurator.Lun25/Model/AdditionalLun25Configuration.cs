using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// LUN-25 additional configuration (group keys and phones, keyboard passwords), written to flash at 8192.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class AdditionalLun25Configuration
    {
        public const int GroupsCountConst = 2;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GroupsCountConst)]
        public GroupPasswords[] GroupPass;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GroupsCountConst)]
        public KeyboardPasswords[] KeyboardPass;
    }
}
