namespace NorbeRex.Lun25.UI.Validates
{
    using System.Globalization;
    using System.Windows.Controls;

    /// <summary>
    /// Class of hex-value validation
    /// </summary>
    public class HexValueRule : ValidationRule
    {
        /// <summary>
        /// Validate method
        /// </summary>
        /// <param name="value"> Target string value</param>
        /// <param name="cultureInfo"> Culture information</param>
        /// <returns> Validation result</returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int t = 0;
            string text = (string)value;

            if (text.Length > 8)
                return new ValidationResult(true, null);

            if (int.TryParse((string)value, NumberStyles.AllowHexSpecifier, new CultureInfo("en-US"), out t) || string.IsNullOrEmpty((string)value))
                return new ValidationResult(true, null);

            return new ValidationResult(false, this.InvalidCharactersError);
        }

        private string InvalidCharactersError = Languages.Language.AllowedOnlyNumbersABCDEF;
    }
}
