/*
 * Presents the keyboard count of the configuration and keeps the state derived from it in step.
 * The count is read from the EnableKeyboard bit field, where keyboards occupy consecutive bits
 * starting at the lowest. One KeyboardViewModel and one zone line (zones numbered from 129) is
 * kept per keyboard. Setting KeyboardsCount writes the bits back and rebuilds both lists; removed
 * zones have their bits cleared in the group masks, and keyboard masks are cleared when the count
 * drops to zero. Update repeats the read and rebuild.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Model.Consts;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun11Mod5.ViewModel
{
    /// <summary>
    /// Клавиатуры: количество, группы клавиатур и зоны клавиатур (зоны 129..144)
    /// </summary>
    public class KeyboardsViewModel : SimBaseViewModel
    {
        /// <summary>
        /// Zone number of the first keyboard's line; keyboard n (counted from 1) gets zone 128 + n.
        /// </summary>
        public const int KeyboardZoneNumberStart = 129;

        /// <summary>
        /// Current keyboard count; both Calculate methods size their lists from it, so it must be
        /// set before they run.
        /// </summary>
        public int m_KeyboardsCount;

        private Lun11m5ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11m5ConfigurationProxy; }
        }

        public ObservableCollection<KeyboardViewModel> Keyboards { get; private set; }

        public virtual ObservableCollection<KeyBoardsZoneViewModel> Zones { get; set; }

        public List<string> KeyboardsNumbers { get; set; }

        public KeyboardsViewModel(BaseLun11m5ConfigurationProxy model)
            : base(model)
        {
            // Choices for the count selector, "0" through MaxKeyboards inclusive.
            KeyboardsNumbers = new List<string>(Enumerable.Range(0, Lun11m5Consts.MaxKeyboards + 1).Select(x => x.ToString()));
            Zones = new ObservableCollection<KeyBoardsZoneViewModel>();
            Keyboards = new ObservableCollection<KeyboardViewModel>();
            // The count is read first because CalculateKeyboardsCount and CalculateZonesCount
            // depend on it.
            GetKeyboardCountFromModel();
            CalculateKeyboardsCount();
            CalculateZonesCount();
            _model.CloneKeyboard();
        }

        public int OriginalKeyboardsCount
        {
            get
            {
                var proxy = _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy;
                // Zero when no original configuration is available, so any nonzero count then
                // reports as changed.
                return proxy == null ? 0 : CountKeyboards(proxy.Configuration.EnableKeyboard);
            }
        }

        public bool IsChangedKeyboardsCount
        {
            get { return !m_KeyboardsCount.Equals(OriginalKeyboardsCount); }
        }

        /// <summary>
        /// Клавиатуры подключаются подряд: считаем установленные биты с младшего до первого сброшенного
        /// </summary>
        private static int CountKeyboards(ushort enableKeyboard)
        {
            // Only the unbroken run of set bits from bit 0 counts: 0b1011 gives 2, since bit 2 is
            // clear and bit 3 is then ignored.
            int count = 0;
            for (int i = 0; i < Lun11m5Consts.MaxKeyboards; i++)
            {
                if ((enableKeyboard & (1 << i)) > 0)
                    count++;
                else
                    break;
            }
            return count;
        }

        private void GetKeyboardCountFromModel()
        {
            m_KeyboardsCount = CountKeyboards(ConfigProxy.Configuration.EnableKeyboard);
        }

        /// <summary>
        /// Set zones line count based on keyboards count
        /// </summary>
        protected virtual void CalculateZonesCount()
        {
            var configuration = ConfigProxy.Configuration;
            // Growing appends zone lines after the existing ones: with 1 line and a count of 3,
            // zones 130 and 131 are added.
            if (m_KeyboardsCount > Zones.Count)
            {
                for (var i = KeyboardZoneNumberStart + Zones.Count; i < KeyboardZoneNumberStart + m_KeyboardsCount; i++)
                {
                    Zones.Add(new KeyBoardsZoneViewModel(_model, i, false));
                }
            }
            else
            {
                // Shrinking removes lines from the end; before each removal that zone's bit is
                // cleared in every group's ZonesMask so no group keeps a zone that has no line.
                for (var i = Zones.Count - 1; i >= m_KeyboardsCount; i--)
                {
                    int zone = i + KeyboardZoneNumberStart - 1;
                    for (int g = 0; g < configuration.Groups.Length; g++)
                    {
                        configuration.Groups[g].ZonesMask[zone.zoneOffset32()] &= ~(uint)(1 << zone.zoneIndex32());
                    }
                    Zones.RemoveAt(i);
                }
            }

            // With no keyboards left, no group may keep a keyboard mask.
            if (m_KeyboardsCount == 0)
            {
                for (int i = 0; i < Lun11m5Consts.MaxGroups; i++)
                {
                    configuration.Groups[i].KeyboardsMask = 0;
                }
            }
        }

        protected virtual void CalculateKeyboardsCount()
        {
            // The list is rebuilt from scratch, numbering keyboards from 1.
            Keyboards.Clear();
            for (byte i = 1; i <= m_KeyboardsCount; i++)
            {
                Keyboards.Add(new KeyboardViewModel(_model) { Number = i });
            }
            if (m_KeyboardsCount == 0)
            {
                for (int i = 0; i < ConfigProxy.Configuration.KeyboardGroupMask.Length; i++)
                {
                    ConfigProxy.Configuration.KeyboardGroupMask[i] = 0;
                }
            }
        }

        public virtual string KeyboardsCount
        {
            get { return m_KeyboardsCount.ToString(); }
            set
            {
                // int.Parse throws on text that is not a whole number, before any state is
                // touched.
                m_KeyboardsCount = int.Parse(value);
                // The enable bits are written before CalculateMon so that it works on the
                // configuration with the new count.
                EnableKeyboards();
                ZonesViewModel.CalculateMon(ref ConfigProxy.Configuration);
                CalculateKeyboardsCount();
                CalculateZonesCount();
                OnPropertyChanged("IsChangedKeyboardsCount");
                ChangeImagePath();
                RaiseUpdated();
            }
        }

        protected void EnableKeyboards()
        {
            // Rebuilds the field as a run of low bits, the form CountKeyboards reads back: a count
            // of 3 gives 0b111 = 7.
            ConfigProxy.Configuration.EnableKeyboard = 0;
            for (int i = 0; i < m_KeyboardsCount; i++)
            {
                ConfigProxy.Configuration.EnableKeyboard |= (ushort)(1 << i);
            }
        }

        protected override void ChangeImagePath()
        {
            ImagePath = m_KeyboardsCount > 0 ? "ok-green.png" : "ko-grey.png";
        }

        public override void Update()
        {
            // Rereads the count from the configuration instead of keeping m_KeyboardsCount, then
            // rebuilds both lists before refreshing bindings.
            GetKeyboardCountFromModel();
            CalculateKeyboardsCount();
            CalculateZonesCount();
            UpdateBinding(this);
            base.Update();
        }
    }
}
