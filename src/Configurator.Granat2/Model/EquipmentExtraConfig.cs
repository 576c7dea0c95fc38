/*
 * With Pack = 1 and ByValArray, the struct holds exactly Granat2Consts.KeyfobButtons KeyfobButon
 * records laid out inline, with no length prefix.
 */
namespace NorbeRex.Granat2.Model
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Кнопки брелока радиоустройства.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EquipmentExtraConfig
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Granat2Consts.KeyfobButtons)]
        public KeyfobButon[] KeyfobButons;
    }
}
