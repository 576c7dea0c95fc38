/*
 * Exposes one phone slot of a group as editable text, converting between the stored ulong and a
 * display string, and reports whether the slot differs from the original configuration. Number
 * picks the slot and the group's Number picks its entry in GroupPasswords; both are 1-based and
 * are reduced by one when indexing. A click command raises OnPhoneChanged with the zero-based slot
 * index.
 */
using System;
using System.Globalization;
using NorbeRex.Lun11Mod3.Model;
using Configurator.CommonViewModel;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    public class UserMobilePhoneViewModel : DecoratorViewModelBase
    {
        private readonly GroupViewModel _group;
        public byte Number { get; set; }

       private RelayCommand _mouseLeftButtonUpCommand;

       public RelayCommand MouseLeftButtonUpCommand
       {
           get
           {
               // The command is created on first access and then reused. Its event argument is
               // Number - 1, so slot 1 is reported as 0.
               return _mouseLeftButtonUpCommand
                      ?? (_mouseLeftButtonUpCommand =
                          new RelayCommand(p => { if (OnPhoneChanged != null) OnPhoneChanged(this, new GenericEventArgs<int>(Number - 1)); }));
           }
       }

       public event EventHandler<NorbeRex.SharedResources.GenericEventArgs<int>> OnPhoneChanged;

        public UserMobilePhoneViewModel(BaseLun11M3ConfigurationProxy model, GroupViewModel group)
            : base(model)
        {
             _group = group;
            // Gives the group seven zeroed slots if it has none, so the getters can index without
            // a null check. Number must then stay within 1 to 7.
            if (((Lun11M3ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[group.Number - 1].GroupPhoneNumbers == null)
                ((Lun11M3ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[group.Number - 1].GroupPhoneNumbers = new ulong[7];
        }
       
        public string MobilePhone
        {
            get
            {
                // Both ulong.MaxValue and 0 read back as empty text.
                if (((Lun11M3ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[_group.Number - 1].GroupPhoneNumbers[Number - 1] ==
                   ulong.MaxValue)
                    return string.Empty;
                var phone = ((Lun11M3ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[_group.Number - 1].GroupPhoneNumbers[Number - 1].ToString(CultureInfo.InvariantCulture);

                return phone == "0" ? string.Empty : phone.GetPhoneNumber();
            }

           set
            {
                ((Lun11M3ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[_group.Number - 1].GroupPhoneNumbers[Number - 1] = value == string.Empty ? 0 : value.SetPhoneNumber();
                OnPropertyChanged("IsChangedMobilePhone");
            }
        }
        public string OriginalMobilePhone
        {
            get
            {
                // Reads the same group and slot from the original configuration, for comparison.
                if (((Lun11M3ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).AdditionalConfiguration.
                    GroupPasswords[_group.Number-1].GroupPhoneNumbers[Number - 1] == ulong.MaxValue)
                    return string.Empty;
                var phone = ((Lun11M3ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).AdditionalConfiguration.
                    GroupPasswords[_group.Number - 1].GroupPhoneNumbers[Number - 1].ToString(CultureInfo.InvariantCulture);
               return phone == "0" ? string.Empty : phone.GetPhoneNumber();
            }
        }

        /// <summary>
        /// Compares display strings, so a stored 0 and a stored ulong.MaxValue count as unchanged.
        /// </summary>
        public bool IsChangedMobilePhone
        { get { return !MobilePhone.Equals(OriginalMobilePhone); } }
    }
}
