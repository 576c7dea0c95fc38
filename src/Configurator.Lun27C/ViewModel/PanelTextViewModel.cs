/*
 * Edits one fixed-size text slot in an array that the caller selects out of the configuration.
 * Text reads and writes element Number-1 of whatever array the selector returns. Each slot holds
 * 40 bytes of big-endian UTF-16, and GetText and SetText convert between that buffer and a string.
 */
using System;
using System.Text;
using NorbeRex.Lun27C.Model;

namespace NorbeRex.Lun27C.ViewModel
{
    /// <summary>
    /// Текст SMS ЦП (группа, зона или пользователь): 20 символов BigEndianUnicode в 40 байтах
    /// </summary>
    public class PanelTextViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Selector run on every access, so it works against the current Configuration object. The
        /// code handles arrays of TextSmsMessage or TextDescriptionUser.
        /// </summary>
        private readonly Func<Lun27CConfiguration, Array> _texts;

        public PanelTextViewModel(BaseLun27CConfigurationProxy model, int number, Func<Lun27CConfiguration, Array> texts)
            : base(model)
        {
            Number = number;
            _texts = texts;
        }

        public int Number { get; private set; }

        public static string GetText(byte[] txt)
        {
            if (txt == null) return string.Empty;
            char[] chars = Encoding.BigEndianUnicode.GetChars(txt);
            int i;
            // Stops at 20 characters or at the first 0x0000 or 0xFFFF character, so a buffer
            // padded with zeros or 0xFF bytes yields only the text before the padding.
            for (i = 0; i < chars.Length && i < 20; i++)
                if (chars[i] == 0 || chars[i] == 0xFFFF)
                    break;
            return i > 0 ? new string(chars, 0, i) : string.Empty;
        }

        /// <summary>
        /// 40 байт текста или null, если текст длиннее 20 символов
        /// </summary>
        public static byte[] SetText(string value)
        {
            // More than 40 bytes means more than 20 UTF-16 units. Example: "AB" becomes 4 bytes
            // followed by 36 zero bytes.
            byte[] txt = Encoding.BigEndianUnicode.GetBytes(value ?? string.Empty);
            if (txt.Length > 40) return null;
            var result = new byte[40];
            Array.Copy(txt, 0, result, 0, txt.Length);
            return result;
        }

        private static byte[] GetBytes(Array texts, int index)
        {
            if (texts == null || index >= texts.Length) return null;
            var item = texts.GetValue(index);
            // Elements of any other type give null, which GetText turns into an empty string.
            if (item is TextSmsMessage) return ((TextSmsMessage)item).txt;
            if (item is TextDescriptionUser) return ((TextDescriptionUser)item).txt;
            return null;
        }

        private static void SetBytes(Array texts, int index, byte[] txt)
        {
            if (texts == null || index >= texts.Length) return;
            if (texts is TextSmsMessage[]) ((TextSmsMessage[])texts)[index].txt = txt;
            if (texts is TextDescriptionUser[]) ((TextDescriptionUser[])texts)[index].txt = txt;
        }

        public string Text
        {
            get { return GetText(GetBytes(_texts(((Lun27CConfigurationProxy)_model).Configuration), Number - 1)); }
            set
            {
                // Text too long for the slot leaves the configuration unchanged, yet IsChangedText
                // is still raised.
                var txt = SetText(value);
                if (txt != null) SetBytes(_texts(((Lun27CConfigurationProxy)_model).Configuration), Number - 1, txt);
                OnPropertyChanged("IsChangedText");
            }
        }

        public string OriginalText
        {
            get
            {
                var orig = _model.GetOriginalLunConfigurationProxy() as Lun27CConfigurationProxy;
                return orig == null ? string.Empty : GetText(GetBytes(_texts(orig.Configuration), Number - 1));
            }
        }

        public bool IsChangedText
        {
            get { return !Text.Equals(OriginalText); }
        }
    }
}
