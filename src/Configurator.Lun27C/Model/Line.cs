using System.Runtime.InteropServices;

namespace NorbeRex.Lun27C.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Line
    {
        public byte Type;   // тип линии (LineType)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U2)]
        public ushort[] Level;   // трехуровневая характеристика сопротивлений
        public ushort Treshold; // порог перехода шлейфа в состояние «Тревога»
        public ushort DebounceValue;   // длительность дребезга контактов (мс)
        public uint ReturnToNormaDebounce;   // длительность режима «Вход в норму» (мс)
    }
}
