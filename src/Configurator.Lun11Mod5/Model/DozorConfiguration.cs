/*
 * Settings for one Dozor photo camera: which zones, events and groups trigger it, followed by four
 * single-byte capture settings.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Фотокамера "Дозор"
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DozorConfiguration
    {
        /// <summary>
        /// Laid out inline first, taking 7 bytes, so this struct totals 7 + 4 = 11 bytes.
        /// </summary>
        public CameraEventSettings cameraEventSettings;
        public byte CameraSettings;     //CameraSettings
        public byte amount_photo;       //количество_снимков
        public byte memory_on_camera;   //хранить_снимки_в_памяти_камеры
        public byte timer_do_photo;   //период_снимков
    }
}
