namespace NorbeRex.Lun29C.Model.Enums
{
    /// <summary>
    /// Перечисление для обозначения недели месяца для опроса
    /// </summary>
    public enum WeekEnum
    {
        First,
        Second,
        Third,
        Fourth,
        Last
    }
}
