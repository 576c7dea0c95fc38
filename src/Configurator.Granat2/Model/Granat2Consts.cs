namespace NorbeRex.Granat2.Model
{
    /// <summary>
    /// Размеры массивов конфигурации GT Panel.
    /// </summary>
    public static class Granat2Consts
    {
        public const int MaxSims = 2;
        public const int MaxGroups = 32;
        public const int MaxEquipment = 128;
        public const int MaxUsers = 256;
        public const int MaxArcSockets = 6;
        public const int KeyfobButtons = 4;

        /// <summary>
        /// Адрес основной конфигурации.
        /// </summary>
        public const int ConfigAddress = 0;

        /// <summary>
        /// Адрес параметров (пользователи, ключи, пароли).
        /// </summary>
        public const int ParamsAddress = 65536;
    }
}
