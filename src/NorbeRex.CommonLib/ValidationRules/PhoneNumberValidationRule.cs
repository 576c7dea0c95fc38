/*
 * Validation rule accepting null, empty, or ASCII strings of digits with an optional single
 * leading '+'.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace NorbeRex.CommonLib.ValidationRules
{
    /// <summary>
    /// Правило для проверки формата номера телефона
    /// </summary>
    public class PhoneNumberValidationRule : ValidationRule
    {
        private string InvalidCharactersError = Languages.Language.InvalidCharactersOnlyNumbers_Plus;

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
                // The ASCII round trip turns non-ASCII characters into '?', which then fail the
                // pattern.
                char[] holder = Encoding.UTF8.GetChars(Encoding.ASCII.GetBytes(strValue.ToCharArray()));
                var reg = new Regex(@"^[+0-9]");
                Int32 i = 0;
                foreach (char symbol in holder)
                {
                    // A '+' fails anywhere but position 0, and also when it is the whole string;
                    // "+7912" passes, "8+91" fails at index 1, and "+" alone fails.
                    if (symbol == '+' && (i != 0 || holder.Length == 1))
                    {
                        flag = false;
                        break;
                    }
                    i++;

                    // The pattern admits '+' too, so a leading '+' that got past the check above
                    // passes here.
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
