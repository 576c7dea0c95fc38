/*
 * Wireless output block: id, retranslator, type, group mask, zone, on-delay and on-duration, then
 * a 16-character name, all packed with no padding.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    [StructLayout(LayoutKind.Sequential, Pack=1)]
	public struct WirelessOutConfig
	{
		public uint    wid;
        public byte    RetranslatorId;
        public byte    type;
        public ushort  group_mask;
        public byte    zone;
        public ushort  OnDelayTout;
        public ushort  OnTout;
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string txt;                   //имя_беспроводного_выхода	(rs485_datatype="beward_output_name+text" rs485_access="rw" rs485_tostring="%s")			
	}
}
