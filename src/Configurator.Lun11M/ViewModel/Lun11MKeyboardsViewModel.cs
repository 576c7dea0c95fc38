/*
 * Keeps the Lun11M keyboard count in step with the configuration. Setting KeyboardsCount parses
 * the count, recalculates derived values, rebuilds the keyboard list, grows or shrinks the
 * keyboard zone list, and finally runs Update, which sets the status image from whether any
 * keyboard exists. Shrinking clears removed zones from every group's zone mask. A count of zero
 * also clears the keyboard group masks and each group's keyboard mask.
 */
using System.Linq;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.View;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model.ConstantsLun11M;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MKeyboardsViewModel : KeyboardsViewModel
    {
        private bool _enable = false;

        public Lun11MKeyboardsViewModel(BaseLun11ConfigurationProxy model) : base(model)
        {
            Update();
        }

        protected override void ChangeImagePath()
        {
            ImagePath = _enable ? "ok-green.png" : "ko-red.png";
        }

        private void SetImage()
        {
            _enable = m_KeyboardsCount > 0;           
            ChangeImagePath();
        }

        public override void Update()
        {
            SetImage();
            UpdateBinding(this);
            base.Update();
        }

        protected override void CalculateKeyboardsCount()
        {
            Keyboards.Clear();
            // Rebuilds the list from scratch with keyboards numbered 1 to the count; assigning
            // TamperEnable to itself runs its setter with the current value, so whatever that
            // setter writes is applied for each new keyboard.
            for (byte i = 1; i <= m_KeyboardsCount; i++)
            {
                Keyboards.Add(new Lun11MKeyboardViewModel(_model as Lun11ConfigurationProxy) { Number = i });
                Keyboards[i-1].TamperEnable = Keyboards[i-1].TamperEnable;
            }
            if(m_KeyboardsCount==0)
            {
                for (int i = 0; i < 16; i++)
                    (_model as Lun11ConfigurationProxy).Configuration.KeyboardGroupMask[i] = 0;
            }
            // Whatever the count, all 32 bits of EnableTamperTAN and the low 16 bits of
            // EnableTamper are set.
            for (int i = 0; i < 32; i++)
            {
                (_model as Lun11ConfigurationProxy).Configuration.EnableTamperTAN |= (uint)(1 << i);
            }
            for (int j = 0; j < 16; j++)
            {
                (_model as Lun11ConfigurationProxy).Configuration.EnableTamper |= (uint)(1 << j);
            }

        }

        public override string KeyboardsCount
        {
            get { return base.KeyboardsCount; }
            set
            {
                // int.Parse throws a FormatException on non-numeric text before anything else
                // changes.
                m_KeyboardsCount = int.Parse(value);
                EnableKeyboards();
                Lun11MZonesViewModel.CalculateMon(ref (_model as Lun11ConfigurationProxy).Configuration);
                CalculateKeyboardsCount();
                CalculateZonesCount();
                OnPropertyChanged("IsChangedKeyboardsCount");
                Update();
            }
        }

        protected override void CalculateZonesCount()
        {
            if (m_KeyboardsCount > Zones.Count)
            {
                // Zones map to absolute indexes starting at Lun11KeyboardFirstZonesZeroIndex;
                // growing from 2 to 4 keyboards adds First+2 and First+3 with keyboard numbers 3
                // and 4.
                for (int i = Lun11Constants.Lun11KeyboardFirstZonesZeroIndex + Zones.Count, j = Zones.Count + 1; i < Lun11Constants.Lun11KeyboardFirstZonesZeroIndex + m_KeyboardsCount; i++, j++)
                {
                    Zones.Add(new KeyBoardsZoneViewModel((_model as Lun11ConfigurationProxy), (byte)i, true) { KeyboardNumber = j });
                    Zones[i - Lun11Constants.Lun11KeyboardFirstZonesZeroIndex].Group = Zones[i - Lun11Constants.Lun11KeyboardFirstZonesZeroIndex].Group;
                }
            }
            else
            {
                // Removes zones from the end: shrinking from 3 to 1 clears First+2 and then
                // First+1 from each group's zone mask, at the word and bit given by zoneOffset32
                // and zoneIndex32, before each view model is dropped.
                for (int i = Zones.Count - 1; i >= m_KeyboardsCount; i--)
                {
                    foreach (GroupConfiguration group in (_model as Lun11ConfigurationProxy).Configuration.Groups)
                    {
                        group.ZonesMask[(i + Lun11Constants.Lun11KeyboardFirstZonesZeroIndex).zoneOffset32()] &= (uint)~(1 << (i + Lun11Constants.Lun11KeyboardFirstZonesZeroIndex).zoneIndex32());
                    }
                    Zones.RemoveAt(i);
                }
            }
            if (m_KeyboardsCount != 0)
            {
                foreach (var zone in Zones)
                {
                    // Self-assignment reruns each remaining zone's Group setter so that its side
                    // effects are applied again.
                    zone.Group = zone.Group;
                }
            }
            else
            {
                for (int i = 0; i < Lun11Constants.Lun11GroupMaxCount; i++)
                {
                    (_model as Lun11ConfigurationProxy).Configuration.Groups[i].KeyboardsMask = 0;
                }

            }
            
        }

       
    }
}
