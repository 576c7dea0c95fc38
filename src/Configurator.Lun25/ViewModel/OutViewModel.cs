/*
 * Presents one alarm output of the configuration for editing: its type, zone, two group bits, text
 * and key-fob siren bit, each read from and written straight into the Outs, OutsText and
 * KeychainEnableSiren data of the shared model. Each edited value has an Original counterpart read
 * from the original configuration proxy and an IsChanged flag comparing the two, so the view can
 * mark edits. The type is shown as a label from a code-to-label table built in the constructor.
 * Setting it writes the code back, recomputes which extra controls apply, may clear the group bits
 * and raises EventTypeChanged with the zero-based output index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeRex.Lun25.Extensions;
using NorbeRex.Lun25.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun25.ViewModel
{
    /// <summary>
    /// _number is fixed per instance; several instances share one model and differ only in the
    /// output index they read.
    /// </summary>
    public class OutViewModel : DecoratorViewModelBase 
    {

        #region Fields and Properties

        /// <summary>
        /// Null when the model is not a Lun25ConfigurationProxy; members that use it dereference it
        /// directly and so require that type.
        /// </summary>
        private Lun25ConfigurationProxy ConfigProxy { get { return _model as Lun25ConfigurationProxy; } }

        /// <summary>
        /// Used only by the Original and IsChanged members; when it is null those report empty,
        /// zero or false values.
        /// </summary>
        private Lun25ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun25ConfigurationProxy; } }

        /// <summary>
        /// Returns null instead of throwing for other model types; only the Zone getter checks for
        /// that, every other accessor indexes it directly.
        /// </summary>
        private OutConfiguration[] OutsConfig { get { Lun25ConfigurationProxy configProxy = _model as Lun25ConfigurationProxy; return (configProxy != null) ? configProxy.Configuration.Outs : null; } }
   
        /// <summary>
        /// Keys are the type codes stored in OutConfiguration.Type, values the localized labels
        /// shown for selection; built once per instance by InitializeOutTypes.
        /// </summary>
        protected Dictionary<byte, String> m_OutTypes;
        
        public Dictionary<byte, String> OutTypes
        {
            get { return m_OutTypes; }
            protected set { m_OutTypes = value; }
        }

        /// <summary>
        /// Zero-based index of this output in Outs; OutsText and the key-fob bit use the same
        /// position through Number - 1.
        /// </summary>
        protected readonly int _number;

        /// <summary>
        /// One-based for display, e.g. _number 0 shows as output 1.
        /// </summary>
        public int Number
        {
            get { return _number + 1; }
        }

        /// <summary>
        /// Display choices "1" to "49" for ZoneNumber, filled by the constructor.
        /// </summary>
        public List<string> ZonesNumbers { get; set; }

        /// <summary>
        /// Labels of m_OutTypes in the dictionary's enumeration order, bound as the type choices.
        /// </summary>
        public List<string> Types { get; set; }

        /// <summary>
        /// Bit 0 of the output's GroupMask; the setter raises only IsChangedGroup1, while the value
        /// itself is announced by ResetGroups.
        /// </summary>
        public bool Group1 
        {
            get
            {
                return GetGroupValue(0);
            }
            set
            {
                SetGroupValue(0, value);
                OnPropertyChanged("IsChangedGroup1");
            }
        }

        /// <summary>
        /// Same as Group1 for bit 1 of GroupMask.
        /// </summary>
        public bool Group2 
        {
            get 
            {
                return GetGroupValue(1); 
            } 
            set 
            {
                SetGroupValue(1, value);
                OnPropertyChanged("IsChangedGroup2");
            } 
        }

        public String OriginalType { get { return GetOriginalType(); } }

        /// <summary>
        /// Looks up this output's original code; if the code has no entry, TryGetValue leaves
        /// result null, and IsChangedType then reports no change.
        /// </summary>
        protected String GetOriginalType()
        {
            String result = String.Empty;

            if (ConfigProxyOrig != null)
                m_OutTypes.TryGetValue(ConfigProxyOrig.Configuration.Outs[_number].Type, out result);

            return result;
        }

        public bool IsChangedType
        {
            get
            {
                // The null checks matter because GetOriginalType and the Type getter return null
                // for a code with no label.
                return OriginalType != null && Type != null && !Type.Equals(OriginalType);
            }
        }

        public String OriginalZoneNumber { get { return GetOriginalZoneNumber(); } }

        /// <summary>
        /// Adds one to the stored zero-based zone exactly as the Zone getter does, e.g. stored 4
        /// gives "5", so the two strings are equal when nothing changed.
        /// </summary>
        protected String GetOriginalZoneNumber()
        {
            return (ConfigProxyOrig != null)? ((byte)(ConfigProxyOrig.Configuration.Outs[_number].Zone + 1)).ToString(): String.Empty;
        }

        public bool IsChangedZoneNumber
        {
            get
            {
                return !ZoneNumber.Equals(OriginalZoneNumber);
            }
        }

        public bool OriginalGroup1 { get { return GetOriginalGroupValue(0); } }

        public bool IsChangedGroup1
        {
            get
            {
               return !Group1.Equals(OriginalGroup1);
            }
        }

        public bool OriginalGroup2 { get { return GetOriginalGroupValue(1); }}
          
        public bool IsChangedGroup2
        {
            get
            {
                return !Group2.Equals(OriginalGroup2);
            }
        }

        /// <summary>
        /// Reads bit 2 of the original mask; this view model edits only bits 0 and 1.
        /// </summary>
        public bool OriginalGroup3 {  get { return GetOriginalGroupValue(2); }}

        protected bool GetOriginalGroupValue(int groupNumber)
        {
            // Tests one bit of the original GroupMask, e.g. mask 0x0002 gives true for groupNumber
            // 1 and false for 0; false when there is no original.
            return ConfigProxyOrig != null && 0 < (ConfigProxyOrig.Configuration.Outs[_number].GroupMask & (1 << groupNumber)); 
        }

        #endregion

        #region Construction and Initialization

        /// <summary>
        /// outNumber is the zero-based output index. The order below matters: the type table must
        /// exist before Types copies its labels, and Update runs last on a fully built instance.
        /// </summary>
        public OutViewModel(BaseLun25ConfigurationProxy model, int outNumber)
            : base(model)
        {
            _number = outNumber;
            InitializeOutTypes();
            Types = new List<String>(m_OutTypes.Values);
            // Enumerable.Range(1, 49) yields 1 through 49, the one-based zone numbers that the
            // Zone setter turns back into 0 through 48.
            ZonesNumbers = new List<String>(Enumerable.Range(1, 49).Select(x => x.ToString()));
            Update();
        }

        protected void InitializeOutTypes()
        {
            // Rewrites a "19 - " prefix in the shared label to "15 - ", so the text shown matches
            // its key 15 in this table.
            String fireExitIndicator = Languages.Language.FireExitIndicator.Replace("19 - ", "15 - ");

            // Codes 0 to 15; a stored code outside this set has no label.
            m_OutTypes = new Dictionary<byte, string>()
            {
                {0, Languages.Language.NotUsed},                  
                {1, Languages.Language.OutSiren},                  
                {2, Languages.Language.OutLedGroup1},           
                {3, Languages.Language.OutLedGroup2},         
                {4, Languages.Language.OutAlarmOverall},        
                {5, Languages.Language.OutGroupAlarm1},         
                {6, Languages.Language.OutGroupAlarm2},         
                {7, Languages.Language.OutFire},                 
                {8, Languages.Language.OutPcnControl},        
                {9, Languages.Language.OutFireSensorSupply},    
                {10, Languages.Language.OutArmedGroup1},        
                {11, Languages.Language.OutArmedGroup2},       
                {12, Languages.Language.OutLedGroupAlarm1},    
                {13, Languages.Language.OutLedGroupAlarm2},   
                {14, Languages.Language.OutZoneRepeat},   
                {15, fireExitIndicator}   
            };            
        }

        /// <summary>
        /// Clears both bits through the Group setters, which also raise the IsChangedGroup
        /// notifications, then announces the new values and the group-check state.
        /// </summary>
        protected void ResetGroups()
        {
            Group1 = false;
            Group2 = false;
            OnPropertyChanged("Group1");
            OnPropertyChanged("Group2");
            OnPropertyChanged("IsGroupCheckEnabled");
        }

        protected void GetGroupCkeckEnabled(byte keyOutType)
        {
            // Group checkboxes are enabled only for code 8, the OutPcnControl type.
            IsGroupCheckEnabled = (keyOutType == 8);
        }

        protected void GetZoneCkeckEnabled(byte keyOutType)
        {
            // The zone selector applies only to code 14, the OutZoneRepeat type.
            IsZoneRepeater = (keyOutType == 14);
        }

        protected bool GetGroupValue(int groupNumber)
        {
            // Reads one bit of the live GroupMask, e.g. mask 0x0003 gives true for groups 0 and 1.
            return 0 < (OutsConfig[_number].GroupMask & (1 << groupNumber));
        }

        /// <summary>
        /// Sets or clears one bit and casts back to ushort, keeping the other bits; e.g. mask
        /// 0x0001 with group 1 set becomes 0x0003, and clearing group 0 then gives 0x0002.
        /// </summary>
        protected void SetGroupValue(byte groupNumber, bool value)
        {
            if (value)
            {
                OutsConfig[_number].GroupMask = (ushort)(OutsConfig[_number].GroupMask| (1 << groupNumber));
            } 
            else 
            {
                OutsConfig[_number].GroupMask =(ushort)(OutsConfig[_number].GroupMask& ~(1 << groupNumber));
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Carries the zero-based output index; OutsViewModel listens to it to refresh its status
        /// image.
        /// </summary>
        public event EventHandler<GenericEventArgs<Int32>> EventTypeChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The getter has side effects: each read recomputes IsZoneRepeater and IsGroupCheckEnabled
        /// from the stored code and raises their notifications, so enabled states follow whenever
        /// Type is bound or compared.
        /// </summary>
        public String Type 
        { 
            get
            {
                String result = String.Empty;

                // An unknown code leaves result null.
                m_OutTypes.TryGetValue(OutsConfig[_number].Type, out result);

                // Maps the label back to its code so both flags below are derived from the same
                // key.
                Byte typeKey = m_OutTypes.FindKeyByValue(result);

                GetZoneCkeckEnabled(typeKey);

                GetGroupCkeckEnabled(typeKey);

                OnPropertyChanged("IsZoneRepeater");

                OnPropertyChanged("IsGroupCheckEnabled");

                return result;
            }
            set
            {
                String result = String.Empty;

                // Captures the label stored before this assignment, for the group reset check
                // below.
                m_OutTypes.TryGetValue(OutsConfig[_number].Type, out result);

                // Converts the chosen label back to its byte code, e.g. the OutSiren label gives
                // 1.
                Byte typeKey = m_OutTypes.FindKeyByValue(value);

                OutsConfig[_number].Type = typeKey;

                GetZoneCkeckEnabled(typeKey);

                GetGroupCkeckEnabled(typeKey);

                // Group bits survive only when the new type is code 8 and its label equals the
                // previous one; any other type or any real change clears both bits.
                if (!IsGroupCheckEnabled || result != value)
                {
                    ResetGroups();
                }

                OnPropertyChanged("IsZoneRepeater");

                OnPropertyChanged("IsGroupCheckEnabled");

                OnPropertyChanged("IsChangedType");

                // The key-fob siren option depends on the type being OutSiren, so its value and
                // visibility are re-announced.
                OnPropertyChanged("OutsAsSirenKeyFobAck");

                OnPropertyChanged("OutsAsSirenKeyFobAckVisible");

                // Passes Number - 1, the same zero-based index as _number.
                if (EventTypeChanged != null)
                    EventTypeChanged(this, new GenericEventArgs<Int32>(this.Number - 1));
            }
        }

        public String ZoneNumber 
        { 
            // Zone is already one-based, so stored zone 0 shows as "1".
            get { return Zone.ToString(); } 
            set 
            {
                // Byte.Parse throws on text that is not a whole number from 0 to 255; the offered
                // choices are 1 to 49.
                Zone = Byte.Parse(value);
                OnPropertyChanged("IsChangedZoneNumber");
                } 
        }

        /// <summary>
        /// One-based view of the stored zero-based zone; reads 0 when there is no Lun25
        /// configuration.
        /// </summary>
        public Byte Zone 
        { 
            get
            { 
                if (OutsConfig != null)
                    return (byte)(OutsConfig[this._number].Zone + 1);
                else
                    return 0;
            }
            set
            {
                // Stores value - 1, e.g. 1 becomes stored 0 and 49 becomes 48.
                OutsConfig[this._number].Zone = (byte)(value - 1);
            }
        }

        /// <summary>
        /// Set as a side effect of reading or writing Type; true only for code 14.
        /// </summary>
        public bool IsZoneRepeater { get; protected set; }

        /// <summary>
        /// Set the same way; true only for code 8.
        /// </summary>
        public bool IsGroupCheckEnabled { get; protected set; }

        /// <summary>
        /// Picks a type by its position in the table instead of by label and ignores the call when
        /// the lookup returns an empty string. Going through the Type setter keeps the group reset,
        /// flags and EventTypeChanged in step.
        /// </summary>
        public void SetOutTypeByKeypress(int number)
        {
            String type = m_OutTypes.GetValueByIndex(number);

            if (type != String.Empty)
            {
                Type = type;

                // The Type setter does not raise Type itself, so it is raised here for the bound
                // selector.
                OnPropertyChanged("Type");
            }
        }

        public virtual bool OutsAsSirenKeyFobAck
        {
            get
            {
                // One bit per output in KeychainEnableSiren; << binds looser than -, so the shift
                // is by Number - 1, e.g. output 3 uses mask 0x04.
                return (ConfigProxy.Configuration.KeychainEnableSiren & (byte)(1 << Number - 1)) > 0;
            }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.KeychainEnableSiren |= (byte)(1 << Number - 1);
                }
                else
                {
                    // Clears only this output's bit, e.g. 0x05 for output 3 becomes 0x01.
                    ConfigProxy.Configuration.KeychainEnableSiren &= (byte)~(1 << Number - 1);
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

        protected virtual bool OriginOutsAsSirenKeyFobAck
        {
            get
            {
                // False when no original exists, so IsChangedOutsAsSirenKeyFobAck then equals the
                // current value.
                return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.KeychainEnableSiren & (1 << Number - 1)) > 0;
            }
        }

        public bool OutsAsSirenKeyFobAckVisible
        {
            get
            {
                // Compares through the Type getter, so each check also refreshes the zone and
                // group flags.
                return this.Type == Languages.Language.OutSiren;
            }
        }

        /// <summary>
        /// Output Text
        /// Set/get the text of this output
        /// </summary>
        public virtual string TextOut
        {
            get 
            {
                // OutsText is indexed by output position; a null text shows as empty so
                // IsChangedTextOut can call Equals on it.
                string result = ConfigProxy.Configuration.OutsText[Number - 1].txt;
                return result ?? string.Empty;
            }
            set
            {
                ConfigProxy.Configuration.OutsText[Number - 1].txt = value;
                OnPropertyChanged("IsChangedTextOut");
            }
        }

        public virtual string OriginalTextOut
        {
            get 
            {
                // Empty when no original exists, so any non-empty text then counts as changed.
                string result = (ConfigProxyOrig != null) ? ConfigProxyOrig.Configuration.OutsText[Number - 1].txt : null;
                return result ?? string.Empty;
            }
        }

        public bool IsChangedTextOut
        {
            get
            {
                return !TextOut.Equals(OriginalTextOut);
            }
        }
        #endregion
    }
}
