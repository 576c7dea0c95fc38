namespace NorbeRex.Lun11Mod3.Model.Enums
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

        Unknown = 4,

        /// <summary> Прежнее имя первого канала (SIM1): StageGroupsViewModel индексирует им Sims </summary>
        None = Sim1
    }
}
