/*
 * Four modes with implicit values 0 to 3. Phoenix is zero, so it is the default.
 */
namespace NorbeRex.Lun19.Model.Enum
{
    public enum PCNWorkMode
    {
        Phoenix,
        Ritm,
        Web,
        SMS
    }
}
