/*
 * Accepts empty text, or hexadecimal text that fits an int and holds no letter A in either case.
 * Every rejection uses the same localized message.
 */
using System.Globalization;
using System.Windows.Controls;

namespace NorbeRex.CommonLib.ValidationRules
{
    public class HexValueWoARule : ValidationRule
    {
        private string InvalidCharactersError = Languages.Language.AllowedOnlyNumbersBCDEF;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int val = 0;
            // Hex parsing into an int accepts up to eight digits, with the high bit read as a
            // sign, so "FFFFFFFF" parses as -1 and is allowed.
            if (int.TryParse((string)value, NumberStyles.AllowHexSpecifier, new CultureInfo("en-US"), out val)
                || string.IsNullOrEmpty((string)value))
            {
                // Empty text reaches here and passes. Null also reaches here through IsNullOrEmpty
                // but fails the null test and is rejected. ToUpper makes "1a" fail just like "1A",
                // while "1B" passes.
                if ((string)value != null && !((string)value).ToUpper().Contains("A"))
                    return new ValidationResult(true, null);
                else
                    return new ValidationResult(false, InvalidCharactersError);
            }
            else
                return new ValidationResult(false, InvalidCharactersError);
        }
    }
}
