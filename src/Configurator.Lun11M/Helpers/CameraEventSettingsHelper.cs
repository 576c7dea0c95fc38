using System;

using NorbeRex.Lun11M.Model;

namespace NorbeRex.Lun11M.Helpers
{
    /// <summary>
    /// Methods for modifying camera settings
    /// </summary>
    public class CameraEventSettingsHelper
    {
        /// <summary>
        /// Gets the zone number of the camera
        /// </summary>
        /// <param name="cameraEventSettings">Camera settings</param>
        /// <param name="number">Number of zone</param>
        /// <returns></returns>
        public static string getZone(CameraEventSettings cameraEventSettings, int number)
        {
            if (cameraEventSettings.zone_num[number] == 255)
                return Languages.Language.NotUse;
            return ((byte)(cameraEventSettings.zone_num[number] + 1)).ToString();
        }

        /// <summary>
        /// set the zone number to the camera
        /// </summary>
        /// <param name="cameraEventSettings">Camera settings</param>
        /// <param name="number">Number of zone</param>
        /// <param name="value">Zone number</param>
        public static void setZone(CameraEventSettings cameraEventSettings, int number, string value)
        {
            cameraEventSettings.zone_num[number] = 255;

            if (value != Languages.Language.NotUse)
                cameraEventSettings.zone_num[number] = (byte)(int.Parse(value) - 1);
         
        }

        /// <summary>
        /// Gets the state of the partition transfer image
        /// </summary>
        /// <param name="cameraEventSettings">Camera settings</param>
        /// <param name="eventsSettings">Type of event</param>
        /// <returns>State</returns>
        public static bool GetCameraGroupState(CameraEventSettings cameraEventSettings, EventsSettings eventsSettings)
        {
            return ((cameraEventSettings.SettingsEvent & (1 << (byte)eventsSettings)) > 0);
        }

        /// <summary>
        /// set the partition image state
        /// </summary>
        /// <param name="cameraEventSettings">Camera settings</param>
        /// <param name="eventsSettings">Type of event</param>
        /// <param name="value">State</param>
        public static void SetCameraGroupState(ref CameraEventSettings cameraEventSettings, EventsSettings eventsSettings, bool value)
        {
            if (value)
            {
                // устанавливаем бит
                cameraEventSettings.SettingsEvent |= (byte)(1 << (byte)eventsSettings);

            }
            else
            {
                // сбрасываем бит
                cameraEventSettings.SettingsEvent &= (byte)~(1 << (byte)eventsSettings);
            }
        }

        /// <summary>
        /// Устанавливает значение channel num
        /// </summary>
        /// <param name="fset">Обрабатываемое значение</param>
        /// <param name="offset">Смещение</param>
        /// <param name="wight">Количество взводимых битов</param>
        /// <param name="val">Значение</param>
        /// <returns>Возвращает обработанное значение</returns>
        public static uint setBitfield(uint fset, byte offset, byte wight, uint val)
        {
            uint mask = 0;

            if (wight > 32 || offset > 31)
                return 0;

            for (int i = 0; i < wight; i++)
                mask |= 1u << i;

            mask <<= offset;

            fset &= ~mask;
            fset |= val << offset;

            return fset;
        }

        /// <summary>
        /// Gets the channel num value
        /// </summary>
        /// <param name="fset">Processing value</param>
        /// <param name="offset">Offset</param>
        /// <param name="wight">Number of active bit</param>
        /// <returns></returns>
        public static uint getBitfield(uint fset, byte offset, byte wight)
        {
            uint mask = 0;
            uint res = 0;

            if (wight > 32 || offset > 31)
                return 0;

            for (int j = 0; j < wight; j++)
                mask |= 1u << j;

            res = fset >> offset;
            res &= mask;

            return res;
        }
    }
}
