/*
 * Hexadecimal rule for unsigned 64-bit values. Empty text and text longer than 64 characters pass
 * as they are. Shorter text must parse as hex into a ulong, or it gets the localized hex-only
 * message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace NorbeRex.CommonLib.ValidationRules
{
    public class HexValueRuleUint64 : ValidationRule
    {
        private string InvalidCharactersError = Languages.Language.AllowedOnlyNumbersABCDEF;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ulong test = 0;

			string strValue = (string)value;
			// Only strings of 64 characters or fewer reach the parse below. Among those, at most
			// 16 significant hex digits fit a ulong.
			if (strValue.Length > 64)
				return new ValidationResult(true, null);

			if (UInt64.TryParse((string)value, NumberStyles.AllowHexSpecifier, new CultureInfo("en-US"), out test)
                || string.IsNullOrEmpty((string)value))
            {
                return new ValidationResult(true, null);
            }
            else
            {
                return new ValidationResult(false, InvalidCharactersError);
            }
        }
    }
}
