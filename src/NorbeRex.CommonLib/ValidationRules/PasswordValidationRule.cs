/*
 * Accepts empty text, or 1 to 32 printable ASCII characters other than space. Otherwise it builds
 * a message that echoes the input with every allowed character turned into a dash, so only
 * forbidden characters stay visible.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace NorbeRex.CommonLib.ValidationRules
{
    public class PasswordValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var valStr = value as string;
            if (valStr != null && valStr.Length == 0)
                return new ValidationResult(true, null);

            // [!-~] covers ASCII 0x21 to 0x7E, so a space, a control character or a non-ASCII
            // letter makes the whole value fail.
            var regValidValues = new Regex(@"^[!-~]{1,32}$");
            if (valStr != null && regValidValues.IsMatch(valStr))
                return new ValidationResult(true, null);

            //Выделяет все запрещённые символы, но при вытавлении пароля больше 32 символов появляется лишний символ выделенный как запрещённый.
            string tmpStr = valStr;
            // For null input the loop is skipped, and the concatenation below produces empty
            // brackets.
            if (valStr != null)
            {
                for (Int32 i = 0; i < tmpStr.Length; i++)
                {
                    // Replace changes every occurrence of the matched character at once. For "ab
                    // c": 'a' gives "-b c", then 'b' gives "-- c", the space stays, and 'c' gives
                    // "-- -".
                    if (Regex.IsMatch(tmpStr[i].ToString(), @"^[!-~]{1,32}$"))
                        tmpStr = tmpStr.Replace(tmpStr[i], '-');
                }
            }
            return new ValidationResult(false, Languages.Language.ForbiddenCharacter + " [" + tmpStr + "].");
        }
    }
}
