using NorbeRex.SharedResources.Enums;

namespace NorbeRex.SharedResources.Interfaces
{
    public interface IDeviceInfo
    {
        DeviceType AppDeviceId { get; }
        /// <summary>
        /// Версия программного обеспечения устройства.
        /// </summary>
        string AppVersion { get; }

        /// <summary>
        /// Версия приложения для работы с устройством (нужно для работы с данными большой длины)
        /// </summary>
        int AppConfigurator { get; }

        /// <summary>
        /// Параметры загрузки
        /// </summary>
        DeviceHeader BootParameters { get; }

        DeviceType RealAppId { get; }
        DeviceType RealBootId { get; }
    }
}
