/*
 * Presents the LAN/Wi-Fi communication settings of a Lun11M configuration. It reads and writes the
 * working copy reached through ConfigProxy, and compares it with the configuration returned by
 * _model.GetOriginalLunConfigurationProxy(). Choosing a work mode switches Lancom.Enable and
 * WifiConfig.Enable against each other, and choosing an output sets WifiConfig.Uart.
 * UpdateModelByWifiOut keeps other settings consistent with the chosen output. It runs on every
 * read of WorkMode and WifiOutConnection as well as after their writes, so even a binding refresh
 * can change the model. The offered lists are filtered by WirelessZonesRecieverType and
 * DozorEnable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;
using NorbeRex.Lun11M.Model.Enums;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MLanComViewModel : LanComViewModel
    {
        /// <summary>
        /// Only the LAN and Wi-Fi modes have labels here; WorkMode maps a label back to its mode
        /// through this table.
        /// </summary>
        private static readonly Dictionary<LanWIFIWorkMode, string> WorkModeDictionary;
		/// <summary>
		/// WifiOutConnection maps a chosen label back to its output through this table.
		/// </summary>
		private static readonly Dictionary<WifiConnectionOut, string> WifiConnectionOutDictionary;
		static Lun11MLanComViewModel()
        {
            WorkModeDictionary =new Dictionary<LanWIFIWorkMode, string>{
                    { LanWIFIWorkMode.WorkModeLan, "LanCom" },
					{ LanWIFIWorkMode.WorkModeWIFI, "WiFi" }
				};

			WifiConnectionOutDictionary = new Dictionary<WifiConnectionOut, string>
			{
					{ WifiConnectionOut.Unknown, Language.Unknown},
					{ WifiConnectionOut.X3, Language.X3_Out},
					{ WifiConnectionOut.X6, Language.X6_Out}
			};
        }
        private List<string> _wifiConnectionList;

		public List<string> WorkModeList
        {
            get
            {
                // When a wireless zones receiver is set and DozorEnable is 1, every entry except
                // "WiFi" is offered, which leaves only "LanCom"; otherwise the list stored by the
                // setter is returned.
                return ConfigProxy.Configuration.WirelessZonesRecieverType != 0 && ((Lun11MConfiguration)ConfigProxy.Configuration).DozorEnable==1? new List<string>(WorkModeDictionary.Where(x => x.Value!="WiFi").Select(x => x.Value)) : _workModeList;
            }
            set
            {
                _workModeList = value;
            }
        }

		public List<string> WifiConnectionList
        {
            get
            {
                if (_wifiConnectionList != null)
                {
                    // Works on a copy so the stored list keeps all entries. X3 is dropped while a
                    // wireless zones receiver is set, and X6 while DozorEnable is 1, matching what
                    // UpdateModelByWifiOut clears for each output. With both set, only Unknown
                    // remains.
                    List<string> retValue = new List<string>(_wifiConnectionList.Select(x => x));
                    if (ConfigProxy.Configuration.WirelessZonesRecieverType != 0)
                        retValue.Remove(Language.X3_Out);
                    if (((Lun11MConfiguration)ConfigProxy.Configuration).DozorEnable == 1)
						retValue.Remove(Language.X6_Out);
					return retValue;
                }
                return null;
            }
            set
            {
                _wifiConnectionList = value;
            }
        }
		private List<string> _workModeList;
		/// <summary>
		/// The as-cast gives null for any other model type; the members here also assume its
		/// Configuration is a Lun11MConfiguration.
		/// </summary>
		private Lun11ConfigurationProxy ConfigProxy => _model as Lun11ConfigurationProxy;
		public Lun11MLanComViewModel(BaseLun11ConfigurationProxy model, byte simNumber, ObservableCollection<OperatorViewModel> operators) : base(model, simNumber, operators) 
        {
			// Both lists start with every dictionary label; the getters filter them on each read.
			WorkModeList = new List<string>(WorkModeDictionary.Values);
			WifiConnectionList = new List<string>(WifiConnectionOutDictionary.Values);
		}
        public override bool Enabled
        {
            get
            {
                // Active when either LAN or Wi-Fi is on. The setter ignores its value, so WorkMode
                // must be used to change the flags.
                return ConfigProxy.Configuration.Lancom.Enable == 1 || ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Enable == 1;
            }
            set { }
        }
        public bool IsSetLanWifiInChannelPriority
        {
            get
            {
                return ConfigProxy.Configuration.ChannelPrior[0] == 2
                    ||ConfigProxy.Configuration.ChannelPrior[1] == 2
                    ||ConfigProxy.Configuration.ChannelPrior[2] == 2
                    ||ConfigProxy.Configuration.ChannelPrior[3] == 2;
            }
        }
        #region Binding properties
        public string WorkMode
        {
            get
            {
                // Normalizes the model for the current output before reporting, so a read can
                // modify the configuration.
                UpdateModelByWifiOut();
                return GetWorkMode();
            }
            set
            {
                // Re-selecting the current mode leaves flags and notifications untouched.
                if (value == GetWorkMode())
                    return;

                LanWIFIWorkMode workMode = WorkModeDictionary.FindKeyByValue(value);
                switch (workMode)
                {
                    case LanWIFIWorkMode.WorkModeOff:
                        // The Off branch turns LAN off through the base Enabled setter, because
                        // this class's own Enabled setter does nothing.
                        base.Enabled =false;
                        ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Enable = 0;
						break;
                    case LanWIFIWorkMode.WorkModeLan:
                        ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Enable = 0;
                        base.Enabled = true;
                        break;
                    case LanWIFIWorkMode.WorkModeWIFI:
                        ConfigProxy.Configuration.Lancom.Enable = 0;
                        // The mask clears only bit 0x8000 of EnableMON and keeps the other bits.
                        ConfigProxy.Configuration.EnableMON &= 0xFFFF7FFF;
                        ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Enable = 1;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                // Runs after the flags change, so switching to Wi-Fi immediately applies the side
                // effects of the current Uart output.
                UpdateModelByWifiOut();
                this.ChangeImagePath();
                RaiseUpdated();
				OnPropertyChanged("IsChangedWorkMode");
            }
        }
        private string GetWorkMode()
        {
            // LAN takes precedence when both flags are 1. With neither set, the localized unused
            // label is returned, and that label is not in WorkModeDictionary.
            if (ConfigProxy.Configuration.Lancom.Enable == 1)
                return "LanCom";
            if (((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Enable == 1)
                return "WiFi";
			return Language.WirelesZones_Unused;
        }

        public bool IsChangedWorkMode
        {
            get
            {
                return !WorkMode.Equals(OriginWorkMode);
            }
        }
        public string OriginWorkMode
        {
            get
            {
                // Uses the same precedence as GetWorkMode, but on the original configuration, and
                // tests only bit 0 of each Enable value.
                return 1 == (((Lun11MConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.Lancom.Enable & 1) ? "LanCom" : 1 == (((Lun11MConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.WifiConfig.Enable & 1) ? "WiFi" : Language.WirelesZones_Unused;
            }

        }
		public string WifiOutConnection
		{
			get
            {
                UpdateModelByWifiOut();
                // Uart 0 is X3 and 1 is X6; any other value, such as the 255 written for Unknown,
                // reads as Unknown.
                if (((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Uart == 0) return Language.X3_Out;
                else if (((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Uart == 1) return Language.X6_Out;
                else return Language.Unknown;
            }
            set
            {
                // Reading the old value also runs UpdateModelByWifiOut. The label comparison keeps
                // a re-selection from touching the model.
                string oldValue = WifiOutConnection;
				WifiConnectionOut workMode = WifiConnectionOutDictionary.FindKeyByValue(value);
				if (oldValue == value)
					return;
				switch (workMode)
				{
					case WifiConnectionOut.X3:
                        ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Uart = 0;
                        break;
					case WifiConnectionOut.X6:
                        ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Uart = 1;
                        break;
					case WifiConnectionOut.Unknown:
                        ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Uart = 255;
                        break;
				}
                UpdateModelByWifiOut();
                RaiseUpdated();
				OnPropertyChanged("IsChangedWifiOutConnection");
			}
		}
        /// <summary>
        /// Does nothing unless WifiConfig.Enable is 1. With X3 (Uart 0), it sets
        /// WirelessZonesRecieverType to 0 and replaces EnableWirelesZones with three zeroed words.
        /// With X6 (Uart 1), it sets DozorEnable to 0. Other Uart values leave the model alone.
        /// </summary>
        private void UpdateModelByWifiOut()
        {
            if (!(((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Enable == 1))
                return;
            if(((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Uart == 0)
            {
                ((Lun11MConfiguration)ConfigProxy.Configuration).WirelessZonesRecieverType = 0;
                ((Lun11MConfiguration)ConfigProxy.Configuration).EnableWirelesZones = new UInt16[3];
            }
            if (((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Uart == 1)
            {
                ((Lun11MConfiguration)ConfigProxy.Configuration).DozorEnable = 0;
            }
		}

        public bool IsChangedWifiOutConnection
        {
            get
            {
                return !WifiOutConnection.Equals(OriginWifiOutConnection);
            }
        }
        public string OriginWifiOutConnection
        {
            get
            {
                // Any Uart other than 0, including 255, maps to X6 here, so Unknown never appears
                // as the original label.
                return ((Lun11MConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.WifiConfig.Uart == 0 ? Language.X3_Out : Language.X6_Out;
            }

        }
        public string WifiPassword
        {
            get
            {
                // Null becomes empty so that IsChangedWifiPassword can call Equals directly; the
                // original getter does the same.
                return ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Password ?? string.Empty;
            }
            set
            {
                ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Password = value;
                OnPropertyChanged("IsChangedWifiPassword");
			}
        }
        public bool IsChangedWifiPassword
        {
            get
            {
                return !WifiPassword.Equals(OriginWifiPassword);
            }
        }
        public string OriginWifiPassword
        {
            get
            {
                string ret = ((Lun11MConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.WifiConfig.Password;
                return ret ?? string.Empty;
            }
        }
        public string WifiAPN
        {
            get
            {
                return ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.APN ?? string.Empty;
            }
            set
            {
                ((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.APN = value;
                OnPropertyChanged("IsChangedWifiAPN");
			}
        }
        public bool IsChangedWifiAPN
		{
            get
            {
                return !WifiAPN.Equals(OriginWifiAPN);
            }
        }
        public string OriginWifiAPN
        {
            get
            {
                string ret = ((Lun11MConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration.WifiConfig.APN;
                return ret ?? string.Empty;
            }
        }
        public bool WiFiON
        {
            get
            {
				// True while WifiConfig.Enable is anything other than 1.
				return !(((Lun11MConfiguration)ConfigProxy.Configuration).WifiConfig.Enable == 1);
            }
        }
		public bool IsNotAlternativeTesting
        {
            get
            {
				Lun11MConfigurationProxy config = _model as Lun11MConfigurationProxy;
				// False when the model is not a Lun11MConfigurationProxy, as well as when
				// AltTestingModeEnable is 1.
				return config!=null && !(((Lun11MConfiguration)config.Configuration).AltTestingModeEnable == 1);
            }
        }
		#endregion
	}
}
