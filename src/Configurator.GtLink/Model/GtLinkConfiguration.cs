/*
 * Defines the byte-packed device configuration record and a proxy that holds a working copy of it
 * plus a lazily created second proxy. GtLinkConfiguration is marshalled sequentially with Pack =
 * 1, so field order, array lengths and the offsets in the field comments must match the device
 * block exactly. The proxy constructor allocates every array at its marshalled length and sets the
 * seven trailing reserve bytes to 0xFF. The Clone methods copy selected groups of fields from the
 * working configuration into the second proxy's configuration. Of these, only CloneWireless
 * creates that second proxy. VariablesGglobal is a plain holder of integer fields.
 */
using System;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Extensions;
using NorbeRex.CommonLib;
using System.Runtime.InteropServices;
using NorbeRex.SharedResources.Interfaces;


namespace NorbeRex.GtLink.Model
{
	#region GtLinkConfiguration

	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GtLinkConfiguration
	{
		#region ИНФОРМАЦИЯ
		public uint crcConf;						// Контрольная сумма конфигурации UInt32 (Начало = 0; 4 байта)
		public uint sizeConf;						// Размер структуры данных UInt32 (Начало = 4; 4 байта)
		public uint version;						// Версия структуры UInt32 (Начало = 8; 4 байта)
		public uint schema_version;					// Версия схемы данных для редактору конфигов UInt32 (Начало = 12; 4 байта)
		public UInt32 masterPassword;				// Мастер-пароль UInt32 (Начало = 16; 4 байта)
		public Byte USBConfigWithoutPass;			// Конфигурация по USB без пароля (Начало = 20; 1 байт)

		/// <summary>
		/// The array must be exactly 256 long when marshalled, because an embedded array of another
		/// length does not match the declared layout. CreateConfiguration allocates it at that
		/// size.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.U1)]
		public byte[] reserv;						// Резерв Byte[256] (Начало = 21 байт; 256 байтов)

		/// <summary>
		/// The 1024 bytes over 32 entries imply 32 bytes per EquipmentConfig. Each entry's reserv
		/// array is allocated to 16 bytes by the proxy.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public EquipmentConfig[] Equipment;			// Конфигурация оборудования EquipmentConfig[32](Начало = 277 байт; 1024 байтов)

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 11, ArraySubType = UnmanagedType.U1)]
		public byte[] out_type;						// Тип перемычки Byte[11](Начало = 1301 байт; 11 байтов)

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U1)]
		public byte[] out_arm_type;					// Тип постановки/снятия охраной зоны Byte[8](Начало = 1312 байтов; 8 байтов)

		public byte tamper_enabled;					// Управление включением тамперов Byte (Начало = 1320 байтов; 1 байт)

		/// <summary>
		/// Res00 to Res06 end the record at offset 1327, so the marshalled size is 1328 bytes. That
		/// is 1321 + 7, following the offsets listed above.
		/// </summary>
		public byte Res00;                      // Резерв 1321 байтов; 1 байт
		public byte Res01;						// Резерв 1322 байтов; 1 байт
		public byte Res02;						// Резерв 1323 байтов; 1 байт
		public byte Res03;						// Резерв 1324 байтов; 1 байт
		public byte Res04;						// Резерв 1325 байтов; 1 байт
		public byte Res05;						// Резерв 1326 байтов; 1 байт
		public byte Res06;						// Резерв 1327 байтов; 1 байт

		#endregion //ИНФОРМАЦИЯ
	}


	#endregion // GtLinkConfiguration

	#region GtLinkConfigurationProxy
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GtLinkConfigurationProxy : BaseGtLinkConfigurationProxy
	{
		#region Fields

		/// <summary>
		/// Working copy edited by the view models through out_type, out_arm_type and the equipment
		/// fields.
		/// </summary>
		public GtLinkConfiguration Configuration;

		#endregion

		#region Constructors
		public GtLinkConfigurationProxy()
		{
			CreateConfiguration();
		}

		#endregion

		#region Creation
		/// <summary>
		/// Creates the second proxy only once, and later calls reuse it. The new proxy's
		/// constructor builds a full default configuration, so the Clone methods always have arrays
		/// to write into. The new proxy's own second proxy stays null, so creation does not
		/// recurse.
		/// </summary>
		protected void CreateOriginalModel()
		{
			OriginalGtLinkConfigurationProxy = OriginalGtLinkConfigurationProxy ?? (OriginalGtLinkConfigurationProxy = new GtLinkConfigurationProxy());
		}
		protected void InitializedIsNewZonesFlag()
		{}
		protected void CreateGtLinkConfiguration()
		{
			Configuration = new GtLinkConfiguration();
		}
		protected void CreateConfiguration()
		{
			CreateGtLinkConfiguration();
			if (Configuration == null)
				return;
			// These lengths (256, 11, 8, 32) equal the SizeConst values, so a freshly built
			// configuration can be marshalled without resizing.
			Configuration.reserv = new byte[256];
			Configuration.out_type = new byte[11];
			Configuration.out_arm_type = new byte[8];
			Configuration.Equipment = new EquipmentConfig[32];
			for (int i = 0; i < 32; i++)
			{
				Configuration.Equipment[i].reserv = new byte[16];
			}
			// Only these reserve bytes start as 0xFF; every other numeric field keeps its default
			// of zero.
			Configuration.Res00 = 0xFF;
			Configuration.Res01 = 0xFF;
			Configuration.Res02 = 0xFF;
			Configuration.Res03 = 0xFF;
			Configuration.Res04 = 0xFF;
			Configuration.Res05 = 0xFF;
			Configuration.Res06 = 0xFF;
			
		}
		#endregion

		#region PartialClones
		/// <summary>
		/// Copies nine per-equipment fields, including the nested EquipmentDescr values, into the
		/// second proxy, creating it first if needed. Each EquipmentConfig reserv array is not
		/// copied. The loop indexes the second proxy's array by this array's length, so both must
		/// hold 32 entries.
		/// </summary>
		public override void CloneWireless()
		{
			CreateOriginalModel();
			var cfg = OriginalGtLinkConfigurationProxy as GtLinkConfigurationProxy;
			if (cfg == null)
				return;
			if (Configuration.Equipment == null)
			{
				Configuration.Equipment = new EquipmentConfig[32];
				for (int i = 0; i < 32; i++)
				{
					Configuration.Equipment[i].reserv = new byte[16];
				}
			}
			for (int i = 0; i < Configuration.Equipment.Length; i++)
			{
				cfg.Configuration.Equipment[i].EquipmentDescr.equipment_io = Configuration.Equipment[i].EquipmentDescr.equipment_io;
				cfg.Configuration.Equipment[i].EquipmentDescr.wireless_sensor_type = Configuration.Equipment[i].EquipmentDescr.wireless_sensor_type;
				cfg.Configuration.Equipment[i].EquipmentDescr.ext = Configuration.Equipment[i].EquipmentDescr.ext;
				cfg.Configuration.Equipment[i].tamperEnabled = Configuration.Equipment[i].tamperEnabled;
				cfg.Configuration.Equipment[i].w_id = Configuration.Equipment[i].w_id;
				cfg.Configuration.Equipment[i].retranslator_id = Configuration.Equipment[i].retranslator_id;
				cfg.Configuration.Equipment[i].sensor_settings = Configuration.Equipment[i].sensor_settings;
				cfg.Configuration.Equipment[i].out1_number = Configuration.Equipment[i].out1_number;
				cfg.Configuration.Equipment[i].out2_number = Configuration.Equipment[i].out2_number;
			}
		}

		public override void CloneWirelessSystem()
		{
			var cfg = OriginalGtLinkConfigurationProxy as GtLinkConfigurationProxy;
			if (cfg == null)
				return;
		}

		/// <summary>
		/// Copies element by element into the second proxy's existing arrays rather than assigning
		/// the array references. Later edits to out_type and out_arm_type here therefore do not
		/// change the copy. If the second proxy does not exist yet, nothing is copied.
		/// </summary>
		public override void CloneOut()
		{
			var cfg = OriginalGtLinkConfigurationProxy as GtLinkConfigurationProxy;
			if (cfg == null)
				return;
			// A missing array is replaced with zeros, and those zeros are what get copied.
			if(Configuration.out_type == null)
				Configuration.out_type = new byte[11];
			if (Configuration.out_arm_type == null)
				Configuration.out_arm_type = new byte[8];
			for (int i = 0; i < Configuration.out_type.Length; i++)
			{
				cfg.Configuration.out_type[i] = Configuration.out_type[i];
			}
			for (int i = 0; i < Configuration.out_arm_type.Length; i++)
			{
				cfg.Configuration.out_arm_type[i] = Configuration.out_arm_type[i];
			}
		}
		/// <summary>
		/// Only the master password, the USB-without-password flag and tamper_enabled are copied.
		/// The checksum, size and version fields are left as they are in the second proxy.
		/// </summary>
		public override void CloneAdditional()
		{
			var cfg = OriginalGtLinkConfigurationProxy as GtLinkConfigurationProxy;
			if (cfg == null)
				return;
			cfg.Configuration.masterPassword = Configuration.masterPassword;
			cfg.Configuration.USBConfigWithoutPass = Configuration.USBConfigWithoutPass;
			cfg.Configuration.tamper_enabled = Configuration.tamper_enabled;
		}
		#endregion
	}
	#endregion // GtLinkConfigurationProxy

	#region VariablesGglobal
	public class VariablesGglobal
	{
		public Int32 FromWhomUpdate;
		public Int32 NumGroup;
		public Int32 SelectedIndexLind;
		public Int32 SelecteDevTypeInd;
		public Int32 update;
		public Int32 TmpCodeNew;
		public Int32 TmpCodeOld;
		public byte CodeFlag;
	}
	#endregion
}
