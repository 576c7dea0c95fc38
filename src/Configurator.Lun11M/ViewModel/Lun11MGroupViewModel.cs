/*
 * Extends the group view model with two per-group flags stored as bits in the DisarmGroupMask and
 * CommonArmDisableMask fields of the Lun11M configuration. The group Number is 1-based and selects
 * bit Number − 1, so group 3 uses bit 2 (value 4). Each flag is compared with the same bit in the
 * original configuration to mark edits. Changing the group type clears the common-arm bit for any
 * group whose type is not Lunnaya.
 */
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;
using NorbeRex.Lun11M.Model.ConstantsLun11M;
using NorbeRex.SharedResources;
using System;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MGroupViewModel : GroupViewModel
    {
        public Lun11MGroupViewModel(BaseLun11ConfigurationProxy model, byte number)
            : base(model, number)
        {
        }
        private Lun11MConfigurationProxy lun11ConfigurationProxy
        {
            get { return _model as Lun11MConfigurationProxy; }
        }

        #region разрешение дистанционного взятия и снятия

        public bool PermitDistanseOpen
        {
            get
            {
                return (lun11ConfigurationProxy.Configuration.DisarmGroupMask & (1 << (Number - 1))) > 0;
            }
            set
            {
                // Setting ORs the group's bit in and clearing ANDs the mask with its complement,
                // leaving other groups' bits unchanged.
                if (value)
                {
                    (lun11ConfigurationProxy.Configuration.DisarmGroupMask) |= (ushort)((int)1 << (Number - 1));
                }
                else
                {
                    (lun11ConfigurationProxy.Configuration.DisarmGroupMask) &= (ushort)~((ushort)1 << (Number - 1));
                }

                OnPropertyChanged("IsChangedDisarmGroupMask");
            }
        }

        public bool IsChangedDisarmGroupMask
        {
            get { return !PermitDistanseOpen.Equals(OriginPermitDistanseOpen); }
        }
        public bool OriginPermitDistanseOpen
        {
            get
            {
                Lun11ConfigurationProxy originGroup =  _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                // Reports false when the original proxy is missing or is not a
                // Lun11ConfigurationProxy, so any bit that is set then shows as changed.
                return originGroup != null && (((Lun11MConfigurationProxy)originGroup).Configuration.DisarmGroupMask & (1 << (Number - 1))) > 0;
            }
        }

        #endregion

        public bool IsCommonArmEnabled
        {
            // Common arming is offered only for groups of type Lunnaya.
            get { return (lun11ConfigurationProxy.Configuration.Groups[Number - 1].GroupType == Lun11Constants.Type.Lunnaya); }
        }

        #region CommonArm 
        public bool CommonArm
        {
            get
            {
                // Uses the same bit layout as PermitDistanseOpen, but on CommonArmDisableMask. It
                // reads true when the group's bit is set.
                return (lun11ConfigurationProxy.Configuration.CommonArmDisableMask & (1 << (Number - 1))) > 0;
            }
            set
            {
                if (value)
                {
                    (lun11ConfigurationProxy.Configuration.CommonArmDisableMask) |= (ushort)((int)1 << (Number - 1));
                }
                else
                {
                    (lun11ConfigurationProxy.Configuration.CommonArmDisableMask) &= (ushort)~((ushort)1 << (Number - 1));
                }

                OnPropertyChanged("IsChangedCommonArm");
            }
        }

        public bool IsChangedCommonArm
        {
            get { return !CommonArm.Equals(OriginCommonArm); }
        }
        public bool OriginCommonArm
        {
            get
            {
                Lun11ConfigurationProxy originGroup = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originGroup != null && (((Lun11MConfigurationProxy)originGroup).Configuration.CommonArmDisableMask & (1 << (Number - 1))) > 0;
            }
        }

        #endregion

        public override string Type
        {
            get { return base.Type; }
            set
            {                
                base.Type = value;
                // Checks the group type in the configuration after the base setter has run.
                // Non-Lunnaya groups lose common arming through the CommonArm setter, which also
                // raises its changed-state notification.
                if(lun11ConfigurationProxy.Configuration.Groups[Number - 1].GroupType != Lun11Constants.Type.Lunnaya)
                {
                    CommonArm = false;
                }
                // These two notifications let the bound checkbox re-evaluate both its enabled
                // state and its value after every type change.
                OnPropertyChanged("IsCommonArmEnabled");
                OnPropertyChanged("CommonArm");
            }
        }


    }
}
