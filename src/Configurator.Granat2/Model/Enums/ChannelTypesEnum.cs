/*
 * Int-backed channel codes numbered 0 to 3.
 */
namespace NorbeRex.Granat2.Model.Enums
{
    public enum ChannelTypesEnum : int
    {
        Sim1 = 0,
        Sim2 = 1,
        Wifi = 2,
        /// <summary>
        /// Dummy and Unknown share value 3, so they compare equal.
        /// </summary>
        Dummy = 3,
        Unknown = 3,
    }

}
