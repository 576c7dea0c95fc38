/*
 * Defines the numeric HID report command codes that CommandEnum reuses through casts, so
 * renumbering a member here changes CommandEnum too.
 */
using usbdevice.Model.Enums;

namespace usbdevice.Model
{
    public enum HidReportCommand
    {
        ReportCommand_ReadParams = 1,
        ReportCommand_CheckMasterPass = 2,
        ReportCommand_TimeSet = 3,
        ReportCommand_ReadConfig = 4,
        ReportCommand_ReadPhoneAndUserPass = 5,
        ReportCommand_WriteConfig = 6,
        ReportCommand_WritePhoneAndUserPass = 7,
        ReportCommand_WriteFirmWareConf = 8,
        ReportCommand_ReadJournal = 9,
        ReportCommand_DeviceErrorCommandExecute = 10,
        ReportCommand_Reset = 11,
        /// <summary>
        /// Codes skip from 11 to 13, leaving 12 unassigned in both enums.
        /// </summary>
        ReportCommand_EraseJournal = 13
    }
}
