/*
 * Validation rule that accepts only integer text from 1 to 16. Unparsable text and zero get the
 * localized invalid-characters message, and other integers outside the bounds get a range message
 * built from Min and Max.
 */
using System.Globalization;
using System.Windows.Controls;

namespace NorbeRex.CommonLib.ValidationRules
{
    public class GroupNoRangeValueRule : ValidationRule
    {
        private string InvalidCharactersError = Languages.Language.InvalidCharacters1to16;
        private string RangeCheckError = Languages.Language.ValidRange;
        public GroupNoRangeValueRule()
        {
            Max = 16;
            Min = 1;
        }
        private int Min { get; set; }
        private int Max { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int val = 1;
            // Null skips this branch and keeps val at 1, so null passes. "0" parses but is caught
            // here, so the range check below only rejects values such as "-3" or "17".
            if (value != null && (!int.TryParse((string)value, out val) || (int.Parse((string)value) == 0)))
            {
                return new ValidationResult(false, InvalidCharactersError);
            }
            else
            {
                // The range message's placeholders receive Min then Max, here 1 and 16.
                if ((val < Min) || val > Max)
                   return new ValidationResult(false, string.Format(RangeCheckError, Min, Max));
                else
                return new ValidationResult(true, null);
            }
        }
    }
}
