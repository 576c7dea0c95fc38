/*
 * Channel numbers run from 0 to 3. Dummy and Unknown share the value 3, so they compare equal.
 */
namespace Configurator.Lun19.Model.Enum
{
    public enum ChannelTypesEnum
    {
        /// <summary>
        /// GSM Канал №1.
        /// </summary>
        Sim1 = 0,

        Sim2 = 1,

        LanWiFi = 2,

        Dummy = 3,

        Unknown = 3
    }
}
