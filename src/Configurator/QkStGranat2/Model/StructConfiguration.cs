/*
 * Declares fixed-size data blocks as structs. Their sequential, one-byte-packed layout lets
 * Marshal copy them to and from raw byte buffers with no padding between fields. Field order is
 * byte order, so moving, adding or retyping a field shifts every later offset and changes the
 * block size. Strings and arrays get their sizes from SizeConst. Several blocks nest others, such
 * as ApnSettings inside the GPRS, SIM and update blocks and SocketConfiguration inside ARCConfig.
 */
using System.Runtime.InteropServices;

namespace Configurator.QkStGranat2.Model
{

    /// <summary>
    /// Occupies 34 bytes: a 32-byte ANSI address string followed directly by a two-byte port.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct SocketConfiguration
    {
        /// <summary>
        /// ByValTStr writes a null-terminated string into the 32-byte field, so at most 31
        /// characters survive and longer values are truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string IP;
        public ushort Port;
    }

    /// <summary>
    /// Five bytes in all: two ushort timeouts and a one-byte field, with no padding after the last
    /// byte because of Pack = 1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SirenConfiguration
    {
        public ushort alarmTout;
        public ushort fireTout;
        public byte armAck;
    }

    /// <summary>
    /// Four bytes: two ushort values back to back.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SirenTimeouts
    {
        public ushort Secure;
        public ushort Fire;
    }

    /// <summary>
    /// Настройки соединения гпрс
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct GprsConfiguration
    {
        /// <summary>
        /// Настройки APN
        /// </summary>
        public ApnSettings Apn;
        /// <summary>
        /// Тайм-аут теста линии
        /// </summary>
        public uint TestTimeout;
        /// <summary>
        /// Тайм-аут подтверждения
        /// </summary>
        public byte ConfirmationTimeout;
        /// <summary>
        /// Количество попыток
        /// </summary>
        public byte AttemptCount;
        /// <summary>
        /// Настройки GPRS
        /// </summary>
        public byte WorkSettings;
    }

    /// <summary>
    /// Holds only the APN block, so its marshalled form is the same 96 bytes as ApnSettings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct GprsUpdate
    {
        public ApnSettings Apn;
    }
    /// <summary>
    /// Структура apn настроек в прошивке
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct ApnSettings
    {
        /// <summary>
        /// Each of the three strings takes a fixed 32 bytes, giving ApnSettings a size of 96 bytes;
        /// each value keeps at most 31 characters plus its terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string UserName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Password;
    }

    /// <summary>
    /// Two one-byte fields and then the 96-byte APN block, 98 bytes in total.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct SimConfiguration
    {
        public byte enable;
        public byte work_roaming;
        public ApnSettings Apn;

    }

    /// <summary>
    /// Pack = 1 places ExitTimeout at offset 1, right after the one-byte enable field, rather than
    /// at offset 4. EntryTimeout lands at offset 5, for 9 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupConfiguration
    {
        public byte enable;
        public uint ExitTimeout;
        public uint EntryTimeout;
    }

    /// <summary>
    /// Настройки дополнительные
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct CommonConfiguration
    {
        public SirenConfiguration SirenConfig;

        public uint enableDisarmingFromPCN;

        public uint keyfobAlarmButtonEnabled;

        /// <summary>
        /// One signed byte, so the stored correction ranges from -128 to 127.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public sbyte TimeSyncCorrection;


        public byte main_siren_arm_ack;

        public byte main_siren_keychain_arm_ack;

        public byte KeyboardAlarmButtonEnable;

        public byte KeyboardFireButtonEnable;

        public byte KeyboardMedicalButtonEnable;

        public byte TamperEnabled;

        public byte buzzerOn;


        /// <summary>
        /// Each char is marshalled as one byte into a fixed 32-byte field. Unlike the ByValTStr
        /// strings, no terminator is added, and an array shorter than 32 elements makes
        /// StructureToPtr fail.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]

        public char[] SntpServer;



        public ushort SntpPort;

        public byte alarmsFilterEnable;

        public ushort alarmsAmount;


        public byte quickArmEnable;

        public uint masterPassword;





        public byte USBConfigWithoutPass;//3.37


        /// <summary>
        /// Same 32-byte, 31-character limit as the other ByValTStr strings in this file.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FtpIp;

        public ushort FtpPort;

        public byte EnableRemoteConfig;

        public byte TimeSyncEnable;

        public byte timesync;//28.02.14

        public uint extLedGroupsMask;//28.02.2014

        public byte extLedPowerOffDisable;//04.05.2014

        //dst

        public byte DstEnable;

        /// <summary>
        /// DstStart and DstEnd are nested blocks whose size comes from TimeDst, so the offsets of
        /// every later field depend on that type too.
        /// </summary>
        public TimeDst DstStart;

        public TimeDst DstEnd;

        public byte SendOutsSensors;
        public uint mainSirenGroup;
        public byte ArmWithTroubleConfirmation;
        public byte WirelessDeviceLinkTimeout;

        /// <summary>
        /// Any field added to this struct changes its total size unless this array is shortened by
        /// the same number of bytes. It must be allocated with 121 elements before marshalling out.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 121, ArraySubType = UnmanagedType.U1)]
        public byte[] reserv;
    }

    /// <summary>
    /// Three uint values take the first 12 bytes, followed by the nested GroupPasswords block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct AdditionalGranat2Configuration
    {
        public uint crcKey;
        public uint sizeKey;
        public uint version;

        public GroupPasswords GroupPass;
    }


    /// <summary>
    /// Adds up to 449 bytes: 18 bytes of leading fields, six 34-byte sockets, then the remaining
    /// flags, keys, identifiers and 128 reserve bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ARCConfig
    {
        public byte enable;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
        public char[] PanelId;

        public byte PcnType;

        /// <summary>
        /// Six consecutive SocketConfiguration blocks take 204 bytes, and the managed array needs
        /// all six elements when the struct is marshalled out.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public SocketConfiguration[] Sockets;

        public byte duplicateCodesWithSms;// SurGard DC09
        public uint testTimeout;

        /// <summary>
        /// Sixteen raw bytes rather than a string, so no terminator or text encoding applies.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
        public byte[] SIA_key;
        public byte surgard_time_enabled;// SurGard
        public byte use_SIA_key;// SIA key_enable
        public byte keepConnection;
        
        /// <summary>
        /// arcID and arcKey are each 37 single-byte chars, with no terminator added by the
        /// marshaller.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37, ArraySubType = UnmanagedType.U1)]
        public char[] arcID;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37, ArraySubType = UnmanagedType.U1)]
        public char[] arcKey;

        public byte reserved_wifi_atempt_count;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.U1)]
        public byte[] reserv;

    }

    /// <summary>
    /// Marshals to 56 bytes: a 28-byte id array followed by fixed-width masks, numeric fields and
    /// indexes in declaration order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Serializable]
    public struct User
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
        public byte[] id;
        public uint available_groups_mask;
        public uint pass;
        public uint duress_pass;
        public uint key;
        public ushort key_groups_mask;
        public byte keyfob_index;
        public byte keyfob_index_reserved;
        public uint keyfob_groups_mask;
        public ushort group_mask;
        public byte key_enabled_bits;
        public byte reserved;
    };


    /// <summary>
    /// Begins with the nested EquipmentDescrConfig block, so every later offset in this struct
    /// depends on that type's size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EquipmentConfig
    {
        //===================================
        public EquipmentDescrConfig EquipmentDescr;
        //===================================

        public byte zone_type;

        public byte tamperEnabled;

        public byte group;

        public uint w_id; //wallwless sensor   

        public byte retranslator_id; //wallwless sensor 

        public uint sensor_settings; //wallwless sensor       
        
        public byte pm_type;

        public EquipmentPmScheduleConf pm_schedule;

        public uint group_mask;

        public byte boolProp;

        public byte zone_trigger;//08.12.15

        public ushort on_delay_tout;

        public ushort on_tout;

        /// <summary>
        /// Eight trailing bytes after the two ushort timeouts; the array must hold eight elements
        /// when marshalled out.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U1)]
        public byte[] reserv;//last  
    }

    /// <summary>
    /// Thirty bytes: two single bytes, then seven ushort timeOn values and seven ushort timeOff
    /// values.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Serializable]
    public struct EquipmentPmScheduleConf
    {
        public byte onByDay;

        public byte offByDay;

        /// <summary>
        /// Each array is 14 bytes of seven ushort values, and a shorter managed array makes
        /// marshalling out fail.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public ushort[] timeOn;
 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public ushort[] timeOff;
    }


    //=======================================
    //  настройка беспроводного выхода
    //=======================================
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WirelessOutConfig
    {
        /// <summary>
        /// Totals 53 bytes: 13 bytes of id, type, mask and timeout fields, then the 40-byte txt
        /// array. The fields marked reserved still occupy their bytes, so removing one would shift
        /// txt.
        /// </summary>
        public uint wid;

        //reserved field
        public byte RetranslatorId;

        public byte type;

        public ushort group_mask;

        //reserved field
        public byte zone;

        //reserved field
        public ushort OnDelayTout;

        //reserved field
        public ushort OnTout;
        
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40, ArraySubType = UnmanagedType.U1)]
        public byte[] txt;
    }

    //=======================================
    //  время и группа для отлючения
    //=======================================
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Serializable]
    public struct GroupScheduleTime
    {
        /// <summary>
        /// Makes GroupScheduleTime 31 bytes: three single bytes followed by two seven-element
        /// ushort arrays.
        /// </summary>
        public byte armDisable;

        public byte disarmDisable;

        public byte athomeDisable;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public ushort[] timeDisarm;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public ushort[] timeArm;
    }


    //=================================================
    //                  SMS команды
    //=================================================
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Serializable]
    public struct SmsConfiguration
    {
        /// <summary>
        /// Five DialNumber blocks laid end to end; their size, and so every later offset in this
        /// struct, comes from DialNumber.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public DialNumber[] Phone_numbers;

        public byte PhoneEnableBits;

        /// <summary>
        /// Five uint entries, 20 bytes, each marshalled as a four-byte unsigned value.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.U4)]
        public uint[] FilterSet;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DialNumber[] CheckBalansCmd;

        public byte CallToOwnerBits;

        public byte CallOnlyOnAlarmBits;

        public byte SmsExtendedHeaderEnable;
    }
}
