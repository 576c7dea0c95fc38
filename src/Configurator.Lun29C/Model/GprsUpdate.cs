/*
 * GprsUpdate wraps one ApnSettings used for remote update; CloneGPRS copies it by assignment.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GprsUpdate
    {
        public ApnSettings Apn;
    }
}
