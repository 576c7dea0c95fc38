namespace NorbeRex.LunTK.Model.Enums
{
    /// <summary>
    /// Перечисление значений номера недели в месяце
    /// </summary>
    public enum WeekEnum
    {
        /// <summary>
        /// Первая неделя
        /// </summary>
        First = 0,
        /// <summary>
        /// Вторая неделя
        /// </summary>
        Second = 1,
        /// <summary>
        /// Третья неделя
        /// </summary>
        Third = 2,
        /// <summary>
        /// Четвертая неделя
        /// </summary>
        Fourth = 3,
        /// <summary>
        /// Последняя неделя
        /// </summary>
        Last = 4
    }
}
