/*
 * Two view models that sit over a Lun11M configuration proxy: one for wireless zones and the
 * receiver that serves them, one for output lines. The zones model turns the receiver choice,
 * Rielta network and key, Wi‑Fi and timeout fields into bindable strings and flags, reading and
 * writing the shared configuration object directly. Changing the receiver runs a fixed chain of
 * resets over the zones, and zone count changes unlink terminals and clear Crow video settings
 * before the base class recounts. The outs model rebuilds its list from the outs per unit plus two
 * outs for each enabled extender of the first type, and sets a status image from the configured
 * out types.
 */
namespace NorbeRex.Lun11M.ViewModel
{
    using NorbeRex.Lun11.Extensions;
    using NorbeRex.Lun11.Model;
    using NorbeRex.Lun11.Model.Enums;
    using NorbeRex.Lun11.ViewModel;
    using NorbeRex.SharedResources;
    using NorbeRex.SharedResources.Extensions;
    using Languages;
    using NorbeRex.Lun11M.Helpers;
    using NorbeRex.Lun11M.Model;
    using NorbeRex.Lun11M.Model.Enums;
    using NorbeRex.Lun11M.Properties;
    using WirelesRecieverTypeEnum = NorbeRex.Lun11M.Model.Enums.WirelesRecieverTypeEnum;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Wireless zones view for Lun11M. It filters the zone list by group, keeps the selected zone
    /// in step with child view model events, and applies receiver-specific rules to the
    /// configuration.
    /// </summary>
    public class Lun11MWirelesZonesViewModel : WirelesZonesViewModel
    {
        /// <summary>
        /// Backing field for lstSelectedItem; the filter, Update and child event handlers write it
        /// directly and then raise the change themselves.
        /// </summary>
        private Lun11MWirelesZoneGroupViewModel _lstSelectedItem;

        /// <summary>
        /// Holds the minimum loss timeout found for the current receiver type; both the ReciverType
        /// setter and the MinSensorLossTout getter overwrite it.
        /// </summary>
        private int _MinSensorLossTout;

        /// <summary>
        /// Maps a group filter key to its label; key 0 means all zones, and keys 1 to 16 are groups
        /// stored one lower in the zone's Group field.
        /// </summary>
        private Dictionary<byte, string> _selectGroups;

        /// <summary>
        /// List position of the selected zone, not its zone number, so it differs from the number
        /// whenever a group filter is active.
        /// </summary>
        private int _selectedIndex = 0;

        /// <summary>
        /// Label of the current group filter; Update puts it back to all zones without running the
        /// SelectGroup setter.
        /// </summary>
        private string _numberSelectGroup = Language.All;

        public Lun11MWirelesZonesViewModel(BaseLun11ConfigurationProxy model) : base(model)
        {
            _selectGroups = new Dictionary<byte, string>{
                                        {0, Language.All},
                                        {1, " 1"},
                                        {2, " 2"},
                                        {3, " 3"},
                                        {4, " 4"},
                                        {5, " 5"},
                                        {6, " 6"},
                                        {7, " 7"},
                                        {8, " 8"},
                                        {9, " 9"},
                                        {10, "10"},
                                        {11, "11"},
                                        {12, "12"},
                                        {13, "13"},
                                        {14, "14"},
                                        {15, "15"},
                                        {16, "16"}
                                    };
            // The labels are copied once here, so the combo box list never changes after
            // construction.
            this.SelectGroupsList = new List<string>(this._selectGroups.Values);
        }

        /// <summary>
        /// Filter labels in key order, from all zones to group 16.
        /// </summary>
        public List<string> SelectGroupsList { get; set; }

        public string SelectGroup
        {
            get { return this._numberSelectGroup; }

            set
            {
                this._numberSelectGroup = value;

                // The chosen label is turned back into its group key, so the labels must stay
                // unique for the lookup to find the right key.
                byte group = this._selectGroups.KeyByValue(value);

                //Очистить список
                this.WirelesZones.Clear();

                // WirelesZonesCount is held as a string and must parse as an integer, or int.Parse
                // throws before the list is refilled.
                int count = int.Parse(this.WirelesZonesCount);

                //Выбраны все зоны
                for (byte i = 0; i < count; i++)
                {
                    // Key 0 adds every zone up to the current count, without checking its group.
                    if (group == 0)
                    {
                        this.AddToWirelesZonesList(i);
                    }
                    //Выбрана группа
                    else
                    {
                        // Groups are stored zero-based: choosing label " 3" gives key 3, which
                        // keeps zones whose Group is 2.
                        bool isInGroup = this.ConfigProxy.Configuration.WirelessZones[i].Group == group - 1;
                        if(isInGroup) 
                        {
                            this.AddToWirelesZonesList(i);
                        }
                    }
                }

                //Отобразить первый элемент
                if (this.WirelesZones.Count > 0)
                {
                    // Only the first match is used; the loop breaks at once, and an empty filter
                    // result leaves the earlier selection in place.
                    foreach (WirelesZoneGroupViewModel item in this.WirelesZones)
                    {
                        _lstSelectedItem = (Lun11MWirelesZoneGroupViewModel)item;
                        OnPropertyChanged("lstSelectedItem");
                        break;
                    }
                }

                UpdateBinding(this);
            }
        }

        /// <summary>
        /// The group filter can be used only while at least one wireless zone is counted.
        /// </summary>
        public bool IsEnableSelectGroup
        {
            get
            {
                int count1 = int.Parse(this.WirelesZonesCount);
                return (count1 > 0);
            }

        }



        /// <summary>
        /// Rielta network number as text. Reading it clamps the stored value, changing 0 to 1 and
        /// 255 to 127, so a read can alter the configuration.
        /// </summary>
        public string RieltaNetwork
        {
            get
            {
                if (((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_network == 0) ((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_network = 1;
                if (((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_network == 255) ((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_network = 127;
                return ((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_network.ToString();
            }
            set
            {
                ((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_network = Convert.ToByte(value);
                // Convert.ToByte throws on text that is not a number from 0 to 255, and the
                // configuration stays unchanged in that case.
                OnPropertyChanged("IsChangedRieltaNetwork");
            }
        }

        public bool IsChangedRieltaNetwork
        {
            get
            {
                // Both sides pass through the same clamping, so a stored 0 in both copies compares
                // as "1" against "1" and counts as unchanged.
                return !this.RieltaNetwork.Equals(this.OriginalRieltaNetwork);
            }

        }

        /// <summary>
        /// Network number from the unmodified configuration, clamped the same way as RieltaNetwork;
        /// "1" is returned when no original Lun11 proxy is available.
        /// </summary>
        protected string OriginalRieltaNetwork
        {
            get
            {
                Lun11ConfigurationProxy proxy = this._model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                if (proxy != null && ((Lun11MConfiguration)proxy.Configuration).Rielta_network == 0) ((Lun11MConfiguration)proxy.Configuration).Rielta_network = 1;
                if (proxy != null && ((Lun11MConfiguration)proxy.Configuration).Rielta_network == 255) ((Lun11MConfiguration)proxy.Configuration).Rielta_network = 127;
                return proxy != null ? ((Lun11MConfiguration)proxy.Configuration).Rielta_network.ToString() : "1";
            }
        }

        /// <summary>
        /// Rielta key shown as uppercase hex. Both 0 and 0xFFFF are shown as an empty string.
        /// </summary>
        public string RieltaKey
        {
            get
            {
                ushort num = ((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_key;

                return (num == 0xFFFF || num == 0) ? string.Empty : num.ToString("X");
            }
            // An empty entry stores 0xFFFF. Otherwise the text is parsed as hex into a uint and
            // cut to 16 bits, so "1ABCD" is stored as 0xABCD, and text that is not hex throws.
            set
            {
                ((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_key = (ushort)((string.IsNullOrEmpty(value)) ? 0xFFFF : uint.Parse(value, NumberStyles.AllowHexSpecifier));
                OnPropertyChanged("IsChangedRieltaKey");
            }
        }

        public bool IsChangedRieltaKey
        {
            get
            {
                // The compared strings come from the same formatting, so a key of 0 and a key of
                // 0xFFFF both count as unchanged against each other.
                return !this.RieltaKey.Equals(this.OriginalRieltaKey);
            }

        }

        /// <summary>
        /// Original key formatted the same way as RieltaKey, so the two strings can be compared
        /// directly.
        /// </summary>
        protected string OriginalRieltaKey
        {
            get
            {
                Lun11ConfigurationProxy proxy = this._model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                ushort num = ((Lun11MConfiguration)proxy.Configuration).Rielta_key;

                return (num == 0xFFFF || num == 0) ? string.Empty : num.ToString("X");
            }
        }

        /// <summary>
        /// Current configuration proxy, or null when the model is not a Lun11ConfigurationProxy;
        /// most members here cast its Configuration to Lun11MConfiguration without checking.
        /// </summary>
        private Lun11ConfigurationProxy ConfigProxy
        {
            get { return this._model as Lun11ConfigurationProxy; }
        }

        /// <summary>
        /// Only a stored 0x01 reads as enabled, so the value 255 written by the ReciverType setter
        /// for Rielta reads as false.
        /// </summary>
        public bool RieltaUserConfigEnabled
        {
            get
            {
                return ((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_user_conf_on == 0x01;
            }
            set
            {
                if (value)
                {
                    ((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_user_conf_on = 0x01;
                }
                else
                {
                    ((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_user_conf_on = 0x00;
                }

                this.OnPropertyChanged("IsChangedRieltaUserConfigEnabled");
            }
        }

        /// <summary>
        /// Same test as RieltaUserConfigEnabled, applied to the unmodified configuration so
        /// IsChangedRieltaUserConfigEnabled can compare the two.
        /// </summary>
        public bool OriginalRieltaUserConfigEnabled
        {
            get
            {
                Lun11ConfigurationProxy originalLunConfigurationProxy = this._model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return ((Lun11MConfiguration)originalLunConfigurationProxy.Configuration).Rielta_user_conf_on == 0x01;
            }
        }

        public bool IsChangedRieltaUserConfigEnabled
        {
            get
            {
                return !this.RieltaUserConfigEnabled.Equals(this.OriginalRieltaUserConfigEnabled);
            }

        }

        /// <summary>
        /// Rielta fields are shown only when the stored receiver type is 0x04.
        /// </summary>
        public bool IsRieltaSettings
        {
            get { return this.ConfigProxy.Configuration.WirelessZonesRecieverType == 0x04; }
        }

        /// <summary>
        /// Connection test timeout, accepted from 1 to 1450 for a Roiscok receiver and from 70 to
        /// 1450 otherwise.
        /// </summary>
        public override uint TestTimeoutWrlsConnect
        {
            get { return base.TestTimeoutWrlsConnect; }
            set
            {
                if (base.TestTimeoutWrlsConnect != value)
                {
                    // An out-of-range value is still stored and announced before the throw, so the
                    // binding shows what was entered while reporting the range error.
                    if (value > 1450)
                    {
                        base.TestTimeoutWrlsConnect = value;
                        this.OnPropertyChanged("TestTimeoutWrlsConnect");
                        throw new ArgumentException(Language.ValueMustBeInTheRange + " [1..1450]");
                    }
                    // Reading ReciverType here runs its getter, which can reset the Crow video
                    // settings and raises several change notifications.
                    if (this.ReciverType.Contains(WirelesRecieverTypeEnum.Roiscok.ToString()))
                    {
                        if (value < 1)
                        {
                            base.TestTimeoutWrlsConnect = value;
                            this.OnPropertyChanged("TestTimeoutWrlsConnect");
                            throw new ArgumentException(Language.ValueMustBeInTheRange + " [1..1450]");
                        }
                        base.TestTimeoutWrlsConnect = value;
                        this.OnPropertyChanged("TestTimeoutWrlsConnect");
                    }
                    else
                    {
                        if (value < 70)
                        {
                            base.TestTimeoutWrlsConnect = value;
                            this.OnPropertyChanged("TestTimeoutWrlsConnect");
                            throw new ArgumentException(Language.ValueMustBeInTheRange + " [70..1450]");
                        }
                        base.TestTimeoutWrlsConnect = value;
                        this.OnPropertyChanged("TestTimeoutWrlsConnect");
                    }
                }
            }
        }

        /// <summary>
        /// Ajax columns are shown only for receiver type Ajax_MRR101.
        /// </summary>
        public bool ShowAjaxColumns
        {
            get
            {
                return (this.ConfigProxy.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Ajax_MRR101);
            }
        }

        /// <summary>
        /// Crow columns are shown only for receiver type Crow.
        /// </summary>
        public bool ShowCrowColumns
        {
            get
            {
                return (this.ConfigProxy.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Crow);
            }
        }

        /// <summary>
        /// Display name of the stored receiver type. A missing proxy or an unknown key gives the
        /// unused label.
        /// </summary>
        public override string ReciverType
        {
            get
            {
                string result = string.Empty;
                if (this.ConfigProxy != null)
                    base.WirelesRecieverType.TryGetValue(this.ConfigProxy.Configuration.WirelessZonesRecieverType, out result);

                if (string.IsNullOrEmpty(result))
                    result = Language.WirelesZones_Unused;

                // An Astra name forces the timeout to 70 through the base property.
                if (result == Language.WirelesReciver_Astra) base.TestTimeoutWrlsConnect = 70;

                // For any receiver other than Crow, all 16 Crow video entries are rebuilt with
                // empty zone lists and fixed StateMode bits each time this getter runs.
                if (result != Language.WirelesReciver_Crow)
                {
                    for (int ind = 0; ind < 16; ind++)
                    {
                        ((Lun11MConfiguration)this.ConfigProxy.Configuration).CrowVideoConfiguration[ind] = new Lun11MCrowVideoModel();
                        ((Lun11MConfiguration)this.ConfigProxy.Configuration).CrowVideoConfiguration[ind].cameraEventSettings.zone_num = new byte[4];
                        ((Lun11MConfiguration)this.ConfigProxy.Configuration).CrowVideoConfiguration[ind].StateMode = (byte)CameraEventSettingsHelper.setBitfield(((Lun11MConfiguration)this.ConfigProxy.Configuration).CrowVideoConfiguration[ind].StateMode, 1, 6, 0x3F);
                    }
                }

                // Dependent properties are announced from the getter, so any read of ReciverType
                // refreshes them in the view.
                this.OnPropertyChanged("TestTimeoutWrlsConnect");
                this.OnPropertyChanged("IfNotAstraReciverType");
                this.OnPropertyChanged("IfAstraReciverType");
                this.OnPropertyChanged("IsRieltaSettings");
                this.OnPropertyChanged("ShowAjaxColumns");
                this.OnPropertyChanged("ShowCrowColumns");

                return result;
            }
            set
            {
                try
                {
                    // The display name is turned back into its receiver key, and every reset below
                    // depends on that key.
                    byte curKey = base.WirelesRecieverType.FindKeyByValue(value);
                    if (this.ConfigProxy != null)
                        this.ConfigProxy.Configuration.WirelessZonesRecieverType = curKey;

                    // Занулить, если не Crow
                    if (curKey != 0x07)
                    {
                        // For any receiver other than Crow (0x07), every zone view model drops its
                        // Crow view model.
                        foreach (Lun11MWirelesZoneGroupViewModel vm in base.WirelesZones)
                            vm.CrowVM = null;
                    }

                    // The Rielta network is clamped the same way the getter clamps it, and the
                    // user config flag is set to 255, which RieltaUserConfigEnabled reads as off.
                    if (curKey == 0x04) // Rielta24/1M
                    {
                        if (this.ConfigProxy != null)
                        {
                            if (((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_network == 0) ((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_network = 1;
                            if (((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_network == 255) ((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_network = 127;
                            ((Lun11MConfiguration)this.ConfigProxy.Configuration).Rielta_user_conf_on = 255;
                        }
                    }

                    //Обнулить ID
                    if (curKey != 0x0A) // МРР-101
                    {
                        // Every receiver except 0x0A clears the sensor IDs and zone types of all
                        // counted zones.
                        this.ResetWrlsID();
                    }

                    this.ResetWrlsZoneTypeToUnused(curKey);

                    // With Dozor enabled, Wi‑Fi is turned off and its UART set to 0xFF, which
                    // makes WifiOff true.
                    if (this.ConfigProxy != null && ((Lun11MConfiguration)this.ConfigProxy.Configuration).DozorEnable == 0x01)
                    {
                        ((Lun11MConfiguration)this.ConfigProxy.Configuration).WifiConfig.Enable = 0x00;
                        ((Lun11MConfiguration)this.ConfigProxy.Configuration).WifiConfig.Uart = 0xFF;
                    }

                    // The minimum for the new receiver is written straight to the configuration in
                    // seconds, skipping the range check in TestTimeoutWrlsConnect. Jablotron (8)
                    // gives 45, stored as 2700. A key missing from the table gives 0.
                    this.MinSensorLossToutRulesDictionary.TryGetValue(curKey, out this._MinSensorLossTout);
                    ((Lun11MConfiguration)this.ConfigProxy.Configuration).TestTimeoutWrlsConnect = (uint)(this.MinSensorLossTout * 60);

                    OnPropertyChanged("IsChangedReciverType");

                    // Raised only after all resets have run, so listeners see the finished
                    // configuration.
                    this.RaiseUpdated();
                }
                catch (Exception exc)
                {
                    // The message is logged and the same exception rethrown, so callers still see
                    // the failure, and any steps already done stay done.
                    Debug.Print(exc.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// For each counted zone, sets SensorId to uint.MaxValue. When bit 0x80 of
        /// ZoneTypeAndSilentAndKeyFob is clear, its low seven bits are set, so 0x05 becomes 0x7F.
        /// </summary>
        private void ResetWrlsID()
        {
            int count = int.Parse(this.WirelesZonesCount);
            for (int i = 0; i < count; i++)
            {
                ((Lun11MConfiguration)this.ConfigProxy.Configuration).WirelessZones[i].SensorId = uint.MaxValue;
                //Если сбрасываем ресивер, который не МРР-101, то сбить тип зоны через основной type.
                if ((((Lun11MConfiguration)this.ConfigProxy.Configuration).WirelessZones[i].ZoneTypeAndSilentAndKeyFob & 0x80) == 0) ((Lun11MConfiguration)this.ConfigProxy.Configuration).WirelessZones[i].ZoneTypeAndSilentAndKeyFob |= 0x7F;
                
            }
        }

        /// <summary>
        /// Если тип ресивера не Jablotron, то зоны типа RC-60 становятся неиспользуемыми.
        /// </summary>
        private void ResetWrlsZoneTypeToUnused(byte reciverType)
        {
            //0x08 - Jablotron
            if (reciverType != 0x08)
            {
                //Количество зон на луне.
                int count = int.Parse(this.WirelesZonesCount);
                //Перебор всех зон на луне. Луны 11-м.
                for (int i = 0; i < count; i++)
                {
                    // A missing proxy skips every zone. The reset goes through the zone view
                    // model's Type setter rather than the raw field.
                    if (this.ConfigProxy == null) continue;

                    else
                    {
                        //Создание вьюмодели для отдельной зоны на луне.
                        Lun11MWirelesZoneGroupViewModel wrlViewModel = new Lun11MWirelesZoneGroupViewModel(this._model as Lun11MConfigurationProxy, i);
                        //Если тип зоны RC-60, то меняем тип зоны на неиспользуемый.
                        if (wrlViewModel.Type == Language.RC_60)
                        {
                            wrlViewModel.Type = Language.NotUsed;
                        }
                    }
                }
            }
        }       

        /// <summary>
        /// Fills the receiver display names offered in the selector and the minimum loss timeout
        /// per receiver key, in minutes. Keys 3, 4 and 9 have a minimum but no display name here.
        /// </summary>
        protected override void InitializeWirelesRecieverType()
        {
            base.WirelesRecieverType = new Dictionary<byte, string>();
            base.WirelesRecieverType.Add(0, Language.WirelesZones_Unused);
            base.WirelesRecieverType.Add(1, Language.WirelesReciver_ViSonic);
            base.WirelesRecieverType.Add(2, Language.WirelesReciver_Ajax);
            base.WirelesRecieverType.Add(5, Language.WirelesReciver_Roiscok);
            base.WirelesRecieverType.Add(6, Language.WirelesReciver_R433Visonic);
            base.WirelesRecieverType.Add(7, Language.WirelesReciver_Crow);
            base.WirelesRecieverType.Add(8, Language.WirelesReciver_Р433МJablotron);
            base.WirelesRecieverType.Add(10, Language.WirelesReciver_AjaxMRR101);
            this.MinSensorLossToutRulesDictionary = new Dictionary<byte, int>();
            this.MinSensorLossToutRulesDictionary.Add(1, 70);
            this.MinSensorLossToutRulesDictionary.Add(2, 70);
            this.MinSensorLossToutRulesDictionary.Add(3, 70);
            this.MinSensorLossToutRulesDictionary.Add(4, 10);
            this.MinSensorLossToutRulesDictionary.Add(5, 70);
            this.MinSensorLossToutRulesDictionary.Add(6, 70);
            this.MinSensorLossToutRulesDictionary.Add(7, 10);
            this.MinSensorLossToutRulesDictionary.Add(8, 45);
            this.MinSensorLossToutRulesDictionary.Add(9, 70);
            this.MinSensorLossToutRulesDictionary.Add(10, 25);
        }

        /// <summary>
        /// Receiver key to minimum loss timeout in minutes; the ReciverType setter multiplies the
        /// value by 60.
        /// </summary>
        public Dictionary<byte, int> MinSensorLossToutRulesDictionary { get; set; }

        public bool WifiOff
        {
            // Wi‑Fi counts as off when it is disabled or when its UART is anything other than 0.
            get { return (((Lun11MConfiguration)this.ConfigProxy.Configuration).WifiConfig.Enable == 0x00 || ((Lun11MConfiguration)this.ConfigProxy.Configuration).WifiConfig.Uart != 0x00); }
        }

        public int MinSensorLossTout
        {
            // Read again from the table on each get, so a value assigned through the setter is
            // replaced on the next read, and a receiver with no entry gives 0.
            get 
            {
                this.MinSensorLossToutRulesDictionary.TryGetValue(((Lun11MConfiguration)this.ConfigProxy.Configuration).WirelessZonesRecieverType, out this._MinSensorLossTout);
                return this._MinSensorLossTout;
            }
            set
            {
                this._MinSensorLossTout = value;
            }
        }

        /// <summary>
        /// Both cleanups use the count from before the base recount, so they act on the zones as
        /// they stood when the change arrived.
        /// </summary>
        public override void CalculateWirelesZoneCount()
        {
            this.ResetCrowVideoForUnusedZones();
            this.UnlinkUnusedTerminalZones();
            base.CalculateWirelesZoneCount();
        }

        /// <summary>
        /// Если терминал привязывал к зоне, но кол-во зон уменьшилось - отвязываем терминал.
        /// </summary>
        private void UnlinkUnusedTerminalZones()
        {
            // Each zone is read through a new view model, so the change is written into the
            // configuration itself.
            int count = int.Parse(this.WirelesZonesCount);
            for (int i = 0; i < count; i++)
            {
                Lun11MWirelesZoneGroupViewModel wrlViewModel = new Lun11MWirelesZoneGroupViewModel(this._model as Lun11MConfigurationProxy, i);
                if (wrlViewModel.TerminalZoneNumber != Language.NotUse)
                {
                    // Определить номер терминальной зоны
                    int terminalZone;
                    if (int.TryParse(wrlViewModel.TerminalZoneNumber, out terminalZone))
                    {
                        //Если привязанный терминал не входит в последнюю зону - отмена привязки.
                        if (terminalZone - 145 > count)
                        {
                            wrlViewModel.WirelesZoneID = string.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Crow number to unused for zone indexes from the current count up to 47; a count
        /// of 40 clears zones 40 to 47.
        /// </summary>
        private void ResetCrowVideoForUnusedZones()
        {
            int count = int.Parse(this.WirelesZonesCount);
            for (int i = count; i < 48; i++)
            {
                Lun11MWirelesZoneGroupViewModel wrlViewModel = new Lun11MWirelesZoneGroupViewModel(this._model as Lun11MConfigurationProxy, i);
                wrlViewModel.CrowNumber = Language.NotUse;
            }
        }

        /// <summary>
        /// Each listed zone is wired to both handlers so that Crow or terminal changes recount the
        /// zones and move the selection.
        /// </summary>
        protected override void AddToWirelesZonesList(byte number)
        {
            Lun11MWirelesZoneGroupViewModel wrlViewModel = new Lun11MWirelesZoneGroupViewModel(this._model, number);
            wrlViewModel.OnCrowNumberChanged += OnCrowNumberChangedEvent;
            wrlViewModel.EventTerminalChanged += OnCurrentWrlsZoneTerminalChanged;
            this.WirelesZones.Add(wrlViewModel);
        }

        /// <summary>
        ///  При отвязывании терминала - подсвечивается привязанная к нему зона.
        /// </summary>
        private void OnCurrentWrlsZoneTerminalChanged(Object sender, GenericEventArgs<int> e)
        {
            this.CalculateWirelesZoneCount();

            //Перебор во wrlViewModel
            int i = 0;
            foreach (WirelesZoneGroupViewModel item in this.WirelesZones)
            {
                this._selectedIndex = i;
                _lstSelectedItem = (Lun11MWirelesZoneGroupViewModel)item;
                this.OnPropertyChanged("lstSelectedItem");
                i++;
            }

            _selectedIndex = e.Value;
            this.OnPropertyChanged("ListSelectedIndex");
        }

        /// <summary>
        /// Set only by the view and the handlers; changing it raises no notification by itself.
        /// </summary>
        public int ListSelectedIndex
        {
            get { return this._selectedIndex; }
            set { this._selectedIndex = value; }
        }

        /// <summary>
        /// The setter stores the value without notifying, so code that changes the selection raises
        /// "lstSelectedItem" itself.
        /// </summary>
        public Lun11MWirelesZoneGroupViewModel lstSelectedItem
        {
            get
            {
                return this._lstSelectedItem;
            }
            set
            {
                this._lstSelectedItem = value;
            }
        }

        /// <summary>
        /// After the recount, the zone whose Number equals the event value is selected by its list
        /// position; no selection change happens if it is filtered out.
        /// </summary>
        private void OnCrowNumberChangedEvent(Object sender, GenericEventArgs<int> e)
        {
            this.CalculateWirelesZoneCount();

            int i = 0;
            foreach (WirelesZoneGroupViewModel item in this.WirelesZones)
            {
                if (item.Number == e.Value)
                {
                    this._selectedIndex = i;
                    this._lstSelectedItem = (Lun11MWirelesZoneGroupViewModel)item;
                    this.OnPropertyChanged("lstSelectedItem");
                    this.OnPropertyChanged("ListSelectedIndex");
                    break;
                }
                i++;
            }
        }

        /// <summary>
        /// Resets the filter to all zones, reloads the count from the model and recounts, then
        /// selects the first zone before refreshing bindings and the base class.
        /// </summary>
        public override void Update()
        {
            this._numberSelectGroup = Language.All;
            this.GetWirelessZoneCountFromModel();
            this.CalculateWirelesZoneCount();
            
            //Отобразить первый элемент
            foreach (WirelesZoneGroupViewModel item in this.WirelesZones)
            {
                _lstSelectedItem = (Lun11MWirelesZoneGroupViewModel)item;
                this.OnPropertyChanged("lstSelectedItem");
                break;
            }
        
            UpdateBinding(this);
            base.Update();
        }
    }

    /// <summary>
    /// Outputs view for Lun11M, whose list grows by two outs for each enabled extender of the
    /// Lun11H type.
    /// </summary>
    public class Lun11MOutsViewModel : OutsViewModel
    {
        public Lun11MOutsViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            // Update runs in the constructor, so the list and bindings are ready as soon as the
            // object exists.
            this.Update();
        }

        /// <summary>
        /// A green image when at least one out has a nonzero Type, red when none do or the model is
        /// not a Lun11 proxy.
        /// </summary>
        protected override void ChangeImagePath()
        {
            Lun11ConfigurationProxy proxy = this._model as Lun11ConfigurationProxy;
            if (proxy == null)
            {
                base.ImagePath = "ko-red.png";
                return;
            }

            bool isEnable = false;
            OutConfiguration[] outsCopy = ((Lun11MConfiguration)proxy.Configuration).Outs;
            for (int i = 0; i < outsCopy.Length; i++)
            {
                if (outsCopy[i].Type != 0)
                {
                    isEnable = true;
                    break;
                }
            }

            base.ImagePath = isEnable ? "ok-green.png" : "ko-red.png";
        }

        /// <summary>
        /// Bindings are refreshed before the base Update.
        /// </summary>
        public override void Update()
        {
            this.UpdateBinding(this);
            base.Update();
        }

        /// <summary>
        /// Raised by any out view model when its type changes, so the whole view refreshes.
        /// </summary>
        private void OnTypeChanged(object sender, GenericEventArgs<int> e)
        {
            this.Update();
        }

        /// <summary>
        /// The default list replaces Outs each time, so extender outs are rebuilt from the
        /// configuration on every call.
        /// </summary>
        protected override void CalculateOutsCount()
        {
            this.CreateDefaultListOutViewModel(Properties.Resources.OutsPerLun);

            for (int i = 1; i <= Properties.Resources.MaxExtenders; i++)
            {
                // Extender i owns out indexes i*2+2 and i*2+3: extender 1 gets 4 and 5, extender 2
                // gets 6 and 7.
                int firstIndexForExtender = i * 2 + 2;
                // Bit i−1 of EnableExtender marks extender i as enabled.
                if ((this.Lun11ConfigurationProxy.Configuration.EnableExtender & (1 << (i - 1))) > 0)
                {
                    // Each extender has two type bits. With ExtendersType 0b1001 and i = 2,
                    // shifting by 2 and masking with 0x03 gives 2.
                    uint extenderTypeIndex = ((Lun11MConfiguration)this.Lun11ConfigurationProxy.Configuration).ExtendersType >> ((i - 1) * 2);
                    extenderTypeIndex &= 0x03;
                    // если расширитель Люкс - то добавляем новые ВЫХОДЫ, если синергет 2 группы - удаляем их.
                    string extenderType;
                    // A type code with no entry in the table is treated as Lun11H, so it still
                    // adds its two outs.
                    if (!Lun11MExtenderViewModel.ExtenderTypes.TryGetValue((ExtenderType)extenderTypeIndex, out extenderType))
                        extenderType = Language.ExtenderType_Lun11H;

                    if (extenderType == Language.ExtenderType_Lun11H)
                    {
                        Lun11MOutViewModel outVM_1 = new Lun11MOutViewModel(this._model, firstIndexForExtender);
                        outVM_1.EventTypeChanged += OnTypeChanged;
                        this.Outs.Add(outVM_1);

                        Lun11MOutViewModel outVM_2 = new Lun11MOutViewModel(this._model, firstIndexForExtender + 1);
                        outVM_2.EventTypeChanged += OnTypeChanged;
                        this.Outs.Add(outVM_2);
                    }
                    else
                    {
                        // Asks the list to remove entries matching new view models for this
                        // extender's two indexes.
                        this.Outs.Remove(new Lun11MOutViewModel(this._model, firstIndexForExtender));
                        this.Outs.Remove(new Lun11MOutViewModel(this._model, firstIndexForExtender+1));
                    }
                }
                else
                {
                    this.Outs.Remove(new Lun11MOutViewModel(this._model, firstIndexForExtender));
                    this.Outs.Remove(new Lun11MOutViewModel(this._model, firstIndexForExtender+1));
                }
            }
        }

        /// <summary>
        /// Current proxy as a Lun11 proxy, or null when the model is of another type.
        /// </summary>
        private Lun11ConfigurationProxy Lun11ConfigurationProxy
        {
            get { return this._model as Lun11ConfigurationProxy; }
        }

        /// <summary>
        /// Starts a fresh list of outs 0 to count−1, each wired to OnTypeChanged.
        /// </summary>
        protected override void CreateDefaultListOutViewModel(int count)
        {
            this.Outs = new List<OutViewModel>();

            for (int i = 0; i < count; i++)
            {
                Lun11MOutViewModel outVM = new Lun11MOutViewModel(this._model, i);
                outVM.EventTypeChanged += OnTypeChanged;
                this.Outs.Add(outVM);
            }
        }
    }
}
