/*
 * Backs the SMS settings screen. It keeps eight per-recipient view models and exposes one boolean
 * per SMS event type, each read from and written to bit flags in the first word of the SMS filter
 * set of the configuration being edited. Each event has a current value, an original value read
 * from the original configuration proxy, and an IsChanged flag comparing the two, so the view can
 * mark edited settings. The constructor builds and subscribes the recipients, sets the status
 * image and message from the ARC work mode, calls CloneSms on the model and then Update. Recipient
 * selection changes come back through OnSmsChanged, which moves the selected index and
 * re-evaluates the status image. Two small container types for named event filters sit at the end.
 */
using System;
using System.Collections.ObjectModel;
using NorbeRex.Lun11.Model;
using Configurator.Lun19.Model;
using Configurator.Lun19.Model.Enum;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun19.ViewModel
{
    /// <summary>
    /// Overrides ChangeImagePath and Update from SimBaseViewModel. The model passed to the
    /// constructor must be a Lun19ConfigurationProxy, or ConfigProxy is null.
    /// </summary>
    public class SMSConfigsViewModel : SimBaseViewModel
    {
        #region Private fields

        /// <summary>
        /// Holds eight entries after construction. Each entry's index is its position, 0 to 7, and
        /// each is subscribed to OnSmsChanged.
        /// </summary>
        private readonly ObservableCollection<SMSConfigViewModel> _smsRecipients;
        /// <summary>
        /// Index of the selected recipient. It starts at 0 and is changed by OnSmsChanged or the
        /// public setter.
        /// </summary>
        private int _listSelectedIndex;
        /// <summary>
        /// Holds a visibility string, "Visible" or "Collapsed", which is recomputed whenever
        /// ListSelectedIndex is read.
        /// </summary>
        private string _smsChecked;
        /// <summary>
        /// Status text shown with the image. ChangeImagePath overwrites it on every call.
        /// </summary>
        private string _message;

        #endregion

        #region DT proxies

        /// <summary>
        /// The configuration being edited. The as-cast yields null when the model is not a
        /// Lun19ConfigurationProxy, and every member that reads Configuration through it would then
        /// throw a NullReferenceException, starting with ChangeImagePath in the constructor.
        /// </summary>
        private Lun19ConfigurationProxy ConfigProxy => _model as Lun19ConfigurationProxy;
        /// <summary>
        /// Baseline configuration that the Origin* properties read, so each IsChanged* property
        /// compares edits against it. It is resolved again on every access rather than cached.
        /// </summary>
        private Lun19ConfigurationProxy ConfigProxyOrig => _model.GetOriginalLunConfigurationProxy() as Lun19ConfigurationProxy;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public SMSConfigsViewModel(BaseLun11ConfigurationProxy model) : base(model)
        {
            _smsRecipients = new ObservableCollection<SMSConfigViewModel>();
            _listSelectedIndex = 0;
            // Initial value only; the ListSelectedIndex getter replaces it based on EnableNumbers.
            _smsChecked = "Visible";
            // Placeholder; ChangeImagePath below replaces it before construction finishes.
            _message = string.Empty;

            // Creates recipients 0 through 7 in order, so SmsRecipients[i] is built with index i.
            for (var i = 0; i < 8; i++)
            {
                var tmpSms = new SMSConfigViewModel(model, i);
                // Subscribing here lets each recipient's select or deselect report an index back
                // through OnSmsChanged.
                tmpSms.EventSmsChanged += OnSmsChanged;
                _smsRecipients.Add(tmpSms);
            }
            // Sets ImagePath and SetTextMessage from the ARC work mode. Update repeats this two
            // lines later.
            ChangeImagePath();
            _model.CloneSms();
            // Runs last, after CloneSms, so the image refresh, RaiseRefreshed and the binding
            // update happen once the model call has completed.
            Update();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Property displays selected in the list phone number.
        /// </summary>
        public int ListSelectedIndex
        {
            // Reading the index also re-derives SmsChecked. An EnableNumbers value above 0 gives
            // "Visible", and 0 or less gives "Collapsed". A change notification for SmsChecked is
            // raised on every read.
            get
            {
                var config = ConfigProxy.Configuration;
                SmsChecked = config.SMSConfiguration.EnableNumbers > 0 ? "Visible" : "Collapsed";
                OnPropertyChanged(nameof(SmsChecked));
                return _listSelectedIndex;
            }

            set
            {
                // Stores the value without raising PropertyChanged. OnSmsChanged raises it
                // explicitly when the change comes from a recipient.
                _listSelectedIndex = value;
            }
        }

        /// <summary>
        /// Property, defining visibility of checkboxes. 
        /// </summary>
        public string SmsChecked
        {
            get
            {
                return _smsChecked;
            }

            // Raises no notification here. The view learns of new values through the notification
            // raised in the ListSelectedIndex getter.
            set
            {
                _smsChecked = value;
            }
        }

        /// <summary>
        /// Handle event "select/deselect" sim in the list.
        /// </summary>
        private void OnSmsChanged(object sender, GenericEventArgs<int> e)
        {
            // The index carried by the event becomes the selected list index, and the notification
            // below makes the view re-read it, which also refreshes SmsChecked.
            _listSelectedIndex = e.Value;
            OnPropertyChanged(nameof(ListSelectedIndex));
            // Re-checks the ARC work mode so the status image and text stay current after a
            // recipient changes.
            ChangeImagePath();
        }

        /// <summary>
        /// Get list of SMS users.
        /// </summary>
        public ObservableCollection<SMSConfigViewModel> SmsRecipients => _smsRecipients;

        /// <summary>
        /// Property sets message text, includes one SIM card.
        /// </summary>
        public string SetTextMessage
        {
            get
            {
                return _message;
            }

            // Does not notify on its own; ChangeImagePath raises the notification after assigning.
            set
            {
                _message = value;
            }
        }

        #endregion

        #region Methods

        protected sealed override void ChangeImagePath()
        {
            // Only work mode 1 counts as ready, showing ok-green.png with the one-SIM-required
            // text. Any other value, 0 included, shows ko-red.png with the mode-select text.
            var arcWorkMode = ConfigProxy.Configuration.ArcConfiguration.WorkMode;
            ImagePath = arcWorkMode == 1 ? "ok-green.png" : "ko-red.png";
            SetTextMessage = arcWorkMode == 1 ? Languages.Language.MustBeIncludedOneSimCard : Languages.Language.SmsModeSelect;
            // Needed because the SetTextMessage setter raises no notification itself.
            OnPropertyChanged(nameof(SetTextMessage));
        }

        /// <summary>
        /// Each SendX, IsChangedX and OriginX group below follows this pattern. The getter tests
        /// the event's bits in the edited filter word, and the setter sets or clears them. The
        /// setter notifies only IsChangedX, not the property itself.
        /// </summary>
        public bool SendZoneRestore
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.Zone_restore);
            }

            set
            {
                SetEventSendState(SMSEventsEnum.Zone_restore, value);
                OnPropertyChanged(nameof(IsChangedSendZoneRestore));
            }
        }
        /// <summary>
        /// True when the edited and original filter words differ for this event's bits. For
        /// example, set in the edited copy but clear in the original gives true, and toggling it
        /// back gives false again.
        /// </summary>
        public bool IsChangedSendZoneRestore => !SendZoneRestore.Equals(OriginSendZoneRestore);
        /// <summary>
        /// Reads the same bits from ConfigProxyOrig, so it stays fixed while the user edits.
        /// </summary>
        public bool OriginSendZoneRestore => GetOriginalEventSendState(SMSEventsEnum.Zone_restore);


        public bool SendZoneAlarm
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.Zone_alarm);
            }

            set
            {
                SetEventSendState(SMSEventsEnum.Zone_alarm, value);
                OnPropertyChanged(nameof(IsChangedSendZoneAlarm));
            }
        }
        public bool IsChangedSendZoneAlarm => !SendZoneAlarm.Equals(OriginSendZoneAlarm);
        public bool OriginSendZoneAlarm => GetOriginalEventSendState(SMSEventsEnum.Zone_alarm);


        public bool SendZoneTrouble
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.Zone_trouble);
            }

            set
            {
                SetEventSendState(SMSEventsEnum.Zone_trouble, value);
                OnPropertyChanged(nameof(IsChangedSendZoneTrouble));
            }
        }
        public bool IsChangedSendZoneTrouble => !SendZoneTrouble.Equals(OriginSendZoneTrouble);
        public bool OriginSendZoneTrouble => GetOriginalEventSendState(SMSEventsEnum.Zone_trouble);


        public bool SendAKBRestore
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.RestoreAKB);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.RestoreAKB, value);
                OnPropertyChanged(nameof(IsChangedSendAKBRestore));
            }
        }
        public bool IsChangedSendAKBRestore => !SendAKBRestore.Equals(OriginSendAKBRestore);
        public bool OriginSendAKBRestore => GetOriginalEventSendState(SMSEventsEnum.RestoreAKB);


        public bool SendAKBTrouble
        {

            get
            {
                return GetEventSendState(SMSEventsEnum.TroubleAKB);
            }

            set
            {
                SetEventSendState(SMSEventsEnum.TroubleAKB, value);
                OnPropertyChanged(nameof(IsChangedSendAKBTrouble));
            }
        }
        public bool IsChangedSendAKBTrouble => !SendAKBTrouble.Equals(OriginSendAKBTrouble);
        public bool OriginSendAKBTrouble => GetOriginalEventSendState(SMSEventsEnum.TroubleAKB);


        public bool Send220Restore
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.Restore220);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.Restore220, value);
                OnPropertyChanged(nameof(IsChangedSend220Restore));
            }
        }
        public bool IsChangedSend220Restore => !Send220Restore.Equals(OriginSend220Restore);
        public bool OriginSend220Restore => GetOriginalEventSendState(SMSEventsEnum.Restore220);


        public bool SendTamperWlrsRestore
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.TamperWlrsRestore);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.TamperWlrsRestore, value);
                OnPropertyChanged(nameof(IsChangedSendTamperWlrsRestore));
            }
        }
        public bool IsChangedSendTamperWlrsRestore => !SendTamperWlrsRestore.Equals(OriginSendTamperWlrsRestore);
        public bool OriginSendTamperWlrsRestore => GetOriginalEventSendState(SMSEventsEnum.TamperWlrsRestore);


        public bool SendTamperWlrsAlarm
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.TamperWlrsAlarm);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.TamperWlrsAlarm, value);
                OnPropertyChanged(nameof(IsChangedSendTamperWlrsAlarm));
            }
        }
        public bool IsChangedSendTamperWlrsAlarm => !SendTamperWlrsAlarm.Equals(OriginSendTamperWlrsAlarm);
        public bool OriginSendTamperWlrsAlarm => GetOriginalEventSendState(SMSEventsEnum.TamperWlrsAlarm);


        public bool Send220Trouble
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.Trouble220);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.Trouble220, value);
                OnPropertyChanged(nameof(IsChangedSend220Trouble));
            }
        }
        public bool IsChangedSend220Trouble => !Send220Trouble.Equals(OriginSend220Trouble);
        public bool OriginSend220Trouble => GetOriginalEventSendState(SMSEventsEnum.Trouble220);


        public bool SendTamperRestore
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.TamperRestore);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.TamperRestore, value);
                OnPropertyChanged(nameof(IsChangedSendTamperRestore));
            }
        }
        public bool IsChangedSendTamperRestore => !SendTamperRestore.Equals(OriginSendTamperRestore);
        public bool OriginSendTamperRestore => GetOriginalEventSendState(SMSEventsEnum.TamperRestore);


        public bool SendTamperAlarm
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.TamperAlarm);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.TamperAlarm, value);
                OnPropertyChanged(nameof(IsChangedSendTamperAlarm));
            }
        }
        public bool IsChangedSendTamperAlarm => !SendTamperAlarm.Equals(OriginSendTamperAlarm);
        public bool OriginSendTamperAlarm => GetOriginalEventSendState(SMSEventsEnum.TamperAlarm);


        public bool SendArmed
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.Arming);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.Arming, value);
                OnPropertyChanged(nameof(IsChangedSendArmed));
            }
        }
        public bool IsChangedSendArmed => !SendArmed.Equals(OriginSendArmed);
        public bool OriginSendArmed => GetOriginalEventSendState(SMSEventsEnum.Arming);


        public bool SendDisarmed
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.Disarming);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.Disarming, value);
                OnPropertyChanged(nameof(IsChangedSendDisarmed));
            }
        }
        public bool IsChangedSendDisarmed => !SendDisarmed.Equals(OriginSendDisarmed);
        public bool OriginSendDisarmed => GetOriginalEventSendState(SMSEventsEnum.Disarming);


        public bool SendStayAtHome
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.StayAtHome);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.StayAtHome, value);
                OnPropertyChanged(nameof(IsChangedSendSendStayAtHome));
            }
        }
        /// <summary>
        /// The setter notifies this exact name, so a view binding must use
        /// IsChangedSendSendStayAtHome for the changed marker to refresh.
        /// </summary>
        public bool IsChangedSendSendStayAtHome => !SendStayAtHome.Equals(OriginSendSatyAtHome);
        public bool OriginSendSatyAtHome => GetOriginalEventSendState(SMSEventsEnum.StayAtHome);


        public bool SendArmingFast
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.ArminfFast);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.ArminfFast, value);
                OnPropertyChanged(nameof(IsChangedSendArmingFast));
            }
        }
        public bool IsChangedSendArmingFast => !SendArmingFast.Equals(OriginSendArmingFast);
        public bool OriginSendArmingFast => GetOriginalEventSendState(SMSEventsEnum.ArminfFast);


        public bool SendDisarmingFall
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.DisarmFall);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.DisarmFall, value);
                OnPropertyChanged(nameof(IsChangedSendDisarmingFall));
            }
        }
        public bool IsChangedSendDisarmingFall => !SendDisarmingFall.Equals(OriginSendDisarmingFall);
        public bool OriginSendDisarmingFall => GetOriginalEventSendState(SMSEventsEnum.DisarmFall);


        public bool SendTest
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.Test);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.Test, value);
                OnPropertyChanged(nameof(IsChangedSendTest));
            }
        }
        public bool IsChangedSendTest => !SendTest.Equals(OriginSendTest);
        public bool OriginSendTest => GetOriginalEventSendState(SMSEventsEnum.Test);


        public bool SendPowerOn
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.PowerOn);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.PowerOn, value);
                OnPropertyChanged(nameof(IsChangedSendPowerOn));
            }
        }
        public bool IsChangedSendPowerOn => !SendPowerOn.Equals(OriginSendPowerOn);
        public bool OriginSendPowerOn => GetOriginalEventSendState(SMSEventsEnum.PowerOn);


        public bool SendPowerOff
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.PowerOff);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.PowerOff, value);
                OnPropertyChanged(nameof(IsChangedSendPowerOff));
            }
        }
        public bool IsChangedSendPowerOff => !SendPowerOff.Equals(OriginSendPowerOff);
        public bool OriginSendPowerOff => GetOriginalEventSendState(SMSEventsEnum.PowerOff);


        public bool SendFire
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.Fire);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.Fire, value);
                OnPropertyChanged(nameof(IsChangedSendFire));
            }
        }
        public bool IsChangedSendFire => !SendFire.Equals(OriginSendFire);
        public bool OriginSendFire => GetOriginalEventSendState(SMSEventsEnum.Fire);


        public bool SendResetFire
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.ResetFire);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.ResetFire, value);
                OnPropertyChanged(nameof(IsChangedSendResetFire));
            }
        }
        public bool IsChangedSendResetFire => !SendResetFire.Equals(OriginSendResetFire);
        public bool OriginSendResetFire => GetOriginalEventSendState(SMSEventsEnum.ResetFire);


        public bool SendAlarm
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.Alarm);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.Alarm, value);
                OnPropertyChanged(nameof(IsChangedSendAlarm));
            }
        }
        public bool IsChangedSendAlarm => !SendAlarm.Equals(OriginSendAlarm);
        public bool OriginSendAlarm => GetOriginalEventSendState(SMSEventsEnum.Alarm);


        /// <summary>
        /// From here the properties drop the Send prefix but keep the same flag logic and
        /// notification pattern.
        /// </summary>
        public bool WrlsReceiverTrouble
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.WrlsReceiverTrouble);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.WrlsReceiverTrouble, value);
                OnPropertyChanged(nameof(IsChangedWrlsReceiverTrouble));
            }
        }
        public bool IsChangedWrlsReceiverTrouble => !WrlsReceiverTrouble.Equals(OriginWrlsReceiverTrouble);
        public bool OriginWrlsReceiverTrouble => GetOriginalEventSendState(SMSEventsEnum.WrlsReceiverTrouble);


        public bool WrlsReceiverRestore
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.WrlsReceiverRestore);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.WrlsReceiverRestore, value);
                OnPropertyChanged(nameof(IsChangedWrlsReceiverRestore));
            }
        }
        public bool IsChangedWrlsReceiverRestore => !WrlsReceiverRestore.Equals(OriginWrlsReceiverRestore);
        public bool OriginWrlsReceiverRestore => GetOriginalEventSendState(SMSEventsEnum.WrlsReceiverRestore);


        public bool UserPswdSelection
        {
            get
            {
                return GetEventSendState(SMSEventsEnum.UserPswdSelection);
            }
            set
            {
                SetEventSendState(SMSEventsEnum.UserPswdSelection, value);
                OnPropertyChanged(nameof(IsChangedUserPswdSelection));
            }
        }

        public bool IsChangedUserPswdSelection => !UserPswdSelection.Equals(OriginUserPswdSelection);
        public bool OriginUserPswdSelection => GetOriginalEventSendState(SMSEventsEnum.UserPswdSelection);

        /// <summary>
        /// Uses an expression-bodied getter, but behaves like the block-bodied ones above.
        /// </summary>
        public bool SystemPswdSelection
        {
            get => GetEventSendState(SMSEventsEnum.SystemPswdSelection);
            set
            {
                SetEventSendState(SMSEventsEnum.SystemPswdSelection, value);
                OnPropertyChanged(nameof(IsChangedSystemPswdSelection));
            }
        }

        public bool OriginSystemPswdSelection => GetOriginalEventSendState(SMSEventsEnum.SystemPswdSelection);

        public bool IsChangedSystemPswdSelection => !SystemPswdSelection.Equals(OriginSystemPswdSelection);

        public bool DuresPswdOpen
        {
            get => GetEventSendState(SMSEventsEnum.DuresPswdOpen);
            set
            {
                SetEventSendState(SMSEventsEnum.DuresPswdOpen, value);
                OnPropertyChanged(nameof(IsChangedDuresPswdOpen));
            }
        }

        public bool OriginDuresPswdOpen => GetOriginalEventSendState(SMSEventsEnum.DuresPswdOpen);

        public bool IsChangedDuresPswdOpen => !DuresPswdOpen.Equals(OriginDuresPswdOpen);

        /// <summary>
        /// Tested and set only through its own bits, like every other event flag, and not derived
        /// from the other events.
        /// </summary>
        public bool Other
        {
            get => GetEventSendState(SMSEventsEnum.Other);
            set
            {
                SetEventSendState(SMSEventsEnum.Other, value);
                OnPropertyChanged(nameof(IsChangedOther));
            }
        }

        public bool OriginOther => GetOriginalEventSendState(SMSEventsEnum.Other);

        public bool IsChangedOther => !Other.Equals(OriginOther);

        /// <summary>
        /// A flag reads as on only when every bit of eventType is set in FilterSet[0]. With a flag
        /// value of 4 and a filter word of 6, 6 &amp; 4 = 4, which equals 4, so the result is true.
        /// With a word of 2, 2 &amp; 4 = 0, so the result is false. For a value with several bits,
        /// all of them must be set.
        /// </summary>
        private bool GetEventSendState(SMSEventsEnum eventType)
        {
            return (uint)eventType == (ConfigProxy.Configuration.SMSConfiguration.FilterSet[0] & (uint)eventType);
        }

        /// <summary>
        /// Runs the same test against the original configuration's filter word. These methods
        /// consult only element 0 of FilterSet.
        /// </summary>
        private bool GetOriginalEventSendState(SMSEventsEnum eventType)
        {
            return (uint)eventType == (ConfigProxyOrig.Configuration.SMSConfiguration.FilterSet[0] & (uint)eventType);
        }

        private void SetEventSendState(SMSEventsEnum eventType, bool value)
        {
            // Setting ORs the flag's bits in and leaves other events untouched; for example, word
            // 2 with flag 4 becomes 6.
            if (value)
            {
                ConfigProxy.Configuration.SMSConfiguration.FilterSet[0] |= (uint)eventType;
            }
            else
            {
                // Clearing ANDs with the complement. ~(ulong)4 is all ones except bit 2, and the
                // cast to uint keeps its low 32 bits, so word 6 becomes 2 while the other bits are
                // preserved.
                ConfigProxy.Configuration.SMSConfiguration.FilterSet[0] &= (uint)~(ulong)eventType;
            }
        }

        /// <summary>
        /// The method updates ImapePath and informs others.
        /// </summary>
        public override void Update()
        {
            // The image and text are refreshed first, then RaiseRefreshed and UpdateBinding run,
            // so listeners and bindings read the updated values.
            ChangeImagePath();
            RaiseRefreshed();
            UpdateBinding(this);
        }

        #endregion
    }

    /// <summary>
    /// Named group of event entries. The constructor makes Members start as an empty collection
    /// rather than null, though a caller can still replace it through the setter.
    /// </summary>
    public class EventsSendFilter
    {
        public EventsSendFilter() =>
            Members = new ObservableCollection<EventsSendMember>();
        public string Name { get; set; }

        public ObservableCollection<EventsSendMember> Members { get; set; }
    }

    public class EventsSendMember
    {
        /// <summary>
        /// Public fields rather than properties, so changing them raises no change notification.
        /// </summary>
        public bool Enabled;
        public string Name;
    }
}
