/*
 * Exposes one bit of a group's master-group mask as a checkbox. Number is the 1-based candidate
 * group and _group the 1-based owning group; both become array indexes by subtracting one. Enabled
 * reads and writes the live configuration, OriginalEnabled reads the original proxy's copy, and
 * IsChangedEnabled compares the two.
 */
using System;
using NorbeRex.Lun11Mod5.Model;

namespace NorbeRex.Lun11Mod5.ViewModel
{
	public class MasterGroupViewModel : DecoratorViewModelBase
	{
		private Lun11m5ConfigurationProxy ConfigProxy
		{
			get { return _model as Lun11m5ConfigurationProxy; }
		}

		public int Number { get; set; }

		private readonly byte _group;

		public MasterGroupViewModel(BaseLun11m5ConfigurationProxy model, byte group) : base(model)
		{
			_group = group;
		}

		public bool OriginalEnabled
		{
			get
			{
				var confLun11 = _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy;

				return confLun11 != null && (confLun11.Configuration.Groups[_group-1].MasterGroupMask & (1 << (Number - 1))) > 0;
			}
		}
		public bool IsChangedEnabled { get { return !Enabled.Equals(OriginalEnabled); } }
		public bool Enabled
		{
			get { return ConfigProxy != null && (ConfigProxy.Configuration.Groups[_group-1].MasterGroupMask & (1 << (Number - 1)))>0; }
			set
			{
				if (value)
				{
					if (ConfigProxy != null)
					{
                        // Setting the bit also records, in the candidate group, which group it
                        // depends on, as a 0-based index. For example, _group 3 and Number 5 set
                        // bit 4 of group 3's mask and set Groups[4].GroupDepended to 2.
                        ConfigProxy.Configuration.Groups[_group - 1].MasterGroupMask |= (ushort)(1 << (Number - 1));
                        ConfigProxy.Configuration.Groups[Number - 1].GroupDepended = (byte)(_group - 1);
					}
				}
				else
                {
					if (ConfigProxy != null)
					{
                        ConfigProxy.Configuration.Groups[_group - 1].MasterGroupMask &= (ushort)~(1 << (Number - 1));
                        // Clearing the bit writes 0xFF into the candidate's GroupDepended instead
                        // of an index.
                        ConfigProxy.Configuration.Groups[Number - 1].GroupDepended = 0xFF;
					}
				}

				OnPropertyChanged("IsChangedEnabled");
			}
		}
		public bool NotUsed
		{
			get
			{
				if (ConfigProxy == null)
					return false;
				
                // The candidate counts as unused only if it is not the owning group, no other
                // group's mask holds its bit, and its GroupType is 1. Any failed check returns
                // false from inside the loop.
                int cur = Number - 1;
                for (int i = 0; i < ConfigProxy.Configuration.Groups.Length; i++)
                {
                    if (Number == _group)
                        return false;
                        

                    if (i != _group - 1 && (ConfigProxy.Configuration.Groups[i].MasterGroupMask & (1 << cur)) > 0 ||
                        ConfigProxy.Configuration.Groups[cur].GroupType != 1)
                        return false;
                }

			    return ConfigProxy.Configuration.Groups[cur].GroupType == 1;
			}
		}

		public override void Update()
		{
			UpdateBinding(this);
		}
	}
}
