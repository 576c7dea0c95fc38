using System;
using System.Globalization;
using System.Windows.Data;

// ReSharper disable once CheckNamespace
namespace NorbeRex.Lun11.Converters
{
    /// <summary>
    /// Конвертер состояния кнопки в строковое значение
    /// </summary>
    [ValueConversion(typeof(bool), typeof(string))]
    public class ButtonCheckedConverter : IValueConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// Преобразование типов bool в string
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            bool isChecked = (bool)value;
            if (!isChecked)
            {
                return parameter == null ? "Auto" : (string)parameter;
            }
            return "0";
        }

        /// <summary>
        /// Обратное преобразование
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 200;
        } 
        #endregion
    }
}
