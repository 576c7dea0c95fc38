/*
 * Presents one output entry of a Lun23 configuration, picked by a zero-based index, as bindable
 * properties for type, zone and two group flags, each paired with an original value and a changed
 * flag. Reads and writes go straight into the Outs array of the current proxy, while original
 * values come from the proxy that GetOriginalLunConfigurationProxy returns. A byte-to-label
 * dictionary turns the stored type code into display text and back again. Zones are stored
 * zero-based but shown one-based. Group flags are single bits of GroupMask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeRex.Lun23.Extensions;
using NorbeRex.Lun23.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun23.ViewModel
{
    public class OutViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Maps each stored out type code to its localized label. It is filled by
        /// InitializeOutTypes in the constructor before any type lookup runs.
        /// </summary>
        protected Dictionary<byte, string> m_OutTypes;

        private Lun23ConfigurationProxy ConfigProxy
        {
            // The as cast gives null when the model is another proxy type; then
            // _outsConfigurations is null and Zone returns 0.
            get { return _model as Lun23ConfigurationProxy; }
        }

        private Lun23ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun23ConfigurationProxy; }
        }

        private OutConfiguration[] _outsConfigurations
        {
            get { return (ConfigProxy != null)
                    ? ConfigProxy.Configuration.Outs
                    : null; }
        }

        public Dictionary<byte, string> OutTypes
        {
            get { return m_OutTypes; }
            protected set { m_OutTypes = value; }
        }

        protected readonly int _number;
        /// <summary>
        /// Converts the zero-based index to a one-based display number, so index 0 shows as 1.
        /// </summary>
        public int Number
        {
            get { return _number + 1; }
        }

        public List<string> ZonesNumbers { get; set; }

        public List<string> Types { get; set; }

        public bool Group1
        {
            get { return GetGroupValue(0); }
            set
            {
                SetGroupValue(0, value);
                // Only the changed flag is raised here; ResetGroups raises Group1 and Group2
                // themselves.
                OnPropertyChanged("IsChangedGroup1");
            }
        }

        public bool Group2
        {
            get { return GetGroupValue(1); }
            set
            {
                SetGroupValue(1, value);
                OnPropertyChanged("IsChangedGroup2");
            }
        }

        public string OriginalType
        {
            get { return GetOriginalType(); }
            set { }
        }

        protected string GetOriginalType()
        {
            string outValue = string.Empty;
            // When the original code has no dictionary entry, TryGetValue leaves outValue null, so
            // IsChangedType reports false rather than a spurious change.
            if (ConfigProxyOrig != null)  m_OutTypes.TryGetValue(ConfigProxyOrig.Configuration.Outs[_number].Type, out outValue);

            return outValue;
        }

        public bool IsChangedType
        {
            get
            { return (OriginalType != null && Type != null && !Type.Equals(OriginalType)); }
        }

        public string OriginalZoneNumber
        {
            get
            {
                return GetOriginalZoneNumber();
            }
        }

        protected string GetOriginalZoneNumber()
        {
            return ConfigProxyOrig != null
                       ? ((byte) (ConfigProxyOrig.Configuration.Outs[_number].Zone + 1)).ToString()
                       : string.Empty;
        }

        public bool IsChangedZoneNumber
        {
            get
            {
                // With no original proxy, OriginalZoneNumber is empty, so this reports a change.
                return (!ZoneNumber.Equals(OriginalZoneNumber));
            }
        }

        public bool OriginalGroup1
        {
            get
            {
                return GetOriginalGroupValue(0);
            }
            set { }
        }

        public bool IsChangedGroup1
        {
            get
            {
                return (!Group1.Equals(OriginalGroup1));
            }
        }

        public bool OriginalGroup2
        {
            get
            {
                return GetOriginalGroupValue(1);
            }
            set { }
        }

        public bool IsChangedGroup2
        {
            get
            {
                return (!Group2.Equals(OriginalGroup2));
            }
        }

        public bool OriginalGroup3
        {
            get
            {
                return GetOriginalGroupValue(2);
            }
            set { }
        }

        protected bool GetOriginalGroupValue(int groupNumber)
        {
            // Tests the bit at groupNumber: with a GroupMask of 5, groups 0 and 2 are true and
            // group 1 is false.
            return ConfigProxyOrig != null &&
                   0 <
                   (ConfigProxyOrig.Configuration.Outs[_number].GroupMask & (1 << groupNumber));
        }

        public OutViewModel(BaseLun23ConfigurationProxy model, int _outNumber)
            : base(model)
        {
            _number = _outNumber;
            InitializeOutTypes();
            // Copies the labels so a list control can offer every type.
            Types = new List<string>(m_OutTypes.Values);
            // Offers "1" to "18", matching the one-based Zone display.
            ZonesNumbers = new List<string>(Enumerable.Range(1, 18).Select(x => x.ToString()));
            // Runs only after m_OutTypes, Types and ZonesNumbers have been built.
            Update();
        }

        protected void InitializeOutTypes()
        {
            // Twelve codes, 0 to 11; any stored code outside this set has no label.
            m_OutTypes = new Dictionary<byte, string>()
                {
                    { 0, Languages.Language.NotUsed},
                    { 1, Languages.Language.OutSiren},
                    { 2, Languages.Language.OutLedGroup1},
                    { 3, Languages.Language.OutLedGroup2},
                    { 4, Languages.Language.OutAlarmOverall},
                    { 5, Languages.Language.OutGroupAlarm1},
                    { 6, Languages.Language.OutGroupAlarm2},
                    { 7, Languages.Language.OutFire},
                    { 8, Languages.Language.OutPcnControl},
                    { 9, Languages.Language.OutFireSensorSupply},
                    { 10, Languages.Language.OutArmedGroup1},
                    { 11, Languages.Language.OutArmedGroup2},
                };
        }

        public event EventHandler<GenericEventArgs<int>> EventTypeChanged;

        public string Type
        {
            get
            {
                string outValue = string.Empty;
                // The stored code is turned into its label, and that label is then turned back
                // into a key for the enable checks.
                m_OutTypes.TryGetValue(_outsConfigurations[_number].Type, out outValue);
                byte keyOutType = m_OutTypes.FindKeyByValue(outValue);

                GetZoneCkeckEnabled(keyOutType);
                GetGroupCkeckEnabled(keyOutType);
                OnPropertyChanged("IsZoneRepeater");
                OnPropertyChanged("IsGroupCheckEnabled");
                return outValue;
            }
            set
            {
                string outValue = string.Empty;
                m_OutTypes.TryGetValue(_outsConfigurations[_number].Type, out outValue);
                byte keyOutType = m_OutTypes.FindKeyByValue(value);
                _outsConfigurations[_number].Type = keyOutType;

                GetZoneCkeckEnabled(keyOutType);
                GetGroupCkeckEnabled(keyOutType);
                // Group bits are cleared when the selected label differs from the old one or when
                // group checks are not enabled.
                if (!IsGroupCheckEnabled || outValue != value)
                {
                    ResetGroups();
                }
                OnPropertyChanged("IsZoneRepeater");
                OnPropertyChanged("IsGroupCheckEnabled");
                OnPropertyChanged("IsChangedType");
                // Passes the zero-based index so listeners can find this entry in the Outs array.
                if (null != EventTypeChanged)
                    EventTypeChanged(this, new GenericEventArgs<int>(Number - 1));
            }
        }

        protected void ResetGroups()
        {
            Group1 = false;
            Group2 = false;
            OnPropertyChanged("Group1");
            OnPropertyChanged("Group2");
            OnPropertyChanged("IsGroupCheckEnabled");
        }

        public string ZoneNumber
        {
            get
            {
                return Zone.ToString();
            }
            set
            {
                // byte.Parse throws on text that is not a number from 0 to 255.
                Zone = byte.Parse(value);
                OnPropertyChanged("IsChangedZoneNumber");
            }
        }

        public byte Zone
        {
            get
            {
                if (null != _outsConfigurations)
                    return (byte) (_outsConfigurations[_number].Zone + 1);
                return 0;
            }

            set
            {
                // Stores value minus one. For example, "5" is stored as 4, and 0 wraps to 255
                // under the unchecked byte cast.
                _outsConfigurations[_number].Zone = (byte) (value - 1);
            }
        }

        protected void GetGroupCkeckEnabled(byte keyOutType)
        {
        }

        protected void GetZoneCkeckEnabled(byte keyOutType)
        {
        }

        public bool IsZoneRepeater
        {
            get; protected set;
        }

        public bool IsGroupCheckEnabled
        {
            get; protected set;
        }

        protected bool GetGroupValue(int groupNumber)
        {
            return 0 <
                   (_outsConfigurations[_number].GroupMask & (1 << groupNumber));
        }

        protected void SetGroupValue(byte groupNumber, bool value)
        {
            if (value)
            {
                // Sets one bit. For example, group 1 on a mask of 1 gives 3.
                _outsConfigurations[_number].GroupMask |= (ushort)(1 << groupNumber);
            }
            else
            {
                // Clears one bit. For example, group 1 on a mask of 3 gives 1.
                _outsConfigurations[_number].GroupMask &= (ushort)(~(1 << groupNumber));
            }
        }

        public void SetOutTypeByKeypress(int number)
        {
            string outValue = m_OutTypes.GetValueByIndex(number);
            // Assigns only when the index lookup gives a non-empty label. Type is raised here
            // because its setter does not raise it.
            if (outValue != String.Empty)
            {
                Type = outValue;
                OnPropertyChanged("Type");
            }
        }
    }
}
