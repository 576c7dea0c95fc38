/*
 * Keeps the keyboard and keyboard-zone rows of the view in step with the EnableKeyboard bit mask
 * in the model's configuration. The keyboard count is the run of consecutive set bits from bit 0.
 * CalculateKeyboardsCount rebuilds the Keyboards list from that count, and CalculateZonesCount
 * grows or shrinks Zones to match, clearing group mask bits for zones it drops. Setting
 * KeyboardsCount writes the mask first, then recalculates, and Update re-reads the count from the
 * model before rebuilding.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun11.ViewModel
{
  public class KeyboardsViewModel :SimBaseViewModel
  {

    /// <summary>
    /// Current keyboard count, loaded from the model by GetKeyboardCountFromModel or set through
    /// KeyboardsCount.
    /// </summary>
    public int m_KeyboardsCount;

    public ObservableCollection<KeyboardViewModel> Keyboards { get; private set; }

    public virtual ObservableCollection<KeyBoardsZoneViewModel> Zones { get; set; }

    #region ConstructorS
    public KeyboardsViewModel(BaseLun11ConfigurationProxy model)
      : base(model)
    {
      // Choices "0" through MaxKeyboards inclusive, so MaxKeyboards of 4 gives five entries.
      KeyboardsNumbers = new List<string>(Enumerable.Range(0, Lun11ConfigurationProxy.MaxKeyboards+1).Select(x => x.ToString()));
      Zones = new ObservableCollection<KeyBoardsZoneViewModel>();
      Keyboards = new ObservableCollection<KeyboardViewModel>();
      GetKeyboardCountFromModel();
      CalculateKeyboardsCount();
      CalculateZonesCount();
      // Only ORs bits in, so the low MaxKeyboards*2 tamper bits end up set and no bit is ever
      // cleared here.
      for (int i = 0; i < Lun11ConfigurationProxy.MaxKeyboards * 2; i++)
      {
        (_model as Lun11ConfigurationProxy).Configuration.EnableTamperTAN |= (uint)(1 << i);
      }
      for (int i = 0; i < Lun11ConfigurationProxy.MaxKeyboards; i++)
      {
        (_model as Lun11ConfigurationProxy).Configuration.EnableTamper |= (uint)(1 << i);
      }
      _model.CloneKeyboard();
    } 
    #endregion

    public int OriginalKeyboardsCount
    {
      get
      {
        int kbcount = 0;
        // Counting stops at the first clear bit, so a mask of 0b1011 gives 2, not 3.
        for (int i = 0; i < Lun11ConfigurationProxy.MaxKeyboards; i++)
        {
          var proxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
          if ((proxy.Configuration.EnableKeyboard & (1<<i)) > 0)
            kbcount++;
          else
            break;
        }
        return kbcount;
      }
    }
    public bool IsChangedKeyboardsCount
    {
      get { return !m_KeyboardsCount.Equals(OriginalKeyboardsCount); }
    }
    private void GetKeyboardCountFromModel()
    {
      m_KeyboardsCount = 0;
      // Same run-of-set-bits rule as OriginalKeyboardsCount, applied to the edited configuration.
      for (int i = 0; i < Lun11ConfigurationProxy.MaxKeyboards; i++)
      {
        if (((_model as Lun11ConfigurationProxy).Configuration.EnableKeyboard & (1<<i)) > 0)
          m_KeyboardsCount++;
        else return;
      }
    }
    #region Calculate Zones/KB Methods
    /// <summary>
    /// Set zones line count based on keyboards count
    /// </summary>
    protected virtual void CalculateZonesCount()
    {
      if (m_KeyboardsCount > Zones.Count)
      {
        // New rows continue after existing ones, e.g. start 10, 2 zones and count 4 add zone
        // numbers 12 and 13 with keyboard numbers 3 and 4.
        var keyboardNumber = Zones.Count+1;
        for (var i = Lun11ConfigurationProxy.KeyboardZoneNumberStart + Zones.Count;
             i < Lun11ConfigurationProxy.KeyboardZoneNumberStart + m_KeyboardsCount;
             i++, keyboardNumber++)
        {
          Zones.Add(new KeyBoardsZoneViewModel(_model as Lun11ConfigurationProxy, i){KeyboardNumber = keyboardNumber});
            // Assigning Group to itself runs its setter with the current value.
            Zones[i - Lun11ConfigurationProxy.KeyboardZoneNumberStart].Group = Zones[i - Lun11ConfigurationProxy.KeyboardZoneNumberStart].Group;
        }
      }
      else
      {
        // Removes from the end down to index m_KeyboardsCount, so indices of the remaining zones
        // stay valid.
        for (var i = Zones.Count - 1; i >= m_KeyboardsCount; i--)
        {
          foreach (GroupConfiguration group in (_model as Lun11ConfigurationProxy).Configuration.Groups)
          {
            // Clears, in every group's ZonesMask, the bit for zone number i +
            // KeyboardZoneNumberStart - 1.
            group.ZonesMask[(i + Lun11ConfigurationProxy.KeyboardZoneNumberStart - 1).zoneOffset32()] &=
              ~(uint)(1 << (i + Lun11ConfigurationProxy.KeyboardZoneNumberStart - 1).zoneIndex32());
          }
          Zones.RemoveAt(i);
        }
      }
      if (m_KeyboardsCount != 0)
      {
        foreach (var zone in Zones)
        {
          zone.Group = zone.Group;
        }
      }
      else
      {
        // With no keyboards, each group's KeyboardsMask is zeroed.
        for (int i = 0 ; i < Lun11ConfigurationProxy.MaxGroups; i++)
        {
          (_model as Lun11ConfigurationProxy).Configuration.Groups[i].KeyboardsMask = 0;
        }
      }
    }

    protected virtual void CalculateKeyboardsCount()
    {
      Keyboards.Clear();
      // Keyboard numbers start at 1, so Keyboards[i - 1] is the row just added.
      for (byte i = 1; i <= m_KeyboardsCount; i++)
      {
        Keyboards.Add(new KeyboardViewModel((_model as Lun11ConfigurationProxy)){Number = i});
        Keyboards[i - 1].TamperEnable = Keyboards[i - 1].TamperEnable;
      }
      if (m_KeyboardsCount==0)
      {
        // With no keyboards, 16 entries of KeyboardGroupMask are zeroed.
        for (int i = 0; i < 16; i++)
        {
          (_model as Lun11ConfigurationProxy).Configuration.KeyboardGroupMask[i] = 0;
        }
      }
      for (int i = 0; i < Lun11ConfigurationProxy.MaxKeyboards*2; i++)
      {
        (_model as Lun11ConfigurationProxy).Configuration.EnableTamperTAN |= (uint)(1 << i);
      }
      for (int i = 0; i < Lun11ConfigurationProxy.MaxKeyboards; i++)
      {
        (_model as Lun11ConfigurationProxy).Configuration.EnableTamper |= (uint)(1 << i);
      }
    }
    #endregion

    #region Zones
    public virtual string KeyboardsCount
    {
      get { return m_KeyboardsCount.ToString(); }
      set
      {
        // int.Parse throws on a value that is not a number; the bound list holds only numeric
        // strings.
        m_KeyboardsCount = int.Parse(value);
        // The mask is rewritten before CalculateMon and the rebuilds so they work on the new
        // count.
        EnableKeyboards();
        ZonesViewModel.CalculateMon(ref (_model as Lun11ConfigurationProxy).Configuration);
        CalculateKeyboardsCount();
        CalculateZonesCount();
        OnPropertyChanged("IsChangedKeyboardsCount");
      }
    }
    public List<string> KeyboardsNumbers { get; set; }
    protected void EnableKeyboards()
    {
      ((Lun11ConfigurationProxy)_model).Configuration.EnableKeyboard = 0;
      // Sets the low m_KeyboardsCount bits, e.g. 3 gives 0b111.
      for (int i = 0; i < m_KeyboardsCount; i++)
      {
        ((Lun11ConfigurationProxy) _model).Configuration.EnableKeyboard |= (ushort) (1 << i);
      }
    }
    #endregion


    public override void Update()
    {
      GetKeyboardCountFromModel();
      CalculateKeyboardsCount();
      CalculateZonesCount();
      UpdateBinding(this);
      base.Update();
    }
  }
}
