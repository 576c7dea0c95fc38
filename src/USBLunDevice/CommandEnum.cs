/*
 * Gives application-level command names, each cast from a HidReportCommand member, so casting a
 * CommandEnum value to int yields the same numeric command code that HidReportCommand defines.
 */
using usbdevice.Model;

namespace usbdevice
{
    public enum CommandEnum
    {
        GetParam = (int) HidReportCommand.ReportCommand_ReadParams,
        CheckPassword = (int)HidReportCommand.ReportCommand_CheckMasterPass,
        SetTime = (int)HidReportCommand.ReportCommand_TimeSet,
        ReadConfig = (int)HidReportCommand.ReportCommand_ReadConfig,
        ReadUsers = (int)HidReportCommand.ReportCommand_ReadPhoneAndUserPass,
        WriteConfigFirstCommand = (int)HidReportCommand.ReportCommand_WriteConfig,
        WriteUsersFirstCommand = (int)HidReportCommand.ReportCommand_WritePhoneAndUserPass,
        WriteFirmwareFirstCommand = (int)HidReportCommand.ReportCommand_WriteFirmWareConf,
        ReadJournal = (int)HidReportCommand.ReportCommand_ReadJournal,
        Errors = (int)HidReportCommand.ReportCommand_DeviceErrorCommandExecute,
        DeviceReset = (int)HidReportCommand.ReportCommand_Reset,
        ClearJournal = (int)HidReportCommand.ReportCommand_EraseJournal,
        /// <summary>
        /// ReadKey and GetIMEI are literal codes because HidReportCommand has no members at 14 or
        /// 15; neither enum assigns 12.
        /// </summary>
        ReadKey = 14,
        GetIMEI = 15
    }

}
