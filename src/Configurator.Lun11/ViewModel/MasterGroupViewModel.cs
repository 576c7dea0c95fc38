/*
 * Shows one bit of a group's master mask as a checkbox. The instance edits group _group (1-based)
 * and the bit for group Number, so checking it makes group Number depend on _group. Enabled reads
 * and writes the working configuration, OriginalEnabled reads the original one, and
 * IsChangedEnabled compares the two. Number is not set by the constructor.
 */
using Configurator.CommonViewModel;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;

namespace NorbeRex.Lun11.ViewModel
{
    public class MasterGroupViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// 1-based number of the group whose MasterGroupMask is edited; every index into Groups
        /// subtracts one from it.
        /// </summary>
        private readonly byte _group;
        public int Number { get; set; }

        public MasterGroupViewModel(BaseLun11ConfigurationProxy model, byte group)
            : base(model)
        {
            _group = group;
        }

        public bool OriginalEnabled
        {
            get
            {
                var original = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                // A missing or differently typed original proxy counts as not enabled. The empty
                // setter ignores assignments.
                return original != null && (original.Configuration.Groups[_group - 1].MasterGroupMask & (1 << (Number - 1))) > 0;
            }
            set
            {
            }
        }

        public bool IsChangedEnabled
        {
            get
            {
                return !Enabled.Equals(OriginalEnabled);
            }
        } 


        public bool Enabled
        {
            get
            {
                var lun11 = _model as Lun11ConfigurationProxy;
                // Group Number maps to bit Number-1, so for Number 5 the mask is tested against
                // 0x10.
                return lun11 != null && (lun11.Configuration.Groups[_group - 1].MasterGroupMask & (1 << (Number - 1))) > 0;
            }
            set
            {
                if (value)
                {
                    var lun = _model as Lun11ConfigurationProxy;
                    if (lun != null)
                    {
                        // Enabling records the link on both sides: the bit in the master's mask,
                        // and on group Number the master's zero-based index. For example, _group 3
                        // writes GroupDepended 2.
                        lun.Configuration.Groups[_group - 1].MasterGroupMask |= (ushort)(1 << (Number - 1));
                        lun.Configuration.Groups[Number - 1].GroupDepended = (byte)(_group - 1);
                    }
                }
                else
                {
                    var lun = _model as Lun11ConfigurationProxy;
                    if (lun != null)
                    {
                        lun.Configuration.Groups[_group - 1].MasterGroupMask &= (ushort)(~(1 << (Number - 1)));
                        lun.Configuration.Groups[Number - 1].GroupDepended = (byte)GroupDependedValue.None;
                    }

                }
                OnPropertyChanged("IsChangedEnabled");
            }
        }

        public bool NotUsed
        {
            get
            {
                var lun = _model as Lun11ConfigurationProxy;
                if (lun == null) return false;
                for (int i = 0; i < lun.Configuration.Groups.Length; i++)
                {
                    // A group cannot be offered as its own master, so the row where Number equals
                    // _group reports false.
                    if (Number == _group)
                    {
                        return false;
                    }
                   
                    // Group Number counts as used when another group already holds its bit or when
                    // its type is not Usual.
                    if (i != _group - 1 && (lun.Configuration.Groups[i].MasterGroupMask & (1 << (Number - 1))) > 0 ||
                        lun.Configuration.Groups[Number - 1].GroupType != (byte)GroupType.Usual)
                    {
                        return false;
                    }
                }
                return lun.Configuration.Groups[Number - 1].GroupType == (byte)GroupType.Usual;
            }
        }

         public override void Update()
        {
            UpdateBinding(this);
        }
    }
}
