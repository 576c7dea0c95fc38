namespace NorbeRex.Lun11.Model.Enums
{
    /// <summary>
    /// Тип радио сборки
    /// </summary>
    public enum WirelesRecieverTypeEnum
    {
        Unused,
        ViSonic,
        Ajax,
        Astra,
        Rielta
    }
}
