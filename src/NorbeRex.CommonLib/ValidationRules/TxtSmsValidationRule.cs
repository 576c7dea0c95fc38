/*
 * Requires non-empty text. Null, empty text or a non-string value yields the localized
 * field-cannot-be-empty message. Anything else passes, including whitespace-only text.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace NorbeRex.CommonLib.ValidationRules
{
    public class TxtSmsValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var valStr = value as String;
            if (String.IsNullOrEmpty(valStr))
                return new ValidationResult(false, Languages.Language.FieldCannotBeEmpty);

            return new ValidationResult(true, null);
        }
    }
}
