/*
 * Validation rule that requires a hex number fitting in 32 bits whose text length lies within
 * Min..Max, and reports any failure with a localized length message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace NorbeRex.CommonLib.ValidationRules
{
    public class HEXLengthCheckRule : ValidationRule
    {
        private string InvalidLengthError = Languages.Language.MaximumNumberCharactersRange;
        private string SimpleInvalidLength = Languages.Language.NumberOfCharactersMustBe;
        /// <summary>
        /// The defaults 0 and int.MaxValue leave length unchecked until Min or Max is set.
        /// </summary>
        private int min = 0;
        private int max = int.MaxValue;
        public int Min { get { return min; } set { min = value; } }
        public int Max { get { return max; } set { max = value; } }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                // The parsed value is discarded; the call only proves the text is hex up to
                // FFFFFFFF, and empty, null, non-hex or larger values throw into the catch.
                UInt32.Parse((string)value, NumberStyles.AllowHexSpecifier);
                // Length counts leading zeros; with Min=Max=8, "1A2B" fails with the single-count
                // message showing 8.
                if (((string)value).Length < min || ((string)value).Length > max)
                    if (min == max)
                        return new ValidationResult(false, string.Format(SimpleInvalidLength, min));
                    else
                        return new ValidationResult(false, string.Format(InvalidLengthError, min, max));

                return new ValidationResult(true, null);
            }
            catch (Exception)
            {
                // Every parse failure reports the range message, even when the cause is a non-hex
                // character.
                return new ValidationResult(false, string.Format(InvalidLengthError, min, max));
            }
        }
    }
}
