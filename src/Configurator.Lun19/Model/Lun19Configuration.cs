using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun19.Model;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Представляет конфигурацию прибора (Lun 1.9).
    /// 
    /// Для работы с конфигурацией приборов используется паттерн "Прокси" (proxy pattern), см. соответствующие классы.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public class Lun19Configuration
    {
    	/// <summary>
        /// Группы
        /// </summary>
    	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public GroupConfiguration[] Groups;
		
        /// <summary>
        /// Зоны
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public ZoneConfiguration[] Zones;

        /// <summary>
        /// Радиоканал
        /// </summary>
        public RadioConfiguration Radio;

        /// <summary>
        /// ПЦН - Центр мониторинга, канал передачи, регистры событий.
        /// </summary>
        public ARCConfiguration ArcConfiguration;

        /// <summary>
        /// Sim-карточки.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SimConfiguration[] Sims;

        /// <summary>
        /// Смс команды удаленного управления.
        /// </summary>
        public SMSConfiguration SMSConfiguration;
        
        /// <summary>
        /// Сетевой интерфейс.
        /// </summary>
        public LAN_WifiConfiguration LanWifi;

        /// <summary>
        /// Выход управления внешними устройствами
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public OutsConfiguration[] Outs;

        /// <summary>
        /// Удаленное обновление.
        /// </summary>
        public RemoteUpdateConfiguration RemoteUpdate;
        
        /// <summary>
        /// Настройки команд удаленного управления.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
        public RemoteConfiguration[] RemoteConfigurations;

        /// <summary>
        /// Общие настройки.
        /// </summary>
        public CommonConfiguration CommonConfiguration;

        /// <summary>
        /// Разрешить постановку на охрану нажатием клавиши "0". 
        /// </summary>
        public byte AlarmButtonEnable;  

        /// <summary>
        /// Время отключения сирены при тревоге.
        /// </summary>
        public ushort SecureAlarmSiren;
        
        /// <summary>
        /// Время отключения сирены при пожаре.
        /// </summary>
        public ushort SecureFireSiren;
        
        /// <summary>
        /// Ретранслятор - выбор сети (Рельта)
        /// </summary>
        public byte RieltaNetwork;
        
        /// <summary>
        /// Wi-Fi - выбор безопасности
        /// </summary>
        public byte WiFiType; 
        
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
        public byte[] RemoteDisarmingEnable;   
        
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
        public byte[] ReturnGPRSTest;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public NewRemoteConfiguration[] NewRemoteConfigurations;   
        
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
        public DialNumber[] CheckBalansCmd; 

        #region Added in March 24, L19_01_B04, L19_02_B04
        public JammingConfig JammingConfiguration;  

        public uint LowerLimitBalance;      
 
        public byte GSMJammingDetEnable;
        #endregion

        #region Added in May 08, L19_01_B06, L19_02_B06 
        
        /// <summary>
        /// Массив настроек WLS-датчиков
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public WLSSensorConfig[] WLSSensorConfig;      
        #endregion
        #region Added in October 23, L19-ххх-ГГГГ   
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SocketsIPConfig[] GsmSockets;

        /// <summary>
        /// Настройки сокетов LAN
        /// </summary>
        public SocketsIPConfig LanSockets; 

        /// <summary>
        /// Настройки SMS событий
        /// </summary>
        public SmsConfig SmsConf;

        /// <summary>
        /// Настройки беспроводных сирен
        /// </summary>
        public WirelessSirenConf WirelessSirens;  
        #endregion
        
        #region Added in July 01
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30, ArraySubType = UnmanagedType.U1)]
        public byte[] WirelessZoneRetranslatorId;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4 * 4, ArraySubType = UnmanagedType.U1)]
        public byte[] WirelessSirenRetranslatorId;
        #endregion


        // New in September-October
        public byte crowWirelessSensorsExtSettingsEnable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
        public CrowWirelessSensors[] crowWrlsSensors;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
        public Char[] SntpServer;
        public ushort SntpPort;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public GroupScheduleTime[] GroupSchedule;
        public byte ButtonWithSiren;

        public ushort timeoutMedicalSiren;

        public ushort WirelessOutDisabledMask;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public WirelessOutConfig[] WrlsOuts;

        public ushort WirelessOutArmAckDisabled;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
        public byte[] keyfobAlarmBtnEnabled;
    }
}
