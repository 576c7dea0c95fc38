namespace NorbeRex.LunTK.Model.Enums
{
    /// <summary>
    /// Правила перебора каналов связи
    /// </summary>
    public enum ChannelRuleEnum
    {
        G1V1G2V2 = 0,
        G1G2V2V1 = (1 << 0),
    }
}
