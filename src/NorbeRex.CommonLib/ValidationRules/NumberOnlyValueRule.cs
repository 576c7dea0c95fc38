/*
 * Accepts empty text, or text that passes the shared digit check, has no space and parses as an
 * unsigned 64-bit integer. Every failure returns the same localized only-numbers message.
 */
using System.Globalization;
using System.Windows.Controls;
using System;
using NorbeRex.SharedResources;

namespace NorbeRex.CommonLib.ValidationRules
{
    public class NumberOnlyValueRule : ValidationRule
    {
        private string InvalidCharactersError = Languages.Language.InvalidCharactersOnlyNumbers;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string valStr = (string)value;
            if (string.IsNullOrEmpty(valStr))
                return new ValidationResult(true, null);

            if (!CommonExtensions.IsDigitValue(valStr))
            {
                return new ValidationResult(false, InvalidCharactersError);
            }

            if (valStr.Contains(" "))
                return new ValidationResult(false, InvalidCharactersError);

            ulong a;
            // This parse caps the value at ulong's maximum, 18446744073709551615, so twenty nines
            // fail here even though every character is a digit.
            if (!UInt64.TryParse(valStr, out a))
                return new ValidationResult(false, InvalidCharactersError);

            return new ValidationResult(true, null);
        }
    }
}
