/*
 * Line wiring kinds stored in one byte with codes 0 to 6; the last three names are aliases of
 * existing codes.
 */
namespace NorbeRex.Lun23.Model.Enums
{
    public enum LineType : byte
    {
        NormalOpen = 0x00,
        NormalClose = 0x01,
        EOL_NO = 0x02,
        EOL_2_NO = 0x03,
        EOL_2_NC = 0x04,
        EOL_NC = 0x05,
        EOL_NO_NC = 0x06,
        EOL = EOL_NO,
        EOL_S_NC = EOL_NC,
        EOL_S_NO = EOL_NO_NC
    }
}
