/*
 * Binds one phone number slot of a user group, stored as an unsigned 64-bit number in the group's
 * GroupPhoneNumbers array, to a text field. The group's Number and this view model's Number are
 * both one-based and become array indexes by subtracting 1, so Number has to be set to 1 or more
 * before MobilePhone is read or written. MobilePhone and OriginalMobilePhone turn the stored
 * values of the current configuration and of the proxy returned by
 * GetOriginalLunConfigurationProxy into text, and IsChangedMobilePhone compares the two strings.
 */
using System;
using System.Globalization;
using Configurator.CommonViewModel;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Consts;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun11.ViewModel
{
    public class UserMobilePhoneViewModel : DecoratorViewModelBase
    {
        public event EventHandler<GenericEventArgs<int>> OnPhoneChanged;
        private readonly GroupViewModel _group;

        private RelayCommand _mouseLeftButtonUpCommand;
        public RelayCommand MouseLeftButtonUpCommand
        {
            get
            {
                return _mouseLeftButtonUpCommand ?? (_mouseLeftButtonUpCommand = new RelayCommand(p =>
                {
                    // A click passes the slot's zero-based index (Number - 1) to subscribers; with
                    // no subscribers nothing happens.
                    if (OnPhoneChanged != null)
                        OnPhoneChanged.Invoke(this, new GenericEventArgs<int>(Number - 1));
                }));
            }
        }

        public byte Number { get; set; }

        public UserMobilePhoneViewModel(BaseLun11ConfigurationProxy model, GroupViewModel group)
            : base(model)
        {
            _group = group;
            // A group with no phone array gets a new one of
            // Lun11Consts.UserPhoneNumbersCountPerGroup zeros, which the getter shows as empty, so
            // later indexing into the current configuration does not hit null.
            if (((Lun11ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[_group.Number -1].GroupPhoneNumbers == null)
                ((Lun11ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[_group.Number - 1].GroupPhoneNumbers = new ulong[Lun11Consts.UserPhoneNumbersCountPerGroup];
        }

        public string MobilePhone
        {
            get
            {
                // Both UInt64.MaxValue and 0 count as an empty slot; any other value is formatted
                // with the invariant culture and passed to GetPhoneNumber, while the setter stores
                // empty text as 0.
                if (((Lun11ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[_group.Number - 1].GroupPhoneNumbers[Number - 1] == UInt64.MaxValue)
                    return string.Empty;
                var tmp =
                    ((Lun11ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[_group.Number - 1].GroupPhoneNumbers[Number - 1].ToString(
                        CultureInfo.InvariantCulture);
                return tmp == "0" ? string.Empty : tmp.GetPhoneNumber();
            }
            set
            {
                ((Lun11ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[_group.Number - 1].GroupPhoneNumbers[Number - 1] =
                    value == string.Empty ? 0 : value.SetPhoneNumber();

                OnPropertyChanged("IsChangedMobilePhone");
            }
        }

        #region Original properties for check if values was changed.

        public string OriginalMobilePhone
        {
            get
            {
                if (((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).AdditionalConfiguration.GroupPasswords[_group.Number - 1].GroupPhoneNumbers[Number - 1] == UInt64.MaxValue)
                    return string.Empty;
                var tmp =
                    ((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).AdditionalConfiguration.GroupPasswords[_group.Number - 1].GroupPhoneNumbers[Number - 1].ToString(
                        CultureInfo.InvariantCulture);
                return tmp == "0" ? string.Empty : tmp.GetPhoneNumber();
            }
        }

        public bool IsChangedMobilePhone
        {
            get { return !MobilePhone.Equals(OriginalMobilePhone); }
        }
        #endregion
    }
}
