/*
 * Presents one wireless output of the configuration, stored at WrlsOuts[Number - 1], as bindable
 * properties: its hexadecimal ID, its type, an acknowledgement bit and its repeater zone. Each
 * value can be compared with the snapshot from GetOriginalLunConfigurationProxy. Type changes are
 * pushed to dependent properties and raised as EventTypeChanged with the zero-based index.
 * RepeaterZoneNumber checks the stored repeater against _zoneNumbers, which only
 * RepeaterZonesNumberList fills, so that list has to be read first. IDataErrorInfo validates only
 * WirelessOutputId, and only when the receiver type is RieltaRk.
 */
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Consts;
using Configurator.Lun19.Model.Enum;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun19.Languages;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace NorbeRex.Lun19.ViewModel
{
    public class WirelessOutputViewModel : DecoratorViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// Maps the stored type byte to its display label. Bytes 2, 3, 4 and anything above 12 have
        /// no entry.
        /// </summary>
        private Dictionary<byte, string> _outTypes;

        #endregion

        #region Properties
        private Lun19ConfigurationProxy ConfigProxy { get { return _model as Lun19ConfigurationProxy; } }
        private Lun19ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy; } }

        private List<string> _zoneNumbers;
        private void InitializeOutTypes()
        {
            _outTypes = new Dictionary<byte, string>
            {
              { 0, Languages.Language.NotUsed },
              { 1, Languages.Language.OutSiren },
              { 5, Languages.Language.PM_Alarm_Common },
              { 6, Languages.Language.PM_Alarm_Group1 },
              { 7, Languages.Language.PM_Alarm_Group2 },
              { 8, Languages.Language.PM_User_Group1 },
              { 9, Languages.Language.PM_User_Group2 },
              { 10, Languages.Language.PM_PCN },
              { 11, Languages.Language.PM_Armed_Group1 },
              { 12, Languages.Language.PM_Armed_Group2 }
            };
        }

        public WirelessOutputViewModel(BaseLun11ConfigurationProxy model, int number) : base(model)
        {
            // The caller passes a zero-based index, and Number is one-based. Every array access
            // below subtracts 1 again.
            Number = number + 1;
            InitializeOutTypes();

          // Types takes the labels from _outTypes.Values, which is the list the view offers.
          Types = new List<string>(_outTypes.Values);
            Update();
        }
        public int Number { get; set; }
        public string WirelessOutputId
        {
            get
            {
                if (ConfigProxy != null)
                {
                    var res = string.Empty;
                    // UInt32.MaxValue marks an output with no ID and is shown as an empty string.
                    var wirelessOutputId = ConfigProxy.Configuration.WrlsOuts[Number - 1].wid;
                    if (wirelessOutputId != UInt32.MaxValue)
                    {
                        // Always eight upper-case hex digits. For example, 0x1A2B3C is shown as
                        // "001A2B3C".
                        res = wirelessOutputId.ToString("X8");
                    }
                    return res;
                }
                return string.Empty;
            }
            set
            {
                if (ConfigProxy != null)
                {
                  // Assigning through a ref to the array element writes wid into the stored
                  // element itself.
                  ref Model.WirelessOutConfig wirelessOut = ref ConfigProxy.Configuration.WrlsOuts[Number - 1];
                  // An empty value stores UInt32.MaxValue, the no-ID marker. Other text is parsed
                  // as bare hex without a 0x prefix. Text that fails to parse throws before the
                  // notification, leaving wid unchanged.
                  wirelessOut.wid = string.IsNullOrEmpty(value) ? UInt32.MaxValue : UInt32.Parse(value, NumberStyles.AllowHexSpecifier);
                }
                OnPropertyChanged("IsChangedWirelessOutputId");
            }
        }
        public string OriginalWirelessOutputId
        {
            get
            {
              var config = ConfigProxyOrig.Configuration;
              if (config != null)
              {
                var res = string.Empty;
                var wirelessOutputId = config.WrlsOuts[Number - 1].wid;
                if (wirelessOutputId != UInt32.MaxValue)
                {
                  res = wirelessOutputId.ToString("X8");
                }
                return res;
              }
              return string.Empty;
            }
        }

        public bool IsChangedWirelessOutputId
        {
            get { return !WirelessOutputId.Equals(OriginalWirelessOutputId); }
        }

        public bool IsZoneRepeater { get; protected set; }
        private void GetZoneCkeckEnabled(byte keyOutType)
        {
        }

        public bool IsGroupCheckEnabled { get; protected set; }
        private void GetGroupCkeckEnabled(byte keyOutType)
        {
        }

        public List<string> Types { get; set; }
        public event EventHandler<GenericEventArgs<int>> EventTypeChanged;

        public string Type
        {
            get
            {
                var resultValue = string.Empty;
                // TryGetValue leaves resultValue null when the stored byte has no label.
                _outTypes.TryGetValue(ConfigProxy.Configuration.WrlsOuts[Number - 1].type, out resultValue);

                var keyOutType = _outTypes.KeyByValue(resultValue);
                GetZoneCkeckEnabled(keyOutType);
                GetGroupCkeckEnabled(keyOutType);
                OnPropertyChanged("IsZoneRepeater");
                return resultValue;
            }
            set
            {
                var keyOutType = _outTypes.KeyByValue(value);
                // KeyByValue maps the chosen label back to its byte, and that byte is stored as
                // the output type.
                ConfigProxy.Configuration.WrlsOuts[Number - 1].type = keyOutType;
                GetZoneCkeckEnabled(keyOutType);
                GetGroupCkeckEnabled(keyOutType);
                OnPropertyChanged("IsZoneRepeater");
                OnPropertyChanged("IsChangedType");
                // Both properties depend on the type: the acknowledgement checkbox is offered only
                // while the type is OutSiren.
                OnPropertyChanged("OutputAsKeyFobAck");
                OnPropertyChanged("OutsAsSirenKeyFobAckVisible");
                if (EventTypeChanged != null)
                    EventTypeChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }

        public string OriginalType
        {
            get
            {
              return GetOriginalType();
            }
        }

        private string GetOriginalType()
        {
          var orginalValue = string.Empty;
          if (ConfigProxyOrig != null)
            _outTypes.TryGetValue(ConfigProxyOrig.Configuration.WrlsOuts[Number - 1].type, out orginalValue);
          return orginalValue;
        }

        public bool IsChangedType
        {
            // Reports a change only when both labels exist and differ, so an unlabelled type on
            // either side never counts as changed.
            get { return OriginalType != null && Type != null && !Type.Equals(OriginalType); }
        }

        public bool OutsAsSirenKeyFobAckVisible
        {
            get
            {
                return Type == Languages.Language.OutSiren;
            }
        }

        public bool OutputAsKeyFobAck
        {
            get
            {
                // Bit Number - 1 of WirelessOutArmAckDisabled set means the acknowledgement is
                // off. For example, output 3 uses mask 1 << 2 = 4, and the property is true while
                // that bit is clear.
                return (ConfigProxy.Configuration.WirelessOutArmAckDisabled & (1 << (Number - 1))) == 0;
            }
            set
            {
              if (value)
              {
                // Turning the acknowledgement on clears the output's disable bit. Turning it off
                // sets the bit.
                ConfigProxy.Configuration.WirelessOutArmAckDisabled &= (ushort)~(1 << (Number - 1));
              }
              else
              {
                ConfigProxy.Configuration.WirelessOutArmAckDisabled |= (ushort)(1 << (Number - 1));
              }
              OnPropertyChanged("IsChangedOutputAsKeyFobAck");
            }
        }

        public bool IsChangedOutputAsKeyFobAck
        {
            get
            {
                return !OutputAsKeyFobAck.Equals(OriginOutputAsKeyFobAck);
            }
        }

        public bool IsRepeaterEnabled
        {
            get { return true; }
        }

        public List<string> RepeaterZonesNumberList
        {
            get
            {
                // Builds a temporary WirelesZoneViewModel for zone 1 only to borrow its list. The
                // result is kept in _zoneNumbers, which RepeaterZoneNumber then checks against.
                var wirelesZoneViewModel = new WirelesZoneViewModel(ConfigProxy, 1);
                _zoneNumbers = wirelesZoneViewModel.RepeaterZonesNumberList;
                return _zoneNumbers;
            }
        }
        protected bool OriginOutputAsKeyFobAck
        {
            get
            {
                return ConfigProxyOrig != null &&
                  (ConfigProxyOrig.Configuration.WirelessOutArmAckDisabled & (1 << (Number - 1))) == 0;
            }
        }

        public string RepeaterZoneNumber
        {
            get
            {
              // A repeater applies only to these three receiver types. Any other type reads as
              // NotUse without touching the stored value.
              var type = ConfigProxy.Configuration.Radio.WirelessZonesRecieverType;
              if (type == (int)WirelesRecieverTypeEnum.RieltaRkAxsem || 
                  type == (int)WirelesRecieverTypeEnum.ProtectionAndSecurity ||
                type == (int)WirelesRecieverTypeEnum.RieltaRkNew)
                {
                    var number = Number - 1;
                    var retranslatorId = ConfigProxy.Configuration.WrlsOuts[number].RetranslatorId;
                    // 255 means no repeater.
                    if (retranslatorId < 255)
                    {
                        // The label shows the id plus 1, then the id plus 23 in parentheses. For
                        // example, id 0 gives "1 (23)" and id 4 gives "5 (27)".
                        var value1 = string.Format("{0} ({1})", retranslatorId + 1, retranslatorId + 23);
                        if (_zoneNumbers.Exists(x => x == value1))
                            return value1;
                        // A repeater missing from _zoneNumbers is cleared to 255 in the
                        // configuration, so this read changes the model.
                        ConfigProxy.Configuration.WrlsOuts[number].RetranslatorId = 255;
                        return Languages.Language.NotUse;
                    }
                }
                return Languages.Language.NotUse;
            }
            set
            {
              var number = Number - 1;
              if (value != Languages.Language.NotUse)
              {
                var val = value.Split('(');
                // Only the text before '(' is used. For example, "5 (27)" gives "5 ", and
                // Int32.Parse accepts the trailing space by default, giving 5 - 1 = 4.
                ConfigProxy.Configuration.WrlsOuts[number].RetranslatorId = (byte)(Int32.Parse(val[0]) - 1);
              }
              else ConfigProxy.Configuration.WrlsOuts[number].RetranslatorId = 255;

              OnPropertyChanged("IsChangedRepeaterZoneNumber");
            }
        }
        public string OriginalRepeaterZoneNumber
        {
            get
            {
                byte type = ConfigProxyOrig.Configuration.Radio.WirelessZonesRecieverType;
                if (type == (int)WirelesRecieverTypeEnum.RieltaRkAxsem ||
                    type == (int)WirelesRecieverTypeEnum.ProtectionAndSecurity ||
                    type == (int)WirelesRecieverTypeEnum.RieltaRkNew)
                {
                  var number = Number - 1;
                  var retranslatorId = ConfigProxyOrig.Configuration.WrlsOuts[number].RetranslatorId;
                  if (retranslatorId < 255)
                  {
                    // Unlike the live getter, this one does not check the label against
                    // _zoneNumbers.
                    return string.Format("{0} ({1})", retranslatorId + 1, retranslatorId + 23);
                  }
                }
                return Languages.Language.NotUse;
            }
        }

        public bool IsChangedRepeaterZoneNumber
        {
          get { return !RepeaterZoneNumber.Equals(OriginalRepeaterZoneNumber); }
        }
        #endregion

        #region IDataErrorInfo
        public string this[string columnName]
        {
          get
          {
            string result = null;
            // Every other receiver type gets no validation at all.
            if (ConfigProxy.Configuration.Radio.WirelessZonesRecieverType != (byte)WirelesRecieverTypeEnum.RieltaRk)
              return null;
            if (columnName == "WirelessOutputId")
            {
              if (WirelessOutputId.Length == 0)
                return null;
              try
              {
                // Shifting right by 8 drops the low byte and keeps the upper 24 bits. For example,
                // "00000105" gives 1, and "000000FF" gives 0, which is out of range.
                var id = UInt32.Parse(WirelessOutputId, NumberStyles.AllowHexSpecifier) >> 8;
                // 16777214 is 0xFFFFFE, the largest 24-bit value below 0xFFFFFF.
                if (id < 1 || id > 16777214)
                  return Languages.Language.EnterNumberRange;
              }
              catch (System.FormatException)
              {
                return Languages.Language.InvalidCharactersAllowedNum;
              }
              var index = Number - 1;
              var config = ConfigProxy.Configuration;
              // Duplicates are detected on the upper 24 bits only, so IDs that differ just in
              // their low byte count as the same device.
              var id1 = config.WrlsOuts[index].wid & 0xffffff00;
              for (int i = 0; i < Lun19Consts.MaxWirelessOutputs; ++i)
              {
                if (i == index)
                  continue;
                // Outputs whose low byte is 0xFF are skipped, which includes every output with the
                // no-ID value UInt32.MaxValue.
                if ((config.WrlsOuts[i].wid & 0x000000ff) == 0xff)
                  continue;
                var id2 = config.WrlsOuts[i].wid & 0xffffff00;
                if (id2 == id1)
                  return Languages.Language.DevIdExists;
              }
            }
            return result;
          }
        }

        public string Error
        {
          get
          {
            // An empty column name never matches "WirelessOutputId", so Error is always null.
            return this[string.Empty];
          }
        }
        #endregion
    }
}
