/*
 * Packed block of exactly two inline domain-name entries; GprsViewModel treats index 0 as the
 * first address and index 1 as the second.
 */
using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Адреса ПЦН канала (доменные имена)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct SocketsIPConfig
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DomainNameConfig[] PCNDomainName;
    }
}
