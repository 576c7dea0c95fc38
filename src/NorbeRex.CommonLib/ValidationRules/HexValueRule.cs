/*
 * Accepts empty text, or text of at most 32 characters that parses as a hexadecimal unsigned
 * 64-bit value. Anything else gets the localized hex-only message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace NorbeRex.CommonLib.ValidationRules
{
    public class HexValueRule : ValidationRule
    {
        private string InvalidCharactersError = Languages.Language.AllowedOnlyNumbersABCDEF;

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			ulong test = 0;

			string strValue = (string)value;
			if (strValue.Length > 32)
				return new ValidationResult(false, "Length > 32");

			// AllowHexSpecifier alone takes no "0x" prefix and no surrounding spaces. A value past
			// the ulong range, such as seventeen F characters, fails here and gets the characters
			// message.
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
