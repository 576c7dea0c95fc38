using System.Runtime.InteropServices;

namespace NorbeRex.Granat2.Model
{
    /// <summary>
    /// Конфигурация беспроводных выходов
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WirelessOutConfig
    {
        public uint wid;   // 8 цифр
        public byte RetranslatorId;
        // Тип
        public byte type;

        // Исполняющая группа
        public ushort group_mask;

        // Зона ретранслятора
        public byte zone;

        public ushort OnDelayTout;   // Задержка от условия action до условия результат, секунды.

        public ushort OnTout;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40, ArraySubType = UnmanagedType.U1)]
        public byte[] txt;
    }
}
