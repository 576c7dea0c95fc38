using System;
using System.Runtime.InteropServices;

namespace Configurator.RS232Device.AppParam
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AppParamsLun9cM2
    {
        public AppParamsOverall Overall;    //session of overall parameters

        public UInt32 ConfTmpAddr;          //addr of temporary configuration
    }
}
