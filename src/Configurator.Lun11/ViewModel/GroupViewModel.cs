/*
 * Presents one group of the Lun11 configuration, the slot Groups[Number - 1] with a 1-based
 * Number, to the view: entry and exit delays, admin and fire passwords, the group type and a list
 * of master-group view models. Each editable property reads and writes the current configuration
 * in _model. Each Original* getter reads the same slot from GetOriginalLunConfigurationProxy(),
 * and each IsChanged* property compares the two. When _model is not a Lun11ConfigurationProxy,
 * getters return 0 or an empty string and setters only raise their notification. Setting Type also
 * rewrites master/dependent links between groups and raises OnGroupTypeChanged so the owner can
 * refresh every group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Consts;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun11.ViewModel
{
  public class GroupViewModel : DecoratorViewModelBase
  {
    /// <summary>
    /// Filled by ReinitializeMasterGoup; the readonly field keeps one collection instance, so
    /// bindings survive each rebuild.
    /// </summary>
    public ObservableCollection<MasterGroupViewModel> MasterGroups
    {
      get { return _masterGroups; }
    }
      private readonly ObservableCollection<MasterGroupViewModel> _masterGroups = new ObservableCollection<MasterGroupViewModel>();

    /// <summary>
    /// Number must be 1-based, because every access uses Number - 1. First the master mask is
    /// zeroed when the type is neither And nor Or, then the master list is built from that state,
    /// and then Type is announced.
    /// </summary>
    public GroupViewModel(BaseLun11ConfigurationProxy model, byte number)
      :base(model)
    {
      Number = number;
      ReinitalizeGroup();
      ReinitializeMasterGoup();
      OnPropertyChanged("Type");
    }

    #region Methods of Group passwords
    public byte Number { get; private set; }
     /// <summary>
     /// Unpacks a stored password. BitConverter gives the int's four bytes in machine byte order,
     /// these are read as ASCII and trailing NULs are dropped. On a little-endian machine,
     /// 0x00003231 gives 31 32 00 00, which reads as "12".
     /// </summary>
     private string GetStringFromHexValue(int value)
    {
      byte[] hexBytes = BitConverter.GetBytes(value);
      return Encoding.ASCII.GetString(hexBytes).TrimEnd('\0');
    }

    /// <summary>
    /// Used by the password setters; the shared CommonExtension helper does the packing and its
    /// result is cast to int for the stored field.
    /// </summary>
    private int SetStringFromHexValue(string value)
    {
      return (int)NorbeRex.SharedResources.Extensions.CommonExtension.ToASCIIByteUIntNew(value);
    }
    #endregion

   /// <summary>
   /// Only an And or Or group keeps a MasterGroupMask; for any other type byte the mask is zeroed.
   /// Unlike ResetMasterGroupsIfGroupTypeANDOR, it leaves the GroupDepended of the groups named in
   /// the mask as they are.
   /// </summary>
   private void ReinitalizeGroup()
    {
      Lun11ConfigurationProxy proxy = _model as Lun11ConfigurationProxy;
      if (proxy == null)
        return;

      if (proxy.Configuration.Groups[Number-1].GroupType != (byte) GroupType.And &&
          proxy.Configuration.Groups[Number - 1].GroupType != (byte) GroupType.Or)
      {
        proxy.Configuration.Groups[Number-1].MasterGroupMask = 0;
      }
    }

    /// <summary>
    /// Clears the list and rebuilds it, one entry per group slot numbered 1..MaxGroups, each tied
    /// to this group's Number, so the count stays MaxGroups after every call.
    /// </summary>
    public void ReinitializeMasterGoup()
    {
      _masterGroups.Clear();
      for (byte i = 0; i < Lun11Consts.MaxGroups; i++)
      {
        _masterGroups.Add(new MasterGroupViewModel(_model, Number){Number = (byte) (i + 1)});
      }
    }

    /// <summary>
    /// num is 0-based. It returns early for And and Or groups and acts on every other type. Each
    /// group j whose bit is set gets GroupDepended reset to None, and all bits are cleared; for
    /// example, mask 0b0101 unlinks groups 0 and 2 and ends as 0. The master list is then rebuilt.
    /// </summary>
    protected void ResetMasterGroupsIfGroupTypeANDOR(int num)
    {
      var proxy = _model as Lun11ConfigurationProxy;

      if (proxy == null)
        return;

      if (proxy.Configuration.Groups[num].GroupType == (byte)GroupType.And || proxy.Configuration.Groups[num].GroupType == (byte)GroupType.Or)
        return;

      for (int j = 0; j < Lun11Consts.MaxGroups; j++)
      {
        if ((proxy.Configuration.Groups[num].MasterGroupMask & (1 << j)) > 0)
        {
          proxy.Configuration.Groups[j].GroupDepended = (byte) GroupDependedValue.None; 
        }

        proxy.Configuration.Groups[num].MasterGroupMask &= (ushort)~(1 << j);
      }

      ReinitializeMasterGoup();
    }
    #region Delay
    /// <summary>
    /// The setter announces only IsChangedEntryDelay; EntryDelay itself is not raised. ExitDelay
    /// follows the same pattern.
    /// </summary>
    public uint EntryDelay
    {
      get
      {
        var proxy = _model as Lun11ConfigurationProxy;
        return proxy != null ? proxy.Configuration.Groups[Number - 1].EntryTimeout : 0;
      }

      set
      {
        var proxy = _model as Lun11ConfigurationProxy;
        if (proxy != null)
          proxy.Configuration.Groups[Number - 1].EntryTimeout = value;
        OnPropertyChanged("IsChangedEntryDelay");
      }
    }
    public uint ExitDelay
    {
      get
      {
        var proxy = _model as Lun11ConfigurationProxy;
        return proxy != null ? proxy.Configuration.Groups[Number - 1].ExitTimeout : 0;
      }

      set
      {
        var proxy = _model as Lun11ConfigurationProxy;
        if (proxy != null)
          proxy.Configuration.Groups[Number - 1].ExitTimeout = value;
        OnPropertyChanged("IsChangedExitDelay");
      }
    }
    /// <summary>
    /// The setter discards its value, so the original snapshot is never changed through here.
    /// </summary>
    public uint OriginalEntryDelay
    {
      get
      {
        var proxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
        return proxy != null ? proxy.Configuration.Groups[Number - 1].EntryTimeout : 0;
      }

      set
      {

      }
    }
    public bool IsChangedEntryDelay
    {
      get { return !EntryDelay.Equals(OriginalEntryDelay); }
    }
    public uint OriginalExitDelay
    {
      get
      {
        var proxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
        return proxy != null ? proxy.Configuration.Groups[Number - 1].ExitTimeout : 0;
      }

      set
      {

      }
    }
    public bool IsChangedExitDelay
    {
      get { return !ExitDelay.Equals(OriginalExitDelay); }
    }
    #endregion
    #region Passwords
    #region General passwords
    /// <summary>
    /// A stored 0, 65535 or -1 means no password and reads as an empty string. The setters store
    /// 0xFFFF for an empty string, so that value reads back as empty.
    /// </summary>
    public string OriginalAdminPassword
    {
      get
      {
        var proxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
        return proxy != null && (proxy.AdditionalConfiguration.GroupPasswords[Number - 1].AdminPassword != 0 && proxy.AdditionalConfiguration.GroupPasswords[Number - 1].AdminPassword != 65535 && proxy.AdditionalConfiguration.GroupPasswords[Number - 1].AdminPassword != -1)
                        ? GetStringFromHexValue(((Lun11ConfigurationProxy) _model.GetOriginalLunConfigurationProxy()).AdditionalConfiguration.GroupPasswords[Number - 1].AdminPassword)
                        : string.Empty;
      }

      set
      {
      }
    }
    public bool IsChangedAdminPassword
    {
      get { return !AdminPassword.Equals(OriginalAdminPassword); }
    }
    public string OriginalFirePassword
    {
      get
      {
        var proxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
        return proxy != null && (proxy.AdditionalConfiguration.GroupPasswords[Number - 1].FirePassword != 0 && proxy.AdditionalConfiguration.GroupPasswords[Number - 1].FirePassword != 65535 && proxy.AdditionalConfiguration.GroupPasswords[Number - 1].FirePassword != -1)
                         ? GetStringFromHexValue(((Lun11ConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).AdditionalConfiguration.GroupPasswords[Number - 1].FirePassword)
                        : string.Empty;
      }

      set
      {

      }
    }
    public bool IsChangedFirePassword
    {
      get { return !FirePassword.Equals(OriginalFirePassword); }
    }

    #endregion
    #region GroupType

    /// <summary>
    /// Maps the original type byte to its display name in GroupsViewModel.GroupTypes; a byte with
    /// no entry falls back to the NotUsed name. Unlike Type, reading it changes nothing.
    /// </summary>
    public virtual string OriginalType
    {
      get
      {
        string name= string.Empty;
        var proxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
        if (proxy!=null)
          if(!GroupsViewModel.GroupTypes.TryGetValue((GroupType)proxy.Configuration.Groups[Number-1].GroupType,out name))
            GroupsViewModel.GroupTypes.TryGetValue(GroupType.NotUsed, out name);
        return name;
      }
    }

    /// <summary>
    /// Raised at the end of the Type setter; GroupsViewModel handles it by rebuilding every group's
    /// master list.
    /// </summary>
    public virtual event EventHandler OnGroupTypeChanged;
      public List<string> Types { get; set; } 
    public virtual string Type
    {
      get 
      {
        string name = string.Empty;
        var proxy = _model as Lun11ConfigurationProxy;
        if (proxy != null)
          if (!GroupsViewModel.GroupTypes.TryGetValue((GroupType)proxy.Configuration.Groups[Number - 1].GroupType, out name))
            GroupsViewModel.GroupTypes.TryGetValue(GroupType.NotUsed, out name);
        // Reading Type has side effects: for a group that is not And or Or, each read clears its
        // master mask, resets its dependents and rebuilds MasterGroups.
        ResetMasterGroupsIfGroupTypeANDOR(Number-1); //0 => 1 [1 group number]
        return name;
      }

      set
      {
        var proxy = _model as Lun11ConfigurationProxy;
       if (proxy==null)
         return;

       var oldValue = proxy.Configuration.Groups[Number - 1].GroupType;
       // The display name is turned back into the enum value by reverse lookup in GroupTypes.
       proxy.Configuration.Groups[Number - 1].GroupType =  (byte)GroupsViewModel.GroupTypes.FindKeyByValue(value);
     
        // Leaving And or Or clears the old master links here. If the new type is also And or Or,
        // the reset returns early, so the links survive a switch between those two.
        if(oldValue == (byte)GroupType.And || oldValue == (byte)GroupType.Or)
           ResetMasterGroupsIfGroupTypeANDOR(Number-1); //0 => 1 [1 group number]
        
        // Reads Type back through the getter, which repeats the reset, and compares localized
        // names. For NotUsed, And and Or, the group is detached from the group it depends on: its
        // GroupDepended becomes None and its bit is cleared in that group's MasterGroupMask. For
        // example, group 3 clears bit 2.
        if (Type == Languages.Language.NotUsed || Type == Languages.Language.GroupLogicAnd || Type == Languages.Language.GroupLogicOR)
        {
          byte masterGroupIndex = proxy.Configuration.Groups[Number - 1].GroupDepended;
          proxy.Configuration.Groups[Number - 1].GroupDepended = (byte) GroupDependedValue.None; //255;
          if (masterGroupIndex <= 16) //значит была связь 
            proxy.Configuration.Groups[masterGroupIndex].MasterGroupMask &= (ushort) ~(1 << (Number - 1));

        }
        // Types and IsChangedType are announced too, then subscribers are told so the other groups
        // can refresh their master lists.
        OnPropertyChanged("Type");   

        OnPropertyChanged("Types");

        OnPropertyChanged("IsChangedType");

        if (OnGroupTypeChanged != null)
          OnGroupTypeChanged(this, new EventArgs());
      }
    }
    public bool IsChangedType
    {
      get { return !Type.Equals(OriginalType); }
    }

    #endregion
    #region Passwords
    public string AdminPassword
    {
      get
      {
        var proxy = _model as Lun11ConfigurationProxy;
        return proxy != null && (proxy.AdditionalConfiguration.GroupPasswords[Number - 1].AdminPassword != 65535 && proxy.AdditionalConfiguration.GroupPasswords[Number - 1].AdminPassword != 0 && proxy.AdditionalConfiguration.GroupPasswords[Number - 1].AdminPassword != -1)
                     ? GetStringFromHexValue(((Lun11ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[Number - 1].AdminPassword)
                      : string.Empty;
      }

      set
      {
        var proxy = _model as Lun11ConfigurationProxy;
        if (proxy != null)
        {
          ref var pass = ref proxy.AdditionalConfiguration.GroupPasswords[Number - 1];
          pass.AdminPassword = value == string.Empty ? 0xFFFF : SetStringFromHexValue(value);
        }
        OnPropertyChanged("IsChangedAdminPassword");
      }
    }

    public string FirePassword
    {
      get
      {
        var proxy = _model as Lun11ConfigurationProxy;
        return proxy != null && (proxy.AdditionalConfiguration.GroupPasswords[Number - 1].FirePassword != 65535 && proxy.AdditionalConfiguration.GroupPasswords[Number - 1].FirePassword != 0 && proxy.AdditionalConfiguration.GroupPasswords[Number - 1].FirePassword != -1)
                      ? GetStringFromHexValue(((Lun11ConfigurationProxy)_model).AdditionalConfiguration.GroupPasswords[Number - 1].FirePassword)
                       : string.Empty;
      }

      set
      {
        var proxy = _model as Lun11ConfigurationProxy;
        if (proxy != null)
        {
          ref var pass = ref proxy.AdditionalConfiguration.GroupPasswords[Number - 1];
          pass.FirePassword = value == string.Empty? 0xFFFF:SetStringFromHexValue(value);
        }
        OnPropertyChanged("IsChangedFirePassword");
      }
    }
    #endregion

    #endregion

    public List<KeyViewModel> Keys { get; set; }
    public List<UserMobilePhoneViewModel> UserMobilePhone { get; set; }

    /// <summary>
    /// An empty name from the index lookup leaves Type unchanged.
    /// </summary>
    public void SetGroupTypeByKeypress(int number)
    {
      string name = GroupsViewModel.GroupTypes.GetValueByIndex(number);
      if (name != string.Empty)
        Type = name;
    }

    /// <summary>
    /// A null property name tells bindings that every property of this object changed.
    /// </summary>
    public override void Update()
     {
         OnPropertyChanged(null);
     }
  }
}
