/*
 * Binds the communication-channel page to the device configuration held by the model. It covers
 * five priority slots, per-channel test periods, SIM timeouts and flags, the object number and an
 * IMEI read on demand. Getters and setters read and write fields of the live configuration proxy.
 * Each IsChanged member compares the same field with the original proxy from the model. The
 * constructor makes sure the priority and test-period arrays exist before any binding indexes
 * them. Every priority change recomputes the status image and raises Updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Configurator.CommonViewModel;
using Languages;
using NorbeRex.Lun11Mod3.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun11Mod3.ViewModel
{
    /// <summary>
    /// Связь с ПЦН: приоритеты каналов (SIM1, SIM2, LAN, ТК-17), периоды тестов каналов, номер объекта, чтение IMEI
    /// </summary>
    public class NewPcnViewModel : SimBaseViewModel
    {
        /// <summary> Каналы связи; ключ - код канала в ChannelPrior </summary>
        public static readonly Dictionary<ChannelTypesEnum, string> ChannelTypes = new Dictionary<ChannelTypesEnum, string>
        {
            {ChannelTypesEnum.Dummy, Language.Pcn_Dummy},
            {ChannelTypesEnum.Sim1, Language.Pcn_SIM1},
            {ChannelTypesEnum.Sim2, Language.Pcn_SIM2},
            {ChannelTypesEnum.LanCom, Language.Pcn_LanWifi},
            {ChannelTypesEnum.TK7, Language.Pcn_TK17}
        };

        /// <summary>
        /// Test periods are stored in seconds in the configuration but shown in minutes; this is
        /// the factor between them.
        /// </summary>
        private const int SecondsInMinute = 60;

        /// <summary>
        /// Supplies the IMEI when the command runs; when it is null, ReadImeiCommand reports that
        /// it cannot execute.
        /// </summary>
        private readonly Func<string> _readImei;
        private string _imei = string.Empty;

        /// <summary>
        /// Live configuration being edited; the "as" cast gives null if the model is another proxy
        /// type.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11M3ConfigurationProxy; }
        }

        /// <summary>
        /// Snapshot used only for change markers; most IsChanged members here report false when it
        /// is null.
        /// </summary>
        private Lun11M3ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11M3ConfigurationProxy; }
        }

        public NewPcnViewModel(BaseLun11M3ConfigurationProxy model, Func<string> readImei)
            : base(model)
        {
            _readImei = readImei;
            ReadImeiCommand = new RelayCommand(o => ReadImei(), o => _readImei != null);

            // A missing or empty array is replaced by a zeroed one of IpChannelCountConst length,
            // so the slot getters and ChangeImagePath have something to index on a fresh
            // configuration.
            if (ConfigProxy.Configuration.ChannelPrior == null || !ConfigProxy.Configuration.ChannelPrior.Any())
                ConfigProxy.Configuration.ChannelPrior = new byte[Lun11M3Configuration.IpChannelCountConst];
            if (ConfigProxy.Configuration.ChannelTout == null || !ConfigProxy.Configuration.ChannelTout.Any())
                ConfigProxy.Configuration.ChannelTout = new uint[Lun11M3Configuration.IpChannelCountConst];

            ChangeImagePath();
            _model.ClonePCN();
        }

        #region Приоритеты каналов

        public List<string> ChannelTypesList
        {
            // Builds a new list on every read, in the dictionary's enumeration order.
            get { return new List<string>(ChannelTypes.Values); }
        }

        private static string ChannelName(byte code)
        {
            string name;
            // A code with no entry in ChannelTypes is shown as the Dummy text instead of failing
            // the lookup.
            return ChannelTypes.TryGetValue((ChannelTypesEnum)code, out name) ? name : Language.Pcn_Dummy;
        }

        /// <summary>
        /// Канал с приоритетом index (0 - первый)
        /// </summary>
        public string GetChannelPriority(int index)
        {
            return ChannelName(ConfigProxy.Configuration.ChannelPrior[index]);
        }

        /// <summary>
        /// Назначить канал на приоритет index. Канал стоит только на одном приоритете:
        /// прежнее место выбранного канала становится "нет".
        /// </summary>
        public void SetChannelPriority(int index, string value)
        {
            // Empty text or text that names no channel is ignored: nothing is written and no
            // notification is raised.
            if (string.IsNullOrEmpty(value) || !ChannelTypes.ContainsValue(value))
                return;

            var prior = ConfigProxy.Configuration.ChannelPrior;
            // Reverse lookup from the display text back to the channel code stored in
            // ChannelPrior.
            var code = (byte)ChannelTypes.KeyByValue(value);
            // Dummy may fill any number of slots, but any real channel is removed from every other
            // slot. For example, [Sim1, Sim2, Dummy, …] with Sim1 set at index 2 becomes [Dummy,
            // Sim2, Sim1, …].
            if (code != (byte)ChannelTypesEnum.Dummy)
            {
                for (int i = 0; i < prior.Length; i++)
                {
                    if (i != index && prior[i] == code)
                        prior[i] = (byte)ChannelTypesEnum.Dummy;
                }
            }
            prior[index] = code;

            // A null property name refreshes every binding, which is needed because clearing
            // another slot changes a different priority property too.
            OnPropertyChanged(null);
            ChangeImagePath();
            RaiseUpdated();
        }

        public bool IsChangedChannelPriority(int index)
        {
            // Compares the raw codes in the same slot of the original and the live array.
            return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.ChannelPrior[index] != ConfigProxy.Configuration.ChannelPrior[index];
        }

        public string FirstChannelPriority
        {
            get { return GetChannelPriority(0); }
            set { SetChannelPriority(0, value); }
        }

        public string SecondChannelPriority
        {
            get { return GetChannelPriority(1); }
            set { SetChannelPriority(1, value); }
        }

        public string ThirdChannelPriority
        {
            get { return GetChannelPriority(2); }
            set { SetChannelPriority(2, value); }
        }

        public string FourthChannelPriority
        {
            get { return GetChannelPriority(3); }
            set { SetChannelPriority(3, value); }
        }

        public string FifthChannelPriority
        {
            get { return GetChannelPriority(4); }
            set { SetChannelPriority(4, value); }
        }

        public bool IsChangedFirstChannelPriority { get { return IsChangedChannelPriority(0); } }
        public bool IsChangedSecondChannelPriority { get { return IsChangedChannelPriority(1); } }
        public bool IsChangedThirdChannelPriority { get { return IsChangedChannelPriority(2); } }
        public bool IsChangedFourthChannelPriority { get { return IsChangedChannelPriority(3); } }
        public bool IsChangedFifthChannelPriority { get { return IsChangedChannelPriority(4); } }

        #endregion

        #region Периоды тестов

        /// <summary>
        /// Период теста канала index в минутах (в конфигурации - секунды)
        /// </summary>
        public uint GetChannelTestPeriod(int index)
        {
            // Integer division truncates, so 150 stored seconds read as 2 minutes.
            return ConfigProxy.Configuration.ChannelTout[index] / SecondsInMinute;
        }

        public void SetChannelTestPeriod(int index, uint minutes)
        {
            // 5 minutes is stored as 300 seconds; the null notification also refreshes the
            // IsChanged markers.
            ConfigProxy.Configuration.ChannelTout[index] = minutes * SecondsInMinute;
            OnPropertyChanged(null);
        }

        public uint Sim1TestPeriod
        {
            // The channel's numeric enum value is used as the index into ChannelTout.
            get { return GetChannelTestPeriod((int)ChannelTypesEnum.Sim1); }
            set { SetChannelTestPeriod((int)ChannelTypesEnum.Sim1, value); }
        }

        public uint Sim2TestPeriod
        {
            get { return GetChannelTestPeriod((int)ChannelTypesEnum.Sim2); }
            set { SetChannelTestPeriod((int)ChannelTypesEnum.Sim2, value); }
        }

        public uint LanComTestPeriod
        {
            get { return GetChannelTestPeriod((int)ChannelTypesEnum.LanCom); }
            set { SetChannelTestPeriod((int)ChannelTypesEnum.LanCom, value); }
        }

        public bool IsChangedSim1TestPeriod
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.ChannelTout[0] != ConfigProxy.Configuration.ChannelTout[0]; }
        }

        public bool IsChangedSim2TestPeriod
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.ChannelTout[1] != ConfigProxy.Configuration.ChannelTout[1]; }
        }

        public bool IsChangedLanComTestPeriod
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.ChannelTout[2] != ConfigProxy.Configuration.ChannelTout[2]; }
        }

        public ushort InactSimTestTout
        {
            get { return ConfigProxy.Configuration.InactSimTestTout; }
            set
            {
                ConfigProxy.Configuration.InactSimTestTout = value;
                // Only the change marker is notified; the value binding itself is not re-raised.
                OnPropertyChanged("IsChangedInactSimTestTout");
            }
        }

        public bool IsChangedInactSimTestTout
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.InactSimTestTout != InactSimTestTout; }
        }

        public ushort MainSimBackTout
        {
            get { return ConfigProxy.Configuration.MainSimBackTout; }
            set
            {
                ConfigProxy.Configuration.MainSimBackTout = value;
                OnPropertyChanged("IsChangedMainSimBackTout");
            }
        }

        public bool IsChangedMainSimBackTout
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.MainSimBackTout != MainSimBackTout; }
        }

        public bool AltTestingModeEnable
        {
            // Only a stored 1 reads as true; the setter writes 1 or 0.
            get { return ConfigProxy.Configuration.AltTestingModeEnable == 1; }
            set
            {
                ConfigProxy.Configuration.AltTestingModeEnable = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedAltTestingModeEnable");
            }
        }

        public bool IsChangedAltTestingModeEnable
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.AltTestingModeEnable != ConfigProxy.Configuration.AltTestingModeEnable; }
        }

        public bool KeepConnection
        {
            get { return ConfigProxy.Configuration.keepConnection == 1; }
            set
            {
                ConfigProxy.Configuration.keepConnection = (byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedKeepConnection");
            }
        }

        public bool IsChangedKeepConnection
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.keepConnection != ConfigProxy.Configuration.keepConnection; }
        }

        #endregion

        #region Номер объекта

        /// <summary>
        /// Номер объекта (PanelId, 6 цифр по одной в байте; 0xFF - пусто)
        /// </summary>
        public string PanelId
        {
            get { return PanelIdToString(ConfigProxy.Configuration.PanelId); }
            set
            {
                var panelId = ConfigProxy.Configuration.PanelId;
                // Non-digits are dropped and at most as many digits as the array holds are kept.
                // With a six-byte array, "12-3" yields 1,2,3 and is stored as
                // [1,2,3,0xFF,0xFF,0xFF].
                var digits = (value ?? string.Empty).Where(char.IsDigit).Take(panelId.Length).ToArray();
                // Writes into the configuration's own array in place; slots past the last digit
                // become 0xFF.
                for (int i = 0; i < panelId.Length; i++)
                    panelId[i] = i < digits.Length ? (byte)(digits[i] - '0') : (byte)0xFF;
                OnPropertyChanged("IsChangedPanelId");
            }
        }

        public string OriginalPanelId
        {
            get { return ConfigProxyOrig != null ? PanelIdToString(ConfigProxyOrig.Configuration.PanelId) : string.Empty; }
        }

        public bool IsChangedPanelId
        {
            // With no original proxy, OriginalPanelId is empty, so any non-empty number shows as
            // changed.
            get { return !PanelId.Equals(OriginalPanelId); }
        }

        private static string PanelIdToString(byte[] panelId)
        {
            // Reading stops at the first byte above 9, so the 0xFF padding and anything after it
            // are ignored: [1,2,3,0xFF,5,0xFF] reads as "123".
            return panelId == null ? string.Empty : new string(panelId.TakeWhile(b => b <= 9).Select(b => (char)('0' + b)).ToArray());
        }

        #endregion

        #region IMEI

        public ICommand ReadImeiCommand { get; private set; }

        public string Imei
        {
            get { return _imei; }
            private set
            {
                _imei = value ?? string.Empty;
                OnPropertyChanged("Imei");
            }
        }

        private void ReadImei()
        {
            // Both assignments run on the calling thread: the waiting text is set first and then
            // replaced by the delegate's result, with null turned into an empty string.
            Imei = Language.ImeiValueWaiting;
            Imei = _readImei();
        }

        #endregion

        protected override void ChangeImagePath()
        {
            var prior = ConfigProxy.Configuration.ChannelPrior;
            // Green when at least one slot holds a known channel other than Dummy; all-Dummy or
            // unknown codes give red.
            ImagePath = prior.Any(p => p != (byte)ChannelTypesEnum.Dummy && ChannelTypes.ContainsKey((ChannelTypesEnum)p))
                ? "ok-green.png"
                : "ko-red.png";
        }

        public override void Update()
        {
            // The image is recomputed before the bindings of this view model are refreshed and
            // Refreshed is raised.
            ChangeImagePath();
            UpdateBinding(this);
            RaiseRefreshed();
        }
    }
}
