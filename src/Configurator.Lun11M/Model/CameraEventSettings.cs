using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11M.Model
{
    /// <summary>
    /// События, по которым камера делает снимки
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CameraEventSettings
    {
        /// <summary> Номера зон (255 - не используется) </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] zone_num;
        /// <summary> События (биты <see cref="EventsSettings"/>) </summary>
        public byte SettingsEvent;
        /// <summary> Маска групп </summary>
        public ushort group_mask;
    }
}
