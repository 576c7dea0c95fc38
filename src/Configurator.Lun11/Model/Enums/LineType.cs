namespace NorbeRex.Lun11.Model.Enums
{
    /// <summary>
    /// Тип линии
    /// </summary>
    public enum LineType : byte
    {
        NormalOpen,
        NormalClose,
        EOL_NO,
        EOL_2_NO,
        EOL_2_NC,
        EOL_NC,
        EOL_NO_NC,

        // Имена, под которыми значения используют страницы LUN-11M
        EOL = EOL_NO,
        EOLNormalClose = EOL_NC,
        EOLNormalOpen = EOL_NO_NC,
        NormalOpen2EOL = EOL_2_NO,
        NormalClose2EOL = EOL_2_NC,
        LineNormalClose = NormalClose,
        /// <summary>
        /// Шлейф клавиатуры (в списке только у зон клавиатур)
        /// </summary>
        WireWithBatteryDebugging = 7
    }
}
