using NorbeRex.SharedResources.Enums;

namespace NorbeRex.CommonLib.Model
{
    /// <summary>
    /// Блок данных конфигурации, полученный от прибора
    /// </summary>
    public class ConfigPacket
    {
        /// <summary>
        /// тип конфигурации (текущая / для записи во flash)
        /// </summary>
        public TypeConfigEnum TypeConfig { get; set; }
        /// <summary>
        /// адрес блока в конфигурации
        /// </summary>
        public short CurrentAddrConfig { get; set; }
        /// <summary>
        /// данные блока
        /// </summary>
        public byte[] ConfigDataBytes { get; set; }
    }
}
