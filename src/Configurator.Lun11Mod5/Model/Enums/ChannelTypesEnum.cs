namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum ChannelTypesEnum
    {
        Sim1,
        Sim2,
        /// <summary>
        /// Сеть
        /// </summary>
        LanCom,

        TK7,
        /// <summary>
        /// Сеть DUMMY Нет
        /// </summary>
        Dummy,

        Unknown = 4
    }
}
