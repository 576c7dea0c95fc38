/*
 * Binds the alarm-monitoring settings in Configuration.arc of the working proxy to editable
 * properties. Most of them have an IsChanged companion that compares with the original proxy and
 * becomes false, or compares with an empty or zero value, when no original exists. Text fields are
 * kept as fixed-size null-terminated char arrays through StringToChars and CharsToString. The SIA
 * key is kept as 16 bytes that accept only a full hex string. One socket view model is created per
 * MaxArcSockets, PanelId is validated through IDataErrorInfo, the device IMEI is read through an
 * injected delegate, and Update refreshes the icon, sockets and bindings.
 */
namespace NorbeRex.Granat2.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;

    using global::Configurator.CommonViewModel;
    using Languages;
    using Model;
    using Model.Enums;
    using SharedResources;
    using SharedResources.Extensions;

    /// <summary>
    /// ПЦН: тип ПЦН, номер объекта, каналы (сокеты), период теста, SIA-ключ, код охранной компании,
    /// чтение IMEI (идентификатора) прибора.
    /// </summary>
    public class PCNViewModel : Granat2ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Sizes include the terminating null, so StringToChars keeps at most 15 characters of a
        /// panel ID and 36 of an ARC ID or ARC key.
        /// </summary>
        public const Int32 PanelIdLength = 16;
        public const Int32 ArcIdLength = 37;
        public const Int32 SiaKeyLength = 16;

        private readonly VariablesGglobal _varG;
        private readonly Func<String> _readImei;
        private String _imei = String.Empty;

        /// <summary>
        /// Display names per work mode; PcnTypeList shows the values and the PcnType setter maps a
        /// chosen name back to its key.
        /// </summary>
        public static readonly Dictionary<PcnWorkMode, String> PcnTypes = new Dictionary<PcnWorkMode, String>
            {
                { PcnWorkMode.none, Language.NotUsed },
                { PcnWorkMode.Phoenix, Language.Phoenix },
                { PcnWorkMode.WebPcn, "WebPcn" },
                { PcnWorkMode.TcpSurGard, "SurGard TCP" },
                { PcnWorkMode.Sms, "SMS" },
                { PcnWorkMode.SiaDc09, "SIA DC-09" }
            };

        private Granat2ConfigurationProxy ConfigProxy
        {
            get { return _model as Granat2ConfigurationProxy; }
        }

        /// <summary>
        /// Fetched afresh on every access and may be null, which is why every comparison below
        /// checks it first.
        /// </summary>
        private Granat2ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Granat2ConfigurationProxy; }
        }

        public ObservableCollection<PcnSocketViewModel> Sockets { get; private set; }

        public List<String> PcnTypeList { get; private set; }

        public ICommand ReadImeiCommand { get; private set; }

        public PCNViewModel(VariablesGglobal varG, Granat2ConfigurationProxy model, Func<String> readImei)
            : base(model)
        {
            _varG = varG;
            _readImei = readImei;
            PcnTypeList = new List<String>(PcnTypes.Values);

            Sockets = new ObservableCollection<PcnSocketViewModel>();
            for (int i = 0; i < Granat2Consts.MaxArcSockets; i++)
                Sockets.Add(new PcnSocketViewModel(model, i));

            // The command is enabled only when an IMEI reader was supplied.
            ReadImeiCommand = new RelayCommand(_ => DoReadImei(), _ => _readImei != null);
            _model.CloneGPRS();
            ChangeImagePath();
        }

        /// <summary>
        /// Status icon: green when the channel is enabled, red otherwise.
        /// </summary>
        private void ChangeImagePath()
        {
            ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
        }

        #region Enabled

        public Boolean Enabled
        {
            get { return ConfigProxy.Configuration.arc.enable > 0; }
            set
            {
                // This is the only shown setter that also updates the icon and calls RaiseUpdated.
                ConfigProxy.Configuration.arc.enable = (Byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedEnabled");
                ChangeImagePath();
                RaiseUpdated();
            }
        }

        public Boolean OriginalEnabled
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.arc.enable > 0; }
        }

        public Boolean IsChangedEnabled
        {
            // With no original, OriginalEnabled is false, so this simply reports whether the
            // channel is enabled.
            get { return !Enabled.Equals(OriginalEnabled); }
        }

        #endregion Enabled

        #region PCN type

        public String PcnType
        {
            get { return PcnTypeName(ConfigProxy.Configuration.arc.PcnType); }
            set
            {
                ConfigProxy.Configuration.arc.PcnType = (Byte)PcnTypes.KeyByValue(value);
                OnPropertyChanged("IsChangedPcnType");
            }
        }

        public String OriginalPcnType
        {
            get { return ConfigProxyOrig != null ? PcnTypeName(ConfigProxyOrig.Configuration.arc.PcnType) : String.Empty; }
        }

        public Boolean IsChangedPcnType
        {
            get { return !PcnType.Equals(OriginalPcnType); }
        }

        private static String PcnTypeName(Byte value)
        {
            String name;
            // Unknown bytes fall back to the "not used" name, so the getter always yields a
            // dictionary entry.
            return PcnTypes.TryGetValue((PcnWorkMode)value, out name) ? name : PcnTypes[PcnWorkMode.none];
        }

        #endregion PCN type

        #region Panel ID

        /// <summary>
        /// Номер объекта на ПЦН (до 16 цифр).
        /// </summary>
        public String PanelId
        {
            get { return CharsToString(ConfigProxy.Configuration.arc.PanelId); }
            set
            {
                // Text longer than 15 characters is cut, so the stored ID can differ from what was
                // typed.
                ConfigProxy.Configuration.arc.PanelId = StringToChars(value, PanelIdLength);
                OnPropertyChanged("IsChangedPanelId");
            }
        }

        public String OriginalPanelId
        {
            get { return ConfigProxyOrig != null ? CharsToString(ConfigProxyOrig.Configuration.arc.PanelId) : String.Empty; }
        }

        public Boolean IsChangedPanelId
        {
            get { return !PanelId.Equals(OriginalPanelId); }
        }

        #endregion Panel ID

        #region Test period, flags

        public UInt32 TestTimeout
        {
            get { return ConfigProxy.Configuration.arc.testTimeout; }
            set
            {
                ConfigProxy.Configuration.arc.testTimeout = value;
                OnPropertyChanged("IsChangedTestTimeout");
            }
        }

        public UInt32 OriginalTestTimeout
        {
            // With no original this is 0, so any non-zero period counts as changed.
            get { return ConfigProxyOrig != null ? ConfigProxyOrig.Configuration.arc.testTimeout : 0; }
        }

        public Boolean IsChangedTestTimeout
        {
            get { return !TestTimeout.Equals(OriginalTestTimeout); }
        }

        public Boolean KeepConnection
        {
            get { return ConfigProxy.Configuration.arc.keepConnection > 0; }
            set
            {
                ConfigProxy.Configuration.arc.keepConnection = (Byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedKeepConnection");
            }
        }

        public Boolean IsChangedKeepConnection
        {
            // ">" binds tighter than "!=", so two booleans are compared here.
            get { return ConfigProxyOrig != null && KeepConnection != ConfigProxyOrig.Configuration.arc.keepConnection > 0; }
        }

        /// <summary>
        /// Дублировать коды по SMS.
        /// </summary>
        public Boolean DuplicateCodesWithSms
        {
            get { return ConfigProxy.Configuration.arc.duplicateCodesWithSms > 0; }
            set
            {
                ConfigProxy.Configuration.arc.duplicateCodesWithSms = (Byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedDuplicateCodesWithSms");
            }
        }

        public Boolean IsChangedDuplicateCodesWithSms
        {
            get { return ConfigProxyOrig != null && DuplicateCodesWithSms != ConfigProxyOrig.Configuration.arc.duplicateCodesWithSms > 0; }
        }

        #endregion Test period, flags

        #region SIA key

        public Boolean UseSiaKey
        {
            get { return ConfigProxy.Configuration.arc.use_SIA_key > 0; }
            set
            {
                ConfigProxy.Configuration.arc.use_SIA_key = (Byte)(value ? 1 : 0);
                OnPropertyChanged("IsChangedUseSiaKey");
            }
        }

        public Boolean IsChangedUseSiaKey
        {
            get { return ConfigProxyOrig != null && UseSiaKey != ConfigProxyOrig.Configuration.arc.use_SIA_key > 0; }
        }

        /// <summary>
        /// Ключ шифрования SIA DC-09 (16 байт, 32 шестнадцатеричные цифры).
        /// Неверное значение не записывается в конфигурацию.
        /// </summary>
        public String SiaKey
        {
            get { return ConfigProxy.Configuration.arc.SIA_key.ToHexString(); }
            set
            {
                // Invalid text is dropped silently: the stored key stays unchanged and no change
                // notification is raised.
                var key = ParseSiaKey(value);
                if (key == null) return;
                ConfigProxy.Configuration.arc.SIA_key = key;
                OnPropertyChanged("IsChangedSiaKey");
            }
        }

        public Boolean IsChangedSiaKey
        {
            get { return ConfigProxyOrig != null && !SiaKey.Equals(ConfigProxyOrig.Configuration.arc.SIA_key.ToHexString()); }
        }

        /// <summary>
        /// 32 шестнадцатеричные цифры → 16 байт; иначе null.
        /// </summary>
        public static Byte[] ParseSiaKey(String value)
        {
            // Exactly 32 characters are required, each pair parsed as one hex byte in either case.
            // Example: "00112233445566778899AABBCCDDEEFF" gives bytes 0x00 to 0xFF; 31 characters
            // or a pair like "G1" gives null.
            if (value == null || value.Length != SiaKeyLength * 2) return null;
            var key = new Byte[SiaKeyLength];
            for (int i = 0; i < SiaKeyLength; i++)
            {
                if (!Byte.TryParse(value.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out key[i]))
                    return null;
            }
            return key;
        }

        #endregion SIA key

        #region Security company

        /// <summary>
        /// Код охранной компании (облачный ПЦН).
        /// </summary>
        public String ArcId
        {
            get { return CharsToString(ConfigProxy.Configuration.arc.arcID); }
            set
            {
                ConfigProxy.Configuration.arc.arcID = StringToChars(value, ArcIdLength);
                OnPropertyChanged("IsChangedArcId");
            }
        }

        public Boolean IsChangedArcId
        {
            get { return ConfigProxyOrig != null && !ArcId.Equals(CharsToString(ConfigProxyOrig.Configuration.arc.arcID)); }
        }

        public String ArcKey
        {
            get { return CharsToString(ConfigProxy.Configuration.arc.arcKey); }
            set
            {
                // Uses the same size as ArcId, so the key is also capped at 36 characters.
                ConfigProxy.Configuration.arc.arcKey = StringToChars(value, ArcIdLength);
                OnPropertyChanged("IsChangedArcKey");
            }
        }

        public Boolean IsChangedArcKey
        {
            get { return ConfigProxyOrig != null && !ArcKey.Equals(CharsToString(ConfigProxyOrig.Configuration.arc.arcKey)); }
        }

        #endregion Security company

        #region IMEI

        /// <summary>
        /// IMEI (идентификатор) прибора, считанный с подключённого прибора.
        /// </summary>
        public String Imei
        {
            get { return _imei; }
            private set
            {
                // A null from the reader is shown as an empty string.
                _imei = value ?? String.Empty;
                OnPropertyChanged("Imei");
            }
        }

        private void DoReadImei()
        {
            // Calls the reader synchronously on the calling thread.
            Imei = _readImei();
        }

        #endregion IMEI

        private static String CharsToString(Char[] chars)
        {
            // A null array reads as empty; otherwise the characters go through
            // RemoveNullTeminateCharacters.
            return chars == null ? String.Empty : new String(chars).RemoveNullTeminateCharacters();
        }

        /// <summary>
        /// Строка в массив фиксированной длины; последний символ остаётся нулевым.
        /// </summary>
        private static Char[] StringToChars(String value, Int32 size)
        {
            // Example: size 16 and a 20-character value keep the first 15 characters before
            // conversion to a 16-element array.
            value = value ?? String.Empty;
            if (value.Length > size - 1)
                value = value.Substring(0, size - 1);
            return value.ConvertStringToCharArray((UInt32)size);
        }

        public String this[String columnName]
        {
            get
            {
                // Only PanelId is validated. It fails when empty or when any character is not a
                // digit; Char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
                switch (columnName)
                {
                    case "PanelId":
                        if (PanelId.Length == 0 || !PanelId.All(Char.IsDigit))
                            return Language.InvalidCharactersOnlyNumbers;
                        break;
                }
                return null;
            }
        }

        public String Error
        {
            // The object-level error mirrors the PanelId error, null when the ID is valid.
            get { return this["PanelId"]; }
        }

        public override void Update()
        {
            // Refreshes the icon and every socket before the bindings and the refreshed event.
            ChangeImagePath();
            foreach (var socket in Sockets)
                socket.Update();
            UpdateBinding(this);
            RaiseRefreshed();
        }
    }
}
