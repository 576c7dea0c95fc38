/*
 * Produces a display name for a bound connected device. A null value returns the default
 * "LunFirst"; otherwise the value is cast to IConnectedDevice and its ID picks the name in one
 * switch. Several cases look further: the Lun11 m3 to m6 cases check Status, the Lun25M2 and
 * Lun29C cases check RealAppId and the device Name, and the LunLink cases read boot parameters
 * through LocalConnectedDevice. IDs that are not listed show their enum name, and converting back
 * throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Configurator.Model;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;


namespace Configurator.Converters
{
    public class ConnectedDeviceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {           
            // Every non-null path overwrites this, so the default is returned only when the bound
            // value is null.
            var name = "LunFirst";

            if (value != null)
            {
                // A direct cast, so a non-null value that does not implement IConnectedDevice
                // throws InvalidCastException instead of falling back to a name.
                var device = (IConnectedDevice)value;

                // Both locals hold RealAppId: initDeviceType is compared in the Lun25M2_R1 and
                // Lun29C_R1 cases, and deviceType in their NoApp counterparts.
                var initDeviceType = device.RealAppId;
                var deviceType = device.RealAppId;
                // A null Status counts as false, so a device with unknown status gets the shared
                // labels used below.
                var currentStatus = device.Status.HasValue && device.Status.Value;                

                switch (device.ID)
                {
                    #region lun 11
                    case DeviceType.Lun11_R1:
                        name = "Lun11";
                        break;
                    case DeviceType.Lun11_R1_NoApp:
                        name = "Lun11 No App";
                        break;
                    case DeviceType.Lun11M_R2:
                        name = "Lun11m2";
                        break;
                    case DeviceType.Lun11M_R2_NoApp:
                        name = "Lun11m2 No App";
                        break;
                    case DeviceType.Lun11M3_R1:
                        // Status decides between a single model label and a shared one; for
                        // example, Lun11M3_R1 with Status false or null shows "Lun11m3/m4". The
                        // m4, m5 and m6 cases follow the same pattern.
                        name = currentStatus ? "Lun11m3" : "Lun11m3/m4";
                        break;
                    case DeviceType.Lun11M3_R1_NoApp:
                        name = currentStatus ? "Lun11m3 No App" : "Lun11m3/m4";
                        break;
                    case DeviceType.Lun11M4_NoApp:
                        name = currentStatus ? "Lun11m4" : "Lun11m3/m4";
                        break;
                    case DeviceType.Lun11M4:
                        name = currentStatus ? "Lun11m4 No App" : "Lun11m3/m4";
                        break;
                    case DeviceType.Lun11M5_R1:
                        name = currentStatus ? "Lun11m5" : "Lun11m5/m6";
                        break;
                    case DeviceType.Lun11M5_R1_NoApp:
                        name = currentStatus ? "Lun11m5 No App" : "Lun11m5/m6";
                        break;
                    case DeviceType.Lun11M6_NoApp:
                        name = currentStatus ? "Lun11m6" : "Lun11m5/m6";
                        break;
                    case DeviceType.Lun11M6:
                        name = currentStatus ? "Lun11m6 No App" : "Lun11m5/m6";
                        break;
                    case DeviceType.Lun11M9_R1:
                        name = "Lun11m9";
                        break;
                    case DeviceType.Lun11M9_R1_NoApp:
                        name = "Lun11m9 No App";
                        break;
                    #endregion

                    #region gtpanel lun 14

                    case DeviceType.LunGTPanel:
                        name = "GT Panel";
                        break;
                    case DeviceType.LunGTPanel_NoApp:
                        name = "GT Panel No App";
                        break;
                    #endregion

                    #region lun14

                    case DeviceType.LunLinkKey:
                    case DeviceType.LunLink_NoApp:
                        // Both LunLink IDs read boot parameters through LocalConnectedDevice; the
                        // value is already non-null here, so the cast either succeeds or throws
                        // InvalidCastException for any other IConnectedDevice type.
                        var lun14 = (LocalConnectedDevice)value;
                        if (lun14 != null)
                        {
                            // BootId and DeviceId are cast to DeviceType and compared as a pair:
                            // both LunLink_NoApp gives "GT Link No Boot", both LunLinkKey gives
                            // "GT Link No App", and any mixed pair, such as BootId LunLinkKey with
                            // DeviceId LunLink_NoApp, gives "GT Link".
                            var bootId = (DeviceType)lun14.BootParameters.BootId;
                            var deviceId = (DeviceType)lun14.BootParameters.DeviceId;
                            if (bootId == DeviceType.LunLink_NoApp &&
                                deviceId == DeviceType.LunLink_NoApp)
                            {
                                name = "GT Link No Boot";
                            }
                            else if (bootId == DeviceType.LunLinkKey &&
                                deviceId == DeviceType.LunLinkKey)
                            {
                                name = "GT Link No App";
                            }
                            else name = "GT Link";
                        }
                        break;
                    #endregion

                    case DeviceType.Lun19:
                        name = "Falcon";
                        break;
                    case DeviceType.Lun19_No_App:
                        name = "Falcon No App";
                        break;
                    case DeviceType.Lun11M10_5G:
                        name = "Lun11m10-5G";
                        break;
                    case DeviceType.Lun11M10_5G_NoApp:
                        name = "Lun11m10-5G No App";
                        break;



                    #region lun 23, 25
                    case DeviceType.Lun23_R1:
                        name = "Lun23";
                        break;
                    case DeviceType.Lun23_R1_NoApp:
                        name = "Lun23 No App";
                        break;
                    case DeviceType.Lun25C_R1:
                        name = "Lun25";
                        break;
                    case DeviceType.Lun25C_R1_NoApp:
                        name = "Lun25 No App";
                        break;
                    case DeviceType.Lun25M2_R1:
                        // For Lun25M2_R1 the real application ID refines the name: only
                        // LunM2WithUC200 can lead to the UC200 variant, and every other value
                        // gives "Lun25M2".
                        switch (initDeviceType)
                        {
                            case DeviceType.LunM2WithUC200:
                                name = "Lun25M2_UC200";
                                // The device name overrides the UC200 default only when it
                                // contains ".lfu"; for example, "x.lfu" gives "Lun25M2" and
                                // "UC200.lfu" keeps "Lun25M2_UC200". Contains is ordinal and
                                // case-sensitive, so "uc200" does not match.
                                if (device.Name.Contains(".lfu"))
                                {
                                    name = device.Name.Contains("UC200") ? "Lun25M2_UC200" : "Lun25M2";
                                }

                                break;
                            default:
                                name = "Lun25M2";
                                break;
                        }
                        break;
                    case DeviceType.Lun25M2_R1_NoApp:
                        // Only a RealAppId of LunM2WithUC200ke selects the UC200 No App name; any
                        // other value gives "Lun25M2 No App".
                        name =  deviceType == DeviceType.LunM2WithUC200ke ? "Lun25M2_UC200 No App" : "Lun25M2 No App";
                        break;          
                    #endregion

                    #region lun 27a lun 27c
                    case DeviceType.Lun27C_R1:
                        name = "Lun27C";
                        break;
                    case DeviceType.Lun27C_R1_NoApp:
                        name = "Lun27C No App";
                        break;
                    #endregion

                    #region Lun 29C                   

                    case DeviceType.Lun29C_R1:
                        // The same rule as Lun25M2_R1: a RealAppId of Lun29WithUC200 defaults to
                        // the UC200 name, and a name containing ".lfu" but lacking "UC200"
                        // switches it back to "Lun29C".
                        switch (initDeviceType)
                        {
                            case DeviceType.Lun29WithUC200:
                                name = "Lun29C_UC200";
                                if (device.Name.Contains(".lfu"))
                                {
                                    name = device.Name.Contains("UC200") ? "Lun29C_UC200" : "Lun29C";
                                }
                                break;
                            default:
                                name = "Lun29C";
                                break;
                        }
                        break;
                    case DeviceType.Lun29C_R1_NoApp:
                        // Only a RealAppId of Lun29WithUC200_NoApp selects the UC200 No App name.
                        name =  deviceType == DeviceType.Lun29WithUC200_NoApp ? "Lun29C_UC200 No App" : "Lun29C No App";
                        break;

                    case DeviceType.Lun29Cm2_R1:
                        name = "Lun29Cm2";
                        break;
                    // The LunN2M2_NoApp ID is shown under the Lun29Cm2 No App name.
                    case DeviceType.LunN2M2_NoApp:
                        name = "Lun29Cm2 No App";
                        break;            


                    #endregion

                    #region Key
                    case DeviceType.LunTK_R1:
                        name = "LunTK";
                        break;
                    case DeviceType.LunTKNO_APP:
                        name = "LunTK No App";
                        break;
                    case DeviceType.LunTKm2_R1:
                        name = "LunTKm2";
                        break;
                    case DeviceType.LunTKm2_R1_NoApp:
                        name = "LunTKm2 No App";
                        break;
                    #endregion
                    #region AM
                    case DeviceType.AM10:
                        // AM10 is labelled "Lun19", while the Lun19 ID itself shows "Falcon".
                        name = "Lun19";
                        break;
                    #endregion
                    default:
                        // Unlisted IDs show the enum member name, or the number when the value has
                        // no named member.
                        name = device.ID.ToString();
                        break;
                }
            }

            return name;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: a binding that writes back through this converter gets
            // NotImplementedException.
            throw new NotImplementedException();
        }
    }
}
