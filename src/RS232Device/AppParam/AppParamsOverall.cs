using System;
using System.Runtime.InteropServices;

namespace Configurator.RS232Device.AppParam
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AppParamsOverall
    {
        public UInt16 AppId;        //Device Type ID
        public UInt16 AppVer;       //Application Version
        public UInt16 CompAppConf;
        public UInt32 AppEnd;

        public UInt16 CompAppBoot;
        public UInt16 BootId;
        public UInt32 ConfAddr;     //the address of the configuration
        public UInt32 ConfSize;     //the size of the configuration
    }
}
