/*
 * Byte-backed sensor type codes: none is 0, and each following member is one higher, so gt_smoke
 * is 5.
 */
namespace NorbeRex.GtLink.Model.Enums
{
    public enum GtSensorTypeEnum : byte
    {
        none,
        gt_pir_crt,
        gt_pgb,
        gt_mc,
        gt_mc_plus,
        gt_smoke,
        gt_flood,
        gt_key_control,
        gt_button,
        gt_alarm_button
    }
}
