using NorbeRex.Lun11.Model.Enums;

namespace NorbeRex.Lun11M.Model.ConstantsLun11M
{
    /// <summary>
    /// Константы конфигурации LUN-11, которыми пользуются страницы LUN-11M
    /// </summary>
    public static class Lun11Constants
    {
        /// <summary> Индекс первой зоны клавиатуры (с 0) </summary>
        public const int Lun11KeyboardFirstZonesZeroIndex = 128;
        /// <summary> Количество групп </summary>
        public const int Lun11GroupMaxCount = 16;

        /// <summary>
        /// Типы групп (GroupConfiguration.GroupType)
        /// </summary>
        public static class Type
        {
            /// <summary> Обычная группа ББ: только она участвует в общей постановке </summary>
            public const byte Lunnaya = (byte)GroupType.Usual;
        }

        /// <summary>
        /// Биты GprsConfiguration.WorkSettings
        /// </summary>
        public static class SimOwnerType
        {
            /// <summary> GPRS включен </summary>
            public const byte EnableGPRS = 0x01;
        }
    }
}
