namespace NorbeRex.Lun25.ViewModel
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
