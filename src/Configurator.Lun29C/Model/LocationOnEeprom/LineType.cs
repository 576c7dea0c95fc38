namespace NorbeRex.Lun29C.Model.LocationOnEeprom
{
    /// <summary>
    /// Тип шлейфа собственных зон, который CentralViewModel пишет при смене режима "9C":
    /// охрана - обычный НО шлейф, пожар - НО шлейф с 2 оконечными резисторами (значения Model.Enums.LineType)
    /// </summary>
    public enum LineType : byte
    {
        No = Enums.LineType.NormalOpen,
        NormalNo = Enums.LineType.NormalOpen2EOL
    }
}
