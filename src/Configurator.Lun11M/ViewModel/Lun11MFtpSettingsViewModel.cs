/*
 * Lun11M FTP settings view model that adds nothing and passes the model to the base.
 */
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MFtpSettingsViewModel: FtpSettingsViewModel
    {
        public Lun11MFtpSettingsViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
        }
    }
}
