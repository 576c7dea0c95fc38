/*
 * Binds the central-panel settings of a Lun29C configuration to a data-bound view. Each setting
 * reads and writes ConfigProxy.Configuration, has an Original twin read from the model's original
 * configuration proxy, and has an IsChanged flag comparing the two, which every setter refreshes
 * through OnPropertyChanged. Coded settings are shown as strings through small key-to-text
 * dictionaries, and setters turn the chosen string back into its key with KeyByValue. The
 * TypeCentral setter rewrites several dependent fields, and many visibility properties are derived
 * from that same SJumpers code. Names are stored as 40-byte big-endian UTF-16 buffers, alarm
 * buttons as inverted bits, and the installer code as packed decimal nibbles that the validation
 * indexer writes and Update decodes back.
 */
using System;
using System.Collections.Generic;
using NorbeRex.Lun29C.Model;
using NorbeRex.Lun29C.Model.LocationOnEeprom;
using NorbeRex.SharedResources.Converters;
using NorbeRex.SharedResources.Extensions;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Languages;

namespace NorbeRex.Lun29C.ViewModel
{
    /// <summary>
    /// Implements IDataErrorInfo, so the binding layer asks the string indexer for error text per
    /// property. That lookup is also the only place where the typed installer code is encoded and
    /// written into the configuration.
    /// </summary>
    public class CentralViewModel : Lun29CViewModelBase, System.ComponentModel.IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// Maps stored SJumpers codes to panel type names. The keys are 0 to 4 and then 32, so they
        /// are not contiguous. A code outside this set makes the TypeCentral getter return null,
        /// because TryGetValue writes the default value into its out argument on a miss.
        /// </summary>
        private Dictionary<int, string> _typeCentral;
        /// <summary>
        /// Maps PESystem_AB codes 0 and 1 to the text shown for the groups in use.
        /// </summary>
        private Dictionary<int, string> _useGroup;
        /// <summary>
        /// Maps DialMode codes 0 and 1 to localized mode names. Code 1 is the value the Mode9с
        /// setter uses to reconfigure the first three zones.
        /// </summary>
        private Dictionary<int, string> _mode9с;
        /// <summary>
        /// Maps DialProtocol codes 0 and 1 to the message format names.
        /// </summary>
        private Dictionary<int, string> _protocol9с;
        /// <summary>
        /// Uses byte keys so that KeyByValue returns a byte that is stored straight into
        /// durationKissOff without a cast. It is exposed through DurationKissOffDictionary and can
        /// be replaced from outside.
        /// </summary>
        private Dictionary<byte, string> _durationKissOffDictionary;

        /// <summary>
        /// The key is the stored AddrDsc value and the text is one more. For example, AddrDsc 3 is
        /// shown as "4", and choosing "8" stores 7.
        /// </summary>
        private Dictionary<int, string> _deviceAddress;

        /// <summary>
        /// Holds the installer code exactly as typed. The InstCode setter only updates this text;
        /// the configuration receives the encoded value later, when validation calls AddInstCode
        /// for "InstCode".
        /// </summary>
        private string _installerСode;

        #endregion

        #region Properties

        /// <summary>
        /// The as-cast yields null when the model is some other BaseLun29CConfigurationProxy
        /// subtype. Several getters and setters guard against that, but many accessors below
        /// dereference it directly.
        /// </summary>
        private Lun29CConfigurationProxy ConfigProxy
        {
            get { return _model as Lun29CConfigurationProxy; }
        }

        /// <summary>
        /// Fetched from the model on every access. Every Original* property and IsChanged* flag
        /// reads it, so the change flags always compare against whatever the model currently
        /// reports as original.
        /// </summary>
        private Lun29CConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy; }
        }

        #endregion



        /// <summary>
        /// Builds the fixed code-to-text tables and the lists the view offers for selection, then
        /// asks the model to clone its central data. The callback is stored for later use: reading
        /// TypeCentral or Mode9с runs it in the background.
        /// </summary>
        public CentralViewModel(BaseLun29CConfigurationProxy model, System.Func<string> onChangedCentral)
            : base(model)
        {
            // Stored before anything else, so GetChangedCentral can see it the first time a bound
            // getter runs.
            OnChangedCentral = onChangedCentral;

            _typeCentral = new Dictionary<int, string>()
                               {{0, "DSC (internal bus)"},
                               {1, "Digiplex Paradox (internal bus)"},
                               {2, "Spectra Paradox (internal bus)"},
                               {3, "Satel (internal bus)"},
                               {4, "Paradox Esprit 738"},
                               {32, "Any by wired Phone-line"}};

            // The list holds only the display strings. The setters must map the chosen string back
            // to its numeric code through KeyByValue, so list texts and dictionary values have to
            // stay identical.
            TypeCentralList = new List<string>(_typeCentral.Values);

            _useGroup = new Dictionary<int, string>()
                            {{0, "System A"},
                               {1, "System A + System B"}};

            UseGroupList = new List<string>(_useGroup.Values);

            _mode9с = new Dictionary<int, string>()
                          {{0, Language.Intrusion},
                          {1, Language.Fire}};

            Mode9сList = new List<string>(_mode9с.Values);

            _protocol9с = new Dictionary<int, string>()
                              {{0, Language.Pulse},
                              {1, "Contact ID"}};

            Protocol9сList = new List<string>(_protocol9с.Values);

            _deviceAddress = new Dictionary<int, string>()
                                 {{0, "1"},
                                 {1, "2"},
                                 {2, "3"},
                                 {3, "4"},
                                 {4, "5"},
                                 {5, "6"},
                                 {6, "7"},
                                 {7, "8"}};

            DeviceAddressList = new List<string>(_deviceAddress.Values);


            // The four entries cover stored codes 0 to 3. A stored 0xFF is folded to 0 by the
            // getters, so it shows as "1 sec".
            _durationKissOffDictionary = new Dictionary<byte, string>()
                                             {{0, "1 sec"},
                                             {1, "2 sec"},
                                             {2, "3 sec"},
                                             {3, "4 sec"}};

            DurationKissOffList = new List<string>(_durationKissOffDictionary.Values);


            // Starts empty; the text reflects the stored installer code only after Update has
            // decoded it.
            _installerСode = string.Empty;

            // The model is asked to clone its central data once, at the end of construction, after
            // all lookup tables exist.
            _model.CloneCentral();
        }

        /// <summary>
        /// Runs the external callback without blocking the UI thread that is reading a property. It
        /// is called from the TypeCentral and Mode9с getters.
        /// </summary>
        private void GetChangedCentral()
        {
            // With no callback registered, reading those properties only raises their
            // notifications.
            if (OnChangedCentral == null)
                return;

            // Fire-and-forget: the returned task and its string result are not observed, so the
            // caller neither waits for the callback nor sees its result or any exception it
            // throws.
            Task<string>.Factory.StartNew(() => OnChangedCentral());
        }

        /// <summary>
        /// Supplied by the owner through the constructor and may be replaced at any time. Because
        /// it runs on a pool thread, it must not touch UI objects directly.
        /// </summary>
        public System.Func<string> OnChangedCentral { get; set; }


        /// <summary>
        /// Центральная панель
        /// Список типов ЦПСОП
        /// </summary>
        public List<string> TypeCentralList { get; set; }


        // Тип ЦПСОП
        // J3 J4 (SJumpers)
        public string TypeCentral
        {
            // Each read also queues the OnChangedCentral callback and raises notifications for six
            // properties derived from SJumpers, so a view refreshing the panel type also refreshes
            // the dependent visibility and test text.
            get
            {
                string name = string.Empty;
                // When ConfigProxy is null, name stays empty. Otherwise an unknown code turns it
                // into null through TryGetValue.
                if (ConfigProxy != null)
                {
                    _typeCentral.TryGetValue(ConfigProxy.Configuration.SJumpers, out name);
                }

                GetChangedCentral();

                // These six properties read SJumpers, so they are refreshed here in the getter
                // rather than in the setter.
                OnPropertyChanged("VisiblePhoneLine");
                OnPropertyChanged("VisibleUsedGroups");
                OnPropertyChanged("VisibleStartDisarming");
                OnPropertyChanged("DialSwitchTestText");
                OnPropertyChanged("VisibleCentralTestPeriod");
                OnPropertyChanged("VisibleCentralDurationKissOff");
                
                return name;
            }

            // Writes the new panel type, then brings dependent settings into line with it: PGM
            // numbers, LED group masks, PGM schedules and outputs, dial mode with its zone lines,
            // output types and the dial wait. Afterwards it raises notifications for the
            // properties affected by the type change.
            set 
            {
                // индекс по величине вводом строки
                int value_J3J4 = _typeCentral.KeyByValue(value);

                // When ConfigProxy is null, none of the cascade runs, but the notifications at the
                // end are still raised.
                if (ConfigProxy != null)
                {
                    Lun29CConfiguration cfgProxy = ConfigProxy.Configuration;

                    // запись типа ЦП
                    cfgProxy.SJumpers = (byte)value_J3J4;

                    // Defaults 8 and 9 also apply to type 4, which has no case of its own. The
                    // pairs are type 0 → 8/9, 1 → 2/3, 2 → 5/6, 3 → 16/17 and 32 → 0/1.
                    int num1 = 8;
                    int num2 = 9;
                    switch (value_J3J4)
                    {
                        case 0:
                            num1 = 8;
                            num2 = 9;
                            break;
                        case 1:
                            num1 = 2;
                            num2 = 3;
                            break;
                        case 2:
                            num1 = 5;
                            num2 = 6;
                            break;
                        case 3:
                            num1 = 16;
                            num2 = 17;
                            break;
                        case 32:
                            num1 = 0;
                            num2 = 1;
                            break;
                    }
                    // Only the first two mainNumPM entries are rewritten; the rest keep their
                    // previous values.
                    cfgProxy.mainNumPM[0] = (byte)num1;
                    cfgProxy.mainNumPM[1] = (byte)num2;

                    // Type 0 keeps its LED group masks untouched. Type 2 keeps only the low two
                    // bits and every other type the low four. For example, 0x3E becomes 0x02 under
                    // type 2 and 0x0E under type 1.
                    if (value_J3J4 > 0)
                    {
                        int rez = (value_J3J4 == 2) ? 3 : 15;
                        cfgProxy.pgmLedGroups[0] &= (uint)rez;
                        cfgProxy.pgmLedGroups[1] &= (uint)rez;
                    }


                    // Clears five on and five off PGM entries and all PGM output bits, so no
                    // schedule from the previous type survives the change.
                    for (int cnt = 0; cnt < 5; cnt++)
                    {
                        cfgProxy.PSpgmOn[cnt] = 0;
                        cfgProxy.PSpgmOff[cnt] = 0;
                    }

                    cfgProxy.OutsPGM = 0x00;

                    // Any type below 32 cannot keep dial mode 1. In that case the mode is reset to
                    // 0 and the first three zones are set exactly as the Mode9с setter does for
                    // mode 0.
                    if (value_J3J4 < 32)
                    {
                        if (cfgProxy.DialMode == 1)
                        {
                            cfgProxy.DialMode = 0;
                            cfgProxy.Zones[0].Line.Type = (byte)LineType.No;
                            cfgProxy.Zones[1].Line.Type = (byte)LineType.No;
                            cfgProxy.Zones[2].Line.Type = (byte)LineType.No;
                            // Zone numbers 253, 254 and 255 are the same values that the Mode9с
                            // setter writes for mode 0.
                            cfgProxy.mainNumZone[0] = 253;
                            cfgProxy.mainNumZone[1] = 254;
                            cfgProxy.mainNumZone[2] = 255;
                            // CalcZoneLevels reads each zone's line type, so it has to run after
                            // the types above have been written.
                            CalcZoneLevels(0);
                            CalcZoneLevels(1);
                            CalcZoneLevels(2);
                        }
                    }

                    byte outType1 = cfgProxy.Outs[0].Type;
                    byte outType2 = cfgProxy.Outs[1].Type;
                    // For types below 32, output types 3 and 4 fall back to 0. Outputs of any
                    // other type are left as they are, and type 32 keeps them all.
                    if (value_J3J4 < 32)
                    {
                        if (outType1 == 3 || outType1 == 4)
                            cfgProxy.Outs[0].Type = 0;
                        
                        if (outType2 == 3 || outType2 == 4)
                            cfgProxy.Outs[1].Type = 0;
                    }

                    // Wait Dialing 
                    byte wDialing = cfgProxy.DialWaitDialing;
                    // Type 32 gets a wait of 7 and every other type gets 8. The value 8 is also
                    // the lower bound that the validation indexer demands for type 4.
                    cfgProxy.DialWaitDialing = (value_J3J4 == 32) ? (byte)7 : (byte)8;

                    // RaiseUpdated is called only when the wait value actually changed, for
                    // example when moving between type 32 and any other type.
                    if (wDialing != cfgProxy.DialWaitDialing)
                        RaiseUpdated();
                }

                // Mode9с and IsChangedMode9с are notified because the DialMode reset above may
                // have changed them.
                OnPropertyChanged("IsChangedTypeCentral");
                OnPropertyChanged("IsDsc");
                OnPropertyChanged("Mode9с");
                OnPropertyChanged("IsChangedMode9с");
                OnPropertyChanged("EnableDialMode");
            }
        }

        /// <summary>
        /// Decodes the SJumpers of the original configuration the same way as the TypeCentral
        /// getter. It returns empty when there is no original and null for an unknown code.
        /// </summary>
        public string OriginalTypeCentral
        {
            get
            {
                string name = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    _typeCentral.TryGetValue(ConfigProxyOrig.Configuration.SJumpers, out name);
                }
                return name;
            }
        }

        /// <summary>
        /// Compares display strings rather than codes. Reading TypeCentral here also queues the
        /// callback and raises its six notifications.
        /// </summary>
        public bool IsChangedTypeCentral
        {
            get
            {
                return !TypeCentral.Equals(OriginalTypeCentral);
            }
        }



        // Стартов
        public string VisibleStartDisarming
        {
            // Only the DSC type (code 0) shows the start-disarm control; the value is "Hidden" for
            // every other type.
            get
            {
                return ConfigProxy.Configuration.SJumpers == 0 ? "Visible" : "Hidden";
            }
        }

        public bool StartDisarm
        {
            // The stored flag is inverted: entryDelayZoneOn 0 reads as true.
            get 
            {
                // JP7_A неважного типа
                return ConfigProxy.Configuration.entryDelayZoneOn == 0;
            }
            // Writes 0 for true and 1 for false, so any other value previously stored is replaced.
            set
            {
                // JP7_A неважного типа
                ConfigProxy.Configuration.entryDelayZoneOn = (byte)(value ? 0 : 1);
                OnPropertyChanged("IsChangedStartDisarm");
            }
        }

        /// <summary>
        /// Reads false when there is no original configuration, so a true working value then counts
        /// as changed.
        /// </summary>
        public bool OriginalStartDisarm
        {
            get
            {
                return (ConfigProxyOrig != null) &&
                       (ConfigProxyOrig.Configuration.entryDelayZoneOn == 0);
            }
        }

        public bool IsChangedStartDisarm
        {
            get
            {
                return !OriginalStartDisarm.Equals(StartDisarm);
            }
        }



        // Системы
        public string VisibleUsedGroups
        {
            // The used-groups control appears only for type 4, "Paradox Esprit 738"; for all other
            // types it is "Hidden".
            get
            {
                return ConfigProxy.Configuration.SJumpers == 4 ? "Visible" : "Hidden";
            }
        }

        /// <summary>
        /// Центральная панель
        /// Список систем
        /// </summary>
        public List<string> UseGroupList { get; set; }


        // Используемые группы
        // J1_A  J2_A (PESystem_AB)
        public string UseGroup
        {
            // Returns empty without a proxy and null for a stored PESystem_AB code other than 0 or
            // 1.
            get
            {
                string name = string.Empty;
                if (ConfigProxy != null)
                {
                    _useGroup.TryGetValue(ConfigProxy.Configuration.PESystem_AB, out name);
                }
                return name;
            }

            // Converts the chosen text back to its code and writes it as PESystem_AB when a proxy
            // exists. The change flag is raised either way.
            set
            {
                int value_J1J2_A = _useGroup.KeyByValue(value);

                if (ConfigProxy != null)
                {
                    ConfigProxy.Configuration.PESystem_AB = (byte)value_J1J2_A;
                }

                OnPropertyChanged("IsChangedUseGroup");
            }
        }

        public string OriginalUseGroup
        {
            get
            {
                string name = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    _useGroup.TryGetValue(ConfigProxyOrig.Configuration.PESystem_AB, out name);
                }
                return name;
            }
        }

        public bool IsChangedUseGroup
        {
            get
            {
                // Guards against the null text that an unknown code produces and reports no change
                // in that case.
                if (UseGroup == null || OriginalUseGroup == null)
                    return false;

                return !UseGroup.Equals(OriginalUseGroup);
            }
        }


        // Наименование объекта, передающее в SMS
        public string ObjectNameSMS
        {
            // Decodes the 40-byte panelName buffer as big-endian UTF-16 and stops at the first
            // zero character, scanning at most 20 characters.
            get
            {
                byte[] txt = ConfigProxy.Configuration.panelName;

                char[] Chars = Encoding.BigEndianUnicode.GetChars(txt);
                int i = 0;
                // For example, bytes 00 41 00 42 00 00 stop the scan at i = 2, and the next step
                // returns 4 bytes as "AB". A buffer with no zero in its first 20 characters yields
                // all 40 bytes.
                for (i = 0; i < 20; i++)
                    if (Chars[i] == 0)
                        break;
                // A zero in the first character means no name, so the getter returns an empty
                // string.
                if (i > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(txt, 0, i * 2);
                }
                else
                    return string.Empty;
            }
            // Encodes the text as big-endian UTF-16 and stores it in a freshly zeroed 40-byte
            // buffer, so the unused tail acts as the terminator the getter looks for.
            set
            {
                byte[] txt = Encoding.BigEndianUnicode.GetBytes(value);
                // Only text that fits in 40 bytes (20 UTF-16 units) is stored. A 21-character name
                // produces 42 bytes and leaves the old buffer in place, although the change notice
                // is still raised.
                if (txt.Length < 41)
                {
                    ConfigProxy.Configuration.panelName = new byte[40];
                    Array.Copy(txt, 0, ConfigProxy.Configuration.panelName, 0, txt.Length);
                }
                OnPropertyChanged("IsChangedObjectNameSMS");
            }
        }

        /// <summary>
        /// Same decoding as ObjectNameSMS, applied to the original configuration's panelName.
        /// </summary>
        public string OriginalObjectNameSMS
        {
            get
            {
                byte[] txt = ConfigProxyOrig.Configuration.panelName;

                char[] Chars = Encoding.BigEndianUnicode.GetChars(txt);
                int i = 0;
                for (i = 0; i < 20; i++)
                    if (Chars[i] == 0)
                        break;
                if (i > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(txt, 0, i * 2);
                }
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Compares the decoded strings, so text after the first zero character never affects the
        /// result.
        /// </summary>
        public bool IsChangedObjectNameSMS
        {
            get
            {
                return !ObjectNameSMS.Equals(OriginalObjectNameSMS);
            }
        }



        // телефонные линии
        public string VisiblePhoneLineIntrusion
        {
            // Visible for type 32 while dial mode is 0, and for type 4 regardless of mode. Type 32
            // in dial mode 1 and all other types collapse it. The Mode9с getter raises its
            // notification.
            get
            {
                var cfgProxy = ConfigProxy.Configuration;
                return (((cfgProxy.SJumpers == 32) && (cfgProxy.DialMode == 0)) || (cfgProxy.SJumpers == 4))?"Visible":"Collapsed";
            }
        }

        /// <summary>
        /// Visible for panel types 32 and 4 and collapsed for every other type.
        /// </summary>
        public string VisiblePhoneLine
        {
            get
            {
                var cfgProxy = ConfigProxy.Configuration;
                switch (cfgProxy.SJumpers)
                {
                    case 32:
                    case 4:
                        return "Visible";
                }
                return "Collapsed";
            }
        }

        /// <summary>
        /// Dial mode can be edited for every type except 4.
        /// </summary>
        public bool EnableDialMode
        {
            get
            {
                var cfgProxy = ConfigProxy.Configuration;
                return cfgProxy.SJumpers != 4;
            }
        }

        /// <summary>
        /// Assigns the three level thresholds of one zone according to its current line type:
        /// NormalOpen gets {0, 3700, 64694}, the three EOL variants share {0, 1800, 2200}, and any
        /// other type gets {1487, 2189, 2891}. The zone index is 0-based, and the type must be
        /// written before this call.
        /// </summary>
        void CalcZoneLevels(int nZone)
        {
            // The stored byte is reinterpreted as the Model.Enums.LineType enumeration, so the
            // numeric values of the two must line up for the cases below to match.
            var line = (Model.Enums.LineType)ConfigProxy.Configuration.Zones[nZone].Line.Type;

            switch (line)
            {
                case Model.Enums.LineType.NormalOpen:
                    ConfigProxy.Configuration.Zones[nZone].Line.Level = (new ushort[] { 0, 3700, 64694 });
                    break;
                case Model.Enums.LineType.EOL_NO:
                    ConfigProxy.Configuration.Zones[nZone].Line.Level = (new ushort[] { 0, 1800, 2200 });
                    break;
                case Model.Enums.LineType.EOL_NC:
                    ConfigProxy.Configuration.Zones[nZone].Line.Level = (new ushort[] { 0, 1800, 2200 });
                    break;
                case Model.Enums.LineType.EOL_NO_NC:
                    ConfigProxy.Configuration.Zones[nZone].Line.Level = (new ushort[] { 0, 1800, 2200 });
                    break;
                // Covers every line type not listed, including the types the mode setters assign
                // to the first three zones.
                default:
                    ConfigProxy.Configuration.Zones[nZone].Line.Level = (new ushort[] { 1487, 2189, 2891 });
                    break;
            }
        }

        #region 9S

        /// <summary>
        /// 9S
        /// Список значений параметра режима работы
        /// </summary>
        public List<string> Mode9сList { get; set; }


        // Режим работы
        public string Mode9с
        {
            // Besides decoding DialMode, each read with a proxy queues the OnChangedCentral
            // callback and refreshes VisiblePhoneLineIntrusion, which depends on the dial mode.
            get
            {
                string name = string.Empty;
                if (ConfigProxy != null)
                {
                    _mode9с.TryGetValue(ConfigProxy.Configuration.DialMode, out name);

                    GetChangedCentral();
                    OnPropertyChanged("VisiblePhoneLineIntrusion");
                }
                return name;
            }

            // Writes the dial mode and rewrites the line type and zone number of the first three
            // zones to match, then recomputes their level thresholds.
            set
            {
                int value_mode9c = _mode9с.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    var cfgProxy = ConfigProxy.Configuration;
                    cfgProxy.DialMode = (byte)value_mode9c;
                    // In mode 1, zones 0 and 1 become NormalNo lines, zone 2 gets type 0, and the
                    // three zones are numbered 0, 1 and 2.
                    if (value_mode9c == 1)
                    {
                        cfgProxy.Zones[0].Line.Type = (byte)LineType.NormalNo;
                        cfgProxy.Zones[1].Line.Type = (byte)LineType.NormalNo;
                        cfgProxy.Zones[2].Line.Type = 0;
                        cfgProxy.mainNumZone[0] = 0;
                        cfgProxy.mainNumZone[1] = 1;
                        cfgProxy.mainNumZone[2] = 2;
                    }
                    else
                    {
                        // Mode 0 sets all three zones to LineType.No with numbers 253 to 255, the
                        // same result the TypeCentral setter produces when it leaves mode 1.
                        cfgProxy.Zones[0].Line.Type = (byte)LineType.No;
                        cfgProxy.Zones[1].Line.Type = (byte)LineType.No;
                        cfgProxy.Zones[2].Line.Type = (byte)LineType.No;
                        cfgProxy.mainNumZone[0] = 253;
                        cfgProxy.mainNumZone[1] = 254;
                        cfgProxy.mainNumZone[2] = 255;
                    }
                    // Runs after the types above are set, because CalcZoneLevels chooses the
                    // thresholds from those types.
                    CalcZoneLevels(0);
                    CalcZoneLevels(1);
                    CalcZoneLevels(2);
                }
                
                OnPropertyChanged("IsChangedMode9с");
            }
        }

        /// <summary>
        /// Decodes DialMode of the original configuration; empty without an original and null for
        /// an unknown code.
        /// </summary>
        public string OriginalMode9с
        {
            get
            {
                string name = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    _mode9с.TryGetValue(ConfigProxyOrig.Configuration.DialMode, out name);
                }
                return name;
            }
        }

        /// <summary>
        /// Reading Mode9с here also queues the callback and refreshes VisiblePhoneLineIntrusion as
        /// a side effect.
        /// </summary>
        public bool IsChangedMode9с
        {
            get
            {
                return !Mode9с.Equals(OriginalMode9с);
            }
        }


        /// <summary>
        /// 9S
        /// Список протоколов
        /// </summary>
        public List<string> Protocol9сList { get; set; }


        // Формат передаваемого сообщения
        public string Protocol9с
        {
            // Decodes DialProtocol: 0 is the pulse format and 1 is Contact ID. Without a proxy the
            // result is empty, and for another code it is null.
            get
            {
                string name = string.Empty;
                if (ConfigProxy != null)
                {
                    _protocol9с.TryGetValue(ConfigProxy.Configuration.DialProtocol, out name);
                }
                return name;
            }

            // Stores the code of the chosen format when a proxy exists; the change flag is
            // notified in any case.
            set
            {
                int value_9с = _protocol9с.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    ConfigProxy.Configuration.DialProtocol = (byte)value_9с;
                }
                OnPropertyChanged("IsChangedProtocol9с");
            }
        }

        public string OriginalProtocol9с
        {
            get
            {
                string name = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    _protocol9с.TryGetValue(ConfigProxyOrig.Configuration.DialProtocol, out name);
                }
                return name;
            }
        }

        public bool IsChangedProtocol9с
        {
            get
            {
                return !Protocol9с.Equals(OriginalProtocol9с);
            }
        }



        /// <summary>
        /// 9S
        /// Handshake Delay
        /// </summary>
        public byte HandshakeDelay
        {
            // Exposes the raw DialHandshakeDelay byte with no conversion or range check in this
            // class.
            get
            {
                return ConfigProxy.Configuration.DialHandshakeDelay;
            }
            set
            {
                ConfigProxy.Configuration.DialHandshakeDelay = value;
                OnPropertyChanged("IsChangedHandshakeDelay");
            }
        }

        public byte OriginalHandshakeDelay
        {
            get { return ConfigProxyOrig.Configuration.DialHandshakeDelay; }
        }

        public bool IsChangedHandshakeDelay
        {
            get
            {
                return !HandshakeDelay.Equals(OriginalHandshakeDelay);
            }
        }


        /// <summary>
        /// 9S
        /// Waiting for Dialing
        /// </summary>
        public byte WaitingDialing
        {
            // Exposes the raw DialWaitDialing byte. The TypeCentral setter also writes this value,
            // and the validation indexer requires 8 to 15 for type 4.
            get
            {
                return ConfigProxy.Configuration.DialWaitDialing;
            }
            // Does not enforce the range itself; out-of-range values are reported only through the
            // IDataErrorInfo indexer.
            set
            {
                ConfigProxy.Configuration.DialWaitDialing = value;
                OnPropertyChanged("IsChangedWaitingDialing");
            }
        }

        public byte OriginalWaitingDialing
        {
            get { return ConfigProxyOrig.Configuration.DialWaitDialing; }
        }

        public bool IsChangedWaitingDialing
        {
            get
            {
                return !WaitingDialing.Equals(OriginalWaitingDialing);
            }
        }



        /// <summary>
        /// Type 32 gets the NoOwnTests text and every other type the ControlPanelTestsMonitoring
        /// text. TypeCentral reads raise its notification.
        /// </summary>
        public string DialSwitchTestText
        {
            get 
            {
                byte val = ConfigProxy.Configuration.SJumpers;
                return (val == 32) ? Language.NoOwnTests : Language.ControlPanelTestsMonitoring; 
            }
        }

        // Контроль авария и снос крышки прибора, при подключении к разъему ввода дискретного установлена перемычка
        public bool DialSwitchTest
        {
            // True only when dialSwitchTest is exactly 1, so any other stored value, such as 0xFF,
            // reads as off.
            get
            {
                return ConfigProxy.Configuration.dialSwitchTest == 1;
            }
            set
            {
                ConfigProxy.Configuration.dialSwitchTest = (byte)(value ? 1 : 0);
                // The flag that tracks a difference from the original is named
                // IsEnableDialSwitchTest, and that is the name raised here.
                OnPropertyChanged("IsEnableDialSwitchTest");
            }
        }

        /// <summary>
        /// False when there is no original configuration.
        /// </summary>
        public bool OriginalDialSwitchTest
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.dialSwitchTest == 1);
            }
        }

        /// <summary>
        /// Despite its name, it tells whether the working value differs from the original.
        /// </summary>
        public bool IsEnableDialSwitchTest
        {
            get { return !OriginalDialSwitchTest.Equals(DialSwitchTest); }
        }

        /// <summary>
        /// Unlike DialSwitchTest, any nonzero byte reads as on; the setter writes only 0 or 1.
        /// </summary>
        public bool DialSwitch24v
        {
            get
            {
                return ConfigProxy.Configuration.dialSwitch24v != 0;
            }
            set
            {
                ConfigProxy.Configuration.dialSwitch24v = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsEnableDialSwitch24v");
            }
        }

        /// <summary>
        /// False when there is no original configuration, so an enabled working value then shows as
        /// different.
        /// </summary>
        public bool OriginalDialSwitch24v
        {
            get
            {
                return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.dialSwitch24v != 0);
            }
        }

        public bool IsEnableDialSwitch24v
        {
            get { return !OriginalDialSwitch24v.Equals(DialSwitch24v); }
        }



        /// <summary>
        /// The test period control is collapsed only for type 32.
        /// </summary>
        public string VisibleCentralTestPeriod
        {
            get
            {
                Lun29CConfiguration cfgProxy = ConfigProxy.Configuration;
                return cfgProxy.SJumpers == 32 ? "Collapsed" : "Visible";
            }
        }


        /// <summary>
        /// The kiss-off duration control is the reverse of the test period: it is visible only for
        /// type 32.
        /// </summary>
        public string VisibleCentralDurationKissOff
        {
            get
            {
                Lun29CConfiguration cfgProxy = ConfigProxy.Configuration;
                return cfgProxy.SJumpers == 32 ? "Visible" : "Collapsed";
            }
        }

        /// <summary>
        /// Stored in seconds and shown in minutes through TimeConverting. It returns 0 when there
        /// is no proxy, although the setter writes without checking.
        /// </summary>
        public uint DialTestTimeout
        {
            get
            {
                return ConfigProxy != null ? TimeConverting.FromSecondsToMinutes(ConfigProxy.Configuration.dialTestTimeout) : 0u;
            }
            set
            {
                ConfigProxy.Configuration.dialTestTimeout = TimeConverting.FromMinutesToSeconds(value);
                OnPropertyChanged("IsChangedDialTestTimeout");
            }
        }
        
        /// <summary>
        /// Compares the raw stored second values, not the converted minutes. It reports no change
        /// when there is no original configuration.
        /// </summary>
        public bool IsChangedDialTestTimeout
        {
            get { return ConfigProxyOrig != null && (!ConfigProxyOrig.Configuration.dialTestTimeout.Equals(ConfigProxy.Configuration.dialTestTimeout)); }
        }


        /// <summary>
        /// Holds the four duration texts in the order of the dictionary's values at construction;
        /// the list is not rebuilt if DurationKissOffDictionary is replaced later.
        /// </summary>
        public List<string> DurationKissOffList { get; set; }

        public Dictionary<byte, string> DurationKissOffDictionary
        {
            get
            {
                return _durationKissOffDictionary;
            }
            set
            {
                _durationKissOffDictionary = value;
            }
        }

        /// <summary>
        /// A stored 0xFF is read as 0, so it shows as "1 sec". Any code above 3 other than 0xFF
        /// finds no entry and yields null.
        /// </summary>
        public string DurationKissOff
        {
            get
            {
                string name = string.Empty;
                if (ConfigProxy != null)
                {
                    byte val = ConfigProxy.Configuration.durationKissOff;
                    val = (val == 0xFF) ? (byte)0x00 : val;
                    DurationKissOffDictionary.TryGetValue(val, out name);
                }
                return name;
            }
            // Writes the byte key of the chosen text. Picking "1 sec" therefore replaces a stored
            // 0xFF with 0, even though both display the same.
            set
            {
                byte value_KissOff = DurationKissOffDictionary.KeyByValue(value);
                if (ConfigProxy != null)
                    ConfigProxy.Configuration.durationKissOff = value_KissOff;
                
                OnPropertyChanged("IsChangedDurationKissOff");
            }
        }

        /// <summary>
        /// Applies the same 0xFF-to-0 folding to the original configuration.
        /// </summary>
        public string OriginalDurationKissOff
        {
            get
            {
                string name = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    byte val = ConfigProxyOrig.Configuration.durationKissOff;
                    val = (val == 0xFF) ? (byte)0x00 : val;
                    DurationKissOffDictionary.TryGetValue(val, out name);
                }
                return name;
            }
        }

        /// <summary>
        /// Compares display strings, so stored 0xFF and 0 count as unchanged.
        /// </summary>
        public bool IsChangedDurationKissOff
        {
            get
            {
                return !DurationKissOff.Equals(OriginalDurationKissOff);
            }
        }
        #endregion

        #region Floor / group / sector

        /// <summary>
        /// Reads the 1-based group number's entry from the original configuration: group 1 is
        /// DescriptionPanelGroup[0]. The text is decoded like the panel name, up to the first zero
        /// character and at most 20 characters.
        /// </summary>
        private string GetGroupSmsTxtOrig(int num)
        {
            byte[] txt = ConfigProxyOrig.Configuration.DescriptionPanelGroup[num-1].txt;
            // A group without a buffer reads as an empty name.
            if (txt == null)
                return string.Empty;

            char[] Chars = Encoding.BigEndianUnicode.GetChars(txt);
            int i = 0;
            for (i = 0; i < 20; i++)
                if (Chars[i] == 0)
                    break;
            if (i > 0)
            {
                return Encoding.BigEndianUnicode.GetString(txt, 0, i * 2);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// The working-configuration counterpart of GetGroupSmsTxtOrig, with the same 1-based
        /// numbering and null handling.
        /// </summary>
        private string GetGroupSmsTxt(int num)
        {
            byte[] txt = ConfigProxy.Configuration.DescriptionPanelGroup[num - 1].txt;
            if (txt == null)
                return string.Empty;

            char[] Chars = Encoding.BigEndianUnicode.GetChars(txt);
            int i = 0;
            for (i = 0; i < 20; i++)
                if (Chars[i] == 0)
                    break;
            if (i > 0)
            {
                return Encoding.BigEndianUnicode.GetString(txt, 0, i*2);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Replaces the group's buffer with a new zeroed 40-byte array holding the big-endian
        /// UTF-16 text. Text longer than 40 bytes leaves the old buffer unchanged.
        /// </summary>
        private void SetGroupSmsTxt(int num, string val)
        {
            byte[] txt = Encoding.BigEndianUnicode.GetBytes(val);
            // For example, "Hall" encodes to 8 bytes and is stored with 32 zero bytes after it,
            // while a 25-character name (50 bytes) is not stored.
            if (txt.Length < 41)
            {
                ConfigProxy.Configuration.DescriptionPanelGroup[num - 1].txt = new byte[40];
                Array.Copy(txt, 0, ConfigProxy.Configuration.DescriptionPanelGroup[num - 1].txt, 0, txt.Length);
            }
        }

        // Название сектора 1
        public string GroupSmsText1
        {
            // Group 1 maps to DescriptionPanelGroup[0] in both the working and the original
            // configuration.
            get
            {
                return GetGroupSmsTxt(1);
            }
            set
            {
                SetGroupSmsTxt(1, value);
                OnPropertyChanged("IsChangedGroupSmsText1");
            }
        }

        public string OriginalGroupSmsText1
        {
            get
            {
                return GetGroupSmsTxtOrig(1);
            }
        }

        public bool IsChangedGroupSmsText1
        {
            get
            {
                return !GroupSmsText1.Equals(OriginalGroupSmsText1);
            }
        }


        // Название сектора 2
        public string GroupSmsText2
        {
            // Group 2 maps to DescriptionPanelGroup[1]; its setter raises IsChangedGroupSmsText2.
            get
            {
                return GetGroupSmsTxt(2); 
            }
            set
            {
                SetGroupSmsTxt(2, value);
                OnPropertyChanged("IsChangedGroupSmsText2");
            }
        }

        public string OriginalGroupSmsText2
        {
            get
            {
                return GetGroupSmsTxtOrig(2);
            }
        }

        public bool IsChangedGroupSmsText2
        {
            get
            {
                return !GroupSmsText2.Equals(OriginalGroupSmsText2);
            }
        }



        // Название сектора 3
        public string GroupSmsText3
        {
            // Group 3 maps to DescriptionPanelGroup[2].
            get
            {
                return GetGroupSmsTxt(3);
            }
            set
            {
                SetGroupSmsTxt(3, value);
                OnPropertyChanged("IsChangedGroupSmsText3");
            }
        }

        public string OriginalGroupSmsText3
        {
            get
            {
                return GetGroupSmsTxtOrig(3);
            }
        }

        public bool IsChangedGroupSmsText3
        {
            get
            {
                return !GroupSmsText3.Equals(OriginalGroupSmsText3);
            }
        }



        // Название сектора 4
        public string GroupSmsText4
        {
            // Group 4 maps to DescriptionPanelGroup[3].
            get
            {
                return GetGroupSmsTxt(4);
            }
            set
            {
                SetGroupSmsTxt(4, value);
                OnPropertyChanged("IsChangedGroupSmsText4");
            }
        }

        public string OriginalGroupSmsText4
        {
            get
            {
                return GetGroupSmsTxtOrig(4);
            }
        }

        public bool IsChangedGroupSmsText4
        {
            get
            {
                return !GroupSmsText4.Equals(OriginalGroupSmsText4);
            }
        }



        // Название сектора 5
        public string GroupSmsText5
        {
            // Group 5 maps to DescriptionPanelGroup[4].
            get
            {
                return GetGroupSmsTxt(5);
            }
            set
            {
                SetGroupSmsTxt(5, value);
                OnPropertyChanged("IsChangedGroupSmsText5");
            }
        }

        public string OriginalGroupSmsText5
        {
            get
            {
                return GetGroupSmsTxtOrig(5);
            }
        }

        public bool IsChangedGroupSmsText5
        {
            get
            {
                return !GroupSmsText5.Equals(OriginalGroupSmsText5);
            }
        }


        // Название сектора 6
        public string GroupSmsText6
        {
            // Group 6 maps to DescriptionPanelGroup[5].
            get
            {
                return GetGroupSmsTxt(6);
            }
            set
            {
                SetGroupSmsTxt(6, value);
                OnPropertyChanged("IsChangedGroupSmsText6");
            }
        }

        public string OriginalGroupSmsText6
        {
            get
            {
                return GetGroupSmsTxtOrig(6);
            }
        }

        public bool IsChangedGroupSmsText6
        {
            get
            {
                return !GroupSmsText6.Equals(OriginalGroupSmsText6);
            }
        }


        /// <summary>
        /// Group 7 maps to DescriptionPanelGroup[6]; the same 40-byte limit applies on write.
        /// </summary>
        public string GroupSmsText7
        {
            get
            {
                return GetGroupSmsTxt(7);
            }
            set
            {
                SetGroupSmsTxt(7, value);
                OnPropertyChanged("IsChangedGroupSmsText7");
            }
        }

        public string OriginalGroupSmsText7
        {
            get
            {
                return GetGroupSmsTxtOrig(7);
            }
        }

        public bool IsChangedGroupSmsText7
        {
            get
            {
                return !GroupSmsText7.Equals(OriginalGroupSmsText7);
            }
        }


        /// <summary>
        /// Group 8 maps to DescriptionPanelGroup[7], the highest index these properties use.
        /// </summary>
        public string GroupSmsText8
        {
            get
            {
                return GetGroupSmsTxt(8);
            }
            set
            {
                SetGroupSmsTxt(8, value);
                OnPropertyChanged("IsChangedGroupSmsText8");
            }
        }

        public string OriginalGroupSmsText8
        {
            get
            {
                return GetGroupSmsTxtOrig(8);
            }
        }

        public bool IsChangedGroupSmsText8
        {
            get
            {
                return !GroupSmsText8.Equals(OriginalGroupSmsText8);
            }
        }

        #endregion

        #region Sectors

        // Название сектора

        private string GetSmsTxtOrig(int num)
        {
            // Reads the 1-based zone's name from the original configuration: zone 1 is
            // DescriptionPanelZone[0]. A null buffer gives an empty string; otherwise the text
            // runs to the first zero character, at most 20 characters.
            byte[] txt = ConfigProxyOrig.Configuration.DescriptionPanelZone[num - 1].txt;
            if (txt == null)
                return string.Empty;

            char[] Chars = Encoding.BigEndianUnicode.GetChars(txt);
            int i = 0;
            for (i = 0; i < 20; i++)
                if (Chars[i] == 0)
                    break;
            if (i > 0)
            {
                return Encoding.BigEndianUnicode.GetString(txt, 0, i * 2);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// The working-configuration counterpart of GetSmsTxtOrig. Every ZoneSmsText getter goes
        /// through here with its own 1-based number.
        /// </summary>
        private string GetSmsTxt(int num)
        {
            byte[] txt = ConfigProxy.Configuration.DescriptionPanelZone[num-1].txt;
            if (txt == null)
                return string.Empty;

            char[] Chars = Encoding.BigEndianUnicode.GetChars(txt);
            int i = 0;
            for (i = 0; i < 20; i++)
                if (Chars[i] == 0)
                    break;
            if (i > 0)
            {
                return Encoding.BigEndianUnicode.GetString(txt, 0, i * 2);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Stores the name as big-endian UTF-16 in a new zeroed 40-byte buffer for zone num - 1.
        /// Encodings longer than 40 bytes are ignored, but the caller still raises its change
        /// notice.
        /// </summary>
        private void SetSmsTxt(int num, string val)
        {
            byte[] txt = Encoding.BigEndianUnicode.GetBytes(val);
            if (txt.Length < 41)
            {
                ConfigProxy.Configuration.DescriptionPanelZone[num - 1].txt = new byte[40];
                Array.Copy(txt, 0, ConfigProxy.Configuration.DescriptionPanelZone[num - 1].txt, 0, txt.Length);
            }
        }

        /// <summary>
        /// Zone 1 uses DescriptionPanelZone[0]; its change flag compares with the same slot of the
        /// original configuration.
        /// </summary>
        public string ZoneSmsText1
        {
            get
            {
                return GetSmsTxt(1);
            }
            set
            {
                SetSmsTxt(1, value);
                OnPropertyChanged("IsChangedZoneSmsText1");
            }
        }

        public string OriginalZoneSmsText1
        {
            get
            {
                return GetSmsTxtOrig(1);
            }
        }

        public bool IsChangedZoneSmsText1
        {
            get
            {
                return !ZoneSmsText1.Equals(OriginalZoneSmsText1);
            }
        }


        /// <summary>
        /// Zone 2 uses DescriptionPanelZone[1].
        /// </summary>
        public string ZoneSmsText2
        {
            get
            {
                return GetSmsTxt(2);
            }
            set
            {
                SetSmsTxt(2, value);
                OnPropertyChanged("IsChangedZoneSmsText2");
            }
        }

        public string OriginalZoneSmsText2
        {
            get
            {
                return GetSmsTxtOrig(2);
            }
        }

        public bool IsChangedZoneSmsText2
        {
            get
            {
                return !ZoneSmsText2.Equals(OriginalZoneSmsText2);
            }
        }


        /// <summary>
        /// Zone 3 uses DescriptionPanelZone[2].
        /// </summary>
        public string ZoneSmsText3
        {
            get
            {
                return GetSmsTxt(3);
            }
            set
            {
                SetSmsTxt(3, value);
                OnPropertyChanged("IsChangedZoneSmsText3");
            }
        }

        public string OriginalZoneSmsText3
        {
            get
            {
                return GetSmsTxtOrig(3);
            }
        }

        public bool IsChangedZoneSmsText3
        {
            get
            {
                return !ZoneSmsText3.Equals(OriginalZoneSmsText3);
            }
        }


        /// <summary>
        /// Zone 4 uses DescriptionPanelZone[3].
        /// </summary>
        public string ZoneSmsText4
        {
            get
            {
                return GetSmsTxt(4);
            }
            set
            {
                SetSmsTxt(4, value);
                OnPropertyChanged("IsChangedZoneSmsText4");
            }
        }

        public string OriginalZoneSmsText4
        {
            get
            {
                return GetSmsTxtOrig(4);
            }
        }

        public bool IsChangedZoneSmsText4
        {
            get
            {
                return !ZoneSmsText4.Equals(OriginalZoneSmsText4);
            }
        }


        /// <summary>
        /// Zone 5 uses DescriptionPanelZone[4].
        /// </summary>
        public string ZoneSmsText5
        {
            get
            {
                return GetSmsTxt(5);
            }
            set
            {
                SetSmsTxt(5, value);
                OnPropertyChanged("IsChangedZoneSmsText5");
            }
        }

        public string OriginalZoneSmsText5
        {
            get
            {
                return GetSmsTxtOrig(5);
            }
        }

        public bool IsChangedZoneSmsText5
        {
            get
            {
                return !ZoneSmsText5.Equals(OriginalZoneSmsText5);
            }
        }


        /// <summary>
        /// Zone 6 uses DescriptionPanelZone[5].
        /// </summary>
        public string ZoneSmsText6
        {
            get
            {
                return GetSmsTxt(6);
            }
            set
            {
                SetSmsTxt(6, value);
                OnPropertyChanged("IsChangedZoneSmsText6");
            }
        }

        public string OriginalZoneSmsText6
        {
            get
            {
                return GetSmsTxtOrig(6);
            }
        }

        public bool IsChangedZoneSmsText6
        {
            get
            {
                return !ZoneSmsText6.Equals(OriginalZoneSmsText6);
            }
        }


        /// <summary>
        /// Zone 7 uses DescriptionPanelZone[6].
        /// </summary>
        public string ZoneSmsText7
        {
            get
            {
                return GetSmsTxt(7);
            }
            set
            {
                SetSmsTxt(7, value);
                OnPropertyChanged("IsChangedZoneSmsText7");
            }
        }

        public string OriginalZoneSmsText7
        {
            get
            {
                return GetSmsTxtOrig(7);
            }
        }

        public bool IsChangedZoneSmsText7
        {
            get
            {
                return !ZoneSmsText7.Equals(OriginalZoneSmsText7);
            }
        }


        /// <summary>
        /// Zone 8 uses DescriptionPanelZone[7].
        /// </summary>
        public string ZoneSmsText8
        {
            get
            {
                return GetSmsTxt(8);
            }
            set
            {
                SetSmsTxt(8, value);
                OnPropertyChanged("IsChangedZoneSmsText8");
            }
        }

        public string OriginalZoneSmsText8
        {
            get
            {
                return GetSmsTxtOrig(8);
            }
        }

        public bool IsChangedZoneSmsText8
        {
            get
            {
                return !ZoneSmsText8.Equals(OriginalZoneSmsText8);
            }
        }


        /// <summary>
        /// Zone 9 uses DescriptionPanelZone[8].
        /// </summary>
        public string ZoneSmsText9
        {
            get
            {
                return GetSmsTxt(9);
            }
            set
            {
                SetSmsTxt(9, value);
                OnPropertyChanged("IsChangedZoneSmsText9");
            }
        }

        public string OriginalZoneSmsText9
        {
            get
            {
                return GetSmsTxtOrig(9);
            }
        }

        public bool IsChangedZoneSmsText9
        {
            get
            {
                return !ZoneSmsText9.Equals(OriginalZoneSmsText9);
            }
        }


        /// <summary>
        /// Zone 10 uses DescriptionPanelZone[9]; its setter raises IsChangedZoneSmsText10.
        /// </summary>
        public string ZoneSmsText10
        {
            get
            {
                return GetSmsTxt(10);
            }
            set
            {
                SetSmsTxt(10, value);
                OnPropertyChanged("IsChangedZoneSmsText10");
            }
        }

        public string OriginalZoneSmsText10
        {
            get
            {
                return GetSmsTxtOrig(10);
            }
        }

        public bool IsChangedZoneSmsText10
        {
            get
            {
                return !ZoneSmsText10.Equals(OriginalZoneSmsText10);
            }
        }


        /// <summary>
        /// Zone 11 uses DescriptionPanelZone[10].
        /// </summary>
        public string ZoneSmsText11
        {
            get
            {
                return GetSmsTxt(11);
            }
            set
            {
                SetSmsTxt(11, value);
                OnPropertyChanged("IsChangedZoneSmsText11");
            }
        }

        public string OriginalZoneSmsText11
        {
            get
            {
                return GetSmsTxtOrig(11);
            }
        }

        public bool IsChangedZoneSmsText11
        {
            get
            {
                return !ZoneSmsText11.Equals(OriginalZoneSmsText11);
            }
        }


        /// <summary>
        /// Zone 12 uses DescriptionPanelZone[11].
        /// </summary>
        public string ZoneSmsText12
        {
            get
            {
                return GetSmsTxt(12);
            }
            set
            {
                SetSmsTxt(12, value);
                OnPropertyChanged("IsChangedZoneSmsText12");
            }
        }

        public string OriginalZoneSmsText12
        {
            get
            {
                return GetSmsTxtOrig(12);
            }
        }

        public bool IsChangedZoneSmsText12
        {
            get
            {
                return !ZoneSmsText12.Equals(OriginalZoneSmsText12);
            }
        }


        /// <summary>
        /// Zone 13 uses DescriptionPanelZone[12].
        /// </summary>
        public string ZoneSmsText13
        {
            get
            {
                return GetSmsTxt(13);
            }
            set
            {
                SetSmsTxt(13, value);
                OnPropertyChanged("IsChangedZoneSmsText13");
            }
        }

        public string OriginalZoneSmsText13
        {
            get
            {
                return GetSmsTxtOrig(13);
            }
        }

        public bool IsChangedZoneSmsText13
        {
            get
            {
                return !ZoneSmsText13.Equals(OriginalZoneSmsText13);
            }
        }


        /// <summary>
        /// Zone 14 uses DescriptionPanelZone[13].
        /// </summary>
        public string ZoneSmsText14
        {
            get
            {
                return GetSmsTxt(14);
            }
            set
            {
                SetSmsTxt(14, value);
                OnPropertyChanged("IsChangedZoneSmsText14");
            }
        }

        public string OriginalZoneSmsText14
        {
            get
            {
                return GetSmsTxtOrig(14);
            }
        }

        public bool IsChangedZoneSmsText14
        {
            get
            {
                return !ZoneSmsText14.Equals(OriginalZoneSmsText14);
            }
        }


        /// <summary>
        /// Zone 15 uses DescriptionPanelZone[14].
        /// </summary>
        public string ZoneSmsText15
        {
            get
            {
                return GetSmsTxt(15);
            }
            set
            {
                SetSmsTxt(15, value);
                OnPropertyChanged("IsChangedZoneSmsText15");
            }
        }

        public string OriginalZoneSmsText15
        {
            get
            {
                return GetSmsTxtOrig(15);
            }
        }

        public bool IsChangedZoneSmsText15
        {
            get
            {
                return !ZoneSmsText15.Equals(OriginalZoneSmsText15);
            }
        }



        
        /// <summary>
        /// Zone 16 uses DescriptionPanelZone[15].
        /// </summary>
        public string ZoneSmsText16
        {
            get
            {
                return GetSmsTxt(16);
            }
            set
            {
                SetSmsTxt(16, value);
                OnPropertyChanged("IsChangedZoneSmsText16");
            }
        }

        public string OriginalZoneSmsText16
        {
            get
            {
                return GetSmsTxtOrig(16);
            }
        }

        public bool IsChangedZoneSmsText16
        {
            get
            {
                return !ZoneSmsText16.Equals(OriginalZoneSmsText16);
            }
        }



        /// <summary>
        /// Zone 17 uses DescriptionPanelZone[16].
        /// </summary>
        public string ZoneSmsText17
        {
            get
            {
                return GetSmsTxt(17);
            }
            set
            {
                SetSmsTxt(17, value);
                OnPropertyChanged("IsChangedZoneSmsText17");
            }
        }

        public string OriginalZoneSmsText17
        {
            get
            {
                return GetSmsTxtOrig(17);
            }
        }

        public bool IsChangedZoneSmsText17
        {
            get
            {
                return !ZoneSmsText17.Equals(OriginalZoneSmsText17);
            }
        }



        /// <summary>
        /// Zone 18 uses DescriptionPanelZone[17].
        /// </summary>
        public string ZoneSmsText18
        {
            get
            {
                return GetSmsTxt(18);
            }
            set
            {
                SetSmsTxt(18, value);
                OnPropertyChanged("IsChangedZoneSmsText18");
            }
        }

        public string OriginalZoneSmsText18
        {
            get
            {
                return GetSmsTxtOrig(18);
            }
        }

        public bool IsChangedZoneSmsText18
        {
            get
            {
                return !ZoneSmsText18.Equals(OriginalZoneSmsText18);
            }
        }



        /// <summary>
        /// Zone 19 uses DescriptionPanelZone[18].
        /// </summary>
        public string ZoneSmsText19
        {
            get
            {
                return GetSmsTxt(19);
            }
            set
            {
                SetSmsTxt(19, value);
                OnPropertyChanged("IsChangedZoneSmsText19");
            }
        }

        public string OriginalZoneSmsText19
        {
            get
            {
                return GetSmsTxtOrig(19);
            }
        }

        public bool IsChangedZoneSmsText19
        {
            get
            {
                return !ZoneSmsText19.Equals(OriginalZoneSmsText19);
            }
        }



        /// <summary>
        /// Zone 20 uses DescriptionPanelZone[19]; like every zone name, it holds at most 20 UTF-16
        /// units.
        /// </summary>
        public string ZoneSmsText20
        {
            get
            {
                return GetSmsTxt(20);
            }
            set
            {
                SetSmsTxt(20, value);
                OnPropertyChanged("IsChangedZoneSmsText20");
            }
        }

        public string OriginalZoneSmsText20
        {
            get
            {
                return GetSmsTxtOrig(20);
            }
        }

        public bool IsChangedZoneSmsText20
        {
            get
            {
                return !ZoneSmsText20.Equals(OriginalZoneSmsText20);
            }
        }



        
        /// <summary>
        /// Zone 21 uses DescriptionPanelZone[20].
        /// </summary>
        public string ZoneSmsText21
        {
            get
            {
                return GetSmsTxt(21);
            }
            set
            {
                SetSmsTxt(21, value);
                OnPropertyChanged("IsChangedZoneSmsText21");
            }
        }

        public string OriginalZoneSmsText21
        {
            get
            {
                return GetSmsTxtOrig(21);
            }
        }

        public bool IsChangedZoneSmsText21
        {
            get
            {
                return !ZoneSmsText21.Equals(OriginalZoneSmsText21);
            }
        }



        /// <summary>
        /// Zone 22 uses DescriptionPanelZone[21].
        /// </summary>
        public string ZoneSmsText22
        {
            get
            {
                return GetSmsTxt(22);
            }
            set
            {
                SetSmsTxt(22, value);
                OnPropertyChanged("IsChangedZoneSmsText22");
            }
        }

        public string OriginalZoneSmsText22
        {
            get
            {
                return GetSmsTxtOrig(22);
            }
        }

        public bool IsChangedZoneSmsText22
        {
            get
            {
                return !ZoneSmsText22.Equals(OriginalZoneSmsText22);
            }
        }



        /// <summary>
        /// Zone 23 uses DescriptionPanelZone[22].
        /// </summary>
        public string ZoneSmsText23
        {
            get
            {
                return GetSmsTxt(23);
            }
            set
            {
                SetSmsTxt(23, value);
                OnPropertyChanged("IsChangedZoneSmsText23");
            }
        }

        public string OriginalZoneSmsText23
        {
            get
            {
                return GetSmsTxtOrig(23);
            }
        }

        public bool IsChangedZoneSmsText23
        {
            get
            {
                return !ZoneSmsText23.Equals(OriginalZoneSmsText23);
            }
        }



        /// <summary>
        /// Zone 24 uses DescriptionPanelZone[23].
        /// </summary>
        public string ZoneSmsText24
        {
            get
            {
                return GetSmsTxt(24);
            }
            set
            {
                SetSmsTxt(24, value);
                OnPropertyChanged("IsChangedZoneSmsText24");
            }
        }

        public string OriginalZoneSmsText24
        {
            get
            {
                return GetSmsTxtOrig(24);
            }
        }

        public bool IsChangedZoneSmsText24
        {
            get
            {
                return !ZoneSmsText24.Equals(OriginalZoneSmsText24);
            }
        }



        /// <summary>
        /// Zone 25 uses DescriptionPanelZone[24].
        /// </summary>
        public string ZoneSmsText25
        {
            get
            {
                return GetSmsTxt(25);
            }
            set
            {
                SetSmsTxt(25, value);
                OnPropertyChanged("IsChangedZoneSmsText25");
            }
        }

        public string OriginalZoneSmsText25
        {
            get
            {
                return GetSmsTxtOrig(25);
            }
        }

        public bool IsChangedZoneSmsText25
        {
            get
            {
                return !ZoneSmsText25.Equals(OriginalZoneSmsText25);
            }
        }


        /// <summary>
        /// Zone 26 uses DescriptionPanelZone[25].
        /// </summary>
        public string ZoneSmsText26
        {
            get
            {
                return GetSmsTxt(26);
            }
            set
            {
                SetSmsTxt(26, value);
                OnPropertyChanged("IsChangedZoneSmsText26");
            }
        }

        public string OriginalZoneSmsText26
        {
            get
            {
                return GetSmsTxtOrig(26);
            }
        }

        public bool IsChangedZoneSmsText26
        {
            get
            {
                return !ZoneSmsText26.Equals(OriginalZoneSmsText26);
            }
        }


        /// <summary>
        /// Zone 27 uses DescriptionPanelZone[26].
        /// </summary>
        public string ZoneSmsText27
        {
            get
            {
                return GetSmsTxt(27);
            }
            set
            {
                SetSmsTxt(27, value);
                OnPropertyChanged("IsChangedZoneSmsText27");
            }
        }

        public string OriginalZoneSmsText27
        {
            get
            {
                return GetSmsTxtOrig(27);
            }
        }

        public bool IsChangedZoneSmsText27
        {
            get
            {
                return !ZoneSmsText27.Equals(OriginalZoneSmsText27);
            }
        }


        /// <summary>
        /// Zone 28 uses DescriptionPanelZone[27].
        /// </summary>
        public string ZoneSmsText28
        {
            get
            {
                return GetSmsTxt(28);
            }
            set
            {
                SetSmsTxt(28, value);
                OnPropertyChanged("IsChangedZoneSmsText28");
            }
        }

        public string OriginalZoneSmsText28
        {
            get
            {
                return GetSmsTxtOrig(28);
            }
        }

        public bool IsChangedZoneSmsText28
        {
            get
            {
                return !ZoneSmsText28.Equals(OriginalZoneSmsText28);
            }
        }


        /// <summary>
        /// Zone 29 uses DescriptionPanelZone[28].
        /// </summary>
        public string ZoneSmsText29
        {
            get
            {
                return GetSmsTxt(29);
            }
            set
            {
                SetSmsTxt(29, value);
                OnPropertyChanged("IsChangedZoneSmsText29");
            }
        }

        public string OriginalZoneSmsText29
        {
            get
            {
                return GetSmsTxtOrig(29);
            }
        }

        public bool IsChangedZoneSmsText29
        {
            get
            {
                return !ZoneSmsText29.Equals(OriginalZoneSmsText29);
            }
        }


        /// <summary>
        /// Zone 30 uses DescriptionPanelZone[29]; its setter raises IsChangedZoneSmsText30.
        /// </summary>
        public string ZoneSmsText30
        {
            get
            {
                return GetSmsTxt(30);
            }
            set
            {
                SetSmsTxt(30, value);
                OnPropertyChanged("IsChangedZoneSmsText30");
            }
        }

        public string OriginalZoneSmsText30
        {
            get
            {
                return GetSmsTxtOrig(30);
            }
        }

        public bool IsChangedZoneSmsText30
        {
            get
            {
                return !ZoneSmsText30.Equals(OriginalZoneSmsText30);
            }
        }


        /// <summary>
        /// Zone 31 uses DescriptionPanelZone[30].
        /// </summary>
        public string ZoneSmsText31
        {
            get
            {
                return GetSmsTxt(31);
            }
            set
            {
                SetSmsTxt(31, value);
                OnPropertyChanged("IsChangedZoneSmsText31");
            }
        }

        public string OriginalZoneSmsText31
        {
            get
            {
                return GetSmsTxtOrig(31);
            }
        }

        public bool IsChangedZoneSmsText31
        {
            get
            {
                return !ZoneSmsText31.Equals(OriginalZoneSmsText31);
            }
        }


        /// <summary>
        /// Zone 32 uses DescriptionPanelZone[31].
        /// </summary>
        public string ZoneSmsText32
        {
            get
            {
                return GetSmsTxt(32);
            }
            set
            {
                SetSmsTxt(32, value);
                OnPropertyChanged("IsChangedZoneSmsText32");
            }
        }

        public string OriginalZoneSmsText32
        {
            get
            {
                return GetSmsTxtOrig(32);
            }
        }

        public bool IsChangedZoneSmsText32
        {
            get
            {
                return !ZoneSmsText32.Equals(OriginalZoneSmsText32);
            }
        }



        /// <summary>
        /// Zone 33 uses DescriptionPanelZone[32].
        /// </summary>
        public string ZoneSmsText33
        {
            get
            {
                return GetSmsTxt(33);
            }
            set
            {
                SetSmsTxt(33, value);
                OnPropertyChanged("IsChangedZoneSmsText33");
            }
        }

        public string OriginalZoneSmsText33
        {
            get
            {
                return GetSmsTxtOrig(33);
            }
        }

        public bool IsChangedZoneSmsText33
        {
            get
            {
                return !ZoneSmsText33.Equals(OriginalZoneSmsText33);
            }
        }



        /// <summary>
        /// Zone 34 uses DescriptionPanelZone[33].
        /// </summary>
        public string ZoneSmsText34
        {
            get
            {
                return GetSmsTxt(34);
            }
            set
            {
                SetSmsTxt(34, value);
                OnPropertyChanged("IsChangedZoneSmsText34");
            }
        }

        public string OriginalZoneSmsText34
        {
            get
            {
                return GetSmsTxtOrig(34);
            }
        }

        public bool IsChangedZoneSmsText34
        {
            get
            {
                return !ZoneSmsText34.Equals(OriginalZoneSmsText34);
            }
        }



        /// <summary>
        /// Zone 35 uses DescriptionPanelZone[34].
        /// </summary>
        public string ZoneSmsText35
        {
            get
            {
                return GetSmsTxt(35);
            }
            set
            {
                SetSmsTxt(35, value);
                OnPropertyChanged("IsChangedZoneSmsText35");
            }
        }

        public string OriginalZoneSmsText35
        {
            get
            {
                return GetSmsTxtOrig(35);
            }
        }

        public bool IsChangedZoneSmsText35
        {
            get
            {
                return !ZoneSmsText35.Equals(OriginalZoneSmsText35);
            }
        }



        /// <summary>
        /// Zone 36 uses DescriptionPanelZone[35].
        /// </summary>
        public string ZoneSmsText36
        {
            get
            {
                return GetSmsTxt(36);
            }
            set
            {
                SetSmsTxt(36, value);
                OnPropertyChanged("IsChangedZoneSmsText36");
            }
        }

        public string OriginalZoneSmsText36
        {
            get
            {
                return GetSmsTxtOrig(36);
            }
        }

        public bool IsChangedZoneSmsText36
        {
            get
            {
                return !ZoneSmsText36.Equals(OriginalZoneSmsText36);
            }
        }



        /// <summary>
        /// Zone 37 uses DescriptionPanelZone[36].
        /// </summary>
        public string ZoneSmsText37
        {
            get
            {
                return GetSmsTxt(37);
            }
            set
            {
                SetSmsTxt(37, value);
                OnPropertyChanged("IsChangedZoneSmsText37");
            }
        }

        public string OriginalZoneSmsText37
        {
            get
            {
                return GetSmsTxtOrig(37);
            }
        }

        public bool IsChangedZoneSmsText37
        {
            get
            {
                return !ZoneSmsText37.Equals(OriginalZoneSmsText37);
            }
        }



        /// <summary>
        /// Zone 38 uses DescriptionPanelZone[37].
        /// </summary>
        public string ZoneSmsText38
        {
            get
            {
                return GetSmsTxt(38);
            }
            set
            {
                SetSmsTxt(38, value);
                OnPropertyChanged("IsChangedZoneSmsText38");
            }
        }

        public string OriginalZoneSmsText38
        {
            get
            {
                return GetSmsTxtOrig(38);
            }
        }

        public bool IsChangedZoneSmsText38
        {
            get
            {
                return !ZoneSmsText38.Equals(OriginalZoneSmsText38);
            }
        }



        /// <summary>
        /// Zone 39 uses DescriptionPanelZone[38].
        /// </summary>
        public string ZoneSmsText39
        {
            get
            {
                return GetSmsTxt(39);
            }
            set
            {
                SetSmsTxt(39, value);
                OnPropertyChanged("IsChangedZoneSmsText39");
            }
        }

        public string OriginalZoneSmsText39
        {
            get
            {
                return GetSmsTxtOrig(39);
            }
        }

        public bool IsChangedZoneSmsText39
        {
            get
            {
                return !ZoneSmsText39.Equals(OriginalZoneSmsText39);
            }
        }



        /// <summary>
        /// Zone 40 uses DescriptionPanelZone[39].
        /// </summary>
        public string ZoneSmsText40
        {
            get
            {
                return GetSmsTxt(40);
            }
            set
            {
                SetSmsTxt(40, value);
                OnPropertyChanged("IsChangedZoneSmsText40");
            }
        }

        public string OriginalZoneSmsText40
        {
            get
            {
                return GetSmsTxtOrig(40);
            }
        }

        public bool IsChangedZoneSmsText40
        {
            get
            {
                return !ZoneSmsText40.Equals(OriginalZoneSmsText40);
            }
        }



        /// <summary>
        /// Zone 41 uses DescriptionPanelZone[40].
        /// </summary>
        public string ZoneSmsText41
        {
            get
            {
                return GetSmsTxt(41);
            }
            set
            {
                SetSmsTxt(41, value);
                OnPropertyChanged("IsChangedZoneSmsText41");
            }
        }

        public string OriginalZoneSmsText41
        {
            get
            {
                return GetSmsTxtOrig(41);
            }
        }

        public bool IsChangedZoneSmsText41
        {
            get
            {
                return !ZoneSmsText41.Equals(OriginalZoneSmsText41);
            }
        }



        /// <summary>
        /// Zone 42 uses DescriptionPanelZone[41].
        /// </summary>
        public string ZoneSmsText42
        {
            get
            {
                return GetSmsTxt(42);
            }
            set
            {
                SetSmsTxt(42, value);
                OnPropertyChanged("IsChangedZoneSmsText42");
            }
        }

        public string OriginalZoneSmsText42
        {
            get
            {
                return GetSmsTxtOrig(42);
            }
        }

        public bool IsChangedZoneSmsText42
        {
            get
            {
                return !ZoneSmsText42.Equals(OriginalZoneSmsText42);
            }
        }



        /// <summary>
        /// Zone 43 uses DescriptionPanelZone[42].
        /// </summary>
        public string ZoneSmsText43
        {
            get
            {
                return GetSmsTxt(43);
            }
            set
            {
                SetSmsTxt(43, value);
                OnPropertyChanged("IsChangedZoneSmsText43");
            }
        }

        public string OriginalZoneSmsText43
        {
            get
            {
                return GetSmsTxtOrig(43);
            }
        }

        public bool IsChangedZoneSmsText43
        {
            get
            {
                return !ZoneSmsText43.Equals(OriginalZoneSmsText43);
            }
        }



        /// <summary>
        /// Zone 44 uses DescriptionPanelZone[43].
        /// </summary>
        public string ZoneSmsText44
        {
            get
            {
                return GetSmsTxt(44);
            }
            set
            {
                SetSmsTxt(44, value);
                OnPropertyChanged("IsChangedZoneSmsText44");
            }
        }

        public string OriginalZoneSmsText44
        {
            get
            {
                return GetSmsTxtOrig(44);
            }
        }

        public bool IsChangedZoneSmsText44
        {
            get
            {
                return !ZoneSmsText44.Equals(OriginalZoneSmsText44);
            }
        }



        /// <summary>
        /// Zone 45 uses DescriptionPanelZone[44].
        /// </summary>
        public string ZoneSmsText45
        {
            get
            {
                return GetSmsTxt(45);
            }
            set
            {
                SetSmsTxt(45, value);
                OnPropertyChanged("IsChangedZoneSmsText45");
            }
        }

        public string OriginalZoneSmsText45
        {
            get
            {
                return GetSmsTxtOrig(45);
            }
        }

        public bool IsChangedZoneSmsText45
        {
            get
            {
                return !ZoneSmsText45.Equals(OriginalZoneSmsText45);
            }
        }


        /// <summary>
        /// Zone 46 uses DescriptionPanelZone[45].
        /// </summary>
        public string ZoneSmsText46
        {
            get
            {
                return GetSmsTxt(46);
            }
            set
            {
                SetSmsTxt(46, value);
                OnPropertyChanged("IsChangedZoneSmsText46");
            }
        }

        public string OriginalZoneSmsText46
        {
            get
            {
                return GetSmsTxtOrig(46);
            }
        }

        public bool IsChangedZoneSmsText46
        {
            get
            {
                return !ZoneSmsText46.Equals(OriginalZoneSmsText46);
            }
        }


        /// <summary>
        /// Zone 47 uses DescriptionPanelZone[46].
        /// </summary>
        public string ZoneSmsText47
        {
            get
            {
                return GetSmsTxt(47);
            }
            set
            {
                SetSmsTxt(47, value);
                OnPropertyChanged("IsChangedZoneSmsText47");
            }
        }

        public string OriginalZoneSmsText47
        {
            get
            {
                return GetSmsTxtOrig(47);
            }
        }

        public bool IsChangedZoneSmsText47
        {
            get
            {
                return !ZoneSmsText47.Equals(OriginalZoneSmsText47);
            }
        }


        /// <summary>
        /// Zone 48 uses DescriptionPanelZone[47].
        /// </summary>
        public string ZoneSmsText48
        {
            get
            {
                return GetSmsTxt(48);
            }
            set
            {
                SetSmsTxt(48, value);
                OnPropertyChanged("IsChangedZoneSmsText48");
            }
        }

        public string OriginalZoneSmsText48
        {
            get
            {
                return GetSmsTxtOrig(48);
            }
        }

        public bool IsChangedZoneSmsText48
        {
            get
            {
                return !ZoneSmsText48.Equals(OriginalZoneSmsText48);
            }
        }


        /// <summary>
        /// Zone 49 uses DescriptionPanelZone[48].
        /// </summary>
        public string ZoneSmsText49
        {
            get
            {
                return GetSmsTxt(49);
            }
            set
            {
                SetSmsTxt(49, value);
                OnPropertyChanged("IsChangedZoneSmsText49");
            }
        }

        public string OriginalZoneSmsText49
        {
            get
            {
                return GetSmsTxtOrig(49);
            }
        }

        public bool IsChangedZoneSmsText49
        {
            get
            {
                return !ZoneSmsText49.Equals(OriginalZoneSmsText49);
            }
        }


        /// <summary>
        /// Zone 50 uses DescriptionPanelZone[49]; its setter raises IsChangedZoneSmsText50.
        /// </summary>
        public string ZoneSmsText50
        {
            get
            {
                return GetSmsTxt(50);
            }
            set
            {
                SetSmsTxt(50, value);
                OnPropertyChanged("IsChangedZoneSmsText50");
            }
        }

        public string OriginalZoneSmsText50
        {
            get
            {
                return GetSmsTxtOrig(50);
            }
        }

        public bool IsChangedZoneSmsText50
        {
            get
            {
                return !ZoneSmsText50.Equals(OriginalZoneSmsText50);
            }
        }


        /// <summary>
        /// Zone 51 uses DescriptionPanelZone[50].
        /// </summary>
        public string ZoneSmsText51
        {
            get
            {
                return GetSmsTxt(51);
            }
            set
            {
                SetSmsTxt(51, value);
                OnPropertyChanged("IsChangedZoneSmsText51");
            }
        }

        public string OriginalZoneSmsText51
        {
            get
            {
                return GetSmsTxtOrig(51);
            }
        }

        public bool IsChangedZoneSmsText51
        {
            get
            {
                return !ZoneSmsText51.Equals(OriginalZoneSmsText51);
            }
        }


        /// <summary>
        /// Zone 52 uses DescriptionPanelZone[51].
        /// </summary>
        public string ZoneSmsText52
        {
            get
            {
                return GetSmsTxt(52);
            }
            set
            {
                SetSmsTxt(52, value);
                OnPropertyChanged("IsChangedZoneSmsText52");
            }
        }

        public string OriginalZoneSmsText52
        {
            get
            {
                return GetSmsTxtOrig(52);
            }
        }

        public bool IsChangedZoneSmsText52
        {
            get
            {
                return !ZoneSmsText52.Equals(OriginalZoneSmsText52);
            }
        }


        /// <summary>
        /// Zone 53 uses DescriptionPanelZone[52].
        /// </summary>
        public string ZoneSmsText53
        {
            get
            {
                return GetSmsTxt(53);
            }
            set
            {
                SetSmsTxt(53, value);
                OnPropertyChanged("IsChangedZoneSmsText53");
            }
        }

        public string OriginalZoneSmsText53
        {
            get
            {
                return GetSmsTxtOrig(53);
            }
        }

        public bool IsChangedZoneSmsText53
        {
            get
            {
                return !ZoneSmsText53.Equals(OriginalZoneSmsText53);
            }
        }


        /// <summary>
        /// Zone 54 uses DescriptionPanelZone[53].
        /// </summary>
        public string ZoneSmsText54
        {
            get
            {
                return GetSmsTxt(54);
            }
            set
            {
                SetSmsTxt(54, value);
                OnPropertyChanged("IsChangedZoneSmsText54");
            }
        }

        public string OriginalZoneSmsText54
        {
            get
            {
                return GetSmsTxtOrig(54);
            }
        }

        public bool IsChangedZoneSmsText54
        {
            get
            {
                return !ZoneSmsText54.Equals(OriginalZoneSmsText54);
            }
        }


        /// <summary>
        /// Zone 55 uses DescriptionPanelZone[54].
        /// </summary>
        public string ZoneSmsText55
        {
            get
            {
                return GetSmsTxt(55);
            }
            set
            {
                SetSmsTxt(55, value);
                OnPropertyChanged("IsChangedZoneSmsText55");
            }
        }

        public string OriginalZoneSmsText55
        {
            get
            {
                return GetSmsTxtOrig(55);
            }
        }

        public bool IsChangedZoneSmsText55
        {
            get
            {
                return !ZoneSmsText55.Equals(OriginalZoneSmsText55);
            }
        }


        /// <summary>
        /// Zone 56 uses DescriptionPanelZone[55].
        /// </summary>
        public string ZoneSmsText56
        {
            get
            {
                return GetSmsTxt(56);
            }
            set
            {
                SetSmsTxt(56, value);
                OnPropertyChanged("IsChangedZoneSmsText56");
            }
        }

        public string OriginalZoneSmsText56
        {
            get
            {
                return GetSmsTxtOrig(56);
            }
        }

        public bool IsChangedZoneSmsText56
        {
            get
            {
                return !ZoneSmsText56.Equals(OriginalZoneSmsText56);
            }
        }


        /// <summary>
        /// Zone 57 uses DescriptionPanelZone[56].
        /// </summary>
        public string ZoneSmsText57
        {
            get
            {
                return GetSmsTxt(57);
            }
            set
            {
                SetSmsTxt(57, value);
                OnPropertyChanged("IsChangedZoneSmsText57");
            }
        }

        public string OriginalZoneSmsText57
        {
            get
            {
                return GetSmsTxtOrig(57);
            }
        }

        public bool IsChangedZoneSmsText57
        {
            get
            {
                return !ZoneSmsText57.Equals(OriginalZoneSmsText57);
            }
        }


        /// <summary>
        /// Zone 58 uses DescriptionPanelZone[57].
        /// </summary>
        public string ZoneSmsText58
        {
            get
            {
                return GetSmsTxt(58);
            }
            set
            {
                SetSmsTxt(58, value);
                OnPropertyChanged("IsChangedZoneSmsText58");
            }
        }

        public string OriginalZoneSmsText58
        {
            get
            {
                return GetSmsTxtOrig(58);
            }
        }

        public bool IsChangedZoneSmsText58
        {
            get
            {
                return !ZoneSmsText58.Equals(OriginalZoneSmsText58);
            }
        }


        /// <summary>
        /// Zone 59 uses DescriptionPanelZone[58].
        /// </summary>
        public string ZoneSmsText59
        {
            get
            {
                return GetSmsTxt(59);
            }
            set
            {
                SetSmsTxt(59, value);
                OnPropertyChanged("IsChangedZoneSmsText59");
            }
        }

        public string OriginalZoneSmsText59
        {
            get
            {
                return GetSmsTxtOrig(59);
            }
        }

        public bool IsChangedZoneSmsText59
        {
            get
            {
                return !ZoneSmsText59.Equals(OriginalZoneSmsText59);
            }
        }


        /// <summary>
        /// Zone 60 uses DescriptionPanelZone[59].
        /// </summary>
        public string ZoneSmsText60
        {
            get
            {
                return GetSmsTxt(60);
            }
            set
            {
                SetSmsTxt(60, value);
                OnPropertyChanged("IsChangedZoneSmsText60");
            }
        }

        public string OriginalZoneSmsText60
        {
            get
            {
                return GetSmsTxtOrig(60);
            }
        }

        public bool IsChangedZoneSmsText60
        {
            get
            {
                return !ZoneSmsText60.Equals(OriginalZoneSmsText60);
            }
        }


        /// <summary>
        /// Zone 61 uses DescriptionPanelZone[60].
        /// </summary>
        public string ZoneSmsText61
        {
            get
            {
                return GetSmsTxt(61);
            }
            set
            {
                SetSmsTxt(61, value);
                OnPropertyChanged("IsChangedZoneSmsText61");
            }
        }

        public string OriginalZoneSmsText61
        {
            get
            {
                return GetSmsTxtOrig(61);
            }
        }

        public bool IsChangedZoneSmsText61
        {
            get
            {
                return !ZoneSmsText61.Equals(OriginalZoneSmsText61);
            }
        }


        /// <summary>
        /// Zone 62 uses DescriptionPanelZone[61].
        /// </summary>
        public string ZoneSmsText62
        {
            get
            {
                return GetSmsTxt(62);
            }
            set
            {
                SetSmsTxt(62, value);
                OnPropertyChanged("IsChangedZoneSmsText62");
            }
        }

        public string OriginalZoneSmsText62
        {
            get
            {
                return GetSmsTxtOrig(62);
            }
        }

        public bool IsChangedZoneSmsText62
        {
            get
            {
                return !ZoneSmsText62.Equals(OriginalZoneSmsText62);
            }
        }


        /// <summary>
        /// Zone 63 uses DescriptionPanelZone[62].
        /// </summary>
        public string ZoneSmsText63
        {
            get
            {
                return GetSmsTxt(63);
            }
            set
            {
                SetSmsTxt(63, value);
                OnPropertyChanged("IsChangedZoneSmsText63");
            }
        }

        public string OriginalZoneSmsText63
        {
            get
            {
                return GetSmsTxtOrig(63);
            }
        }

        public bool IsChangedZoneSmsText63
        {
            get
            {
                return !ZoneSmsText63.Equals(OriginalZoneSmsText63);
            }
        }


        /// <summary>
        /// Zone 64 uses DescriptionPanelZone[63], the highest index these properties use.
        /// </summary>
        public string ZoneSmsText64
        {
            get
            {
                return GetSmsTxt(64);
            }
            set
            {
                SetSmsTxt(64, value);
                OnPropertyChanged("IsChangedZoneSmsText64");
            }
        }

        public string OriginalZoneSmsText64
        {
            get
            {
                return GetSmsTxtOrig(64);
            }
        }

        public bool IsChangedZoneSmsText64
        {
            get
            {
                return !ZoneSmsText64.Equals(OriginalZoneSmsText64);
            }
        }

        #endregion

        #region AlarmButtons
        /// <summary>
        /// Num is the 0-based button index: byte Num / 8 of alarmButtons holds bit Num % 8. A
        /// cleared bit reads as true. For example, Num 10 tests byte 1 with mask 0x04.
        /// </summary>
        private bool GetAlrmBtnValue(int Num)
        {
            int num1 = Num/8;
            int num2 = Num - num1*8;
            return (ConfigProxy.Configuration.alarmButtons[num1] & (1 << num2)) == 0;
        }

        /// <summary>
        /// Applies the same byte, bit and inverted reading to the original configuration's
        /// alarmButtons.
        /// </summary>
        private bool GetOriginalAlrmBtnValue(int Num)
        {
            int num1 = Num / 8;
            int num2 = Num - num1 * 8;
            return (ConfigProxyOrig.Configuration.alarmButtons[num1] & (1 << num2)) == 0;
        }

        /// <summary>
        /// False sets the button's bit and true clears it, the reverse of what the stored bit looks
        /// like. Only that one bit of the byte changes. For example, Num 10 with false ORs 0x04
        /// into byte 1.
        /// </summary>
        public void SetAlrmBtnValue(ushort Num, bool value)
        {
            int num1 = Num / 8;
            int num2 = Num - num1 * 8;
            if (!value)
            {
                ConfigProxy.Configuration.alarmButtons[num1] |= (byte)(1 << num2);
            }
            else
            {
                ConfigProxy.Configuration.alarmButtons[num1] &= (byte)~(1 << num2);
            }

            // The name is built from the 0-based index plus one, so Num 10 raises
            // IsChangedAlrmBtn11, matching the 1-based property names.
            string propertyName = "IsChangedAlrmBtn" + (Num + 1).ToString();
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Button 1 is byte 0, mask 0x01.
        /// </summary>
        public bool AlrmBtn1
        {
            get { return GetAlrmBtnValue(0); }
            set { SetAlrmBtnValue(0, value); }
        }

        public bool OriginalAlrmBtn1
        {
            get { return GetOriginalAlrmBtnValue(0); }
        }

        public bool IsChangedAlrmBtn1
        {
            get { return !AlrmBtn1.Equals(OriginalAlrmBtn1); }
        }


        /// <summary>
        /// Button 2 is byte 0, mask 0x02.
        /// </summary>
        public bool AlrmBtn2
        {
            get { return GetAlrmBtnValue(1); }
            set { SetAlrmBtnValue(1, value); }
        }

        public bool OriginalAlrmBtn2
        {
            get { return GetOriginalAlrmBtnValue(1); }
        }

        public bool IsChangedAlrmBtn2
        {
            get { return !AlrmBtn2.Equals(OriginalAlrmBtn2); }
        }

        /// <summary>
        /// Button 3 is byte 0, mask 0x04.
        /// </summary>
        public bool AlrmBtn3
        {
            get { return GetAlrmBtnValue(2); }
            set { SetAlrmBtnValue(2, value); }
        }

        public bool OriginalAlrmBtn3
        {
            get { return GetOriginalAlrmBtnValue(2); }
        }

        public bool IsChangedAlrmBtn3
        {
            get { return !AlrmBtn3.Equals(OriginalAlrmBtn3); }
        }

        /// <summary>
        /// Button 4 is byte 0, mask 0x08.
        /// </summary>
        public bool AlrmBtn4
        {
            get { return GetAlrmBtnValue(3); }
            set { SetAlrmBtnValue(3, value); }
        }

        public bool OriginalAlrmBtn4
        {
            get { return GetOriginalAlrmBtnValue(3); }
        }

        public bool IsChangedAlrmBtn4
        {
            get { return !AlrmBtn4.Equals(OriginalAlrmBtn4); }
        }


        /// <summary>
        /// Button 5 is byte 0, mask 0x10.
        /// </summary>
        public bool AlrmBtn5
        {
            get { return GetAlrmBtnValue(4); }
            set { SetAlrmBtnValue(4, value); }
        }

        public bool OriginalAlrmBtn5
        {
            get { return GetOriginalAlrmBtnValue(4); }
        }

        public bool IsChangedAlrmBtn5
        {
            get { return !AlrmBtn5.Equals(OriginalAlrmBtn5); }
        }

        /// <summary>
        /// Button 6 is byte 0, mask 0x20.
        /// </summary>
        public bool AlrmBtn6
        {
            get { return GetAlrmBtnValue(5); }
            set { SetAlrmBtnValue(5, value); }
        }

        public bool OriginalAlrmBtn6
        {
            get { return GetOriginalAlrmBtnValue(5); }
        }

        public bool IsChangedAlrmBtn6
        {
            get { return !AlrmBtn6.Equals(OriginalAlrmBtn6); }
        }

        /// <summary>
        /// Button 7 is byte 0, mask 0x40.
        /// </summary>
        public bool AlrmBtn7
        {
            get { return GetAlrmBtnValue(6); }
            set { SetAlrmBtnValue(6, value); }
        }

        public bool OriginalAlrmBtn7
        {
            get { return GetOriginalAlrmBtnValue(6); }
        }

        public bool IsChangedAlrmBtn7
        {
            get { return !AlrmBtn7.Equals(OriginalAlrmBtn7); }
        }

        /// <summary>
        /// Button 8 is byte 0, mask 0x80, the last bit of the first byte.
        /// </summary>
        public bool AlrmBtn8
        {
            get { return GetAlrmBtnValue(7); }
            set { SetAlrmBtnValue(7, value); }
        }

        public bool OriginalAlrmBtn8
        {
            get { return GetOriginalAlrmBtnValue(7); }
        }

        public bool IsChangedAlrmBtn8
        {
            get { return !AlrmBtn8.Equals(OriginalAlrmBtn8); }
        }


        /// <summary>
        /// Button 9 is byte 1, mask 0x01.
        /// </summary>
        public bool AlrmBtn9
        {
            get { return GetAlrmBtnValue(8); }
            set { SetAlrmBtnValue(8, value); }
        }

        public bool OriginalAlrmBtn9
        {
            get { return GetOriginalAlrmBtnValue(8); }
        }

        public bool IsChangedAlrmBtn9
        {
            get { return !AlrmBtn9.Equals(OriginalAlrmBtn9); }
        }

        /// <summary>
        /// Button 10 is byte 1, mask 0x02.
        /// </summary>
        public bool AlrmBtn10
        {
            get { return GetAlrmBtnValue(9); }
            set { SetAlrmBtnValue(9, value); }
        }

        public bool OriginalAlrmBtn10
        {
            get { return GetOriginalAlrmBtnValue(9); }
        }

        public bool IsChangedAlrmBtn10
        {
            get { return !AlrmBtn10.Equals(OriginalAlrmBtn10); }
        }

        /// <summary>
        /// Button 11 is byte 1, mask 0x04.
        /// </summary>
        public bool AlrmBtn11
        {
            get { return GetAlrmBtnValue(10); }
            set { SetAlrmBtnValue(10, value); }
        }

        public bool OriginalAlrmBtn11
        {
            get { return GetOriginalAlrmBtnValue(10); }
        }

        public bool IsChangedAlrmBtn11
        {
            get { return !AlrmBtn11.Equals(OriginalAlrmBtn11); }
        }

        /// <summary>
        /// Button 12 is byte 1, mask 0x08.
        /// </summary>
        public bool AlrmBtn12
        {
            get { return GetAlrmBtnValue(11); }
            set { SetAlrmBtnValue(11, value); }
        }

        public bool OriginalAlrmBtn12
        {
            get { return GetOriginalAlrmBtnValue(11); }
        }

        public bool IsChangedAlrmBtn12
        {
            get { return !AlrmBtn12.Equals(OriginalAlrmBtn12); }
        }

        /// <summary>
        /// Button 13 is byte 1, mask 0x10.
        /// </summary>
        public bool AlrmBtn13
        {
            get { return GetAlrmBtnValue(12); }
            set { SetAlrmBtnValue(12, value); }
        }

        public bool OriginalAlrmBtn13
        {
            get { return GetOriginalAlrmBtnValue(12); }
        }

        public bool IsChangedAlrmBtn13
        {
            get { return !AlrmBtn13.Equals(OriginalAlrmBtn13); }
        }

        /// <summary>
        /// Button 14 is byte 1, mask 0x20.
        /// </summary>
        public bool AlrmBtn14
        {
            get { return GetAlrmBtnValue(13); }
            set { SetAlrmBtnValue(13, value); }
        }

        public bool OriginalAlrmBtn14
        {
            get { return GetOriginalAlrmBtnValue(13); }
        }

        public bool IsChangedAlrmBtn14
        {
            get { return !AlrmBtn14.Equals(OriginalAlrmBtn14); }
        }

        /// <summary>
        /// Button 15 is byte 1, mask 0x40.
        /// </summary>
        public bool AlrmBtn15
        {
            get { return GetAlrmBtnValue(14); }
            set { SetAlrmBtnValue(14, value); }
        }

        public bool OriginalAlrmBtn15
        {
            get { return GetOriginalAlrmBtnValue(14); }
        }

        public bool IsChangedAlrmBtn15
        {
            get { return !AlrmBtn15.Equals(OriginalAlrmBtn15); }
        }

        /// <summary>
        /// Button 16 is byte 1, mask 0x80.
        /// </summary>
        public bool AlrmBtn16
        {
            get { return GetAlrmBtnValue(15); }
            set { SetAlrmBtnValue(15, value); }
        }

        public bool OriginalAlrmBtn16
        {
            get { return GetOriginalAlrmBtnValue(15); }
        }

        public bool IsChangedAlrmBtn16
        {
            get { return !AlrmBtn16.Equals(OriginalAlrmBtn16); }
        }

        /// <summary>
        /// Button 17 is byte 2, mask 0x01.
        /// </summary>
        public bool AlrmBtn17
        {
            get { return GetAlrmBtnValue(16); }
            set { SetAlrmBtnValue(16, value); }
        }

        public bool OriginalAlrmBtn17
        {
            get { return GetOriginalAlrmBtnValue(16); }
        }

        public bool IsChangedAlrmBtn17
        {
            get { return !AlrmBtn17.Equals(OriginalAlrmBtn17); }
        }

        /// <summary>
        /// Button 18 is byte 2, mask 0x02.
        /// </summary>
        public bool AlrmBtn18
        {
            get { return GetAlrmBtnValue(17); }
            set { SetAlrmBtnValue(17, value); }
        }

        public bool OriginalAlrmBtn18
        {
            get { return GetOriginalAlrmBtnValue(17); }
        }

        public bool IsChangedAlrmBtn18
        {
            get { return !AlrmBtn18.Equals(OriginalAlrmBtn18); }
        }

        /// <summary>
        /// Button 19 is byte 2, mask 0x04.
        /// </summary>
        public bool AlrmBtn19
        {
            get { return GetAlrmBtnValue(18); }
            set { SetAlrmBtnValue(18, value); }
        }

        public bool OriginalAlrmBtn19
        {
            get { return GetOriginalAlrmBtnValue(18); }
        }

        public bool IsChangedAlrmBtn19
        {
            get { return !AlrmBtn19.Equals(OriginalAlrmBtn19); }
        }

        /// <summary>
        /// Button 20 is byte 2, mask 0x08.
        /// </summary>
        public bool AlrmBtn20
        {
            get { return GetAlrmBtnValue(19); }
            set { SetAlrmBtnValue(19, value); }
        }

        public bool OriginalAlrmBtn20
        {
            get { return GetOriginalAlrmBtnValue(19); }
        }

        public bool IsChangedAlrmBtn20
        {
            get { return !AlrmBtn20.Equals(OriginalAlrmBtn20); }
        }

        /// <summary>
        /// Button 21 is byte 2, mask 0x10.
        /// </summary>
        public bool AlrmBtn21
        {
            get { return GetAlrmBtnValue(20); }
            set { SetAlrmBtnValue(20, value); }
        }

        public bool OriginalAlrmBtn21
        {
            get { return GetOriginalAlrmBtnValue(20); }
        }

        public bool IsChangedAlrmBtn21
        {
            get { return !AlrmBtn21.Equals(OriginalAlrmBtn21); }
        }

        /// <summary>
        /// Button 22 is byte 2, mask 0x20.
        /// </summary>
        public bool AlrmBtn22
        {
            get { return GetAlrmBtnValue(21); }
            set { SetAlrmBtnValue(21, value); }
        }

        public bool OriginalAlrmBtn22
        {
            get { return GetOriginalAlrmBtnValue(21); }
        }

        public bool IsChangedAlrmBtn22
        {
            get { return !AlrmBtn22.Equals(OriginalAlrmBtn22); }
        }


        /// <summary>
        /// Button 23 is byte 2, mask 0x40.
        /// </summary>
        public bool AlrmBtn23
        {
            get { return GetAlrmBtnValue(22); }
            set { SetAlrmBtnValue(22, value); }
        }

        public bool OriginalAlrmBtn23
        {
            get { return GetOriginalAlrmBtnValue(22); }
        }

        public bool IsChangedAlrmBtn23
        {
            get { return !AlrmBtn23.Equals(OriginalAlrmBtn23); }
        }

        /// <summary>
        /// Button 24 is byte 2, mask 0x80.
        /// </summary>
        public bool AlrmBtn24
        {
            get { return GetAlrmBtnValue(23); }
            set { SetAlrmBtnValue(23, value); }
        }

        public bool OriginalAlrmBtn24
        {
            get { return GetOriginalAlrmBtnValue(23); }
        }

        public bool IsChangedAlrmBtn24
        {
            get { return !AlrmBtn24.Equals(OriginalAlrmBtn24); }
        }

        /// <summary>
        /// Button 25 is byte 3, mask 0x01.
        /// </summary>
        public bool AlrmBtn25
        {
            get { return GetAlrmBtnValue(24); }
            set { SetAlrmBtnValue(24, value); }
        }

        public bool OriginalAlrmBtn25
        {
            get { return GetOriginalAlrmBtnValue(24); }
        }

        public bool IsChangedAlrmBtn25
        {
            get { return !AlrmBtn25.Equals(OriginalAlrmBtn25); }
        }

        /// <summary>
        /// Button 26 is byte 3, mask 0x02.
        /// </summary>
        public bool AlrmBtn26
        {
            get { return GetAlrmBtnValue(25); }
            set { SetAlrmBtnValue(25, value); }
        }

        public bool OriginalAlrmBtn26
        {
            get { return GetOriginalAlrmBtnValue(25); }
        }

        public bool IsChangedAlrmBtn26
        {
            get { return !AlrmBtn26.Equals(OriginalAlrmBtn26); }
        }

        /// <summary>
        /// Button 27 is byte 3, mask 0x04.
        /// </summary>
        public bool AlrmBtn27
        {
            get { return GetAlrmBtnValue(26); }
            set { SetAlrmBtnValue(26, value); }
        }

        public bool OriginalAlrmBtn27
        {
            get { return GetOriginalAlrmBtnValue(26); }
        }

        public bool IsChangedAlrmBtn27
        {
            get { return !AlrmBtn27.Equals(OriginalAlrmBtn27); }
        }

        /// <summary>
        /// Button 28 is byte 3, mask 0x08.
        /// </summary>
        public bool AlrmBtn28
        {
            get { return GetAlrmBtnValue(27); }
            set { SetAlrmBtnValue(27, value); }
        }

        public bool OriginalAlrmBtn28
        {
            get { return GetOriginalAlrmBtnValue(27); }
        }

        public bool IsChangedAlrmBtn28
        {
            get { return !AlrmBtn28.Equals(OriginalAlrmBtn28); }
        }


        /// <summary>
        /// Button 29 is byte 3, mask 0x10.
        /// </summary>
        public bool AlrmBtn29
        {
            get { return GetAlrmBtnValue(28); }
            set { SetAlrmBtnValue(28, value); }
        }

        public bool OriginalAlrmBtn29
        {
            get { return GetOriginalAlrmBtnValue(28); }
        }

        public bool IsChangedAlrmBtn29
        {
            get { return !AlrmBtn29.Equals(OriginalAlrmBtn29); }
        }

        /// <summary>
        /// Button 30 is byte 3, mask 0x20.
        /// </summary>
        public bool AlrmBtn30
        {
            get { return GetAlrmBtnValue(29); }
            set { SetAlrmBtnValue(29, value); }
        }

        public bool OriginalAlrmBtn30
        {
            get { return GetOriginalAlrmBtnValue(29); }
        }

        public bool IsChangedAlrmBtn30
        {
            get { return !AlrmBtn30.Equals(OriginalAlrmBtn30); }
        }

        /// <summary>
        /// Button 31 is byte 3, mask 0x40.
        /// </summary>
        public bool AlrmBtn31
        {
            get { return GetAlrmBtnValue(30); }
            set { SetAlrmBtnValue(30, value); }
        }

        public bool OriginalAlrmBtn31
        {
            get { return GetOriginalAlrmBtnValue(30); }
        }

        public bool IsChangedAlrmBtn31
        {
            get { return !AlrmBtn31.Equals(OriginalAlrmBtn31); }
        }

        /// <summary>
        /// Button 32 is byte 3, mask 0x80.
        /// </summary>
        public bool AlrmBtn32
        {
            get { return GetAlrmBtnValue(31); }
            set { SetAlrmBtnValue(31, value); }
        }

        public bool OriginalAlrmBtn32
        {
            get { return GetOriginalAlrmBtnValue(31); }
        }

        public bool IsChangedAlrmBtn32
        {
            get { return !AlrmBtn32.Equals(OriginalAlrmBtn32); }
        }


        /// <summary>
        /// Button 33 is byte 4, mask 0x01.
        /// </summary>
        public bool AlrmBtn33
        {
            get { return GetAlrmBtnValue(32); }
            set { SetAlrmBtnValue(32, value); }
        }

        public bool OriginalAlrmBtn33
        {
            get { return GetOriginalAlrmBtnValue(32); }
        }

        public bool IsChangedAlrmBtn33
        {
            get { return !AlrmBtn33.Equals(OriginalAlrmBtn33); }
        }

        /// <summary>
        /// Button 34 is byte 4, mask 0x02.
        /// </summary>
        public bool AlrmBtn34
        {
            get { return GetAlrmBtnValue(33); }
            set { SetAlrmBtnValue(33, value); }
        }

        public bool OriginalAlrmBtn34
        {
            get { return GetOriginalAlrmBtnValue(33); }
        }

        public bool IsChangedAlrmBtn34
        {
            get { return !AlrmBtn34.Equals(OriginalAlrmBtn34); }
        }

        /// <summary>
        /// Button 35 is byte 4, mask 0x04.
        /// </summary>
        public bool AlrmBtn35
        {
            get { return GetAlrmBtnValue(34); }
            set { SetAlrmBtnValue(34, value); }
        }

        public bool OriginalAlrmBtn35
        {
            get { return GetOriginalAlrmBtnValue(34); }
        }

        public bool IsChangedAlrmBtn35
        {
            get { return !AlrmBtn35.Equals(OriginalAlrmBtn35); }
        }

        /// <summary>
        /// Button 36 is byte 4, mask 0x08.
        /// </summary>
        public bool AlrmBtn36
        {
            get { return GetAlrmBtnValue(35); }
            set { SetAlrmBtnValue(35, value); }
        }

        public bool OriginalAlrmBtn36
        {
            get { return GetOriginalAlrmBtnValue(35); }
        }

        public bool IsChangedAlrmBtn36
        {
            get { return !AlrmBtn36.Equals(OriginalAlrmBtn36); }
        }


        /// <summary>
        /// Button 37 is byte 4, mask 0x10.
        /// </summary>
        public bool AlrmBtn37
        {
            get { return GetAlrmBtnValue(36); }
            set { SetAlrmBtnValue(36, value); }
        }

        public bool OriginalAlrmBtn37
        {
            get { return GetOriginalAlrmBtnValue(36); }
        }

        public bool IsChangedAlrmBtn37
        {
            get { return !AlrmBtn37.Equals(OriginalAlrmBtn37); }
        }

        /// <summary>
        /// Button 38 is byte 4, mask 0x20.
        /// </summary>
        public bool AlrmBtn38
        {
            get { return GetAlrmBtnValue(37); }
            set { SetAlrmBtnValue(37, value); }
        }

        public bool OriginalAlrmBtn38
        {
            get { return GetOriginalAlrmBtnValue(37); }
        }

        public bool IsChangedAlrmBtn38
        {
            get { return !AlrmBtn38.Equals(OriginalAlrmBtn38); }
        }

        /// <summary>
        /// Button 39 is byte 4, mask 0x40.
        /// </summary>
        public bool AlrmBtn39
        {
            get { return GetAlrmBtnValue(38); }
            set { SetAlrmBtnValue(38, value); }
        }

        public bool OriginalAlrmBtn39
        {
            get { return GetOriginalAlrmBtnValue(38); }
        }

        public bool IsChangedAlrmBtn39
        {
            get { return !AlrmBtn39.Equals(OriginalAlrmBtn39); }
        }

        /// <summary>
        /// Button 40 is byte 4, mask 0x80.
        /// </summary>
        public bool AlrmBtn40
        {
            get { return GetAlrmBtnValue(39); }
            set { SetAlrmBtnValue(39, value); }
        }

        public bool OriginalAlrmBtn40
        {
            get { return GetOriginalAlrmBtnValue(39); }
        }

        public bool IsChangedAlrmBtn40
        {
            get { return !AlrmBtn40.Equals(OriginalAlrmBtn40); }
        }



        /// <summary>
        /// Button 41 is byte 5, mask 0x01.
        /// </summary>
        public bool AlrmBtn41
        {
            get { return GetAlrmBtnValue(40); }
            set { SetAlrmBtnValue(40, value); }
        }

        public bool OriginalAlrmBtn41
        {
            get { return GetOriginalAlrmBtnValue(40); }
        }

        public bool IsChangedAlrmBtn41
        {
            get { return !AlrmBtn41.Equals(OriginalAlrmBtn41); }
        }

        /// <summary>
        /// Button 42 is byte 5, mask 0x02.
        /// </summary>
        public bool AlrmBtn42
        {
            get { return GetAlrmBtnValue(41); }
            set { SetAlrmBtnValue(41, value); }
        }

        public bool OriginalAlrmBtn42
        {
            get { return GetOriginalAlrmBtnValue(41); }
        }

        public bool IsChangedAlrmBtn42
        {
            get { return !AlrmBtn42.Equals(OriginalAlrmBtn42); }
        }

        /// <summary>
        /// Button 43 is byte 5, mask 0x04.
        /// </summary>
        public bool AlrmBtn43
        {
            get { return GetAlrmBtnValue(42); }
            set { SetAlrmBtnValue(42, value); }
        }

        public bool OriginalAlrmBtn43
        {
            get { return GetOriginalAlrmBtnValue(42); }
        }

        public bool IsChangedAlrmBtn43
        {
            get { return !AlrmBtn43.Equals(OriginalAlrmBtn43); }
        }

        /// <summary>
        /// Button 44 is byte 5, mask 0x08.
        /// </summary>
        public bool AlrmBtn44
        {
            get { return GetAlrmBtnValue(43); }
            set { SetAlrmBtnValue(43, value); }
        }

        public bool OriginalAlrmBtn44
        {
            get { return GetOriginalAlrmBtnValue(43); }
        }

        public bool IsChangedAlrmBtn44
        {
            get { return !AlrmBtn44.Equals(OriginalAlrmBtn44); }
        }


        /// <summary>
        /// Button 45 is byte 5, mask 0x10.
        /// </summary>
        public bool AlrmBtn45
        {
            get { return GetAlrmBtnValue(44); }
            set { SetAlrmBtnValue(44, value); }
        }

        public bool OriginalAlrmBtn45
        {
            get { return GetOriginalAlrmBtnValue(44); }
        }

        public bool IsChangedAlrmBtn45
        {
            get { return !AlrmBtn45.Equals(OriginalAlrmBtn45); }
        }

        /// <summary>
        /// Button 46 is byte 5, mask 0x20.
        /// </summary>
        public bool AlrmBtn46
        {
            get { return GetAlrmBtnValue(45); }
            set { SetAlrmBtnValue(45, value); }
        }

        public bool OriginalAlrmBtn46
        {
            get { return GetOriginalAlrmBtnValue(45); }
        }

        public bool IsChangedAlrmBtn46
        {
            get { return !AlrmBtn46.Equals(OriginalAlrmBtn46); }
        }

        /// <summary>
        /// Button 47 is byte 5, mask 0x40.
        /// </summary>
        public bool AlrmBtn47
        {
            get { return GetAlrmBtnValue(46); }
            set { SetAlrmBtnValue(46, value); }
        }

        public bool OriginalAlrmBtn47
        {
            get { return GetOriginalAlrmBtnValue(46); }
        }

        public bool IsChangedAlrmBtn47
        {
            get { return !AlrmBtn47.Equals(OriginalAlrmBtn47); }
        }

        /// <summary>
        /// Button 48 is byte 5, mask 0x80.
        /// </summary>
        public bool AlrmBtn48
        {
            get { return GetAlrmBtnValue(47); }
            set { SetAlrmBtnValue(47, value); }
        }

        public bool OriginalAlrmBtn48
        {
            get { return GetOriginalAlrmBtnValue(47); }
        }

        public bool IsChangedAlrmBtn48
        {
            get { return !AlrmBtn48.Equals(OriginalAlrmBtn48); }
        }




        /// <summary>
        /// Button 49 is byte 6, mask 0x01.
        /// </summary>
        public bool AlrmBtn49
        {
            get { return GetAlrmBtnValue(48); }
            set { SetAlrmBtnValue(48, value); }
        }

        public bool OriginalAlrmBtn49
        {
            get { return GetOriginalAlrmBtnValue(48); }
        }

        public bool IsChangedAlrmBtn49
        {
            get { return !AlrmBtn49.Equals(OriginalAlrmBtn49); }
        }

        /// <summary>
        /// Button 50 is byte 6, mask 0x02.
        /// </summary>
        public bool AlrmBtn50
        {
            get { return GetAlrmBtnValue(49); }
            set { SetAlrmBtnValue(49, value); }
        }

        public bool OriginalAlrmBtn50
        {
            get { return GetOriginalAlrmBtnValue(49); }
        }

        public bool IsChangedAlrmBtn50
        {
            get { return !AlrmBtn50.Equals(OriginalAlrmBtn50); }
        }

        /// <summary>
        /// Button 51 is byte 6, mask 0x04.
        /// </summary>
        public bool AlrmBtn51
        {
            get { return GetAlrmBtnValue(50); }
            set { SetAlrmBtnValue(50, value); }
        }

        public bool OriginalAlrmBtn51
        {
            get { return GetOriginalAlrmBtnValue(50); }
        }

        public bool IsChangedAlrmBtn51
        {
            get { return !AlrmBtn51.Equals(OriginalAlrmBtn51); }
        }

        /// <summary>
        /// Button 52 is byte 6, mask 0x08.
        /// </summary>
        public bool AlrmBtn52
        {
            get { return GetAlrmBtnValue(51); }
            set { SetAlrmBtnValue(51, value); }
        }

        public bool OriginalAlrmBtn52
        {
            get { return GetOriginalAlrmBtnValue(51); }
        }

        public bool IsChangedAlrmBtn52
        {
            get { return !AlrmBtn52.Equals(OriginalAlrmBtn52); }
        }


        /// <summary>
        /// Button 53 is byte 6, mask 0x10.
        /// </summary>
        public bool AlrmBtn53
        {
            get { return GetAlrmBtnValue(52); }
            set { SetAlrmBtnValue(52, value); }
        }

        public bool OriginalAlrmBtn53
        {
            get { return GetOriginalAlrmBtnValue(52); }
        }

        public bool IsChangedAlrmBtn53
        {
            get { return !AlrmBtn53.Equals(OriginalAlrmBtn53); }
        }

        /// <summary>
        /// Button 54 is byte 6, mask 0x20.
        /// </summary>
        public bool AlrmBtn54
        {
            get { return GetAlrmBtnValue(53); }
            set { SetAlrmBtnValue(53, value); }
        }

        public bool OriginalAlrmBtn54
        {
            get { return GetOriginalAlrmBtnValue(53); }
        }

        public bool IsChangedAlrmBtn54
        {
            get { return !AlrmBtn54.Equals(OriginalAlrmBtn54); }
        }

        /// <summary>
        /// Button 55 is byte 6, mask 0x40.
        /// </summary>
        public bool AlrmBtn55
        {
            get { return GetAlrmBtnValue(54); }
            set { SetAlrmBtnValue(54, value); }
        }

        public bool OriginalAlrmBtn55
        {
            get { return GetOriginalAlrmBtnValue(54); }
        }

        public bool IsChangedAlrmBtn55
        {
            get { return !AlrmBtn55.Equals(OriginalAlrmBtn55); }
        }



        /// <summary>
        /// Button 56 is byte 6, mask 0x80.
        /// </summary>
        public bool AlrmBtn56
        {
            get { return GetAlrmBtnValue(55); }
            set { SetAlrmBtnValue(55, value); }
        }

        public bool OriginalAlrmBtn56
        {
            get { return GetOriginalAlrmBtnValue(55); }
        }

        public bool IsChangedAlrmBtn56
        {
            get { return !AlrmBtn56.Equals(OriginalAlrmBtn56); }
        }

        /// <summary>
        /// Button 57 is byte 7, mask 0x01.
        /// </summary>
        public bool AlrmBtn57
        {
            get { return GetAlrmBtnValue(56); }
            set { SetAlrmBtnValue(56, value); }
        }

        public bool OriginalAlrmBtn57
        {
            get { return GetOriginalAlrmBtnValue(56); }
        }

        public bool IsChangedAlrmBtn57
        {
            get { return !AlrmBtn57.Equals(OriginalAlrmBtn57); }
        }


        /// <summary>
        /// Button 58 is byte 7, mask 0x02.
        /// </summary>
        public bool AlrmBtn58
        {
            get { return GetAlrmBtnValue(57); }
            set { SetAlrmBtnValue(57, value); }
        }

        public bool OriginalAlrmBtn58
        {
            get { return GetOriginalAlrmBtnValue(57); }
        }

        public bool IsChangedAlrmBtn58
        {
            get { return !AlrmBtn58.Equals(OriginalAlrmBtn58); }
        }

        /// <summary>
        /// Button 59 is byte 7, mask 0x04.
        /// </summary>
        public bool AlrmBtn59
        {
            get { return GetAlrmBtnValue(58); }
            set { SetAlrmBtnValue(58, value); }
        }

        public bool OriginalAlrmBtn59
        {
            get { return GetOriginalAlrmBtnValue(58); }
        }

        public bool IsChangedAlrmBtn59
        {
            get { return !AlrmBtn59.Equals(OriginalAlrmBtn59); }
        }

        /// <summary>
        /// Button 60 is byte 7, mask 0x08.
        /// </summary>
        public bool AlrmBtn60
        {
            get { return GetAlrmBtnValue(59); }
            set { SetAlrmBtnValue(59, value); }
        }

        public bool OriginalAlrmBtn60
        {
            get { return GetOriginalAlrmBtnValue(59); }
        }

        public bool IsChangedAlrmBtn60
        {
            get { return !AlrmBtn60.Equals(OriginalAlrmBtn60); }
        }

        /// <summary>
        /// Button 61 is byte 7, mask 0x10.
        /// </summary>
        public bool AlrmBtn61
        {
            get { return GetAlrmBtnValue(60); }
            set { SetAlrmBtnValue(60, value); }
        }

        public bool OriginalAlrmBtn61
        {
            get { return GetOriginalAlrmBtnValue(60); }
        }

        public bool IsChangedAlrmBtn61
        {
            get { return !AlrmBtn61.Equals(OriginalAlrmBtn61); }
        }

        /// <summary>
        /// Button 62 is byte 7, mask 0x20.
        /// </summary>
        public bool AlrmBtn62
        {
            get { return GetAlrmBtnValue(61); }
            set { SetAlrmBtnValue(61, value); }
        }

        public bool OriginalAlrmBtn62
        {
            get { return GetOriginalAlrmBtnValue(61); }
        }

        public bool IsChangedAlrmBtn62
        {
            get { return !AlrmBtn62.Equals(OriginalAlrmBtn62); }
        }



        /// <summary>
        /// Button 63 is byte 7, mask 0x40.
        /// </summary>
        public bool AlrmBtn63
        {
            get { return GetAlrmBtnValue(62); }
            set { SetAlrmBtnValue(62, value); }
        }

        public bool OriginalAlrmBtn63
        {
            get { return GetOriginalAlrmBtnValue(62); }
        }

        public bool IsChangedAlrmBtn63
        {
            get { return !AlrmBtn63.Equals(OriginalAlrmBtn63); }
        }

        /// <summary>
        /// Button 64 is byte 7, mask 0x80, so the 64 buttons use exactly bytes 0 to 7.
        /// </summary>
        public bool AlrmBtn64
        {
            get { return GetAlrmBtnValue(63); }
            set { SetAlrmBtnValue(63, value); }
        }

        public bool OriginalAlrmBtn64
        {
            get { return GetOriginalAlrmBtnValue(63); }
        }

        public bool IsChangedAlrmBtn64
        {
            get { return !AlrmBtn64.Equals(OriginalAlrmBtn64); }
        }


        #endregion

        #region 

        /// <summary>
        /// Holds the texts "1" to "8" for selection; each text is one more than the AddrDsc value
        /// it stands for.
        /// </summary>
        public List<string> DeviceAddressList { get; set; }


        /// <summary>
        /// Returns empty without a proxy and null for a stored address above 7.
        /// </summary>
        public string DeviceAddress
        {
            get
            {
                string name = string.Empty;
                if (ConfigProxy != null)
                {
                    _deviceAddress.TryGetValue(ConfigProxy.Configuration.AddrDsc, out name);
                }
                return name;
            }

            // Stores the chosen text's key, for example "1" becomes AddrDsc 0.
            set
            {
                int value_deviceaddress = _deviceAddress.KeyByValue(value);
                if (ConfigProxy != null)
                {
                    ConfigProxy.Configuration.AddrDsc = (byte)value_deviceaddress;
                }
                OnPropertyChanged("IsChangedDeviceAddress");
            }
        }

        /// <summary>
        /// Decodes AddrDsc of the original configuration the same way; empty when there is no
        /// original.
        /// </summary>
        public string OriginalDeviceAddress
        {
            get
            {
                string name = string.Empty;
                if (ConfigProxyOrig != null)
                {
                    _deviceAddress.TryGetValue(ConfigProxyOrig.Configuration.AddrDsc, out name);
                }
                return name;
            }
        }

        public bool IsChangedDeviceAddress
        {
            get
            {
                return !DeviceAddress.Equals(OriginalDeviceAddress);
            }
        }

        /// <summary>
        /// True only for the DSC type, code 0. The TypeCentral setter raises its notification.
        /// </summary>
        public bool IsDsc
        {
            get
            {
                return ConfigProxy.Configuration.SJumpers == 0;
            }
        }


        // Код инсталлятора
        public string InstCode
        {
            // Returns the edited text, not a value decoded from the configuration; Update
            // refreshes it from the stored code.
            get
            {
                return _installerСode;
            }
            // Only keeps the text. The encoded code reaches the configuration when the binding
            // validates "InstCode" through the indexer.
            set
            {
                _installerСode = value;
                OnPropertyChanged("IsChangedInstCode");
            }
        }

        /// <summary>
        /// Decoded on every read from the original configuration by GetInstCodeOriginal.
        /// </summary>
        public string OriginalInstCode
        {
            get
            {
                return GetInstCodeOriginal();
            }
        }

        /// <summary>
        /// Compares the typed text with the decoded original. For example, typing "0123" against a
        /// stored "123" counts as changed.
        /// </summary>
        public bool IsChangedInstCode
        {
            get
            {
                return !InstCode.Equals(OriginalInstCode);
            }
        }


        // Добавить код инс
        private string AddInstCode(string value)
        {
            // Validates the text and, when it is valid, packs it into installerCode one decimal
            // digit per nibble, first digit in the lowest nibble, with unused nibbles left as 0xF.
            // It returns null on success and an error message otherwise.
            string rez = null;
            int num;
            Lun29CConfiguration cfgProxy = ConfigProxy.Configuration;
            
            // Accepts only 1 to 6 characters, all of them 0 to 9. int.TryParse alone would let
            // "-12" or " 12" through, and the character check rejects them.
            if (!int.TryParse(value, out num) || value.Length > 6 || !value.All(c => c >= '0' && c <= '9'))
            {
                // Empty text is not an error: it stores all-ones, which the decoders read back as
                // no code. Any other invalid text leaves installerCode as it was.
                if (string.IsNullOrEmpty(value))
                    cfgProxy.installerCode = UInt32.MaxValue;
                else
                    rez = Language.InvalidCharactersAllowedNum;
            }
            else
            {
                // Starting from all-ones and shifting in digits from the last to the first leaves
                // 0xF in the unused high nibbles. For example, "123" gives 0xFFFFFFF3, then
                // 0xFFFFFF32, then 0xFFFFF321.
                uint result = uint.MaxValue;
                char[] chrNumbers = value.ToCharArray();
                for (int i = chrNumbers.Length; i > 0; i--)
                {
                    uint local = (uint)(chrNumbers[i - 1] - '0');
                    result <<= 4;
                    result += local;
                }

                // A six-digit code such as "123456" is stored as 0xFF654321, keeping the top two
                // nibbles at 0xF.
                cfgProxy.installerCode = result;
            }

            return rez;
        }

        /// <summary>
        /// Reverses AddInstCode for the original configuration: it reads nibbles from the lowest
        /// upward until a 0xF nibble or six digits. For example, 0xFFFFF321 gives "123".
        /// </summary>
        private string GetInstCodeOriginal()
        {
            uint val = ConfigProxyOrig.Configuration.installerCode;
            // Both all-ones and zero are treated as no code and give an empty string.
            if ((val == UInt32.MaxValue) || (val == 0))
            {
                return string.Empty;
            }
            else
            {
                string rez = string.Empty;

                // The 0xF nibble marks the end of the digits, so a code shorter than six digits
                // stops early. A nibble from 10 to 14 would be rendered as a two-digit number.
                for (int i = 0; i < 6; i++)
                {
                    if ((val & 0xF) == 0xF)
                    {
                        break;
                    }
                    rez += (val & 0xF).ToString();
                    val >>= 4;
                }
                return rez;
            }
        }


        // Валидация
        public string this[string columnName]
        {
            // Returns the error text for one bound property, or null. Only "InstCode" and
            // "WaitingDialing" are checked, and checking "InstCode" also writes the encoded code
            // into the configuration.
            get
            {
                string result = null;

                // Dereferences ConfigProxy before looking at the column name, so this needs a
                // Lun29CConfigurationProxy model even for columns with no check.
                Lun29CConfiguration cfgProxy = ConfigProxy.Configuration;

                // Код инсталлятора
                if (columnName == "InstCode") result = AddInstCode(InstCode);

                // WaitingDialing
                if (columnName == "WaitingDialing")
                {
                    // With type 4, a wait below 8 is reported as out of the range 8 to 15. For
                    // other types the wait is not range-checked here.
                    if ((cfgProxy.SJumpers == 4) && (cfgProxy.DialWaitDialing < 8)) return string.Format(Language.ValidRange, 8, 15);
                }

                // For "WaitingDialing" with no violation, and for any unchecked column, this is
                // null.
                return result;
            }
        }

        /// <summary>
        /// Passes an empty column name, which matches neither check in the indexer, so no
        /// object-level error text is produced.
        /// </summary>
        public string Error
        {
            get
            {
                return this[""];
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Re-reads installerCode from the working configuration and decodes it into _installerСode
        /// directly. This bypasses the InstCode setter, so no IsChangedInstCode notice is raised
        /// here. It then passes this view model to UpdateBinding.
        /// </summary>
        public override void Update()
        {
            Lun29CConfiguration cfgProxy = ConfigProxy.Configuration;

            string result = string.Empty;

            uint val = cfgProxy.installerCode;
            // All-ones or zero means no code: the loop is skipped and the text becomes empty.
            if ((val == UInt32.MaxValue) || (val == 0))
            {
            }
            else
            {
                // Uses the same nibble decoding as GetInstCodeOriginal, so a stored 0xFF654321
                // becomes "123456".
                for (int i = 0; i < 6; i++)
                {
                    if ((val & 0xF) == 0xF)
                    {
                        break;
                    }
                    result += (val & 0xF).ToString();
                    val >>= 4;
                }
            }
            // Written to the field before UpdateBinding runs, so the refreshed InstCode already
            // holds the decoded digits.
            _installerСode = result;

            UpdateBinding(this);
        }
        #endregion
    }
}
