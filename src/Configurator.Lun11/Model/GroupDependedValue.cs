namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Значение поля GroupDepended группы
    /// </summary>
    public enum GroupDependedValue : byte
    {
        /// <summary> Группа ни от кого не зависит </summary>
        None = 255
    }
}
