namespace NorbeRex.LunTK.Model.Enums
{
    /// <summary>
    /// Типы каналов передачи событий
    /// </summary>
    public enum ChannelTypesEnum
    {
        Sim1,
        Sim2,
        Dummy,
        Unknown = Dummy
    }
}
