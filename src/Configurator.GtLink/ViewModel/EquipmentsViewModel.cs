/*
 * Presents a fixed list of 32 wireless equipment entries and edits the settings of the selected
 * entry directly in a working configuration. Each entry's type/io byte pair is read from that
 * configuration. Every editable value is also read from a second, original configuration, and an
 * IsChanged flag compares the two. The selected index (_index) is set by the list binding or by a
 * child's device-type event, and every per-entry property indexes Equipment with it. Most sensor
 * options are bit fields packed into one 32-bit sensor_settings word, shown as strings through
 * lookup dictionaries. OUT1 and OUT2 numbers are kept apart across all entries by rebuilding the
 * choice lists. The class also opens a modal state window when the USB device is present and
 * closes it again when the bridge reports a disconnect.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Configurator.CommonViewModel;
using HidSharp;
using NorbeRex.CommonLib.Services;
using NorbeRex.GtLink.Controls;
using NorbeRex.GtLink.Model;
using NorbeRex.GtLink.Services;
using NorbeRex.GtLink.View;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;

#endregion

namespace NorbeRex.GtLink.ViewModel
{
    /// <summary>
    /// Every per-entry property below reads Equipment[_index], so the selected index must be set
    /// before the UI reads those values. Each setter writes straight into the working configuration
    /// and then raises the matching IsChanged notification. The original configuration is written
    /// only when a sensor type change replaces the whole sensor_settings word.
    /// </summary>
    public class EquipmentsViewModel : GtLinkViewModelBase
    {
        #region Data

        /// <summary>
        /// Filled once in the constructor with 32 child view models, numbered 0 to 31, and never
        /// cleared here. It therefore also serves as the "is there anything to show" check in the
        /// visibility getters.
        /// </summary>
        private readonly ObservableCollection<EquipmentViewModel> _wirelessEquipment = new ObservableCollection<EquipmentViewModel>();

        private VariablesGglobal _varG;
        /// <summary>
        /// Index used for every Equipment[...] access. It is clamped to at least 0, so a list
        /// deselection (-1) never produces a negative array index.
        /// </summary>
        private int _index = 0;
        /// <summary>
        /// Index reported back to the list binding. The ListSelectedIndex setter clamps it, but
        /// OnEventDeviceTypeChanged stores the child's raw value, so it can differ from _index when
        /// that value is negative.
        /// </summary>
        private int _selectedIndex = 0;
        private EquipmentViewModel _lstSelectedItem;
        /// <summary>
        /// Static, so OnDeviceEvent can reach the window that StateWindowCommand opened and close
        /// it. It is shared by every instance of this view model.
        /// </summary>
        private static StateWindowView stateWindowView;
        private int _selectInd;
        private Dictionary<byte, string> _wrlsZoneType;

        /// <summary>
        /// The property itself is only ever true here. The constructor raises a change notification
        /// for it when the connection state changes, so the command's can-execute callback is
        /// queried again.
        /// </summary>
        public bool CanOpenWindow { get; set; } = true;

        /// <summary>
        /// The eight terminal numbers as display strings. They match the non-NotUse values of
        /// _out2Number and are the pool from which both OUT1 and OUT2 choice lists are built.
        /// </summary>
        private readonly string[] _baseValues = { "1", "2", "3", "4", "5", "6", "7", "8" };
        private byte[] wzcBuf;

        #endregion

        #region Constructors

        /// <summary>
        /// Construction order matters. The default table and lookup dictionaries are filled before
        /// the 32 children are created, and the children exist before Update selects the first one.
        /// A null bridge throws ArgumentNullException before any subscription is made.
        /// </summary>
        public EquipmentsViewModel(VariablesGglobal varG, AppEventBridge bridge, BaseGtLinkConfigurationProxy model)
            : base(model)
        {
            _varG = varG;
            _bridge = bridge ?? throw new ArgumentNullException(nameof(bridge));
            // Subscribes for the lifetime of this object. No code here unsubscribes, so the bridge
            // keeps this instance reachable.
            _bridge.DeviceEvent += OnDeviceEvent;
            // Only the IsConnected property name is reacted to. Other properties of the connection
            // service are ignored.
            DeviceConnectionService.Instance.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(DeviceConnectionService.Instance.IsConnected))
                {
                    OnPropertyChanged(nameof(CanOpenWindow));
                }
            };

            // Slot order here must match the code array in the SensorTypeLunAir setter: 0 PIR, 1
            // Magnet, 2 PIR combi, 3 Smoke, 4 Flood, 5 Tilt. Slots 6 and 7 are not reachable
            // through that array.
            _sensorSetLunAirDefault[0] = PirSetLunAirDefault;
            _sensorSetLunAirDefault[1] = MagnetSetLunAirDefault;
            _sensorSetLunAirDefault[2] = PirCombiSetLunAirDefault;
            _sensorSetLunAirDefault[3] = SmokeSetLunAirDefault;
            _sensorSetLunAirDefault[4] = FloodSetLunAirDefault;
            _sensorSetLunAirDefault[5] = TiltSetLunAirDefault;
            _sensorSetLunAirDefault[6] = TiltPulsSetLunAirDefault;
            _sensorSetLunAirDefault[7] = AlarmKeyLunAirDefault;

            // Each key packs wireless_sensor_type in the high byte and equipment_io in the low
            // byte. For example, type 0x03 with io 0x02 gives 0x0302, which maps to "PIR".
            _wrlsSensorTypeLunAir = new Dictionary<ushort, string>
            {
                { 0x0202, "Magnet" },
                { 0x0302, "PIR" },
                { 0x0502, "PIR COMBI" },
                { 0x0607, "Smoke" },
                { 0x0702, "Flood" },
                { 0x0902, "Tilt+" },
            };
            // The combo box items are taken from the dictionary values, so a selected string can
            // be turned back into its code with KeyByValue.
            WrlsSensorTypeLunAirList = new List<string>(_wrlsSensorTypeLunAir.Values);

            // Keys 0 to 7 cover every value of a 3-bit field. A PIR gain read from bits 5 to 7
            // therefore always finds a label.
            _pirGainTypeLunAir = new Dictionary<uint, string>
            {
                { 0, "1 (" + Languages.Language.Low + ")" },
                { 1, "2" },
                { 2, "3" },
                { 3, "4" },
                { 4, "5" },
                { 5, "6" },
                { 6, "7" },
                { 7, "8 (" + Languages.Language.High + ")" },
            };
            PirGainLunAirList = new List<string>(_pirGainTypeLunAir.Values);

            // Keys 0 to 3 cover every value of the 2-bit audio gain field in bits 8 and 9. Key 0
            // is shown as Off.
            _pirAudioGainTypeLunAir = new Dictionary<uint, string>
            {
                { 0,Languages.Language.Off },
                { 1, "1 (" + Languages.Language.Low + ")" },
                { 2, "2" },
                { 3, "3 (" + Languages.Language.High + ")" },
            };
            PirAudioGainLunAirList = new List<string>(_pirAudioGainTypeLunAir.Values);

            // Range(0x36, 0x27) yields 39 integers starting at 54, so the list holds "54" through
            // "92". The smoke default 0x3672 carries 0x36, which is 54, in bits 8 to 15, the first
            // entry.
            SmokeLunAirList = new List<string>(Enumerable.Range(0x36, 0x27).Select(x => x.ToString()));

            // Same 3-bit layout as the PIR gain table, but key 0 means Off and the labels stop at
            // 7.
            _tiltSensitivityLunAir = new Dictionary<uint, string>
            {
                { 0, Languages.Language.Off },
                { 1, "1 (" + Languages.Language.Low + ")" },
                { 2, "2" },
                { 3, "3" },
                { 4, "4" },
                { 5, "5" },
                { 6, "6" },
                { 7, "7 (" + Languages.Language.High + ")" },
            };
            TiltSensitivityLunAirList = new List<string>(_tiltSensitivityLunAir.Values);

            // Key 0 is Off, then Range(3, 88) adds 3 through 90. A 7-bit angle field value of 1, 2
            // or 91 to 127 therefore has no label.
            _tiltAngleLunAir = new Dictionary<uint, string>();
            _tiltAngleLunAir.Add(0, Languages.Language.Off);
            Enumerable.Range(3, 88).ToList().ForEach(i => _tiltAngleLunAir.Add((uint)i, $"{i}"));
            TiltAngleLunAirList = new List<string>(_tiltAngleLunAir.Values);

            _tiltPlusSensitivityLunAir = new Dictionary<uint, string>
            {
                { 0, Languages.Language.Off },
                { 1, "1 (" + Languages.Language.Low + ")" },
                { 2, "2" },
                { 3, "3" },
                { 4, "4" },
                { 5, "5" },
                { 6, "6" },
                { 7, "7 (" + Languages.Language.High + ")" },
            };
            TiltPlusSensitivityLunAirList = new List<string>(_tiltPlusSensitivityLunAir.Values);

            // Built identically to _tiltAngleLunAir, with its own Off entry and keys 3 to 90.
            _tiltPlusAngleLunAir = new Dictionary<uint, string>();
            _tiltPlusAngleLunAir.Add(0, Languages.Language.Off);
            Enumerable.Range(3, 88).ToList().ForEach(i => _tiltPlusAngleLunAir.Add((uint)i, $"{i}"));
            TiltPlusAngleLunAirList = new List<string>(_tiltPlusAngleLunAir.Values);

            // Key 255 is the NotUse entry and keys 1 to 8 are terminal numbers. Stored out2_number
            // values are 0-based, so the getters add 1 before looking them up.
            _out2Number = new Dictionary<byte, string>();
            _out2Number.Add(255, Languages.Language.NotUse);
            Enumerable.Range(1, 8).ToList().ForEach(i => _out2Number.Add((byte)i, $"{i}"));
            Out2NumberList = new ObservableCollection<string>(_out2Number.Values);

            // Creates exactly 32 entries. Each child gets its own number and is subscribed to the
            // type and repeater events in AddWirelessDevice.
            for (var wl = 0; wl < 32; ++wl) AddWirelessDevice((byte)wl);

            // Update runs last because it selects the first child of the collection filled just
            // above.
            _model.CloneWireless();
            Update();
        }

        #endregion

        #region Methods

        private AppEventBridge _bridge { get; set; }

        /// <summary>
        /// Only a Disconnected event changes UI state. Connected and other event types are just
        /// written to the console.
        /// </summary>
        private void OnDeviceEvent(object sender, AppEventArgs e)
        {
            AppEventType eType;
            eType = e.EventType;
            Console.WriteLine($">>> GtLinkOnDeviceEvent: {eType}, {e.DeviceId}");

            if (e.EventType == AppEventType.Connected)
            {
                Console.WriteLine("GtLinkService: устройство " + e.DeviceId + " подключено");
            }
            else if (e.EventType == AppEventType.Disconnected)
            {
                Console.WriteLine("GtLinkService: устройство " + e.DeviceId + " отключено");

                // Dispatcher.Invoke runs the close on the UI thread, whichever thread raised the
                // bridge event. Clearing the field afterwards stops a later disconnect from
                // closing the same window twice.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (stateWindowView != null)
                    {
                        stateWindowView.Close();
                        stateWindowView = null;
                    }
                });
            }
        }
        
        /// <summary>
        /// A new RelayCommand is created on each read of the property. Its can-execute callback
        /// reads CanOpenWindow.
        /// </summary>
        public ICommand StateWindowCommand => new RelayCommand(_ =>
        {
            DeviceList list = DeviceList.Local;
            // Checks that a HID device with the given vendor and product ids is present in
            // HidSharp's local device list. If it is not, the window is not opened and a warning
            // is shown.
            HidDevice gtLinkDevice = list.GetHidDeviceOrNull(0x0483, 0x5753);

            if(gtLinkDevice == null)
            {
                MessageBox.Show(Languages.Language.ConnectGtLnkViaUsb, Languages.Language.Attention, MessageBoxButton.OK, MessageBoxImage.Warning);

            } else
            {
                // Stored in the static field before ShowDialog so a disconnect can close the
                // window while the modal loop is running.
                stateWindowView = new StateWindowView
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    WindowStyle = WindowStyle.ToolWindow
                };
                // ShowDialog blocks this command until the window closes, either by the user or by
                // OnDeviceEvent.
                stateWindowView.ShowDialog();
            }

        }, _ => CanOpenWindow);

        /// <summary>
        /// The setter stores the item without raising a change notification. Update raises it
        /// itself after writing the backing field.
        /// </summary>
        public EquipmentViewModel lstSelectedItem
        {
            get => _lstSelectedItem;
            set
            {
                _lstSelectedItem = value;
                Thread.Sleep(151);
            }
        }

        /// <summary>
        /// A setter value of -1 (nothing selected) is clamped to 0 for both indexes. It then
        /// triggers RaiseRefreshed instead of UpdateBinding.
        /// </summary>
        public int ListSelectedIndex
        {
            get
            {
                // The getter also writes the shared global selected index, so any read of this
                // property keeps that global value in step with _index.
                _varG.SelecteDevTypeInd = _index;
                return _selectedIndex;
            }
            set
            {
                _index = value < 0 ? 0 : value;
                _selectedIndex = value < 0 ? 0 : value;
                _varG.SelecteDevTypeInd = _index;
                if (value == -1) RaiseRefreshed();
                else UpdateBinding(this);
            }
        }

        public ObservableCollection<EquipmentViewModel> WirelessEquipment => _wirelessEquipment;

        /// <summary>
        /// The `as` cast gives null when the model is a different proxy type. That is why the
        /// string getters test ConfigProxy for null before reading Equipment.
        /// </summary>
        private GtLinkConfigurationProxy ConfigProxy => _model as GtLinkConfigurationProxy;
        /// <summary>
        /// The original configuration comes from the model, not from a field, so each Original...
        /// getter fetches it again on every read.
        /// </summary>
        private GtLinkConfigurationProxy ConfigProxyOrig => _model.GetOriginalGtLinkConfigurationProxy() as GtLinkConfigurationProxy;

        /// <summary>
        /// Wires each child's type and repeater events to this object, so a change made in one row
        /// refreshes this view model's bindings.
        /// </summary>
        private void AddWirelessDevice(byte num)
        {
            var wlEquipment = new EquipmentViewModel(_varG, _model, this, num);

            wlEquipment.EventDeviceTypeChanged += OnEventDeviceTypeChanged;
            wlEquipment.EventRepeaterChanged += OnEventRepeaterChanged;

            WirelessEquipment.Add(wlEquipment);
        }

        private void OnEventGroupChanged(object sender, GenericEventArgs<int> e) => UpdateBinding(this);
        /// <summary>
        /// A repeater change on any child only needs the bindings re-read. No configuration value
        /// is touched here.
        /// </summary>
        private void OnEventRepeaterChanged(object sender, GenericEventArgs<int> e) => UpdateBinding(this);

        public int SelectInd
        {
            get
            {
                return _selectInd;
            }
            set
            {
                _selectInd = value;
                OnPropertyChanged(nameof(SelectInd));
            }
        }
        /// <summary>
        /// Writes the backing field directly, so SelectInd raises no notification of its own. The
        /// refresh comes from UpdateBinding.
        /// </summary>
        private void OnEventOutTypeChanged(object sender, GenericEventArgs<int> e)
        {
            _selectInd = 0;
            UpdateBinding(this);
        }
        /// <summary>
        /// Runs when a child reports a new device type. It re-selects that entry and replaces its
        /// sensor_settings with the default for the new type. Unlisted type codes give setting 0
        /// and leave the existing word as it is.
        /// </summary>
        private void OnEventDeviceTypeChanged(object sender, GenericEventArgs<int> e)
        {
            _selectedIndex = e.Value;
            _index = e.Value < 0 ? 0 : e.Value;
            var conf = ConfigProxy.Configuration;

            byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
            byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
            // Same packing as the lookup dictionaries. For example, type 0x06 with io 0x07 gives
            // 0x0607, which selects SmokeSetLunAirDefault, 0x3672.
            ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);

            uint setting = 0;
            switch (wrls_dev)
            {
                case 0x0202:
                    setting = MagnetSetLunAirDefault;
                    break;
                case 0x0302:
                    setting = PirSetLunAirDefault;
                    break;
                case 0x0502:
                    setting = PirCombiSetLunAirDefault;
                    break;
                case 0x0607:
                    setting = SmokeSetLunAirDefault;
                    break;
                case 0x0702:
                    setting = FloodSetLunAirDefault;
                    break;
                case 0x0902:
                    setting = TiltSetLunAirDefault;
                    break;
                case 0x0A02:
                    setting = FloodSetLunAirDefault;
                    break;
            }

            // Zero is used as the "no default" marker. None of the default constants is zero, so
            // every listed code is applied.
            if (setting != 0)
            {
                conf.Equipment[_index].sensor_settings = setting;
                // Writing the same default into the original configuration makes every
                // IsChanged... bit-field flag read false right after the type switch.
                ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings = setting;
            }

            UpdateBinding(this);
        }

        public List<string> WrlsZoneTypeList { get; set; }

        /// <summary>
        /// Обновление всех списков доступных значений
        /// </summary>
        public void OnChildSelectionChanged()
        {
            UpdateAvailableValues();
        }

        /// <summary>
        /// Rebuilds both OUT choice lists so a terminal number used as OUT2 anywhere in the
        /// configuration is hidden from every row's OUT1 choices. Likewise, a number chosen as OUT1
        /// on the form is hidden from the OUT2 list.
        /// </summary>
        private void UpdateAvailableValues()
        {
            var conf = ConfigProxy.Configuration;

            var usedFrom2 = new HashSet<string>();

            foreach (EquipmentConfig eq in conf.Equipment)
            {
                // Converts the 0-based stored value to its display key. For example, stored 2
                // becomes key 3 and then "3". Stored 255 stays 255 and resolves to NotUse, which
                // the next line skips.
                byte currentValue1 = eq.out2_number;
                if (currentValue1 < 255) currentValue1++;
                // A stored value that finds no key leaves display1 null. IsNullOrEmpty then drops
                // it instead of adding it to the used set.
                _out2Number.TryGetValue(currentValue1, out var display1);
                if (!string.IsNullOrEmpty(display1) && display1 != Languages.Language.NotUse) usedFrom2.Add(display1);
            }

            // используемые прямо сейчас на форме (UI), включая текущий элемент
            var usedFromForm = new HashSet<string>();
            // Reads the children's current OUT1 selections from the form, not from the
            // configuration, so an unsaved OUT1 pick already blocks that number for OUT2.
            foreach (var eqVM in WirelessEquipment)
            {
                if (!string.IsNullOrEmpty(eqVM.Out1Numbers) && eqVM.Out1Numbers != Languages.Language.NotUse)
                    usedFromForm.Add(eqVM.Out1Numbers);
            }

            // NotUse always stays first so a row can clear its OUT2 choice even when all eight
            // numbers are taken.
            var availableFrom1 = new List<string> { Languages.Language.NotUse };
            foreach (var v in _baseValues)
            {
                if (!usedFromForm.Contains(v))
                    availableFrom1.Add(v);
            }

            // Обновляем ObservableCollection
            Out2NumberList.Clear();
            // The collection is cleared and refilled in place rather than replaced, so the bound
            // combo box keeps the same ItemsSource instance. The Out2Numbers notification then
            // makes it re-read the selected value.
            foreach (var s in availableFrom1) Out2NumberList.Add(s);
            OnPropertyChanged(nameof(Out2Numbers));

            // Every child gets the same list. For example, if two entries use OUT2 numbers "2" and
            // "5", each child's OUT1 list is NotUse, 1, 3, 4, 6, 7, 8.
            foreach (var eqVM in WirelessEquipment)
            {
                var availableValues = new List<string> { Languages.Language.NotUse };
                foreach (var v in _baseValues)
                {
                    if (!usedFrom2.Contains(v))
                        availableValues.Add(v);
                }
                eqVM.SetAvailableValues(availableValues);
            }
        }

        // Выходные клеммы OUT2...
        public ObservableCollection<string> Out2NumberList { get; set; }
        private Dictionary<byte, string> _out2Number;

        /// <summary>
        /// Stored values 0 to 7 show as "1" to "8", and 255 shows NotUse. Stored 8 to 253 find no
        /// entry and return null. A missing ConfigProxy returns an empty string.
        /// </summary>
        public string Out2Numbers
        {
            get
            {
                string valOut2Numbers = string.Empty;
                if (ConfigProxy != null)
                {
                    byte value = ConfigProxy.Configuration.Equipment[_index].out2_number;
                    if (value < 255) value++;
                    _out2Number.TryGetValue(value, out valOut2Numbers);
                }
                return valOut2Numbers;
            }

            set
            {
                if (value != null)
                {
                    // Turns the display string back into its dictionary key. The next steps undo
                    // the +1 shift, so "3" becomes key 3 and is stored as 2, while NotUse keeps
                    // 255.
                    byte keyOut2Numbers = _out2Number.KeyByValue(value);
                    if (ConfigProxy != null)
                    {
                        int val = keyOut2Numbers < 255 ? keyOut2Numbers - 1 : keyOut2Numbers;
                        ConfigProxy.Configuration.Equipment[_index].out2_number = (byte)val;
                    }
                    OnPropertyChanged(nameof(IsChangedOut2Numbers));
                    // The OUT2 choice just changed, so every child's OUT1 list is rebuilt at once.
                    UpdateAvailableValues();
                }
            }
        }
        public string OriginalOut2Numbers
        {
            get
            {
                string valOut2Numbers = string.Empty;
                if (ConfigProxyOrig != null)
                {

                    byte value = ConfigProxyOrig.Configuration.Equipment[_index].out2_number;
                    if (value < 255) value++;
                    _out2Number.TryGetValue(value, out valOut2Numbers);
                }
                return valOut2Numbers;
            }
        }

        /// <summary>
        /// The null checks cover display values with no dictionary entry, where TryGetValue leaves
        /// the string null. Such a value is reported as unchanged.
        /// </summary>
        public bool IsChangedOut2Numbers
        {
            get
            {
                if (Out2Numbers == null) return false;
                if (OriginalOut2Numbers == null) return false;
                return !Out2Numbers.Equals(OriginalOut2Numbers);
            }
        }

        /// <summary>
        /// Bit 0 of sensor_settings. The setter sets or clears only that bit, leaving the other 31
        /// as they are.
        /// </summary>
        public bool ProtectAccidentalPress
        {
            get
            {
                bool value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x1) != 0;
                return value;
            }

            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x1;
                else
                {
                    // 0xFFFFFFFE is every bit except bit 0, so only bit 0 is cleared.
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0xFFFFFFFE;
                }
                OnPropertyChanged(nameof(IsChangedProtectAccidentalPress));
            }
        }

        public bool OriginalProtectAccidentalPress
        {
            get
            {
                var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x1) != 0;
                return value;
            }
        }

        public bool IsChangedProtectAccidentalPress => !ProtectAccidentalPress.Equals(OriginalProtectAccidentalPress);

        public bool IsDeviceType
        {
            get
            {
                if ((WirelessEquipment == null) || (WirelessEquipment.Count == 0)) return false;
                var conf = ConfigProxy.Configuration;
                byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                return false;
            }
        }

        /// <summary>
        /// True for the two codes 0x0402 and 0x0B02. When no children exist it returns false
        /// without touching the configuration.
        /// </summary>
        public bool IsDeviceTypeRadioKeyFob
        {
            get
            {
                if ((WirelessEquipment == null) || (WirelessEquipment.Count == 0)) return false;
                var conf = ConfigProxy.Configuration;
                byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                bool isKeyControl = wrls_dev == 0x0402;
                bool isButton = wrls_dev == 0x0B02;
                return isKeyControl || isButton;
            }
        }

        /// <summary>
        /// Matches only 0x0402, one of the two codes accepted by IsDeviceTypeRadioKeyFob.
        /// </summary>
        public bool InvisibleExitArmDisarm
        {
            get
            {
                if ((WirelessEquipment == null) || (WirelessEquipment.Count == 0)) return false;
                var conf = ConfigProxy.Configuration;
                byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                bool isKeyControl = wrls_dev == 0x0402;
                return isKeyControl;
            }
        }

        public bool IsOutTypeSchedule
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                return false;
            }
        }

        /// <summary>
        /// Returns the given width only when the selected entry's packed code equals devicType, and
        /// "0" otherwise.
        /// </summary>
        private string GetMarginWidth(string width, ushort devicType)
        {
            var conf = ConfigProxy.Configuration;
            byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
            byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
            ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
            return wrls_dev == devicType ? width : "0";
        }

        /// <summary>
        /// These widths are fixed at "0" and do not depend on the selected entry.
        /// </summary>
        public string IsWidthSilent => "0";
        public string IsWidthBypass => "0";
        public string IsWidthGroupList => "0";
        public string IsWidthLoopType => "0";
        public string IsWidthOutputType => "0";
        public string IsWidthGroupCheckBox => "0";
        public string IsWidthExitDelayOut => "0";
        public string IsWidthExitTimeOut => "0";
        public string IsWidthConfirmKeychainSiren => "0";
        public string IsWidthConfirmationSiren => "0";
        /// <summary>
        /// "115" only for the six sensor codes accepted by IsLunAirSettings, and "0" otherwise.
        /// </summary>
        public string IsExternalSettingsSensors => IsLunAirSettings ? "115" : "0";

        /// <summary>
        /// Places the group box in grid column 2 for the six sensor codes accepted by
        /// VisibleBypassDoorbell, and column 0 otherwise.
        /// </summary>
        public string GridColumnGroupBox => VisibleBypassDoorbell ? "2" : "0";
        public bool VisibleBypassDoorbell
        {
            get
            {
                if ((WirelessEquipment == null) || (WirelessEquipment.Count == 0)) return false;
                var conf = ConfigProxy.Configuration;
                byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                bool isMagnetType = wrls_dev == 0x0202;
                bool isPirType = wrls_dev == 0x0302;
                bool isPirCombiType = wrls_dev == 0x0502;
                bool isSmokeType = wrls_dev == 0x0607;
                bool isFloodType = wrls_dev == 0x0702;
                bool isTiltType = wrls_dev == 0x0902;
                return isMagnetType || isPirType || isPirCombiType || isSmokeType || isFloodType || isTiltType;
            }
        }

        /// <summary>
        /// Accepts exactly the six keys of _wrlsSensorTypeLunAir, so the extra settings panel shows
        /// only for types that SensorTypeLunAir can name.
        /// </summary>
        public bool IsLunAirSettings
        {
            get
            {
                if ((WirelessEquipment == null) || (WirelessEquipment.Count == 0)) return false;
                var conf = ConfigProxy.Configuration;
                byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                bool isMagnetType = wrls_dev == 0x0202;
                bool isPirType = wrls_dev == 0x0302;
                bool isPirCombiType = wrls_dev == 0x0502;
                bool isSmokeType = wrls_dev == 0x0607;
                bool isFloodType = wrls_dev == 0x0702;
                bool isTiltType = wrls_dev == 0x0902;
                return isMagnetType || isPirType || isPirCombiType || isSmokeType || isFloodType || isTiltType;
            }
        }

        // Визуализация

        private readonly uint[] _sensorSetLunAirDefault = new uint[8];

        /// <summary>
        /// Worked bit layout for PIR 0xFF82: bits 5 to 7 hold 4, shown as gain "5"; bits 8 and 9
        /// hold 3, shown as audio "3 (High)"; bit 4 and bit 0 are clear. Tilt 0x0562 gives
        /// sensitivity 3 and angle 5.
        /// </summary>
        private const uint PirSetLunAirDefault = 0xFF82;
        private const uint MagnetSetLunAirDefault = 0xFF02;
        private const uint PirCombiSetLunAirDefault = 0xF282;
        private const uint SmokeSetLunAirDefault = 0x3672;
        private const uint FloodSetLunAirDefault = 0xFF02;
        private const uint TiltSetLunAirDefault = 0x0562;
        private const uint TiltPulsSetLunAirDefault = 0x0562;
        private const uint AlarmKeyLunAirDefault = 0xFF02; // 1111 1111 0000 0010

        private Dictionary<ushort, string> _wrlsSensorTypeLunAir;
        private Dictionary<uint, string> _pirGainTypeLunAir;
        private Dictionary<uint, string> _pirAudioGainTypeLunAir;
        private Dictionary<uint, string> _tiltSensitivityLunAir;
        private Dictionary<uint, string> _tiltAngleLunAir;
        private Dictionary<uint, string> _tiltPlusSensitivityLunAir;
        private Dictionary<uint, string> _tiltPlusAngleLunAir;

        /// <summary>
        /// Raised after a sensor type change because the whole sensor_settings word has been
        /// replaced. Every value bound to it, and the listed IsChanged flags, must be re-read.
        /// </summary>
        private void OnLunAirPropertyChanged()
        {
            OnPropertyChanged(nameof(AddZoneLunAir));
            OnPropertyChanged(nameof(PirGainLunAir));
            OnPropertyChanged(nameof(PirAudioGainLunAir));
            OnPropertyChanged(nameof(SmokeLunAir));
            OnPropertyChanged(nameof(TiltSensitivityLunAir));
            OnPropertyChanged(nameof(TiltAngleLunAir));
            OnPropertyChanged(nameof(TiltPlusSensitivityLunAir));
            OnPropertyChanged(nameof(TiltPlusAngleLunAir));
            OnPropertyChanged(nameof(TiltPlusZoneLunAir));
            OnPropertyChanged(nameof(TiltPlusGerkonLunAir));
            OnPropertyChanged(nameof(T1LunAir));
            OnPropertyChanged(nameof(T2LunAir));
            OnPropertyChanged(nameof(SmokeSelectLunAir));

            OnPropertyChanged(nameof(IsChangedAddZoneLunAir));
            OnPropertyChanged(nameof(IsChangedPirGainLunAir));
            OnPropertyChanged(nameof(IsChangedPirAudioGainLunAir));
            OnPropertyChanged(nameof(IsChangedSmokeLunAir));
            OnPropertyChanged(nameof(IsChangedT1LunAir));
            OnPropertyChanged(nameof(IsChangedT2LunAir));
            OnPropertyChanged(nameof(IsChangedSmokeSelectLunAir));
        }

        public List<string> WrlsSensorTypeLunAirList { get; set; }
        public Dictionary<ushort, string> WrlsSensorTypesLunAir
        {
            get => _wrlsSensorTypeLunAir;
            set
            {
                _wrlsSensorTypeLunAir = value;
            }
        }
        /// <summary>
        /// Unknown packed codes show as an empty string rather than null. This keeps
        /// IsChangedSensorTypeLunAir from calling Equals on null.
        /// </summary>
        public string SensorTypeLunAir
        {
            get
            {
                string valSensorType = string.Empty;
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration;
                    byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                    byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                    ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                    WrlsSensorTypesLunAir.TryGetValue(wrls_dev, out valSensorType);
                    valSensorType ??= "";
                }
                return valSensorType;
            }

            set
            {
                var wrlsDev = WrlsSensorTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var conf = ConfigProxy.Configuration;
                    // Finds the default slot from the code's position, for example 0x0607 at
                    // position 3 gives SmokeSetLunAirDefault. A code not in the array gives -1,
                    // which Math.Max turns into slot 0, the PIR default.
                    int defaultIndex = Math.Max(0, Array.IndexOf(new ushort[] { 0x0302, 0x0202, 0x0502, 0x0607, 0x0702, 0x0902 }, wrlsDev));
                    var sensorSet = _sensorSetLunAirDefault[defaultIndex];
                    conf.Equipment[_index].sensor_settings = sensorSet;
                    // The default goes into both configurations, so the bit-field IsChanged flags
                    // compare equal right after a type switch. Only the type itself then shows as
                    // changed.
                    ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings = sensorSet;

                    // Splits the code back into its two descriptor bytes. For example, 0x0902
                    // becomes type 0x09 and io 0x02.
                    byte wrls_type = (byte)(wrlsDev >> 8);
                    byte wrls_io = (byte)(wrlsDev & 0xFF);

                    conf.Equipment[_index].EquipmentDescr.wireless_sensor_type = wrls_type;
                    conf.Equipment[_index].EquipmentDescr.equipment_io = wrls_io;
                    OnLunAirPropertyChanged();
                }
                OnPropertyChanged(nameof(IsChangedSensorTypeLunAir));
                OnPropertyChanged(nameof(IsVisibilityPirSensorTypeLunAir));
                OnPropertyChanged(nameof(IsVisibilityPirCombiSensorTypeLunAir));
                OnPropertyChanged(nameof(IsVisibilityMagnetSensorTypeLunAir));
                OnPropertyChanged(nameof(IsVisibilitySmokeSensorTypeLunAir));
                OnPropertyChanged(nameof(IsVisibilityTiltSensorTypeLunAir));
                OnPropertyChanged(nameof(IsVisibilityTiltPlusSensorTypeLunAir));
            }
        }
        public string OriginalSensorTypeLunAir
        {
            get
            {
                string valSensorType = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    var conf = ConfigProxyOrig.Configuration;
                    byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                    byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                    ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                    _wrlsSensorTypeLunAir.TryGetValue(wrls_dev, out valSensorType);
                    valSensorType ??= "";
                }
                return valSensorType;
            }
        }
        public bool IsChangedSensorTypeLunAir => !SensorTypeLunAir.Equals(OriginalSensorTypeLunAir);
        /// <summary>
        /// Each visibility getter compares the selected entry's packed code with one value, so at
        /// most one of these panels is shown at a time.
        /// </summary>
        public bool IsVisibilityMagnetSensorTypeLunAir
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                return wrls_dev == 0x0202;
            }
        }
        public bool IsVisibilityPirSensorTypeLunAir
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                return wrls_dev == 0x0302;
            }
        }
        public bool IsVisibilityPirCombiSensorTypeLunAir
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                return wrls_dev == 0x0502;
            }
        }
        public bool IsVisibilitySmokeSensorTypeLunAir
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                return wrls_dev == 0x0607;
            }
        }
        public bool IsVisibilityTiltSensorTypeLunAir
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                return wrls_dev == 0x0802;
            }
        }
        public bool IsVisibilityTiltPlusSensorTypeLunAir
        {
            get
            {
                var conf = ConfigProxy.Configuration;
                byte wrls_type = conf.Equipment[_index].EquipmentDescr.wireless_sensor_type;
                byte wrls_io = conf.Equipment[_index].EquipmentDescr.equipment_io;
                ushort wrls_dev = (ushort)((wrls_type << 8) | wrls_io);
                return wrls_dev == 0x0902;
            }
        }

        public List<string> PirGainLunAirList { get; set; }
        public Dictionary<uint, string> PirGainTypesLunAir
        {
            get => _pirGainTypeLunAir;
            set
            {
                _pirGainTypeLunAir = value;
            }
        }
        /// <summary>
        /// Reads bits 5 to 7. For example, sensor_settings 0xFF82 gives (0x82 &amp; 0xE0) &gt;&gt;
        /// 5 = 4, shown as "5".
        /// </summary>
        public string PirGainLunAir
        {
            get
            {
                string valPirGainLunAir = string.Empty;
                if (ConfigProxy != null)
                {
                    uint value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & (7 << 5)) >> 5;
                    PirGainTypesLunAir.TryGetValue(value, out valPirGainLunAir);
                }
                return valPirGainLunAir;
            }
            set
            {
                uint keyPirGainLunAir = PirGainTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    // ~(7 << 5) is a negative int, and combining it with the uint word promotes
                    // the expression to long. The cast back to uint keeps the low 32 bits, with
                    // bits 5 to 7 replaced by the key.
                    long val = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & ~(7 << 5)) | (keyPirGainLunAir << 5);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = (uint)val;
                }
                OnPropertyChanged(nameof(IsChangedPirGainLunAir));
            }
        }
        public string OriginalPirGainLunAir
        {
            get
            {
                string valPirGainLunAir = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & (7 << 5)) >> 5;
                    _pirGainTypeLunAir.TryGetValue(value, out valPirGainLunAir);
                }
                return valPirGainLunAir;
            }
        }
        public bool IsChangedPirGainLunAir => !PirGainLunAir.Equals(OriginalPirGainLunAir);

        public List<string> PirAudioGainLunAirList { get; set; }
        public Dictionary<uint, string> PirAudioGainTypesLunAir
        {
            get => _pirAudioGainTypeLunAir;
            set
            {
                _pirAudioGainTypeLunAir = value;
            }
        }
        public string PirAudioGainLunAir
        {
            get
            {
                string typeName = string.Empty;
                if (ConfigProxy != null)
                {
                    // Reads bits 8 and 9. For example, 0xFF82 gives (0x0300 & 0xFF82) >> 8 = 3,
                    // shown as "3 (High)".
                    uint value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & (3 << 8)) >> 8;
                    PirAudioGainTypesLunAir.TryGetValue(value, out typeName);
                }
                return typeName;
            }
            set
            {
                uint keyTypeName = PirAudioGainTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    // Replaces only bits 8 and 9, with the same long promotion as the PIR gain
                    // setter before the cast back to uint.
                    long val = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & ~(3 << 8)) | (keyTypeName << 8);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = (uint)val;
                }
                OnPropertyChanged(nameof(IsChangedPirAudioGainLunAir));
            }
        }
        public string OriginalPirAudioGainLunAir
        {
            get
            {
                string valPirAudioGainLunAir = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & (3 << 8)) >> 8;
                    _pirAudioGainTypeLunAir.TryGetValue(value, out valPirAudioGainLunAir);
                }
                return valPirAudioGainLunAir;
            }
        }
        public bool IsChangedPirAudioGainLunAir => !PirAudioGainLunAir.Equals(OriginalPirAudioGainLunAir);

        /// <summary>
        /// Bit 4 (0x10). SmokeLunAir, TiltZoneLunAir and TiltPlusZoneLunAir read and write the same
        /// bit, so toggling one changes what the others show.
        /// </summary>
        public bool AddZoneLunAir
        {
            get
            {
                bool value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;
                return value;
            }

            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x10;
                else
                {
                    // ~0x10u is a uint mask, so the compound assignment stays in uint with no long
                    // promotion.
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= ~0x10u;
                }
                OnPropertyChanged(nameof(IsChangedAddZoneLunAir));
            }
        }
        public bool OriginalAddZoneLunAir
        {
            get
            {
                var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;
                return value;
            }
        }
        public bool IsChangedAddZoneLunAir => !AddZoneLunAir.Equals(OriginalAddZoneLunAir);

        /// <summary>
        /// Same bit 4 as AddZoneLunAir. For the smoke default 0x3672 it reads true, because 0x72
        /// has bit 4 set.
        /// </summary>
        public bool SmokeLunAir
        {
            get
            {
                bool value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;
                return value;
            }

            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x10;
                else
                {
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= ~0x10u;
                }
                OnPropertyChanged(nameof(IsChangedSmokeLunAir));
            }
        }
        public bool OriginalSmokeLunAir
        {
            get
            {
                var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;
                return value;
            }
        }
        public bool IsChangedSmokeLunAir => !SmokeLunAir.Equals(OriginalSmokeLunAir);

        /// <summary>
        /// Bit 5 (0x20) is also the lowest bit of the 3-bit field read by PirGainLunAir and the
        /// tilt sensitivity properties. Toggling it changes those values by one step.
        /// </summary>
        public bool T1LunAir
        {
            get
            {
                bool value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x20) != 0;
                return value;
            }

            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x20;
                else
                {
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= ~0x20u;
                }
                OnPropertyChanged(nameof(IsChangedT1LunAir));
            }
        }
        public bool OriginalT1LunAir
        {
            get
            {
                var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x20) != 0;
                return value;
            }
        }
        public bool IsChangedT1LunAir => !T1LunAir.Equals(OriginalT1LunAir);

        /// <summary>
        /// Bit 6 (0x40) lies inside the same 3-bit field as bit 5, so changing it moves that field
        /// by two steps.
        /// </summary>
        public bool T2LunAir
        {
            get
            {
                bool value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x40) != 0;
                return value;
            }

            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x40;
                else
                {
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= ~0x40u;
                }
                OnPropertyChanged(nameof(IsChangedT2LunAir));
            }
        }
        public bool OriginalT2LunAir
        {
            get
            {
                var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x40) != 0;
                return value;
            }
        }
        public bool IsChangedT2LunAir => !T2LunAir.Equals(OriginalT2LunAir);

        public List<string> SmokeLunAirList { get; set; }
        /// <summary>
        /// Reads bits 8 to 15 as a plain decimal string. For example, 0x3672 gives 0x36, shown as
        /// "54", which matches the first SmokeLunAirList entry.
        /// </summary>
        public string SmokeSelectLunAir
        {
            get
            {
                string val = string.Empty;
                if (ConfigProxy != null)
                {
                    val = ((ConfigProxy.Configuration.Equipment[_index].sensor_settings & (0xFF << 8)) >> 8).ToString();
                }
                return val;
            }
            set
            {
                // uint.Parse throws on null or non-numeric text, so this setter expects a value
                // taken from SmokeLunAirList.
                uint val = uint.Parse(value);
                if (ConfigProxy != null)
                {
                    // Clears bits 8 to 15 and inserts the parsed value. These bits overlap the
                    // audio gain, tilt angle and gerkon bits used by the other sensor types.
                    long val2 = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & ~(0xFF << 8)) | (val << 8);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = (uint)val2;
                }
                OnPropertyChanged(nameof(IsChangedSmokeSelectLunAir));
            }
        }
        public string OriginalSmokeSelectLunAir
        {
            get
            {
                string val = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    val = ((ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & (0xFF << 8)) >> 8).ToString();
                }
                return val;
            }
        }
        public bool IsChangedSmokeSelectLunAir => !SmokeSelectLunAir.Equals(OriginalSmokeSelectLunAir);

        public List<string> TiltSensitivityLunAirList { get; set; }
        public Dictionary<uint, string> TiltSensitivityTypesLunAir
        {
            get => _tiltSensitivityLunAir;
            set
            {
                _tiltSensitivityLunAir = value;
            }
        }
        /// <summary>
        /// Same bits 5 to 7 as PirGainLunAir, but labelled from the tilt table, where 0 shows Off.
        /// </summary>
        public string TiltSensitivityLunAir
        {
            get
            {
                string typeName = string.Empty;
                if (ConfigProxy != null)
                {
                    uint value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & (7 << 5)) >> 5;
                    TiltSensitivityTypesLunAir.TryGetValue(value, out typeName);
                }
                // Never returns null, even when ConfigProxy is null or the key is missing, so
                // IsChangedTiltSensitivityLunAir can call Equals safely.
                typeName ??= string.Empty;
                return typeName;
            }
            set
            {
                uint keyTypeName = TiltSensitivityTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    long val = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & ~(7 << 5)) | (keyTypeName << 5);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = (uint)val;
                }
                OnPropertyChanged(nameof(IsChangedTiltSensitivityLunAir));
            }
        }
        public string OriginalTiltSensitivityLunAir
        {
            get
            {
                string typeName = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & (7 << 5)) >> 5;
                    _tiltSensitivityLunAir.TryGetValue(value, out typeName);
                }
                typeName ??= string.Empty;
                return typeName;
            }
        }
        public bool IsChangedTiltSensitivityLunAir => !TiltSensitivityLunAir.Equals(OriginalTiltSensitivityLunAir);

        public List<string> TiltAngleLunAirList { get; set; }
        public Dictionary<uint, string> TiltAngleTypesLunAir
        {
            get => _tiltAngleLunAir;
            set
            {
                _tiltAngleLunAir = value;
            }
        }
        /// <summary>
        /// Reads the 7-bit field in bits 8 to 14. For the tilt default 0x0562 that is 5, shown as
        /// "5". A value of 1 or 2 has no entry and becomes an empty string.
        /// </summary>
        public string TiltAngleLunAir
        {
            get
            {
                string typeName = string.Empty;
                if (ConfigProxy != null)
                {
                    uint value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & (0x7F << 8)) >> 8;
                    TiltAngleTypesLunAir.TryGetValue(value, out typeName);
                }
                typeName ??= string.Empty;
                return typeName;
            }
            set
            {
                uint keyTypeName = TiltAngleTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    // Clears only bits 8 to 14, so bit 15, read by TiltPlusGerkonLunAir, keeps its
                    // value across angle changes.
                    long val = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & ~(0x7F << 8)) | (keyTypeName << 8);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = (uint)val;
                }
                OnPropertyChanged(nameof(IsChangedTiltAngleLunAir));
            }
        }
        public string OriginalTiltAngleLunAir
        {
            get
            {
                string typeName = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & (0x7F << 8)) >> 8;
                    _tiltAngleLunAir.TryGetValue(value, out typeName);
                }
                typeName ??= string.Empty;
                return typeName;
            }
        }
        public bool IsChangedTiltAngleLunAir => !TiltAngleLunAir.Equals(OriginalTiltAngleLunAir);

        /// <summary>
        /// Bit 4 again, shared with AddZoneLunAir, SmokeLunAir and TiltPlusZoneLunAir.
        /// </summary>
        public bool TiltZoneLunAir
        {
            get
            {
                bool value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;
                return value;
            }

            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x10;
                else
                {
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= ~0x10u;
                }
                OnPropertyChanged(nameof(IsChangedTiltZoneLunAir));
            }
        }
        public bool OriginalTiltZoneLunAir
        {
            get
            {
                var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;
                return value;
            }
        }
        public bool IsChangedTiltZoneLunAir => !TiltZoneLunAir.Equals(OriginalTiltZoneLunAir);

        public List<string> TiltPlusSensitivityLunAirList { get; set; }
        public Dictionary<uint, string> TiltPlusSensitivityTypesLunAir
        {
            get => _tiltPlusSensitivityLunAir;
            set
            {
                _tiltPlusSensitivityLunAir = value;
            }
        }
        /// <summary>
        /// Same field and labels as TiltSensitivityLunAir, but without the null-to-empty step. Keys
        /// 0 to 7 cover all 3-bit values, so the lookup only returns null when ConfigProxy itself
        /// is null.
        /// </summary>
        public string TiltPlusSensitivityLunAir
        {
            get
            {
                string typeName = string.Empty;
                if (ConfigProxy != null)
                {
                    uint value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & (7 << 5)) >> 5;
                    TiltPlusSensitivityTypesLunAir.TryGetValue(value, out typeName);
                }
                return typeName;
            }
            set
            {
                uint keyTypeName = TiltPlusSensitivityTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    long val = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & ~(7 << 5)) | (keyTypeName << 5);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = (uint)val;
                }
                OnPropertyChanged(nameof(IsChangedTiltPlusSensitivityLunAir));
            }
        }
        public string OriginalTiltPlusSensitivityLunAir
        {
            get
            {
                string typeName = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & (7 << 5)) >> 5;
                    _tiltPlusSensitivityLunAir.TryGetValue(value, out typeName);
                }
                return typeName;
            }
        }
        public bool IsChangedTiltPlusSensitivityLunAir => !TiltPlusSensitivityLunAir.Equals(OriginalTiltPlusSensitivityLunAir);

        public List<string> TiltPlusAngleLunAirList { get; set; }
        public Dictionary<uint, string> TiltPlusAngleTypesLunAir
        {
            get => _tiltPlusAngleLunAir;
            set
            {
                _tiltPlusAngleLunAir = value;
            }
        }
        /// <summary>
        /// Same 7-bit field as TiltAngleLunAir, but a missing key is returned as null rather than
        /// an empty string.
        /// </summary>
        public string TiltPlusAngleLunAir
        {
            get
            {
                string typeName = string.Empty;
                if (ConfigProxy != null)
                {
                    uint value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & (0x7F << 8)) >> 8;
                    TiltPlusAngleTypesLunAir.TryGetValue(value, out typeName);
                }
                return typeName;
            }
            set
            {
                uint keyTypeName = TiltPlusAngleTypesLunAir.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    long val = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & ~(0x7F << 8)) | (keyTypeName << 8);
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings = (uint)val;
                }
                OnPropertyChanged(nameof(IsChangedTiltPlusAngleLunAir));
            }
        }
        public string OriginalTiltPlusAngleLunAir
        {
            get
            {
                string typeName = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    uint value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & (0x7F << 8)) >> 8;
                    _tiltPlusAngleLunAir.TryGetValue(value, out typeName);
                }
                return typeName;
            }
        }
        /// <summary>
        /// Both sides can be null here, for example a stored angle of 2, which has no label. In
        /// that case the entry is reported as unchanged.
        /// </summary>
        public bool IsChangedTiltPlusAngleLunAir
        {
            get
            {
                if (OriginalTiltPlusAngleLunAir == null) return false;
                if (TiltPlusAngleLunAir == null) return false;
                return !TiltPlusAngleLunAir.Equals(OriginalTiltPlusAngleLunAir);
            }
        }

        public bool TiltPlusZoneLunAir
        {
            get
            {
                bool value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;
                return value;
            }

            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x10;
                else
                {
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= ~0x10u;
                }
                OnPropertyChanged(nameof(IsChangedTiltPlusZoneLunAir));
            }
        }
        public bool OriginalTiltPlusZoneLunAir
        {
            get
            {
                var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x10) != 0;
                return value;
            }
        }
        public bool IsChangedTiltPlusZoneLunAir => !TiltPlusZoneLunAir.Equals(OriginalTiltPlusZoneLunAir);

        /// <summary>
        /// Bit 15 (0x8000) sits above the 7-bit angle field but inside the 8-bit smoke-select
        /// field. It is set in the PIR, magnet and flood defaults, whose bits 8 to 15 are 0xFF.
        /// </summary>
        public bool TiltPlusGerkonLunAir
        {
            get
            {
                bool value = (ConfigProxy.Configuration.Equipment[_index].sensor_settings & 0x8000) != 0;
                return value;
            }

            set
            {
                if (value)
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings |= 0x8000;
                else
                {
                    ConfigProxy.Configuration.Equipment[_index].sensor_settings &= ~0x8000u;
                }
                OnPropertyChanged(nameof(IsChangedTiltPlusGerkonLunAir));
            }
        }
        public bool OriginalTiltPlusGerkonLunAir
        {
            get
            {
                var value = (ConfigProxyOrig.Configuration.Equipment[_index].sensor_settings & 0x8000) != 0;
                return value;
            }
        }
        public bool IsChangedTiltPlusGerkonLunAir => !TiltPlusGerkonLunAir.Equals(OriginalTiltPlusGerkonLunAir);

        #region UpdeatList

        /// <summary>
        /// Makes the first child the selected item by writing the backing field and raising its
        /// notification. The break stops after one element, and an empty collection leaves the
        /// selection unchanged. Bindings are then refreshed before the base update runs.
        /// </summary>
        public override void Update()
        {
            foreach (EquipmentViewModel eqmVM in _wirelessEquipment)
            {
                _lstSelectedItem = eqmVM;
                OnPropertyChanged(nameof(lstSelectedItem));
                break;
            }

            UpdateBinding(this);
            base.Update();
        }
        #endregion
        #endregion
    }
}
