/*
 * Exposes one wireless siren slot of the loaded configuration to the UI, reading and writing the
 * WirelessSirens.wid, armAckEnabled and WirelessSirenRetranslatorId arrays at index Number - 1.
 * Each editable value has an Original* getter that reads the original configuration proxy, and an
 * IsChanged* flag that compares the two; setters raise the matching IsChanged* notification. The
 * siren ID is shown as eight hex digits, or, for the RieltaRk receiver type, as a decimal number
 * packed into the upper three bytes of the stored word. For RieltaRk the IDataErrorInfo members
 * check that number's range and look for duplicates. The repeater zone getter relies on
 * _zoneNumbers, which only RepeaterZonesNumberList fills, so that list has to be read first.
 */
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Consts;
using Configurator.Lun19.Model.Enum;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NorbeRex.Lun19.ViewModel
{
    public class WirelesSirenViewModel : DecoratorViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        #region Fields
        private const int _nNum = 1;
        #endregion

        #region Properties
        /// <summary>
        /// Zone list cached by RepeaterZonesNumberList; RepeaterZoneNumber calls Exists on it, so
        /// it stays null until that list has been read.
        /// </summary>
        private List<string> _zoneNumbers;
        /// <summary>
        /// Null when the model is not a Lun19ConfigurationProxy.
        /// </summary>
        private Lun19ConfigurationProxy ConfigProxy { get { return _model as Lun19ConfigurationProxy; } }
        private Lun19ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy;  } }
        /// <summary>
        /// Raw text last assigned to NewWirelesSirenId, kept so that input which cannot be stored
        /// can still be shown back to the user.
        /// </summary>
        private string _tmpId = string.Empty;

        public WirelesSirenViewModel(BaseLun11ConfigurationProxy model, int number)
          : base(model)
        {
            // Number is one-based and every array access below uses Number - 1, so the zero-based
            // constructor argument 0 becomes siren 1.
            Number = number + 1;
            // An absent or empty ID array is replaced by MaxWirelessSirens entries of
            // UInt32.MaxValue, the value every getter treats as an unset ID.
            if (ConfigProxy != null && (ConfigProxy.Configuration.WirelessSirens.wid == null || 
              ConfigProxy.Configuration.WirelessSirens.wid.Count() == 0))
                ConfigProxy.Configuration.WirelessSirens.wid = Enumerable.Repeat(UInt32.MaxValue, Lun19Consts.MaxWirelessSirens).ToArray();

            // An empty ID is written back through the setter, which stores UInt32.MaxValue for
            // this slot and raises the IsChanged notification.
            if (string.IsNullOrEmpty(WirelesSirenId))
                WirelesSirenId = string.Empty;
            Update();
        }

        public int Number { get; set; }

        /// <summary>
        /// Empty input marks the slot unset with UInt32.MaxValue; otherwise the text is parsed as
        /// hex, so "1A2B" stores 0x00001A2B.
        /// </summary>
        private void SetWirelesSirenId(string value, int sirenNumber)
        {
          if (ConfigProxy != null)
            ConfigProxy.Configuration.WirelessSirens.wid[sirenNumber] = string.IsNullOrEmpty(value) ? UInt32.MaxValue
                : UInt32.Parse(value, NumberStyles.AllowHexSpecifier);
        }

        /// <summary>
        /// Hex view of the stored word: 0x1A2B gives "00001A2B", and UInt32.MaxValue gives an empty
        /// string.
        /// </summary>
        public string WirelesSirenId
        {
            get
            {
                if (ConfigProxy != null && ConfigProxy.Configuration.WirelessSirens.wid != null && 
                  ConfigProxy.Configuration.WirelessSirens.wid.Count() != 0)
                {
                    var res = string.Empty;
                    var wirelessSirenId = ConfigProxy.Configuration.WirelessSirens.wid[Number - 1];
                    if (wirelessSirenId != UInt32.MaxValue)
                    {
                        res = wirelessSirenId.ToString("X8");
                    }
                    return res;
                }
                return string.Empty;
            }
            set
            {
                SetWirelesSirenId(value, Number - 1);
                OnPropertyChanged("IsChangedWirelesSirenId");
            }
        }

        /// <summary>
        /// Same formatting as WirelesSirenId but read from the original configuration, as the
        /// baseline for IsChangedWirelesSirenId.
        /// </summary>
        public string OriginalWirelesSirenId
        {
            get
            {
              var config = ConfigProxyOrig.Configuration;
              if (config != null && config.WirelessSirens.wid != null && 
                config.WirelessSirens.wid.Count() != 0)
              {
                var res = string.Empty;
                var wirelessSirenId = config.WirelessSirens.wid[Number - 1];
                if (wirelessSirenId != UInt32.MaxValue)
                {
                  res = wirelessSirenId.ToString("X8");
                }
                return res;
              }
              return string.Empty;
            }
        }

        public bool IsChangedWirelesSirenId
        {
            get { return !WirelesSirenId.Equals(OriginalWirelesSirenId); }
        }
        #region IDataErrorInfo
        /// <summary>
        /// Validation applies only to the RieltaRk receiver and only to the NewWirelesSirenId
        /// column; every other case returns null. The text must parse as decimal in 1..16777214.
        /// The upper three bytes of the stored word are then compared with every other slot whose
        /// low byte is not 0xFF; unset slots hold UInt32.MaxValue and so are skipped.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
              string result = null;
              if (ConfigProxy.Configuration.Radio.WirelessZonesRecieverType != (byte)WirelesRecieverTypeEnum.RieltaRk)
                return null;
              if (columnName == "NewWirelesSirenId")
              {
                if (NewWirelesSirenId.Length == 0)
                  return null;
                try
                {
                  var id = UInt32.Parse(NewWirelesSirenId);
                  if (id < 1 || id > 16777214)
                    return Languages.Language.EnterNumberRange;
                }
                catch (System.FormatException)
                {
                  return Languages.Language.InvalidCharactersAllowedNum;
                }
                catch (System.OverflowException)
                {
                  return Languages.Language.EnterNumberRange;
                }
                var index = Number - 1;
                var config = ConfigProxy.Configuration;
                // Masking off the low byte drops the slot index the setter writes there, so two
                // slots holding the same entered number compare equal. This reads the stored word,
                // which the setter updates only for values up to 16777214.
                var id1 = config.WirelessSirens.wid[index] & 0xffffff00;
                for (int i = 0; i < Lun19Consts.MaxWirelessSirens; ++i)
                {
                  if (i == index)
                    continue;
                  if ((config.WirelessSirens.wid[i] & 0x000000ff) == 0xff)
                    continue;
                  var id2 = config.WirelessSirens.wid[i] & 0xffffff00;
                  if (id2 == id1)
                    return Languages.Language.DevIdExists;
                }
              }
              return result;
            }
        }

        /// <summary>
        /// The indexer matches no column for an empty name, so this is always null.
        /// </summary>
        public string Error
        {
            get
            {
                return this[string.Empty];
            }
        }
        #endregion
        /// <summary>
        /// For RieltaRk with a set slot, the stored bytes (on a little-endian host) are [index, b2,
        /// b1, b0], and the getter reassembles b0, b1, b2 into a decimal number. For example, slot
        /// index 2 with 1000 entered is stored as 0xE8030002 and reads back as "1000". Other
        /// receiver types, unset slots and parse failures return the raw _tmpId.
        /// </summary>
        public string NewWirelesSirenId
        {
            get
            {
                try
                {
                    if (ConfigProxy != null && ConfigProxy.Configuration.WirelessSirens.wid != null &&
                      ConfigProxy.Configuration.WirelessSirens.wid.Count() != 0)
                    {
                        var res = _tmpId;
                        var wirelessSirenId = ConfigProxy.Configuration.WirelessSirens.wid[Number - 1];
                        if (ConfigProxy.Configuration.Radio.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.RieltaRk)
                        {
                            if (wirelessSirenId != UInt32.MaxValue)
                            {
                              // Text above 16777214 is never stored by the setter, so it is echoed
                              // back for validation to report instead of being replaced by the
                              // stored value.
                              if (_tmpId.Length > 0 && UInt32.Parse(_tmpId) > 16777214)
                                return _tmpId;
                                var val = BitConverter.GetBytes(wirelessSirenId);
                                var senId = new[] { val[3], val[2], val[1], (byte)0 };
                                res = BitConverter.ToUInt32(senId, 0).ToString();
                            }
                        }
                        return res;
                    }
                }
                catch (System.FormatException)
                {
                }
                catch (System.OverflowException)
                {
                }
                return _tmpId;
            }
            set
            {
                // _tmpId always keeps the typed text, but the model changes only for RieltaRk:
                // empty text clears the slot to uint.MaxValue, and values up to 16777214 are
                // packed. Text that fails to parse or exceeds the limit leaves the stored word as
                // it was.
                _tmpId = value;
                var index = Number - 1;
                var config = ConfigProxy.Configuration;
                if (config.Radio.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.RieltaRk)
                {
                    try
                    {
                      if (string.IsNullOrEmpty(value))
                        config.WirelessSirens.wid[index] = uint.MaxValue;
                      else
                      {
                        if (UInt32.Parse(value) <= 16777214)
                        {
                          var val = BitConverter.GetBytes(UInt32.Parse(value));
                          // Puts the slot index in the low byte and the number's three low bytes
                          // above it in reverse order; 1000 in slot index 2 gives bytes {02, 00,
                          // 03, E8}, which is 0xE8030002 on a little-endian host.
                          var senId = new[] { (byte)index, val[2], val[1], val[0] };
                          config.WirelessSirens.wid[index] = BitConverter.ToUInt32(senId, 0);
                        }
                      }
                    }
                    catch (System.FormatException)
                    {
                    }
                    catch (System.OverflowException)
                    {
                    }
                }
                OnPropertyChanged("IsChangedNewWirelesSirenId");
            }
        }

        /// <summary>
        /// Baseline for IsChangedNewWirelesSirenId: for RieltaRk it decodes the original word the
        /// same way as NewWirelesSirenId, for other receiver types it shows hex, and an unset slot
        /// gives empty.
        /// </summary>
        public string OriginalNewWirelesSirenId
        {
            get
            {
                if (ConfigProxyOrig != null && ConfigProxyOrig.Configuration.WirelessSirens.wid != null && 
                  ConfigProxyOrig.Configuration.WirelessSirens.wid.Count() != 0)
                {
                    var res = string.Empty;
                    var wirelessSirenId = ConfigProxyOrig.Configuration.WirelessSirens.wid[Number - 1];
                    if (wirelessSirenId != UInt32.MaxValue)
                    {
                        if (ConfigProxyOrig.Configuration.Radio.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.RieltaRk)
                        {
                            var val = BitConverter.GetBytes(wirelessSirenId);
                            var senId = new[] { val[3], val[2], val[1], (byte)0 };
                            res = BitConverter.ToUInt32(senId, 0).ToString();
                        }
                        else
                            res = wirelessSirenId.ToString("X8");
                    }
                    return res;
                }
                return string.Empty;
            }
        }

        public bool IsChangedNewWirelesSirenId
        {
            get { return !NewWirelesSirenId.Equals(OriginalNewWirelesSirenId); }
        }

        /// <summary>
        /// Inverted bit flag: true means bit Number - 1 of armAckEnabled is cleared. For Number 3
        /// the mask is 0x0004, so true clears that bit and false sets it.
        /// </summary>
        public bool OutsAsSirenKeyFobAck
        {
            get
            {
                return (ConfigProxy.Configuration.WirelessSirens.armAckEnabled & (1 << (Number - 1))) == 0;
            }
            set
            {
              if (value)
              {
                ConfigProxy.Configuration.WirelessSirens.armAckEnabled &= (ushort)~(1 << (Number - 1));
              }
              else
              {
                ConfigProxy.Configuration.WirelessSirens.armAckEnabled |= (ushort)(1 << (Number - 1));
              }
              OnPropertyChanged("IsChangedOutsAsSirenKeyFobAck");
            }
        }

        public bool IsChangedOutsAsSirenKeyFobAck
        {
            get
            {
                return !OutsAsSirenKeyFobAck.Equals(OriginOutsAsSirenKeyFobAck);
            }
        }

        /// <summary>
        /// Reads the same bit from the original configuration, and gives false when there is no
        /// original proxy.
        /// </summary>
        protected bool OriginOutsAsSirenKeyFobAck
        {
            get
            {
                return ConfigProxyOrig != null &&
                  (ConfigProxyOrig.Configuration.WirelessSirens.armAckEnabled & (1 << (Number - 1))) == 0;
            }
        }

        public bool IsRepeaterEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Creates a temporary WirelesZoneViewModel for zone 1 on the same proxy just to take its
        /// repeater zone list, then caches that list in _zoneNumbers for RepeaterZoneNumber.
        /// </summary>
        public List<string> RepeaterZonesNumberList
        {
            get
            {
                var wirelesZoneViewModel = new WirelesZoneViewModel(ConfigProxy, 1);
                _zoneNumbers = wirelesZoneViewModel.RepeaterZonesNumberList;
                return _zoneNumbers;
            }
        }

        /// <summary>
        /// Repeaters apply only to the RieltaRkAxsem and RieltaRkNew receiver types. The stored id
        /// is zero-based and 255 means none, so a stored 3 shows as "4".
        /// </summary>
        public string RepeaterZoneNumber
        {
            get
            {
                byte type = ConfigProxy.Configuration.Radio.WirelessZonesRecieverType;

                if (type == (int)WirelesRecieverTypeEnum.RieltaRkAxsem || type == (int)WirelesRecieverTypeEnum.RieltaRkNew)
                {
                    int number = Number - 1;
                    byte sirenRetranslatorId = ConfigProxy.Configuration.WirelessSirenRetranslatorId[number];
                    if (sirenRetranslatorId < 255)
                    {
                        var value1 = (sirenRetranslatorId + 1).ToString();
                        if (_zoneNumbers.Exists(x => x == value1))
                            return value1;
                        // A stored repeater that is not in the current zone list is cleared in the
                        // model as a side effect of reading, and the view shows NotUse.
                        ConfigProxy.Configuration.WirelessSirenRetranslatorId[number] = 255;
                        return NorbeRex.Lun19.Languages.Language.NotUse;
                    }
                }
                return NorbeRex.Lun19.Languages.Language.NotUse;
            }
            set
            {
                int number = Number - 1;
                // Reverses the getter's mapping: "4" stores 3, and the NotUse label stores 255.
                if (value != Languages.Language.NotUse)
                {
                    ConfigProxy.Configuration.WirelessSirenRetranslatorId[number] =
                        (byte)(Int32.Parse(value) - 1);
                }
                else
                   ConfigProxy.Configuration.WirelessSirenRetranslatorId[number] = 255;
                OnPropertyChanged("IsChangedRepeaterZoneNumber");
            }
        }

        /// <summary>
        /// Same mapping read from the original configuration, without the zone-list check or any
        /// write.
        /// </summary>
        public string OriginalRepeaterZoneNumber
        {
            get
            {
                byte type = ConfigProxyOrig.Configuration.Radio.WirelessZonesRecieverType;

                if (type == (int)WirelesRecieverTypeEnum.RieltaRkAxsem || type == (int)WirelesRecieverTypeEnum.RieltaRkNew)
                {
                    int number = Number - 1;
                    byte sirenRetranslatorId = ConfigProxyOrig.Configuration.WirelessSirenRetranslatorId[number];
                    if (sirenRetranslatorId < 255)
                    {
                        return (sirenRetranslatorId + 1).ToString();
                    }
                }
                return NorbeRex.Lun19.Languages.Language.NotUse;
            }
        }

        public bool IsChangedRepeaterZoneNumber
        {
          get { return !RepeaterZoneNumber.Equals(OriginalRepeaterZoneNumber); }
        }
        #endregion
    }
}
