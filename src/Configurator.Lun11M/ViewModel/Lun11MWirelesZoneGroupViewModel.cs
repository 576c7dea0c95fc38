/*
 * Edits one wireless zone of the device configuration, identified by Number and stored at index
 * Number - 145 of the configuration arrays, and compares each setting with the original
 * configuration to drive the IsChanged flags. Sensitivity, inversion and zone type are packed into
 * per-zone bytes that the properties decode and rewrite bit by bit. Crow video recorders are
 * linked to a zone through a bit field of their StateMode, and the CrowNumber setter swaps in a
 * new Lun11MCrowVideoViewModel. For the Ajax_MRR101 receiver, the first byte of each SensorId
 * links a zone with its terminal zone, and TerminalZoneNumber writes both ends of that link and
 * then checks the allowed types of the pair.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Helpers;
using NorbeRex.Lun11M.Model;
using NorbeRex.SharedResources;

using Languages;
using WirelesRecieverTypeEnum = NorbeRex.Lun11M.Model.Enums.WirelesRecieverTypeEnum;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MWirelesZoneGroupViewModel : WirelesZoneGroupViewModel
    {
        /// <summary>
        /// Keys are crow video indexes 0..15, each labelled with index + 1, and -1 is the "not
        /// used" entry; FindKeyByValue on a label gives back the index.
        /// </summary>
        private static Dictionary<int, string> _crowVideoNumbersDictionary;
        /// <summary>
        /// Rebuilt by RefreshCrowNumberList on every read of CrowNumbersList, so the list from the
        /// constructor is only a starting value.
        /// </summary>
        private List<string> _crowNumbersList;
        /// <summary>
        /// Holds the crow video view model bound to this zone, or null; the CrowNumber getter
        /// creates it lazily and clears it when no recorder points at this zone.
        /// </summary>
        private Lun11MCrowVideoViewModel _crowVideoViewModel;

        //Словарь чувствительности беспроводных зон
        private static Dictionary<byte, string> _sensivityWlrZonesDictionary;

        /// <summary>
        /// Current configuration; every write made by this class goes through it.
        /// </summary>
        private Lun11ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11ConfigurationProxy; }
        }

        /// <summary>
        /// Unchanged configuration, read only by the Original* properties for comparison.
        /// </summary>
        private Lun11MConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy; }
        }

        public Lun11MWirelesZoneGroupViewModel(BaseLun11ConfigurationProxy model, int number)
            : base(model, number, true)
        {
            _crowNumbersList = new List<string>(_crowVideoNumbersDictionary.Values);
            // The check keeps ActivitySensor from being added twice, since Add would throw on a
            // duplicate key.
            if (!ZoneTypes.ContainsKey(ZoneType.ActivitySensor))
                ZoneTypes.Add(ZoneType.ActivitySensor, Language.RC_60);

            OnPropertyChanged("CrowVM"); 
        }

        static Lun11MWirelesZoneGroupViewModel()
        {
            _crowVideoNumbersDictionary = new Dictionary<int, string>
            {
                {-1, Language.NotUse},
                {0, Language.CrowVideoN + "1"},
                {1, Language.CrowVideoN + "2"},
                {2, Language.CrowVideoN + "3"},
                {3, Language.CrowVideoN + "4"},
                {4, Language.CrowVideoN + "5"},
                {5, Language.CrowVideoN + "6"},
                {6, Language.CrowVideoN + "7"},
                {7, Language.CrowVideoN + "8"},
                {8, Language.CrowVideoN + "9"},
                {9, Language.CrowVideoN + "10"},
                {10, Language.CrowVideoN + "11"},
                {11, Language.CrowVideoN + "12"},
                {12, Language.CrowVideoN + "13"},
                {13, Language.CrowVideoN + "14"},
                {14, Language.CrowVideoN + "15"},
                {15, Language.CrowVideoN + "16"}
            };
            //Список чувствительности беспроводных зон
            _sensivityWlrZonesDictionary = new Dictionary<byte, string>
            {
                {0x00, Language.MinSensivity},
                {0x01, Language.LowSensivity},
                {0x02, Language.MaxSensivity}
            };
        }

        /// <summary>
        /// Builds a fresh list on each read, so callers can't change the shared dictionary through
        /// it.
        /// </summary>
        public List<string> SensivityList
        {
            get
            {
                return new List<string>(_sensivityWlrZonesDictionary.Values);
            }
        }

        public string Sensivity
        {
            get
            {
                string sensString;
                Byte[] sensList = (ConfigProxy.Configuration as Lun11MConfiguration).WLSSensorConfig;
                // WLSSensorConfig holds one byte per zone, indexed like WirelessZones; a byte
                // outside 0..2 or a null array falls through to "0".
                if (sensList != null)
                    if (_sensivityWlrZonesDictionary.TryGetValue(sensList[Number - 145], out sensString))
                    {
                        return sensString;
                    }
                return "0"; // 2017130 @Добавлено из-за того, что свойство возвращает null при определённых условиях
            }
            set
            {
                // Reverse lookup of the label in the dictionary; the byte is written straight into
                // the current configuration.
                byte intValue = _sensivityWlrZonesDictionary.FindKeyByValue(value);
                (ConfigProxy.Configuration as Lun11MConfiguration).WLSSensorConfig[Number - 145] = intValue;
                OnPropertyChanged("IsChangedSensivity");
            }
        }

        /// <summary>
        /// Compares the displayed labels, so two raw bytes that both fall back to "0" count as
        /// unchanged.
        /// </summary>
        public bool IsChangedSensivity
        {
            get
            {
                return !(Sensivity.Equals(OriginalSensivity));
            }
        }

        public string OriginalSensivity
        {
            get
            {
                string sensString;
                // Same decoding as Sensivity, but from the original configuration and without the
                // null check on the array.
                if (_sensivityWlrZonesDictionary.TryGetValue((ConfigProxyOrig.Configuration as Lun11MConfiguration).WLSSensorConfig[Number - 145], out sensString))
                {
                    return sensString;
                }
                return "0";// 2017130 @Добавлено из-за того, что свойство возвращает null при определённых условиях
            }
        }
        //Вкладка Видеорегистраторы

        public Lun11MCrowVideoViewModel CrowVM
        {
            get
            {
                return _crowVideoViewModel;
            }
            set
            {
                // Clearing the binding first disables the old view model and marks its zone as not
                // used, so the recorder is not left linked to this zone.
                if (value == null)
                {
                    if (_crowVideoViewModel != null)
                    {
                        _crowVideoViewModel.Enabled = false;
                        _crowVideoViewModel.WrlsZone = Language.NotUse;
                    }


                }
                _crowVideoViewModel = value;
            }
        }

        /// <summary>
        /// Each read recomputes the list from the current configuration before returning it.
        /// </summary>
        public List<string> CrowNumbersList
        {
            get
            {
                RefreshCrowNumberList();

                return _crowNumbersList;
            }
            private set { _crowNumbersList = value; }
        }

        /// <summary>
        /// Starts from every label and removes each recorder that is linked to some other zone,
        /// leaving "not used", the free recorders and the one linked to this zone.
        /// </summary>
        public void RefreshCrowNumberList()
        {
            _crowNumbersList = new List<string>(_crowVideoNumbersDictionary.Values);
            for (int i = 0; i < 16; i++)
            {
                // Bits 1..6 of StateMode hold the zone offset a recorder is linked to; offset +
                // 145 is the zone Number.
                uint num = CameraEventSettingsHelper.getBitfield((ConfigProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[i].StateMode, 1, 6);
                // Offsets above 47 are past the last wireless zone, so such a recorder counts as
                // free and its label stays in the list.
                if (num > 47 || num < 0) continue;
                // Example: recorder index 2 with offset 5 is linked to zone 150; in the list of
                // zone 150 its label "…3" stays, and every other zone loses it.
                if (145 + num != Number)
                {
                    _crowNumbersList.Remove(Language.CrowVideoN + (i + 1).ToString());
                }
            }
        }

        /// <summary>
        /// Returns the label of the first recorder whose offset points at this zone; the getter
        /// also keeps _crowVideoViewModel in step with the configuration.
        /// </summary>
        public string CrowNumber
        {
            get
            {
                for (int i = 0; i < 16; i++)
                {
                    uint num = CameraEventSettingsHelper.getBitfield((ConfigProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[i].StateMode, 1, 6);
                    if (num > 47 || num < 0) continue;
                    if (145 + num == Number)
                    {
                        // Created only when missing, so repeated reads reuse the same view model.
                        if(_crowVideoViewModel==null)
                            _crowVideoViewModel = new Lun11MCrowVideoViewModel(_model, i, Number);
                        // ++i turns the 0-based index into the 1-based label number.
                        return Language.CrowVideoN + (++i).ToString();
                    }

                }
                // No recorder points at this zone, so any stale view model is dropped here as a
                // side effect of reading.
                _crowVideoViewModel = null;
                return Language.NotUse;
            }
            // The old recorder is disabled first, then a new view model is built for the chosen
            // index; "not used" maps to -1 and leaves no view model.
            set
            {
                if (_crowVideoViewModel != null)
                {
                    _crowVideoViewModel.Enabled = false;
                    _crowVideoViewModel.WrlsZone = Language.NotUse;
                }

                int crowZone = _crowVideoNumbersDictionary.FindKeyByValue(value);
                if (crowZone != -1)
                {
                    _crowVideoViewModel = new Lun11MCrowVideoViewModel(_model, crowZone, Number);
                }
                else
                {
                    _crowVideoViewModel = null;
                }
                OnPropertyChanged("IsChangedCrowNumber");
                // Raised so other zone view models can react to the recorder this zone took.
                if (OnCrowNumberChanged != null)
                {
                    OnCrowNumberChanged(this, new GenericEventArgs<int>(Number));
                }

                OnPropertyChanged("CrowVM");
            }
        }

        public event EventHandler<GenericEventArgs<int>> OnCrowNumberChanged;
        //Вкладка радиоконцентраторы
        public event EventHandler<GenericEventArgs<int>> EventTerminalChanged;

        /// <summary>
        /// True only for the Crow receiver type while DozorEnable is not 1.
        /// </summary>
        public bool IsCrow
        {
            get
            {
                return ConfigProxy.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Crow && (ConfigProxy.Configuration as Lun11MConfiguration).DozorEnable != 1;
            }
        }

        public bool IsChangedCrowNumber
        {
            get
            {
                return !(CrowNumber.Equals(OriginalCrowNumber));
            }
        }

        /// <summary>
        /// Same search as CrowNumber over the original configuration, without touching the view
        /// model.
        /// </summary>
        public string OriginalCrowNumber
        {
            get
            {
                for (int i = 0; i < 16; i++)
                {
                    uint num = CameraEventSettingsHelper.getBitfield((ConfigProxyOrig.Configuration as Lun11MConfiguration).CrowVideoConfiguration[i].StateMode, 1, 6);
                    if (num > 47 || num < 0) continue;
                    if (145 + num == Number)
                    {
                        return Language.CrowVideoN + (++i).ToString();
                    }

                }

                return Language.NotUse;
            }
        }

        public override string WirelesZoneID
        {
            get
            {
                string id = base.WirelesZoneID;
                // With Ajax_MRR101 the first two hex digits carry the terminal link, so they are
                // shown as "00"; for example "03A1B2C3" is displayed as "00A1B2C3".
                if (id != String.Empty && ConfigProxy.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Ajax_MRR101)
                {
                    id = id.Remove(0, 2);
                    id = id.Insert(0, "00");
                    
                }
                return id;
            }
            set
            {
                base.WirelesZoneID = value;
                // TerminalDescription depends on the ID, so the view is told to read it again.
                OnPropertyChanged("TerminalDescription");
            }
        }

        public override string OriginalWirelesZoneID
        {
            get
            {
                return base.OriginalWirelesZoneID;
            }
        }

        /// <summary>
        /// Options for the terminal zone picker: "not used" first, then zone numbers chosen by the
        /// state of this zone's SensorId.
        /// </summary>
        public List<string> TerminalZonesNumbers
        {
            get
            {
                List<string> numbers = new List<string>(new[] { Language.NotUse });
                int intZoneCount = 0;
                // Counts enabled zones from index 0 and stops at the first disabled one, so only
                // the leading run of enabled zones is offered.
                for (int i = 0; i < 48; i++)
                {
                    if (ConfigProxy != null && ConfigProxy.Configuration.EnableWirelesZones != null
                && ConfigProxy.Configuration.EnableWirelesZones.Count() != 0
                && (ConfigProxy.Configuration.EnableWirelesZones[i.zoneOffset16()] & (1 << i.zoneIndex16())) > 0)
                        intZoneCount++;
                    else break;
                }

                if (ConfigProxy != null && ConfigProxy.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Ajax_MRR101)
                {
                    string identifier = GetZoneId(Number - 145);
                    // An empty ID or an "FF" prefix means no terminal is linked, so every free
                    // zone is offered.
                    if (string.IsNullOrEmpty(identifier) || identifier.StartsWith("FF"))
                    {
                        AddFreeTerminalZones(intZoneCount, numbers);
                    }
                    else
                    {
                        // An ID of the form "XX000000" marks this zone as the terminal record of
                        // zone XX; only that zone is offered, so the link can't be moved from
                        // here.
                        if (GetZoneId(Number - 145).EndsWith("000000"))
                            numbers.Add((Int32.Parse(identifier.Substring(0, 2), NumberStyles.AllowHexSpecifier) + 145).ToString());
                        else
                        {
                            // Example: ID "03A1B2C3" puts zone 148 (0x03 + 145) first, then the
                            // free zones.
                            numbers.Add((Int32.Parse(identifier.Substring(0, 2), NumberStyles.AllowHexSpecifier) + 145).ToString());
                            AddFreeTerminalZones(intZoneCount, numbers);
                        }
                    }
                }
                return numbers;
            }
        }

        /// <summary>
        /// A zone is free when it has no sensor ID, is not a key fob and is not this zone.
        /// </summary>
        private void AddFreeTerminalZones(int zonesCount, List<string> zoneNumbers)
        {
            for (int i = 0; i < zonesCount; i++)
            {
                string zoneType = GetZoneType(i);
                if (zoneType == Languages.Language.RadioKeyFob)
                    continue;
                if (ConfigProxy != null)
                {
                    if (i == Number - 145)
                        continue;
                    string identifier = GetZoneId(i);
                    if (string.IsNullOrEmpty(identifier))
                        zoneNumbers.Add((i + 145).ToString());
                }
            }
        }

        private string GetZoneId(int i)
        {
            uint tempNum = ConfigProxy.Configuration.WirelessZones[i].SensorId;
            // uint.MaxValue marks an empty slot and becomes an empty string; other values become
            // eight upper-case hex digits, so 0x0A000000 gives "0A000000".
            string identifier = tempNum == uint.MaxValue ? string.Empty : tempNum.ToString("X8");
            return identifier;
        }

        public string OriginalTerminalZoneNumber
        {
            get { return GetOriginalTerminalZoneNumber(); }
        }

        /// <summary>
        /// Decodes the first ID byte of the original configuration the same way
        /// GetTerminalZoneNumber decodes the current one; "FF" or no ID gives "not used".
        /// </summary>
        protected virtual string GetOriginalTerminalZoneNumber()
        {
            if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Ajax_MRR101)
            {
                uint origId = ConfigProxyOrig.Configuration.WirelessZones[Number - 145].SensorId;
                string tempNum = origId == uint.MaxValue ? string.Empty : origId.ToString("X8");
                if (tempNum != null && (tempNum != null && tempNum.Length > 2 && !tempNum.StartsWith("FF")))
                    return (Int32.Parse(tempNum.Substring(0, 2), NumberStyles.AllowHexSpecifier) + 145).ToString();
            }
            return Language.NotUse;
        }

        public bool IsChangedTerminalZoneNumber
        {
            get
            {
                return !(TerminalZoneNumber.Equals(OriginalTerminalZoneNumber));
            }
        }

        /// <summary>
        /// Setting the value first unlinks the old terminal, then links the chosen zone in both
        /// directions and raises EventTerminalChanged with this zone's index.
        /// </summary>
        public string TerminalZoneNumber
        {
            get
            {
                return GetTerminalZoneNumber();
            }
            set
            {
                //Текущая запись в базе радиоконцентраторов
                string currentIdentifier = GetZoneId(Number - 145);
                // An empty slot is treated as "FFFFFFFF" so Substring(2) below always has six
                // digits to keep.
                if (string.IsNullOrEmpty(currentIdentifier)) currentIdentifier = "FFFFFFFF";
                //Текущий непосредственный радиоконцентратор
                string oldTerminalNumber = GetTerminalZoneNumber();

                        // Must run before the new link is written, because it reads the old
                        // terminal number from the ID that is about to be overwritten.
                        ResetTerminalZoneNumber(currentIdentifier, oldTerminalNumber);

                //Выбран новый непосредственный радиоконцентратор
                if (value != Language.NotUse)
                {
                    // Example: zone 150 (index 5) picks 147, so terminalNumber is 2 and ID
                    // "FF123456" becomes "02123456".
                    int terminalNumber = Int32.Parse(value) - 145;

                    currentIdentifier = terminalNumber.ToString("X2") + currentIdentifier.Substring(2);
                    SetWirelesZoneID(currentIdentifier, Number - 145);

                    //Запись в базу радиоконцентратора для непосредственного определения
                    currentIdentifier = (Number - 145).ToString("X2") + "000000";
                    // The terminal gets the ID "05000000" in that example: this zone's index
                    // followed by zeros.
                    SetWirelesZoneID(currentIdentifier, terminalNumber);
                    // Bit 0x80 is the inverse flag, the same bit the Inverse property reads and
                    // writes.
                    ConfigProxy.Configuration.WirelessZones[terminalNumber].ZoneTypeAndSilentAndKeyFob |= (byte)0x80;
                    // The new pair may now hold type combinations the Types filter doesn't allow,
                    // so they are corrected here.
                    Chech24HourAndKeyFobZone(terminalNumber);
                }
                OnPropertyChanged("OriginalTerminalZoneNumber");

                if (EventTerminalChanged != null)
                    EventTerminalChanged(this, new GenericEventArgs<int>(Number - 145));
            }
        }

        /// <summary>
        /// A terminal that is a key fob is reset; a 24-hour terminal is reset unless this zone is
        /// itself 24-hour or not used; and a key fob on this side becomes not used.
        /// </summary>
        private void Chech24HourAndKeyFobZone(int dependentTerminal)
        {
            if (GetZoneType(dependentTerminal) == Language.RadioKeyFob)
            {
                SetZoneToUnused(dependentTerminal);
            }

            if (Type != Language.Zone24Hour && Type != Language.NotUsed)
            {
                if (GetZoneType(dependentTerminal) == Language.Zone24Hour)
                {
                    SetZoneToUnused(dependentTerminal);
                }
            }
            if (Type == Language.RadioKeyFob)
            {
                // Setting Type to NotUsed passes through the Type setter, which skips the terminal
                // check for NotUsed, so this does not call back into this method.
                Type = Language.NotUsed;
            }
        }

        /// <summary>
        /// Replaces the type byte with 0x0D and keeps only its inverse bit from the old value.
        /// </summary>
        private void SetZoneToUnused(int dependentTerminal)
        {
          Boolean inv = (ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob & (byte)0x80) > 0;
          
          ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob = 0;
          ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob |= 0x0D;
          if (inv) {
            // Восстанавливаем инверсию после обнуления 
            ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob |= 0x80;
          }
          
        }


        protected override void SetZoneType(ZoneType value)
        {
          // Silent is read before the byte is cleared and applied again at the end, so the flag
          // survives the rewrite.
          bool silent = Silent;

          Lun11ConfigurationProxy ConfigProxy = _model as Lun11ConfigurationProxy;
          if (ConfigProxy != null) {
            // The inverse bit is saved here because the byte is zeroed on the next line.
            Boolean inv = (ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob & (byte)0x80) > 0;
            
            ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob &= 0x0;
            // Two types have no code of their own: they are stored as FireAlarm or MedicalAlarm
            // with bit 0x40 set, and GetZoneType maps them back.
            if (value == ZoneType.FireDifferential) {
              value = ZoneType.FireAlarm;
              ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |= (byte)0x40;
            } else if (value == ZoneType.ActivitySensor) {
              value = ZoneType.MedicalAlarm;
              ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |= (byte)0x40;
            } else {
              // Leaves bit 0x40 clear for every other type.
              ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob &= (byte)0xBF;
            }
            
            ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |= (byte)value;
            if (inv) {
                // Восстанавливаем инверсию после обнуления 
              ((Lun11MConfiguration)ConfigProxy.Configuration).WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |= 0x80;
            }

          }

          // A zone that was not silent keeps the silent bits at zero from the clear above.
          if (!silent) return;
            if (ConfigProxy != null) ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |=(byte) ZoneSilentMask.Silent;
        }

        /// <summary>
        /// Does anything only when a terminal is linked: the terminal slot becomes "FFFFFFFF", this
        /// zone's prefix becomes "FF" while its last six digits stay, and the terminal's inverse
        /// bit is set.
        /// </summary>
        private void ResetTerminalZoneNumber(string wirelesZoneID, string oldNumber)
        {
            if (!string.IsNullOrEmpty(wirelesZoneID) && oldNumber != Language.NotUse)
            {
                int terminalNumber = Int32.Parse(oldNumber) - 145;
                SetWirelesZoneID("FFFFFFFF", terminalNumber);
                string id = "FF";
                if (!string.IsNullOrEmpty(wirelesZoneID))
                {
                    // Example: "02123456" becomes "FF123456", so the sensor ID is kept while the
                    // link is removed.
                    id += wirelesZoneID.Substring(2, 6);
                }
                else
                {
                    id = "FFFFFFFF";
                }
                SetWirelesZoneID(id, Number - 145);
                if ((ConfigProxy.Configuration.WirelessZones[terminalNumber].ZoneTypeAndSilentAndKeyFob & (byte)0x80) == 0) ConfigProxy.Configuration.WirelessZones[terminalNumber].ZoneTypeAndSilentAndKeyFob |= (byte)0x80;
            }
        }


        /// <summary>
        /// Decodes a zone's type byte into its display text; the inverse bit is masked off first so
        /// it never changes the type.
        /// </summary>
        protected override string GetZoneType(int number)
        {
            string s;
            // Starts with the InfraredSensor text, which is returned as is when the index is past
            // the end of the zone array.
            ZoneTypes.TryGetValue(ZoneType.InfraredSensor, out s);
            Lun11ConfigurationProxy ConfigProxy = _model as Lun11ConfigurationProxy;
            if (ConfigProxy != null && ConfigProxy.Configuration.WirelessZones.Length > number)
            {
                byte num = (_model as Lun11ConfigurationProxy).Configuration.WirelessZones[number].ZoneTypeAndSilentAndKeyFob;
                if ((num & 0x80) > 0)
                {
                    num &= 0x7F;
                }
                ZoneType zoneType = ZoneType.InfraredSensor;
                // Example: byte 0x85 becomes 0x05 after masking and decodes as type 5; values
                // above 0x1E are checked for the 0x40 marker.
                if (num <= 0x1E)
                    zoneType = (ZoneType)(num & 0x0F);
                else
                {
                    // The 0x40 marker set by SetZoneType turns FireAlarm back into
                    // FireDifferential and MedicalAlarm into ActivitySensor.
                    if ((num & 0x40) != 0)
                    {
                        if ((byte)(num & 0x0F) == (byte)ZoneType.FireAlarm) zoneType = ZoneType.FireDifferential;
                        if ((byte)(num & 0x2F) == (byte)ZoneType.MedicalAlarm) zoneType = ZoneType.ActivitySensor;
                        
                    }
                    else
                    {
                        // Without the marker only the top three bits are kept as the type.
                        zoneType = (ZoneType)(num & 0xE0);
                    }
                }
                ZoneTypes.TryGetValue(zoneType, out s);
               
            }
            return s;
        }

        /// <summary>
        /// Reads the terminal link from the first ID byte of this zone: a hex byte of 03 gives
        /// "148", and an "FF" prefix or an empty ID gives "not used".
        /// </summary>
        private string GetTerminalZoneNumber()
        {
            if (ConfigProxy.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Ajax_MRR101)
            {
                string tempNum = GetZoneId(Number - 145);
                if (tempNum != null && (tempNum != null && tempNum.Length > 2 && !tempNum.StartsWith("FF")))
                    return (Int32.Parse(tempNum.Substring(0, 2), NumberStyles.AllowHexSpecifier) + 145).ToString();
            }

            return Language.NotUse;
        }


        /// <summary>
        /// Reads and writes bit 0x80 of this zone's type byte; the rest of the byte is left as it
        /// is.
        /// </summary>
        public bool Inverse
        {
            get { return ConfigProxy != null && ((ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob & (byte)0x80) > 0); }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |= (byte)0x80;
                }
                else
                {
                    ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob &= (byte)0x7F;
                }
                OnPropertyChanged("IsChangedInverse");
            }
        }

        public bool OriginalInverse
        {
            get { return ConfigProxyOrig != null && ((ConfigProxyOrig.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob & (byte)0x80) > 0); }
            // Empty setter, so binding to this property can't change the original configuration.
            set { }
        }

        /// <summary>
        /// Filters the base type list for this zone from its terminal link and receiver type; the
        /// setter replaces the whole list.
        /// </summary>
        public override List<string> Types
        {
            get
            {
                string identifier = GetZoneId(Number - 145);
                List<string> list = _types;
                // A zone in a terminal pair can't be a key fob.
                if (TerminalZoneNumber != Language.NotUse && ConfigProxy.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Ajax_MRR101)
                {
                    list = list.Where(x => x != Language.RadioKeyFob).ToList();
                }
                // IsInverseEnabled holds for the terminal side of a pair, whose first ID byte
                // names the linked zone; 24-hour is offered only if that zone is 24-hour.
                if (IsInverseEnabled && ConfigProxy.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Ajax_MRR101)
                {
                    list = list.Where(x => x != Language.RadioKeyFob).ToList();
                    Int32 number = Int32.Parse(identifier.Substring(0, 2), NumberStyles.AllowHexSpecifier);
                    if (GetZoneType(number) != Language.Zone24Hour)
                        list = list.Where(x => x != Language.Zone24Hour).ToList();
                }
                // RC_60 is offered only when the receiver type matches Language.Jablotron.
                if (ConfigProxy.Configuration.WirelessZonesRecieverType != Language.Jablotron)
                {
                    list = list.Where(x => x != Language.RC_60).ToList();
                }

                return list;
            }

            set
            {
                _types = value;
            }
        }

        public override string Type
        {
            get { return base.Type; }
            set
            {
                base.Type = value;
                if (value != Language.Zone24Hour && value != Language.NotUsed)
                {
                    // After a type change the zone named by TerminalZoneNumber is checked again,
                    // so it can't keep a type that no longer fits its pair.
                    if (TerminalZoneNumber != Language.NotUse) Chech24HourAndKeyFobZone(int.Parse(TerminalZoneNumber) - 145);
                }

                // Raised on every type change, whatever the value, with the zone index rather than
                // its Number.
                if (EventTerminalChanged != null) EventTerminalChanged(this, new GenericEventArgs<int>(Number - 145));
            }
        }
 
        /// <summary>
        /// False for key fobs; otherwise true only with Ajax_MRR101 when the zone has no ID or an
        /// ID that is not a terminal record ("XX000000").
        /// </summary>
        public bool IsTerminalEnabled
        {
            get
            {
                string currentIdentifier = GetZoneId(Number - 145);
                string currentTerminalNumber = GetZoneType(Number - 145);
                if (currentTerminalNumber == Language.RadioKeyFob)
                    return false;
                else
                    return ConfigProxy.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Ajax_MRR101 && (string.IsNullOrEmpty(currentIdentifier) || currentIdentifier.Length > 2 && !currentIdentifier.EndsWith("000000"));
            }
        }

        /// <summary>
        /// True when this zone is linked but can't pick a terminal itself, which is the case for
        /// the terminal side of a pair.
        /// </summary>
        public bool IsInverseEnabled
        {
            get
            {
                return !IsTerminalEnabled && TerminalZoneNumber != Language.NotUse;
            }
        }

        public bool TerminalDescription
        {
            get
            {
                string tempNum = GetZoneId(Number - 145);
                // True when this zone holds a terminal record, an ID ending in "000000" under
                // Ajax_MRR101.
                return ConfigProxy.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Ajax_MRR101 && tempNum.Length > 2 && tempNum.EndsWith("000000");
            }
        }

        /// <summary>
        /// Compares the inverse bit of the current and original type bytes for this zone.
        /// </summary>
        public bool IsChangedInverse
        {
            get
            {
                return !(Inverse.Equals(OriginalInverse));
            }
        }
    }
}
