using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Канал видеонаблюдения Crow
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Lun11MCrowVideoModel
    {
        public byte StateMode;          //бит0 - включен
        public CameraEventSettings cameraEventSettings;
        public uint CameraSettings;     //битовые поля разрешения/количества/частоты/качества снимков
    }
}
