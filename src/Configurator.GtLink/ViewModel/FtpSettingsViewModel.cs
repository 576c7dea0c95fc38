/*
 * Wraps a GT-Link configuration model for a settings screen that offers one command, which runs a
 * caller-supplied read delegate on a background thread; the constructor stores that delegate,
 * enables the command and calls CloneWireless on the model.
 */
using System;
using System.Threading.Tasks;
using Configurator.CommonViewModel;
using NorbeRex.GtLink.Model;
using NorbeRex.SharedResources;
using Languages;

namespace NorbeRex.GtLink.ViewModel
{
	public class FtpSettingsViewModel : GtLinkViewModelBase
	{
		public FtpSettingsViewModel(BaseGtLinkConfigurationProxy model, Func<string> dataRead)
			: base(model)
		{
            DoDataRead = dataRead;
			// Nothing in this class sets the flag to false, so the command stays enabled.
			_canReadIMEI = true;
			_model.CloneWireless();
		}

		#region ReadIMEI

		private bool _canReadIMEI;

		private bool CanReadIMEI()
		{
			return _canReadIMEI;
		}

		private CommandViewModel _readIMEICommand;
		public CommandViewModel ReadIMEI
		{
			get
			{
                // Created lazily on first access and then cached; the localized label has "IMEI"
                // replaced by "ID".
                return _readIMEICommand ?? (_readIMEICommand = new CommandViewModel(Language.ReadIMEI.Replace("IMEI", "ID"),
					new RelayCommand(param => Test(), param => CanReadIMEI())));
			}
		}

        public Func<string> DoDataRead { get; set; }

		public async Task Test()
		{
            // With no delegate assigned, Test completes without doing anything.
            if (DoDataRead != null)
            {
                // Task.Run keeps the delegate off the calling thread while it runs.
                string temp = await Task.Run(() => DoDataRead());
            }
		}

		#endregion
	}
}
