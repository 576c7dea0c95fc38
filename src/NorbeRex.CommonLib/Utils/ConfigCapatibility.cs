using System.Collections.Generic;
using NorbeRex.SharedResources.Enums;

namespace NorbeRex.CommonLib.Utils
{
    /// <summary>
    /// Наибольшая версия совместимости прибора с конфигуратором, которую поддерживает этот конфигуратор.
    /// Прибор, сообщающий большую версию, требует нового конфигуратора.
    /// </summary>
    public class ConfigCapatibility
    {
        /// <summary>
        /// версии совместимости, которые записывают в конфигурацию модели приборов этого конфигуратора
        /// (Lun11MConfigurationProxy, Lun11m5ConfigurationProxy, LunTKConfigurationProxy)
        /// </summary>
        private static readonly Dictionary<DeviceType, int> Capatibilities = new Dictionary<DeviceType, int>
        {
            { DeviceType.Lun11M, 5 },
            { DeviceType.Lun11M5, 6 },
            { DeviceType.LunTK, 1 }
        };

        /// <summary>
        /// Получить версию совместимости для типа прибора
        /// </summary>
        /// <param name="deviceType">тип прибора</param>
        /// <param name="capatibility">наибольшая поддерживаемая версия совместимости</param>
        /// <returns>false, если для прибора версия не задана (проверка не нужна)</returns>
        public bool GetCapatibility(DeviceType deviceType, out int capatibility)
        {
            return Capatibilities.TryGetValue(deviceType, out capatibility);
        }
    }
}
