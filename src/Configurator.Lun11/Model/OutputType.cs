namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Тип выхода (значения как у <see cref="NorbeRex.Lun11.Model.Enums.OutType"/>)
    /// </summary>
    public enum OutputType : byte
    {
        NotUsed = 0,
        Armed = 1,
        Fire2 = 2,
        Trouble = 3,
        Ready = 4,
        Zone = 5,
        PcnControlN1 = 6,
        RemoteLED = 7,
        PowerSupply = 8
    }
}
