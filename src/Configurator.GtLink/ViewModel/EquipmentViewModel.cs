/*
 * Edits one of the 32 radio equipment slots, Equipment[Number], of a GT-Link configuration. A
 * slot's device kind is keyed by (wireless_sensor_type << 8) | equipment_io and looked up in a
 * local name table; 0xFFFF marks an unused slot, together with ext 0xFFFF and w_id 0xFFFFFFFF. The
 * serial text in ExtendedId is parsed into those descriptor fields, which then drive DeviceType.
 * Repeater and output choices write retranslator_id and out1_number, and then notify the parent
 * EquipmentsViewModel or raise events. Every IsChanged flag compares the working proxy against the
 * original proxy.
 */
using Configurator.CommonViewModel;
using NorbeRex.GtLink.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Languages;

namespace NorbeRex.GtLink.ViewModel
{
	public class EquipmentViewModel : DecoratorViewModelBase, IDataErrorInfo
	{
		#region Свойства
		GtLinkConfigurationProxy ConfigProxy
		{
			get { return _model as GtLinkConfigurationProxy; }
		}
		GtLinkConfigurationProxy ConfigProxyOrig
		{
			get { return _model.GetOriginalGtLinkConfigurationProxy() as GtLinkConfigurationProxy; }
		}

		VariablesGglobal _varG;
		readonly EquipmentsViewModel _parent;
		/// <summary>
		/// Set to 1 by MouseLeftButtonUpCommand and reset to 0 by the Repeater setter; only while
		/// it is positive does that setter write to the configuration.
		/// </summary>
		private int NunInd = -1;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="EquipmentViewModel"/> class.
		/// </summary>
		/// <param name="varG">The var g.</param>
		/// <param name="model">The model.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="number">The number.</param>
		public EquipmentViewModel(VariablesGglobal varG, BaseGtLinkConfigurationProxy model, EquipmentsViewModel parent, int number)
			: base(model)
		{
			_parent = parent;
			_varG = varG;
			Number = number;
			NumberTxt = $"{number + 1}";

			// The key holds the type byte in the high half and the io byte in the low half: type
			// 0x04 with io 0x02 gives 0x0402, GT KeyControl.
			_devType = new Dictionary<ushort, string>
			{
				{ 0xFFFF, Language.WirelesZones_Unused },
				{ 0x0102, "GT RPT" },
				{ 0x0202, "GT MC" },
				{ 0x0302, "GT PIR\\CRT" },
				{ 0x0402, "GT KeyControl" },
				{ 0x0502, "GT PGB" },
				{ 0x0607, "GT Smoke" },
				{ 0x0702, "GT Flood" },
				{ 0x0902, "GT MC+" },
				{ 0x0B02, "GT Button" }
			};
			// Starts with every name, but when a proxy is present the Update call at the end of
			// the constructor narrows it to the unused entry plus the slot's current type.
			DeviceTypeList = new List<string>(_devType.Values);

			// Outputs are shown one-based: keys 1 to 8 display "1" to "8" and key 255 means not
			// used; the stored out1_number is the key minus one.
			_out1Number = new Dictionary<byte, string>();
			_out1Number.Add(255, Language.NotUse);
            Enumerable.Range(1, 8).ToList().ForEach(i => _out1Number.Add((byte)i, $"{i}"));
            Out1NumberList = new ObservableCollection<string>(_out1Number.Values);
            Update();
		}

		public int Number { get; set; }
		public string NumberTxt { get; set; }

		#region Тип устройства

		public event EventHandler<GenericEventArgs<int>> EventDeviceTypeChanged;

		private Dictionary<ushort, string> _devType;

		/// <summary>
		/// Тип устройства
		/// </summary>
		public List<string> DeviceTypeList { get; set; }

		public string DeviceType
		{
			get
			{
				string result = string.Empty;
				if (ConfigProxy != null)
				{
					GtLinkConfiguration config = ConfigProxy.Configuration;
					byte devType = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;
					byte ioNumber = config.Equipment[Number].EquipmentDescr.equipment_io;
					ushort dt = (ushort)((devType << 8) | ioNumber);
					// An unknown key leaves result null through TryGetValue, which
					// IsChangedDeviceType treats as no change.
					_devType.TryGetValue(dt, out result);
				}
				return result;
			}
			set
			{
				// Only a name whose key is 0xFFFF, the unused entry, changes the configuration;
				// any other name just raises IsChangedDeviceType and EventDeviceTypeChanged,
				// because the type bytes of a real device are written by the ExtendedId setter
				// before it assigns DeviceType.
				ushort key = _devType.KeyByValue(value);
				if (ConfigProxy != null)
				{
					if (key == 0xFFFF)
					{
						GtLinkConfiguration config = ConfigProxy.Configuration;
						config.Equipment[Number].out1_number = 255;
                        // The old type is read before the descriptor is overwritten, because
                        // out2_number is released only when the slot held a GT KeyControl
                        // (0x0402).
                        byte hTypeDev = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;
                        byte ioDev = config.Equipment[Number].EquipmentDescr.equipment_io;
                        ushort dt = (ushort)((hTypeDev << 8) | ioDev);
                        if (dt == 0x0402 && config.Equipment[Number].out2_number != 255)
						{
							config.Equipment[Number].out2_number = 255;
						}
						config.Equipment[Number].EquipmentDescr.ext = 0xFFFF;
                        config.Equipment[Number].EquipmentDescr.wireless_sensor_type = 0xFF;
                        config.Equipment[Number].EquipmentDescr.equipment_io = 0xFF;
						config.Equipment[Number].w_id = 0xFFFFFFFF;

						// The parent is notified only after out1, out2 and the descriptor are all
						// reset.
						_parent?.OnChildSelectionChanged();
					}
				}
				OnPropertyChanged(nameof(IsChangedDeviceType));
				EventDeviceTypeChanged?.Invoke(this, new GenericEventArgs<int>(Number));
			}
		}
		public string OriginalDeviceType
		{
			get
			{
				// Starts from the unused name, but an unknown original key still ends as null
				// because TryGetValue overwrites it.
				string result = Language.WirelesZones_Unused;
				if (ConfigProxyOrig != null)
				{
					byte devType = ConfigProxyOrig.Configuration.Equipment[Number].EquipmentDescr.wireless_sensor_type;
					byte ioNumber = ConfigProxyOrig.Configuration.Equipment[Number].EquipmentDescr.equipment_io;
					ushort dt = (ushort)((devType << 8) | ioNumber);
					_devType.TryGetValue(dt, out result);
				}
				return result;
			}
		}
		public bool IsChangedDeviceType
		{
			get
			{
                if (DeviceType == null || OriginalDeviceType == null) return false;

				return !DeviceType.Equals(OriginalDeviceType);
			}
		}
		#endregion

		#region Calculation ExtendedId

		/// <summary>
		/// Серийный номер устройства
		/// </summary>
		public string ExtendedId
		{
            
			get
			{
				GtLinkConfiguration config = ConfigProxy.Configuration;
				if (ConfigProxy != null && config.Equipment != null)
				{
					string id = string.Empty;
                    var ext = config.Equipment[Number].EquipmentDescr.ext;
                    var wType = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;
                    var ioType = config.Equipment[Number].EquipmentDescr.equipment_io;
					var wId = config.Equipment[Number].w_id;
                    // When the slot holds the unset pattern and no text is pending, the id shows
                    // as empty; otherwise any pending _extendedId text is returned in place of the
                    // formatted id, so an entry that could not be parsed stays visible for
                    // validation.
                    if (ext == 0xFFFF && wType == 0xFF && ioType == 0xFF && wId == 0xFFFFFFFF && _extendedId == null)
                    {
						return string.Empty;
					}
                    else
					{
                        // Sixteen hex digits: 4 for ext, 2 for type, 2 for io and 8 for w_id; ext
                        // 0x0603, type 0x04, io 0x02 and w_id 0x13D give 060304020000013D.
                        id = ext.ToString("X4") + wType.ToString("X2") + ioType.ToString("X2") + wId.ToString("X8");
                        
                        return _extendedId ?? id;
                    }
                }
				return string.Empty;
			}
			set
			{
				// Text is kept upper-cased in _extendedId; with any length other than 16, 17 or 0
				// it stays there unparsed and the configuration is left as it was.
				_extendedId = value.ToUpper();	//Переводим введенную строку в верхний регистр

				GtLinkConfiguration config = ConfigProxy.Configuration;

                // Accepts 16 or 17 characters; w_id is always the last eight, so in the
                // 17-character form the character at position 8 is skipped. Characters that are
                // not hex make Convert throw FormatException.
                if (_extendedId.Length == 17 || _extendedId.Length == 16)
                {
                    ushort ext = Convert.ToUInt16(_extendedId.Substring(0, 4), 16);
                    byte wType = Convert.ToByte(_extendedId.Substring(4, 2), 16);
                    byte ioType = Convert.ToByte(_extendedId.Substring(6, 2), 16);
                    uint wId = Convert.ToUInt32(_extendedId.Substring(_extendedId.Length - 8, 8), 16);    //Индетификатор устройства

                    config.Equipment[Number].EquipmentDescr.ext = ext;
                    config.Equipment[Number].EquipmentDescr.wireless_sensor_type = wType;
                    config.Equipment[Number].EquipmentDescr.equipment_io = ioType;
                    config.Equipment[Number].w_id = wId;
					// Pending text is cleared once the fields are written, so the getter returns
					// to the formatted stored id.
					_extendedId = null;

					string s = string.Empty;
                    ushort devType = (ushort)((wType << 8) | ioType);
                    _devType.TryGetValue(devType, out s);
					// Assigning the looked-up name raises the type change event; for any name
					// other than the unused one nothing else is written.
					DeviceType = s;
				}
				else if (_extendedId == string.Empty)
				{
					// Empty input writes the unset pattern and then assigns the unused name, which
					// runs the DeviceType clearing path: out1 is released and the parent is
					// notified.
					config.Equipment[Number].EquipmentDescr.ext = 0xFFFF;
                    config.Equipment[Number].EquipmentDescr.wireless_sensor_type = 0xFF;
                    config.Equipment[Number].EquipmentDescr.equipment_io = 0xFF;
					config.Equipment[Number].w_id = 0xFFFFFFFF;
					_extendedId = null;
					DeviceType = Language.WirelesZones_Unused;
				}
			}
		}

		/// <summary>
		/// Оригинальный серийный номер
		/// </summary>
		public string OriginalExtendedId
		{
			get
			{
				if (ConfigProxyOrig != null)
				{
					GtLinkConfiguration config = ConfigProxyOrig.Configuration;
					if (config.Equipment == null) return string.Empty;

					string id = string.Empty;
                    var ext = config.Equipment[Number].EquipmentDescr.ext;
                    var wType = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;
                    var ioType = config.Equipment[Number].EquipmentDescr.equipment_io;
					var wId = config.Equipment[Number].w_id;
                    // Unlike ExtendedId, no pending text is considered here, so the unset pattern
                    // always reads as empty.
                    if (ext == 0xFFFF && wType == 0xFF && ioType == 0xFF && wId == 0xFFFFFFFF)
                    {
						return string.Empty;
					}
                    else
					{
                        id = ext.ToString("X4") + wType.ToString("X2") + ioType.ToString("X2") + wId.ToString("X8");

						return id;
					}
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is changed extended identifier.
		/// </summary>
		public bool IsChangedExtendedId
		{
			get
			{
				// Pending unparsed text is compared as typed, so a partly entered id counts as a
				// change.
				return !ExtendedId.Equals(OriginalExtendedId);
			}
		}
		#endregion

		/// <summary>
		/// Gets the type of the device.
		/// </summary>
		/// <param name="number">The number.</param>
		/// <returns></returns>
		public string GetDeviceType(int number)
		{
			string result = Language.WirelesZones_Unused;
			if (number < 0) return result;
			GtLinkConfiguration config = ConfigProxy.Configuration;
			byte wType = config.Equipment[number].EquipmentDescr.wireless_sensor_type;
			byte ioType = config.Equipment[number].EquipmentDescr.equipment_io;
            ushort key = (ushort)((wType << 8) | ioType);
			// An all-zero type and io pair is rewritten in the configuration as 0xFF and 0xFF, so
			// the slot becomes unused; a negative index returns the unused name, and an unknown
			// key returns null.
			if (key == 0x0000)
			{
				config.Equipment[number].EquipmentDescr.wireless_sensor_type = 0xFF;
				config.Equipment[number].EquipmentDescr.equipment_io = 0xFF;
				key = 0xFFFF;
			}
			_devType.TryGetValue(key, out result);

            return result;
		}

		#region Is repeater enabled

		/// <summary>
		/// Gets a value indicating whether this instance can add repeater.
		/// </summary>
		public bool IsRepeaterEnabled
		{
			get
			{
                int iEquip = Number;
				string strType = GetDeviceType(iEquip);
                // GT KeyControl and GT Button slots get no repeater: reading this property clears
                // their retranslator_id to 0xFF.
                if (strType == "GT KeyControl" || strType == "GT Button")
				{
					//After changing the device, remove the reference from the device to the re
					ConfigProxy.Configuration.Equipment[iEquip].retranslator_id = 0xFF;
					return false;
				}
				// For other types the repeater selection is enabled only when no slot, this one
				// included, lists this slot as its repeater.
				return IsActive((byte)iEquip);
			}
		}

		/// <summary>
		/// Validate repeater
		/// </summary>
		/// <returns>Contains Number equipment</returns>
		List<string> _repeaterNumbers;

		
		public List<string> RepeaterList
		{
			get
			{
				// Rebuilds the cached list on every read; the Repeater getter checks against this
				// cache, so RepeaterList has to be read before Repeater, or the cache is still
				// null.
				_repeaterNumbers = new List<string> { Language.NotUse };
				for (int i = 0; i < 32; i++)
				{
					var strType = GetDeviceType(i);
					if (strType != "GT RPT") continue;
					var strEq = $"{i + 1}";
					var equip = Number;
					var type = GetDeviceType(equip);
                    // Lists the one-based number of each GT RPT slot, leaving out this slot when
                    // it is itself a repeater; with repeaters in slots 2 and 5, another device
                    // sees the not-used text, "3" and "6".
                    if (equip == i && type == "GT RPT")
                    {
						continue;
					}
					_repeaterNumbers.Add(strEq);
				}
				return _repeaterNumbers;
			}
		}

		/// <summary>
		/// True only when no slot's retranslator_id equals zone, that is, nothing already routes
		/// through this slot.
		/// </summary>
		bool IsActive(byte zone)
		{
			for (int i = 0; i < 32; i++)
			{
				byte wpZone = ConfigProxy.Configuration.Equipment[i].retranslator_id;
				if (wpZone == zone) return false;
			}
			return true;
		}

		/// <summary>
		/// Validations the length chain of repeaters
		/// </summary>
		/// <param name="zone">The zone.</param>
		/// <returns></returns>
		bool ValidateLenChain(byte zone)
		{
			// Follows retranslator_id links from zone for at most six steps (0x08 - 2) and returns
			// true on reaching 0xFF. For example, if slot 0 points to 1 and slot 1 holds 0xFF, the
			// result is true on the second step; a loop 0 to 1 to 0 never reaches 0xFF and gives
			// false.
			for (int i = 0; i < (0x08 - 2); i++)
			{
				byte wpZone = ConfigProxy.Configuration.Equipment[zone].retranslator_id;
				if (wpZone != 0xFF)
				{
					zone = wpZone;
					continue;
				}
				return true;
			}

			return false;
		}
		#endregion

		RelayCommand _mouseLeftButtonUpCommand;

		public RelayCommand MouseLeftButtonUpCommand
		{
			get
			{
				return _mouseLeftButtonUpCommand ?? (_mouseLeftButtonUpCommand = new RelayCommand(
				p =>
				{
					// Arms the next Repeater set and rebuilds the repeater list before the
					// drop-down shows; EquipmentsView runs this command when a repeater list
					// opens.
					NunInd = 1;
					List<string> temp = RepeaterList;
				}
				)
					);
			}
		}

		public event EventHandler<GenericEventArgs<int>> EventRepeaterChanged;
		/// <summary>
		/// Выбранный ретранслятор
		/// </summary>
		public string Repeater
		{
			get
			{
				// A stored repeater that is no longer in the cached list is cleared to 0xFF in the
				// configuration during the read, so the field falls back to not used.
				int iEquip = Number;

				byte retr = ConfigProxy.Configuration.Equipment[iEquip].retranslator_id;//Выбрали "-" размер == 255.
				if (retr < 255)
				{
					string str = $"{retr + 1}";

					//Проверяем на существование в списке
					if (_repeaterNumbers.Exists(x => x == str)) return str;
					ConfigProxy.Configuration.Equipment[iEquip].retranslator_id = 0xFF;
				}
				return Language.NotUse;
			}
			set
			{
				if (value == null) return;

				// Writes only once per arming by the command, so selection values pushed by the
				// binding at other times change nothing but the IsChanged notification.
				if (NunInd > 0)
				{
					NunInd = 0;
					int iEquip = Number;
					GtLinkConfiguration config = ConfigProxy.Configuration;
					if (value != Language.NotUse)
					{
						string repeater = value;
						// The shown text is one-based, so choosing "3" stores 2.
						config.Equipment[iEquip].retranslator_id = (byte)(int.Parse(repeater) - 1);
					}

					else config.Equipment[iEquip].retranslator_id = 0xFF;

					//Если образулась петля в запутывании ретранслятора, удалем ретранслятор
					if (!ValidateLenChain((byte)iEquip)) config.Equipment[iEquip].retranslator_id = 0xFF;
					// The chain check has already run, so listeners see either the new repeater or
					// 0xFF when the choice made a loop or a chain longer than the limit.
					EventRepeaterChanged?.Invoke(this, new GenericEventArgs<int>(Number));
				}
				OnPropertyChanged(nameof(IsChangedRepeater));
			}
		}

		/// <summary>
		/// Gets the original repeater.
		/// </summary>
		/// <value>
		/// The original repeater.
		/// </value>
		public string OriginalRepeater
		{
			get
			{
				if (ConfigProxyOrig == null) return Language.NotUse;

				int iEquip = Number;

				byte retr = ConfigProxyOrig.Configuration.Equipment[iEquip].retranslator_id;//Выбрали "-" размер == 255.
				if (retr < 255)
				{
					string str = $"{retr + 1}";

					return str;
				}
				return Language.NotUse;
			}
		}
		public bool IsChangedRepeater
		{
			get
			{
				return !Repeater.Equals(OriginalRepeater);
			}
		}



		#region Выходы из устройств ТВ

		/// <summary>
		/// Передать доступные значения(номера выходов устройства)
		/// </summary>
		/// <param name="values">The values.</param>
		public void SetAvailableValues(IEnumerable<string> values)
		{
			//Выход первого устройства устройства
            Out1NumberList.Clear();
			// Only the displayed list is replaced; _out1Number is untouched, so the setter still
			// maps text through the 1 to 8 table.
			foreach (var value in values) Out1NumberList.Add(value);

			OnPropertyChanged(nameof(Out1Numbers));
		}

		private Dictionary<byte, string> _out1Number;

		/// <summary>
		/// Номера выходных устройств
		/// </summary>
		public ObservableCollection<string> Out1NumberList { get; set; }

		/// <summary>
		/// Выход первого устройства для выбранного устройства
		/// </summary>
		public string Out1Numbers
		{
			get
			{
				string result = string.Empty;
				if (ConfigProxy != null)
				{
					byte number = ConfigProxy.Configuration.Equipment[Number].out1_number;
					// A stored 0-based output 2 shows as "3"; 255 stays 255 and shows the not-used
					// text.
					if (number < 255) number++;	//Если выход устройства не равен 255, то увеличиваем значения на 1
					_out1Number.TryGetValue(number, out result);
				}
				return result;
			}
			set
			{
				if (value != null)
				{
					byte out1Number = _out1Number.KeyByValue(value);
					if (ConfigProxy != null)
					{
					    // Reverses the getter: "3" maps to key 3 and is stored as 2, while not
					    // used (255) is stored as is.
					    var oOut1Number = out1Number < 255 ? out1Number - 1 : out1Number;
						ConfigProxy.Configuration.Equipment[Number].out1_number = (byte)oOut1Number;
					}
					OnPropertyChanged(nameof(IsChangedOut1Numbers));
					_parent?.OnChildSelectionChanged();
				}
			}
		}

		/// <summary>
		/// Выход первого устройства для выбранного устройства
		/// </summary>
		public string OriginalOut1Numbers
		{
			get
			{
				string result = string.Empty;
				if (ConfigProxyOrig != null)
				{
					byte number = ConfigProxyOrig.Configuration.Equipment[Number].out1_number;
					if (number < 255) number++;	//Если выход устройства не равен 255, то увеличиваем значения на 1
					_out1Number.TryGetValue(number, out result);
				}
				return result;
			}
		}

		public bool IsChangedOut1Numbers
		{
			get
			{
				// A null on either side, from an output number with no table entry, counts as
				// unchanged.
				if (Out1Numbers == null) return false;
				if (OriginalOut1Numbers == null) return false;

				return !Out1Numbers.Equals(OriginalOut1Numbers);
			}
		}

		#endregion

		#region TamperSensor

		/// <summary>
		/// Проверяет: установлено ли tamper.
		/// </summary>
		/// <value>
		///   <c>True</c> если установлена       <c>false</c>.
		/// </value>
		public bool TamperSensor
		{
			get
			{
				return ConfigProxy.Configuration.Equipment[Number].tamperEnabled > 0;
			}
			set
			{
				ref EquipmentConfig eqConfig = ref ConfigProxy.Configuration.Equipment[Number];
				eqConfig.tamperEnabled = (byte)(value ? 1 : 0);
				OnPropertyChanged(nameof(IsChangedTamperSensor));
			}
		}

		/// <summary>
		/// Gets the original tamper sensor.
		/// </summary>
		/// <value>
		/// The original tamper sensor.
		/// </value>
		public bool OriginalTamperSensor
		{
			get
			{
				return ConfigProxyOrig.Configuration.Equipment[Number].tamperEnabled > 0;
			}
		}
		public bool IsChangedTamperSensor
		{
			get
			{
				return !TamperSensor.Equals(OriginalTamperSensor);
			}
		}
		#endregion
		#region Для да\нет в Visibility

		public bool IsEnableComboBoxOuts
		{
			get
			{
				GtLinkConfiguration config = ConfigProxy.Configuration;
				byte hTypeDev = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;	//Тип оборудования
                byte ioDev = config.Equipment[Number].EquipmentDescr.equipment_io;
                ushort dt = (ushort)((hTypeDev << 8) | ioDev);
				return dt != 0xFFFF;
			}
		}

		public bool IsEnableCheckBoxTamper
		{
			get
			{
				GtLinkConfiguration config = ConfigProxy.Configuration;
				byte hTypeDev = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;	//Тип оборудования
                byte ioDev = config.Equipment[Number].EquipmentDescr.equipment_io;
                ushort dt = (ushort)((hTypeDev << 8) | ioDev);
                bool isPirCrt = dt == 0x0302;								//PirCrt
                bool isMc = dt == 0x0202;
                bool isPgb = dt == 0x0502;
				bool isSmoke = dt == 0x0607;
				bool isFlood = dt == 0x0702;
				bool isExtendedMc = dt == 0x0902;
				// True for six of the known types (GT PIR\CRT, GT MC, GT PGB, GT Smoke, GT Flood,
				// GT MC+); repeater, KeyControl, Button and unused slots have no tamper option.
				return isPirCrt | isMc | isPgb | isSmoke | isFlood | isExtendedMc;
			}
		}

		public bool IsEnableGroupsList
		{
			get
			{
				GtLinkConfiguration config = ConfigProxy.Configuration;
				byte hTypeDev = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;	//Тип оборудования
				byte ioDev = config.Equipment[Number].EquipmentDescr.equipment_io;
                ushort dt = (ushort)((hTypeDev << 8) | ioDev);
                return dt != 0xFFFF;
			}
		}

		public string TextVisiblKeyControl
		{
			get
			{
				GtLinkConfiguration config = ConfigProxy.Configuration;
				byte hTypeDev = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;	//Тип оборудования
                byte ioDev = config.Equipment[Number].EquipmentDescr.equipment_io;
                ushort dt = (ushort)((hTypeDev << 8) | ioDev);
                bool isKeyControl = dt == 0x0402;
				bool isButton = dt == 0x0B02;								//KeyControl & Button
				// Returns a Visibility name: "Visible" for GT KeyControl (0x0402) and GT Button
				// (0x0B02), "Hidden" otherwise.
				return isKeyControl | isButton ? "Visible" : "Hidden";
			}
		}
		#endregion

		#region IDataErrorInfo

		private string _extendedId;

		public string this[string columnName]
		{
			get
			{
				string result = null;
				if (columnName == nameof(ExtendedId))
				{
					int iEquip = Number;
					if (ConfigProxy == null) return result;
					GtLinkConfiguration cfgProx = ConfigProxy.Configuration;
					byte typeDev = cfgProx.Equipment[Number].EquipmentDescr.wireless_sensor_type;
                    byte ioDev = cfgProx.Equipment[Number].EquipmentDescr.equipment_io;
					ushort devType = (ushort)((typeDev << 8) | ioDev);
					string tType = devType.ToString("X4");

					// The current type key, printed as four hex digits, must be one of the table's
					// keys, FFFF included; anything else returns the not-recognized message at
					// once.
					switch (tType)
					{
						case "0102":
						case "0202":
						case "0302":
						case "0402":
						case "0502":
						case "0607":
						case "0702":
						case "0902":
						case "0B02":
                        case "FFFF":
                            result = null;
							break;
						default:
							return Language.WirelessDeviceTypeNotRecognized;
					}

					//Проверка на устройства с такими - ID.
					uint wId = cfgProx.Equipment[iEquip].w_id;
					// Every other slot with a set w_id is compared, and a match returns the
					// duplicate-id message; slots holding 0xFFFFFFFF are skipped, so several
					// unused slots never clash.
					for (int i = 0; i < 32; i++)
					{
						if (i == iEquip) continue;
						if (cfgProx.Equipment[i].w_id == 0xFFFFFFFF) continue;
						if (cfgProx.Equipment[i].w_id == wId)
						{
							return Language.DevIdExists;
						}
					}




					#region Проверка на фомат введуемого Id
					// The format check runs only while unparsed text is pending; spaces are
					// removed and case is ignored, and anything other than 16 characters returns
					// the enter-number message.
					if (_extendedId == null) return result;
					string strId = _extendedId.Replace(" ", "").ToUpper();
					//
					// ALL. EXT (16) NUMBERS = 8 BYTE = 16 Simbols
					// ALL:         0603Cc000000013D
					// FROM DEVICE: 0603-Cc-00-00000013D
					//
					if (strId.Length != 16)
					{
						return Language.EnterWirelessDeviceNumber;
					}
					#endregion
				}
				return result;
			}
		}

		public string Error
		{
			get
			{
				return this[string.Empty];
			}
		}

		#endregion

		public override void Update()
		{
			if ((_varG.update & 0x02) > 0)
			{
				_varG.update &= (~0x02);
			}

			if (ConfigProxy != null)
			{
				// Drops any pending unparsed serial text, so ExtendedId shows the stored value
				// again.
				_extendedId = null;
				GtLinkConfiguration config = ConfigProxy.Configuration;
                byte wTypeDev = config.Equipment[Number].EquipmentDescr.wireless_sensor_type;
				byte ioDev = config.Equipment[Number].EquipmentDescr.equipment_io;
				ushort dt = (ushort)((wTypeDev << 8) | ioDev);
                var devType = string.Empty;
				_devType.TryGetValue(dt, out devType);
				var devTypeList = DeviceTypeList;
				// The same list instance is cleared and refilled with the unused name, plus the
				// slot's own type name when the slot is used, so no other type is offered.
				devTypeList.Clear();
				devTypeList.Add(Language.WirelesZones_Unused);
				if (dt != 0xFFFF)	devTypeList.Add(devType);
                DeviceTypeList = devTypeList;
			}
			UpdateBinding(this);

		}

	}
}
