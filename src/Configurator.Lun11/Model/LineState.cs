namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Состояния линии
    /// </summary>
    public enum LineState : byte
    {
        /// <summary>
        /// Линия в состоянии 'Тревога'
        /// </summary>
        Alarm = 0,
        /// <summary>
        /// Линия в состоянии 'Норма'
        /// </summary>
        Restore = 1,
        /// <summary>
        /// Обрыв линии
        /// </summary>
        Breakage = 2,
        /// <summary>
        /// Замыкание линии
        /// </summary>
        Shortcut = 3
    }
}
