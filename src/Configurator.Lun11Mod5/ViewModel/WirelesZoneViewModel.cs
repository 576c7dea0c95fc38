/*
 * Exposes one wireless zone of a device configuration for editing. Each property reads and writes
 * bits straight in the live configuration behind the proxy, and a matching Original property reads
 * the original configuration so the IsChanged flags can compare the two. Per-zone arrays of 48
 * entries are indexed by Number minus 145, while zone-wide bit masks and SMS texts use Number
 * minus 1. Zone type, silent, extended and inverse flags share one byte, group membership is
 * mirrored into per-group zone masks, and sensor IDs are encoded differently per receiver type.
 * The static ZoneTypes labels are rewritten by the constructor and GetZoneType for every instance,
 * and the ID, terminal and repeater setters raise events so neighbouring zones can refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using Languages;

namespace NorbeRex.Lun11Mod5.ViewModel
{ 
    /// <summary>
    /// Класс, управляющий беспроводной зоной устройства
    /// </summary>
    public class WirelesZoneViewModel : DecoratorViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Словарь, определяющий названия типов зон
        /// </summary>
        public static readonly Dictionary <ZoneType, string> ZoneTypes = new Dictionary <ZoneType, string> {
            { ZoneType.Unused, Language.NotUsed }, 
            { ZoneType.Alarm24, Language.ZoneAlarm }, 
            { ZoneType.Normal24, Language.Zone24Hour }, 
            { ZoneType.Delayed, Language.ZoneDelayed }, 
            { ZoneType.ThroughPassage, Language.ZonePassage }, 
            { ZoneType.Fire24, Language.ZoneFire }, 
            { ZoneType.StayAtHome24, Language.ZoneStayAtHome }, 
            { ZoneType.RepeaterSH, Language.RepeaterSH}, 
            { ZoneType.RadioKeyFob, Language.RadioKeyFob}, 
            {ZoneType.DelayedOrAlarm, Language.ThroughPassageOrAlarm}, 
            { ZoneType.RC60, Language.RC_60 }, 
            { ZoneType.ArmingTroughPassage, Language.ArmingTroughPassage }, 
            { ZoneType.Repeater, Language.Repeater1 }, 
            { ZoneType.Keypad, Language.ZoneKeyboard }
        };

        /// <summary>
        /// Прокси-класс для конфигурации устройства
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxy { get { return _model as Lun11m5ConfigurationProxy; } }

        /// <summary>
        /// Прокси-класс для конфигурации устройства
        /// </summary>
        private Lun11m5ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy; } }

        #region Поля
       
        /// <summary>
        /// Типы зон
        /// </summary>
        private List <string> _types;

        /// <summary>
        /// Словарь, определяющий названия уровней чувствительности
        /// </summary>
        private static readonly Dictionary <byte, string> _sensivityWlrZonesDictionary = new Dictionary <byte, string> {
            { 0, Language.MinSensivity }, 
            {1, Language.LowSensivity}, 
            {2, Language.MaxSensivity}
        };

        /// <summary>
        /// Хранение Rkf-R
        /// </summary>
        private string Rkf_R;
 
        /// <summary>
        /// Количество ЗБ-зон
        /// </summary>
        private const byte MaxWirelesZone = 31;

        /// <summary>
        /// Занятые ID брелоков и датчиков
        /// </summary>
        private List<int> _lstBuzy;

        /// <summary>
        /// Список номеров зон
        /// </summary>
        private List<string> _zoneNumbers;

        /// <summary>
        /// Введённый ID датчика
        /// </summary>
        private string _tmpId = string.Empty;
        
        #endregion
        #region Конструктор

        /// <summary>
        /// Конструктор вин модели для беспроводных зон
        /// </summary>
        /// <param name="model">Конфигурация LUN 11M5</param>
        /// <param name="number">Номер зоны БЗ</param>
        public WirelesZoneViewModel(BaseLun11m5ConfigurationProxy model, int number) : base(model)
        {
            // Converts the zero-based wireless index into the zone number used across the device:
            // index 0 gives 145, index 2 gives 147. Every per-zone array access below recovers the
            // index as Number - 145, so the two must stay in step.
            Number = number + 145;
            // Shows the one-based position followed by the device zone number, for example index 2
            // gives "3 (147)"; the repeater lists build entries in the same format so they can be
            // matched against each other.
            NumberTxt = string.Format("{0} ({1})", number + 1, Number);
            var conf = ConfigProxy.Configuration;
            // An absent or empty zone table is replaced by 48 slots, the count every loop in this
            // class iterates over, so later indexing by Number - 145 does not run off the end.
            if (conf != null && 
                (conf.WirelessZones == null || conf.WirelessZones.Count() == 0))
                conf.WirelessZones = new WirelesZones[48];
            // Three 16-bit words give 48 enable bits, one per wireless zone, read through
            // zoneOffset16 and zoneIndex16 in the zone-number lists.
            if (conf != null && 
               (conf.EnableWirelesZones == null || conf.EnableWirelesZones.Count() == 0))
                conf.EnableWirelesZones = new ushort[3];

            // The getter yields an empty string only when the stored SensorId is uint.MaxValue or
            // the table is unavailable, so this assignment rewrites the no-sensor marker and
            // raises the ID notifications and EventIdChanged.
            if (String.IsNullOrEmpty(WirelesZoneID))
                WirelesZoneID = String.Empty;

            // ZoneTypes is static, so these relabelings change the texts seen by every zone view
            // model, and the filters in Types compare against whichever label was written last.
            if (conf != null && conf.WirelessZonesRecieverType == 7)
            {
                // Trim strips only leading and trailing '1', '4', '-' and space characters from
                // the repeater text, not characters inside it.
                string answer = Language.Repeater1.Trim(new [] { '1', '4', '-', ' ' }) + "-FW";
                ZoneTypes[ZoneType.RadioKeyFob] = Language.RadioKeyFob + "/" + answer;
                ZoneTypes[ZoneType.Keypad] = Language.ZoneKeyboard;
                // Rkf_R keeps the exact key-fob label currently in ZoneTypes so Types,
                // IsTerminalEnabled and the terminal checks can recognise key-fob zones by their
                // displayed text.
                Rkf_R = Language.RadioKeyFob + "/" + answer;
                
            }
            else if (conf != null && conf.WirelessZonesRecieverType == 15)
            {
                // On receiver type 15 only the keypad label is extended and Rkf_R is left as it
                // is; GetZoneType can set it later when it decodes a zone without the 0x40 flag.
                ZoneTypes[ZoneType.RadioKeyFob] = Language.RadioKeyFob;
                ZoneTypes[ZoneType.Keypad] = Language.ZoneKeyboard + "/" + Language.ReaderLunAir;
            }
            else
            {
                ZoneTypes[ZoneType.RadioKeyFob] = Language.RadioKeyFob;
                ZoneTypes[ZoneType.Keypad] = Language.ZoneKeyboard;
              
                // For any receiver type other than 7 and 15 the key-fob label is plain, so Rkf_R
                // is reset to match it.
                if (Rkf_R != Language.RadioKeyFob)
                    Rkf_R = Language.RadioKeyFob;
            }
            // Update must run after the relabeling above because it copies the current ZoneTypes
            // texts into the base list that Types filters.
            Update();
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Номер зоны
        /// </summary>
        public int Number { get; set; }
        
        /// <summary>
        /// Номер зоны в формате 'Порядковый номер (Номер зоны)'
        /// </summary>
        public string NumberTxt { get; set; }

        /// <summary>
        /// Список чувствительности 
        /// </summary>
        public List<string> SensivityList { get{return new List<string>(_sensivityWlrZonesDictionary.Values);}}

        /// <summary>
        /// Типы зон
        /// </summary>
        public List<string> Types
        {
            // Starts from the full label list copied by Update and removes entries one filter at a
            // time. Every filter matches display text, so a relabeled entry is removed only by the
            // filter that compares against its current text. Example: on receiver type 8 with a
            // normal group, the repeater, keypad and RepeaterSH entries are dropped and RC-60
            // stays.
            get
            {
                byte recieverType = ConfigProxy.Configuration.WirelessZonesRecieverType;

                // The filters produce new lists through Where and ToList, so _types itself is
                // never shortened by a read.
                List<string> tmpzone = _types;

                // On receiver type 10, a zone already linked to a terminal loses the key-fob
                // choice.
                if (TerminalZoneNumber != Language.NotUse && recieverType == 10) //удаляем типы доступные при 10 типе ресивера, если проставлен номер терминала
                {
                    tmpzone = tmpzone.Where(x => x != Rkf_R).ToList();  
                }
                // IsInverseEnabled is true when this zone is not offered terminal binding but has
                // a terminal number, and on receiver type 10 that state also removes the fire-zone
                // choice.
                if (IsInverseEnabled && recieverType == 10) //удаляем типы недоступные при 10 типе ресивера, если доступно инверсное питание
                {
                    tmpzone = tmpzone.Where(x => x != Rkf_R).ToList();
                    tmpzone = tmpzone.Where(x => x != Language.ZoneFire).ToList();
                }
                if (recieverType != 8) //если не рикодчу то вырезаем rk-60
                    tmpzone = tmpzone.Where(x => x != Language.RC_60).ToList();

                // Reading Group here runs its getter, which clamps the stored group and rewrites
                // the group masks. When that group's type is 4, only the not-used entry survives.
                if (ConfigProxy.Configuration.Groups[Group - 1].GroupType == 4)
                    tmpzone = tmpzone.Where(x => x == (Language.NotUsed)).ToList();
                // The repeater entry is kept only for receiver types 9, 11, 12, 13, 14 and 15, the
                // same set that IsRepeaterEnabled and the repeater lists accept.
                if (!(recieverType == 15 || recieverType == 11 || recieverType == 9 || recieverType == 13 || recieverType == 14 || recieverType == 12))
                    tmpzone = tmpzone.Where(x => x != Language.Repeater1).ToList();

                // The keypad entry survives only on receiver types 7, 12, 14 and 15. On type 15
                // its label carries a suffix, so it no longer equals the plain keypad text and is
                // not removed here either.
                if (!(recieverType == 15 || recieverType == 7 || recieverType == 12 || recieverType == 14))
                    tmpzone = tmpzone.Where(x => x != Language.ZoneKeyboard).ToList();

                if (recieverType != 7)
                    tmpzone = tmpzone.Where(x => x != Language.RepeaterSH).ToList();
              
                return tmpzone;
            }

            // Replaces the unfiltered base list; Update is the only caller in this class.
            set => _types = value;
        }

        /// <summary>
        /// Признак доступности выбора типа зоны
        /// </summary> 
        public bool EnabledType
        {
            // Reading GetZoneType refreshes the key-fob label and Rkf_R as a side effect; the
            // result is always true.
            get
            {
                GetZoneType(Number - 145);
                return true;
            }
        }

        /// <summary>
        /// Установить GID
        /// </summary>
        /// <param name="value">Значение</param>
        /// <param name="zoneNumber">Номер зоны</param>
        private void SetWirelesZoneId(string value, int zoneNumber)
        {
            // Writes the raw 32-bit sensor ID for any zone index, not only this one; the terminal
            // code uses it to edit the paired zone.
            if (ConfigProxy != null)
            {
                // num starts at uint.MaxValue, so a null or empty value stores the no-sensor
                // marker that every getter turns back into an empty string.
                uint num = uint.MaxValue;
                // The text is read as hexadecimal, so "0A001234" becomes 0x0A001234. Non-hex text
                // or more than eight digits fails TryParse, and the method returns without
                // touching the zone.
                if (!string.IsNullOrEmpty(value) && !uint.TryParse(value, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out num))
                    return;
                ConfigProxy.Configuration.WirelessZones[zoneNumber].SensorId = num;
            }
        }

        /// <summary>
        /// GID
        /// </summary>
        public string WirelesZoneID
        {
            get
            {
                // When the proxy is missing or the table is empty the getter answers with an empty
                // string instead of indexing.
                if (ConfigProxy != null && ConfigProxy.Configuration.WirelessZones != null && (ConfigProxy.Configuration.WirelessZones.Count() != 0))
                {
                    var id = ConfigProxy.Configuration.WirelessZones[Number - 145].SensorId;
                    // On receiver type 10 the high byte holds the paired terminal zone index, so
                    // it is masked off for display. Example: 0x05ABCDEF shows as "00ABCDEF".
                    if (ConfigProxy.Configuration.WirelessZonesRecieverType == 10 && id != uint.MaxValue)
                        id &= 0x00FFFFFF;
                    // X8 pads to eight hex digits, so any stored ID other than the marker yields
                    // exactly eight characters, the length that the terminal code's Substring
                    // calls rely on.
                    var txt = id == uint.MaxValue ? string.Empty : id.ToString("X8");
                    return txt;
                }
                return string.Empty;
            }

            set
            {
                // The write, the two notifications and the event are bundled and run at once in
                // this order, so listeners see the new SensorId when EventIdChanged fires with the
                // zone index.
                Action removeSensorId = () =>
                {
                    SetWirelesZoneId(value, Number - 145);
                    OnPropertyChanged("IsChangedWirelesZoneID");
                    // TerminalDescription depends on the raw ID, so it must refresh whenever the
                    // ID changes.
                    OnPropertyChanged("TerminalDescription");
                    EventIdChanged?.Invoke(this, new GenericEventArgs<int>(Number - 145));
                };

                removeSensorId();
            }
        }

        /// <summary>
        /// Оригинальный GID
        /// </summary>
        public string OriginalWirelesZoneID
        {
            get
            {
                // Decodes the original configuration with per-receiver rules: masked hex on type
                // 10, reordered decimal on type 7, full hex otherwise, and empty for the no-sensor
                // marker.
                var config = ConfigProxyOrig.Configuration;
                if (config != null && config.WirelessZones != null && 
                    (config.WirelessZones.Count() != 0))
                {
                    var txt = string.Empty;
                    var sID = config.WirelessZones[Number - 145].SensorId;
                    if (sID != uint.MaxValue)
                    {
                        if (config.WirelessZonesRecieverType == 10)
                        {
                            // Same 24-bit masking as WirelesZoneID so the two strings compare
                            // equally when the sensor part is unchanged.
                            sID &= 0x00FFFFFF;
                            txt = sID.ToString("X8");
                        }
                        else if (config.WirelessZonesRecieverType == 7)
                        {
                           
                            // On receiver type 7 the stored value keeps a slot number in its low
                            // byte and the ID bytes reversed above it. BitConverter gives the
                            // little-endian bytes, and bytes 3, 2 and 1 are placed as the new low,
                            // middle and high bytes with the slot dropped. Example: 0x12345607
                            // gives bytes 07 56 34 12, rebuilt as 0x00563412, shown as "5649426".
                            var arr = BitConverter.GetBytes(sID);
                            byte[] numArr = new byte[4];
                            numArr[0] = arr[3];
                            numArr[1] = arr[2];
                            numArr[2] = arr[1];
                            numArr[3] = 0;
                            txt = BitConverter.ToUInt32(numArr, 0).ToString();
                        }
                        else
                            txt = sID.ToString("X8");
                    }
                    return txt;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// GID изменен
        /// </summary>
        public bool IsChangedWirelesZoneID => !WirelesZoneID.Equals(OriginalWirelesZoneID);

        
            /// <summary>
            /// Validation for data binding covers only two column names, and every other name,
            /// including the empty string used by Error, yields null. Both checks read SensorId as
            /// stored, not the typed text, so they see what the setters last wrote.
            /// </summary>
            public string this[string columnName]
            {

                get
                {
                    if (ConfigProxy == null)
                        return null;

                    var config = ConfigProxy.Configuration;
                    int wirelessNumber = Number - 145;
                    if (columnName == "NewWirelesZoneID")
                    {
                        if (config.WirelessZonesRecieverType == 7)
                        {
                            // An empty entry has no error, because the setter already stores the
                            // no-sensor marker for it.
                            if (NewWirelesZoneID.Length == 0)
                            {
                                return null;
                            }
                            // _lstBuzy is filled by the NewWirelesZoneID setter. More than 31
                            // entries means no slot number from 0 to 31 was available, so the
                            // value was not written.
                            if (_lstBuzy != null && _lstBuzy.Count > 31)
                            {
                                return Language.CrowSupport32;
                            }
                            try
                            {
                                // The typed ID is decimal on this receiver type. It must lie
                                // between 1 and 16777214, which is 0xFFFFFE, so it fits the three
                                // ID bytes. Letters give the character error and a value too big
                                // for uint gives the range error.
                                uint newWirelesZoneID = uint.Parse(NewWirelesZoneID);
                                if (newWirelesZoneID < 1 || newWirelesZoneID > 16777214)
                                {
                                    return Language.EnterNumberRange;
                                }
                            }
                            catch (FormatException)
                            {
                                return Language.InvalidCharactersAllowedNum;
                            }
                            catch (OverflowException)
                            {
                                return Language.EnterNumberRange;
                            }
                            // Masking off the low slot byte leaves the encoded device ID, so two
                            // zones holding the same ID in different slots still count as
                            // duplicates.
                            uint deviceId = config.WirelessZones[wirelessNumber].SensorId & 0xFFFFFF00;
                            for (int i = 0; i < 48; i++)
                            {
                                if (i == wirelessNumber)
                                    continue;
                                // A low byte of 0xFF marks a zone without a placed device, and
                                // that includes the uint.MaxValue marker, so empty zones never
                                // clash.
                                if ((config.WirelessZones[i].SensorId & 0xFF) == 0xFF)
                                    continue;
                                // Any other zone with the same upper 24 bits is reported as a
                                // duplicate. Example: 0x12345600 and 0x12345603 clash.
                                if ((config.WirelessZones[i].SensorId & 0xFFFFFF00) == deviceId)
                                {
                                    return Language.DevIdExists;
                                }
                            }
                        }
                    }
                    if (columnName == "WirelesZoneID")
                    {
                        // On receiver type 15 the whole 32-bit value must be unique among zones
                        // that hold an ID.
                        if (config.WirelessZonesRecieverType == 15)
                        {
                            uint sensorId = config.WirelessZones[wirelessNumber].SensorId;
                            for (int i = 0; i < 48; i++)
                            {
                                if (i == wirelessNumber)
                                    continue;
                                if (config.WirelessZones[i].SensorId == uint.MaxValue)
                                    continue;
                                if (config.WirelessZones[i].SensorId == sensorId)
                                {
                                    return Language.DevIdExists;
                                }
                            }
                        }
                    }
                    return null;

                }

            }

            /// <summary>
            /// Ошибка
            /// </summary>
            public string Error => this[String.Empty];
        

        /// <summary>
        /// Событие изменения ID датчика
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> EventIdChanged;
    
        /// <summary>
        /// Новый GID
        /// </summary>
        public string NewWirelesZoneID
        {
            get
            {
                // Turns the stored value back into the decimal text shown for receiver type 7. On
                // other receiver types it simply echoes the last typed text in _tmpId.
                var config = ConfigProxy.Configuration;
                try
                {
                    // When the setter could not place the ID because all slots were busy, the
                    // typed text is echoed so the validation message sits next to what the user
                    // entered.
                    if (_lstBuzy != null && _lstBuzy.Count > 31)
                        return _tmpId;

                    if (ConfigProxy != null && config.WirelessZones != null && (config.WirelessZones.Count() != 0))
                    {
                        string txt = _tmpId;
                        var sID = config.WirelessZones[Number - 145].SensorId;

                        if (config.WirelessZonesRecieverType == 7)
                        {
                            if (sID != uint.MaxValue)
                            {
                                // A typed value above the range is echoed instead of the stored
                                // one so the range error stays visible. Non-numeric text throws
                                // here and ends in the catch, which also returns the typed text.
                                if (_tmpId.Length > 0 && uint.Parse(_tmpId) > 16777214)
                                {
                                    return _tmpId;
                                }
                              
                                // Same byte reordering as OriginalWirelesZoneID, so typing 5649426
                                // reads back as "5649426" after the setter's encoding.
                                var arr = BitConverter.GetBytes(sID);
                                byte[] numArr = new byte[4];
                                numArr[0] = arr[3];
                                numArr[1] = arr[2];
                                numArr[2] = arr[1];
                                numArr[3] = 0;
                                txt = BitConverter.ToUInt32(numArr, 0).ToString();
                            }
                        }
                       
                        // For receivers other than 7, or a zone holding the no-sensor marker, txt
                        // is still the typed text.
                        return txt;
                    }
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                {
                }
                return _tmpId;
            }

            set
            {
                 // The typed text is stored before any parsing so the getter can echo invalid
                 // input.
                 _tmpId = value;
                 int wirelessNumber = Number - 145;
                var config = ConfigProxy.Configuration;
               
                if (config.WirelessZonesRecieverType == 7)
                {
                    try
                    {
                        // The busy list is rebuilt on every assignment. It stays empty unless a
                        // new slot has to be searched, so the write condition below passes in the
                        // other cases.
                        _lstBuzy = new List<int>();
                        if (String.IsNullOrEmpty(value))
                        {
                            // An empty entry removes the device by writing the no-sensor marker.
                            config.WirelessZones[wirelessNumber].SensorId = uint.MaxValue;
                        }
                        else if (uint.Parse(value) <= 16777214)
                        {
                            // Values above 16777214 are ignored here and only the validation
                            // reports them. Non-numeric text throws, is caught below, and leaves
                            // the configuration unchanged.
                            var arr = BitConverter.GetBytes(uint.Parse(value));
                            byte[] newNumArr = new byte[4];

                            // Zones with bit 0x20 of the type byte use their own zone index as
                            // slot number and take no part in the free-slot search.
                            if ((config.WirelessZones[wirelessNumber].ZoneTypeAndSilentAndKeyFob & 0x20) == 0x20)  //если брелок то ставим номер по реальному
                            {
                                newNumArr[0] = (byte)wirelessNumber;
                            }
                            else if ((config.WirelessZones[wirelessNumber].SensorId & 0xff) == 0xff)  //проверяем не стоит ли на этой зоне девайс, если да то оставляем тот же номер
                            {
                                // This zone has no slot yet, so the slots of every other placed
                                // device are collected. Zones flagged with 0x20 are left out, and
                                // so is this zone, because its low byte is 0xFF. The list counts
                                // entries, not distinct slots, so two zones on one slot count
                                // twice.
                                for (int i = 0; i < 48; i++)
                                {
                                    if ((config.WirelessZones[i].SensorId & 0xff) == 0xff)  //если это терминал не проверяем его
                                    {
                                        continue;
                                    }
                                    int idNumber = (int)config.WirelessZones[i].SensorId & 0xff; //получаем порковый номер зоны если номер занят заносим в список
                                    if ((config.WirelessZones[i].ZoneTypeAndSilentAndKeyFob & 0x20) == 0)
                                    {
                                        _lstBuzy.Add(idNumber);
                                    }


                                }
                                // With nothing collected, slot 0 is used.
                                if (_lstBuzy.Count == 0)    //ставим свободный номер если такого нет то 0
                                    newNumArr[0] = 0;
                                else
                                {
                                    // Takes the lowest number from 0 to 31 not in the list.
                                    // Example: busy 0, 1 and 3 gives slot 2. If all 32 are taken
                                    // the loop ends without a pick and the count check below
                                    // blocks the write.
                                    for (int i = 0; i < 32; i++)
                                    {
                                        if (_lstBuzy.Contains(i))
                                            continue;
                                        newNumArr[0] = (byte)i;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // A zone that already holds a slot keeps it, so editing the ID
                                // does not renumber the device.
                                newNumArr[0] = (byte)((config.WirelessZones[wirelessNumber].SensorId) & 0xff);  //типа если здесь уже есть то оставляем тот же
                            }

                            // The three low ID bytes go into bytes 3, 2 and 1 in reverse order,
                            // above the slot byte. Example: 5649426 is 0x563412, stored as
                            // 0x123456 followed by the slot byte.
                            newNumArr[3] = arr[0]; //с третьего байта записываем сами id
                            newNumArr[2] = arr[1];
                            newNumArr[1] = arr[2];
                            if (_lstBuzy.Count <= 31)  //если все номера заняты, то не записываем
                                config.WirelessZones[wirelessNumber].SensorId = BitConverter.ToUInt32(newNumArr, 0);
                        }
                         
                  

                    }
                    catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                    {
                    }

                }

                // Notifications and EventIdChanged fire on every assignment, even on receivers
                // where nothing was written.
                OnPropertyChanged("IsChangedNewWirelesZoneID");
                OnPropertyChanged("NewWirelesZoneID");
                EventIdChanged?.Invoke(this, new GenericEventArgs<int>(wirelessNumber));
            }
        }   

        /// <summary>
        /// Оригинальный GID
        /// </summary>
        public string OriginalNewWirelesZoneID
        {
            get
            {
                // Decodes the original receiver type 7 value the same way as NewWirelesZoneID;
                // every other receiver type and the no-sensor marker give an empty string.
                var config = ConfigProxyOrig.Configuration;
                if (ConfigProxyOrig != null && config.WirelessZones != null && 
                    (config.WirelessZones.Count() != 0))
                {
                    var txt = string.Empty;
                    var sID = config.WirelessZones[Number - 145].SensorId;
                    if (config.WirelessZonesRecieverType == 7)
                    {
                        if (sID != uint.MaxValue)
                        {
                            var arr = BitConverter.GetBytes(sID);
                            byte[] numArr = new byte[4];
                            numArr[0] = arr[3];
                            numArr[1] = arr[2];
                            numArr[2] = arr[1];
                            numArr[3] = 0;

                            txt = BitConverter.ToUInt32(numArr, 0).ToString();
                        }
                    }
                    return txt;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Новый GID изменен
        /// </summary>
        public bool IsChangedNewWirelesZoneID => !NewWirelesZoneID.Equals(OriginalNewWirelesZoneID);

        /// <summary>
        /// Игнорирование тампера на уже поставленных на охрану объектах
        /// </summary>
        public bool ArmReadyBypass
        {
            get
            {
                if (ConfigProxy != null)
                {
                    // The arm-ready bypass flags form a zone-wide bit mask. Wireless zones sit at
                    // position Number - 1, that is 144 plus the wireless index, split into word
                    // and bit by zoneOffset32 and zoneIndex32.
                    return (ConfigProxy.Configuration.ArmReadyBypassZoneMask
                           [(Number - 1).zoneOffset32()] &
                       1 << (Number - 1).zoneIndex32()) != 0;
                }
                return false;
            }
            set
            {
                // Only this zone's bit is set or cleared; the other bits in the shared word stay
                // as they are.
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.ArmReadyBypassZoneMask
                            [(Number - 1).zoneOffset32()] |=
                            ((uint)1 << (Number - 1).zoneIndex32());
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.ArmReadyBypassZoneMask
                            [(Number - 1).zoneOffset32()] &=
                            ~((uint)1 << (Number - 1).zoneIndex32());
                }
                OnPropertyChanged("IsChangedArmReadyBypass");
            }
        }

        /// <summary>
        /// Признак изменения поля IsArmReadyBypass
        /// </summary>
        public bool IsChangedArmReadyBypass =>
            ConfigProxy != null && !(ConfigProxy.Configuration.ArmReadyBypassZoneMask
                [(Number - 1).zoneOffset32()]).Equals(
                    ConfigProxyOrig.Configuration.ArmReadyBypassZoneMask[(Number - 1).zoneOffset32()]);

        /// <summary>
        /// Set only by GetIsArmReadyByPass, so it reflects the zone type most recently read or
        /// assigned.
        /// </summary>
        public bool IsArmReadyBypass { get; private set; }

        /// <summary>
        /// Признак возможности взятия на охрану без наличия в зоне датчика охраны – типа зон «Питание» и «Задержка»
        /// </summary>
        private void GetIsArmReadyByPass(string zoneType)
        {
            // Only delayed and through-passage zones may keep a bypass. For any other type the
            // stored bypass bit is cleared, while for these two types the user's setting is left
            // alone.
            IsArmReadyBypass = zoneType ==  Language.ZoneDelayed || zoneType == Language.ZonePassage;
            if (IsArmReadyBypass) return;
            ArmReadyBypass = IsArmReadyBypass;
            OnPropertyChanged("ArmReadyBypass");
        }

        /// <summary>
        /// Set by the Type getter: false for fire zones, true otherwise.
        /// </summary>
        public bool IsEnabledSilent { get; set; }

        /// <summary>
        /// Тип зоны
        /// </summary> 
        public string Type
        {
            get
            {
                // Reading the type also changes the configuration: it may clear the arm-ready
                // bypass bit, and for a fire zone it clears the silent bit, so any read keeps
                // those rules enforced.
                var zoneType = GetZoneType(Number - 145);

                GetIsArmReadyByPass(zoneType);
                OnPropertyChanged("IsArmReadyBypass");
                if (zoneType == Language.ZoneFire)
                {
                    Silent = false;
                    OnPropertyChanged("Silent");
                    IsEnabledSilent = false;
                }
                else
                    IsEnabledSilent = true;
                OnPropertyChanged("IsEnabledSilent");
                return zoneType;
            }

            set
            {

                // A null selection is treated as not used so the reverse lookup below gets a known
                // label.
                if (value is null) value = Language.NotUsed;
                var zoneType = ZoneTypes.KeyByValue(value);
                // The order matters. SetZoneType rewrites the type byte and keeps the silent bit,
                // then SetSilentIfAlarm24 sets silent to true only for 24-hour alarm zones, so
                // changing to any other type ends up clearing silent.
                SetZoneType(zoneType);
                SetSilentIfAlarm24(zoneType);
                // Assigning Group its own value runs the setter, which re-registers the zone in
                // its group mask or removes it according to the new type. The group-type 4 branch
                // is skipped because old and new values are equal.
                Group = Group;
                // A not-used zone is removed from every group mask.
                UpdateZonesMaskIfTypeUnused(zoneType);
                GetIsArmReadyByPass(value);
                OnPropertyChanged("IsArmReadyBypass");
                OnPropertyChanged("IsChangedType");
                if (value != Language.Zone24Hour && value != Language.NotUsed)
                {
                    // A zone with a terminal link re-checks its paired zone. TerminalZoneNumber
                    // holds a device number such as "150", so subtracting 145 gives index 5.
                    if (TerminalZoneNumber != Language.NotUse)
                        Chech24HourAndKeyFobZone(Int32.Parse(TerminalZoneNumber) - 145);
                }

                // Listeners receive the string "OnEventZoneType" as sender, not this view model,
                // and the zone index as argument.
                EventTerminalChanged?.Invoke("OnEventZoneType", new GenericEventArgs<int>(Number - 145));
            }
        }

        /// <summary>
        /// Оригинальный тип зоны
        /// </summary>
        public string OriginalType
        {
            get
            {
                // Starts from the not-used label so that a negative result from the bounds check
                // falls back to it.
                ZoneTypes.TryGetValue(ZoneType.Unused, out var zoneType);
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessZones.Length > Number - 145)
                {
                    var type = ZoneType.Unused;
                    var sz = ConfigProxyOrig.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob;
                    // Drops the inverse bit 0x80 before decoding, so inverse has no effect on the
                    // type.
                    if ((sz & 128) > 0) sz &= 127;
                    // Bytes up to 30 are plain types taken from the low nibble, which also
                    // discards the silent bit 0x10. Example: 0x93 becomes 0x13, then type 3.
                    if (sz <= 30) //основные типы зон
                    {
                        type = (ZoneType)(byte)(sz & 0xF);
                        if (ConfigProxyOrig.Configuration.WirelessZonesRecieverType == 7)
                        {
                            // On receiver type 7 a stored repeater is shown as the RepeaterSH
                            // entry, the reverse of what SetZoneType does when writing.
                            if (type == ZoneType.Repeater)
                            {
                                type = ZoneType.RepeaterSH;
                            }
                        }
                    }

                    else //дополнительные типы зон
                    {
                        // Bit 0x40 marks the extended types, tested in sequence: low nibble 2, low
                        // nibble 0 with bit 0x20, then low nibble 3. A byte matching none stays
                        // not used. Example: 0x60 decodes as RC-60.
                        if ((sz & 64) != 0)
                        {
                            if ((byte)(sz & 0xF) == 0x02)
                                type = ZoneType.DelayedOrAlarm;
                            if ((byte)(sz & 0x2F) == 0x20)
                                type = ZoneType.RC60;
                            if ((byte)(sz & 0xF) == 0x03)
                                type = ZoneType.ArmingTroughPassage;
                        }
                        else
                            type = (ZoneType)(byte)(sz & (~0x1F));
                    }
                    // TryGetValue sets zoneType to null when the decoded value has no label, so
                    // this getter can return null.
                    ZoneTypes.TryGetValue(type, out zoneType);
                }
                return zoneType;
            }
        }

        /// <summary>
        /// Тип зоны изменен
        /// </summary>
        public bool IsChangedType => !Type.Equals(OriginalType);

        /// <summary>
        /// Беззвучная зона
        /// </summary>
        public bool Silent
        {
            get
            {
                // Bit 0x10 of the type byte holds the silent flag.
                return ConfigProxy != null &&
                    (ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob & 0x10) > 0;
            }

            set
            {
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |= 0x10;
                }
                else
                {
                    // 0xEF clears only bit 0x10 and keeps the type, extended and inverse bits.
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob &= 0xEF;
                }
                OnPropertyChanged("IsChangedSilent");
            }
        }

        /// <summary>
        /// Оригинальная беззвучная зона
        /// </summary>
        public bool OriginalSilent
        {
            get
            {
                return ConfigProxyOrig != null &&
                    (ConfigProxyOrig.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob & 0x10) > 0;
            }
        }

        /// <summary>
        /// Беззвучная изменена
        /// </summary>
        public bool IsChangedSilent => !Silent.Equals(OriginalSilent);
        
        /// <summary>
        /// Группа
        /// </summary>
        public byte Group
        {
            get
            {
                // Groups are stored zero-based, and a stored value above 15 is written back as 15,
                // so reading can change the configuration.
                if (ConfigProxy != null && ConfigProxy.Configuration.WirelessZones[Number - 145].Group > 15)
                    ConfigProxy.Configuration.WirelessZones[Number - 145].Group = 15;

                if (ConfigProxy != null)
                {
                    // Reading the group also re-syncs the group masks. The zone is marked in its
                    // group only when its type is used and the first enable word is non-zero,
                    // otherwise it is removed from every group. This calls the Type getter with
                    // its own side effects.
                    if (ZoneTypes.KeyByValue(Type) != ZoneType.Unused && ConfigProxy.Configuration.EnableWirelesZones[0] > 0)
                        UpdateZoneMask(ConfigProxy.Configuration.WirelessZones[Number - 145].Group+1);
                    else
                        UpdateZoneMask(-1);
                    // Returns the one-based group from 1 to 16.
                    return (byte)(ConfigProxy.Configuration.WirelessZones[Number - 145].Group + 1);
                }
                return 0;
            }

            set
            {
                // Values outside 1 to 16 are ignored without notification.
                if ((value > 0) && (value <= 16))
                {
                    // The previous group is read before the write, so the later comparison can
                    // tell whether the group really changed.
                    var old = Group;
                
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.WirelessZones[Number - 145].Group = (byte)(value - 1);
                    OnPropertyChanged("IsChangedGroup");

                if (ZoneTypes.KeyByValue(Type) != ZoneType.Unused)
                    UpdateZoneMask(value);
                else
                    UpdateZoneMask(-1);

                    if (old != value)
                    {
                    // Moving into a group of type 4 overwrites the whole type byte with 0x0D,
                    // which also drops the silent and inverse bits.
                    if (ConfigProxy.Configuration.Groups[value-1].GroupType == 4) //если тип шлюозовой группы
                    {
                        ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob = 0x0D;   //выставляем тип незадействованная зона
                    
                    }
                        // Types depends on the group's type, so the selectable list must be
                        // refreshed.
                        OnPropertyChanged("Types");
                   
                    }
                }
            }
        }   

        /// <summary>
        /// Оригинальная группа
        /// </summary>
        public byte OriginalGroup
        {
            get
            {
                // Clamps the original configuration in the same way as Group, so even this read
                // can write to the original data.
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessZones[Number - 145].Group > 15)
                    ConfigProxyOrig.Configuration.WirelessZones[Number - 145].Group = 15;
                if (ConfigProxyOrig != null)
                    return (byte) (ConfigProxyOrig.Configuration.WirelessZones[Number - 145].Group + 1);
                return 0;
            }
        }

        /// <summary>
        /// Группа изменена
        /// </summary>
        public bool IsChangedGroup => !Group.Equals(OriginalGroup);

        /// <summary>
        /// Чувствительность
        /// </summary> 
        public string Sensivity
        {
            get
            {
                string txt;
                // Sensitivity is one byte per wireless zone. Values 0, 1 and 2 map to the three
                // labels, and any other value or a missing list yields the literal "0".
                var list = ConfigProxy.Configuration.WLSSensorConfig;
                if (list != null &&
                    _sensivityWlrZonesDictionary.TryGetValue(list[Number - 145], out txt))
                {
                    return txt;
                }
                return "0";
            }

            set
            {
                // Maps the chosen label back to its byte through KeyByValue before storing it.
                var val = _sensivityWlrZonesDictionary.KeyByValue(value);
                ConfigProxy.Configuration.WLSSensorConfig[Number - 145] = val;
                OnPropertyChanged("IsChangedSensivity");
            }
        }

        /// <summary>
        /// Оригинальная чувствительность
        /// </summary>
        public string OriginalSensivity
        {
            get
            {
                string txt;
                if (_sensivityWlrZonesDictionary.TryGetValue(ConfigProxyOrig.Configuration.WLSSensorConfig[Number - 145],
                    out txt))
                {
                    return txt;
                }
                return "0";
            }
        }

        /// <summary>
        /// Чувствительность изменена
        /// </summary>
        public bool IsChangedSensivity => !Sensivity.Equals(OriginalSensivity);

        /// <summary>
        /// Текст SMS тревоги
        /// </summary>
        public string TextSms
        {
            get
            {
                // SMS texts are indexed by zone-wide number Number - 1, not by wireless index. A
                // null text becomes empty so the IsChanged comparison does not call Equals on
                // null.
                var txt = ConfigProxy.Configuration.ZoneSms[Number - 1].txt;
                return txt ?? String.Empty;
            }

            set
            {
                ConfigProxy.Configuration.ZoneSms[Number - 1].txt = value;
                OnPropertyChanged("IsChangedTextSms");
            }
        }

        /// <summary>
        /// Оригинальный текст SMS тревоги
        /// </summary>
        public string OriginalTextSms
        {
            get
            {
                var txt = ConfigProxyOrig.Configuration.ZoneSms[Number-1].txt;
                return txt ?? String.Empty;
            }
        }

        /// <summary>
        /// Текст SMS тревоги изменен
        /// </summary>
        public bool IsChangedTextSms => !TextSms.Equals(OriginalTextSms);

        /// <summary>
        /// Звонок в дверь
        /// </summary>
        public bool DoorBell
        {
            get
            {
                // The array stores doorbell disabled, so the getter is true when the bit is clear.
                // The shift is done in 64 bits and the result is compared to zero.
                int index32 = (Number - 1).zoneIndex32();
                int offset = (Number - 1).zoneOffset32();
                return ConfigProxy != null &&
                    (((ulong)ConfigProxy.Configuration.doorBellDisabled[offset] & ((ulong)1 << index32)) <= 0);
            }

            set
            {
                int index32 = (Number - 1).zoneIndex32();
                int offset = (Number - 1).zoneOffset32();

                // Enabling clears the disabled bit and disabling sets it, the inverse of the
                // property's meaning.
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.doorBellDisabled[offset] &=
                            (uint)~((ulong)1 << index32);
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.doorBellDisabled[offset] |=
                            (uint)((ulong)1 << index32);
                }

                OnPropertyChanged("IsChangedDoorBell");
            }
        }

        /// <summary>
        /// Оригинальный звонок в дверь
        /// </summary>
        public bool OriginalDoorBell
        {
            get
            {
                int index32 = (Number - 1).zoneIndex32();
                int offset = (Number - 1).zoneOffset32();
                // Same test on the original configuration, using a 32-bit shift.
                return ((ConfigProxyOrig.Configuration.doorBellDisabled[offset] & ((uint)1 << index32))) <= 0;
            }
        }

        /// <summary>
        /// Звонок в дверь изменен
        /// </summary>
        public bool IsChangedDoorBell => !DoorBell.Equals(OriginalDoorBell);

        /// <summary>
        /// Возвращает тип зоны по её номеру
        /// </summary>
        /// <param name="number">Номер зоны</param>
        /// <returns>Тип зоны</returns>
        public string GetZoneType(int number)
        {
            // Decodes a zone's type byte into its label in the same way as OriginalType, but
            // against the live configuration and for any index. A negative index or one past the
            // end of the table returns the not-used label.
            ZoneTypes.TryGetValue(ZoneType.Unused, out var zoneType);
            if (number < 0) return zoneType;
            var config = ConfigProxy.Configuration;
                
            if (ConfigProxy != null && config.WirelessZones.Length > number)
            {
                var type = ZoneType.Unused;
                var sz = config.WirelessZones[number].ZoneTypeAndSilentAndKeyFob;
                // Clears the inverse bit so an inverse zone decodes to the same type.
                if ((sz & 128) > 0) sz &= 127;
                if (sz <= 30) //основные типы зон
                {
                    type = (ZoneType)(byte)(sz & 0xF);
                    if (config.WirelessZonesRecieverType == 7)
                    {
                        if (type == ZoneType.Repeater)
                        {
                            type = ZoneType.RepeaterSH;
                        }
                    }
                }

                else //дополнительные типы зон
                {
                    if ((sz & 64) != 0)
                    {
                        if ((byte)(sz & 0xF) == 0x02)
                            type = ZoneType.DelayedOrAlarm;
                        if ((byte)(sz & 0x2F) == 0x20)
                            type = ZoneType.RC60;
                        if ((byte)(sz & 0xF) == 0x03)
                            type = ZoneType.ArmingTroughPassage;
                    }
                    else
                    {
                        // Without bit 0x40 only bit 0x20 survives the mask, so the result is the
                        // enum value 0x20 or 0.
                        type = (ZoneType)(byte)(sz & (~0x1F));

                        // Decoding such a zone also rewrites the shared key-fob label and Rkf_R
                        // for the current receiver type, matching what the constructor does.
                        if (config.WirelessZonesRecieverType == 7)
                        {
                            var answer  = Language.Repeater1.Trim(new [] { '1', '4', '-', ' ' }) + "-FW";
                            ZoneTypes[ZoneType.RadioKeyFob] = Language.RadioKeyFob + "/" + answer;
                            Rkf_R = Language.RadioKeyFob + "/" + answer;
                        }
                        else
                        {
                            ZoneTypes[ZoneType.RadioKeyFob] = Language.RadioKeyFob;
                            Rkf_R = Language.RadioKeyFob;
                        }
                    }
                }
                // An enum value with no label gives null, which callers such as IsRepeaterEnabled
                // turn into an empty string.
                ZoneTypes.TryGetValue(type, out zoneType);
                
                return zoneType;
            }
            return zoneType;
        }
        
        /// <summary>
        /// Сброс зонной маски, если тип неиспользуемая зона
        /// </summary>
        private void UpdateZonesMaskIfTypeUnused(ZoneType zoneType)
        {
            if (zoneType == ZoneType.Unused)
                UpdateZoneMask(-1);
        }

        /// <summary>
        /// Событие тревоги сработавшей беззвучной зоны
        /// </summary>
        private void SetSilentIfAlarm24(ZoneType zoneType)
        {
            // Runs after SetZoneType in the Type setter and overrides the silent bit it restored.
            Silent = (zoneType == ZoneType.Alarm24);
            OnPropertyChanged("Silent");
        }

        /// <summary>
        /// Установка типа зоны
        /// </summary>
        /// <param name="value">Тип зоны</param>
        private void SetZoneType(ZoneType value)
        {
            // Silent and inverse are captured before the byte is cleared, because clearing erases
            // both.
            var silent = Silent;

            var config = ConfigProxy.Configuration;
            if (ConfigProxy != null)
            {
                bool inverse = (config.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob & 0x80) > 0;
                config.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob &= 0x00; //очистить все биты байта
                // Extended types are stored as their base type plus flag 0x40. DelayedOrAlarm
                // becomes Delayed, ArmingTroughPassage becomes ThroughPassage, RC-60 becomes
                // RadioKeyFob, and RepeaterSH is stored as a plain repeater. GetZoneType reverses
                // this.
                if (value == ZoneType.DelayedOrAlarm)
                {
                    value = ZoneType.Delayed;
                    config.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |= 0x40; //проставить 6-й бит
                }
                else if (value == ZoneType.ArmingTroughPassage)
                {
                    value = ZoneType.ThroughPassage;
                    config.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |= 0x40; //проставить 6-й бит
                }
                else if (value == ZoneType.RC60)
                {
                    value = ZoneType.RadioKeyFob;
                    config.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |= 0x40; //проставить 6-й бит
                }
                else if (value == ZoneType.RepeaterSH)
                {
                    value = ZoneType.Repeater;
                    config.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob &= 0xBF; //сбросить 6-й бит
                }
                else
                {
                    config.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob &= 0xBF; //сбросить 6-й бит
                }
               
                 // The enum value is ORed into the cleared byte, so its numeric value becomes the
                 // stored type bits.
                 config.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |= (byte)value;
                if (inverse) //если было инверсно то ставим 
                {
                    config.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |= 0x80;
                }
                
            }
            // Puts back the silent bit captured before clearing. The Type setter then replaces it
            // through SetSilentIfAlarm24.
            if (!silent)
                return;
            if (ConfigProxy != null)
                 config.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |= 0x10;
        }

        /// <summary>
        /// Обновление маски принадлежности к группе
        /// </summary>
        /// <param name="value"></param>
        private void UpdateZoneMask(int value)
        {
            // First removes the zone's bit from every group mask, so the zone belongs to at most
            // one group afterwards.
            if (ConfigProxy != null)
            {
                foreach (var group in ConfigProxy.Configuration.Groups)
                {
                    group.ZonesMask[(Number - 1).zoneOffset32()] &=(~((uint) 1 << (Number - 1).zoneIndex32()));
                }
            }
            // Negative values only remove the zone; 1 to 16 then marks group value - 1.
            if (value < 0 || value > 16) return;
            if (ConfigProxy != null)
                ConfigProxy.Configuration.Groups[value - 1].ZonesMask[(Number - 1).zoneOffset32()] |= ((uint) 1 << (Number - 1).zoneIndex32());
        }

        /// <summary>
        /// Обновить
        /// </summary>
        public override void Update()
        {
            // Rebuilds the base type list from the current labels, re-syncs group membership from
            // the stored type and group, and then hands this instance to the base UpdateBinding.
            Types = new List<string>(ZoneTypes.Values);
            UpdateZoneMask(ZoneTypes.KeyByValue(Type) != ZoneType.Unused ? Group : -1);
            UpdateBinding(this);
        }

        /// <summary>
        /// Returns the raw eight-digit hex ID without the receiver type 10 masking, because the
        /// terminal logic needs the high byte; the no-sensor marker gives an empty string.
        /// </summary>
        private string GetZoneId(int i)
        {
            var id = ConfigProxy.Configuration.WirelessZones[i].SensorId;

                var txt = id == uint.MaxValue ? string.Empty : id.ToString("X8");
                return txt;
        }

        /// <summary>
        /// Признак, нужно ли вывести сообщение, описывающее, как именно работать с терминалами
        /// </summary>
        public bool TerminalDescription
        {
            get
            {
                var id = GetZoneId(Number - 145);
                // A zone whose ID ends in six zeros carries only the owner index in its high byte,
                // the form the TerminalZoneNumber setter writes into a bound terminal. Example:
                // "05000000" is true on receiver type 10.
                return (ConfigProxy.Configuration.WirelessZonesRecieverType == 10 &&
                        id.Length > 2 && id.EndsWith("000000"));
            }
        }

        /// <summary>
        /// Признак инверсного питания
        /// </summary>
        public bool Inverse
        {
            get
            {
                // Bit 0x80 of the type byte holds inverse. SetZoneType and SetZoneToUnused keep
                // it, while the group-type 4 assignment in Group drops it.
                return ConfigProxy != null && (ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob & 0x80) > 0;
            }

            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob |= 0x80;
                }
                else
                {
                    ConfigProxy.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob &= 0x7F;
                }
                OnPropertyChanged("IsChangedInverse");
            }
        }

        /// <summary>
        /// Оригинальный признак инверсного питания
        /// </summary>
        public bool OriginalInverse
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.WirelessZones[Number - 145].ZoneTypeAndSilentAndKeyFob & 0x80) > 0;
            }
        }

        /// <summary>
        /// Признак доступности отзеркаливания повторителей для установки инверсного питания
        /// </summary>
        public bool IsInverseEnabled => !IsTerminalEnabled && 
                                        TerminalZoneNumber != Language.NotUse;

        /// <summary>
        /// Признак инверсного питания изменен
        /// </summary>
        public bool IsChangedInverse => !Inverse.Equals(OriginalInverse);

        /// <summary>
        /// Returns false when any of the 48 retranslator entries points at this zone, that is when
        /// another zone uses it as its repeater.
        /// </summary>
        private bool IsActive(byte zone)
        {
            for (int i = 0; i < 48; i++)
            {
                //если в инексе zone есть id зоны, то она не может быть терминалом.
                
                var zoneId = ConfigProxy.Configuration.WirelessZoneRetranslatorId[i];
                if (zoneId == zone)
                    return false;
            }
            return true;
        }
        
        /// <summary>
        /// Follows retranslator links from the given zone. Reaching 255 within six hops is valid,
        /// while six hops without reaching 255, including a loop, fails. Example: zone 3 links to 9
        /// and 9 to 255, so it ends after one hop with true.
        /// </summary>
        private bool ValidateLenChain(byte zone)
        {
            for (int i = 0; i < 6; )
            {
                byte dependentZone = ConfigProxy.Configuration.WirelessZoneRetranslatorId[zone]; //retransl[9]=5 (зону 5 отзеркалит зона 9)
                if (dependentZone != 255) 
                {
                    i++;
                    zone = dependentZone;
                }                
                else //цепочка кончилась. выше не на что не ссылается (найден отзесркаливающий)
                {
                   return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The repeater choice exists only on receiver types 9, 11, 12, 13, 14 and 15. Whenever the
        /// choice is refused for a key fob or a repeater zone, the zone's own repeater link is
        /// reset to 255, so reading this property can change the configuration.
        /// </summary>
        public bool IsRepeaterEnabled
        {
            get
            {
                var numb = ConfigProxy.Configuration.WirelessZonesRecieverType;

                if (numb == 11 || numb == 9 || numb == 13 || numb == 14 || numb == 12 || numb == 15)
                {

                    var zoneTypeStr = GetZoneType(Number - 145) ?? "";
                    if (numb == 15) // LUN-AIR
                    {
                        if (zoneTypeStr == Language.RadioKeyFob)  //Если это БКО
                        {
                            ConfigProxy.Configuration.WirelessZoneRetranslatorId[Number - 145] = 255;
                           
                            return false;  //невозможен выбор
                        }
                        // On type 15 a zone may pick a repeater only if no other zone already
                        // relays through it.
                        return IsActive((byte)(Number - 145)); //доступен выбор если это не повторитель 
                    }

                    if (zoneTypeStr != Language.Repeater1) return true; //доступен выбор если это не повторитель
                    ConfigProxy.Configuration.WirelessZoneRetranslatorId[Number - 145] = 255;
                }  
                return false; //если повторитель значит недоступен выбор
            }
        }

        /// <summary>
        /// Builds the list of repeater zones offered for this zone and stores it in _zoneNumbers.
        /// This is the only place that list is filled, and RepeaterZoneNumber looks up its value in
        /// it, so this property must be read first.
        /// </summary>
        public List<string> RepeaterZonesNumbers
        {
            get
            {
                _zoneNumbers = new List<string> {Language.NotUse};

                int countZonesEnabled = 0;
                // Counts enabled zones from index 0 and stops at the first disabled one. Example:
                // enable bits for zones 0 to 4 set and bit 5 clear gives 5, and an enabled zone 7
                // is not counted.
                for (int i = 0; i < 48; i++)
                {
                    if (ConfigProxy.Configuration.EnableWirelesZones != null && (ConfigProxy.Configuration.EnableWirelesZones.Count() != 0)
                    && (ConfigProxy.Configuration.EnableWirelesZones[i.zoneOffset16()] & (1 << i.zoneIndex16())) > 0)
                    {
                        countZonesEnabled++;
                    }
                    else
                    {
                        break; //т.к. зоны активны по нарастающей
                    }
                }
                var typeId = ConfigProxy.Configuration.WirelessZonesRecieverType;
  

                if (typeId == 11 || typeId == 9 || typeId == 13 || typeId == 14 || typeId == 12 || typeId == 15)
                {
                    //ищем доступные номера повторителей и заносим в список
                    for (int i = 0; i < countZonesEnabled; i++)
                    {
                        // Only zones whose label equals the plain repeater text are offered, in
                        // the same "position (number)" format as NumberTxt.
                        string zoneType = GetZoneType(i) ?? "";
                        if (zoneType != Language.Repeater1)
                            continue;
                        var tmpNum = string.Format("{0} ({1})", i + 1, i + 145);
                        int number = Number - 145; //текущая зона
                        string zoneTypeCurrent = GetZoneType(number) ?? "";
                        // By this point the zone is a repeater, so this check only keeps a
                        // repeater zone from offering itself.
                        if (number == i && zoneTypeCurrent == Language.Repeater1)
                            continue; //игнорируем это добавление, т.к. не подходит запись вида: "Текущая зона (Текущий номер)"
                        _zoneNumbers.Add(tmpNum);               
                    }
                }
                return _zoneNumbers;
            }
        }

        public string RepeaterZoneNumber
        {
            get
            {
                var typeId = ConfigProxy.Configuration.WirelessZonesRecieverType;

                if (typeId == 11 || typeId == 9 || typeId == 13 || typeId == 14 || typeId == 12 || typeId == 15)
                {

                    int number = Number - 145;
                    byte zoneRepeaterId = ConfigProxy.Configuration.WirelessZoneRetranslatorId[number];
                    // A value below 255 is a link to a repeater zone. If that zone is no longer in
                    // the offered list the link is reset to 255 and not used is shown, so reading
                    // can write the configuration.
                    if (zoneRepeaterId < 255)
                    {
                        var str = string.Format("{0} ({1})", zoneRepeaterId + 1, zoneRepeaterId + 145);
                        //выставляем зону-повторитель из индекса retransl
                       
                            if (_zoneNumbers.Exists(x => x == str)) return str;
                            ConfigProxy.Configuration.WirelessZoneRetranslatorId[number] = 255;
                            return Language.NotUse;
                        
                    }
                }
                return Language.NotUse;
            }

            set
            {
                var config = ConfigProxy.Configuration;
                int number = Number - 145;
                if (value != Language.NotUse)
                {
                    // Reads the one-based position in front of the parenthesis. Example: "6 (150)"
                    // stores index 5, and the not-used text stores 255.
                    var tmpArr = value.Split('(');
                    config.WirelessZoneRetranslatorId[number] = (byte)(int.Parse(tmpArr[0]) - 1);
                }
                else
                    config.WirelessZoneRetranslatorId[number] = 255;
                if (config.WirelessZonesRecieverType == 15) //LUN-AIR
                {
                    // On type 15 a link that leaves a chain longer than six hops, or a loop, is
                    // reverted to 255 before listeners are told.
                    if (!ValidateLenChain((byte)number))
                        config.WirelessZoneRetranslatorId[number] = 255;

                    EventTerminalChanged?.Invoke(this, new GenericEventArgs<int>(Number - 145));
                    
                }
          
                OnPropertyChanged("IsChangedRepeaterZoneNumber");

            }
        }

        public string OriginalRepeaterZoneNumber
        {
            get
            {
                // Uses the original configuration without the list check, so a stale original link
                // is still shown.
                var typeId = ConfigProxyOrig.Configuration.WirelessZonesRecieverType;

                if (typeId == 11 || typeId == 9 || typeId == 13 || typeId == 14 || typeId == 12 || typeId == 15)
                {

                    int number = Number - 145;
                    byte zoneRepeaterId = ConfigProxyOrig.Configuration.WirelessZoneRetranslatorId[number];
                    if (zoneRepeaterId < 255)
                    {
                        var str = string.Format("{0} ({1})", zoneRepeaterId + 1, zoneRepeaterId + 145);
                        return str;
                    }
                }
                return Language.NotUse;
            }
        }

        /// <summary>
        /// Compares through the RepeaterZoneNumber getter, which can itself reset a link that is no
        /// longer offered.
        /// </summary>
        public bool IsChangedRepeaterZoneNumber => !RepeaterZoneNumber.Equals(OriginalRepeaterZoneNumber);

        /// <summary>
        /// Датчик вскрытия корпуса
        /// </summary>
        public bool TamperSensor
        {
            get
            {
                // 0x91 is 145, so num is the wireless index. The flags sit in 16-bit words, for
                // example index 20 is word 1, bit 4.
                int num = Number - 0x91;
                int num2 = num / 16;
                int num3 = num % 16;
                return ((ConfigProxy != null) &&
                    ((ConfigProxy.Configuration.LunAirSensorTamperEnable[num2] & (ushort)(1 << (num3 & 0x1f))) > 0));
            }

            set
            {
                int num = Number - 0x91;
                int num2 = num / 16;
                int num3 = num % 16;
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.LunAirSensorTamperEnable[num2] |= (ushort)(1 << (num3 & 0x1f));
                }
                else
                {
                    // The complement is cast to ushort, so only this zone's bit is cleared in the
                    // word.
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.LunAirSensorTamperEnable[num2] &= (ushort)(~(1 << (num3 & 0x1f)));
                }
                OnPropertyChanged("IsChangedTamperSensor");
            }
        }

        /// <summary>
        /// Оригинальный признак датчика вскрытия корпуса
        /// </summary>
        public bool OriginalTamperSensor
        {
            get
            {
                // Same word and bit arithmetic on the original configuration.
                int num = (Number - 0x91);
                int num2 = num / 0x10;
                int num3 = num % 0x10;
                return
                    (((ConfigProxyOrig.Configuration.LunAirSensorTamperEnable[num2]) &
                      (ushort)(1 << (num3 & 0x1f))) > 0);
            }
        }

        /// <summary>
        /// Признак датчика вскрытия корпуса изменен
        /// </summary>
        public bool IsChangedTamperSensor => !TamperSensor.Equals(OriginalTamperSensor);

        /// <summary>
        /// Признак доступности привязки терминалов
        /// </summary>
        public bool IsTerminalEnabled
        {
            get
            {
                // Key-fob zones cannot bind a terminal. On receiver type 10 binding is offered for
                // an empty ID or one whose low 24 bits are not zero, so a zone that is itself a
                // bound terminal, such as "05000000", is excluded.
                var id = GetZoneId(Number - 145);
                if(GetZoneType(Number-145) == Rkf_R)
                    return false;
                return (ConfigProxy.Configuration.WirelessZonesRecieverType == 10 &&
                        (String.IsNullOrEmpty(id) || (id.Length>2 && !id.EndsWith("000000"))));
            }
        }

        /// <summary>
        /// Номера зон доступных для привязки терминалов
        /// </summary>
        public List<string> TerminalZonesNumbers
        {
            get
            {
                // The list always starts with the not-used entry, and further entries are plain
                // device numbers such as "150" without the position prefix used by the repeater
                // lists.
                List<string> numbersList = new List<string> { Language.NotUse };

                int countZonesEnabled = 0;
                for (int i = 0; i < 48; i++)
                {
                    if (ConfigProxy.Configuration.EnableWirelesZones != null && ConfigProxy.Configuration.EnableWirelesZones.Count() != 0
                    && (ConfigProxy.Configuration.EnableWirelesZones[i.zoneOffset16()] & (1 << i.zoneIndex16())) > 0)
                    {
                        countZonesEnabled++;
                    }
                    else
                    {
                        break; //т.к. зоны активны по нарастающей
                    }
                }

                if (ConfigProxy.Configuration.WirelessZonesRecieverType == 10)
                {
                    string wirelessZoneId;
                    wirelessZoneId = GetZoneId(Number - 145);
                    // An empty ID or a high byte of FF means no terminal is linked, so every free
                    // zone is offered.
                    if (String.IsNullOrEmpty(wirelessZoneId) || wirelessZoneId.StartsWith("FF"))
                    {
                        AddFreeTerminalZones(countZonesEnabled, numbersList);
                    }
                    else
                    {
                        // A zone that is itself a terminal only offers its owner, while a linked
                        // zone offers its current terminal followed by the free zones. Example:
                        // "05ABCDEF" puts "150" first.
                        if (GetZoneId(Number - 145).EndsWith("000000"))
                            numbersList.Add((Int32.Parse(wirelessZoneId.Substring(0, 2), NumberStyles.AllowHexSpecifier) + 145).ToString());
                        else
                        {
                            numbersList.Add((Int32.Parse(wirelessZoneId.Substring(0, 2), NumberStyles.AllowHexSpecifier) + 145).ToString());
                            AddFreeTerminalZones(countZonesEnabled, numbersList);
                        }
                    }
                }
                return numbersList;
            }
        }

        /// <summary>
        /// Добавить свободные соответствующие условиям отзеркаливания зоны
        /// </summary>
        /// <param name="zonesCount">Кол-во активных зон</param>
        /// <param name="zoneNumbers">Список, в который вносится найденное</param>
        private void AddFreeTerminalZones(int zonesCount, List<string> zoneNumbers)
        {
            // Only counted enabled zones are scanned. Key-fob zones, this zone and any zone
            // holding an ID are skipped, so only empty zones are offered, numbered index plus 145.
            for (int i = 0; i < zonesCount; i++)
            {
                if (GetZoneType(i) == Rkf_R)
                    continue;
                if (ConfigProxy != null)
                {
                    if (i == Number - 145)
                        continue;
                    string wirelessZoneId = GetZoneId(i);
                    if (String.IsNullOrEmpty(wirelessZoneId))
                    {
                        zoneNumbers.Add((i + 145).ToString());
                    }
                }
            }
        }
        
        /// <summary>
        /// Выставить тип "незадействованная зона" для зеркальной зоны
        /// </summary>
        /// <param name="dependentTerminal"></param>
        private void SetZoneToUnused(int dependentTerminal)
        {
            // Rewrites the paired zone's byte to 0x0D with only its inverse bit kept, so its
            // silent and extended flags are cleared.
            bool inverse = (ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob & 0x80) > 0;
            ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob = 0x00;
            ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob |= 0x0D;
            if(inverse)
                ConfigProxy.Configuration.WirelessZones[dependentTerminal].ZoneTypeAndSilentAndKeyFob |= 0x80;
        }

        /// <summary>
        /// Проверка зеркальной зоны на тип "незадействованная зона" или "полный пожар" для 24-часовой зоны
        /// </summary>
        /// <param name="dependentTerminal">Зеркальная зона</param>
        private void Chech24HourAndKeyFobZone(int dependentTerminal)
        {
            // A paired zone of key-fob type is always reset to not used.
            if (GetZoneType(dependentTerminal) == Rkf_R)
            {
                SetZoneToUnused(dependentTerminal);
            }
            // A 24-hour paired zone is reset unless this zone is itself 24-hour or not used.
            if (Type != Language.Zone24Hour && Type != Language.NotUsed)
            {
                if (GetZoneType(dependentTerminal) == Language.Zone24Hour)
                {
                    SetZoneToUnused(dependentTerminal);
                }
            }
            // When this zone is a key fob it is set to not used through the Type setter. That
            // setter skips the terminal check for not used, so this does not call itself again.
            if (Type == Rkf_R)
            {
                Type = Language.NotUsed;
            }
        }

        /// <summary>
        /// Событие изменения владельца терминала, брелка, повторителя или типа зоны
        /// </summary>
        public event EventHandler<GenericEventArgs<int>> EventTerminalChanged;

        /// <summary>
        /// Получить номер зоны терминала
        /// </summary>
        private string GetTerminalZoneNumber()
        {
            // The high byte of the raw ID is the paired zone index. Example: "05ABCDEF" gives 5 +
            // 145 = "150". Because a terminal stores its owner index the same way, both zones of a
            // pair report each other.
            if (ConfigProxy.Configuration.WirelessZonesRecieverType == 10)
            {
                string wirelessZoneId = GetZoneId(Number - 145);
                if (wirelessZoneId.Length > 2 && !wirelessZoneId.StartsWith("FF"))
                    return (Int32.Parse(wirelessZoneId.Substring(0, 2), NumberStyles.AllowHexSpecifier) + 145).ToString();
            }
            return Language.NotUse;
        }

        /// <summary>
        /// Сбросить номер зоны у терминала
        /// </summary>
        /// <param name="wirelessZoneId"></param>
        /// <param name="oldNumber"></param>
        private void ResetTerminalZoneNumber(string wirelessZoneId, string oldNumber)
        {
            // Does nothing unless this zone currently has a terminal. The setter passes "FFFFFFFF"
            // for an empty ID, so only the old terminal number decides.
            if (!String.IsNullOrEmpty(wirelessZoneId) && oldNumber != Language.NotUse)
            {
                int oldZoneNumber = Int32.Parse(oldNumber) - 145;
                // "FFFFFFFF" parses to uint.MaxValue, the no-sensor marker, so the old terminal's
                // ID is cleared.
                SetWirelesZoneId("FFFFFFFF", oldZoneNumber); //стираем в профиле ZBxx нового терминала ссылку на зону в устройстве, с которой производится вывод
                // This zone keeps its 24-bit sensor part with the link byte set to FF, for example
                // "05ABCDEF" becomes "FFABCDEF".
                string deviceId = "FF";
                if (!String.IsNullOrEmpty(wirelessZoneId))
                    deviceId += wirelessZoneId.Substring(2, 6); //от старого ссылка на зону
                else
                    deviceId = "FFFFFFFF";
                SetWirelesZoneId(deviceId, Number - 145); //в профиле ZBxx терминала, от которого уходит ссылка, пишется что он больше не связан с устройством
                if ((ConfigProxy.Configuration.WirelessZones[oldZoneNumber].ZoneTypeAndSilentAndKeyFob & 0x80) == 0)
                    ConfigProxy.Configuration.WirelessZones[oldZoneNumber].ZoneTypeAndSilentAndKeyFob |= 0x80; //заменяется тип старого терминала на "отзеркаливается", его владелец теперь новый
            }
        }

        /// <summary>
        /// Номер зоны терминала
        /// </summary>
        public string TerminalZoneNumber
        {
            get
            {
                return GetTerminalZoneNumber();
            }

            set
            {
                // An empty ID is replaced by all-F text so the Substring calls below always have
                // eight characters.
                string wirelessZoneId = GetZoneId(Number-145);
                if (String.IsNullOrEmpty(wirelessZoneId))
                    wirelessZoneId = "FFFFFFFF";
                // The old link must be read before ResetTerminalZoneNumber clears it.
                string oldNumber = GetTerminalZoneNumber();
                ResetTerminalZoneNumber(wirelessZoneId, oldNumber);

                if (value != Language.NotUse)
                {
                    // Converts the chosen device number back to an index. Example: "150" gives 5.
                    int zoneIndex = Int32.Parse(value)-145 ;
                    // Puts the terminal index into the high byte and keeps the sensor part:
                    // "FFABCDEF" with index 5 becomes "05ABCDEF".
                    wirelessZoneId = zoneIndex.ToString("X2") + wirelessZoneId.Substring(2);
                    
                    //terminal Id of a check zone
                    SetWirelesZoneId(wirelessZoneId, Number - 145);
                    
                    // The terminal gets this zone's index followed by six zeros, for example
                    // "02000000" for index 2, which is the form TerminalDescription and
                    // IsTerminalEnabled test for.
                    wirelessZoneId = (Number - 145).ToString("X2") + "000000";
                    SetWirelesZoneId(wirelessZoneId, zoneIndex);
                    
                    //Check previous type changed to mirroring (and owner changed)
                    ConfigProxy.Configuration.WirelessZones[zoneIndex].ZoneTypeAndSilentAndKeyFob |= 0x80;
                    // The new terminal is marked with bit 0x80 first and then checked against this
                    // zone's type, which may reset it to not used.
                    Chech24HourAndKeyFobZone(zoneIndex);
                    

                }
                // Listeners are told about the original number and then EventTerminalChanged
                // carries this zone's index.
                OnPropertyChanged("OriginalTerminalZoneNumber");
                EventTerminalChanged?.Invoke(this, new GenericEventArgs<int>(Number - 145));
            }
        }

        /// <summary>
        /// Получить оригинальный номер зоны терминала
        /// </summary>
        public string OriginalTerminalZoneNumber
        {
            get
            {
                return GetOriginalTerminalZoneNumber();
            }
        }

        /// <summary>
        /// Получить оригинальный номер зоны терминала
        /// </summary>
        private string GetOriginalTerminalZoneNumber()
        {
            // Parses the high byte of the original ID in the same way as GetTerminalZoneNumber, so
            // a pair in the original data also reports each other.
            if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessZonesRecieverType == 10)
            {
                var origId = ConfigProxyOrig.Configuration.WirelessZones[Number - 145].SensorId;
                string wirelessZoneId = origId == uint.MaxValue ? string.Empty : origId.ToString("X8");
                if (wirelessZoneId.Length > 2 && !wirelessZoneId.StartsWith("FF"))
                    return (Int32.Parse(wirelessZoneId.Substring(0, 2), NumberStyles.AllowHexSpecifier) + 145).ToString();
            }
            return Language.NotUse;
        }

        /// <summary>
        /// Номер зоны терминала изменен
        /// </summary>
        public bool IsChangedTerminalZoneNumber => !TerminalZoneNumber.Equals(OriginalTerminalZoneNumber);

        /// <summary>
        /// Признак подключения к ЛУНу-ИСП
        /// </summary>
        public bool IsCrow => ConfigProxy.Configuration.WirelessZonesRecieverType == 7 && !(ConfigProxy.Configuration.DozorEnable == 1);
 
        #endregion

      
    }
}
