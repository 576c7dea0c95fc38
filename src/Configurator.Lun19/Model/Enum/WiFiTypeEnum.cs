/*
 * Two types: WiFiType_ST is 0, and WiFiType_ESP takes the implicit value 1.
 */
namespace NorbeRex.Lun19.Model.Enum
{
    public enum WiFiTypeEnum
    {
        WiFiType_ST = 0,
        WiFiType_ESP
    }
}
