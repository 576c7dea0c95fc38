using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Mail;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using Configurator.CommonViewModel;
using Configurator.Helpers;
using Configurator.Model;
using Configurator.Properties;
using Configurator.Services;
using Configurator.Services.RemoteConfiguration;
using Configurator.View;
using NorbeRex.CommonLib.Model;
using NorbeRex.CommonLib.Services;
using NorbeRex.CommonLib.Utils;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using Configurator.Services.RemoteConfiguration.Enum;
#pragma warning disable 1591

namespace Configurator.ViewModel
{
  public partial class MainWindowViewModel : WorkspaceViewModel
  {
      #region U11M TK

      private void DoRemoteRead()
      {
          DoRemoteOperation(RemoteConfigurationType.Read);
      }

      private void DoRemoteReadKeys(Configurator.Services.RemoteConfiguration.Enum.RemoteConfigurationType remoteConfigType)
      {
          this.DoRemoteOperation(remoteConfigType);
      }

      private void RemoteWrite()
      {
          ConfigurationViewModel currentWorkspace = GetCurrentWorkspace() as ConfigurationViewModel;
          if (currentWorkspace == null) return;

          if ((currentWorkspace.Id == DeviceType.Lun11MStar) || (currentWorkspace.Id == DeviceType.Lun11MConstellation) || (currentWorkspace.Id == DeviceType.GranitConstellation))
          {
              RemoteRabbitCommand(RemoteConfigurationType.Write, currentWorkspace.Id);
              ShowRemoteRabbitConfigWindow(false);
          }
          else
          {
              CreateRemoteCommand(RemoteConfigurationType.Write, currentWorkspace.Id);
              ShowRemoteConfigurationWindow(false);
          }
      }

      private void DoRemoteWrite()
      {
          DoRemoteOperation(RemoteConfigurationType.Write);
      }

      private void DoReadAM11Address()
      {
      }

      private void DoWriteAM11Address()
      {
      }

      private void DoRemoteWriteKeys(Configurator.Services.RemoteConfiguration.Enum.RemoteConfigurationType remoteConfigType)
      {
          this.DoRemoteOperation(remoteConfigType);
      }

      #endregion

    /// <summary>
    /// called when the application is closing
    /// </summary>
    public void Close()
    {
      SaveSettings();
      Settings.Default.WindowWidth = WidthWindow;
      Settings.Default.WindowHeight = HeightWindow;
      Settings.Default.Save();
      if (_threadUpdateConect != null)
        _threadUpdateConect.Abort();
    }

    #region OpenFileConfiguration

    /// <summary>
    /// To open the configuration file
    /// </summary>
    public void OpenFileConfiguration()
    {
      if (OperationInProgress)
        return;
      string filtr = Languages.Language.ConfFiles + " *.xlf|*.xlf";
      if (_binEnable)
        filtr = Languages.Language.ConfFiles + " *.xlf|*.xlf|" + Languages.Language.ConfFiles + " *.bin|*.bin";

      var openFileDialog = new OpenFileDialog
      {
        Filter = filtr
      };

      if (openFileDialog.ShowDialog() == true)
      {
        bool xfl = openFileDialog.FileName.Contains(".xlf");
        if (_binEnable)
        {
          if (openFileDialog.FileName.Contains(".xlf") || openFileDialog.FileName.Contains(".bin"))
            xfl = true;
        }
        if (xfl)
          OpenConfiguration(openFileDialog.FileName);
        else
        {
          MessageBox.Show(Application.Current.MainWindow, Languages.Language.FileNotConfig, "Error!", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
      }
    }

    #endregion


    #region SaveFileConfiguration

    /// <summary>
    /// To save the configuration file
    /// </summary>
    public void SaveConfigurationToFile()
    {
      if (OperationInProgress)
        return;
      string filename = string.Empty;
      ConfigurationViewModel viewModel = GetCurrentWorkspace() as ConfigurationViewModel;
      if (viewModel != null)
      {
        filename = viewModel.DisplayName;
      }

      var saveFileDialog = new SaveFileDialog
      {
        Filter = Languages.Language.ConfFiles + " *.xlf|*.xlf|" + Languages.Language.ConfFiles + " *.bin|*.bin",
        FileName = filename
      };

      if (saveFileDialog.ShowDialog() == true)
      {
        SaveConfiguration(saveFileDialog.FileName);
      }
    }
    #endregion

    private void UndoEditConfiguration()
    {
        var currentWorkspace = GetCurrentWorkspace() as ConfigurationViewModel;
        if ( currentWorkspace != null) {
            ReflectionCheckIsUndo(currentWorkspace, true);
        }
    }

    private void ShowAM11Configuration()
    {
      ShowAM11ConfigurationWindow();
    }

    #region LoadDefaultSettings

    public void LoadDefaultSettings()
    {
      var workspace = GetCurrentWorkspace() as ConfigurationViewModel;
      if (workspace == null)
        return;

      Client cln;
      if (connecteClientsDictionary.TryGetValue(workspace.GetHashCode(), out cln))
        connecteClientsDictionary.Remove(workspace.GetHashCode());

      Action action = () =>
      {
        if (MessageBox.Show(Application.Current.MainWindow, Languages.Language.LoadDefaultsMessage,
          Languages.Language.DefaultSettingsMessage,
          MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
          return;

        string directory = GetDirectoryToDefaults();
        OpenConfiguration(string.Format("{0}\\{1}", directory, workspace.DefaultFileName));
      };

      MainDispatcher(DispatcherPriority.Normal, action, false);
      workspace = GetCurrentWorkspace() as ConfigurationViewModel;
      if (workspace != null && cln != null) {
        if (connecteClientsDictionary.ContainsKey(workspace.GetHashCode()))
          connecteClientsDictionary.Remove(workspace.GetHashCode());
        if (!connecteClientsDictionary.ContainsValue(cln))
          connecteClientsDictionary.Add(workspace.GetHashCode(), cln);
      }
    }
    #endregion

    private void ShowSettings()
    {

      SettingsView settingView = new SettingsView();
      var settingsViewModel = new SettingsViewModel();
        settingsViewModel.EventCheckVersion += OnGetVersion;
        settingsViewModel.EventParamsExtend += OnParamsExtend;
      settingsViewModel.LoadFromSettings();

      _modalDialogHelper.ShowDialog(settingView, settingsViewModel, returnedViewModel =>
      {
        if (settingView.DialogResult != true)
          return;

        returnedViewModel.SaveToSettings();
      });
    }

    private event VisibilParamsExtendEvent OnVisibilParamsExtendEvent;

    private void OnParamsExtend(object sender, EventArgs eventArgs)
    {
    }

    private void ShowDefaultOperators()
    {
      DefaultOperatorsView operatorsView = new DefaultOperatorsView();
      var operatorsViewModel = new DefaultOperatorsViewModel(m_Operators) {DisplayName = Languages.Language.UserTemplates};

      _modalDialogHelper.ShowDialog(operatorsView, operatorsViewModel, returnedViewModel =>
      {
        if (operatorsView.DialogResult != true)
          return;

        returnedViewModel.SaveToFile();
      });
      LoadOperators();

      foreach (WorkspaceViewModel viewModel in Workspaces)
      {
        viewModel.CreateOperatorViewModelList(m_Operators);
        UpdateBinding(viewModel);
      }
    }

    #region OnCheckIsUndoImeiRead

    private void OnCheckIsUndoImeiRead(object item, bool undo)
    {
      var bvm = item as ViewModelBase;

      if (bvm != null)
      {
        bvm.IsUndoImeiRead = undo;
        IsEnableImeiRead(bvm, undo);
      }
    }

    #endregion

    #region IsEnableImeiRead

    private void IsEnableImeiRead(ViewModelBase viewModelBase, bool undo)
    {
      var type = viewModelBase.GetType();

      foreach (PropertyInfo prop in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
      {
        if (typeof(IEnumerable).IsAssignableFrom(prop.PropertyType))
        {
          MethodInfo getMethod = prop.GetGetMethod();
          if (getMethod.Name != "get_Categories")
          {
            continue;
          }

          IEnumerable collectionItems;
          try
          {
            collectionItems = (IEnumerable)getMethod.Invoke(viewModelBase, null);
          }
          catch (TargetParameterCountException e)
          {
            collectionItems = null;
            Debug.Print(e.Message);
          }
          if (collectionItems == null)
          {
            continue;
          }
          foreach (var item in collectionItems)
          {
            OnCheckIsUndoImeiRead(item, undo);
          }
        }
        else
        {
          try
          {
            Object value = prop.GetValue(viewModelBase, null);
            if (value != null)
            {
              OnCheckIsUndoImeiRead(value, undo);
            }
          }
          catch (Exception e)
          {
            Debug.Print(e.Message);
          }
        }
      }
    }
    #endregion

    private void UndoImeiRead(bool enable)
    {
      var currentViewModel = GetCurrentWorkspace() as ConfigurationViewModel;
      if (currentViewModel == null) return;
      {
        IsEnableImeiRead(currentViewModel, enable);
      }
    }

    public void ExecutedDevice(LocalOperation operation)
    {
      if (OperationInProgress)
        return;
        ShowPasswordDialogIfNeed();

        Debug.Print(string.Format("ExecutedDevice:{0}", operation));

      _currentWorkspace = GetCurrentWorkspace() as ConfigurationViewModel;

      if (_currentWorkspace == null) return;

        bool crc = !_currentWorkspace.DisplayName.Contains(".lfu");  //No AddCrc when .lfu
      PrepareValuesForOperation(operation, _connectedDevice.ID, crc);
      
        if (_connectedDevice.Status.HasValue && _connectedDevice.Status.Value)
        {
            MakeOperation(operation);
        }

        if (crc == false && GetDeviceWriteLfu())
        {
            wndWarningWriteLfu = new WarningMsgBox(Languages.Language.WarningText);
            wndWarningWriteLfu.ShowDialog();
        }
    }

    private void ShowPasswordDialogIfNeed()
    {
        if (!_connectedDevice.Status.HasValue)
        {
            _versionCheckLfu = true;
            var loginAction = LogingLun11M();
            if (loginAction != null)
                MainDispatcher(DispatcherPriority.Normal, loginAction, false);
            _versionCheckLfu = false;
        }
    }



    private byte[] AddCrcToBuff(byte n)
    {
        var viewModel = GetCurrentWorkspace() as ConfigurationViewModel;

        byte[] msg = viewModel.Configurations().ToArray()[n & 1].Buffer;

        byte[] tmpArr = BitConverter.GetBytes(msg.Count());
        if (viewModel.Id == DeviceType.Lun11MConstellation) {
            if (n == 0) {
                msg[0x114A] = tmpArr[0];
                msg[0x114B] = tmpArr[1];
                msg[0x114C] = tmpArr[2];
                msg[0x114D] = tmpArr[3];
            } else {
                msg[108] = tmpArr[0];
                msg[109] = tmpArr[1];
                msg[110] = tmpArr[2];
                msg[111] = tmpArr[3];
            }
        } else {
            msg[4] = tmpArr[0];
            msg[5] = tmpArr[1];
            msg[6] = tmpArr[2];
            msg[7] = tmpArr[3];
        }
        Crc32 crc = new Crc32();
        uint resCrc = crc.fast_crc32(msg, 4, msg.Count() - 4);
        Array.Copy(BitConverter.GetBytes(resCrc), 0, msg, 0, 4);

        return msg;
    }

      private void PrepareValuesForOperation(LocalOperation operation, DeviceType id, bool crc)
    {
      switch (operation)
      {
        case LocalOperation.Read:
        case LocalOperation.Write:
        case LocalOperation.Update:
        case LocalOperation.CompareConfigs:
          _configurations = _currentWorkspace.Configurations().ToList();

        if (crc && operation == LocalOperation.Write && AllowedId(id))   //No addCrc when .lfu
        {
            _configurations[0].Buffer = AddCrcToBuff(0);
            if (_configurations.Count > 1) _configurations[1].Buffer = AddCrcToBuff(1);
        }

        if (id == DeviceType.Lun11M ||
          id == DeviceType.Lun11M2 ||
          id == DeviceType.IskraTK2000 ||
          id == DeviceType.Lun11M3)
        {
          if (ushort.Parse(_connectedDevice.Version) < 85)
          {
            _configurations = _currentWorkspace.Configurations().ToList();
            if (_configurations.Count > 2)
              _configurations.RemoveAt(2);
          }
        }

        _overall = _configurations.Sum(c => c.Length);
        break;

        case LocalOperation.WriteParameters:
          _configurations = new List<IConfigurationDto> { _currentWorkspace.Configurations().First() };
          if (crc && AllowedId(id))
          {
            _configurations[0].Buffer = AddCrcToBuff(0);
          }
          _overall = _configurations.Sum(c => c.Length);
          break;

        case LocalOperation.WriteKeys:
          _configurations = new List<IConfigurationDto> { _currentWorkspace.Configurations().Last() };
          if (crc && AllowedId(id))
          {
            _configurations[0].Buffer = AddCrcToBuff(1);
          }

          if (id == DeviceType.Lun11M ||
            id == DeviceType.Lun11M2 ||
            id == DeviceType.IskraTK2000 ||
            id == DeviceType.Lun11M3)
          {
            _configurations = _currentWorkspace.Configurations().ToList();
            if (ushort.Parse(_connectedDevice.Version) > 84)
            {
              _configurations.RemoveAt(0);
            }
            else
            {
              _configurations.RemoveAt(0);
              _configurations.RemoveAt(1);
            }
          }
          _overall = _configurations.Sum(c => c.Length);
          break;

        case LocalOperation.Journal:
        case LocalOperation.EreaseJournal:
          if (id == DeviceType.Lun11ML3 ||
              id == DeviceType.IskraTK2000 ||
             id == DeviceType.Lun11M3 ||
             id == DeviceType.Lun11MStar
            )
            _overall = Resources.Lun11M3JournalSize;
          else
            _overall = Resources.JournalSize;
          break;

        case LocalOperation.ImeiRead:
          _overall = 0;
          break;

        default:
          throw new ArgumentOutOfRangeException("operation");
      }
    }

    private event ReadAfterWriteEvent OnReadAfterWriteEvent;

    private event VersionCheckEvent OnVersionCheckEvent;

    private void NotifyOnConnected(IDeviceInfo deviceInfo)
    {
        Debug.Print("QQQQQQQQQQQQ ParApp[{0}] ParBoot[{1}]", deviceInfo.AppConfigurator, deviceInfo.BootParameters.ParAppBoot);
        _connectedDevice.ID = deviceInfo.AppDeviceId;
        _connectedDevice.Version = deviceInfo.AppVersion;
        _connectedDevice.BootVersion = deviceInfo.BootParameters.BootVersion;
        _connectedDevice.AppConfigurator = deviceInfo.AppConfigurator;
        _connectedDevice.BootParameters = deviceInfo.BootParameters;
        _connectedDevice.Status = true;
        _connectedDevice.WrongDevice = false;
        _connectedDevice.RealAppId = deviceInfo.RealAppId;
        _connectedDevice.RealBootId = deviceInfo.RealBootId;
        _connectedDevice.Locked = ((DeviceInfo)deviceInfo).Locked;

        if ((_connectedDevice.ID != DeviceType.Checktronic) && (_connectedDevice.ID != DeviceType.GranatK) &&
            (_connectedDevice.ID != DeviceType.GranatBk01) &&
                (_connectedDevice.ID != DeviceType.GranatBs01) &&
                (_connectedDevice.ID != DeviceType.Lun01) &&
                (_connectedDevice.ID != DeviceType.Lun01b) &&
            (_connectedDevice.ID != DeviceType.Lun42) &&
            (_connectedDevice.ID != DeviceType.Lun480) &&
            (_connectedDevice.ID != DeviceType.Lun482) &&
            (_connectedDevice.ID != DeviceType.Granat2) &&
            (_connectedDevice.ID != DeviceType.Granat2m) &&
            (_connectedDevice.ID != DeviceType.Granat2ImBk01) &&
            (_connectedDevice.ID != DeviceType.Demo) &&
            (_connectedDevice.ID != DeviceType.MivoRia2_600) &&
            (_connectedDevice.ID != DeviceType.Lun860B) &&
            (_connectedDevice.ID != DeviceType.IskraTpl) &&
            (_connectedDevice.ID != DeviceType.L531) &&
            (_connectedDevice.ID != DeviceType.Gst)
            )
        {
            int compatibility;
            ConfigCapatibility configCompatibility = new ConfigCapatibility();
            if (configCompatibility.GetCapatibility(_connectedDevice.ID, out compatibility))
            {
                if (_connectedDevice.AppConfigurator > compatibility)
                {
                    Action action0 = (() =>
                    {
                        if (_errCompatibility)
                        {
                            _errCompatibility = false;
                            _modalDialogHelper.ShowDialog(new GoToDownloadNewVersionView(), new GoToDownloadNewVersionViewModel());
                            _errCompatibility = true;
                        }
                    });
                    MainDispatcher(DispatcherPriority.Normal, action0);
                    return;
                }
            }
        }

        if (wndWarningWriteLfu != null)
        {
            Action action0 = (() =>
            {
                wndWarningWriteLfu.Close();
                wndWarningWriteLfu = null;
            });
            MainDispatcher(DispatcherPriority.Normal, action0);
        }


        Action action = LoadDeviceUI;
      MainDispatcher(DispatcherPriority.Normal, action);
      {
          OnPropertyChanged("ConnectedDevice");
      }

      Debug.Print(string.Format("<<< IsDeviceConnected_00: {0}", _rs232DeviceMonitor.IsDeviceConnected));
      if (!_connectedDevice.Status.HasValue)
      {
          var loginAction = LogingLun11M();
          if (loginAction!= null)
                MainDispatcher(DispatcherPriority.Normal, loginAction);
      }

      else if (Settings.Default.CheckVersionDevice &&
          (_deviceMonitor.IsDeviceConnected || _rs232DeviceMonitor.IsDeviceConnected))
      {
      if (OnVersionCheckEvent != null)
        OnVersionCheckEvent(this, deviceInfo);
      }
    }

    private void CloseMsgBoxUpd(int n)
    {
        Action action = (() =>
        {
            if (_waitUpdLunTk != null) {
                #if DEBUG
                Debug.Print("??????? CloseMsgBoxUpd[!= null][{0}]", n);
                #endif
                _waitUpdLunTk.Close();
                _waitUpdLunTk = null;
            }
            else {
                #if DEBUG
                Debug.Print("??????? CloseMsgBoxUpd[== null][{0}]", n);
                #endif
            }
        });
        MainDispatcher(DispatcherPriority.Normal, action);
    }

    public struct StFileVer
    {
        public string file;
        public uint ver;
    }

    private StFileVer GetFileMaxVer(string dir, string id, string sign)
    {
        ushort maxBin = 0;
        uint maxLfu = 0;
        string filename = string.Empty;
        StFileVer stF = new StFileVer();

        string[] files = Directory.GetFiles(dir);

        foreach (string s in files)
        {
            string ext = System.IO.Path.GetExtension(s);
            if (s.Contains(id + sign) && ext == ".lfu")
            {
                XmlDocument xmldoc = new XmlDocument();

                try
                {
                    xmldoc.Load(s);
                    uint val = uint.Parse(xmldoc.DocumentElement.GetAttribute("AppVersion"));
                    if (sign == "_")
                    {
                        string[] appVerStr = System.IO.Path.GetFileName(s).Split('_');
                        string[] VerStr = appVerStr[1].Split('a');
                        byte[] ver = new byte[4];
                        byte[] Buf = BitConverter.GetBytes(ushort.Parse(VerStr[1]));
                        ver[0] = Buf[0]; ver[1] = Buf[1];
                        Buf = BitConverter.GetBytes(val);
                        ver[2] = Buf[0]; ver[3] = Buf[1];
                        val = BitConverter.ToUInt32(ver, 0);
                    }                   
                    Debug.Print("+++++++ " + s + "[{0}]", val);
                    if (val > maxLfu)
                    {
                        maxLfu = val;
                        filename = s;
                        stF.ver = (sign == "_") ? (val / 0x10000) : val;
                        Debug.Print("------- " + filename + "[{0}]", maxLfu);
                    }
                }
                catch (Exception err)
                {
                    Debug.Print("File *.lfu >>> " + err.Message);
                }
            }
            else if (s.Contains(id) && ext == ".bin")
            {
                try
                {
                    FileStream fileStr = new FileStream(s, FileMode.Open, FileAccess.Read);
                    BinaryReader br = new BinaryReader(fileStr);
                    string header = Encoding.Default.GetString(br.ReadBytes(0x100), 0, 0xfc).Replace("\0", string.Empty);
                    br.Close();
                    string[] headerItems = header.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] appVer = headerItems[0].Split('=');
                    string[] bootVer = headerItems[1].Split('=');
                    byte[] Vers = new byte[2];

                    Vers[0] = byte.Parse(bootVer[1]);
                    Vers[1] = byte.Parse(appVer[1]);

                    ushort bin = BitConverter.ToUInt16(Vers, 0);

                    if (bin > maxBin)
                    {
                        maxBin = bin;
                        filename = s;
                        stF.ver = bin;
                    }
                }
                catch (Exception err)
                {
                    Debug.Print("File *.bin >>> " + err.Message);
                }
            }

        }
        stF.file = filename;
        return stF;
    }

    private void OnTimerUpdateLunTk(object sender, ElapsedEventArgs e)
    {
        _timerUpdateLunTk.Stop();
        if (_waitUpdLunTk != null)
        {
            Action action = (() =>
            {
                _waitUpdLunTk.Close();
                _waitUpdLunTk = null;
                MessageBox.Show(Application.Current.MainWindow, Languages.Language.NoConnectionToDevice,
                    Languages.Language.UpdateError, MessageBoxButton.OK, MessageBoxImage.Hand);
            });
            MainDispatcher(DispatcherPriority.Normal, action);
        }
    }

    private void SetAttributeDevice(IDeviceInfo di, byte attr)
    {
        if (di != null)
        {
            string s = di.AppDeviceId.ToString();
            DeviceType dt;
            bool cls = false;
            try
            {
                if (s.Contains("CleanBoot"))
                {
                    dt = (DeviceType)Enum.Parse(typeof(DeviceType), s.Replace("CleanBoot", ""));
                    cls = true;
                }
                else
                    dt = di.AppDeviceId;
            }
            catch (Exception)
            {
                dt = 0;
            }
            var pcd = new ParamsConnectedDevice
            {
                CleanBoot = cls,
                Status = true,
                StatusPcnLock = ((DeviceInfo)di).PcnLock,
                Attribute = attr,
                AppVersion = di.AppVersion,
                BootVersion = di.BootParameters.BootVersion,
                BootId = di.BootParameters.BootId,
                DeviceId = dt
            };
            try
            {
                _pcd.Add(dt, pcd);
            }
            catch (Exception e)
            {
                _pcd.Remove(dt);
                _pcd.Add(dt, pcd);
                Debug.Print("--------- SetAttributeDevice[{0}]", e.Message);
            }
        }
        else
        {
            for (int i = 0; i < _pcd.Count; i++ )
            {
                var d = _pcd.ElementAt(i);
                if (d.Value.Attribute == attr)
                {
                    _pcd.Remove(d.Key);
                    i = -1;
                }
            }
        }
    }

    private void _deviceMonitor_OnConnected(object sender, EventArgs e)
    {
        var deviceInfo = _deviceMonitor.GetDeviceInfo();
        SetAttributeDevice(deviceInfo, 1);
        _wndErr = false;
        
        if (deviceInfo.AppDeviceId == DeviceType.BinOdu10m3 && deviceInfo.BootParameters.BootVersion < 14)
            _wndErr = true;
        else if (deviceInfo.AppDeviceId == DeviceType.BinOdu25m3 && deviceInfo.BootParameters.BootVersion < 18)
            _wndErr = true;

        if (_wndErr)
        {
            Action action = (() =>
                MessageBox.Show(Application.Current.MainWindow, Languages.Language.ErrorVerBootM3,
                Languages.Language.OutdatedVersion, MessageBoxButton.OK, MessageBoxImage.Exclamation));
            MainDispatcher(DispatcherPriority.Normal, action);
        }
        NotifyOnConnected(deviceInfo);

        workspace_ItemChange();

        if (_quickStartGranat2ViewModel != null)
            _quickStartGranat2ViewModel.DeviceIsConnected = true;

        Debug.Print(string.Format("OnConected: {0}", deviceInfo.AppDeviceId));

        Action actionEvent = (() =>
        {
            if (_bridge != null)
                _bridge.Raise(AppEventType.DeviceAppeared, string.Format("{0}", deviceInfo.AppDeviceId));
        });
        MainDispatcher(DispatcherPriority.Normal, actionEvent, false);
    }

    private void LoadOperators()
    {
      try
      {
        XmlSerializer serializer = new XmlSerializer(typeof(OperatorViewModel[]));
        using (Stream reader = new FileStream(GetDirectoryToDefaults() + "\\Operators.xml", FileMode.Open, FileAccess.Read, FileShare.None))
        {
          m_Operators = (OperatorViewModel[])serializer.Deserialize(reader);
        }
      }
      catch (Exception) { }
    }
  }
}
