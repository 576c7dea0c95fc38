/*
 * Int-backed equipment kinds; value 4 is unassigned and 255 marks undefined.
 */
namespace NorbeRex.Granat2.Model.Enums
{
    public enum EquipmentEnum
    {
        e_wire_in = 0,
        e_wire_out = 1,
        e_wireless_in = 2,
        e_wireless_out = 3,
        e_wireless_siren = 5,
        e_fire_wire_in = 6,
        e_fire_wireless_in = 7,
        e_wireless_keyfob = 8,
        e_wireless_keyboard = 9,
        e_wireless_rtr = 10,
        e_undefined = 255
    }
}
