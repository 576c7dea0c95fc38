/*
 * Integer range rule with settable inclusive Min and Max, which default to 0 and int.MaxValue. The
 * exact empty string passes. Text that is not an int gets the only-numbers message, and integers
 * outside the bounds get a range message formatted from Min and Max.
 */
using System.Globalization;
using System.Windows.Controls;

namespace NorbeRex.CommonLib.ValidationRules
{
    public class RangeValuePortRule : ValidationRule
    {
        private string InvalidCharactersError = Languages.Language.InvalidCharactersOnlyNumbers;
        private string RangeCheckError = Languages.Language.ValidRange;
        public RangeValuePortRule()
        {
            Max = int.MaxValue;
            Min = 0;
        }
        public int Min { get;set; }
        public int Max { get;set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int val = 0;
            if (!int.TryParse((string)value, out val))
            {
                // Only string.Empty is let through. Null and whitespace such as " " also fail
                // TryParse, but they get the characters message.
                if ((string)value == string.Empty)
                    return new ValidationResult(true, null);
                else
                    return new ValidationResult(false, InvalidCharactersError);
            }
            else
            {
                // With Min 1 and Max 65535, "80" passes while "0" and "65536" fail with the range
                // message.
                if ((val < Min) || val > Max)
                   return new ValidationResult(false, string.Format(RangeCheckError, Min, Max));
                else
                return new ValidationResult(true, null);
            }
        }
    }
}
