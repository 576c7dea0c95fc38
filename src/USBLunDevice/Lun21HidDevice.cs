/*
 * Declares a HID device type that takes everything from Lun19HidDevice and adds no members.
 */
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Exceptions;
using Languages;
using NorbeRex.SharedResources;

namespace usbdevice
{
    internal class Lun21HidDevice : Lun19HidDevice
    {
    }
}
