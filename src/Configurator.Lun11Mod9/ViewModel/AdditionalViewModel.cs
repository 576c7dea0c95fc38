/*
 * Extends the mod.5 Additional page with the mod.9 port selector and the SIA fields. Each setter
 * writes into the current configuration, then raises its own notification and the matching
 * IsChanged one, while the Original properties read the original proxy and fall back to false or
 * an empty string when there is none. The constructor makes sure both SIA arrays exist before any
 * binding reads them.
 */
using System;
using System.Linq;
using NorbeRex.Lun11Mod9.Model;

namespace NorbeRex.Lun11Mod9.ViewModel
{
    /// <summary>
    /// Страница "Дополнительно" LUN-11 мод.9: страница мод.5 и настройки мод.9 (порт MON/RS485, SIA)
    /// </summary>
    public class AdditionalViewModel : NorbeRex.Lun11Mod5.ViewModel.AdditionalViewModel
    {
        /// <summary>
        /// Вызывается после смены порта MON/RS485 (переименовывает категории устройства)
        /// </summary>
        private readonly Func<string> _changeMonRs;

        private Lun11m9ConfigurationProxy ConfigProxy
        {
            get { return _model as Lun11m9ConfigurationProxy; }
        }

        private Lun11m9ConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as Lun11m9ConfigurationProxy; }
        }

        public AdditionalViewModel(BaseLun11m9ConfigurationProxy model, Func<string> changeMonRs)
            : base(model)
        {
            // May be null; the setter calls it with ?. and ignores the string it returns.
            _changeMonRs = changeMonRs;

            if (ConfigProxy.Configuration.SIA_acct == null)
                ConfigProxy.Configuration.SIA_acct = new char[Lun11m9Configuration.SiaAcctLengthConst];
            if (ConfigProxy.Configuration.SIA_key == null)
                ConfigProxy.Configuration.SIA_key = new byte[Lun11m9Configuration.SiaKeyLengthConst];
        }

        #region MonRs485

        /// <summary>
        /// false - MON, true - RS485
        /// </summary>
        public bool MonRs485
        {
            // Any nonzero byte reads as RS485, while the setter stores only 0 or 1.
            get { return ConfigProxy.Configuration.MonRs485 != 0; }
            set
            {
                ConfigProxy.Configuration.MonRs485 = (byte)(value ? 1 : 0);
                // Runs after the new byte is stored, so the callback sees the new port.
                _changeMonRs?.Invoke();
                OnPropertyChanged("MonRs485");
                OnPropertyChanged("IsChangedMonRs485");
            }
        }

        public bool OriginalMonRs485
        {
            get { return ConfigProxyOrig != null && ConfigProxyOrig.Configuration.MonRs485 != 0; }
        }

        public bool IsChangedMonRs485 { get { return !MonRs485.Equals(OriginalMonRs485); } }

        #endregion

        #region SIA

        /// <summary>
        /// Номер объекта SIA (до 16 символов)
        /// </summary>
        public string SiaAccount
        {
            get { return CharsToString(ConfigProxy.Configuration.SIA_acct); }
            set
            {
                var chars = new char[Lun11m9Configuration.SiaAcctLengthConst];
                var text = value ?? string.Empty;
                // Text beyond 16 characters is cut off and shorter text is padded with null
                // characters: "12345" is stored as five characters and eleven nulls and reads back
                // as "12345".
                for (int i = 0; i < Math.Min(text.Length, chars.Length); i++)
                    chars[i] = text[i];
                ConfigProxy.Configuration.SIA_acct = chars;
                OnPropertyChanged("SiaAccount");
                OnPropertyChanged("IsChangedSiaAccount");
            }
        }

        public string OriginalSiaAccount
        {
            get { return ConfigProxyOrig == null ? string.Empty : CharsToString(ConfigProxyOrig.Configuration.SIA_acct); }
        }

        public bool IsChangedSiaAccount { get { return !SiaAccount.Equals(OriginalSiaAccount); } }

        /// <summary>
        /// Ключ шифрования SIA: 16 байт, 32 шестнадцатеричные цифры; иная строка не принимается
        /// </summary>
        public string SiaKey
        {
            get { return BytesToHex(ConfigProxy.Configuration.SIA_key); }
            set
            {
                var hex = (value ?? string.Empty).Trim();
                // Anything but exactly 32 hex digits after trimming is rejected; the stored key
                // stays as it was, and the SiaKey notification makes the bound control reread and
                // show it.
                if (hex.Length != Lun11m9Configuration.SiaKeyLengthConst * 2 || !hex.All(Uri.IsHexDigit))
                {
                    OnPropertyChanged("SiaKey");
                    return;
                }

                var key = new byte[Lun11m9Configuration.SiaKeyLengthConst];
                for (int i = 0; i < key.Length; i++)
                    key[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
                ConfigProxy.Configuration.SIA_key = key;
                OnPropertyChanged("SiaKey");
                OnPropertyChanged("IsChangedSiaKey");
            }
        }

        public string OriginalSiaKey
        {
            get { return ConfigProxyOrig == null ? string.Empty : BytesToHex(ConfigProxyOrig.Configuration.SIA_key); }
        }

        /// <summary>
        /// Both sides come from BytesToHex, so the comparison sees the same uppercase form whatever
        /// case the user typed.
        /// </summary>
        public bool IsChangedSiaKey { get { return !SiaKey.Equals(OriginalSiaKey); } }

        private static string CharsToString(char[] chars)
        {
            // Reads up to the first null or 0xFF character, so padded or unset tail positions do
            // not show; a null array gives an empty string.
            return chars == null ? string.Empty : new string(chars.TakeWhile(c => c != '\0' && c != (char)0xFF).ToArray());
        }

        private static string BytesToHex(byte[] bytes)
        {
            // Two uppercase digits per byte: 16 bytes give 32 characters, the length the SiaKey
            // setter demands.
            return bytes == null ? string.Empty : string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        #endregion
    }
}
