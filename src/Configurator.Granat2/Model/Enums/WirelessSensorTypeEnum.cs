namespace NorbeRex.Granat2.Model.Enums
{
    public enum WirelessSensorTypeEnum : ushort
    {
        /// <summary>
        /// Датчик открытия магнитоконтактный
        /// </summary>
        Magnet = 0x202,
        /// <summary>
        /// ИК-датчик
        /// </summary>
        Pir = 0x302,
        /// <summary>
        /// ИК-датчик объемный комбинированный
        /// </summary>
        PirCombi = 0x0502,
        /// <summary>
        /// Датчик дыма
        /// </summary>
        Smoke = 0x607,
        /// <summary>
        /// Датчик протечки
        /// </summary>
        Flood = 0x702,
        /// <summary>
        /// Датчик вибрации
        /// </summary>
        Tilt = 0x802,
        /// <summary>
        /// Датчик вибрации с двумя зонами
        /// </summary>
        TiltPlus = 0x902
    }
}
