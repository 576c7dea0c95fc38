using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows;

namespace NorbeRex.CommonLib.Extensions
{
    /// <summary>
    /// Проверяет число авто набора
    /// </summary>
    public class AutoCallValidationRule : ValidationRule
    {

        /// <summary>
        /// Проверяет корректность введенных данных
        /// </summary>
        /// <param name="value">Проверяемый объект</param>
        /// <param name="cultureInfo">информация о текущей культуре</param>
        /// <returns>Результат проверки. ошибка или проверка, сообщение об ошибке.</returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string str = value as string;

            if (str == string.Empty)
                return new ValidationResult(false, Languages.Language.IncorrectFormatData + ":[0..9,d]");

            Regex regex = new Regex(@"^([d0-9\/]*)$");

            if (str != null && regex.IsMatch(str))
            {
                return new ValidationResult(true, null);
            }

            return new ValidationResult(false, Languages.Language.IncorrectFormatData + ":[0..9,d]");
        }
    }

    /// <summary>
    /// Проверяет число мобильного телефона на допустимые символы
    /// </summary>
    public class CellPhoneValidationRule : ValidationRule
    {

        /// <summary>
        /// Проверяет корректность введенных данных
        /// </summary>
        /// <param name="value">Проверяемый объект</param>
        /// <param name="cultureInfo">информация о текущей культуре</param>
        /// <returns>Результат проверки. ошибка или проверка, сообщение об ошибке.</returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string str = value as string;

            if (string.IsNullOrEmpty(str))
                return new ValidationResult(true, Languages.Language.FieldCannotBeEmpty);

            Regex regex = new Regex(@"^(\+*[0-9]*)$");


            if (regex.IsMatch(str))
            {
                return new ValidationResult(true, null);
            }

            return new ValidationResult(false, Languages.Language.IncorrectFormatData + ":[0..9,+]");
        }
    }

    /// <summary>
    /// Проверяет имя домена
    /// </summary>
    public class DomainNameValidateRule : ValidationRule
    {

        /// <summary>
        /// Проверяет корректность введенных данных
        /// </summary>
        /// <param name="value">Проверяемый объект</param>
        /// <param name="cultureInfo">информация о текущей культуре</param>
        /// <returns>Результат проверки. ошибка или проверка, сообщение об ошибке.</returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string str = value as string;

            if (string.IsNullOrEmpty(str))
            {
                return new ValidationResult(false, Languages.Language.EnterIpOrDomain);
            }
            else if (str.Contains(" "))
                return new ValidationResult(false, Languages.Language.NoSpacesAllowed);

            return new ValidationResult(true, null);
        }
    }

    /// <summary>
    /// Проверяет IP4 адрес.
    /// </summary>
    public class IPv4ValidationRule : ValidationRule
    {
        /// <summary>
        /// Проверяет корректность введенных данных
        /// </summary>
        /// <param name="value">Проверяемый объект</param>
        /// <param name="cultureInfo">информация о текущей культуре</param>
        /// <returns>Результат проверки. ошибка или проверка, сообщение об ошибке.</returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string str = value as string;

            if (string.IsNullOrEmpty(str))
            {
                return new ValidationResult(false, Languages.Language.PleaseEnterIp);
            }
            string[] ip = str.Split('.');

            if (ip.Length != 4)
            {
                return new ValidationResult(false, Languages.Language.IpOctetsSeparateDot);
            }

            foreach (var octet in ip)
            {
                int intOctet;
                if (!int.TryParse(octet, System.Globalization.NumberStyles.None, cultureInfo.NumberFormat, out intOctet))
                {
                    return new ValidationResult(false, Languages.Language.OctetsMustBeNum);

                }
                if (intOctet < 0 || intOctet > 255)
                {
                    return new ValidationResult(false, Languages.Language.OctetsMustBeBeetwen);
                }
            }

            return new ValidationResult(true, null);

        }

    }
}
