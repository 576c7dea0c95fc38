/*
 * Exposes the settings of one numbered alarm group from the device configuration for data binding.
 * The settings are entry and exit delays, admin and fire passwords, per-group bits in shared masks
 * (remote disarm, common arm, key copy check, panic button), the group's enable flag and a UTF-16
 * description. Each editable value reads and writes the working configuration through ConfigProxy,
 * has an Original... counterpart read through ConfigProxyOrig, and an IsChanged... property
 * comparing the two. Number is one-based and selects array index Number - 1 or mask bit Number -
 * 1. The constructor must set Number before building the two MasterGroupViewModel children, and
 * Update re-notifies every property.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Text;
using System.Windows;
using System.Collections.ObjectModel;
using Configurator.CommonViewModel;
using NorbeRex.Lun25Mod2.Model;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun25Mod2.ViewModel
{
	public class GroupViewModel : DecoratorViewModelBase
	{
        /// <summary>
        /// Casts the decorated model to the concrete proxy; null when _model is another
        /// BaseLun25m2ConfigurationProxy type, which the delay getters turn into 0.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxy 
        { 
            get 
			{
				return _model as Lun25m2ConfigurationProxy;				
			} 
        }
        /// <summary>
        /// Proxy over the original configuration, the baseline for every IsChanged... comparison;
        /// the delay and flag Original... getters return 0 or false when it is null.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy;
			}
        }

		
		/// <summary>
		/// Cleared and refilled in place by ReinitializeMasterGoup, so the instance returned by
		/// MasterGroups stays the same for bindings.
		/// </summary>
		private readonly ObservableCollection<MasterGroupViewModel> _masterGroups = new ObservableCollection<MasterGroupViewModel>();
		
		public ObservableCollection<MasterGroupViewModel> MasterGroups 
		{ 
			get 
			{
				return _masterGroups;
			}
		}
		
		/// <summary>
		/// One-based and set once in the constructor; for group 2 the properties use array index 1
		/// and mask bit 1 &lt;&lt; 1 = 0x02.
		/// </summary>
		public byte Number { get; private set; }
		
		public uint EntryDelay
		{
		    get
		    {
                return ConfigProxy != null ? ConfigProxy.Configuration.Groups[Number - 1].EntryTimeout : 0;				
            }
            set 
            { 
				if ( ConfigProxy != null )
					ConfigProxy.Configuration.Groups[Number - 1].EntryTimeout = value;
				// Only the IsChangedEntryDelay name is raised here, not EntryDelay itself.
				OnPropertyChanged( "IsChangedEntryDelay" );
			}
		}
        public uint OriginalEntryDelay
        {
            get
            {
                if (ConfigProxyOrig != null)
                    return ConfigProxyOrig.Configuration.Groups[Number - 1].EntryTimeout;
                return 0;
            }
            
        }
        /// <summary>
        /// Compares the working and original timeouts; for example a working value of 30 against an
        /// original of 20 gives true.
        /// </summary>
        public bool IsChangedEntryDelay
        {
            get
            {
                if (EntryDelay.Equals(OriginalEntryDelay))
                    return false;
                return true;
            }
        }

		public uint ExitDelay
		{
		    get
		    {
                return ConfigProxy != null ? ConfigProxy.Configuration.Groups[Number - 1].ExitTimeout : 0;				
            }
            set 
            { 
				if ( ConfigProxy != null )
					ConfigProxy.Configuration.Groups[Number - 1].ExitTimeout = value;
				// Only the IsChangedExitDelay name is raised, so the change flag refreshes in the
				// view.
				OnPropertyChanged( "IsChangedExitDelay" );
			}
		}
        public uint OriginalExitDelay
        {
            get
            {
                if (ConfigProxyOrig != null)
                    return ConfigProxyOrig.Configuration.Groups[Number - 1].ExitTimeout;
                return 0;
            }
        }
        public bool IsChangedExitDelay
        {
            get
            {
                if (ExitDelay.Equals(OriginalExitDelay))
                    return false;
                return true;
            }
        }
		
		/// <summary>
		/// The password is kept as a uint whose bytes hold ASCII characters; raw 0 and
		/// uint.MaxValue both mean no password and show as an empty string, any other value is
		/// decoded by GetStringFromHexValue.
		/// </summary>
		public string AdminPassword
		{
            get
            {
                AdditionalLun25m2Configuration addConfig = ConfigProxy.AdditionalConfiguration;
                return ConfigProxy != null && (addConfig.GroupPass.AdminPassword[Number - 1] == uint.MaxValue || addConfig.GroupPass.AdminPassword[Number - 1] == 0 || addConfig.GroupPass.AdminPassword[Number - 1] == ulong.MaxValue) ?
                    String.Empty : GetStringFromHexValue((int)ConfigProxy.AdditionalConfiguration.GroupPass.AdminPassword[Number - 1]);
            }
            set
            {
				if (ConfigProxy != null) 
				{
					// An empty string stores -1 cast to uint, which is uint.MaxValue, the
					// no-password marker; other text is packed by ToASCIIByteUIntNew via
					// SetStringFromHexValue.
					ConfigProxy.AdditionalConfiguration.GroupPass.AdminPassword[Number - 1] = (uint)(value == String.Empty ? -1 : SetStringFromHexValue(value));
				}
				OnPropertyChanged( "IsChangedAdminPassword" );
			}
		}
        public string OriginalAdminPassword
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.AdditionalConfiguration.GroupPass.AdminPassword[Number - 1] == 0 || ConfigProxyOrig.AdditionalConfiguration.GroupPass.AdminPassword[Number - 1] == uint.MaxValue || ConfigProxyOrig.AdditionalConfiguration.GroupPass.AdminPassword[Number - 1] == ulong.MaxValue) ?
                    String.Empty : GetStringFromHexValue((int)ConfigProxyOrig.AdditionalConfiguration.GroupPass.AdminPassword[Number - 1]);
            }
        }
        /// <summary>
        /// Compares decoded strings, so a change between the two no-password markers 0 and
        /// uint.MaxValue does not count as a change.
        /// </summary>
        public bool IsChangedAdminPassword
        {
            get
            {
                if (AdminPassword.Equals(OriginalAdminPassword))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Same encoding and empty markers as AdminPassword, kept in the separate FirePassword
        /// array.
        /// </summary>
        public string FirePassword
		{
            get
            {
                return ConfigProxy != null && (ConfigProxy.AdditionalConfiguration.GroupPass.FirePassword[Number - 1] == uint.MaxValue || ConfigProxy.AdditionalConfiguration.GroupPass.FirePassword[Number - 1] == 0 || ConfigProxy.AdditionalConfiguration.GroupPass.FirePassword[Number - 1] == ulong.MaxValue) ?
                    String.Empty : GetStringFromHexValue((int)ConfigProxy.AdditionalConfiguration.GroupPass.FirePassword[Number - 1]);
            }
            set
            {
				if (ConfigProxy != null) 
				{
					ConfigProxy.AdditionalConfiguration.GroupPass.FirePassword[Number - 1] = (uint)(value == String.Empty ? -1 : SetStringFromHexValue(value));
				}
				OnPropertyChanged( "IsChangedFirePassword" );
			}
		}
        public string OriginalFirePassword
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.AdditionalConfiguration.GroupPass.FirePassword[Number - 1] == 0 || ConfigProxyOrig.AdditionalConfiguration.GroupPass.FirePassword[Number - 1] == uint.MaxValue || ConfigProxyOrig.AdditionalConfiguration.GroupPass.FirePassword[Number - 1] == ulong.MaxValue) ?
                    String.Empty : GetStringFromHexValue((int)ConfigProxyOrig.AdditionalConfiguration.GroupPass.FirePassword[Number - 1]);
            }
        }
        /// <summary>
        /// Like IsChangedAdminPassword, 0 and uint.MaxValue both show as empty and compare equal.
        /// </summary>
        public bool IsChangedFirePassword
        {
            get
            {
                if (FirePassword.Equals(OriginalFirePassword))
                    return false;
                return true;
            }
        }
		
		/// <summary>
		/// Reads bit Number - 1 of enableDisarmingFromPCN; shift binds looser than subtraction, so
		/// 1 &lt;&lt; Number - 1 is 1 &lt;&lt; (Number - 1), giving 0x01 for group 1 and 0x02 for
		/// group 2.
		/// </summary>
		public bool PermitDistanseOpen
		{
            get
            {
                return (ConfigProxy.Configuration.enableDisarmingFromPCN & (Byte)(1 << Number - 1)) > 0;
            }
            set
            {
				if ( value ) 
				{
					ConfigProxy.Configuration.enableDisarmingFromPCN |= (Byte)( 1 << Number - 1 );
				}
				else 
				{
					// Clears the bit with the complement cast to a byte; for group 2 that is ~0x02
					// = 0xFD.
					ConfigProxy.Configuration.enableDisarmingFromPCN &= (Byte)~( 1 << Number - 1 );
				}
				// The raised name is IsChangedDisarmGroupMask, which is the change flag paired
				// with this property.
				OnPropertyChanged( "IsChangedDisarmGroupMask" );
			}
		}
        public bool OriginPermitDistanseOpen
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.enableDisarmingFromPCN & (1 << Number - 1)) > 0;
            }
        }
        public bool IsChangedDisarmGroupMask
        {
            get
            {
                if (PermitDistanseOpen.Equals(OriginPermitDistanseOpen))
                    return false;
                return true;
            }
        }
		
		/// <summary>
		/// Bit 0 of the group's own enable byte carries the enabled state.
		/// </summary>
		public bool Enabled
		{
            get
            {
                return (ConfigProxy.Configuration.Groups[Number - 1].enable & 0x01) > 0;
            }
            set
            {
				Lun25m2Configuration config = ConfigProxy.Configuration;
				if( value ) 
				{
					config.Groups[Number - 1].enable |= 0x01;
				}
				else 
				{
					// After clearing, if both groups' whole enable bytes are zero the bit is set
					// again, so at least one group always stays enabled. For example, disabling
					// group 2 while group 1 is already off leaves group 2 on.
					config.Groups[Number - 1].enable &= 0xFE;
					if (config.Groups[0].enable == 0 && config.Groups[1].enable == 0)
					{
						config.Groups[Number - 1].enable |= 0x01;
					}
					else
					{
						// When the disable stands, this group's bit is removed from the group_mask
						// of the first 256 user entries, so no user stays assigned to it;
						// re-enabling the group does not restore those bits.
						for (int i = 0; i < 256; i++)
							ConfigProxy.AdditionalConfiguration.GroupPass.strUser[i].group_mask &= (ushort)~( 1 << Number - 1 );
					}
				}
				OnPropertyChanged( "IsChangedEnabled" );
			}
		}
        public bool OriginalEnabled
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.Groups[Number - 1].enable & 0x01) > 0;
            }
        }
        public bool IsChangedEnabled
        {
            get
            {
                if (Enabled.Equals(OriginalEnabled))
                    return false;
                return true;
            }
        }

		/// <summary>
		/// Inverted mask: a set bit in CommonArmDisableMask excludes the group from common arming,
		/// so the property is true when the bit is clear.
		/// </summary>
		public bool CommonArm
		{
            get
            {
                return (ConfigProxy.Configuration.CommonArmDisableMask & (UInt16)( 1 << Number - 1 )) == 0;
            }
            set
            {
				if( value ) 
				{
					// Arming together clears the bit, for group 1 with ~0x0001.
					ConfigProxy.Configuration.CommonArmDisableMask &= (UInt16)~( 1 << Number - 1 );
				}
				else 
				{
					ConfigProxy.Configuration.CommonArmDisableMask |= (UInt16)( 1 << Number - 1 );
				}
				OnPropertyChanged( "IsChangedCommonArm" );
			}
		}
        public bool OriginCommonArm
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.CommonArmDisableMask & (1 << Number - 1)) == 0;
            }
        }
        public bool IsChangedCommonArm
        {
            get
            {
                if (CommonArm.Equals(OriginCommonArm))
                    return false;
                return true;
            }
        }
		
		/// <summary>
		/// Also inverted: a set bit in ProtectedKeyInGroupDisabledBits turns the check off, so the
		/// getter is true when the bit is clear; &amp; binds looser than &lt;&lt;, so the mask is
		/// taken first.
		/// </summary>
		public bool ChecKeyProtectCopy
		{
		    get
		    {
				return (ConfigProxy.Configuration.ProtectedKeyInGroupDisabledBits & 1 << (Number - 1)) <= 0;
			}
			set
			{
				if( !value ) 
				{
					ConfigProxy.Configuration.ProtectedKeyInGroupDisabledBits |= (Byte)(1 << (Number - 1) );
				}
				else 
				{
					ConfigProxy.Configuration.ProtectedKeyInGroupDisabledBits &= (Byte)~( 1 << (Number - 1) );
				}
				OnPropertyChanged( "IsChangedChecKeyProtectCopy" );
			}
		}
        public bool OriginChecKeyProtectCopy
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.ProtectedKeyInGroupDisabledBits & 1 << Number - 1) <= 0;
            }
        }
        public bool IsChangedChecKeyProtectCopy
        {
            get
            {
                if (ChecKeyProtectCopy.Equals(OriginChecKeyProtectCopy))
                    return false;
                return true;
            }
        }

		/// <summary>
		/// The description is 40 bytes of big-endian UTF-16, at most 20 characters, ending at the
		/// first NUL or at the buffer's end.
		/// </summary>
		public string TextGroupDescription
		{
		    get
		    {
				byte[] arr = ConfigProxy.Configuration.DescriptionGroup[Number - 1].txt;
				if (arr != null)
				{
					// The loop reads chars[0..19], so the stored array must decode to at least 20
					// characters. Stored bytes 00 41 00 42 00 00 stop the loop at i = 2 and return
					// the first 4 bytes, "AB".
					var chars = Encoding.BigEndianUnicode.GetChars(arr);
					int i = 0;
					for (i = 0; i < 20; i++)
						if (chars[i] == 0)
							break;
                    return i > 0 ? Encoding.BigEndianUnicode.GetString(arr, 0, i * 2) : string.Empty;

				}
			    return string.Empty;
			}
			set
			{
				// The length test decodes the UTF-16 bytes with Encoding.Default; with a
				// one-byte-per-character default encoding that length is the byte count, so text
				// up to 40 bytes (20 characters) is accepted.
				var conv = Encoding.BigEndianUnicode.GetBytes(value);
				if (Encoding.Default.GetString(conv).Length < 41)
				{
					// A fresh zero-filled 40-byte buffer is stored before copying, so shorter text
					// is NUL-terminated; text that fails the length test leaves the stored
					// description unchanged but still raises the change flag.
					ConfigProxy.Configuration.DescriptionGroup[Number - 1].txt = new byte[40];
					Array.Copy(conv, 0, ConfigProxy.Configuration.DescriptionGroup[Number - 1].txt, 0, conv.Length);
				}
				OnPropertyChanged( "IsChangedTextGroupDescription" );
			}
		}
        /// <summary>
        /// Decodes the original configuration's description the same way as TextGroupDescription.
        /// </summary>
        public string OriginalTextGroupDescription
        {
            get
            {
                var arr = ConfigProxyOrig.Configuration.DescriptionGroup[Number - 1].txt;
                if (arr != null)
                {
                    var chars = Encoding.BigEndianUnicode.GetChars(arr);
                    int i = 0;
                    for (i = 0; i < 20; i++)
                        if (chars[i] == 0)
                            break;
                    return i > 0 ? Encoding.BigEndianUnicode.GetString(arr, 0, i * 2) : string.Empty;

                }
                return string.Empty;
            }
        }
        public bool IsChangedTextGroupDescription
        {
            get
            {
                if (TextGroupDescription.Equals(OriginalTextGroupDescription))
                    return false;
                return true;
            }
        }


        /// <summary>
        /// Bit Number - 1 of keyfobAlarmButtonEnabled, set and cleared like PermitDistanseOpen.
        /// </summary>
        public bool UsePanicButton
		{
		    get
		    {
                return ((ConfigProxy.Configuration.keyfobAlarmButtonEnabled & (Byte)(1 << (Number - 1))) > 0);
			}
			set
			{
				if( value ) 
				{
					ConfigProxy.Configuration.keyfobAlarmButtonEnabled |= (Byte)( 1 << ( Number - 1 ) );
				}
				else 
				{
					ConfigProxy.Configuration.keyfobAlarmButtonEnabled &= (Byte)~( 1 << ( Number - 1 ) );
				}
				OnPropertyChanged( "IsChangedUsePanicButton" );
			}
		}

        public bool OriginUsePanicButton
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.keyfobAlarmButtonEnabled & (1 << (Number - 1))) > 0;
            }
        }
        public bool IsChangedUsePanicButton
        {
            get
            {
                if (UsePanicButton.Equals(OriginUsePanicButton))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// True only while EnableTAN is zero; it gets no notification of its own, so it refreshes
        /// only through Update.
        /// </summary>
        public bool IsVisibleEncryptCheckBox
        {
            get 
			{
				return ConfigProxy.Configuration.EnableTAN == 0;
			}
        }     
		
		public string OriginalType
		{
			get
			{
			    return string.Empty;
			}
		}

        public event EventHandler OnGroupTypeChanged;
        public bool IsChangedType
        {
            get
            {
                if (Type.Equals(OriginalType))
                    return false;
                return true;
            }
        }
		
		/// <summary>
		/// Number is assigned first because ReinitializeMasterGoup passes it to each child.
		/// </summary>
		public GroupViewModel( BaseLun25m2ConfigurationProxy model, byte number ) : base( model )
		{
			Number = number;
			
			ReinitalizeGroup();
            ReinitializeMasterGoup();
            OnPropertyChanged("Type");
		}

        /// <summary>
        /// Turns the int into its four bytes from BitConverter.GetBytes, decodes them as ASCII and
        /// trims trailing NULs. On a little-endian machine 0x00343231 gives bytes 31 32 34 00 and
        /// the string "124".
        /// </summary>
        private string GetStringFromHexValue(int value)
        {
            return Encoding.ASCII.GetString(BitConverter.GetBytes(value)).TrimEnd('\0');
        }

        /// <summary>
        /// Packs the text with the ToASCIIByteUIntNew extension and returns it as an int; the
        /// password setters cast it back to uint.
        /// </summary>
        private int SetStringFromHexValue(string value)
        {
            return (int)value.ToASCIIByteUIntNew();
        }
		
		private void ReinitalizeGroup()
		{
            
		}

        /// <summary>
        /// Rebuilds exactly two MasterGroupViewModel children, each bound to this group's Number
        /// and numbered 1 and 2 in its own Number.
        /// </summary>
        public void ReinitializeMasterGoup()
        {
            _masterGroups.Clear();
            for (int i = 0; i < 2; i++)
            {
                var item = new MasterGroupViewModel(_model, Number) { Number = i + 1 };
                _masterGroups.Add(item);
            }
        }

		private void ResetMasterGroupsIfGroupTypeANDOR(int GroupNumber)
		{
	    }
		
		public List<string> Types { get; set; }
		
		public string Type 
		{
		    get
		    {
				return string.Empty;
			}
		}

	    /// <summary>
	    /// Passing null follows the INotifyPropertyChanged convention that every property may have
	    /// changed.
	    /// </summary>
	    public override void Update()
	    {
            OnPropertyChanged(null);
        }
	}
}
