using System;
using System.Runtime.InteropServices;

namespace usbdevice
{
    /// <summary>
    /// Параметры прибора из ответа на команду GetInfo (отчёт без байта номера отчёта):
    /// загрузчик (BootId на смещении 0) и приложение (AppId на смещении 6).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DeviceParameters
    {
        public UInt16 BootId;                       //Boot Type ID
        public UInt16 BootVersion;                  //Boot Version
        public UInt16 BootAppCompatibility;         //compatibility of boot and application
        public UInt16 AppId;                        //Device Type ID
        public UInt16 AppVersion;                   //Application Version
        public UInt16 AppConfiguratorCompatibility; //compatibility of application and configurator
    }
}
