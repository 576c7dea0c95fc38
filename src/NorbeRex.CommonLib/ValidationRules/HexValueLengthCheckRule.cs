/*
 * Validation rule that requires exactly 32 hexadecimal characters. Text with any character outside
 * 0-9, a-f or A-F gets the format message. Hex text of any other length gets the character-count
 * message with 32.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace NorbeRex.CommonLib.ValidationRules
{
    public class HexValueLengthCheckRule : ValidationRule
    {
        private string SimpleInvalidLength = Languages.Language.NumberOfCharactersMustBe;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var reg = new Regex("^[a-fA-F0-9]+$");
            string strValue = (string)value;
            // The pattern needs at least one character, so an empty string reports the format
            // error, not the length error.
            if (reg.IsMatch(strValue))
            {
                if (strValue.Length != 32)
                    return new ValidationResult(false,
                                                string.Format(SimpleInvalidLength, 32));
            }
            else
				return new ValidationResult(false, Languages.Language.IncorrectFormatData + " 0-9,a-f,A-F");

            return new ValidationResult(true, null);
        }
    }
}
