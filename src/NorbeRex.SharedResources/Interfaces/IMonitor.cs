using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Model;

namespace NorbeRex.SharedResources.Interfaces
{
    public interface IMonitor
    {
        byte[] Read(int addrFrom, int configurationLength, System.Action<int> progress, DeviceType ID);
        /// <summary>
        /// Записывает массив данных байт по указанному адресу, как это сделано в других конфигураторах.
        /// </summary>
        /// <param name="addrFrom"> Адрес данных в памяти устройства</param>
        /// <param name="configuration">Массив данных для записи.</param>
        /// <param name="progress"> Реализует визуал прогресса работы порта </param>
        void Write(int addrFrom, byte[] configuration, System.Action<int> progress, int flashPageSize, DeviceType ID);
        /// <summary>
        /// Получает информацию об устройстве
        /// </summary>
        /// <returns>Информация об устройстве</returns>
        IDeviceInfo GetDeviceInfo();
        uint ReadKey();
        uint WriteAddrAm11(int addr);
        /// <summary>
        /// Считывает список зон и сведений о зонах, наименований событий
        /// </summary>
        InfoData ReadZone();
        void GetZone();
        string ReadIMEI();
        string ReadIMEI(DeviceType id);
        /// <summary>
        /// Сброс устройства
        /// </summary>
        void SendResetCommand(DeviceType ID);
    }
}
