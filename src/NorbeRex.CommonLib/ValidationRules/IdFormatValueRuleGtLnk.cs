/*
 * Validation rule with the same hex checks as IdFormatValueRuleFallcon but a different list of
 * codes accepted at positions 4–7 for ids of eight or more digits.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Globalization;
using System;

namespace NorbeRex.CommonLib.ValidationRules
{
	public class IdFormatValueRuleGtLnk : ValidationRule
	{
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			string valString = (string)value;

			if (valString == string.Empty)
				return new ValidationResult(true, null);

			string idStr = String.Concat(valString.Replace(" ", "").ToUpper());

			var reg = new Regex("^[0-9A-F]+$");
			if (!reg.IsMatch(idStr))
			{
				return new ValidationResult(false, Languages.Language.AllowedOnlyNumbersABCDEF);
			}

			int value1 = 8;
			if (valString != null && !(valString.Length < value1))
			{
				valString = valString.Insert(value1, " ");
			}

			// The threshold counts hex digits without spaces; "1234567" has seven and passes with
			// no code check.
			if (idStr.Length > 7)
			{
				// Read from the entered text, so "ABCD0B02" gives "0B02" and passes, while
				// "ABCD0002" falls to the default failure.
				string subStr = valString.Substring(4, 4).ToUpper();
				switch (subStr)
				{
					case "0102":
						return new ValidationResult(true, null);
					case "0202":
						return new ValidationResult(true, null);
					case "0302":
						return new ValidationResult(true, null);
					case "0402":
						return new ValidationResult(true, null);
					case "0502":
						return new ValidationResult(true, null);
					case "0607":
						return new ValidationResult(true, null);
					case "0702":
						return new ValidationResult(true, null);
					case "0902":
						return new ValidationResult(true, null);
					case "0A02":
						return new ValidationResult(true, null);
					case "0B02":
						return new ValidationResult(true, null);
					// Any unlisted code fails, including the 0002, 0003, 0005 and 0C02 that the
					// other rule accepts.
					default:
						return new ValidationResult(false, Languages.Language.WirelessDeviceTypeNotRecognized);
				}
			}
			else
				return new ValidationResult(true, null);
		}
	}
}
