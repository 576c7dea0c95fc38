namespace Configurator.Granat2.Model.Enums
{
    public enum GroupType : byte
    {
        /// <summary>
        /// Не используется
        /// </summary>
        Unused = 0,
        /// <summary>
        /// Обычная группа. Путь всегда включается.
        /// </summary>
        Usual = 1,
        /// <summary>
        /// Тип ИЛИ. Включается, если активен любой из входящих в группу путей.
        /// </summary>
        OR = 2,
        /// <summary>
        /// Тип И. Включается, если активны все пути.
        /// </summary>
        AND = 3,
    }
}
