using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11M.Model
{
    /// <summary>
    /// Канал видеонаблюдения Crow
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Lun11MCrowVideoModel
    {
        /// <summary> Бит 0 - включен, биты 1..6 - зона </summary>
        public byte StateMode;
        /// <summary> События съёмки </summary>
        public CameraEventSettings cameraEventSettings;
        /// <summary> Битовые поля разрешения/количества/частоты/качества снимков </summary>
        public uint CameraSettings;
    }
}
