/*
 * Validation rule that accepts an empty string or one whose characters, ignoring spaces and case,
 * are all hexadecimal digits.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Globalization;
using System;

namespace NorbeRex.CommonLib.ValidationRules
{
    public class IdFormatValueRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string valString = (string)value;

            if (valString == string.Empty)
                return new ValidationResult(true, null);

            // Spaces are removed and letters uppercased before matching, so "0a1b 2c3d" becomes
            // "0A1B2C3D" and passes; any other character yields the numbers-and-A-F message.
            string idStr = String.Concat(valString.Replace(" ", "").ToUpper());

            var reg = new Regex("^[0-9A-F]+$");
            if (!reg.IsMatch(idStr))
            {
                return new ValidationResult(false, Languages.Language.AllowedOnlyNumbersABCDEF);
            }

            int value1 = 8;
            if (valString != null && !(valString.Length < value1))
            {
                valString = valString.Insert(value1, " ");
            }
            return new ValidationResult(true, null);
        }
    }
}
