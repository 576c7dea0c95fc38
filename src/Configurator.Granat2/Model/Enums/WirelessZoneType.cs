/*
 * Byte-sized zone codes with explicit values 0x0 to 0xD, one code per byte rather than combinable
 * bits.
 */
namespace NorbeRex.Granat2.Model.Enums
{
    public enum WirelessZoneType : byte
    {
        alarm24 = 0x0,
        alarm = 0x1,
        delayed = 0x2,
        throughPassage = 0x3,
        stayAtHome = 0x4,
        fire = 0x5,
        wirelessRetranslator = 0x6,
        wirelessKeyboard = 0x7,
        general = 0x8,
        armingEdge = 0x9,
        unused = 0xA,
        delayedAlarm = 0xB,
        armingPulse = 0xC,
        throughPassageAlarm = 0xD,
    }
}
