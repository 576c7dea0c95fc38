using System.Collections.Generic;

namespace NorbeRex.SharedResources.Interfaces
{
    /// <summary>
    /// Wrapper над DeviceType. Для обеспечения расширяемости и т.п.
    /// </summary>
    public interface IDeviceBody : IDeviceInfo
    {
        /// <summary>
        /// Конвертирует тело устройства в поток байт готовых к записи.
        /// </summary>
        byte[] ToBuffer();

        /// <summary>
        /// Конвертирует поток байт в тело устройства.
        /// </summary>
        void FromBuffer(byte[] buffer);

        /// <summary>
        /// Адрес тела устройства в памяти устройства.
        /// Info - учет и сравнение конфигураций
        /// </summary>
        int BaseAddress { get; }

        /// <summary>
        /// Дополнительные поля (для тех кто хочет больше данных)
        /// </summary>
        Dictionary<string, string> InformalDataDictionary { get; }
    }
}
