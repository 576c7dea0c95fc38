/*
 * Maps a bound device ID to display text, taken mostly from the Languages.Language resources. Each
 * application and no-application variant pair shares one text. M4 and M6 use fixed literals, AM10
 * uses the Lun19 resource, and other IDs fall back to the enum name. A null value gives an empty
 * string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using NorbeRex.SharedResources.Enums;

namespace Configurator.Converters
{
    class DeviceIdToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays empty when the bound value is null.
            var result = string.Empty;

            if (value != null)
            {
                // The unboxing cast throws InvalidCastException when the value is not a DeviceType
                // or a compatible boxed value.
                switch ((DeviceType)value)
                {
                    case DeviceType.Lun11_R1:
                    case DeviceType.Lun11_R1_NoApp:
                        result = Languages.Language.Lun11;
                        break;
                    case DeviceType.Lun11M_R2:
                    case DeviceType.Lun11M_R2_NoApp:
                        result = Languages.Language.Lun11M;
                        break;
                    case DeviceType.Lun11M3_R1:
                    case DeviceType.Lun11M3_R1_NoApp:
                        result = Languages.Language.Lun11M3;
                        break;
                    case DeviceType.Lun11M4:
                    case DeviceType.Lun11M4_NoApp:
                        // Lun11M4 and Lun11M6 return fixed literals rather than Language entries,
                        // so their text is the same whatever resource set is loaded.
                        result = "Lun11M4";
                        break;
                    case DeviceType.Lun11M5_R1:
                    case DeviceType.Lun11M5_R1_NoApp:
                        result = Languages.Language.Lun11M5;
                        break;
                    case DeviceType.Lun11M6:
                    case DeviceType.Lun11M6_NoApp:
                        result = "Lun11M6";
                        break;
                    case DeviceType.Lun11M9_R1_NoApp:
                    case DeviceType.Lun11M9_R1:
                        result = Languages.Language.Lun11M9;
                        break;
                    case DeviceType.Lun11M10_5G:
                    case DeviceType.Lun11M10_5G_NoApp:
                        result = Languages.Language.Lun11M10_5G;
                        break;
                    case DeviceType.AM10:
                        // AM10 takes the Lun19 resource text, which matches the "Lun19" label
                        // ConnectedDeviceConverter gives the same ID.
                        result = Languages.Language.Lun19;
                        break;
                    default:
                        // Every other ID, including the Lun23, Lun25, Lun27, Lun29 and key
                        // variants, shows its enum member name.
                        result = value.ToString();
                        break;
                }
                
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; writing back throws NotImplementedException.
            throw new NotImplementedException();
        }
    }
}
