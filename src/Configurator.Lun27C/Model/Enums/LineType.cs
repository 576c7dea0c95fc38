/*
 * Byte-sized line types with implicit values, from NormalOpen at 0 to EOL_NO_NC at 6.
 */
namespace NorbeRex.Lun27C.Model.Enums
{
    /// <summary>
    /// Тип шлейфа
    /// </summary>
    public enum LineType : byte
    {
        NormalOpen,
        NormalClose,
        EOL_NO,
        EOL_2_NO,
        EOL_2_NC,
        EOL_NC,
        EOL_NO_NC
    }
}
