/*
 * Drives a six-step setup wizard for the configuration held in CnfgClon: picking a company from
 * CompaniesList, enrolling wireless devices by a 16-hex-digit radio ID, Wi-Fi settings, reading
 * and copying the device ID, then an optional firmware update and writing the configuration
 * through Workspace.Monitor. The Step setter acts as the state machine: each change swaps
 * CurrentStepView, and the forward moves 3→4 and 4→5 also read the device ID or run the
 * compatibility and firmware checks. The IDataErrorInfo indexer validates RadioId and stores the
 * decoded type name in _deviceType, which AddDevice then uses to fill the equipment slot at
 * _idexEqp. Firmware and configuration writes run on worker threads. They share the progress
 * fields fed by OnUsbDeviceStep and wait for DeviceIsConnected to become true after a device
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Configurator.Annotations;
using Configurator.View;
using Configurator.QkStGranat2.View;
using Configurator.CommonViewModel;
using Configurator.Helpers;
using Configurator.QkStGranat2.Model;
using NorbeRex.CommonLib.Utils;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using NorbeRex.SharedResources.Interfaces;
using Microsoft.Win32;

namespace Configurator.ViewModel
{
    /// <summary>
    /// Exposes the wizard state to WPF bindings. Property changes go out through OnPropertyChanged,
    /// and validation errors come from the string indexer that IDataErrorInfo requires.
    /// </summary>
    public class QuickStartGranat2ViewModel : INotifyPropertyChanged, IDataErrorInfo
    {
        #region QuickStart

        /// <summary>
        /// Each read builds a new RelayCommand. Its CanExecute follows IsIdentifierValid, so adding
        /// stays disabled until the indexer has accepted the current RadioId.
        /// </summary>
        public ICommand AddDeviceCommand
        {
            get
            {
                return new RelayCommand(
                param => this.AddDevice(),
                param => this.CanAddDevice()
                );
            }
        }

        /// <summary>
        /// Has no CanExecute of its own, so the Enter binding is always enabled; it repeats the
        /// CanAddDevice check itself before adding.
        /// </summary>
        public ICommand EnterCommand => new RelayCommand(p => { if (CanAddDevice()) AddDevice(); });

        #region GT

        /// <summary>Valid radio ID entered</summary>
        public bool IsIdentifierValid { get; set; }

        /// <summary>Are there any devices added created in QuickStart</summary>
        public bool IsDeviceAdded => _idexEqp > 0;

        /// <summary>Whether at least one sensor is attached. (IsDeviceAdded || 2306 from cnfg)</summary>
        public bool IsAnyDeviceAdded { get; set; }

        /// <summary>
        /// Empty until validation succeeds; after that it formats the type name the indexer stored
        /// in _deviceType.
        /// </summary>
        public string DeviceTypeDescription => IsIdentifierValid ? string.Format(Languages.Language.RadioDeviceType, _deviceType) : "";

        /// <summary>
        /// Shows the one-based number of the slot the next device will take: after two successful
        /// adds _idexEqp is 2 and the text uses 3.
        /// </summary>
        public string ProcessDisplayStep2 => string.Format(Languages.Language.Step_2_AddRadioDevice, _idexEqp + 1);

        private string _textStep4;
        /// <summary>
        /// Status text for the writing step, set by the Step setter and WriteFirmware to tell a
        /// firmware update apart from saving settings. Raises a change only when the text actually
        /// differs.
        /// </summary>
        public string ProcessDisplayStep4
        {
            get => _textStep4;
            set
            {
                if (_textStep4 != value)
                {
                    _textStep4 = value;
                    OnPropertyChanged(nameof(ProcessDisplayStep4));
                }
            }
        }

        /// <summary>
        /// Default sensor_settings words that AddDevice picks by the combined type and io code of
        /// the radio ID; a few codes use inline literals instead.
        /// </summary>
        private const uint PirSetLunAirDefault = 0x0000FF82;
        private const uint MagnetSetLunAirDefault = 0x0000FF02;
        private const uint PirCombiSetLunAirDefault = 0x0000F282;
        private const uint SmokeSetLunAirDefault = 0x00003672;
        private const uint FloodSetLunAirDefault = 0x0000FF02;
        private const uint TiltPulsSetLunAirDefault = 0x00000562;
        private const uint AlarmKeyLunAirDefault = 0x0000FF02;

        /// <summary>
        /// Fills equipment slot _idexEqp from RadioId and advances to the next slot. It parses the
        /// ID again instead of reusing the indexer's values, but relies on the indexer having set
        /// _deviceType for the same ID. An exception thrown before the increment is caught, printed
        /// to debug output only, and leaves _idexEqp unchanged.
        /// </summary>
        private void AddDevice()
        {
    
            try
            {
                // Spaces are allowed for readability. Removing them gives the 16-digit form, so
                // "0000 0202 0000 1234" becomes "0000020200001234".
                string idd = _radioId.Replace(" ", "");

                // Layout: digits 0-3 are the codec id, 4-5 the type, 6-7 the io, and 8-15 the
                // 32-bit device number. The example above gives codec 0x0000, type 0x02, io 0x02
                // and number 0x1234. A non-hex digit makes Convert throw FormatException, which
                // lands in the catch below.
                ushort codecid = Convert.ToUInt16(idd.Substring(0, 4), 16);
                byte type = Convert.ToByte(idd.Substring(4, 2), 16);
                byte io = Convert.ToByte(idd.Substring(6, 2), 16);
                uint number = Convert.ToUInt32(idd.Substring(8, 8), 16);

                // The slot is written before the duplicate check below. A rejected duplicate
                // therefore leaves these values in slot _idexEqp, and because _idexEqp is not
                // advanced, the next add overwrites them.
                CnfgClon.Equipment[_idexEqp].EquipmentDescr.ext = codecid;
                CnfgClon.Equipment[_idexEqp].EquipmentDescr.wireless_sensor_type = type;
                CnfgClon.Equipment[_idexEqp].EquipmentDescr.equipment_io = io;

                CnfgClon.Equipment[_idexEqp].w_id = number;

                // Combines type and io into the same 16-bit code the indexer switches on: type
                // 0x02 and io 0x02 give 0x0202.
                ushort comms_type = (ushort)((type << 8) | io);
                uint ss = 0;

                // Codes not listed leave ss at zero, and the check below then keeps whatever
                // sensor_settings the slot already held.
                switch (comms_type)
                {
                    case 0x0202: ss = MagnetSetLunAirDefault; break; //GT_TYPE_MC_ID (MC2)
                    case 0x0302: ss = PirSetLunAirDefault; break; //GT_TYPE_PIR_CRT_ID (PIR)
                    case 0x0502: ss = PirCombiSetLunAirDefault; break; //GT_TYPE_PGB_ID (PGB)
                    case 0x0607: ss = SmokeSetLunAirDefault; break; //GT_TYPE_SMOKE_ID (SMK)
                    case 0x0702: ss = FloodSetLunAirDefault; break; //GT_TYPE_FLOOD_ID (Flood)
                    case 0x0902: ss = TiltPulsSetLunAirDefault; break; //GT_TYPE_MC_PLUS_ID (MC+)
                    case 0x0005: ss = 0x0000FF12; break;
                    case 0x0A02: ss = AlarmKeyLunAirDefault; break;
                    case 0x0C02: ss = 0x0000FF02; break;
                }

                if (ss != 0)
                {
                    CnfgClon.Equipment[_idexEqp].sensor_settings = ss;
                }

                // Each flag needs an exact code match. Bit 0 of boolProp is set for codes 0x0402
                // and 0x0002, and for 0x0402 the nested check also replaces the sensor_settings
                // default chosen above.
                bool bSirVoiceNotify = comms_type == 0x0402;
                bool bButton = comms_type == 0x0002; //GT_TYPE_KYD4_ID (KD4)
                bool bAlarmButton = comms_type == 0x0B02;
                
                if (bSirVoiceNotify || bButton)
                {
                    CnfgClon.Equipment[_idexEqp].boolProp |= 0x01;
                    if (bSirVoiceNotify || bAlarmButton)
                    {
                        CnfgClon.Equipment[_idexEqp].sensor_settings = 0x0000FFF0;
                    }
                }

                // Adjusts the slot by the type name the indexer stored; names not listed, such as
                // "GT Keypad", add nothing more. The OR assignments add bits on top of the
                // defaults, so for "GT MC+" 0x00000562 becomes 0x00008562.
                switch (_deviceType)
                {
                    case "GT PIR\\CRT":
                        CnfgClon.Equipment[_idexEqp].zone_type = 3;
                        break;

                    case "GT Button":
                    case "GT KeyControl":
                        CnfgClon.Equipment[_idexEqp].sensor_settings |= 0x00000001;
                        break;

                    case "GT Smoke":
                        CnfgClon.Equipment[_idexEqp].zone_type = 5;
                        break;

                    case "GT Flood":
                        CnfgClon.Equipment[_idexEqp].zone_type = 0;
                        break;

                    case "GT MC":
                        CnfgClon.Equipment[_idexEqp].zone_type = 2;
                        break;

                    case "GT MC+":
                        CnfgClon.Equipment[_idexEqp].sensor_settings |= 0x00008000;
                        CnfgClon.Equipment[_idexEqp].zone_type = 2;
                        break;

                    case "GT Relay":
                        CnfgClon.Equipment[_idexEqp].pm_type = 8;
                        break;

                    case "GT AlarmButton":
                        CnfgClon.Equipment[_idexEqp].boolProp |= 0x01;
                        break;
                }

                // Rejects the ID if another slot already holds the same device number. Slots whose
                // w_id is 0xffffffff are skipped as empty, and the current slot is skipped because
                // it was just written. The rejection returns silently, without a message.
                for (int j = 0; j < Granat2Configuration.EquipmentCount; j++)
                {
                    if (j == _idexEqp) continue;
                    if (CnfgClon.Equipment[j].w_id == 0xffffffff) continue;
                    if (CnfgClon.Equipment[j].w_id == number)
                    {
                        return;
                    }
                }
                // Reached only for a new number, so each accepted device gets its own slot and
                // IsDeviceAdded becomes true.
                _idexEqp ++;

                // Sets bit 0 of this common flag on every successful add; repeating it changes
                // nothing further.
                CnfgClon.Common.keyfobAlarmButtonEnabled |= 0x01;
                
                MessageBox.Show(string.Format(Languages.Language.RadioDeviceAdded, _deviceType),
                        Languages.Language.Warning, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                
                // Clears the input and the validity flag so the next ID has to be validated again.
                // The RadioId setter raises only CanGoNext, which is why the notifications here
                // are explicit, including those for derived properties such as
                // ProcessDisplayStep2.
                RadioId = null;
                OnPropertyChanged(nameof(RadioId));
                IsIdentifierValid = false;
                OnPropertyChanged(nameof(IsIdentifierValid));
                OnPropertyChanged(nameof(DeviceTypeDescription));
                OnPropertyChanged(nameof(IsDeviceAdded));
                OnPropertyChanged(nameof(ProcessDisplayStep2));

            }
            catch (Exception e)
            {
                Debug.Print("Error preobrazovaneay: " + e.Message);
            }

            
        }

        private bool CanAddDevice()
        {
            return IsIdentifierValid;
        }

        #endregion

        #region PCN

        private ObservableCollection<string> _filteredPcn;
        /// <summary>
        /// The items shown in the drop-down. Each filter change replaces the whole collection
        /// instead of editing it in place, so the binding gets a new instance every time.
        /// </summary>
        public ObservableCollection<string> FilteredPcn
        {
            get => _filteredPcn;
            set
            {
                _filteredPcn = value;
                OnPropertyChanged(nameof(FilteredPcn));
            }
        }

        /// <summary>
        /// On focus, opens the drop-down with the full, unfiltered list. Does nothing while
        /// CompaniesList is null, which happens when the constructor received no company data.
        /// </summary>
        public ICommand FocusCommand
        {
            get
            {
                return new RelayCommand(_ =>
                    {
                        if (CompaniesList == null) return;
                        ShowAllPcn();
                        IsDropDownOpen = true;
                    });
            }
        }

        public ICommand LostFocusCommand
        {
            // Keeps the drop-down open when focus has moved to a list item, so clicking an entry
            // is not cut short by the list closing first.
            get { return new RelayCommand(_ => { if (Keyboard.FocusedElement is ListBoxItem) return; IsDropDownOpen = false; }); }
        }

        public ICommand SelectPcnCommand
        {
            get
            {
                // Copies the chosen entry into the search text, which also reruns the filter
                // through the SearchText setter.
                return new RelayCommand(_ =>
                {
                    if (!string.IsNullOrEmpty(SelectedPcn))
                    {
                        SearchText = SelectedPcn; // Заполняем ComboBox выбранным значением
                        IsDropDownOpen = false; // Закрываем список
                    }
                });
            }
        }

        /// <summary>
        /// Notifies on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsDropDownOpen
        {
            get => _isDropDownOpen;
            set
            {
                _isDropDownOpen = value;
                OnPropertyChanged(nameof(IsDropDownOpen)); // Обновляем IsDropDownOpen при изменении состояния
            }
        }

        private bool _isDropDownOpen;

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Filtering runs only when the text actually changes, so assigning the same value
                // leaves FilteredPcn as it is.
                if (_searchText != value)
                {
                    _searchText = value;
                    OnPropertyChanged(nameof(SearchText));
                    FilterPcn();
                }
            }
        }
        private string _searchText;

        public string SelectedPcn
        {
            get => _selectedPcn;
            set
            {
                if (_selectedPcn != value)
                {
                    _selectedPcn = value;
                    // A null selection, such as after the filtered list is replaced, does not
                    // clear the stored company code; only a non-null name is written through
                    // IdCompany.
                    if(_selectedPcn != null) IdCompany = value; 
                    OnPropertyChanged(nameof(SelectedPcn));
                }
            }
        }
        private string _selectedPcn;

        /// <summary>
        /// Maps a company code (key) to its display name (value). The constructor copies it from
        /// DictionarySingleton, and it stays null if no data arrived during the constructor's
        /// waits.
        /// </summary>
        private Dictionary<string, string> _companiesListDictionary;

        /// <summary>Full list of all Pcn</summary>
        public List<string> CompaniesList { get; set; }

        /// <summary>Show all PCNs when clicking</summary>
        public void ShowAllPcn()
        {
            if (CompaniesList == null) return;
            FilteredPcn = new ObservableCollection<string>(CompaniesList);
        }

        /// <summary>Filtering the list of PCNs</summary>
        private void FilterPcn()
        {
            // Blank or whitespace-only text shows everything. Otherwise the filter keeps names
            // that contain the text anywhere, ignoring case, so "ab" matches "Lab"; the sort order
            // of CompaniesList is kept.
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                ShowAllPcn();
                return;
            }

            var filtered = CompaniesList.Where(s => s.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            FilteredPcn = new ObservableCollection<string>(filtered);
        }

        /// <summary>
        /// True when the code stored in the configuration maps to a known name; an unknown code
        /// makes IdCompany return null, and this returns false.
        /// </summary>
        public bool IsPcnAdded => !string.IsNullOrEmpty(IdCompany);

        public string IdCompany
        {
            get
            {
                // Turns the fixed-size char array in the configuration into a string and passes it
                // through RemoveNullTeminateCharacters before using it as the dictionary key.
                string txt = new string(CnfgClon.arc.arcID);

                string cod = txt.RemoveNullTeminateCharacters();

                if (_companiesListDictionary == null) return "";

                // A code missing from the dictionary leaves namecompany null, so the getter
                // returns null here instead of an empty string.
                _companiesListDictionary.TryGetValue(cod, out string namecompany);
                return namecompany;
            }
            set
            {
                // Translates the display name back to its code. When KeyByValue yields null, the
                // id becomes a fresh 37-element array; otherwise the code goes through
                // ConvertStringToCharArray with the same length of 37.
                string cod = _companiesListDictionary.KeyByValue(value);
                if (cod == null) CnfgClon.arc.arcID = new char[37];
                else CnfgClon.arc.arcID = cod.ConvertStringToCharArray(37);
                
                OnPropertyChanged(nameof(IdCompany));
                OnPropertyChanged(nameof(IsPcnAdded));
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Supplies the Monitor used for every device read, write and reset, and the Id passed
        /// along with those calls. It is dereferenced from step 4 onward.
        /// </summary>
        public ConfigurationViewModel Workspace { get; set; }

        /// <summary>Конфигурация загружаемого устройства</summary>
        public Granat2Configuration CnfgClon { get; set; }
        
        /// <summary>
        /// The write routines clear it before a reset and poll until it becomes true again.
        /// NextCommand also reads it to block advancing from step 3 onward.
        /// </summary>
        public bool DeviceIsConnected { get; set; }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        /// <summary>
        /// Filled on the move from step 3 to step 4. If reading failed, it holds the fixed text
        /// returned by ReadDeviceId.
        /// </summary>
        public string DeviceId { get; set; } = "";
        private string _deviceType = string.Empty;
        /// <summary>
        /// Index of the next equipment slot to fill; it also counts the devices added in this
        /// session.
        /// </summary>
        private int _idexEqp = 0;
        /// <summary>
        /// _stepOld remembers the step before the latest change, so the Step setter acts only on
        /// the forward moves 3→4 and 4→5.
        /// </summary>
        private int _step = 1;
        private int _stepOld = 1;

        /// <summary>
        /// Visibility values kept as strings for the views; only "Visible" and "Hidden" are
        /// assigned in this class.
        /// </summary>
        public string VisibleIdCopied { get; set; } = "Hidden";
        public string VisibleProgressBar { get; set; } = "Hidden";

        /// <summary>
        /// Builds the first step view, loads the three pictures and fills the company list. It
        /// blocks the calling thread: a fixed 500 ms pause, then up to two more 2 s waits while
        /// DictionarySingleton.Instance still has no data, for at most 4.5 s in total.
        /// </summary>
        public QuickStartGranat2ViewModel()
        {
            UpdateStepView();

            // Инициализация изображений GTP (0 Conding)
            Uri uri1 = new Uri("pack://application:,,,/Configurator;component/QkStGranat2/Images/2706.jpg");
            Uri uri2 = new Uri("pack://application:,,,/Configurator;component/QkStGranat2/Images/2707.jpg");
            Uri uri3 = new Uri("pack://application:,,,/Configurator;component/QkStGranat2/Images/2708.jpg");

            // The pack URIs resolve JPEG files embedded as resources in the Configurator assembly.
            Picture2706 = new BitmapImage(uri1);
            Picture2707 = new BitmapImage(uri2);
            Picture2708 = new BitmapImage(uri3);

            System.Threading.Thread.Sleep(500);
            
            DictionarySingleton myDictionarySingleton = DictionarySingleton.Instance;
            
            if (myDictionarySingleton.Data.Count == 0)
            {
                System.Threading.Thread.Sleep(2000);
                myDictionarySingleton = DictionarySingleton.Instance;
                Debug.Print($"wait1 CompaniesList: [{myDictionarySingleton.Data.Count}]");

                if (myDictionarySingleton.Data.Count == 0)
                {
                    System.Threading.Thread.Sleep(2000);
                    myDictionarySingleton = DictionarySingleton.Instance;
                    Debug.Print($"wait2 CompaniesList: [{myDictionarySingleton.Data.Count}]");
                }
            }
            
            // If the data is still empty after the waits, the dictionary and CompaniesList stay
            // null, and FocusCommand and ShowAllPcn then do nothing.
            if (myDictionarySingleton.Data.Count > 0 && _companiesListDictionary == null)
            {
                _companiesListDictionary = new Dictionary<string, string>();

                if (_companiesListDictionary.Count == 0)
                {
                    foreach (KeyValuePair<string, string> pair in myDictionarySingleton.Data)
                    {
                        _companiesListDictionary.Add(pair.Key, pair.Value);
                    }

                    List<string> orList = new List<string>(_companiesListDictionary.Values);
                    // Names are sorted case-insensitively under the current culture, and
                    // FilteredPcn starts out as the full sorted list.
                    CompaniesList = orList.OrderBy(s => s, StringComparer.CurrentCultureIgnoreCase).ToList();

                    FilteredPcn = new ObservableCollection<string>(CompaniesList);
                }
            }
        }

        
        /// <summary>
        /// Set by the indexer: false while RadioId validation runs, true once an ID passes every
        /// check.
        /// </summary>
        public bool CanGoNext { get; set; }

        

        #region NextPreviousFinishStep

        /// <summary>
        /// Changing Step is what moves the wizard. Side effects run before the view is swapped, and
        /// an early return from the compatibility check skips updating _stepOld and
        /// CurrentStepView.
        /// </summary>
        public int Step
        {
            get => _step;
            set
            {
                if (_step != value)
                {
                    _step = value;

                    // Only the forward move from step 3 reads the ID. Going back from 5 to 4
                    // leaves DeviceId as it was, because _stepOld is then 5.
                    if (_step == 4 && _stepOld == 3)
                    {
                        DeviceId = ReadDeviceId();
                        OnPropertyChanged(nameof(DeviceId));
                    }
                    
                    if (_step == 5 && _stepOld == 4)
                    {
                        // Это последний шаг перед записью. Проверка на наличии обновления ПО
                        // Здесь анализ обновления ПО
                        
                        try
                        {
                            // When the device's AppConfigurator exceeds the minApp that
                            // GetCapatibility returns for its AppDeviceId, a download dialog is
                            // shown and the wizard is asked to close. If GetCapatibility returns
                            // false, this check is skipped.
                            IDeviceInfo deviceInfo = Workspace.Monitor.GetDeviceInfo();

                            ConfigCapatibility cs = new ConfigCapatibility();
                            if (cs.GetCapatibility(deviceInfo.AppDeviceId, out int minApp))
                            {
                                if (deviceInfo.AppConfigurator > minApp)
                                {
                                    ModalDialogHelper modal = new ModalDialogHelper();
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        modal.ShowDialog<GoToDownloadNewVersionViewModel>(new GoToDownloadNewVersionView(), new GoToDownloadNewVersionViewModel(), null, null);
                                        // Здесь выход и требовать обновления
                                        RequestCloseFinish?.Invoke();
                                    }));
                                    // Returning here leaves _step at 5, while _stepOld, the view
                                    // and the Step notification are not updated.
                                    return;
                                }
                            }

                            // FunVersionCheck returns the firmware images to write, or null. In
                            // the first case WriteFirmware starts without being awaited, so the
                            // setter finishes and shows step 5 while the update runs on a worker
                            // thread.
                            _paramFirmware = GlobalFunctions.FunVersionCheck(deviceInfo);

                            if (_paramFirmware != null)
                            {
                                ProcessDisplayStep4 = Languages.Language.Step_4_UpdateGtp;
                                WriteFirmware();
                            }
                            else ProcessDisplayStep4 = Languages.Language.Step_4_SaveGtpSettings;
                        }
                        catch (Exception e)
                        {
                            // Exceptions from the device queries are only printed; the step change
                            // still completes below.
                            Debug.Print("Error FunVersionCheck: " + e.Message);
                        }
                    }

                    _stepOld = _step;

                    UpdateStepView();
                    OnPropertyChanged(nameof(Step));
                }
            }
        }

        public UserControl CurrentStepView
        {
            get => _currentStepView;
            private set
            {
                _currentStepView = value;
                OnPropertyChanged(nameof(CurrentStepView));
            }
        }
        private UserControl _currentStepView;

        /// <summary>
        /// Steps 1 and 2 can be left without a device. From step 3 onward a connected device is
        /// required, and the message appears instead of advancing. CanExecute stops further moves
        /// at step 6.
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        if (!DeviceIsConnected && Step > 2)
                        {
                            MessageBox.Show(Languages.Language.ConnectGtpViaUsbToContinue, Languages.Language.Attention, MessageBoxButton.OK,
                                MessageBoxImage.Exclamation);
                        }
                        else
                            NextStep();
                    },
                    _ => Step < 6
                    );
            }
        }

        public ICommand PreviousCommand
        {
            get
            {
                // Disabled on step 1, so this command alone never takes Step below 1.
                return new RelayCommand(
                    _ => PreviousStep(),
                    _ => Step > 1
                    );
            }
        }

        /// <summary>
        /// Raised when the user confirms Cancel. RequestCloseFinish is raised by Finish and after
        /// the update-required dialog.
        /// </summary>
        public event Action RequestCloseOk;

        public event Action RequestCloseFinish;

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(
                    _ =>
                    {
                        MessageBoxResult result = MessageBox.Show(Languages.Language.WantCloseSetupWizard,
                            Languages.Language.Attention, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
                        if (result == MessageBoxResult.OK) RequestCloseOk?.Invoke();
                    }
               );
            }
        }

        public ICommand FinishCommand
        {
            get { return new RelayCommand(_ => { RequestCloseFinish?.Invoke(); }); }
        }

        /// <summary>
        /// Creates a fresh view for each step, so a view's own state does not survive leaving and
        /// returning. Any step outside 1 to 6 shows nothing.
        /// </summary>
        private void UpdateStepView()
        {
            switch (Step)
            {
                case 1:
                    CurrentStepView = new Step1_SelectPcnView();
                    break;
                case 2:
                    CurrentStepView = new Step2_AddDeviceView();
                    break;
                case 3:
                    CurrentStepView = new Step3_WiFiView();
                    break;
                    case 4:
                        CurrentStepView = new Step4_CopyIdView();
                        break;

                    case 5:
                    CurrentStepView = new Step5_WriteSettingsView();
                    break;

                case 6:
                    CurrentStepView = new Step6_FinishView();
                    break;
                default:
                    CurrentStepView = null;
                    break;
            }
        }

        /// <summary>
        /// Both go through the Step setter, so its side effects and the view swap run on every
        /// move.
        /// </summary>
        public void NextStep() => Step++;

        public void PreviousStep() => Step--;

        #endregion

        #region SubParts

        /// <summary>
        /// The pictures are set once in the constructor; the setters notify in case they are
        /// replaced later.
        /// </summary>
        public BitmapImage Picture2706
        {
            get => _picture2706;
            set
            {
                _picture2706 = value;
                OnPropertyChanged(nameof(Picture2706));
            }
        }
        private BitmapImage _picture2706;

        public BitmapImage Picture2707
        {
            get => _picture2707;
            set
            {
                _picture2707 = value;
                OnPropertyChanged(nameof(Picture2707));
            }
        }
        private BitmapImage _picture2707;

        public BitmapImage Picture2708
        {
            get => _picture2708;
            set
            {
                _picture2708 = value;
                OnPropertyChanged(nameof(Picture2708));
            }
        }
        private BitmapImage _picture2708;

        public string RadioId
        {
            get => _radioId;
            set
            {
                // Stores the upper-cased text, with null staying null, and raises only CanGoNext.
                _radioId = value?.ToUpper();
                OnPropertyChanged(nameof(CanGoNext));
            }
        }
        private string _radioId;

        public ICommand CopyIdCommand
        {
            get
            {
                // Runs on the dispatcher because the clipboard must be used from the UI thread.
                // Passing true to SetDataObject keeps the ID on the clipboard after the
                // application exits, and failures are only printed to debug output.
                return new RelayCommand(_ =>
                    {
                        try
                        {
                            
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                Clipboard.SetDataObject(DeviceId, true);
                                VisibleIdCopied = "Visible";
                                OnPropertyChanged(nameof(VisibleIdCopied));
                            }));

                        }
                        catch (Exception e)
                        {
                            Debug.Print($"Сopy to buffer error: [{e.Message}]");
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Any exception from ReadIMEI turns into the fixed text below, which is then shown and
        /// copied as if it were the ID.
        /// </summary>
        private string ReadDeviceId()
        {
            try
            {
                return Workspace.Monitor.ReadIMEI();
            }
            catch (Exception e)
            {
                Debug.Print("Error ReadIMEI: " + e.Message);
                return "device is not connected";
            }
        }

        /// <summary>
        /// The images returned by FunVersionCheck; WriteFirmware writes only element 0 on each
        /// pass.
        /// </summary>
        private IList<IConfigurationDto> _paramFirmware;

        /// <summary>
        /// Writes one firmware image on a worker thread, resets the device, and waits up to 200
        /// polls of 100 ms (about 20 s) for DeviceIsConnected to become true. After a reconnect it
        /// checks the version again and calls itself for any further image; otherwise it switches
        /// the status text to saving settings.
        /// </summary>
        private async Task WriteFirmware()
        {
            int iWhile = 0;
            scale = 100;

            await Task.Run(() =>
            {
                try
                {
                    IsUndoAccess = false;
                    ShowProgress = false;
                    VisibleProgressBar = "Visible";
                    OnPropertyChanged(nameof(VisibleProgressBar));

                    byte[] boot = _paramFirmware[0].Buffer;
                    int baseAddress = _paramFirmware[0].BaseAddress;

                    CurrentStepBar = 0;
                    _currentLength = 0;
                    _overall = _paramFirmware[0].Length;
                    // Progress arrives through OnUsbDeviceStep. With _overall set to the image
                    // length and scale at 100, a callback value of half the length shows 50.
                    Workspace.Monitor.Write(baseAddress, boot, OnUsbDeviceStep, 4096, Workspace.Id);

                    ShowProgress = true;
                    // Cleared before the reset, so the loop below ends only on a fresh reconnect
                    // and not on the state from before the reset.
                    DeviceIsConnected = false;

                    Workspace.Monitor.SendResetCommand(Workspace.Id);

                    for (iWhile = 0; iWhile < 200; iWhile++)
                    {
                        if (DeviceIsConnected) break;
                        Thread.Sleep(100);
                    }

                    Debug.Print($"Firmware while i = {iWhile}");
                }
                catch (Exception e)
                {
                    Debug.Print("Error WriteFirmware: " + e.Message);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBox.Show(e.Message, "Error WriteFirmware", MessageBoxButton.OK, MessageBoxImage.Error);
                    }));
                    return;
                }

                IsUndoAccess = true;
                VisibleProgressBar = "Hidden";
                OnPropertyChanged(nameof(VisibleProgressBar));
     
                // Only a reconnect seen within the first 191 polls counts as success. For example,
                // a break at iWhile 120 (about 12 s) continues, while running out at 200 shows the
                // error box.
                if(iWhile > 190)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBox.Show("Oops! Something went wrong???", Languages.Language.Attention, MessageBoxButton.OK, MessageBoxImage.Error);
                    }));
                }
                else
                {
                    // Переподключение после обновления прошивки. Конец процесса?
                    IDeviceInfo deviceInfo = Workspace.Monitor.GetDeviceInfo();

                    _paramFirmware = GlobalFunctions.FunVersionCheck(deviceInfo);
                    // Called without await, so each further image found starts another pass.
                    // Images are written one after another until FunVersionCheck returns null.
                    if (_paramFirmware != null) WriteFirmware(); 
                    else  ProcessDisplayStep4 = Languages.Language.Step_4_SaveGtpSettings;
                }
            });
        }

        #endregion



        #region ProgressBar


        /// <summary>
        /// False while data is being written or read, and set to true once the device is reset;
        /// both write routines set it.
        /// </summary>
        public bool ShowProgress
        {
            get
            {
                return _showProgress;
            }
            set
            {
                _showProgress = value;
                OnPropertyChanged(nameof(ShowProgress));
            }
        }
        private bool _showProgress;

        // Текущее значение временной линии - ProgressBar_SubPart_2
        public double CurrentStepBar
        {
            get => currentStepBar;
            set
            {
                if (currentStepBar != value)
                {
                    currentStepBar = value;
                    OnPropertyChanged(nameof(CurrentStepBar));
                }
            }
        }
        private double currentStepBar;

        private double _currentLength;

        private double _overall;

        private double scale;
        /// <summary>
        /// Maps a callback value onto the bar as ((value + _currentLength) / _overall) * scale. For
        /// the configuration write, scale is 50 and _currentLength moves from 0 to the struct size
        /// for the read-back. With a size of 1000, a value of 500 gives 25 while writing and 75
        /// while reading.
        /// </summary>
        private void OnUsbDeviceStep(int percent)
        {
            double step = ((percent + _currentLength) / _overall) * scale;
            CurrentStepBar = step;
        }


        #endregion

        #region Запись конфигурации
        
        /// <summary>
        /// Serialises CnfgClon, stamps the length and checksum, writes it at address 0, reads it
        /// back to compare, then resets the device and waits up to 50 polls of 100 ms for a
        /// reconnect. Message boxes inside Task.Run go through the dispatcher, while those after
        /// the await run on the calling context. Success moves Step to 6.
        /// </summary>
        public ICommand WriteMainConfig
        {
            get
            {
                return new RelayCommand(async _ =>
                    {
                        bool errWr = false;
                        bool errEx = false;

                        int iWhile = 0;
                        scale = 50;

                        await Task.Run(() =>
                        {
                            IsUndoAccess = false;
                            ShowProgress = false;

                            VisibleProgressBar = "Visible";
                            OnPropertyChanged(nameof(VisibleProgressBar));

                            try
                            {
                                CurrentStepBar = 0;
                                _currentLength = 0;

                                int lenCnfgClon = Marshal.SizeOf(typeof(Granat2Configuration));
                                _overall = lenCnfgClon;

                                byte[] tmp = CnfgClon.StructToByteArray();

                                // Копируем длину в новый буфер 
                                byte[] lenByte = BitConverter.GetBytes(tmp.Length);
                                // Bytes 4-7 receive the buffer length in BitConverter's byte
                                // order, so the checksum computed next covers the length as well.
                                tmp[4] = lenByte[0];
                                tmp[5] = lenByte[1];
                                tmp[6] = lenByte[2];
                                tmp[7] = lenByte[3];

                                // Вычисляем CRC, начиная с 4-го индекса
                                var crc = new Crc32();
                                // The CRC covers everything from index 4 to the end, that is the
                                // length field plus the data, and is stored in bytes 0-3. A
                                // 1000-byte buffer hashes bytes 4 to 999, which is 996 bytes.
                                var crcBuff = crc.fast_crc32(tmp, 4, tmp.Length - 4);

                                // Копируем CRC в начало массива tmp
                                Array.Copy(BitConverter.GetBytes(crcBuff), 0, tmp, 0, 4);

                                Workspace.Monitor.Write(0, tmp, OnUsbDeviceStep, 4096, Workspace.Id);

                                // The write half is done: the bar is set to 50, and _currentLength
                                // moves to the full size so that read-back progress adds to it.
                                CurrentStepBar = 50;
                                _currentLength = lenCnfgClon;

                                byte[] rmp = Workspace.Monitor.Read(0, lenCnfgClon, OnUsbDeviceStep, Workspace.Id);

                                // Every differing byte is logged and sets errWr; the loop does not
                                // stop at the first mismatch.
                                for (int j = 0; j < tmp.Length; j++)
                                {
                                    if (tmp[j] != rmp[j])
                                    {
                                        errWr = true;
                                        Debug.Print($"Err ind[{j}] 0x{tmp[j]:X2} - 0x{rmp[j]:X2}");

                                    }
                                }

                                ShowProgress = true;
                                DeviceIsConnected = false;

                                // A mismatch skips the reset, so unless DeviceIsConnected becomes
                                // true by other means the loop runs all 50 polls and both the CRC
                                // and the failure messages appear.
                                if(!errWr) Workspace.Monitor.SendResetCommand(Workspace.Id);

                                for (iWhile = 0; iWhile < 50; iWhile++)
                                {
                                    if (DeviceIsConnected) break;
                                    Thread.Sleep(100);
                                }

                                Debug.Print($"Config while i = {iWhile}");
                            }
                            catch (Exception e)
                            {
                                Debug.Print("Error WriteMainConfig: " + e.Message);
                                errEx = true;
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    MessageBox.Show(e.Message, "Error WriteMainConfig", MessageBoxButton.OK, MessageBoxImage.Error);
                                }));
                            }

                            // Runs after success and after a caught exception alike, so undo
                            // access and the progress bar are restored either way.
                            IsUndoAccess = true;
                            VisibleProgressBar = "Hidden";
                            OnPropertyChanged(nameof(VisibleProgressBar));
                        });

                        if (errWr)
                        {
                            MessageBox.Show("Error CRC ???", Languages.Language.Attention, MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                        // iWhile reaches 50 when no reconnect is seen, and a break at 49 also
                        // counts as failure. After a caught exception iWhile can still be small,
                        // so only the error box from the catch appears. Step 6 is reached only
                        // with an in-time reconnect and neither mismatches nor exceptions.
                        if (iWhile > 48)
                        {
                            MessageBox.Show("Oops! Something went wrong???", Languages.Language.Attention, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else if(!errWr && !errEx) 
                            Step = 6;
                    }
                );
            }

        }

        /// <summary>
        /// Cleared at the start of both write routines and set again when they finish.
        /// </summary>
        public virtual bool IsUndoAccess
        {
            get
            {
                return _isUndoAccess;
            }
            set
            {
                _isUndoAccess = value;
                OnPropertyChanged(nameof(IsUndoAccess));
            }
        }
        private bool _isUndoAccess = true;

        #endregion
 
        #region WiFi
        /// <summary>
        /// Validation for IDataErrorInfo: returns an error text for the named property, or null
        /// when the value is valid. For RadioId, reading it also sets CanGoNext, IsIdentifierValid
        /// and _deviceType as side effects.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;
                if (columnName == "RadioId")
                {
                  
                    // A null ID, such as after AddDevice clears it, gives no error and leaves the
                    // flags untouched.
                    if (_radioId == null)
                        return null;

                    // Текст ошибки показывается только, когда введен не Busy ID
                    CanGoNext = false;
                    OnPropertyChanged(nameof(CanGoNext));
                    IsIdentifierValid = false;
                    OnPropertyChanged(nameof(IsIdentifierValid));

                    // The length is checked after removing spaces, so "0000 0202 0000 1234" passes
                    // with 16 digits. With 15 or 17 digits, only the part of the prompt text
                    // before its first '(' is returned.
                    string idd = _radioId.Replace(" ", "").ToUpper();

                    if (idd.Length != 16)
                    {
                        string[] ss = Languages.Language.EnterRadioDeviceId.Split('(');
                        return ss[0];
                    }

                    // Same field layout as in AddDevice; a non-hex digit makes Convert throw
                    // FormatException from here.
                    ushort codec_id = Convert.ToUInt16(idd.Substring(0, 4), 16);
                    byte type = Convert.ToByte(idd.Substring(4, 2), 16);
                    byte io = Convert.ToByte(idd.Substring(6, 2), 16);
                    uint number = Convert.ToUInt32(idd.Substring(8, 8), 16);

                    ushort comms_type = (ushort)((type << 8) | io);

                    // Known codes set the type name, and "FFFF" is accepted with an empty name.
                    // Any other code returns the not-recognised message with both flags still
                    // false.
                    switch (comms_type.ToString("X4")) // used 2 bytes - type + subType
                    {
                        case "0002":
                            _deviceType = "GT Keypad";
                            result = null;
                            break;
                        case "0102":
                            _deviceType = "GT RPT";
                            result = null;
                            break;
                        case "0202":
                            _deviceType = "GT MC";
                            result = null;
                            break;
                        case "0302":
                            _deviceType = "GT PIR\\CRT";
                            result = null;
                            break;
                        case "0402":
                            _deviceType = "GT KeyControl";
                            result = null;
                            break;
                        case "0502":
                            _deviceType = "GT PGB";
                            result = null;
                            break;
                        case "0607":
                            _deviceType = "GT Smoke";
                            result = null;
                            break;
                        case "0702":
                            _deviceType = "GT Flood";
                            result = null;
                            break;
                        case "0902":
                            _deviceType = "GT MC+";
                            result = null;
                            break;
                        case "0003":
                            _deviceType = "GT Relay";
                            result = null;
                            break;
                        case "0005":
                            _deviceType = "GT Siren";
                            result = null;
                            break;
                        case "0A02":
                            _deviceType = "GT AlarmButton";
                            result = null;
                            break;
                        case "0B02":
                            _deviceType = "GT Button";
                            result = null;
                            break;
                        case "0C02":
                            _deviceType = "GT Doorkey";
                            result = null;
                            break;
                        case "FFFF":
                            _deviceType = "";
                            result = null;
                            break;
                        default:
                            return Languages.Language.WirelessDeviceTypeNotRecognized;
                    }

                    // Unlike AddDevice, this scans every slot, so an ID already stored anywhere,
                    // including devices added earlier in this session, is reported as existing.
                    for (int j = 0; j < Granat2Configuration.EquipmentCount; j++)
                    {
                        if (CnfgClon.Equipment[j].w_id == 0xffffffff) continue;
                        if (CnfgClon.Equipment[j].w_id == number)
                        {
                            return Languages.Language.DevIdExists;
                        }
                    }

                    // The top four bits of the codec id select checking: 0 turns it off, and any
                    // other value must equal the 4-bit result of Bits60In4Out. For example, codec
                    // 0x1234 gives 1, which must match the checksum of the packed bytes.
                    byte crcControl = (byte)(codec_id >> 12);

                    if (crcControl == 0) result = null;
                    else
                    {
                        // Packs the ID into 8 bytes: the device number in bytes 0-3 from low to
                        // high, then io, type, and the codec id's low and high bytes in bytes 4-7.
                        byte[] crc60 = new byte[8];
                        crc60[7] = (byte)(codec_id >> 8);
                        crc60[6] = (byte)(codec_id & 0xff);
                        crc60[5] = (byte)(type & 0xff);
                        crc60[4] = (byte)(io & 0xff);

                        crc60[3] = (byte)(number >> 24);
                        crc60[2] = (byte)(number >> 16);
                        crc60[1] = (byte)(number >> 8);
                        crc60[0] = (byte)(number & 0xff);

                        var takeControl = CrcHelper.Bits60In4Out(crc60);
                        if (crcControl != takeControl) return Languages.Language.ErrorCrc;
                    }

                    // Reached only after every check passes. DeviceTypeDescription is refreshed
                    // because it depends on IsIdentifierValid.
                    CanGoNext = true;
                    OnPropertyChanged(nameof(CanGoNext));
                    IsIdentifierValid = true;
                    OnPropertyChanged(nameof(IsIdentifierValid));
                    OnPropertyChanged(nameof(DeviceTypeDescription));
                }

                if (columnName == "WifiPassword")
                {
                    // An empty password passes; one to five characters return the range message
                    // formatted with 6 and 32.
                    if (WifiPassword.Length < 6 && WifiPassword.Length != 0) result = string.Format(Languages.Language.MaximumNumberCharactersRange, 6, 32);
                }

                return result;
            }
        }

        /// <summary>
        /// Passes an empty name, which matches neither branch, so the object-level error is null.
        /// </summary>
        public string Error => this[""];

        public bool SwitchEye
        {
            get
            {
                return _switchEye;
            }
            set
            {
                _switchEye = value;
                // Raising PropertyChanged with a null name tells WPF that every property changed,
                // so all bindings on this view model refresh.
                OnPropertyChanged(null);
            }
        }

        private bool _switchEye = false;

        public bool Enabled
        {
            get
            {
                // Any positive lan_wifi_mode reads as enabled. The setter writes only 0 or 1 and
                // also refreshes the two derived visibility strings.
                return CnfgClon.Wifi.lan_wifi_mode > 0;
            }
            set
            {
                if (value)
                {
                    CnfgClon.Wifi.lan_wifi_mode = 1;
                }
                else
                {
                    CnfgClon.Wifi.lan_wifi_mode = 0;
                }

                OnPropertyChanged(nameof(Enabled));
                OnPropertyChanged(nameof(EnableOn));
                OnPropertyChanged(nameof(EnableOff));
            }
        }
        public string EnableOn => Enabled ? "Visible" : "Collapsed";

        public string EnableOff => Enabled ? "Collapsed" : "Visible";

        public string WifiAPN
        {
            get
            {
                // Reads CnfgClon.Wifi.APN directly and turns a null field into an empty string.
                return CnfgClon.Wifi.APN ?? string.Empty;
            }
            set
            {
                CnfgClon.Wifi.APN = value;
                OnPropertyChanged("IsChangedWifiAPN");
            }
        }

        public string WifiPassword
        {
            get
            {
                // A null password field reads as an empty string, which lets the length check in
                // the indexer run without a null test.
                return CnfgClon.Wifi.Password ?? string.Empty;
            }
            set
            {
                CnfgClon.Wifi.Password = value;
                OnPropertyChanged(nameof(WifiPassword));
            }
        }

        #endregion
    }
}
