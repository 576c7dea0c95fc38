namespace Configurator.Lun19.Model.Enum
{
    /// <summary>
    /// Тип ПЦН (ARCConfiguration.PCN_Type); первые значения совпадают с PCNWorkMode
    /// </summary>
    public enum PCN_Types_Enum : byte
    {
        Phoenix = 0,
        Ritm = 1,
        Web = 2,
        SMS = 3,
        PRO = 4
    }
}
