namespace NorbeRex.Lun25Mod2.ViewModel
{
    /// <summary>
    /// Действия с охраной
    /// </summary>
    public enum ArmDis : byte
    {
        /// <summary>
        /// Сняты
        /// </summary>
        Disarm = 0,
        /// <summary>
        /// Под охраной
        /// </summary>
        Arm = 1
    }
}
