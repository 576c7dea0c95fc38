/*
 * Length rule with settable inclusive Min and Max, defaulting to 0 and int.MaxValue. It treats
 * null or empty text as valid and checks only the length of text that has been entered. A failure
 * uses the single-count message when the bounds are equal, and otherwise the range message.
 */
using System.Globalization;
using System.Windows.Controls;

namespace NorbeRex.CommonLib.ValidationRules
{
    public class LengthCheckRuleWoEmptyString : ValidationRule
    {
        private string InvalidLengthError = Languages.Language.MaximumNumberCharactersRange;
        private string SimpleInvalidLength = Languages.Language.NumberOfCharactersMustBe;
        private int min = 0;
        private int max = int.MaxValue;
        public int Min { get { return min; } set { min = value; } }
        public int Max { get { return max; } set { max = value; } }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string strValue = (string)value;
            // With Min 3, "" passes here but "ab" fails below, so the lower bound applies only
            // once something is typed.
            if (string.IsNullOrEmpty(strValue))
                return new ValidationResult(true, null);


            // Both bounds are inclusive. With Min 3 and Max 5, "abc" to "abcde" pass and "abcdef"
            // fails with the range message.
            if (strValue.Length < min || strValue.Length > max)
                if (min == max)
                    return new ValidationResult(false,
                                                string.Format(SimpleInvalidLength, min));
                else
                    return new ValidationResult(false,
                                                string.Format(InvalidLengthError, min, max));

            else
                return new ValidationResult(true, null);
        }
    }
}
