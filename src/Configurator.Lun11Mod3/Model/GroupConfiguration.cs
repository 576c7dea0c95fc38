using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Структура_параметров_шлейфов
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public struct GroupConfiguration
    {
	    //масска_шлейфов_относящихся_к_группе (LunManagerLib.Lun11M3Config.MaxZones/(sizeof(uint)*LunManagerLib.Lun11M3Config.BitInByte)) (rs485_access="rd")
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U4)]
        public uint[] ZonesMask;

	    //маска_расширителей_относящихся_к_группе	(LunManagerLib.Lun11M3Config.MaxExtenders/(sizeof(ushort)*LunManagerLib.Lun11M3Config.BitInByte)) (rs485_datatype="ushort" rs485_access="rw")
        public ushort ExtendersMask;

	    //маска_клавиатур_относящихся_к_группе (Lun11M3Config.MaxKeyboards/(sizeof(ushort)*LunManagerLib.Lun11M3Config.BitInByte)) (rs485_datatype="ushort" rs485_access="rw")
        public ushort KeyboardsMask;

	    //маска_светодиодных_индикаторов_относящихся_к_группе (Lun11M3Config.MaxLinds/(sizeof(uint)*LunManagerLib.Lun11M3Config.BitInByte)) (rs485_datatype="uint" rs485_access="rw")
        public uint LindsMask;

	    //маска_вышестоящих_групп (Lun11M3Config.MaxGroups/(sizeof(ushort)*LunManagerLib.Lun11M3Config.BitInByte)) (rs485_datatype="ushort" rs485_access="rw")
        public ushort MasterGroupMask;

	    //маска_сирен_относящихся_к_группе (LunManagerLib.Lun11M3Config.SireensCountLine/(sizeof(ushort)*LunManagerLib.Lun11M3Config.BitInByte)) (rs485_datatype="ushort" rs485_access="rw")
        public ushort SirenMask;

	    //Задержка_выхода	(rs485_datatype="uint32" rs485_access="rw" rs485_tostring="{0}c." )
        public uint ExitTimeout;

	    //Задержка_входа	(rs485_datatype="uint32" rs485_access="rw" rs485_tostring="{0}c." )
        public uint EntryTimeout;

	    //Зависит_от_другой_группы	(rs485_datatype="uint8" rs485_access="rw"  rs485_value_min="0" rs485_value_max="15" rs485_tostring="!=0 ? (%d+0x30-0x10):'-'" rs485_tostring_int)
        public byte GroupDepended;

	    //Особая_группа   (rs485_datatype="uint8" rs485_access="rw"  rs485_value_min="0" rs485_value_max="1")
        public byte Griff;

	    //Логика_работы_группы (GroupType) (rs485_datatype="uint8" rs485_access="rw" rs485_value_min="0" rs485_value_max="4")
        public byte GroupType;
    }
}
