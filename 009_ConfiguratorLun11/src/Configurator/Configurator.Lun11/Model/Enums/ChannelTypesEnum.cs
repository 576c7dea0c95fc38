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
        Dummy = Unknown
    }
}
