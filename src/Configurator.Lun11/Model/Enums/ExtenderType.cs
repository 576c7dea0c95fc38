namespace NorbeRex.Lun11.Model.Enums
{
    /// <summary>
    /// Тип расширителя
    /// </summary>
    public enum ExtenderType
    {
        /// <summary>
        /// JTV-AN5
        /// </summary>
        N = 1,
        /// <summary>
        /// JTV-AN5E
        /// </summary>
        E = 2,

        H_Extender = N,
        E_Extender = E
    }
}
