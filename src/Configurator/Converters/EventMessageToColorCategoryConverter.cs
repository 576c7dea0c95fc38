/*
 * Classifies an event message into a category name by upper-casing it and searching for each
 * localized keyword in turn: alarm, restore, armed, then disarmed.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Colors= System.Windows.Media.Colors;
using Languages;

namespace Configurator.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class EventMessageToColorCategoryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = (string)value;
            // Null or empty input is passed back unchanged, so null stays null.
            if (string.IsNullOrEmpty(text)) return text;
            // The first keyword found wins, so a message containing both the alarm and restore
            // words yields Alarm.
            if (text.ToUpper().Contains(Language.Alarm.ToUpper()))
                return "Alarm";
            if (text.ToUpper().Contains(Language.Restore.ToUpper()))
                return "Restore";
            if (text.ToUpper().Contains(Language.ArmedFilter.ToUpper()))
                return "Armed";
            if (text.ToUpper().Contains(Language.DisArmedFilter.ToUpper()))
                return "DisArmed";
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
           throw new NotImplementedException();
        }
    }
}
