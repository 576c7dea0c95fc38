using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11M.Model
{
    /// <summary>
    /// Фотокамера "Дозор"
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Lun11MDozorConfig
    {
        /// <summary> События съёмки </summary>
        public CameraEventSettings cameraEventSettings;
        /// <summary> Настройки камеры (<see cref="CameraSettings"/>) </summary>
        public byte CameraSettings;
        /// <summary> Количество снимков </summary>
        public byte amount_photo;
        /// <summary> Хранить снимки в памяти камеры </summary>
        public byte memory_on_camera;
        /// <summary> Период снимков </summary>
        public byte timer_do_photo;
    }
}
