namespace NorbeRex.Lun11.Model.Enums
{
    /// <summary>
    /// Тип выхода
    /// </summary>
    public enum OutType : byte
    {
        /// <summary>
        /// Не используется
        /// </summary>
        Unused,
        /// <summary>
        /// Охрана
        /// </summary>
        Armed,
        /// <summary>
        /// Пожар
        /// </summary>
        Fire,
        /// <summary>
        /// Неисправность
        /// </summary>
        Trouble,
        /// <summary>
        /// Полностью взят на охрану
        /// </summary>
        ArmingReady,
        /// <summary>
        /// Ретранслятор
        /// </summary>
        ZoneRepeat,
        /// <summary>
        /// Управление ПК-Норд
        /// </summary>
        PcnControl,
        /// <summary>
        /// Дистанционный световой индикатор
        /// </summary>
        RemoteLED,
        /// <summary>
        /// Блок питания
        /// </summary>
        PowerSupply
    }
}
