/*
 * Chooses a colour name for a bound device ID: IDs in the listed no-application set give "Red",
 * and null or any other ID gives "Black". The result is a string, which WPF's type conversion can
 * turn into a brush when the target is a Brush property.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using NorbeRex.SharedResources.Enums;

namespace Configurator.Converters
{
    public class DeviceIdToColourConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "Black";

            // The unboxing cast throws InvalidCastException for a value of an unrelated type.
            switch ((DeviceType)value)
            {
                case DeviceType.Lun11_R1_NoApp:
                case DeviceType.Lun11M_R2_NoApp:
                case DeviceType.Lun23_R1_NoApp:
                case DeviceType.Lun11M3_R1_NoApp:
                // Lun11M4 and Lun11M6 are listed here, while Lun11M4_NoApp and Lun11M6_NoApp are
                // not, so those two return "Black".
                case DeviceType.Lun11M4:
                case DeviceType.Lun25C_R1_NoApp:
                case DeviceType.Lun11M5_R1_NoApp:
                case DeviceType.Lun11M6:
                case DeviceType.Lun27C_R1_NoApp:
                case DeviceType.Lun25M2_R1_NoApp:
                case DeviceType.Lun29C_R1_NoApp:
                case DeviceType.LunN2M2_NoApp:
                case DeviceType.Lun19_No_App:
                case DeviceType.Lun11M9_R1_NoApp:
                case DeviceType.LunGTPanel_NoApp:
                case DeviceType.Lun11M10_5G_NoApp:
                case DeviceType.LunTKNO_APP:
                case DeviceType.LunTKm2_R1_NoApp:
                    return "Red";
            }

            return "Black";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; writing back throws.
            throw new NotImplementedException();
        }
    }
}
