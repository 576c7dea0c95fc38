namespace NorbeRex.Lun11Mod3.ViewModel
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
