/*
 * Converts a camera event record's zone slots between stored bytes and display text, sets and
 * tests its event bits, and packs or reads bit fields in a 32-bit settings word. Zone slots hold
 * zero-based numbers shown one-based, with 255 meaning the slot is unused.
 */
using NorbeRex.Lun11Mod5.Model.Enums;

namespace NorbeRex.Lun11Mod3.Helpers
{
    using Languages;
    using NorbeRex.Lun11Mod3.Model;

    public class CameraEventSettingsHelper
    {
        /// <summary>
        /// Example: stored 4 is shown as 5; stored 255 returns the not-used text.
        /// </summary>
        public static string getZone(NorbeRex.Lun11Mod3.Model.CameraEventSettings cameraEventSettings, int number)
        {
            if (cameraEventSettings.zone_num[number] == 255) return Language.NotUse;
            else return (byte)(cameraEventSettings.zone_num[number] + 1) + "";
        }

        /// <summary>
        /// The slot is reset to 255 first, so the not-used text leaves it unused; other text is
        /// parsed and stored one lower, so 5 becomes 4. Changes persist despite the struct being
        /// passed by value because zone_num is an array reference.
        /// </summary>
        public static void setZone(NorbeRex.Lun11Mod3.Model.CameraEventSettings cameraEventSettings, int number, string value)
        {
            cameraEventSettings.zone_num[number] = 255;
            if (value != Language.NotUse) cameraEventSettings.zone_num[number] = (byte)(int.Parse(value) - 1);
        }

        public static bool GetCameraGroupState(NorbeRex.Lun11Mod3.Model.CameraEventSettings cameraEventSettings, EventsSettings eventsSettings)
        {
            // Tests the bit whose index is the enum value; value 2 checks mask 0x04.
            return (cameraEventSettings.SettingsEvent & (1 << ((byte)eventsSettings))) > 0;
        }

        public static void SetCameraGroupState(ref NorbeRex.Lun11Mod3.Model.CameraEventSettings cameraEventSettings, EventsSettings eventsSettings, bool value)
        {
            if (value)
            {
                cameraEventSettings.SettingsEvent |= (byte)(1 << (int)eventsSettings);
            }
            else
            {
                cameraEventSettings.SettingsEvent &= (byte)~(1 << (int)eventsSettings);
            }
        }

        /// <summary>
        /// Builds a wight-bit mask, clears that span at offset, then ORs in val shifted as given,
        /// so any val bits above wight also land in fset. Example: fset 0xFF, offset 4, wight 2,
        /// val 1 gives mask 0x30, cleared 0xCF, result 0xDF. Out-of-range arguments return 0, not
        /// fset.
        /// </summary>
        public static uint setBitfield(uint fset, byte offset, byte wight, uint val)
        {
            uint e = 0;

            if ((wight > 32) || (offset > 31)) return 0;
            else
            {
                for (int j = 0; j < wight; j++) e |= 1u << j;//подготовка маски

                e <<= offset;//смещение маски

                fset &= ~e;//обнулить место под запись

                fset |= val << offset;
                return fset;
            }

        }

        /// <summary>
        /// Shifts fset right by offset and keeps the low wight bits; 0xDF with offset 4 and wight 2
        /// yields 1.
        /// </summary>
        public static uint getBitfield(uint fset, byte offset, byte wight)
        {
            uint e = 0;
            uint i = 0;

            if ((wight > 32) || (offset > 31)) return 0;
            else
            {
                for (int j = 0; j < wight; j++) e |= 1u << j;//подготовка маски

                i = fset >> offset;

                i &= e;
                return i;
            }
        }
    }
}
