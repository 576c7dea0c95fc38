/*
 * WPF multi-value converter that, when the second bound value is a string containing the localized
 * address-module text, formats the first value into a localized zones caption, and otherwise
 * returns an empty string; it is one-way.
 */
#region Usings

using System;
using System.Globalization;
using System.Windows.Data;
using Languages;

#endregion

namespace NorbeRex.Lun11.Converters
{
    // ReSharper disable once UnusedMember.Global
    [ValueConversion(typeof(int), typeof(string))]
    // ReSharper disable once InconsistentNaming
    public class AddressSensorNumberToZonesTextConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string second value becomes null here, which gives an empty result.
            var zoneType = values[1] as string;

            // The substring match is case-sensitive and culture-independent.
            return zoneType != null && zoneType.Contains(Language.AddressModule) ? 
                    string.Format(Language.ZonesOfAdresSensor, values[0]) 
                        : string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Writing back through the binding always throws.
            throw new NotSupportedException();
        }

        #endregion
    }
}
