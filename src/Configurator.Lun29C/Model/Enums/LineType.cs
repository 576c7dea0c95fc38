namespace NorbeRex.Lun29C.Model.Enums
{
    /// <summary>
    /// Тип шлейфа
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

        // Имена, под которыми значения используют страницы LUN-29C (как в LUN-11)
        NormalOpen2EOL = EOL_2_NO,
        NormalClose2EOL = EOL_2_NC
    }
}
