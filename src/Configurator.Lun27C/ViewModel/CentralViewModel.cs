/*
 * Edits the settings that describe the attached panel: its type, which systems are used, the
 * object name sent in SMS, and the names of 8 groups, 64 zones and 64 users. Panel type and system
 * choices are shown as labels and mapped to stored codes through two dictionaries. Changing the
 * panel type also rewrites dependent output settings in the shared configuration that OutViewModel
 * reads: default PGM numbers, group masks and claimed PGMs. Each edited value is compared with the
 * original snapshot to drive its IsChanged flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun27C.Model;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun27C.ViewModel
{
    /// <summary>
    /// Контрольная панель (ЦП, к которой подключён LUN-27C): тип ЦП, системы, название объекта,
    /// названия групп, зон и пользователей ЦП для SMS
    /// (по образцу CentralViewModel LUN-29C без телефонной линии)
    /// </summary>
    public class CentralViewModel : Lun27CViewModelBase
    {
        #region Fields

        /// <summary>
        /// Maps the SJumpers code to its label; the setter maps labels back, so every label must
        /// stay unique.
        /// </summary>
        private readonly Dictionary<int, string> _typeCentral;
        private readonly Dictionary<int, string> _useGroup;

        #endregion

        #region Properties

        /// <summary>
        /// Current configuration being edited; every getter and setter here dereferences it without
        /// a null check.
        /// </summary>
        private Lun27CConfigurationProxy ConfigProxy
        {
            get { return _model as Lun27CConfigurationProxy; }
        }

        /// <summary>
        /// Snapshot the edits are compared against; it may be null, which the Original* getters
        /// handle.
        /// </summary>
        private Lun27CConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun27CConfigurationProxy; }
        }

        #endregion

        public CentralViewModel(BaseLun27CConfigurationProxy model)
            : base(model)
        {
            _typeCentral = new Dictionary<int, string>
                               {{0, "DSC (internal bus)"},
                               {1, "Digiplex Paradox (internal bus)"},
                               {2, "Spectra Paradox (internal bus)"},
                               {3, "Satel (internal bus)"},
                               {4, "Paradox Esprit 738"}};
            TypeCentralList = new List<string>(_typeCentral.Values);

            _useGroup = new Dictionary<int, string>
                            {{0, "System A"},
                            {1, "System A + System B"}};
            UseGroupList = new List<string>(_useGroup.Values);

            // Rows are numbered from 1, and each row gets a selector naming which text array of
            // the configuration it edits.
            GroupTexts = new ObservableCollection<PanelTextViewModel>(
                Enumerable.Range(1, 8).Select(n => new PanelTextViewModel(model, n, c => c.DescriptionPanelGroup)));
            ZoneTexts = new ObservableCollection<PanelTextViewModel>(
                Enumerable.Range(1, 64).Select(n => new PanelTextViewModel(model, n, c => c.DescriptionPanelZone)));
            UserTexts = new ObservableCollection<PanelTextViewModel>(
                Enumerable.Range(1, 64).Select(n => new PanelTextViewModel(model, n, c => c.DescriptionUser)));

            ImagePath = "ok-green.png";
            _model.CloneCentral();
        }

        #region TypeCentral

        public List<string> TypeCentralList { get; set; }

        /// <summary>
        /// Тип ЦП (перемычки J3 J4, SJumpers); задаёт номера PGM ЦП для выходов
        /// </summary>
        public string TypeCentral
        {
            // An SJumpers code missing from the map yields an empty label, so the IsChanged
            // comparison never meets null.
            get
            {
                string name;
                if (!_typeCentral.TryGetValue(ConfigProxy.Configuration.SJumpers, out name))
                    name = string.Empty;
                return name;
            }
            set
            {
                // Null or unknown labels are ignored without raising notifications, leaving the
                // configuration untouched.
                if (value == null || !_typeCentral.ContainsValue(value)) return;
                int valueJ3J4 = _typeCentral.KeyByValue(value);
                Lun27CConfiguration cfgProxy = ConfigProxy.Configuration;
                // Dependent output settings are reset only when the code really changes, so
                // choosing the same type again keeps the user's PGM and group edits.
                if (cfgProxy.SJumpers != valueJ3J4)
                {
                    cfgProxy.SJumpers = (byte)valueJ3J4;

                    // Default PGM indices per panel type, stored zero-based. Type 1 stores {2,3},
                    // which OutViewModel shows as "3" and "4", the last two of its four offered
                    // numbers. Types 0 and 4 keep the default {8,9}.
                    int num1 = 8;
                    int num2 = 9;
                    switch (valueJ3J4)
                    {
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
                    }
                    cfgProxy.mainNumPM[0] = (byte)num1;
                    cfgProxy.mainNumPM[1] = (byte)num2;

                    // For every type except 0, both outputs' group masks are clipped. Type 2 keeps
                    // bits 0–1 (mask 3) and the rest keep bits 0–3 (mask 15), so 0xFF becomes
                    // 0x0F.
                    if (valueJ3J4 > 0)
                    {
                        uint rez = (valueJ3J4 == 2) ? 3u : 15u;
                        cfgProxy.pgmLedGroups[0] &= rez;
                        cfgProxy.pgmLedGroups[1] &= rez;
                    }

                    // Clears every claimed PGM entry and the OutsPGM bitmask. OutViewModel hides
                    // PGM numbers based on these, so after a type change all numbers are offered
                    // again.
                    for (int cnt = 0; cnt < cfgProxy.PSpgmOn.Length; cnt++)
                    {
                        cfgProxy.PSpgmOn[cnt] = 0;
                        cfgProxy.PSpgmOff[cnt] = 0;
                    }
                    cfgProxy.OutsPGM = 0x00;
                    RaiseUpdated();
                }
                // These notifications are raised even when the type is unchanged, so bound views
                // refresh either way.
                OnPropertyChanged("IsChangedTypeCentral");
                OnPropertyChanged("VisibleUsedGroups");
            }
        }

        public string OriginalTypeCentral
        {
            get
            {
                string name = string.Empty;
                if (ConfigProxyOrig != null)
                    _typeCentral.TryGetValue(ConfigProxyOrig.Configuration.SJumpers, out name);
                return name ?? string.Empty;
            }
        }

        public bool IsChangedTypeCentral
        {
            // Labels are compared rather than codes, so two different unknown codes both read as
            // empty and count as unchanged.
            get { return !TypeCentral.Equals(OriginalTypeCentral); }
        }

        #endregion

        #region UseGroup

        public string VisibleUsedGroups
        {
            // Returns the visibility as a string for binding; only panel type code 4 shows the
            // system choice.
            get { return ConfigProxy.Configuration.SJumpers == 4 ? "Visible" : "Hidden"; }
        }

        public List<string> UseGroupList { get; set; }

        /// <summary>
        /// Используемые системы ЦП (J1_A J2_A, PESystem_AB)
        /// </summary>
        public string UseGroup
        {
            get
            {
                string name;
                if (!_useGroup.TryGetValue(ConfigProxy.Configuration.PESystem_AB, out name))
                    name = string.Empty;
                return name;
            }
            set
            {
                if (value == null || !_useGroup.ContainsValue(value)) return;
                // Stores code 0 or 1 directly, without touching any other setting.
                ConfigProxy.Configuration.PESystem_AB = (byte)_useGroup.KeyByValue(value);
                OnPropertyChanged("IsChangedUseGroup");
            }
        }

        public string OriginalUseGroup
        {
            get
            {
                string name = string.Empty;
                if (ConfigProxyOrig != null)
                    _useGroup.TryGetValue(ConfigProxyOrig.Configuration.PESystem_AB, out name);
                return name ?? string.Empty;
            }
        }

        public bool IsChangedUseGroup
        {
            get { return !UseGroup.Equals(OriginalUseGroup); }
        }

        #endregion

        #region ObjectNameSMS

        /// <summary>
        /// Наименование объекта, передаваемое в SMS
        /// </summary>
        public string ObjectNameSMS
        {
            get { return PanelTextViewModel.GetText(ConfigProxy.Configuration.panelName); }
            set
            {
                // If SetText returns null, the stored name is kept, but the IsChanged notification
                // is still raised.
                var txt = PanelTextViewModel.SetText(value);
                if (txt != null) ConfigProxy.Configuration.panelName = txt;
                OnPropertyChanged("IsChangedObjectNameSMS");
            }
        }

        public string OriginalObjectNameSMS
        {
            // Without a snapshot the original is empty, so any non-empty name counts as changed.
            get { return ConfigProxyOrig == null ? string.Empty : PanelTextViewModel.GetText(ConfigProxyOrig.Configuration.panelName); }
        }

        public bool IsChangedObjectNameSMS
        {
            get { return !ObjectNameSMS.Equals(OriginalObjectNameSMS); }
        }

        #endregion

        #region Texts of the panel

        /// <summary>
        /// Названия групп ЦП (8)
        /// </summary>
        public ObservableCollection<PanelTextViewModel> GroupTexts { get; private set; }

        /// <summary>
        /// Названия зон ЦП (64)
        /// </summary>
        public ObservableCollection<PanelTextViewModel> ZoneTexts { get; private set; }

        /// <summary>
        /// Названия пользователей ЦП (64)
        /// </summary>
        public ObservableCollection<PanelTextViewModel> UserTexts { get; private set; }

        #endregion

        /// <summary>
        /// Refreshes all 136 text rows (8 + 64 + 64) first, then rebinds this view model's own
        /// properties.
        /// </summary>
        public override void Update()
        {
            foreach (var text in GroupTexts.Concat(ZoneTexts).Concat(UserTexts))
                text.Update();
            UpdateBinding(this);
        }
    }
}
