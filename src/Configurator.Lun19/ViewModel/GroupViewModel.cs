/*
 * Exposes one configuration group's settings (entry and exit delays, two flag bits of QuickAlarm,
 * remote disarming and the keyfob alarm button) as bindable properties that read and write the
 * arrays of the current configuration proxy at index Number - 1. Each editable value has an
 * original counterpart, read the same way from the proxy returned by
 * GetOriginalLunConfigurationProxy, and an IsChanged property that compares the two. Setters raise
 * change notification only for the matching IsChanged name, and Update raises it for every
 * property at once.
 */
using Configurator.Lun19.Model;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun19.ViewModel
{
    /// <summary>
    /// Класс определяет групп ViewModel
    /// </summary>
    public class GroupViewModel: DecoratorViewModelBase
    {
        /// <summary>
        /// The as cast yields null when the model is not a Lun19ConfigurationProxy, so most getters
        /// then report false or 0 instead of throwing.
        /// </summary>
        private Lun19ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun19ConfigurationProxy; }
        }

        private Lun19ConfigurationProxy ConfigProxyOrig
        {
            get
            {
                return _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy;
            }
        }

        public bool PermitDistanseOpen
        {
            // Only the byte value 1 reads as permitted; any other stored value reads as false.
            get { return ConfigProxy != null && ConfigProxy.Configuration.RemoteDisarmingEnable[Number - 1] == 1; }
            set
            {
                if (value)
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.RemoteDisarmingEnable[Number - 1] = 1;
                }
                else
                {
                    if (ConfigProxy != null)
                        ConfigProxy.Configuration.RemoteDisarmingEnable[Number - 1] = 0;
                }
                // Raises notification for the IsChanged name only, so a binding on
                // PermitDistanseOpen itself is not notified here.
                OnPropertyChanged("IsChangedDisarmGroupMask");
            }
        }

        public bool IsChangedDisarmGroupMask
        {
            // With neither proxy present both sides are false, so the group reports no change.
            get { return !PermitDistanseOpen.Equals(OriginPermitDistanseOpen); }
        }

        public bool OriginPermitDistanseOpen
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.RemoteDisarmingEnable[Number - 1] == 1; }
        }

        public byte Number { get; private set; }

        public byte EntryDelay
        {
            // Returns the raw stored byte, or 0 when there is no proxy, so OriginalEntryDelay is
            // also 0 in that case.
            get { return ConfigProxy != null ? ConfigProxy.Configuration.Groups[Number - 1].EntryTimeout : (byte)0; }
            set
            {
                if (ConfigProxy != null)
                    ConfigProxy.Configuration.Groups[Number - 1].EntryTimeout = value;
                OnPropertyChanged("IsChangedEntryDelay");
            }
        }

        public byte ExitDelay
        {
            get { return ConfigProxy != null ? ConfigProxy.Configuration.Groups[Number - 1].ExitTimeout : (byte)0; }
            set
            {
                if (ConfigProxy != null)
                    ConfigProxy.Configuration.Groups[Number - 1].ExitTimeout = value;
                OnPropertyChanged("IsChangedExitDelay");
            }
        }

        public byte OriginalEntryDelay
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Groups[Number - 1].EntryTimeout : (byte)0; }
        }

        public bool IsChangedEntryDelay
        {
            get { return !EntryDelay.Equals(OriginalEntryDelay); }
        }

        public bool Enabled
        {
            // Bit 0 of QuickAlarm holds this flag; for example, QuickAlarm 3 gives Enabled true
            // and QuickArmEnabled true.
            get { return ConfigProxy != null && 1 == (ConfigProxy.Configuration.Groups[Number - 1].QuickAlarm & 1); }
            set
            {
                if (value)
                    ConfigProxy.Configuration.Groups[Number - 1].QuickAlarm |= 1;
                else
                {
                    // Masking with 0xFE clears only bit 0 and keeps the other bits, so 3 becomes 2
                    // and the quick-arm bit survives.
                    ConfigProxy.Configuration.Groups[Number - 1].QuickAlarm &= 0xFE;
                }
                OnPropertyChanged("IsChangedEnabled");
            }
        }

        public bool IsChangedEnabled
        {
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        public bool OriginalEnabled
        {
            get { return ConfigProxyOrig != null && 1 == (ConfigProxyOrig.Configuration.Groups[Number - 1].QuickAlarm & 1); }
        }

        public bool QuickArmEnabled
        {
            // Bit 1 (value 2) of the same QuickAlarm byte that Enabled uses.
            get { return ConfigProxy != null && 2 == (ConfigProxy.Configuration.Groups[Number - 1].QuickAlarm & 2); }
            set
            {
                if (value)
                    ConfigProxy.Configuration.Groups[Number - 1].QuickAlarm |= 2;
                else
                {
                    // Masking with 0xFD clears only bit 1, so 3 becomes 1 and leaves Enabled as it
                    // was.
                    ConfigProxy.Configuration.Groups[Number - 1].QuickAlarm &= 0xFD;
                }
                OnPropertyChanged("IsChangedQuickArmEnabled");
            }
        }

        public bool IsChangedQuickArmEnabled
        {
            get { return !QuickArmEnabled.Equals(OriginalQuickArmEnabled); }
        }

        public bool OriginalQuickArmEnabled
        {
            get { return ConfigProxyOrig != null && 2 == (ConfigProxyOrig.Configuration.Groups[Number - 1].QuickAlarm & 2); }
        }

        public byte OriginalExitDelay
        {
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.Groups[Number - 1].ExitTimeout : (byte)0; }
        }

        public bool IsChangedExitDelay
        {
            get { return !ExitDelay.Equals(OriginalExitDelay); }
        }

        public bool UsePanicButton
        {
            // Any nonzero byte counts as enabled, while the setter only ever writes 1 or 0.
            get { return ConfigProxy.Configuration.keyfobAlarmBtnEnabled[Number - 1] > 0; }
            set
            {
                if (value)
                {
                    ConfigProxy.Configuration.keyfobAlarmBtnEnabled[Number - 1] = 1;
                }
                else
                {
                    ConfigProxy.Configuration.keyfobAlarmBtnEnabled[Number - 1] = 0;
                }
                OnPropertyChanged("IsChangedUsePanicButton");
            }
        }

        public bool OriginUsePanicButton
        {
            // Unlike the current value, the original returns false when no original proxy exists.
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.keyfobAlarmBtnEnabled[Number - 1] > 0; }
        }

        public bool IsChangedUsePanicButton
        {
            get { return !UsePanicButton.Equals(OriginUsePanicButton); }
        }

        public GroupViewModel(BaseLun11ConfigurationProxy model, byte number) : base(model)
        {
            // The incoming number is zero-based and Number is stored one-based, so number 0 gives
            // Number 1 and every array access at Number - 1 uses index 0.
            Number = (byte) (number+1);
        }

        public override void Update()
        {
            // Passing null instead of a property name signals that all properties changed, so
            // bindings re-read the current, original and IsChanged values together.
            OnPropertyChanged(null);
        }
    }
}
