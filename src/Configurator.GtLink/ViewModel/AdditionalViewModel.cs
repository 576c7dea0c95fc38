/*
 * Binds three GT-Link settings from the working proxy: master password, USB configuration without
 * password, and device tamper. Each has an Original value from the original proxy and an IsChanged
 * comparison. The constructor clones the additional section before the first binding refresh.
 */
using NorbeRex.GtLink.Model;
using System;
using System.Text;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.GtLink.ViewModel;

/// <summary>
/// Реализует гибрид шаблонов Decorater и Model/View, а также MVVM
/// </summary>
public class AdditionalViewModel : GtLinkViewModelBase
{
  private GtLinkConfigurationProxy ConfigProxy
  {
    get
    {
      return _model as GtLinkConfigurationProxy;
    }
  }
  private GtLinkConfigurationProxy ConfigProxyOrig
  {
    get
    {
      return _model.GetOriginalGtLinkConfigurationProxy () as GtLinkConfigurationProxy;     
    }
  }

  #region Конструкторы

  /// <summary>
  /// Конструктор
  /// </summary>
  public AdditionalViewModel (BaseGtLinkConfigurationProxy model) : base (model)
  {
    _model.CloneAdditional ();
    Update ();
  }

  #endregion // Конструкторы

  #region Свойства, используемые для привязки

  /// <summary>
  /// Master пароль Gt-Link (не имеет смысла для GtUsb)
  /// </summary>
  public string MasterPassword
  {
    get
    {
      // A zero value reads as empty; otherwise the four bytes of the uint, in BitConverter's
      // machine byte order, are decoded as ASCII, so any zero byte among them appears as a NUL
      // character in the string.
      return ConfigProxy.Configuration.masterPassword == 0 ? string.Empty : Encoding.ASCII.GetString (BitConverter.GetBytes (ConfigProxy.Configuration.masterPassword));
    }
    set
    {
      // Null is treated as empty before it is packed into the uint through ToASCIIByteUIntNew.
      ConfigProxy.Configuration.masterPassword = (value ?? string.Empty).ToASCIIByteUIntNew ();
      OnPropertyChanged ("IsChangedMasterPassword");
    }
  }
  public string OriginalMasterPassword
  {
    get
    {
      return ConfigProxyOrig.Configuration.masterPassword == 0 ? string.Empty : Encoding.ASCII.GetString (BitConverter.GetBytes (ConfigProxyOrig.Configuration.masterPassword));
    }
  }
  public bool IsChangedMasterPassword
  {
    get
    {
      // Both sides go through the same decoding, so equal stored numbers always compare unchanged.
      return !MasterPassword.Equals (OriginalMasterPassword);
    }
  }
  public bool EnableRemoteConfigUSB
  {
    get
    {
      // Only exactly 1 counts as enabled; any other stored value, such as 2, reads as disabled,
      // and writing true replaces it with 1.
      return ConfigProxy.Configuration.USBConfigWithoutPass == 1;
    }
    set
    {
      if (value == false)
        ConfigProxy.Configuration.USBConfigWithoutPass = 0;
      else
        ConfigProxy.Configuration.USBConfigWithoutPass = 1;
      OnPropertyChanged ("IsChangedEnableRemoteConfigUSB");
    }
  }
  public bool OriginalEnableRemoteConfigUSB
  {
    get
    {
      return ConfigProxyOrig.Configuration.USBConfigWithoutPass == 1;
    }
  }
  public bool IsChangedEnableRemoteConfigUSB
  {
    get
    {
      return !EnableRemoteConfigUSB.Equals (OriginalEnableRemoteConfigUSB);
    }
  }
  
  public bool EnableDeviceTamper
  {
    get
    {
      // Unlike the USB flag, any non-zero tamper value counts as enabled.
      return ConfigProxy.Configuration.tamper_enabled > 0;
    }
    set
    {
      if (value)
        ConfigProxy.Configuration.tamper_enabled = 1;
      else
        ConfigProxy.Configuration.tamper_enabled = 0;
      OnPropertyChanged ("IsChangedEnableDeviceTamper");
    }
  }
  public bool OriginalEnableDeviceTamper
  {
    get
    {
      return ConfigProxyOrig.Configuration.tamper_enabled > 0;
    }
  }
  public bool IsChangedEnableDeviceTamper
  {
    get
    {
      return !EnableDeviceTamper.Equals (OriginalEnableDeviceTamper);
    }
  }
  #endregion  // Свойства, используемые для привязки

  #region Методы

  public override void Update ()
  {
    UpdateBinding (this);
  }

  #endregion // Методы
}
