using System;
using System.Runtime.InteropServices;

namespace Configurator.RS232Device.AppParam
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AppParamsLun25
    {
        public AppParamsOverall Overall;        //session of overall parameters

        public UInt32 CodesAddr;                //addr of executed code
        public UInt32 CodesSize;                //size of executed code
        public UInt32 ConfTmpAddr;              //addr of temporary configuration

        public UInt32 PassAddr;                 //addr of password section
        public UInt32 PassSize;                 //size of password section.
        public UInt32 PassTmpAddr;              //addr of temporary password
    }
}
