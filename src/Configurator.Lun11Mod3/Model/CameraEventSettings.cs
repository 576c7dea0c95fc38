using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// События, по которым камера делает снимки
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CameraEventSettings
    {
        //номера_зон (255 - не используется)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] zone_num;
        //события (EventsSettings)
        public byte SettingsEvent;
        //маска_групп
        public ushort group_mask;
    }
}
