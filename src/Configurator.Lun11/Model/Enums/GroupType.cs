namespace NorbeRex.Lun11.Model.Enums
{
    /// <summary>
    /// Тип группы
    /// </summary>
    public enum GroupType : byte
    {
        /// <summary>
        /// Неиспользуемая
        /// </summary>
        Unused,
        /// <summary>
        /// Обычная
        /// </summary>
        Usual,
        /// <summary>
        /// ИЛИ
        /// </summary>
        OR,
        /// <summary>
        /// И
        /// </summary>
        AND,
        /// <summary>
        /// ГРИФ
        /// </summary>
        Grif,

        NotUsed = Unused,
        Or = OR,
        And = AND,
        /// <summary>
        /// Пожарная (в списке типов LUN-11 нет; зоны клавиатур в ней не используются)
        /// </summary>
        FireSup = 5
    }
}
