using NorbeRex.SharedResources.Enums;

namespace NorbeRex.CommonLib.Model
{
    /// <summary>
    /// Результат разбора пакета, полученного от прибора
    /// </summary>
    public class PackageInfo
    {
        /// <summary>
        /// блок данных конфигурации (для пакетов чтения/записи конфигурации)
        /// </summary>
        public ConfigPacket Packet { get; set; }
        /// <summary>
        /// тип пакета
        /// </summary>
        public PackageType TypePackage { get; set; }
        /// <summary>
        /// идентификатор прибора (CPID)
        /// </summary>
        public byte[] CpIdBytes { get; set; }
        /// <summary>
        /// прибор требует пароль
        /// </summary>
        public bool IsNeedPassword { get; set; }
        /// <summary>
        /// совместимость приложения прибора с конфигуратором
        /// </summary>
        public int ParAppCompatibiliy { get; set; }
        /// <summary>
        /// размер конфигурации для чтения
        /// </summary>
        public int ReadSiseConfig { get; set; }
        /// <summary>
        /// тип прибора
        /// </summary>
        public DeviceType TypeDevice { get; set; }
    }
}
