/*
 * Communication channel kinds: Sim1 to TK7 are numbered 0–3 and Unknown is 4. The later names are
 * aliases that share those values.
 */
namespace NorbeRex.Lun11.Model.Enums
{
    /// <summary>
    /// Вид канала связи
    /// </summary>
    public enum ChannelTypesEnum
    {
        Sim1,
        Sim2,
        LanCom,
        TK7,
        Unknown,
        Dummy = Unknown,

        Sim_1 = Sim1,
        Sim_2 = Sim2,
        LanWifi = LanCom,
        TK17 = TK7,
        None = Unknown
    }
}
