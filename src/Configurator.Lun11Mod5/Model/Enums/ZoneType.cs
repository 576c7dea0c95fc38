/*
 * Byte codes for zone types: 0 to 13 name base types in the low four bits, 0x10 (Silent) and 0x20
 * (RadioKeyFob) are bits above them, and the last members alias earlier codes.
 */
using System;

namespace NorbeRex.Lun11Mod5.Model.Enums
{
	[Flags]
	public enum ZoneType : byte
	{
		Alarm24 = 0,
		Alarm   = 0b0000_0001,
		Delayed = 0b0000_0010,
		ThroughPassage = 0b0000_0011, // 0x 03
		StayAtHome = 0b0000_0100,
		Fire    = 0b0000_0101,
		Repeater = 0b0000_0110,       // 0x 06;
		WirelessKeyboard = 0b0000_0111, // 0x 07
		Power   = 0b0000_1000,
		Siren   = 0b0000_1001,
		Tamper  = 0b0000_1010,
		GeneralAlarm    = 0b0000_1011,
		ArmingEdge      = 0b0000_1100,
		Unused          = 0b0000_1101, // 0x0d

		Silent = 0b0001_0000,
		RadioKeyFob = 0b0010_0000,
		DelayedOrAlarm = 0b0010_0001,
		
		ArmingImpulse = 0b010_0010, // 0x22
		/// <summary>
		/// Its implicit value is ArmingImpulse plus one: 0x22 + 1 = 0x23.
		/// </summary>
		ArmingTroughPassage, // 0x23
		RC60 = 0b0110_0000, // 0x60

		RepeaterSH = 0b1111_1111,
		Keypad = WirelessKeyboard,
		Normal24 = Alarm,
		Fire24 = Fire,
		StayAtHome24 = StayAtHome,
		Alarm24Alarm = Alarm,
		ArmingAlarm = GeneralAlarm,
	}
}
