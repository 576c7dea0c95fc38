/*
 * Converts a nullable boolean to a brush the same way as BoolToColorConverter for true and null.
 * False returns DependencyProperty.UnsetValue instead, which makes the binding use its
 * FallbackValue, or the target property's default when no fallback is set.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Colors = System.Windows.Media.Colors;

namespace Configurator.Converters
{
    public class MyBoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value!=null)
            {
                // Throws InvalidCastException when a non-null value is not a boolean.
                if ((bool) value)

                {
                    var grad = new LinearGradientBrush();

                    // Create a linear gradient
                    grad.StartPoint = new Point(0, 0.5);
                    // Start and end at mid-height, so the gradient runs horizontally across the
                    // element.
                    grad.EndPoint = new Point(1, 0.5);

                    grad.GradientStops.Add(new GradientStop(Colors.Green, 0.0));
                    grad.GradientStops.Add(new GradientStop(Color.FromArgb(255, 80, 240, 80), 1.0));

                    return grad;

                }
                return  DependencyProperty.UnsetValue;
            }
            return new SolidColorBrush(Colors.Yellow);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back always yields null.
            return null;
        }
    }
}
