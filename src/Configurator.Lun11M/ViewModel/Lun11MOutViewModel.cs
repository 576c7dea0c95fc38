/*
 * View model for one output of the device configuration, adding extra output types and a
 * per-output siren key fob acknowledge flag stored as one bit of a mask in the configuration.
 * Setting Type to anything but the siren PM type clears that bit and the tracked group, refreshes
 * the related properties and raises EventTypeChanged. While the type is siren PM, both setting and
 * reading group values track one checked group in _groupCheckedNumber. The flag's original value
 * is read from the original configuration proxy, so IsChangedOutsAsSirenKeyFobAck can compare
 * against it.
 */
using System.Collections.Generic;
using NorbeRex.Lun11.ViewModel;
using Languages;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11M.Model;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MOutViewModel : OutViewModel
    {
        /// <summary>
        /// Holds the one tracked group while the type is siren PM; 254 means no group is tracked.
        /// </summary>
        protected byte _groupCheckedNumber;
        public Lun11MOutViewModel(BaseLun11ConfigurationProxy model, int number)
            : base(model, number)
        {
            _groupCheckedNumber = 254;
            _model.CloneOut();
        }

        private Lun11ConfigurationProxy Lun11ConfigurationProxy { get { return _model as Lun11ConfigurationProxy; } }

        protected override void GetGroupCkeckEnabled(byte keyOutType)
        {
            base.GetGroupCkeckEnabled(keyOutType);
            // Type 9, the zone repeat blink type added in InitializeOutTypes, turns group checking
            // off even where the base enabled it.
            IsGroupCheckEnabled &= keyOutType != 9;
        }


        public byte GroupCheckedNumber
        {
            get { return _groupCheckedNumber; }
        }

        public event System.EventHandler<NorbeRex.SharedResources.GenericEventArgs<int>> EventTypeChanged;

        #region Overrides of OutViewModelBase

        public override string Type
        {
            get
            {
                return base.Type;
            }
            set
            {
                base.Type = value;
                if (value != Language.OutSirenPM_M2)
                {
                    OutsAsSirenKeyFobAck = false;
                    _groupCheckedNumber = 254;
                }
                OnPropertyChanged("OutsAsSirenKeyFobAck");
                OnPropertyChanged("OutsAsSirenKeyFobAckVisible");
                OnPropertyChanged("GroupCheckedNumber");

                // The argument is zero-based: output Number 3 raises the event with 2.
                if (EventTypeChanged != null)
                    EventTypeChanged(this, new NorbeRex.SharedResources.GenericEventArgs<int>(Number - 1));
            }
        }

        protected override void InitializeOutTypes()
        {
            base.InitializeOutTypes();
            // Rebuilds the base list with two spaces inserted after the first character of each
            // label, so "ABC" becomes "A  BC"; type 9 gets the same padding below.
            var outTypeFixed = new Dictionary<byte, string>();
            foreach (var outType in OutTypes)
            {
                outTypeFixed.Add(outType.Key, outType.Value.Insert(1, "  "));
            }
            OutTypes = outTypeFixed;
            OutTypes.Add(9, Language.OutZoneRepeatBlink_M2.Insert(1, "  "));
            OutTypes.Add(10, Language.OutGroupAlarmBlink_M2);
            OutTypes.Add(11, Language.OutSirenPM_M2);
            // Type 12 is offered only on outputs 1 to 4; for higher numbers any key 12 entry is
            // removed, and Remove on a missing key just returns false.
            if (Number <= 4)
                OutTypes.Add(12, Language.OutRemoteLEDAndArm_M2);
            else
            {
                OutTypes.Remove(12);
            }
            OutTypes.Add(13, Languages.Language.OutUnderDures_M2);
        }

        protected override void GetZoneCkeckEnabled(byte keyOutType)
        {
            base.GetZoneCkeckEnabled(keyOutType);
            // Type 9 also marks the output as a zone repeater, on top of the base result.
            IsZoneRepeater |= (keyOutType == 9);
        }

        protected override void SetGroupValue(byte groupNumber, bool value)
        {
            base.SetGroupValue(groupNumber, value);
            if (Type == Language.OutSirenPM_M2)
            {
                // With nothing tracked, the touched group becomes tracked even when cleared;
                // clearing group 3 sets 3 here, and the next check puts it back to 254.
                if (_groupCheckedNumber == 254)
                    _groupCheckedNumber = groupNumber;
                if (_groupCheckedNumber == groupNumber && value == false)
                    _groupCheckedNumber = 254;
                // When another group is already tracked, the condition makes this assignment
                // always true.
                if (_groupCheckedNumber != 254 && _groupCheckedNumber != groupNumber)
                    IsGroupCheckEnabled = !(_groupCheckedNumber == 254);
            }
            OnPropertyChanged("IsGroupCheckEnabled");
            OnPropertyChanged("GroupCheckedNumber");
        }

        protected override bool GetGroupValue(int groupNumber)
        {
            bool result = base.GetGroupValue(groupNumber);
            if (Type == Language.OutSirenPM_M2)
            { 
                // Reading a group runs the same tracking, so the first group read as set becomes
                // the tracked one.
                if (_groupCheckedNumber == 254)
                    _groupCheckedNumber = (byte)groupNumber;
                if (_groupCheckedNumber == groupNumber && result == false)
                    _groupCheckedNumber = 254;
                if (_groupCheckedNumber != 254 && _groupCheckedNumber != groupNumber)
                    IsGroupCheckEnabled = !(_groupCheckedNumber == 254);
            }
            OnPropertyChanged("IsGroupCheckEnabled");
            OnPropertyChanged("GroupCheckedNumber");
            return result;
        }
        #endregion
        

        public virtual bool OutsAsSirenKeyFobAck
        {
            // Output Number n maps to bit n - 1 of the mask; output 3 tests mask value 4.
            get { return (((Lun11MConfiguration)Lun11ConfigurationProxy.Configuration).OutsAsSirenKeyFobAck & (uint)(1 << (Number - 1))) != 0; }
            set
            {
                if (value)
                {
                    ((Lun11MConfiguration) Lun11ConfigurationProxy.Configuration).OutsAsSirenKeyFobAck |= (uint)(1 << (Number - 1));
                }
                else
                {
                    ((Lun11MConfiguration)Lun11ConfigurationProxy.Configuration).OutsAsSirenKeyFobAck &= ~(uint)(1 << (Number - 1));
                }
                // Only the change flag is raised here; the Type setter raises OutsAsSirenKeyFobAck
                // itself.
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
                var OriginalLun11ConfigurationProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                // Yields false when the original proxy is not a Lun11ConfigurationProxy.
                return OriginalLun11ConfigurationProxy != null && ((((OriginalLun11ConfigurationProxy.Configuration as Lun11MConfiguration).OutsAsSirenKeyFobAck) & (ulong)(1 << (Number - 1))) > 0L);
            }
        }

        public bool OutsAsSirenKeyFobAckVisible
        {
            get { return Type == Language.OutSirenPM_M2; }
        }       
    }
}
