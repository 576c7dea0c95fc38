/*
 * Ties a keyboard zone's allowed types to the type of the group it belongs to. Changing Group
 * looks up the new group in the configuration. If that group is a FireSup group, the zone is reset
 * to unused. Listeners are then notified so that Types is filtered again.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;

namespace NorbeRex.Lun11.ViewModel
{

  public class KeyBoardsZoneViewModel : ZoneViewModel
  {
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public KeyBoardsZoneViewModel(BaseLun11ConfigurationProxy model, int number)
      : base(model, number)
    {
    }
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public KeyBoardsZoneViewModel(BaseLun11ConfigurationProxy model, int number, bool isLun11M)
      :base(model,number,isLun11M)
    {
      
    }
    public override byte Group
    {
      get
      {
        return base.Group;
      }

      set 
      {
        // The old value is read before the base setter runs so the comparison can see the change.
        // Setting the same group again raises no notifications.
        byte oldValue = base.Group;
        base.Group = value;
        if(oldValue != value)
        {

          // Group numbers start at one, so group 3 reads Groups[2].
          if(lun11ConfigurationProxy.Configuration.Groups[value - 1].GroupType == (byte)GroupType.FireSup)
          {
            ZoneType type = ZoneType.Unused;
            FillLineTypeDependsOnZoneType(type);

            SetZoneType(type);

            OnPropertyChanged("Type");
          }
          OnPropertyChanged("Types");
        }
      }
    }

    public override List<string> Types
    {
      get { 
        byte groupNum = Group;
        // Each read builds a new filtered list from the stored one. A FireSup group offers only
        // NotUsed, and any other group offers everything except ZoneFire.
        return lun11ConfigurationProxy.Configuration.Groups[groupNum - 1].GroupType == (byte) GroupType.FireSup
                 ? _types.Where(x => x == Languages.Language.NotUsed).ToList()
                 : _types.Where(x => x != Languages.Language.ZoneFire).ToList();
      }
      set
      {
        _types = value;
      }
    }
    /// <summary>
    /// Null when the model is not a Lun11ConfigurationProxy.
    /// </summary>
    public Lun11ConfigurationProxy lun11ConfigurationProxy { get { return _model as Lun11ConfigurationProxy; } }
  }
}
