/*
 * KeyboardPasswords packs 10 uint user codes (40 bytes) followed by 8 ulong group phone numbers
 * (64 bytes). The proxy fills every entry with all bits set; for the codes this equals
 * Lun29CConsts.EmptyKeyValue.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    /// <summary>
    /// Коды пользователей (10) и телефоны групп (8)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KeyboardPasswords
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10, ArraySubType = UnmanagedType.U4)]
        public uint[] UserPasswords;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U8)]
        public ulong[] GroupPhoneNumbers;
    }
}
