/*
 * Presents one device model as a tree of configuration categories and moves its settings between
 * binary buffers and a shared configuration proxy. A proxy built from a loaded file or device is
 * given default arrays and values first, so that serialization and the category sub-models see
 * fixed-size data. Configurations() turns the proxy into three address-tagged byte blocks, and the
 * LoadFrom… methods parse blocks back into it and then refresh the category tree. The tree is
 * built lazily on first read of Categories, and every sub-model shares the same proxy. Callbacks
 * passed into some sub-models rename or enable other categories by their fixed index in that tree.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Configurator.CommonViewModel;
using NorbeRex.Lun11Mod9.Model;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Model.Consts;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.Lun11Mod5.ViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Interfaces;
using Languages;
using NorbeRex.SharedResources.Enums;

namespace NorbeRex.Lun11Mod9.ViewModel
{
  /// <summary>
  /// Описывает модель конфигуратора Lun11m9
  /// </summary>
  public class Lun11m9DeviceViewModel : ConfigurationViewModel
  {
    /// <summary>
    /// Instance of System.Windows.DataTemplate, created by reflection in the parameterless
    /// constructor and returned by Template; stays null when not on a Windows platform or when
    /// loading fails.
    /// </summary>
    object m_template;
    /// <summary>
    /// Instance of System.Windows.DataTemplateKey built with this class's type, returned by
    /// DataTemplateKey; null under the same conditions as m_template.
    /// </summary>
    object m_dtk;

    /// <summary>
    /// Shared with the schedule and keys/passwords sub-models, which get this same instance; its
    /// update field is set to 1 after every parse of device buffers.
    /// </summary>
    private VariablesGglobal _varG = new VariablesGglobal();

    /// <summary>
    /// Имя файла конфигурации по умолчанию
    /// </summary>
    private const string Lun11m9DefaultFileName = "Lun11M9Default.xlf";

    /// <summary>
    /// Имя файла конфигурации по умолчанию
    /// </summary>
    public override string DefaultFileName => Lun11m9DefaultFileName;

    /// <summary>
    /// Прокси объекта конфигурации для текущего устройства
    /// </summary>
    private readonly Lun11m9ConfigurationProxy _confProxy = new Lun11m9ConfigurationProxy();

    /// <summary>
    /// Версия прошивки устройства
    /// </summary>
    public override string Version
    {
      // Forwards to the proxy, so the value copied from the connected device in the constructor is
      // what is reported here.
      get { return _confProxy.Version; }
      set { _confProxy.Version = value; }
    }


    /// <summary>
    /// Версяи загрузчика устройства
    /// </summary>
    public override int BootVersion
    {
      // Also stored on the proxy; taken from the connected device only when its status is null or
      // true.
      get { return _confProxy.BootVersion; }
      set { _confProxy.BootVersion = value; }
    }


    /// <summary>
    /// Тип конфигурируемого устройства
    /// </summary>
    public override DeviceType Id
    {
      get
      {
        // The getter ignores whatever the setter passed to the base class, so the reported type is
        // fixed for this class.
        return DeviceType.Lun11M9;
      }
      protected set
      {
 
        base.Id = value;
      }
    }


    /// <summary>
    /// Объект конфигурации устройства
    /// </summary>
    public override object Configuration
    {
      // Returns the proxy object itself, while ConfigurationProxy returns the structure it wraps;
      // the empty setter discards any assignment.
      get { return _confProxy; }

      protected set { }
    }

    public override object ConfigurationProxy
    {
      get
      {
        // The main configuration structure that is serialized as the Basic block at the main base
        // address.
        return _confProxy.Configuration;
      }
      protected set
      {
      }
    }

    public override object ConfigurationAdditional
    {
      get
      {
        // Serialized as the second block, at the additional base address.
        return _confProxy.AdditionalConfiguration;
      }
      protected set
      {
      }
    }

    public object ConfigurationAdditional2
    {
      get
      {
        // Not an override; its structure is the third block, placed right after the additional one
        // in Configurations().
        return _confProxy.UserPassTowConfig;
      }
      protected set
      {
      }
    }

    public override object ConfigurationGroupPasswords
    {
      get
      {
        // Filled only by LoadFromKeysConfigurationDto, from the second buffer of the list.
        return _confProxy.Lun11m9GroupPasswords;
      }
      protected set
      { 
      }
    }

    public override object Template
    {
      get
      {
        return m_template;
      }
      protected set { }
    }

    public override object DataTemplateKey
    {
      get
      {
        return m_dtk;
      }
      protected set { }
    }


    /// <summary>
    /// Bound to UpdateCategory in the constructor, so a command parameter that is a category node
    /// becomes the current category.
    /// </summary>
    public ICommand CategoryChangeCommand { get; set; }

    /// <summary>
    /// True on the Win32S, Win32Windows, Win32NT and WinCE platform IDs; only then is the
    /// reflection load of WPF types tried.
    /// </summary>
    bool pltId;

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public Lun11m9DeviceViewModel() : base(Language.Lun11M9)
    {
      // Category captions for the MON and RS485 bus modes; CreateCategories picks one of each pair
      // at build time and DoChangeMonRs swaps them later.
      strExtMon  = string.Concat(Language.Extenders,  Mon);
      strExtRs   = string.Concat(Language.Extenders,  Rs485);
      strKeybMon = string.Concat(Language.Keyboards,  Mon);
      strKeybRs  = string.Concat(Language.Keyboards,  Rs485);

      // String.Concat with a single argument just returns that string, so these four captions are
      // fixed and not localized.
      strMrv8Mon     = string.Concat("МРВ-8 MON");
      strMrv8Rs      = string.Concat("МРВ-8 RS485");
      strWifiLanMon  = string.Concat("WiFi/Lan MON");
      strWifiLanRs   = string.Concat("WiFi/Lan RS485");


      // Sets pltId from the runtime platform ID; any other platform skips the reflection block
      // below.
      switch (Environment.OSVersion.Platform)
      {
        case PlatformID.Win32S:
        case PlatformID.Win32Windows:
        case PlatformID.Win32NT:
        case PlatformID.WinCE:
          pltId = true; break;
        default:
          pltId = false; break;
      }

      if (pltId)
      {
        try
        {
          // The DLL path is the folder of the assembly holding this class plus
          // PresentationFramework.dll, so the file must sit next to this assembly.
          string s = @Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\PresentationFramework.dll";
          Assembly asm = Assembly.LoadFrom(s); 
          Type [] lt = asm.GetExportedTypes();

          // Scans exported classes by full name; the first match for each name wins, and the loop
          // ends once both objects exist.
          foreach (Type tmp in lt)
          {
            if (tmp.IsClass)
            {

              if (tmp.FullName == "System.Windows.DataTemplate")
                m_template = Activator.CreateInstance (tmp);

              // The type of this class is passed as the constructor argument, so the key
              // identifies templates for this view model type.
              if (tmp.FullName == "System.Windows.DataTemplateKey")
                m_dtk = Activator.CreateInstance(tmp, typeof(Lun11m9DeviceViewModel));

              if (m_template != null && m_dtk != null)
                break;
            }
          }
        }
        catch (Exception p)
        {
          // Any failure in loading or creating the types is only printed, leaving Template and
          // DataTemplateKey null rather than stopping construction.
          Debug.Print (p.Message);
        }
      }

      // Created last, after captions and template objects are in place.
      this.CategoryChangeCommand = new RelayCommand(UpdateCategory);
    }

    /// <summary>
    /// Создание модели по объекту конфигурации
    /// </summary>
    /// <param name="configuration">Объект конфигурации устройства</param>
    /// <param name="connectedDevice">Свойства подключенного устройства</param>
    public Lun11m9DeviceViewModel(Lun11m9ConfigurationProxy configuration, IConnectedDevice connectedDevice) : this()
    {
      // With a null configuration the object keeps the empty proxy made by the field initializer,
      // and none of the defaults below are applied.
      if (configuration == null)
        return;

      // Replaces the readonly field's initial proxy; every later step and every sub-model built
      // afterwards works on this instance.
      _confProxy = configuration;

      //Должно быть до выполнения кода
      if (_confProxy.Configuration.Outs == null)
        _confProxy.Configuration.Outs = new OutConfiguration[28];

      // Each missing array gets a fixed length, for example 2 GPRS update entries, so code that
      // indexes these arrays and the serializer find data of the expected size.
      if (_confProxy.Configuration.GprsUpdates == null)
        _confProxy.Configuration.GprsUpdates = new GprsUpdate[2];


      // Runs for every zone unconditionally, so any debounce values carried by the proxy are
      // overwritten with 350 in both directions.
      for (int i = 0; i < _confProxy.Configuration.Zones.Length; i++)
      {
        _confProxy.Configuration.Zones[i].Line.DebounceValue = 350;  //default
        _confProxy.Configuration.Zones[i].Line.ReturnToNormaDebounce = 350;

      }


      // Unlike most checks below, this one and the next three also replace an array of length
      // zero, not only null.
      if (_confProxy.Configuration.WirelessZones == null || _confProxy.Configuration.WirelessZones.Length == 0)
      {
        _confProxy.Configuration.WirelessZones = new WirelesZones[48];
      }

      // Count() on an array goes through LINQ; a zero count is treated the same as a missing
      // array.
      if (_confProxy.Configuration.EnableWirelesZones == null ||
           _confProxy.Configuration.EnableWirelesZones.Count() == 0)
      {
        _confProxy.Configuration.EnableWirelesZones = new ushort[3];
      }

      if (_confProxy.Configuration.ChannelTout == null ||
           _confProxy.Configuration.ChannelTout.Count() == 0)
      {
        _confProxy.Configuration.ChannelTout = new uint[5];
      }

      if (_confProxy.Configuration.ChannelPrior == null ||
           _confProxy.Configuration.ChannelPrior.Count() == 0)
      {
        _confProxy.Configuration.ChannelPrior = new byte[5];
      }

      if (_confProxy.Configuration.Lancom.IPAddres == null)
        _confProxy.Configuration.Lancom.IPAddres = new byte[4];

      if (_confProxy.Configuration.Lancom.GW == null)
        _confProxy.Configuration.Lancom.GW = new byte[4];

      if (_confProxy.Configuration.Lancom.SubNetMask == null)
        _confProxy.Configuration.Lancom.SubNetMask = new byte[4];

      if (_confProxy.Configuration.Lancom.PCN1_IP == null)
        _confProxy.Configuration.Lancom.PCN1_IP = new byte[4];

      if (_confProxy.Configuration.Lancom.PCN2_IP == null)
        _confProxy.Configuration.Lancom.PCN2_IP = new byte[4];

      if (_confProxy.Configuration.Lancom.PrimDNS == null)
        _confProxy.Configuration.Lancom.PrimDNS = new byte[4];

      if (_confProxy.Configuration.Lancom.SecDNS == null)
        _confProxy.Configuration.Lancom.SecDNS = new byte[4];

      if (_confProxy.Configuration.ArmReadyBypassZoneMask == null)
        _confProxy.Configuration.ArmReadyBypassZoneMask = new uint[8];

      if (_confProxy.Configuration.ritmID == null)
        _confProxy.Configuration.ritmID = new byte[4];


      if (_confProxy.Configuration.ritmPass == null)
        _confProxy.Configuration.ritmPass = new byte[16];

      

      // Status is a nullable bool: null or true copy the device ID, firmware version and boot
      // version into the proxy, false leaves the proxy values as loaded.
      if (connectedDevice.Status == null || connectedDevice.Status == true)
      {
        _confProxy.DeviceId = (int)connectedDevice.ID;
        _confProxy.Version = connectedDevice.Version;
        _confProxy.BootVersion = connectedDevice.BootVersion;
      }

      // The inner loop only runs when the four-entry array was just created, filling each camera's
      // zone_num with 4 bytes; an existing DozorConfig is not checked.
      if (_confProxy.Configuration.DozorConfig == null)
      {
        _confProxy.Configuration.DozorConfig = new DozorConfiguration[4];

        for (int i = 0; i < 4; i++)
        {
          if (_confProxy.Configuration.DozorConfig[i].cameraEventSettings.zone_num == null)
          {
            _confProxy.Configuration.DozorConfig[i].cameraEventSettings.zone_num = new Byte[4];
          }
        }
      }
      

      if (_confProxy.Configuration.Tk17Config.PcnConfig.uDialNumb == null)
      {
        _confProxy.Configuration.Tk17Config.PcnConfig.uDialNumb = new DialNumber[2];
      }


      // Missing fire line level tables get four threshold values each, one table for the NC and
      // one for the NO variant; existing tables keep their values.
      if (_confProxy.Configuration.ExtendedFireLineLevels_EOL2NC == null)
      {
        _confProxy.Configuration.ExtendedFireLineLevels_EOL2NC = new ushort[4];
        _confProxy.Configuration.ExtendedFireLineLevels_EOL2NC[0] = 1528;
        _confProxy.Configuration.ExtendedFireLineLevels_EOL2NC[1] = 2365;
        _confProxy.Configuration.ExtendedFireLineLevels_EOL2NC[2] = 2487;
        _confProxy.Configuration.ExtendedFireLineLevels_EOL2NC[3] = 2691;
      }
      if (_confProxy.Configuration.ExtendedFireLineLevels_EOL2NO == null)
      {
        _confProxy.Configuration.ExtendedFireLineLevels_EOL2NO = new ushort[4];
        _confProxy.Configuration.ExtendedFireLineLevels_EOL2NO[0] = 818;
        _confProxy.Configuration.ExtendedFireLineLevels_EOL2NO[1] = 1821;
        _confProxy.Configuration.ExtendedFireLineLevels_EOL2NO[2] = 2205;
        _confProxy.Configuration.ExtendedFireLineLevels_EOL2NO[3] = 2569;
      }


      if (_confProxy.Configuration.SendTestWhenSessionStarted == null)
      {
        _confProxy.Configuration.SendTestWhenSessionStarted = new byte[2];
      }

      if (_confProxy.Configuration.CrowVideoConfig == null)
      {
        _confProxy.Configuration.CrowVideoConfig = new CrowVideoConfiguration[16];
      }

      if (_confProxy.Configuration.Mrv8Configurations == null)
      {
        _confProxy.Configuration.Mrv8Configurations = new OutConfiguration[8];
      }

      // A new quick-disable table has all 16 bytes set to 255 rather than zero.
      if (_confProxy.Configuration.QuickZoneDisable == null)
      {
        _confProxy.Configuration.QuickZoneDisable = new byte[16];
        for (int i = 0; i < 16; i++)
        {
          _confProxy.Configuration.QuickZoneDisable [i] = 255;
        }
        
      }

      if (_confProxy.Configuration.GrifZoneSettings == null)
      {
        _confProxy.Configuration.GrifZoneSettings = new GrifZonesSettings[192];
      }

      // Each of the 2 new GSM socket entries also gets its own 2-entry domain name array; the LAN
      // socket domain names are checked separately below.
      if (_confProxy.Configuration.GsmSockets == null)
      {
        _confProxy.Configuration.GsmSockets = new SocketsIpConfiguration[2];

        for (int i = 0; i < 2; i++)
          _confProxy.Configuration.GsmSockets[i].PcnDomainName = new DomainNameConfig[2];
      }
      if (_confProxy.Configuration.LanSockets.PcnDomainName == null)
        _confProxy.Configuration.LanSockets.PcnDomainName = new DomainNameConfig[2];

      if (_confProxy.Configuration.SmsConfig.Phone_numbers == null)
        _confProxy.Configuration.SmsConfig.Phone_numbers = new DialNumber[5];

      if (_confProxy.Configuration.SmsConfig.FilterSet == null)
        _confProxy.Configuration.SmsConfig.FilterSet = new uint[5];

      if (_confProxy.Configuration.SmsConfig.CheckBalansCmd == null)
        _confProxy.Configuration.SmsConfig.CheckBalansCmd = new DialNumber[2];

      if (_confProxy.Configuration.ZoneSms == null)
        _confProxy.Configuration.ZoneSms = new TextSms[192];

      if (_confProxy.Configuration.PmOnDelayTout == null)
        _confProxy.Configuration.PmOnDelayTout = new ushort[36];

      if (_confProxy.Configuration.PmOnTout == null)
        _confProxy.Configuration.PmOnTout = new ushort[36];

      if (_confProxy.Configuration.autoArmDelay == null)
        _confProxy.Configuration.autoArmDelay = new ushort[16];

      if (_confProxy.Configuration.autoArmAlarmTout == null)
        _confProxy.Configuration.autoArmAlarmTout = new ushort[16];

      if (_confProxy.Configuration.OutsText == null)
        _confProxy.Configuration.OutsText = new TextSms[36];

      if (_confProxy.Configuration.doorBellDisabled == null)
        _confProxy.Configuration.doorBellDisabled = new uint[6];

      // Builds 16 schedule entries, each with its own 7-slot disarm and arm arrays, so no two
      // entries share an array.
      if (_confProxy.Configuration.GroupSchedule == null)
      {
        _confProxy.Configuration.GroupSchedule = new GroupScheduleTime[]
        {
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]},
          new GroupScheduleTime() {timeDisarm = new ushort[7], timeArm = new ushort[7]}
        };
      }

      if (_confProxy.Configuration.WirelessZoneRetranslatorId == null)
        _confProxy.Configuration.WirelessZoneRetranslatorId = new byte[48];

      if (_confProxy.Configuration.WirelessSirenRetranslatorId == null)
        _confProxy.Configuration.WirelessSirenRetranslatorId = new byte[16];

      if (_confProxy.Configuration.crowWrlsSensors == null)
        _confProxy.Configuration.crowWrlsSensors = new CrowWirelessSensors[48];


      // New wireless output entries get an empty string as text instead of null.
      if (_confProxy.Configuration.WrlsOuts == null)
      {
        _confProxy.Configuration.WrlsOuts = new WirelessOutConfig[16];

        for (int i = 0; i < 16; i++)
          _confProxy.Configuration.WrlsOuts[i].txt = string.Empty;
      }

      if (_confProxy.Configuration.SIA_acct == null)
        _confProxy.Configuration.SIA_acct = new char[16];

      if (_confProxy.Configuration.SIA_key == null)
        _confProxy.Configuration.SIA_key = new byte[16];

      if (_confProxy.Configuration.LunAirSensorTamperEnable == null ||
           _confProxy.Configuration.LunAirSensorTamperEnable.Count() == 0)
      {
        _confProxy.Configuration.LunAirSensorTamperEnable = new ushort[3];
      }

      if (_confProxy.Configuration.WirelessSirenLedGroup == null)
      {
        _confProxy.Configuration.WirelessSirenLedGroup = new byte[16];
      }


      //Проверка сериализации конфигураций
      var buffer = _confProxy.Configuration.StructToByteArray();
      var bufferAdditional = _confProxy.AdditionalConfiguration.StructToByteArray();

      // These two flags are set to 0 and the three reserved fields to 255 on every construction
      // with a configuration, after all defaults and after the serialization check.
      _confProxy.Configuration.SntpDisable = 0;
      _confProxy.Configuration.TimeSyncEnable = 0;

      _confProxy.Configuration.Res01 = 255;
      _confProxy.Configuration.Res02 = 255;
      _confProxy.Configuration.Res03 = 255;
    }

    /// <summary>
    /// Формирует "конфигурационный объект" - массив байт для отправки на устройство
    /// </summary>
    /// <returns></returns>
    public override IEnumerable<IConfigurationDto> Configurations()
    {
      // The additional block's length is computed first so the third block starts right after it;
      // for example, a 512-byte additional block puts the third block at AdditionalBaseAddress +
      // 512.
      var additionalConfLen = _confProxy.AdditionalConfiguration.StructToByteArray().Length;
      // Three blocks in a fixed order: main at the main base address, additional, then the second
      // user-password block; loaders rely on this order by index.
      var configurations = new List<ConfigurationDto>
      {
        new ConfigurationDto(_confProxy.Configuration.StructToByteArray(),Lun11m5Consts.MainBaseAddress,TypeConfigEnum.Basic),
        new ConfigurationDto(_confProxy.AdditionalConfiguration.StructToByteArray(), Lun11m5Consts.AdditionalBaseAddress, TypeConfigEnum.Additional),
        new ConfigurationDto(_confProxy.UserPassTowConfig.StructToByteArray(), Lun11m5Consts.AdditionalBaseAddress + additionalConfLen, TypeConfigEnum.Additional)
      };
      return configurations;
    }

    /// <summary>
    /// Parses the buffers, calls Clone on the proxy, then refreshes the current category; if no
    /// category has been chosen yet, UpdateCategory returns at its null check.
    /// </summary>
    public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations)
    {
      ProcessingLoadFromConfiguration(configurations);
      _confProxy.Clone();
      this.UpdateCategory(_currentCategory);
    }

    /// <summary>
    /// Expects buffers in the same order Configurations() produces them: index 0 main, 1
    /// additional, 2 optional user passwords.
    /// </summary>
    private void ProcessingLoadFromConfiguration(IEnumerable<IConfigurationDto> configurations)
    {
      // Fewer than two buffers throw before anything in the proxy is changed.
      var list = configurations.ToList();
      if (list.Count() < 2)
        throw new ArgumentException("Length of configurations must be greater than 2");
      
      // The current structure is boxed and passed by reference so ByteArrayToStruct can fill it,
      // then it is cast back and stored on the proxy.
      object o = _confProxy.Configuration;
      list[0].Buffer.ByteArrayToStruct (ref o);
      
      _confProxy.Configuration = (Lun11m9Configuration)o;

      //Код нужен для подавления ошибки в предыдущих версиях прошивки

      Lun11m9Configuration cfg = _confProxy.Configuration;
      // Reserved bytes are forced to 255 after every parse, matching the values set in the
      // constructor.
      if (cfg.Res01 != 255) cfg.Res01 = 255;
      if (cfg.Res02 != 255) cfg.Res02 = 255;
      if (cfg.Res03 != 255) cfg.Res03 = 255;

      // The additional block is parsed the same way, from the second buffer.
      object o2 = _confProxy.AdditionalConfiguration;
      list[1].Buffer.ByteArrayToStruct(ref o2);
      _confProxy.AdditionalConfiguration = (AdditionalLun11m9Configuration) o2;
      // Marks the shared state object after both required blocks are parsed.
      _varG.update = 1;

      // A list of only two buffers makes list[2] throw; the exception is caught and printed, and
      // the proxy keeps its previous user-password block.
      try
      {
        //Эта конфигурация может отсуствовать
        object o3 = _confProxy.UserPassTowConfig;
        list[2].Buffer.ByteArrayToStruct(ref o3);
        _confProxy.UserPassTowConfig = (UserPass2Config)o3;
      }
      catch (Exception e)
      {
        Debug.Print(e.Message);
      }
    }

    /// <summary>
    /// For any operation other than Upload, the plain overload runs first (parse, clone, refresh),
    /// and then the steps below repeat it; for Upload, Clone runs before the buffers are parsed.
    /// </summary>
    public override void LoadFromConfigurationDto(IEnumerable<IConfigurationDto> configurations, LocalOperation operation)
    {
      if (operation != LocalOperation.Upload)
        LoadFromConfigurationDto(configurations);

      // The order here differs from the plain overload: Clone is called before parsing, not after.
      _confProxy.Clone();
      ProcessingLoadFromConfiguration(configurations);
      this.UpdateCategory(_currentCategory);
    }

    /// <summary>
    /// Only the second buffer is read, into the group passwords; the first is ignored, and a list
    /// with fewer than two entries throws from the indexer.
    /// </summary>
    public override void LoadFromKeysConfigurationDto(IEnumerable<IConfigurationDto> configurations)
    {
      var list = configurations.ToList();

      object o = _confProxy.Lun11m9GroupPasswords;
      list[1].Buffer.ByteArrayToStruct( ref o);

      _confProxy.Lun11m9GroupPasswords = (GroupPasswords)o;

      // Refreshes the whole tree through Categories, which builds it first if it has not been
      // built yet.
      UpdateHierarchicalCategories(Categories);
    }

    /// <summary>
    /// Возвращает все категории конфигурации устройства
    /// </summary>
    public ReadOnlyCollection<HierarchicalCommandViewModel> Categories
    {
      // Built once on first read; CreateCategories needs the final proxy, so reading this before
      // the configuration is set would bind sub-models to the initial proxy.
      get
      {
        if (_categories == null)
        {
          _categories = new ReadOnlyCollection<HierarchicalCommandViewModel>(this.CreateCategories());

          // Every node, including nested children, gets the Updated handler, so an update of any
          // one node refreshes the whole tree.
          SubscribeToUpdate(_categories);
          // The first node (groups) becomes the current category, matching the IsSelected flag set
          // in CreateCategories.
          _currentCategory = _categories[0];
        }
        return _categories;
      }
    }

    /// <summary>
    /// Recurses depth-first into ChildCategories; a null child list ends the recursion for leaf
    /// nodes.
    /// </summary>
    private void SubscribeToUpdate(IEnumerable<HierarchicalCommandViewModel> categories)
    {
      if (categories == null)
        return;

      foreach (HierarchicalCommandViewModel model in categories)
      {
        model.Updated += CategoryUpdated;
        SubscribeToUpdate(model.ChildCategories);
      }
    }

    /// <summary>
    /// Handler attached to every node; refreshes all nodes, not only the sender.
    /// </summary>
    private void CategoryUpdated(object sender, EventArgs e)
    {
      UpdateHierarchicalCategories(_categories);
    }

    /// <summary>
    /// Passed as a callback to the groups and keys/passwords sub-models to read a key through the
    /// monitor.
    /// </summary>
    private uint DoReadKey()
    {
      uint result = UInt32.MaxValue;
      int cnt = 0;

      // UInt32.MaxValue means no key yet; the loop tries up to 20 times with a 100 ms pause after
      // each try, so with no key it returns UInt32.MaxValue after about 2 seconds plus read time.
      while (result == UInt32.MaxValue && cnt < 20)
      {
        result = this.Monitor.ReadKey();
        cnt++;
        Thread.Sleep(100);
      }

      return result;
    }

    /// <summary>
    /// Callback for the PCN sub-model; asks the monitor for the IMEI for this device type.
    /// </summary>
    private string DoReadIMEI()
    {
      var result = Monitor.ReadIMEI(DeviceType.Lun11M9);

      return result;
    }

    /// <summary>
    /// Callback for the Additionally sub-model; does nothing until the tree exists, and only acts
    /// when MonRs485 differs from the last seen value.
    /// </summary>
    private string DoChangeMonRs()
    {
      string result = string.Empty;

      if (_categories != null)
      {
        // _oldMonRs starts at 0, so the first call with MonRs485 at 0 makes no change;
        // CreateCategories already chose MON captions in that case.
        if (_oldMonRs != _confProxy.Configuration.MonRs485)
        {
          _oldMonRs = _confProxy.Configuration.MonRs485;
      
          // Zero means MON and any other value RS485, the same split as the greater-than-zero test
          // in CreateCategories.
          bool isMon = _confProxy.Configuration.MonRs485 == 0;
          // Indices 3, 6, 8 (third child), and 13 are the extenders, keyboards, WiFi/Lan and MRV-8
          // nodes; they must stay in step with the order in CreateCategories.
          _categories[3].DisplayName = (isMon ? strExtMon : strExtRs);
          _categories[6].DisplayName = (isMon ? strKeybMon : strKeybRs);
          _categories[8].ChildCategories[2].DisplayName = (isMon ? strWifiLanMon : strWifiLanRs);
          _categories[13].DisplayName = (isMon ? strMrv8Mon : strMrv8Rs);
          _categories[3].Update();
          _categories[6].Update();
          _categories[8].ChildCategories[2].Update();
          _categories[13].Update();
        }
      }

      return result;
    }

    /// <summary>
    /// Last MonRs485 value applied to captions by DoChangeMonRs.
    /// </summary>
    private byte _oldMonRs;

    /// <summary>
    /// Callback for the radio system sub-model; enables its three children by receiver type and
    /// returns an empty string.
    /// </summary>
    private string DoChangedReciverType()
    {
      string result = string.Empty;

      if (_categories != null)
      {
        var cnfg = _confProxy.Configuration;

        // Receiver types 11, 12, 14 and 15 set rusr_b, 7 sets lun03_8_b and 0 means no receiver.
        bool rusr_b = (cnfg.WirelessZonesRecieverType == 15 || cnfg.WirelessZonesRecieverType == 11 ||
                       cnfg.WirelessZonesRecieverType == 12) || (cnfg.WirelessZonesRecieverType == 14);
        bool lun03_8_b = cnfg.WirelessZonesRecieverType == 7;
        bool noDevice = cnfg.WirelessZonesRecieverType == 0;

        // Radio zones need any receiver, sirens need rusr_b or lun03_8_b, and outputs need rusr_b;
        // for type 7, zones and sirens are enabled and outputs are disabled.
        _categories[5].ChildCategories[0].IsEnabled = !noDevice;
        _categories[5].ChildCategories[1].IsEnabled = rusr_b | lun03_8_b;
        _categories[5].ChildCategories[2].IsEnabled = rusr_b;
      }

      return result;
    }


    /// <summary>
    /// Builds the 16 top-level nodes in a fixed order; other methods address nodes by these
    /// indices, so inserting or moving a node shifts them.
    /// </summary>
    private List<HierarchicalCommandViewModel> CreateCategories()
    {
      // Every sub-model gets the same proxy; the radio system, PCN and Additionally nodes also get
      // callbacks that change other nodes, and the SIM and GPRS nodes take an index 0 or 1 for the
      // card.
      var cats = new List<HierarchicalCommandViewModel>
      {
        new HierarchicalCommandViewModel(
          Language.Groups,
          new GroupsViewModel(_confProxy, this.DoReadKey)),
        new HierarchicalCommandViewModel(
          Language.Schedule,
          new StageGroupsViewModel(this._varG, _confProxy)),
        new HierarchicalCommandViewModel(
          Language.KeysPasswords,
          new KeysPasswordsViewModel(this._varG, _confProxy, this.DoReadKey)),
        new HierarchicalCommandViewModel(
          _confProxy.Configuration.MonRs485 > 0 ? strExtRs : strExtMon,
          new ExtendersViewModel(_confProxy)),
        new HierarchicalCommandViewModel(
          Language.Zones,
          new ZonesViewModel(_confProxy)),
        new HierarchicalCommandViewModel(
          Language.RadioSystem,
          new WirelessSystemViewModel(_confProxy, DoChangedReciverType),
          new List<HierarchicalCommandViewModel>
        {
          new HierarchicalCommandViewModel(
            Language.Radiozones,
            new WirelesZonesViewModel(_confProxy)),
          new HierarchicalCommandViewModel(
            Language.RadioSirens,
            new WirelesSirensViewModel(_confProxy)),

          new HierarchicalCommandViewModel(
            Language.RadioOutputs,
            new WirelessOutputsViewModel(_confProxy)),
        }),
        new HierarchicalCommandViewModel(
          _confProxy.Configuration.MonRs485 > 0 ? strKeybRs : strKeybMon,
          new KeyboardsViewModel(_confProxy)),
        new HierarchicalCommandViewModel(
          Language.BusTAN,
          new LindsViewModel(_confProxy)),
        new HierarchicalCommandViewModel(
          Language.CCP,
          new PcnViewModel(_confProxy, DoReadIMEI),
          new List<HierarchicalCommandViewModel>
        {
          new HierarchicalCommandViewModel(
            Language.SIMCard1,
            new SimViewModel(_confProxy, 0),
          new List<HierarchicalCommandViewModel>
          {
            new HierarchicalCommandViewModel(
              Language.GPRSChannel,
              new GprsViewModel(_confProxy, 0, Operators))
          }),


          new HierarchicalCommandViewModel(
            Language.SIMCard2,
            new SimViewModel(_confProxy, 1),
          new List<HierarchicalCommandViewModel>
          {
            new HierarchicalCommandViewModel(
              Language.GPRSChannel,
              new GprsViewModel(_confProxy, 1, Operators) )
          }),

        new HierarchicalCommandViewModel(
          _confProxy.Configuration.MonRs485 > 0 ? strWifiLanRs : strWifiLanMon,
          new LanComViewModel(_confProxy, 1, Operators)),

        new HierarchicalCommandViewModel(
          Language.Autodial,
          new Tk17ViewModel(_confProxy, 1, Operators)),

        new HierarchicalCommandViewModel(
          Language.Calls,
          new SmssViewModel(_confProxy)),

        }),

        new HierarchicalCommandViewModel(
          Language.Dozor,
          new DozorViewModel(_confProxy),
          new List<HierarchicalCommandViewModel>
        {
         new HierarchicalCommandViewModel(
              Language.Camera + " 1",
              new DozorCameraViewModel(_confProxy,0) ),
          new HierarchicalCommandViewModel(
              Language.Camera + " 2",
              new DozorCameraViewModel(_confProxy,1) ),
          new HierarchicalCommandViewModel(
              Language.Camera + " 3",
              new DozorCameraViewModel(_confProxy,2) ),
          new HierarchicalCommandViewModel(
              Language.Camera + " 4",
              new DozorCameraViewModel(_confProxy,3) ),
        }
        , false),

        new HierarchicalCommandViewModel(Language.Sirens, new SirensViewModel(_confProxy)),
        new HierarchicalCommandViewModel(Language.FireSubsistem, new FireViewModel(_confProxy)),
        new HierarchicalCommandViewModel(Language.Outputs, new OutsViewModel(_confProxy)),

        new HierarchicalCommandViewModel(
              _confProxy.Configuration.MonRs485 > 0 ? strMrv8Rs : strMrv8Mon,
              new Mrv8ViewModel(_confProxy)),
        
        new HierarchicalCommandViewModel(Language.RemoteUpdate, new FtpSettingsViewModel(_confProxy)),

        new HierarchicalCommandViewModel(Language.Additionally, new AdditionalViewModel(_confProxy,DoChangeMonRs) ),
    };

      // Marks the first node as selected; the Categories getter also makes it the current
      // category.
      cats[0].IsSelected = true;

      // All nodes start enabled here, including the radio children; DoChangedReciverType can later
      // disable some of them.
      cats[0].IsEnabled = true; //Группы
      cats[1].IsEnabled = true; //Расписание
      cats[2].IsEnabled = true; //Пароли
      cats[3].IsEnabled = true; //Расширители
      cats[4].IsEnabled = true; //Зоны
      cats[5].IsEnabled = true;   //РадиоСистема
      cats[5].ChildCategories[0].IsEnabled = true;
      cats[5].ChildCategories[1].IsEnabled = true;
      cats[5].ChildCategories[2].IsEnabled  = true;
      cats[6].IsEnabled = true; //Клавиатуры
      cats[7].IsEnabled = true; //Шина тампер
      cats[8].IsEnabled = true;   //ЦПУ

      cats[8].ChildCategories[0].IsEnabled  = true;
      cats[8].ChildCategories[0].ChildCategories[0].IsEnabled = true;

      cats[8].ChildCategories[1].IsEnabled  = true;
      cats[8].ChildCategories[1].ChildCategories[0].IsEnabled = true;

      cats[8].ChildCategories[2].IsEnabled  = true;
      cats[8].ChildCategories[3].IsEnabled  = true;
      cats[8].ChildCategories[4].IsEnabled = true;

      cats[9].IsEnabled = true;   //дозор

      cats[9].ChildCategories[0].IsEnabled = true;
      cats[9].ChildCategories[1].IsEnabled = true;
      cats[9].ChildCategories[2].IsEnabled = true;
      cats[9].ChildCategories[3].IsEnabled = true;


      cats[10].IsEnabled = true; //Сирены
      cats[11].IsEnabled = true; //Пожарная подсистема
      cats[12].IsEnabled = true; //Выходы

      cats[13].IsEnabled = true; //МРВ-8
      cats[14].IsEnabled = true; //Удаленное обновление
      cats[15].IsEnabled = true; //Дополнительно

      return cats;
    }

    /// <summary>
    /// Command target and base override; ignores any parameter that is not a category node.
    /// </summary>
    public override void UpdateCategory(object param)
    {
      var model = param as HierarchicalCommandViewModel;

      if (model == null)
        return;
      _currentCategory = model;
      // Only decorator-based sub-models are refreshed directly, before the whole tree is
      // refreshed.
      if (model.CategoryViewModel is DecoratorViewModelBase)
          ((DecoratorViewModelBase) model.CategoryViewModel).Update();

      // Reading Categories builds the tree if needed, so the first call also creates the
      // sub-models.
      UpdateHierarchicalCategories(Categories);
    }

    /// <summary>
    /// Calls Update on each non-null node and then on its children, depth-first; a null list
    /// returns at once.
    /// </summary>
    private void UpdateHierarchicalCategories(IEnumerable<HierarchicalCommandViewModel> list)
    {
      if (list == null)
        return;

      foreach (HierarchicalCommandViewModel model in list.Where(model => model != null))
      {
        model.Update();
        UpdateHierarchicalCategories(model.ChildCategories);
      }
    }

    /// <summary>
    /// Null until the Categories getter first runs; the callbacks check it to avoid acting before
    /// the tree exists.
    /// </summary>
    private ReadOnlyCollection<HierarchicalCommandViewModel> _categories;

    /// <summary>
    /// Suffixes appended to the localized extender and keyboard names to form the MON and RS485
    /// captions.
    /// </summary>
    private const string Mon = " MON";
    private const string Rs485 = " RS485";
    /// <summary>
    /// Filled in the parameterless constructor and used both in CreateCategories and when
    /// DoChangeMonRs renames nodes.
    /// </summary>
    private string strExtMon;
    private string strExtRs;
    private string strKeybMon;
    private string strKeybRs;

    /// <summary>
    /// Fixed MRV-8 and WiFi/Lan captions for both bus modes, set in the parameterless constructor.
    /// </summary>
    private string strMrv8Mon;
    private string strMrv8Rs;
    private string strWifiLanMon;
    private string strWifiLanRs;
  }
}
