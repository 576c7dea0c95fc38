/*
 * Edits one numbered peripheral slot (1 to 31) of the Lun11 configuration. Each slot is an address
 * module or, from slot 8 up, a Lind device assigned to one of 16 groups. All state lives in bit
 * masks of ConfigProxy.Configuration: EnableTAN bit Number, EnableAddressSensors bit Number-1,
 * EnableLind bit Number-8, LindGroups[Number-8] and each group's LindsMask bit Number-8. The Type,
 * Group and Enabled setters keep these fields consistent with each other, then rebuild Zones
 * through CalculateZonesCount. The Original* properties read the same bits from the original
 * configuration proxy, and the IsChanged* flags compare the two.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun11Mod3.ViewModel
{
	public class LindGroupViewModel : DecoratorViewModelBase
	{
		/// <summary>
		/// Full label list built by RefreshTypes; the Types getter filters it.
		/// </summary>
		private List<string> _types;
		/// <summary>
		/// Label for each peripheral type; Type and Enabled map a label back to its PeripheralsType
		/// with KeyByValue.
		/// </summary>
		public Dictionary<PeripheralsType /*type*/, string /*name*/> PeriferalTypes;
		private string _description;
		private readonly ObservableCollection<ZoneViewModel> _zones = new ObservableCollection<ZoneViewModel>();

		private Lun11M3ConfigurationProxy ConfigProxy
		{
			get { return _model as Lun11M3ConfigurationProxy; }
		}

		private Lun11M3ConfigurationProxy ConfigProxyOrig
		{
			get { return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy; }
		}

		public List<string> Types
		{
			get
			{
				List<string> types;
				// Slots 1 to 7 can only be address modules, so the list narrows to the one label
				// built from Number.
				if (Number < 8)
				{
					types = _types.Where(x => x.ToString() == (Languages.Language.AddressModule + Number.ToString())).ToList();
				}
				else
				{
					// Extender numbers are 1-based here, so extender e is tested at EnableExtender
					// bit e-1.
					IEnumerable<int> exts = ExtendersVsAdresSensorMapping.Where(entry => entry.Value.Contains(Number)).Select(entry => entry.Key);
					// If any mapped extender is enabled, the first one found switches this slot to
					// Lind in the configuration and only the Lind label is offered. For example,
					// Number 10 gives suffix 3 (10-7), and because 3 < 15 the label names both TM3
					// and EM3.
					foreach (int ext in exts.Where(i => (ConfigProxy.Configuration.EnableExtender & (1 << (i - 1))) > 0))
					{
						ConfigProxy.Configuration.EnableLind &= ~(1u << (Number - 8));
						ConfigProxy.Configuration.EnableAddressSensors &= ~(1u << (Number - 1));
						ConfigProxy.Configuration.EnableLind |= (1u << (Number - 8));
						if (Number - 7 < 15)
							types = _types.Where(x => x.ToString() == (Languages.Language.LindTM + (Number - 7).ToString() + "/" + Languages.Language.LindEM + (Number - 7).ToString())).ToList();
						else
							types = _types.Where(x => x.ToString() == (Languages.Language.LindTM + (Number - 7).ToString())).ToList();
						return types;
					}
					// With no mapped extender enabled, both labels stay selectable.
					types = _types;
				}
				return types;
			}
			set
			{
				_types = value;
			}
		}

		public List<string> Groups { get; set; }

		public int Number { get; set; }

		/// <summary>
		/// refreshBusEnabled is the parent's callback and runs every time Enabled is set.
		/// </summary>
		public LindGroupViewModel(BaseLun11M3ConfigurationProxy model, int number, Action refreshBusEnabled)
			: base(model)
		{
			Number = number;

			RefreshEnabledBus = refreshBusEnabled;

			RefreshTypes(Number);

			Groups = new List<string>(Enumerable.Range(1, 16).Select(x => x.ToString()));
			// The self-assignment runs the Type setter with the label derived from the current
			// bits, so the enable bits and group masks are rewritten consistently before zones are
			// computed.
			Type = Type;
			CalculateZonesCount();
			OnPropertyChanged("Type");
			OnPropertyChanged("Types");

            // Example: number 9 gives 9/4+1 = 3; only number 4 gets two values joined, 1 and 2.
            Description = Languages.Language.AddresSensorDescription + (number == 4 ? (number / 4) + Languages.Language.OrComment + (number / 4 + 1) : (number / 4 + 1).ToString());
			Update();
		}

		protected Action RefreshEnabledBus { get; set; }

		/// <summary>
		/// Slots 8 and up add a Lind label with suffix number-7. From slot 22 (suffix 15) on, the
		/// EM part is dropped.
		/// </summary>
		private void RefreshTypes(int number)
		{
			PeriferalTypes = new Dictionary<PeripheralsType, string> {{PeripheralsType.AddressSensor, Languages.Language.AddressModule + Number.ToString()}};
			if (number > 7)
			{
				if (number - 7 < 15)
					PeriferalTypes.Add(PeripheralsType.LindTM, Languages.Language.LindTM + (Number - 7).ToString() + "/" + Languages.Language.LindEM + (Number - 7).ToString());
				else
				{
					PeriferalTypes.Add(PeripheralsType.LindTM, Languages.Language.LindTM + (Number - 7).ToString());
				}
			}

			Types = new List<string>(PeriferalTypes.Values);
		}

		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

        public ObservableCollection <ZoneViewModel> Zones
		{
			get { return _zones; }
		}

		/// <summary>
		/// EnableTAN is indexed by Number itself, not by Number-1 like EnableAddressSensors.
		/// </summary>
		public bool Enabled
		{
			get { return (ConfigProxy.Configuration.EnableTAN & (1 << Number)) > 0; }
			set
			{
				// Turning a Lind slot on re-applies Group, which sets its group's LindsMask bit
				// again; turning it off removes the slot from every group.
				if (value)
				{
					ConfigProxy.Configuration.EnableTAN |= (1u << Number);

					PeripheralsType type = PeriferalTypes.KeyByValue(Type);
					if (type == PeripheralsType.LindTM)
					{
						Group = Group;
					}
				}
				else
				{
					ConfigProxy.Configuration.EnableTAN &= ~(1u << Number);
					ResetLindMaskInAllGroups();
				}
				CalculateZonesCount();

				OnPropertyChanged("IsChangedEnabled");
				// The parent callback runs first. OnTanChanged then carries Number-1, which is
				// this slot's zero-based position in the parent's list.
				RefreshEnabledBus();

				if (OnTanChanged != null)
					OnTanChanged(this, new GenericEventArgs<int>(Number-1));
			}
		}

		public event EventHandler<GenericEventArgs<int>> OnTanChanged;

		public bool IsChangedEnabled
		{
			get
			{
				// Reading this flag also rebuilds Zones from the current bits.
				CalculateZonesCount();
				return !Enabled.Equals(OriginalEnabled);
			}
		}

		protected bool OriginalEnabled
		{
			get
			{
				var model = _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy;
				return (model.Configuration.EnableTAN & (1 << Number)) > 0;
			}
		}

		/// <summary>
		/// For slots 1 to 7, an enabled extender mapped to the slot forces Enabled to false, which
		/// writes the configuration and raises its events, and the slot then reports false. Slots 8
		/// and up always report true.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				IEnumerable<int> exts =
					ExtendersVsAdresSensorMapping.Where(entry => entry.Value.Contains(Number)).Select(entry => entry.Key);
				bool enabled = true;
				if (Number < 8)
				{
					foreach (int ext in exts)
					{
						if ((ConfigProxy.Configuration.EnableExtender & (1 << (ext - 1))) > 0)
						{
							Enabled = false;
							enabled = false;
						}
					}
				}

				return enabled;
			}
		}

		public string Type
		{
			get
			{
                // Slots below 8 are always address modules. Otherwise EnableLind bit Number-8
                // selects the Lind label; for example, Number 20 with the bit set gives suffix 13,
                // which is below 15, so both TM and EM are named.
                return Number < 8 ? Languages.Language.AddressModule + Number.ToString() : ((ConfigProxy.Configuration.EnableLind & (1 << (Number - 8))) > 0 ? (Number - 7 < 15 ? Languages.Language.LindTM + (Number - 7).ToString() + "/" + Languages.Language.LindEM + (Number - 7).ToString() : Languages.Language.LindTM + (Number - 7).ToString()) : Languages.Language.AddressModule + Number.ToString());
			}
			set
			{
				// Both type bits are cleared first so that exactly one of them is set afterwards.
				PeripheralsType type = PeriferalTypes.KeyByValue(value);
				ConfigProxy.Configuration.EnableLind &= ~(1u << (Number - 8));
				ConfigProxy.Configuration.EnableAddressSensors &= ~(1u << (Number - 1));
				if (type == PeripheralsType.LindTM)
				{
					ConfigProxy.Configuration.EnableLind |= (1u << (Number - 8));
					// Reading Group yields a valid group (defaulting to 1), and writing it back
					// sets that group's LindsMask bit.
					Group = Group;
				}
				else
				{
					ConfigProxy.Configuration.EnableAddressSensors |= (1u << (Number - 1));
					ResetLindMaskInAllGroups();
					// 255 is the same no-group value the Group setter stores for an empty group.
					if (Number > 7)
						ConfigProxy.Configuration.LindGroups[Number - 8] = 255;
				}
				CalculateZonesCount();

				OnPropertyChanged("Type");
				OnPropertyChanged("Types");
				OnPropertyChanged("Group");
				OnPropertyChanged("IsChangedType");
				RaiseRefreshed();
			}
		}

		public string OriginalType
		{
			get
			{
                return Number < 8 ? Languages.Language.AddressModule + Number.ToString() : ((ConfigProxyOrig.Configuration.EnableLind & (1 << (Number - 8))) > 0 ? (Number - 7 < 15 ? Languages.Language.LindTM + (Number - 7).ToString() + "/" + Languages.Language.LindEM + (Number - 7).ToString() : Languages.Language.LindTM + (Number - 7).ToString()) : Languages.Language.AddressModule + Number.ToString());
			}
		}

		public bool IsChangedType
		{
			get { return !Type.Equals(OriginalType); }
		}

		public string OriginalGroup
		{
			get
			{
				if (Number < 8)
					return String.Empty;
				// Stored values are zero-based, so 0 displays as "1". Anything outside 0 to 15,
				// such as 255, also displays as "1".
				int gr = ConfigProxyOrig.Configuration.LindGroups[Number - 8] + 1;
				if (gr >= 1 && gr <= 16)
					return gr.ToString();
				return 1.ToString();
			}
		}

		public bool IsChangedGroup
		{
			get { return !Group.Equals(OriginalGroup); }
		}

		/// <summary>
		/// Group ID 
		/// Range : 1 ... 16
		/// </summary>
		public string Group
		{
			// Empty for address-module slots. Otherwise reading normalizes the configuration: the
			// Lind bit is removed from every group's LindsMask and set only in the stored group,
			// and LindGroups is rewritten. A stored 255 gives 256, which is out of range, so group
			// 1 is used and stored as 0.
			get
			{
				if (Number < 8 || Type.Contains(Languages.Language.AddressModule))
					return string.Empty;

				int group = ConfigProxy.Configuration.LindGroups[Number - 8] + 1;
				if (group >= 1 && group <= 16)
				{
					ResetLindMaskInAllGroups();
					SetLindMaskForGroup(group);
					SetLindGroupMaskForGroup(group);
					return group.ToString();
				}
				ResetLindMaskInAllGroups();
				SetLindMaskForGroup(1);
				SetLindGroupMaskForGroup(1);
				return 1.ToString();
			}
			set
			{
				// Any earlier group membership is cleared first. An empty string disables the Lind
				// bit and stores 255. Any other value must parse as an integer; for example, "5"
				// stores 4 and sets bit Number-8 in Groups[4].LindsMask.
				ResetLindMaskInAllGroups();
				if (value == string.Empty)
				{
					ConfigProxy.Configuration.EnableLind &= ~(1u << (Number - 8));
					ConfigProxy.Configuration.LindGroups[Number - 8] = 255;
				}
				else
				{
					int group = int.Parse(value);
					ConfigProxy.Configuration.LindGroups[Number - 8] = (byte) (group - 1);
					ConfigProxy.Configuration.EnableLind |= (1u << (Number - 8));
					SetLindMaskForGroup(group);
				}
				OnPropertyChanged("IsChangedGroup");
			}
		}

		private void SetLindGroupMaskForGroup(int group)
		{
			ConfigProxy.Configuration.LindGroups[Number -8] = (byte)(group-1);
		}

		/// <summary>
		/// Tamper enable uses EnableTamperTAN bit Number, the same indexing as Enabled.
		/// </summary>
		public bool TamperEnableTan
		{
			get { return (ConfigProxy.Configuration.EnableTamperTAN & (1 << Number)) > 0; }
			set
			{
				if (value)
					ConfigProxy.Configuration.EnableTamperTAN |= (1u << Number);
				else
				{
					ConfigProxy.Configuration.EnableTamperTAN &= ~(1u << Number);
				}

				OnPropertyChanged("IsChangedTamperEnableTan");
			}
		}

		public bool OriginalTamperEnableTan
		{
			get { return (ConfigProxyOrig.Configuration.EnableTamperTAN & (1 << Number)) > 0; }
		}

		public bool IsChangedTamperEnableTan
		{
			get { return !TamperEnableTan.Equals(OriginalTamperEnableTan); }
		}

		private void SetLindMaskForGroup(int value)
		{
			ConfigProxy.Configuration.Groups[value - 1].LindsMask |= (1u << (Number - 8));
		}

		public void ResetLindMaskInAllGroups()
		{
			for (int i = 0; i < ConfigProxy.Configuration.Groups.Length; i++)
			{
				ConfigProxy.Configuration.Groups[i].LindsMask &= ~(1u << (Number - 8));
			}
		}

		public bool HaveZones
		{
			get
			{
				return _zones.Count > 0;
			}
		}

		/// <summary>
		/// Covers the three zones tied to this slot, starting at Number*3+6; for example, Number 1
		/// covers zones 9, 10 and 11.
		/// </summary>
		private void CalculateZonesCount()
		{
			_zones.Clear();
			int zoneNumberStart = (Number * 3) + 6;
			for (int zoneNumber = zoneNumberStart; zoneNumber < zoneNumberStart + 3; zoneNumber++)
			{
				// The +1 here and the -1 in the bit test cancel, so the bit tested is the value
				// GetExtenderNumberByZone returns.
				int zoneExtNumber = Lun11M3ConfigurationProxy.GetExtenderNumberByZone(zoneNumber) + 1;
				
				// When that extender is disabled, the zone is removed from every group's
				// ZonesMask. The word and bit positions come from CommonExtension for the
				// zero-based zone number.
				if ((ConfigProxy.Configuration.EnableExtender & (1 << (zoneExtNumber - 1))) == 0)
				{
					foreach (var group in ConfigProxy.Configuration.Groups)
					{
						group.ZonesMask[CommonExtension.zoneOffset32(zoneNumber-1)] &= ~(1u << (CommonExtension.zoneIndex32(zoneNumber - 1)));
					}
				}
			}


			// View models are built only for an enabled slot in address-module mode; otherwise
			// Zones stays empty and HaveZones is false.
			if (!Enabled)
				return;

			if (Type != (Languages.Language.AddressModule + Number.ToString()))
				return;
			for (int zoneNumber = zoneNumberStart; zoneNumber < zoneNumberStart + 3; zoneNumber++)
			{
				_zones.Add(CreateZone(zoneNumber));
			}
		}

		/// <summary>
		/// Zones on these slots offer only normally closed or normally open lines. The normally
		/// closed label is added to the zone's line types if it is missing.
		/// </summary>
		private ZoneViewModel CreateZone(int zoneNumber)
		{
			var zone = new ZoneViewModel(ConfigProxy, zoneNumber, false);

			if (zone._LineTypes.Values.Count(x => x == Languages.Language.LineNormalClose) == 0)
				zone._LineTypes[LineType.NormalClose] = Languages.Language.LineNormalClose;
			zone.Lines = new List<string>(zone._LineTypes.Values.Where(x => x == Languages.Language.LineNormalClose || x == Languages.Language.LineNormalOpen) );

			// Any other current line type is forced to normally closed, in both the working zone
			// and the original configuration's entry for that zone.
			if (zone.Line != Languages.Language.LineNormalOpen && zone.Line != Languages.Language.LineNormalClose)
			{
				zone.Line = Languages.Language.LineNormalClose;
				ConfigProxyOrig.Configuration.Zones[zoneNumber - 1].Line.Type = (byte) (LineType.NormalClose);
			}
			return zone;
		}
	}
}
