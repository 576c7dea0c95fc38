/*
 * Edits one output of the configuration: its type, zone, two group bits, siren and key fob
 * acknowledgement bits, two timeouts and a text label. Each has an Original value read from the
 * original configuration and an IsChanged flag comparing the two. _number is the zero-based output
 * index; Number adds one, and the per-output bit masks and arrays use Number - 1. The type is
 * stored as a byte code and shown through m_OutTypes, which maps codes to localized labels. Type's
 * getter and setter translate between code and label and recompute which zone and group controls
 * apply. Changing the type may clear the groups and timeouts, and it raises EventTypeChanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NorbeRex.Lun25Mod2.Model;

using Languages;
using NorbeRex.SharedResources.Extensions;


namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class OutViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Maps each stored type code, 0x00 to 0x0D, to its label; the label list, the Type
        /// property and key presses all go through this map.
        /// </summary>
        protected Dictionary<byte, string> m_OutTypes;

        public Dictionary<byte, string> OutTypes
        {
            get { return m_OutTypes; }
            protected set { m_OutTypes = value; }
        }

        protected readonly int _number;

        public int Number
        {
            // One-based, for display and for the masks and arrays that index with Number - 1.
            get { return _number + 1; }
        }

        public List<string> ZonesNumbers { get; set; }

        public List<string> Types { get; set; }

        private Lun25m2ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun25m2ConfigurationProxy; }
        }

        private Lun25m2ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy; }
        }

        /// <summary>
        /// Null when the model is not a Lun25m2ConfigurationProxy; only Zone's getter checks for
        /// that.
        /// </summary>
        private OutConfiguration[] OutsConfig
        {
            get
            {
                var proxy = _model as Lun25m2ConfigurationProxy;
                return proxy != null ? proxy.Configuration.Outs : null;
            }
        }


        /// <summary>
        /// Group1 and Group2 are bits 0 and 1 of this output's GroupMask; a mask of 0x0002 reads as
        /// Group1 false and Group2 true.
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

        // For saved changing marking
        public string OriginalType
        {
            get
            {
                return GetOriginalType();
            }
        }

        protected string GetOriginalType()
        {
            var retVal = string.Empty;
            // TryGetValue sets retVal to null when the original code has no label, so OriginalType
            // can be null rather than empty.
            if (ConfigProxyOrig != null)
                m_OutTypes.TryGetValue(ConfigProxyOrig.Configuration.Outs[_number].Type, out retVal);


            return retVal;
        }

        public bool IsChangedType
        {
            // Reports no change when either label is null, that is, when a stored code is missing
            // from m_OutTypes.
            get { return OriginalType != null && Type != null && !Type.Equals(OriginalType); }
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

            // Zones are stored zero-based and shown one-based, so a stored 0 reads "1". The byte
            // cast wraps a stored 255 to "0".
            if (ConfigProxyOrig != null)
                return ((byte)(ConfigProxyOrig.Configuration.Outs[_number].Zone + 1)).ToString();
            else
                return string.Empty;
        }

        public bool IsChangedZoneNumber
        {
            // Compares strings, so both sides use the same one-based text form.
            get { return !ZoneNumber.Equals(OriginalZoneNumber); }
        }

        public bool OriginalGroup1
        {
            get
            {
                return GetOriginalGroupValue(0);
            }
        }

        public bool IsChangedGroup1
        {
            get { return !Group1.Equals(OriginalGroup1); }
        }

        public bool OriginalGroup2
        {
            get
            {
                return GetOriginalGroupValue(1);
            }
        }

        public bool IsChangedGroup2
        {
            get { return !Group2.Equals(OriginalGroup2); }
        }

        public bool OriginalGroup3
        {
            get
            {
                return GetOriginalGroupValue(2);
            }
        }

        protected bool GetOriginalGroupValue(int groupNumber)
        {
            // False when there is no original configuration, so with none every set group shows as
            // changed.
            if (ConfigProxyOrig != null)
                return (ConfigProxyOrig.Configuration.Outs[_number].GroupMask & (0x01 << groupNumber)) > 0;
            else
                return false;
        }


        public OutViewModel(BaseLun25m2ConfigurationProxy model, int outNumber) : base(model)
        {
            _number = outNumber;

            InitializeOutTypes();
            
            // InitializeOutTypes must run first, because the label list is copied from m_OutTypes.
            Types = new List<string>(m_OutTypes.Values);

            // Offers zones 1 to 54; Zone's setter stores value - 1.
            ZonesNumbers = new List<string>(Enumerable.Range(1, 54).Select(x => x.ToString()));

            Update();
        }


        private void InitializeOutTypes()
        {
            // Each of these labels has its leading number rewritten to match the code it is stored
            // under; for example, the remote LED label gets "2 - " for key 0x02.
            var outRemoteLED = Language.OutRemoteLED.Replace("7 - ", "2 - ");
            var outFire = Language.OutFire.Replace("7 - ", "4 - ");
            var outPcnControl = Language.OutPcnControl.Replace("8 - ", "5 - ");
            var outFireSensorSupply = Language.OutFireSensorSupply.Replace("9 - ", "6 - ");
            var remoteLedAndArm = Language.RemoteLEDAndArm.Replace("12 - ", "8 - ");
            var outZoneRepeat = Language.OutZoneRepeat.Replace("14 - ", "9 - ");
            var outRemoteLedDelay = Language.OutRemoteLedDelay.Replace("16 - ", "10 - ");
            var outRemoteLedDelayAlarm = Language.OutRemoteLedDelayAlarm.Replace("17 - ", "11 - ");
            var fireExitIndicator = Language.FireExitIndicator.Replace("19 - ", "12 - ");

            m_OutTypes = new Dictionary<byte, string>
            {
                { 0x00, Language.NotUsed },
                { 0x01, Language.OutSiren },
                { 0x02, outRemoteLED },
                { 0x03, Language.AlarmGroup },
                { 0x04, outFire },
                { 0x05, outPcnControl },
                { 0x06, outFireSensorSupply },
                { 0x07, Language.ArmedGroup},
                { 0x08, remoteLedAndArm},
                { 0x09, outZoneRepeat },
                { 0x0A, outRemoteLedDelay },
                { 0x0B, outRemoteLedDelayAlarm },
                { 0x0C, fireExitIndicator},
                { 0x0D, Language.OutReady_13 }            
            };
        }


        protected bool GetGroupValue(int groupNumber)
        {
            // Tests a single bit; groupNumber 1 checks mask bit 0x0002.
            return (OutsConfig[_number].GroupMask & (ushort)(0x01 << groupNumber)) > 0;
        }

        protected void SetGroupValue(byte groupNumber, bool value)
        {
            // Sets or clears only the chosen bit and leaves the other group bits as they are.
            if (value)
                OutsConfig[_number].GroupMask |= (ushort)(0x01 << groupNumber);
            else
                OutsConfig[_number].GroupMask &= (ushort)~(0x01 << groupNumber);
        }


        // Event
        public event System.EventHandler<NorbeRex.SharedResources.GenericEventArgs<int>> EventTypeChanged;

        #region Type

        public string Type
        {
            get
            {
                string retVal;
                // An unknown stored code leaves retVal null.
                m_OutTypes.TryGetValue(OutsConfig[_number].Type, out retVal);

                byte key = m_OutTypes.KeyByValue(retVal);

                // Reading the type recomputes the zone and group flags from the stored code and
                // notifies them, so the dependent controls refresh whenever Type is read.
                GetZoneCkeckEnabled(key);
                GetGroupCkeckEnabled(key);

                OnPropertyChanged("IsZoneRepeater");
                OnPropertyChanged("IsOutsForbiddenZones");
                OnPropertyChanged("IsGroupCheckEnabled");

                return retVal;
            }
            set
            {
                string oldValue;
                m_OutTypes.TryGetValue(OutsConfig[_number].Type, out oldValue);

                // The label is mapped back to its code and stored before the flags are recomputed
                // from it.
                var newKey = m_OutTypes.KeyByValue(value);

                OutsConfig[_number].Type = newKey;

                GetZoneCkeckEnabled(newKey);
                GetGroupCkeckEnabled(newKey);

                // Groups are cleared when the new type has no group selection or when the label
                // actually changed. For example, switching to 0x09 makes IsZoneRepeater and
                // IsOutsForbiddenZones true but IsGroupCheckEnabled false, so both group bits are
                // cleared and the timeouts are kept.
                if (IsGroupCheckEnabled == false || oldValue != value)
                {
                    ResetGroups();
                }

                // Types outside the forbidden-zones set have this output's exit timeout and exit
                // delay reset to 0.
                if (IsOutsForbiddenZones == false)
                {
                    ConfigProxy.Configuration.PmOnTout[Number - 1] = 0;
                    ConfigProxy.Configuration.PmOnDelayTout[Number - 1] = 0;
                    OnPropertyChanged("ExitDelayOuts");
                    OnPropertyChanged("ExitTimeOuts");
                }

                OnPropertyChanged("IsZoneRepeater");
                OnPropertyChanged("IsGroupCheckEnabled");
                OnPropertyChanged("IsChangedType");
                OnPropertyChanged("OutsAsSirenKeyFobAck");
                OnPropertyChanged("OutsAsSirenKeyFobAckVisible");           

                // Subscribers receive the zero-based output index.
                if (EventTypeChanged != null)
                    EventTypeChanged(this, new NorbeRex.SharedResources.GenericEventArgs<int>(Number-1));
            }
        }



        protected void ResetGroups()
        {
            // Assigns through the properties so their IsChanged notifications are raised as well.
            Group1 = false;
            Group2 = false;
            OnPropertyChanged("Group1");
            OnPropertyChanged("Group2");
            OnPropertyChanged("IsGroupCheckEnabled");
        }

        protected void GetGroupCkeckEnabled(byte keyOutType)
        {
            IsGroupCheckEnabled = keyOutType == 0x02 ||
                keyOutType == 0x03 ||
                keyOutType == 0x05 ||
                keyOutType == 0x07 ||
                keyOutType == 0x08 ||
                keyOutType == 0x0A ||
                keyOutType == 0x0B ||
                keyOutType == 0x0D;
        }

        protected void GetZoneCkeckEnabled(byte keyOutType)
        {
            IsZoneRepeater = keyOutType == 0x09;
            // True for every code except 0x00, 0x01, 0x02, 0x06, 0x08, 0x0A and 0x0B. When it is
            // false, the Type setter clears this output's timeouts.
            IsOutsForbiddenZones =
                keyOutType != 0x00 &&
                keyOutType != 0x01 &&
                keyOutType != 0x02 &&
                keyOutType != 0x06 &&
                keyOutType != 0x08 &&
                keyOutType != 0x0A &&
                keyOutType != 0x0B;
        }
        #endregion

        #region Zone

        public string ZoneNumber
        {
            get
            {
                return Zone.ToString();
            }
            set
            {
                // byte.Parse throws on non-numeric text or on values above 255; the list offers
                // only 1 to 54.
                Zone = byte.Parse(value);
                OnPropertyChanged("IsChangedZoneNumber");
            }
        }

        public byte Zone
        {
            get { if (OutsConfig != null) return (byte)(OutsConfig[_number].Zone + 1); else return 0; }
            // Stores value - 1 as a byte, so 1 becomes 0 and 0 wraps to 255.
            set { OutsConfig[_number].Zone = (byte)(value - 1); }
        }

        #endregion

        public bool IsZoneRepeater{ get; protected set; }

        public bool IsGroupCheckEnabled { get; protected set; }


        public void SetOutTypeByKeypress(int number)
        {
            var outValue = m_OutTypes.GetValueByIndex(number);
            // Only a non-empty label is applied; assigning Type runs its full reset and
            // notification logic.
            if (outValue != string.Empty)
            {
                Type = outValue;
                OnPropertyChanged("Type");
            }
        }

        #region SirenConfirmAck

        public bool SirenConfirmAck
        {
            // Inverted bit: a clear bit Number - 1 means acknowledgement is on. The mask is a
            // byte, so only outputs 1 to 8 have a bit; output 3, for example, uses 0x04.
            get { return (ConfigProxy.Configuration.PmSirenArmAck & (byte)(0x01 << (Number - 1))) == 0; }
            set
            {
                if (value == false)
                    ConfigProxy.Configuration.PmSirenArmAck |= (byte)(0x01 << (Number - 1));
                else
                    ConfigProxy.Configuration.PmSirenArmAck &= (byte)~(0x01 << (Number - 1));

                OnPropertyChanged("IsChangedSirenConfirmAck");
            }
        }

        public bool OriginSirenConfirmAck
        {
            get
            {
                // False when there is no original configuration.
                return (ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.PmSirenArmAck & (0x01 << (Number - 1))) == 0);
                
            }
        }

        public bool IsChangedSirenConfirmAck
        {
            get {return (!SirenConfirmAck.Equals(OriginSirenConfirmAck)); }
        }
        #endregion

        #region KeyFobAckSiren

        public virtual bool OutsAsSirenKeyFobAck
        {
            // Not inverted, unlike SirenConfirmAck: a set bit Number - 1 means enabled.
            get { return (ConfigProxy.Configuration.KeychainEnableSiren & (byte)(0x01 << (Number - 1))) > 0; }
            set
            {
                if (value == true)
                {
                    ConfigProxy.Configuration.KeychainEnableSiren |= (byte)(0x01 << (Number - 1));
                }
                else
                {
                    ConfigProxy.Configuration.KeychainEnableSiren &= (byte)~(0x01 << (Number - 1));
                }
                OnPropertyChanged("IsChangedOutsAsSirenKeyFobAck");
            }
        }

        public bool IsChangedOutsAsSirenKeyFobAck
        {
            get { return (!OutsAsSirenKeyFobAck.Equals(OriginOutsAsSirenKeyFobAck)); }
        }

        protected virtual bool OriginOutsAsSirenKeyFobAck
        {
            get
            {
                if (ConfigProxyOrig != null)
                    return (ConfigProxyOrig.Configuration.KeychainEnableSiren & (byte)(0x01 << (Number - 1))) > 0;
                return false;
            }
        }

        public bool OutsAsSirenKeyFobAckVisible
        {
            // Compares the current label with the siren label; reading Type here also raises its
            // flag notifications.
            get { return Type == Language.OutSiren; }
        }
        #endregion

        #region ExitDelayOuts

        public bool IsOutsForbiddenZones { get; protected set; }

        public virtual ushort ExitDelayOuts
        {
            // This output's entry in PmOnDelayTout; the Type setter zeroes it for types outside
            // the forbidden-zones set.
            get { return ConfigProxy.Configuration.PmOnDelayTout[Number-1]; }
            set {
                ConfigProxy.Configuration.PmOnDelayTout[Number - 1] = value;
                OnPropertyChanged("IsChangedExitDelayOuts");
            }
        }

        public bool IsChangedExitDelayOuts
        {
            get { return !ExitDelayOuts.Equals(OriginalExitDelayOuts); }
        }

        protected virtual ushort OriginalExitDelayOuts
        {
            get { return ConfigProxyOrig.Configuration.PmOnDelayTout[Number-1]; }
        }

        #endregion

        #region ExitTimeOuts

        public virtual ushort ExitTimeOuts
        {
            // This output's entry in PmOnTout; it is cleared together with the delay on those type
            // changes.
            get { return ConfigProxy.Configuration.PmOnTout[Number - 1]; }
            set {
                ConfigProxy.Configuration.PmOnTout[Number - 1] = value;
                OnPropertyChanged("IsChangedExitTimeOuts");
            }
        }

        public bool IsChangedExitTimeOuts
        {
            get { return !ExitTimeOuts.Equals(OriginalExitTimeOuts); }
        }

        protected virtual ushort OriginalExitTimeOuts
        {
            get { return ConfigProxyOrig.Configuration.PmOnTout[Number-1]; }
        }
        #endregion


        #region Text leds
        public virtual string TextOut
        {           
            get
            {
                // The label is stored as UTF-16 big-endian, up to 20 characters in a 40-byte
                // buffer, and a NUL character ends it early.
                var bytes = ConfigProxy.Configuration.OutsText[Number - 1].txt;

                if (bytes == null)
                    return string.Empty;

                var chars = Encoding.BigEndianUnicode.GetChars(bytes);

                var count = 0;

                // Finds the first NUL among the first 20 characters; if there is none, all 20 are
                // returned. count * 2 turns the character count back into a byte length.
                for (count = 0; count < 20; count++)
                    if (chars[count] == 0x00) 
                        break;

                if (count > 0)
                {                    
                    return Encoding.BigEndianUnicode.GetString(bytes, 0, count*2);
                }

                return string.Empty;
           }
            set
            {                                
                var bytes = Encoding.BigEndianUnicode.GetBytes(value);
                var txt = Encoding.Default.GetString(bytes);

                // When this length check fails, the stored text is left as it was, yet
                // IsChangedTextOut is still raised.
                if (txt.Length < 41)
                {
                    // A new zeroed 40-byte buffer receives the encoded bytes, so the unused tail
                    // holds the NUL the getter stops at. For example, "AB" becomes 00 41 00 42
                    // followed by zeros and reads back as "AB".
                    ConfigProxy.Configuration.OutsText[Number - 1].txt = new byte[40];
                    System.Array.Copy(bytes, 0, ConfigProxy.Configuration.OutsText[Number - 1].txt, 0, bytes.Length);
                }
                
                OnPropertyChanged("IsChangedTextOut");
            }
        }

        public virtual string OriginalTextOut
        {
            get
            {
                // Decoded the same way as TextOut so the two strings compare on equal terms; empty
                // when there is no original configuration or no buffer.
                var bytes = (ConfigProxyOrig != null) ? ConfigProxyOrig.Configuration.OutsText[Number - 1].txt : null;

                if (bytes == null)
                    return string.Empty;

                var chars = Encoding.BigEndianUnicode.GetChars(bytes);

                var count = 0;

                for (count = 0; count < 20; count++)
                    if (chars[count] == 0x00)
                        break;

                if (count > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(bytes, 0, count * 2);
                }

                return string.Empty;
            }  
        }

        public bool IsChangedTextOut
        {
            get { return (!TextOut.Equals(OriginalTextOut)); }
        }

        #endregion        
    }
}
