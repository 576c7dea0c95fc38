/*
 * Edits one of 22 text SMS messages. The static table maps each message slot to its localized
 * description. Each instance reads and writes that slot's text in the current configuration and
 * compares it with the original configuration to flag changes. The constructor takes a zero-based
 * slot number and stores it one-based.
 */
using NorbeRex.LunTK.Model;

namespace NorbeRex.LunTK.ViewModel
{
    public class TextSmsViewModel : DecoratorViewModelBase
    {
        private LunTKConfigurationProxy ConfigProxy
        {
            get { return _model as LunTKConfigurationProxy; }
        }

        private LunTKConfigurationProxy ConfigProxyOrig
        {
            get { return _model.GetOriginalLunConfigurationProxy() as LunTKConfigurationProxy; }
        }

        /// <summary>
        /// Filled once, from the Language resources in the culture active when the type is first
        /// used; a later culture change does not refresh it.
        /// </summary>
        static readonly string[] _descriptionSms;
        static TextSmsViewModel()
        {
            // Slot order follows SmsMessage indices; the message codes are not contiguous, e.g.
            // slot 2 is Msg003.
            _descriptionSms = new string[22];
            _descriptionSms[0] = Languages.Language.Msg000_SensorRestored;
            _descriptionSms[1] = Languages.Language.Msg001_SensorAlarm;
            _descriptionSms[2] = Languages.Language.Msg003_BatteryOk;
            _descriptionSms[3] = Languages.Language.Msg004_BatteryFault;
            _descriptionSms[4] = Languages.Language.Msg005_AcPowerOk;
            _descriptionSms[5] = Languages.Language.Msg006_AcPowerFault;
            _descriptionSms[6] = Languages.Language.Msg014_RegularTest;
            _descriptionSms[7] = Languages.Language.Msg015_DeviceStart;
            _descriptionSms[8] = Languages.Language.Msg016_BatteryDischarged;
            _descriptionSms[9] = Languages.Language.Msg017_Alarm;
            _descriptionSms[10] = Languages.Language.Msg031_LowSimBalance;
            _descriptionSms[11] = Languages.Language.Msg044_SimBalanceError;
            _descriptionSms[12] = Languages.Language.Msg080_PanelShutdown;
            _descriptionSms[13] = Languages.Language.Msg085_UpdateDownloaded;
            _descriptionSms[14] = Languages.Language.Msg086_UpdServerNotAvail;
            _descriptionSms[15] = Languages.Language.Msg087_UpdMissingOnSrvr;
            _descriptionSms[16] = Languages.Language.Msg088_UpdMissing;
            _descriptionSms[17] = Languages.Language.Msg089_UpdSuccessful;
            _descriptionSms[18] = Languages.Language.Msg090_UpdIsIncompatible;
            _descriptionSms[19] = Languages.Language.Msg091_UpdDownloadingFail;
            _descriptionSms[20] = Languages.Language.Msg092_ServerLinkError;
            _descriptionSms[21] = Languages.Language.Msg045_RemoteConfComplete;
        }

        public TextSmsViewModel(BaseLunTKConfigurationProxy model, byte number)
            : base(model)
        {
            // Stored one-based for display, and every index below subtracts 1, so number 0 reads
            // SmsMessage[0].
            Number = number+1;
            Update();

        }
        public int Number { get; private set; }

        public string NumDescriptionSms
        {
            get 
            {
                return _descriptionSms[Number-1];
            }
        }

        public string TextSmsMessage
        {
            get
            {
                // The text is big-endian UTF-16 in a 40-byte field; a null array reads as empty.
                var arr = ConfigProxy.Configuration.SmsMessage[Number-1].txt;
                if (arr != null)
                {
                    var byteString = System.Text.Encoding.BigEndianUnicode.GetChars(arr);
                    int len = 0;
                    // Stops at the first NUL within 20 characters; e.g. "Hi" followed by zeros
                    // gives len 2, and 4 bytes are decoded.
                    for (len= 0; len < 20; len++) if (byteString[len]==0) break;
                    if (len>0)
                    {
                        return System.Text.Encoding.BigEndianUnicode.GetString(arr, 0, len * 2);
                    }
                }
                return string.Empty;
            }
            set
            {
                var  bytes = System.Text.Encoding.BigEndianUnicode.GetBytes(value);
                // Text over 20 characters leaves the stored message unchanged, but the
                // notification still fires.
                if (bytes.Length < 41)
                {
                    // A new zeroed buffer pads shorter text with NULs so the getter finds its end.
                    ConfigProxy.Configuration.SmsMessage[Number - 1].txt = new byte[40];
                    System.Array.Copy(bytes, 0, ConfigProxy.Configuration.SmsMessage[Number - 1].txt, 0, bytes.Length);
                }
                OnPropertyChanged("IsChangedTextSmsMessage");
            }
        }
        public string OriginalTextSmsMessage
        {
            get
            {
                var arr = ConfigProxyOrig.Configuration.SmsMessage[Number-1].txt;
                if (arr != null)
                {
                    var byteString = System.Text.Encoding.BigEndianUnicode.GetChars(arr);
                    int len = 0;
                    for (len= 0; len < 20; len++) if (byteString[len]==0) break;
                    if (len>0)
                    {
                        return System.Text.Encoding.BigEndianUnicode.GetString(arr, 0, len * 2);
                    }
                }
                return string.Empty;
            }
        }
        public bool IsChangedTextSmsMessage
        {
            get
            {
                return !TextSmsMessage.Equals(OriginalTextSmsMessage);
            }
        }
    }
}
