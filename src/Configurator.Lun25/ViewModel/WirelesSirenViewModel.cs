/*
 * Presents one wireless siren slot of the configuration as bindable properties, reading and
 * writing the live configuration and comparing each value with the original configuration. Every
 * setting is kept in arrays or 16-bit masks that are shared by all sirens, and each is selected by
 * the slot index Number - 1. Each editable property has an Original counterpart that reads the
 * same slot from the original proxy. It also has an IsChanged counterpart that compares the two,
 * and the setter raises a change notification for that IsChanged name. The repeater list and the
 * repeater choice share the _zoneNumbers cache. The list must therefore be read before the
 * repeater choice's getter. The factory number is stored as one uint per slot and is shown as
 * eight hex digits. For one receiver type it is instead edited as a decimal number that is packed
 * into the top three bytes.
 */
using System;
using System.Collections.Generic;
using Languages;
using NorbeRex.Lun25.Model;
using System.Linq;
using NorbeRex.SharedResources.Extensions;
using NorbeRex.Lun25.Model.Enums;

namespace NorbeRex.Lun25.ViewModel
{
    /// <summary>
    /// REPEATER: "Выход подтверждения постановки"
    /// </summary>
    public class WirelesSirenViewModel : DecoratorViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// Эталонные значения конфигурации
        /// </summary>
        private Lun25ConfigurationProxy ConfigProxy
        {
            // Null when the model is not a Lun25ConfigurationProxy; most getters and setters below
            // dereference it without checking.
            get { return _model as Lun25ConfigurationProxy; }
        }

        private Lun25ConfigurationProxy ConfigProxyOrig
        {
            // Same cast applied to the proxy returned by GetOriginalLunConfigurationProxy; every
            // Original property reads from this one.
            get { return _model.GetOriginalLunConfigurationProxy() as Lun25ConfigurationProxy; }
        }

        /// <summary>
        /// Временный buffer заводского номера спетанции
        /// </summary>
        private string _tmpId = string.Empty;

        /// <summary>
        /// Cache of repeater display strings filled by the RepeaterZonesNumbers getter; the
        /// RepeaterZoneNumber getter searches it, so it stays null until that list has been read
        /// once.
        /// </summary>
        private List<string> _zoneNumbers;
        /// <summary>
        /// Maps stored LED group keys to display text: key 255 shows Language.NotUse, and keys 1 to
        /// 16 show their own number as text.
        /// </summary>
        private Dictionary<byte, string> _remoteLedGgroup;

        #endregion

        #region Constructor

        /// <summary>
        /// number is the 0-based slot index given by the caller.
        /// </summary>
        public WirelesSirenViewModel(BaseLun25ConfigurationProxy model, int number) : base(model)
        {
            Number = number + 1; // NOTE: 1-based from GUI
            // For number 0 this gives Number 1 and NumberTxt "1 (14)"; for number 2 it gives "3
            // (16)".
            NumberTxt = string.Format("{0} ({1})", number + 1, number + 14);


            // Creates 16 zeroed slots when the factory number array is missing or empty, so later
            // indexing by Number - 1 does not fail.
            if (ConfigProxy != null && (ConfigProxy.Configuration.WirelessSirens.wid == null || ConfigProxy.Configuration.WirelessSirens.wid.Count() == 0))
                ConfigProxy.Configuration.WirelessSirens.wid = new uint[16];

            // Same guard for the per-group membership masks, one ushort per group.
            if (ConfigProxy != null && (ConfigProxy.Configuration.WirelessSirens.groupMask == null || ConfigProxy.Configuration.WirelessSirens.groupMask.Count() == 0))
                ConfigProxy.Configuration.WirelessSirens.groupMask = new ushort[16];

            // The getter returns empty only when the slot holds uint.MaxValue or the configuration
            // has no array. Assigning empty writes uint.MaxValue back and raises the change
            // notification; a slot holding any other value, even 0, is left unchanged.
            if (string.IsNullOrEmpty(WirelesSirenId))
                WirelesSirenId = string.Empty;

            // The dictionary must be built before Update runs, because the RemoteLedGgroup getters
            // look values up in it.
            _remoteLedGgroup = new Dictionary<byte, string>();
            _remoteLedGgroup.Add(255, Language.NotUse);
            Enumerable.Range(1, 16).ToList().ForEach(i => _remoteLedGgroup.Add((byte) i, string.Format("{0}", i)));
            // The list keeps the dictionary's insertion order: "not used" first, then "1" to "16".
            RemoteLedGgroupList = new List<string>(_remoteLedGgroup.Values);

            Update();
        }
        
        #endregion
        
        #region Properties

        /// <summary>
        /// 1-based slot number; Number - 1 is used as the array index and as the bit position in
        /// every ushort mask, so only values 1 to 16 map to a bit.
        /// </summary>
        public int Number { get; set; }

        public string NumberTxt { get; set; }

        #region Wireless Siren Id

        /// <summary>
        /// An empty value stores uint.MaxValue, which the getters treat as "no number". Any other
        /// value is parsed as hex, so "00A1B2C3" is stored as 0x00A1B2C3. Text that is not hex, or
        /// longer than a uint, throws out of this method.
        /// </summary>
        void SetWirelesSirenId(string value, int sirenNumber)
        {
            if (ConfigProxy != null)
                ConfigProxy.Configuration.WirelessSirens.wid[sirenNumber] =
                    string.IsNullOrEmpty(value) ? uint.MaxValue : uint.Parse(value, System.Globalization.NumberStyles.AllowHexSpecifier);
        }

        /// <summary>
        /// Hex view of the whole stored uint. For example, 0x02010002 shows as "02010002", and the
        /// empty marker uint.MaxValue shows as an empty string.
        /// </summary>
        public string WirelesSirenId
        {
            get
            {
                if (ConfigProxy != null && ConfigProxy.Configuration.WirelessSirens.wid != null && ConfigProxy.Configuration.WirelessSirens.wid.Count() != 0)
                {
                    string result = string.Empty;
                    var wid = ConfigProxy.Configuration.WirelessSirens.wid[Number - 1];

                    if (!wid.Equals(uint.MaxValue))
                    {
                        result = wid.ToString("X8");
                    }
                    return result;
                }
                return string.Empty;
            }
            set
            {
                SetWirelesSirenId(value, Number - 1);
                // Only the IsChanged name is announced; WirelesSirenId itself is not.
                OnPropertyChanged("IsChangedWirelesSirenId");
            }
        }

        /// <summary>
        /// Эталонное значение заводского номера датчика
        /// </summary>
        public string OriginalWirelesSirenId
        {
            // Same formatting as WirelesSirenId, applied to the original configuration, so equal
            // stored values give equal strings.
            get
            {
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessSirens.wid != null && ConfigProxyOrig.Configuration.WirelessSirens.wid.Count() != 0)
                {
                    string result = string.Empty;
                    var wid = ConfigProxyOrig.Configuration.WirelessSirens.wid[Number - 1];
                    if (!wid.Equals(uint.MaxValue))
                    {
                        result = wid.ToString("X8");
                    }
                    return result;
                }
                return string.Empty;
            }
        }

        public bool IsChangedWirelesSirenId
        {
            get
            {
                // Compared as strings, so this only stays correct while both getters format the
                // value the same way.
                return !WirelesSirenId.Equals(OriginalWirelesSirenId);
            }
        }

        #endregion

        #region RF addres

        /// <summary>
        /// Возвращает описание ошибки, если проверка нового заводского номера закончилась неудачно
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public string this[string columnName]
        {
            // Validation happens only for the "NewWirelesSirenId" column and only when the
            // receiver type is Crow. Every other case returns null, which means no error. The
            // value is parsed as a decimal number and must lie in 1 to 16777214. It must also not
            // match the 24-bit identifier already stored in any other used slot.
            get
            {
                // возможные ошибки при проверке заводского номера
                string result = null;

                if (ConfigProxy.Configuration.WirelessZonesRecieverType != (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow) return result; // частота 868

                if (columnName == "NewWirelesSirenId")
                {
                    // An empty entry is accepted, because the setter turns it into the empty
                    // marker uint.MaxValue.
                    if (NewWirelesSirenId.Length == 0) return null;

                    // проверка корректности диапазона заводского номера
                    uint pianHexValue;
                    try
                    {
                        // Decimal parsing without a hex specifier: "255" is accepted and "FF"
                        // raises FormatException, while "-5" or a value above uint range raises
                        // OverflowException and gives the range message.
                        pianHexValue = uint.Parse(NewWirelesSirenId);
                        // 16777214 is 0xFFFFFE, the largest value that fits in three bytes except
                        // 0xFFFFFF.
                        if (pianHexValue < 0x000001 || 16777214 < pianHexValue) 
                            return Language.EnterNumberRange;
                    }
                    catch (FormatException)
                    {
                        return Language.InvalidCharactersAllowedNum;
                    }
                    catch (OverflowException)
                    {
                        return Language.EnterNumberRange;
                    }

                    // проверка наличия заводского номера среди остальных датчиков
                    //since full RF address is being used
                    int curPian = Number - 1;
                    Lun25Configuration data = ConfigProxy.Configuration;
                    // Masks off the low byte, so only the upper 24 bits that carry the packed
                    // identifier are compared; this reads the identifier already stored for the
                    // current slot.
                    uint curDevId = data.WirelessSirens.wid[curPian] & 0xFFFFFF00u;
                    for (int i = 0; i < 16; i++)
                    {
                        if (i == curPian)
                            continue;

                        var tmp = data.WirelessSirens.wid[i];
                        // A low byte of 0xFF marks an empty slot (uint.MaxValue has it), so such
                        // slots take no part in the duplicate check.
                        if ((tmp & 0xFF) == 0xFF)
                            continue;

                        // For example, with 0x02010002 in the current slot and 0x02010005 in slot
                        // 5, both mask to 0x02010000 and the duplicate message is returned.
                        if ((tmp & 0xFFFFFF00u) == curDevId)
                        {
                            return Language.DevIdExists;
                        }
                    }
                }

                return result;
            }
        }

        #region Члены IDataErrorInfo

        /// <summary>
        /// Возвращает сообщение об ошибке заводского номера
        /// </summary>
        public string Error
        {
            // Calls the indexer with an empty column name, which never matches
            // "NewWirelesSirenId", so Error is null in every case.
            get { return this[string.Empty]; }
        }

        /// <summary>
        /// Новый заводской номер датчика
        /// </summary>
        public string NewWirelesSirenId
        {
            // проверка на переполнение длины
            get
            {
                // Parse errors from an out-of-range _tmpId are caught below, and in that case the
                // raw typed text is returned unchanged.
                try
                {
                    var pCfg = ConfigProxy.Configuration;
                    if (ConfigProxy != null && pCfg.WirelessSirens.wid != null && pCfg.WirelessSirens.wid.Count() != 0)
                    {
                        // When the receiver type is not Crow, or the slot is empty, the text the
                        // user last typed is returned as it stands.
                        string result = _tmpId;
                        var wid = pCfg.WirelessSirens.wid[Number - 1];

                        if (pCfg.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow)
                        {
                            if (!wid.Equals(uint.MaxValue))
                            {
                                // Keeps an over-range entry visible, so that the indexer can
                                // report the range error; the setter does not store such a value.
                                if (_tmpId.Length > 0 && uint.Parse(_tmpId) > 16777214) // overflow control
                                {
                                    return _tmpId;
                                }

                                // Reverses the packing done by the setter. Stored 0x02010002 gives
                                // bytes {02,00,01,02}; taking tmp[3], tmp[2] and tmp[1] gives
                                // 0x000102, shown as "258". The low byte, which holds the slot
                                // index, is dropped.
                                byte[] tmp = BitConverter.GetBytes(wid);
                                byte[] bytes = {tmp[3], tmp[2], tmp[1], 0};
                                result = BitConverter.ToUInt32(bytes, 0).ToString();
                            }
                        }
                        return result;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
                
                // Reached when the configuration has no factory number array or when parsing
                // threw.
                return _tmpId;
            }
            set
            {
                // The raw text is always kept, even when it is rejected or the receiver type is
                // not Crow, so the getter can show it again.
                _tmpId = value;
                int dev = Number - 1;
                var data = ConfigProxy.Configuration;
                // Only the Crow receiver type writes to the configuration here; for other types
                // the value lives only in _tmpId.
                if (data.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow) // частота 868, full RF address
                {
                    try
                    {
                        if (string.IsNullOrEmpty(value))
                            data.WirelessSirens.wid[dev] = uint.MaxValue;
                        else
                        {
                            // An over-range value returns before the change notification, and the
                            // stored number keeps its previous value.
                            if (uint.Parse(value) > 16777214) // overflow control
                            {
                                return;
                            }
                            
                            // convert 3 byte id to uint
                            byte[] tmp = BitConverter.GetBytes(uint.Parse(value));
                            // Packs the identifier byte-reversed into the upper three bytes, with
                            // the slot index in the low byte. On a little-endian machine, "258" in
                            // slot index 2 is stored as 0x02010002. Non-numeric text raises
                            // FormatException and leaves the slot unchanged.
                            byte[] bytes = { (byte) dev, tmp[2], tmp[1], tmp[0]};
                            data.WirelessSirens.wid[dev] = BitConverter.ToUInt32(bytes, 0);
                        }
                    }
                    catch (FormatException)
                    {
                    }
                    catch (OverflowException)
                    {
                    }
                }

                // Raised after a successful store, after an empty value, and after a swallowed
                // parse error.
                OnPropertyChanged("IsChangedNewWirelesSirenId");
            }
        }

        /// <summary>
        /// Эталонное значение нового заводского номера датчика
        /// </summary>
        public string OriginalNewWirelesSirenId
        {
            get
            {
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessSirens.wid != null && ConfigProxyOrig.Configuration.WirelessSirens.wid.Count() != 0)
                {
                    string result = string.Empty;
                    var wid = ConfigProxyOrig.Configuration.WirelessSirens.wid[Number - 1];
                    if (!wid.Equals(uint.MaxValue))
                    {
                        // Decodes the value the same way as the NewWirelesSirenId getter for Crow;
                        // for any other receiver type it falls back to the 8-digit hex form.
                        if (ConfigProxyOrig.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeCrow)
                        {
                            byte[] tmp = BitConverter.GetBytes(wid);
                            byte[] bytes = {tmp[3], tmp[2], tmp[1], 0};
                            result = BitConverter.ToUInt32(bytes, 0).ToString();
                        }
                        else
                            result = wid.ToString("X8");
                    }
                    return result;
                }
                return string.Empty;
            }
        }

        #endregion

        public bool IsChangedNewWirelesSirenId
        {
            get
            {
                // For non-Crow types the current side is the typed text, while the original side
                // is hex, so the two can differ even when nothing was stored.
                return !NewWirelesSirenId.Equals(OriginalNewWirelesSirenId);
            }
        }

        #endregion

        #region OutsAsSirenKeyFobAck "Выход подтверждения постановки" (Exit Confirmation Ack)

        public bool OutsAsSirenKeyFobAck
        {
            get
            {
                // Inverted bit: a cleared bit means enabled. For Number 3 the mask is 1 << 2 = 4,
                // so an armAckEnabled of 0xFFFB reads true.
                return (ConfigProxy.Configuration.WirelessSirens.armAckEnabled & (1 << (Number - 1))) == 0;
            }
            set
            {
                // Clearing the bit turns the option on and setting it turns the option off, which
                // matches the inverted getter.
                if (value)
                    ConfigProxy.Configuration.WirelessSirens.armAckEnabled &= (ushort)~(1 << (Number - 1));
                else
                    ConfigProxy.Configuration.WirelessSirens.armAckEnabled |= (ushort)(1 << (Number - 1));
                OnPropertyChanged("IsChangedOutsAsSirenKeyFobAck");
            }
        }

        public bool OriginOutsAsSirenKeyFobAck
        {
            get
            {
                // Returns false when there is no original configuration, even though a cleared bit
                // would read as true.
                return ConfigProxyOrig != null &&
                       (ConfigProxyOrig.Configuration.WirelessSirens.armAckEnabled & (1 << (Number - 1))) == 0;
            }
        }

        public bool IsChangedOutsAsSirenKeyFobAck
        {
            get
            {
                return !OutsAsSirenKeyFobAck.Equals(OriginOutsAsSirenKeyFobAck);
            }
        }

        #endregion


        #region Группы назначения зоны
        /// <summary>
        /// Получает состояние группы
        /// </summary>
        private bool GetGroupEnabled(int group)
        {
            // groupMask is indexed by group, and each ushort holds one bit per siren. For example,
            // siren 3 in group 5 is bit 2 of groupMask[4].
            return (ConfigProxy.Configuration.WirelessSirens.groupMask[group] & (ushort)(1 << (Number - 1))) > 0;
        }

        /// <summary>
        /// Задает состояние группы
        /// </summary>
        private void SetGroupEnabled(bool value, int group)
        {
            // Changes only this siren's bit, so the other sirens' membership in the same group is
            // kept.
            if (!value)
                ConfigProxy.Configuration.WirelessSirens.groupMask[group] &= (ushort)~(1 << (Number - 1));
            else
                ConfigProxy.Configuration.WirelessSirens.groupMask[group] |= (ushort)(1 << (Number - 1));
        }

        /// <summary>
        /// Добавить\убрать зону из Группы 1
        /// </summary>
        public bool Group1
        {
            get
            {
                // Group1 to Group16 map to mask indexes 0 to 15 through GetGroupEnabled and
                // SetGroupEnabled.
                return GetGroupEnabled(0);
            }
            set
            {
                SetGroupEnabled(value, 0);
                OnPropertyChanged("IsChangedGroup1");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 1
        /// </summary>
        public bool OriginalGroup1
        {
            get
            {
                // Reads the original configuration without a null check, unlike
                // OriginOutsAsSirenKeyFobAck.
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[0] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 1
        /// </summary>
        public bool IsChangedGroup1
        {
            get
            {
                return !Group1.Equals(OriginalGroup1);
            }
        }

        /// <summary>
        /// Добавить\убрать зону из Группы 2
        /// </summary>
        public bool Group2
        {
            get
            {
                return GetGroupEnabled(1);
            }
            set
            {
                SetGroupEnabled(value, 1);
                OnPropertyChanged("IsChangedGroup2");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 2
        /// </summary>
        public bool OriginalGroup2
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[1] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 2
        /// </summary>
        public bool IsChangedGroup2
        {
            get
            {
                return !Group2.Equals(OriginalGroup2);
            }
        }

        /// <summary>
        /// Добавить\убрать зону из Группы 3
        /// </summary>
        public bool Group3
        {
            get
            {
                return GetGroupEnabled(2);
            }
            set
            {
                SetGroupEnabled(value, 2);
                OnPropertyChanged("IsChangedGroup3");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 3
        /// </summary>
        public bool OriginalGroup3
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[2] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 3
        /// </summary>
        public bool IsChangedGroup3
        {
            get
            {
                return !Group3.Equals(OriginalGroup3);
            }
        }

        /// <summary>
        /// Добавить\убрать зону из Группы 4
        /// </summary>
        public bool Group4
        {
            get
            {
                return GetGroupEnabled(3);
            }
            set
            {
                SetGroupEnabled(value, 3);
                OnPropertyChanged("IsChangedGroup4");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 4
        /// </summary>
        public bool OriginalGroup4
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[3] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 4
        /// </summary>
        public bool IsChangedGroup4
        {
            get
            {
                return !Group4.Equals(OriginalGroup4);
            }
        }
        /// <summary>
        /// Добавить\убрать зону из Группы 5
        /// </summary>
        public bool Group5
        {
            get
            {
                return GetGroupEnabled(4);
            }
            set
            {
                SetGroupEnabled(value, 4);
                OnPropertyChanged("IsChangedGroup5");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 5
        /// </summary>
        public bool OriginalGroup5
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[4] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 5
        /// </summary>
        public bool IsChangedGroup5
        {
            get
            {
                return !Group5.Equals(OriginalGroup5);
            }
        }
        /// <summary>
        /// Добавить\убрать зону из Группы 6
        /// </summary>
        public bool Group6
        {
            get
            {
                return GetGroupEnabled(5);
            }
            set
            {
                SetGroupEnabled(value, 5);
                OnPropertyChanged("IsChangedGroup6");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 6
        /// </summary>
        public bool OriginalGroup6
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[5] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 6
        /// </summary>
        public bool IsChangedGroup6
        {
            get
            {
                return !Group6.Equals(OriginalGroup6);
            }
        }
        /// <summary>
        /// Добавить\убрать зону из Группы 7
        /// </summary>
        public bool Group7
        {
            get
            {
                return GetGroupEnabled(6);
            }
            set
            {
                SetGroupEnabled(value, 6);
                OnPropertyChanged("IsChangedGroup7");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 7
        /// </summary>
        public bool OriginalGroup7
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[6] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 7
        /// </summary>
        public bool IsChangedGroup7
        {
            get
            {
                return !Group7.Equals(OriginalGroup7);
            }
        }
        /// <summary>
        /// Добавить\убрать зону из Группы 8
        /// </summary>
        public bool Group8
        {
            get
            {
                return GetGroupEnabled(7);
            }
            set
            {
                SetGroupEnabled(value, 7);
                OnPropertyChanged("IsChangedGroup8");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 8
        /// </summary>
        public bool OriginalGroup8
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[7] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 8
        /// </summary>
        public bool IsChangedGroup8
        {
            get
            {
                return !Group8.Equals(OriginalGroup8);
            }
        }
        /// <summary>
        /// Добавить\убрать зону из Группы 9
        /// </summary>
        public bool Group9
        {
            get
            {
                return GetGroupEnabled(8);
            }
            set
            {
                SetGroupEnabled(value, 8);
                OnPropertyChanged("IsChangedGroup9");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 9
        /// </summary>
        public bool OriginalGroup9
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[8] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 9
        /// </summary>
        public bool IsChangedGroup9
        {
            get
            {
                return !Group9.Equals(OriginalGroup9);
            }
        }
        /// <summary>
        /// Добавить\убрать зону из Группы 10
        /// </summary>
        public bool Group10
        {
            get
            {
                return GetGroupEnabled(9);
            }
            set
            {
                SetGroupEnabled(value, 9);
                OnPropertyChanged("IsChangedGroup10");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 10
        /// </summary>
        public bool OriginalGroup10
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[9] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 10
        /// </summary>
        public bool IsChangedGroup10
        {
            get
            {
                return !Group10.Equals(OriginalGroup10);
            }
        }
        /// <summary>
        /// Добавить\убрать зону из Группы 11
        /// </summary>
        public bool Group11
        {
            get
            {
                return GetGroupEnabled(10);
            }
            set
            {
                SetGroupEnabled(value, 10);
                OnPropertyChanged("IsChangedGroup11");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 11
        /// </summary>
        public bool OriginalGroup11
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[10] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 11
        /// </summary>
        public bool IsChangedGroup11
        {
            get
            {
                return !Group11.Equals(OriginalGroup11);
            }
        }
        /// <summary>
        /// Добавить\убрать зону из Группы 12
        /// </summary>
        public bool Group12
        {
            get
            {
                return GetGroupEnabled(11);
            }
            set
            {
                SetGroupEnabled(value, 11);
                OnPropertyChanged("IsChangedGroup12");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 12
        /// </summary>
        public bool OriginalGroup12
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[11] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 12
        /// </summary>
        public bool IsChangedGroup12
        {
            get
            {
                return !Group12.Equals(OriginalGroup12);
            }
        }
        /// <summary>
        /// Добавить\убрать зону из Группы 13
        /// </summary>
        public bool Group13
        {
            get
            {
                return GetGroupEnabled(12);
            }
            set
            {
                SetGroupEnabled(value, 12);
                OnPropertyChanged("IsChangedGroup13");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 13
        /// </summary>
        public bool OriginalGroup13
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[12] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 13
        /// </summary>
        public bool IsChangedGroup13
        {
            get
            {
                return !Group13.Equals(OriginalGroup13);
            }
        }
        /// <summary>
        /// Добавить\убрать зону из Группы 14
        /// </summary>
        public bool Group14
        {
            get
            {
                return GetGroupEnabled(13);
            }
            set
            {
                SetGroupEnabled(value, 13);
                OnPropertyChanged("IsChangedGroup14");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 14
        /// </summary>
        public bool OriginalGroup14
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[13] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 14
        /// </summary>
        public bool IsChangedGroup14
        {
            get
            {
                return !Group14.Equals(OriginalGroup14);
            }
        }
        /// <summary>
        /// Добавить\убрать зону из Группы 15
        /// </summary>
        public bool Group15
        {
            get
            {
                return GetGroupEnabled(14);
            }
            set
            {
                SetGroupEnabled(value, 14);
                OnPropertyChanged("IsChangedGroup15");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 15
        /// </summary>
        public bool OriginalGroup15
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[14] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 15
        /// </summary>
        public bool IsChangedGroup15
        {
            get
            {
                return !Group15.Equals(OriginalGroup15);
            }
        }
        /// <summary>
        /// Добавить\убрать зону из Группы 16
        /// </summary>
        public bool Group16
        {
            get
            {
                // Index 15 is the last element of the 16-element groupMask array created in the
                // constructor.
                return GetGroupEnabled(15);
            }
            set
            {
                SetGroupEnabled(value, 15);
                OnPropertyChanged("IsChangedGroup16");
            }
        }

        /// <summary>
        /// Эталонное значение Группы 16
        /// </summary>
        public bool OriginalGroup16
        {
            get
            {
                return
                    (ConfigProxyOrig.Configuration.WirelessSirens.groupMask[15] & (ushort)(1 << (Number - 1))) > 0;
            }
        }

        /// <summary>
        /// Обновленное значение Группы 16
        /// </summary>
        public bool IsChangedGroup16
        {
            get
            {
                return !Group16.Equals(OriginalGroup16);
            }
        }

        #endregion

        #region [REPEATER] Выбор ретранслятора в зоне извещателей

        /// <summary>
        /// Rebuilds the repeater choices on every read and stores them in _zoneNumbers, which the
        /// RepeaterZoneNumber getter then searches. Each entry has the form "n (n+144)", for
        /// example "5 (149)" for zone index 4. The first entry is Language.NotUse.
        /// </summary>
        public List<string> RepeaterZonesNumbers
        {
            get
            {
                // A helper view model for zone index 0, used only to query zone types and the
                // ready-made repeater list.
                var repeaterZones = new WirelesZoneGroupViewModel(_model as Lun25ConfigurationProxy, 0);

                byte radioType = ConfigProxy.Configuration.WirelessZonesRecieverType;
                if (radioType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir)
                {
                    _zoneNumbers = new List<string>() {Language.NotUse};
                    int zonesCount = 0; // zones count list begins from zero index to 47
                    // Counts enabled wireless zones from index 0 and stops at the first disabled
                    // one, so zones after a gap are never listed. The word and bit are chosen by
                    // zoneOffset16 and zoneIndex16.
                    for (int i = 0; i < 48; i++)
                    {
                        if (ConfigProxy.Configuration.EnableWirelesZones != null &&
                            ConfigProxy.Configuration.EnableWirelesZones.Count() != 0 &&
                            (ConfigProxy.Configuration.EnableWirelesZones[i.zoneOffset16()] & (1 << i.zoneIndex16())) > 0)
                            zonesCount++;
                        else
                        {
                            break;
                        }
                    }

                    for (int i = 0; i < zonesCount; i++)
                    {
                        // В список попадают только ретрансляторы
                        string type = repeaterZones.GetZoneType(i);
                        // Zones whose type text is not Language.Repeater1 are skipped.
                        if (type != Language.Repeater1)
                            continue;

                        string repeaterNumber = string.Format("{0} ({1})", i + 1, i + 145);

                        // Если it is not current
                        int current = Number - 145;
                        string cType = repeaterZones.GetZoneType(current);
                        // The check uses index Number - 145, which does not depend on i; when that
                        // zone reports a repeater type, nothing is added in any pass of the loop.
                        if (cType == Language.Repeater1)
                            continue;

                        _zoneNumbers.Add(repeaterNumber); // _zoneNumbers is all of repeaters list
                    }

                    return _zoneNumbers;
                }
                // search for repeaers in zones and add corresponding zone numbers to the list to be displayed
                _zoneNumbers = repeaterZones.RepeaterZonesNumberList;
                // For every receiver type except LunAir, the list comes entirely from the helper's
                // RepeaterZonesNumberList.
                return _zoneNumbers;
            }
        }

        public string RepeaterZoneNumber
        {
            get
            {
                // радиус 3000м
                byte type = ConfigProxy.Configuration.WirelessZonesRecieverType;
                // Only these four receiver type codes keep a repeater choice; every other type
                // shows Language.NotUse.
                if (type == 11 ||
                    type == 14 ||
                    type == 15 || 
                    type == 12) 
                {
                    int curSirenNumber = Number - 1;
                    var sirenConf = ConfigProxy.Configuration;
                    // One byte per siren holding the 0-based repeater zone index, with 0xFF
                    // meaning none.
                    byte retransId = sirenConf.WirelessSirenRetranslatorId[curSirenNumber];
                    if (0xFF != retransId)
                    {
                        string repeaterZoneNumber = string.Format("{0} ({1})", retransId + 1, retransId + 145);
                        // Needs _zoneNumbers to be filled already. An index whose text is missing
                        // from the current list is reset to 0xFF in the live configuration, so
                        // this getter can change the data.
                        if (_zoneNumbers.Exists(x => x == repeaterZoneNumber))
                            return repeaterZoneNumber;

                        // if retranslator id has left away from configuration zone it becames Not in use
                        sirenConf.WirelessSirenRetranslatorId[curSirenNumber] = 0xFF;

                        return Language.NotUse;
                    }
                    return Language.NotUse;
                }
                return Language.NotUse;
            }
            set
            {
                int sirenNumber = Number - 1;
                if (value != Language.NotUse) 
                {
                    // "5 (149)" splits into "5 " and "149)". int.Parse ignores trailing white
                    // space, so zone index 4 is stored.
                    string[] tmpStr = value.Split('(');
                    // refer to repeater zone
                    ConfigProxy.Configuration.WirelessSirenRetranslatorId[sirenNumber] = (byte) (int.Parse(tmpStr[0]) - 1);
                }
                else
                    ConfigProxy.Configuration.WirelessSirenRetranslatorId[sirenNumber] = 0xFF;
                OnPropertyChanged("IsChangedRepeaterZoneNumber");
            }
        }

        /// <summary>
        /// Эталонное значение выбора ретранслятора в зоне извещателей
        /// </summary>
        public string OriginalRepeaterZoneNumber
        {
            get
            {
                // радиус 3000м
                if (ConfigProxyOrig.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRK ||
                    ConfigProxyOrig.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypePIRRLunR ||
                    ConfigProxyOrig.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeLunAir ||
                    ConfigProxyOrig.Configuration.WirelessZonesRecieverType == (byte) WirelesRecieverTypeEnum.WirelesRecieverTypeRKNew) 
                {
                    int curSirenNumber = Number - 1;
                    var zc = ConfigProxyOrig.Configuration;
                    byte retransId = zc.WirelessSirenRetranslatorId[curSirenNumber];
                    if (0xFF != retransId)
                    {
                        // Unlike the live getter, this one does not check the value against the
                        // current repeater list.
                        string repeaterZoneNumber = string.Format("{0} ({1})", retransId + 1, retransId + 145);
                        return repeaterZoneNumber;
                    }
                    return Language.NotUse;
                }
                return Language.NotUse;
            }
        }

        /// <summary>
        /// Обновленное значение выбора ретранслятора в зоне извещателей
        /// </summary>
        public bool IsChangedRepeaterZoneNumber
        {
            get
            {
                // The live getter may reset the stored index to 0xFF while this comparison runs,
                // which can change the result.
                return !RepeaterZoneNumber.Equals(OriginalRepeaterZoneNumber);
            }
        }
        #endregion

        #region Тампер

        public bool Tampers
        {
            get
            {
                int curPianNumber = Number - 1;
                // One bit per siren in a ushort. Slot index 0 is bit 0, so for Number 4 the value
                // is true when bit 3 (mask 8) is set.
                return ConfigProxy != null && (ConfigProxy.Configuration.LunAirSirenTamperEnable & (1 << curPianNumber)) > 0;
            }
            set
            {
                int curPianNumber = Number - 1;
                if (value)
                {
                    // When ConfigProxy is null, nothing is stored, but the change notification is
                    // still raised.
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.LunAirSirenTamperEnable |= (ushort)(1 << curPianNumber);
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.LunAirSirenTamperEnable &= (ushort)~(1 << curPianNumber);
                }
                OnPropertyChanged("IsChangedTampers");
            }
        }

        public bool OriginalTampers
        {
            get
            {
                int curPianNumber = Number - 1;
                // Reads the original configuration without a null check, unlike the live Tampers
                // getter.
                return
                    (ConfigProxyOrig.Configuration.LunAirSirenTamperEnable & (1 << curPianNumber)) > 0;
            }
        }

        public bool IsChangedTampers
        {
            get
            {
                return !Tampers.Equals(OriginalTampers);
            }
        }
        #endregion

        #region Светозвуковые извещатели в режиме "Тревога"/"Пожар" должны включить индикатор на выключателе
        /// <summary>
        /// При поступлении сигнала тревоги/пожара выключить индикацию
        /// </summary>
        public bool LightTurnOff
        {
            get
            {
                int curPianNumber = Number - 1;
                // Same per-siren bit layout as Tampers, but stored in LunAirSirenLightEnable.
                return ConfigProxy != null && (ConfigProxy.Configuration.LunAirSirenLightEnable & (1 << curPianNumber)) > 0;
            }
            set
            {
                int curPianNumber = Number - 1;
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.LunAirSirenLightEnable |= (ushort) (1 << curPianNumber);
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.LunAirSirenLightEnable &= (ushort) ~(1 << curPianNumber);
                }
                OnPropertyChanged("IsChangedLightTurnOff");
            }
        }

        public bool OriginalLightTurnOff
        {
            get
            {
                int curPianNumber = Number - 1;
                return
                    (ConfigProxyOrig.Configuration.LunAirSirenLightEnable & (1 << curPianNumber)) > 0;
            }
        }

        public bool IsChangedLightTurnOff
        {
            get
            {
                return !LightTurnOff.Equals(OriginalLightTurnOff);
            }
        }
        #endregion

        /// <summary>
        /// Filled once in the constructor with the dictionary's display texts.
        /// </summary>
        public List<string> RemoteLedGgroupList { get; set; }

        public string RemoteLedGgroup
        {
            get
            {
                string result = string.Empty;
                int curSirenNumber = Number - 1;
                if (ConfigProxy != null)
                {
                    // Stored values 0 to 15 are 0-based group indexes, and 255 means not used.
                    byte remoteLedGroup = ConfigProxy.Configuration.WirelessSirenLedGroup[curSirenNumber];
                    // Shifts a 0-based value to its dictionary key, so a stored 3 becomes key 4
                    // and shows "4", while 255 stays 255. A stored 254 also becomes key 255 and
                    // shows Language.NotUse.
                    if (remoteLedGroup < 255) remoteLedGroup++;
                    // Stored values 16 to 253 have no key; TryGetValue then sets result to null.
                    _remoteLedGgroup.TryGetValue(remoteLedGroup, out result);
                }

                return result;
            }
            set
            {
                // KeyByValue turns the display text back into its dictionary key, for example "4"
                // into 4 and Language.NotUse into 255.
                var index = _remoteLedGgroup.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    int curSirenNumber = Number - 1;
                    // Undoes the getter's shift: key 4 stores 3, and key 255 is stored as 255.
                    int remoteLedGroup = index < 255 ? index - 1 : index;
                    ConfigProxy.Configuration.WirelessSirenLedGroup[curSirenNumber] = (byte) remoteLedGroup;
                }

                OnPropertyChanged("IsChangedRemoteLedGgroup");
            }
        }

        public string OriginalRemoteLedGgroup
        {
            get
            {
                string result = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    int curSirenNumber = Number - 1;
                    byte remoteLedGroup = ConfigProxyOrig.Configuration.WirelessSirenLedGroup[curSirenNumber];
                    // Uses the same shift and lookup as the live getter, so equal stored bytes
                    // give equal texts.
                    if (remoteLedGroup < 255) remoteLedGroup++;
                    _remoteLedGgroup.TryGetValue(remoteLedGroup, out result);
                }

                return result;
            }
        }

        public bool IsChangedRemoteLedGgroup
        {
            get
            {
                // When either side has no matching text, the value is reported as unchanged rather
                // than throwing on the comparison.
                if (RemoteLedGgroup == null) return false;
                if (OriginalRemoteLedGgroup == null) return false;
                return !RemoteLedGgroup.Equals(OriginalRemoteLedGgroup);
            }
        }
        #endregion
    }
}
