/*
 * WPF validation rule that accepts a string only when every character is an ASCII Latin letter or
 * digit; null and empty strings pass.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace NorbeRex.CommonLib.ValidationRules
{
    /// <summary>
    /// Правило для проверки, что строка содержит только латинские буквы и цифры
    /// </summary>
    public class CyrilicAndNumbersOnlyValidationRule : ValidationRule
    {
        /// <summary>
        /// Read once when the rule object is constructed and returned with every failed check.
        /// </summary>
        private string InvalidCharactersError = Languages.Language.InvalidCharacters;
        
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            Boolean flag = false;

            string strValue = (string)value;
            if (string.IsNullOrEmpty(strValue))
            {
                flag = true;
            }
            else
            {
                // The ASCII round trip turns each non-ASCII character, Cyrillic included, into
                // '?', which the pattern then rejects.
                char[] holder = Encoding.UTF8.GetChars(Encoding.ASCII.GetBytes(strValue.ToCharArray()));
                var reg = new Regex(@"^[a-zA-Z0-9]");
                
                foreach (char symbol in holder)
                {
                    // Each character is tested alone, and the first miss leaves flag false and
                    // stops the loop; e.g. "ab1-" fails on '-'.
                    flag = reg.IsMatch(symbol.ToString());
                    if (!flag)
                    {
                        break;
                    }
                }
            }
            return flag ? new ValidationResult(true, null) : new ValidationResult(false, InvalidCharactersError);
        }
    }
}
