/*
 * Edits the text of one device message slot. Each slot stores its text in SmsMessage[Number -
 * 1].txt as a 40-byte big-endian UTF-16 buffer, which holds up to 20 characters. The getter
 * decodes up to the first zero character. The setter re-encodes the text into a fresh zero-filled
 * buffer. NumDescriptionSms supplies the slot's caption, and the original proxy supplies the value
 * that IsChangedTextSmsMessage compares against.
 */
using System;
using System.Text;
using Languages;
using NorbeRex.Lun29C.Model;

namespace NorbeRex.Lun29C.ViewModel
{
    public class TextSmsViewModel : DecoratorViewModelBase
    {
		private Lun29CConfigurationProxy ConfigProxy 
		{ 
			get 
			{
				return _model as Lun29CConfigurationProxy;
			} 
		}

		private Lun29CConfigurationProxy ConfigProxyOrig
		{
			get
			{
				return _model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy;
			}
		}

		/// <summary>
		/// Captions are chosen by position in this list, not by the code in each name: entry i
		/// describes slot i + 1. The list has 52 entries, one for each slot that TextsSmsViewModel
		/// creates.
		/// </summary>
		private static String[] _descriptionSms =
            {
                Language.Msg000_SensorRestored, Language.Msg001_SensorAlarm, Language.Msg002_SensorFault, 
                Language.Msg003_BatteryOk, Language.Msg004_BatteryFault, Language.Msg005_AcPowerOk,
                Language.Msg006_AcPowerFault, Language.Msg009_Arming,
                Language.Msg010_Disarming, Language.Msg011_ArmingWithPeople,
                Language.Msg014_RegularTest, Language.Msg015_DeviceStart, Language.Msg016_BatteryDischarged,
                Language.Msg018_FireAlarm,
                Language.Msg031_LowSimBalance, Language.Msg038_JammingAlarm,
                Language.Msg041_FireBreakage, Language.Msg043_ArmingStart,
                Language.Msg044_SimBalanceError, Language.Msg045_RemoteConfComplete,
                Language.Msg051_OutputIsTurnedOff, Language.Msg052_OutputIsTurnedOn,
                Language.Msg057_ProgrammingEnded, Language.Msg058_ProgrammingStarted,
                Language.Msg062_BypassTurnedOff, Language.Msg063_BypassTurnedOn,
                Language.Msg076_FireBtnByKeypad, Language.Msg077_PanicBtnByKeypad, Language.Msg078_Autoarming, 
                Language.Msg083_ArmingFromPhone, Language.Msg084_DisarmingFromPhone,
                Language.Msg085_UpdateDownloaded, Language.Msg086_UpdServerNotAvail, Language.Msg087_UpdMissingOnSrvr,
                Language.Msg088_UpdMissing, Language.Msg089_UpdSuccessful, Language.Msg090_UpdIsIncompatible,
                Language.Msg091_UpdDownloadingFail, Language.Msg092_ServerLinkError,
                Language.Msg095_ForcedAccess, Language.Msg096_FireZoneRestore, Language.Msg097_OutputSwitched,
                Language.Msg098_AutoarmingStayHome, Language.Msg099_SystemTrouble, Language.Msg100_SystemRestore,
                Language.Msg101_PanelLinkError, Language.Msg102_PanelLinkOk, Language.Msg103_FireRestore, 
                Language.Msg104_SirenTrouble, Language.Msg105_SirenRestore, Language.Msg106_MedicalAlarm,
                Language.Msg107_UserCodeBruteForcing
            };

        public TextSmsViewModel(BaseLun29CConfigurationProxy model, byte number)
			: base(model)
        {
            // The byte argument is zero-based. Number is 1-based, and every array access uses
            // Number - 1.
            Number = number + 1;
            Update();
        }

        public int Number { get; private set; }

        public String NumDescriptionSms { get { return _descriptionSms[Number - 1]; } }

        public String TextSmsMessage
        {            
            get 
            {
				var resMsg = ConfigProxy.Configuration.SmsMessage[Number - 1].txt;
				if (resMsg == null) return string.Empty;

                char[] cres = Encoding.BigEndianUnicode.GetChars(resMsg);
                var j = 0;
                // Scans at most 20 characters for a zero. For bytes 00 48 00 69 followed by zeros,
                // j stops at 2 and 4 bytes decode to "Hi". With no zero, j reaches 20 and all 40
                // bytes are decoded. A leading zero returns empty.
                for (j = 0; j < 20; j++) if (cres[j] == 0)
                {
                    break;
                }
                if (j > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(resMsg, 0, (j) * 2);
                }
                return string.Empty;
            }
            set
            {
                var resMsg = Encoding.BigEndianUnicode.GetBytes(value);
                // Text of up to 20 UTF-16 code units (40 bytes) replaces the buffer, and the
                // unused bytes stay zero so the getter finds the end. Longer text is not stored,
                // but IsChangedTextSmsMessage is still raised.
                if (resMsg.Length < 41)
                {
					ConfigProxy.Configuration.SmsMessage[Number - 1].txt = new byte[40];
					Array.Copy(resMsg, 0, ConfigProxy.Configuration.SmsMessage[Number - 1].txt, 0, resMsg.Length);
                } 
                OnPropertyChanged("IsChangedTextSmsMessage");
            }
        }

		public String OriginalTextSmsMessage
		{
			get
			{
				// Decodes the same way as TextSmsMessage, so the two strings compare on equal
				// terms.
				var resMsg = ConfigProxyOrig.Configuration.SmsMessage[Number - 1].txt;
				if (resMsg == null) return string.Empty;

				char[] cres = Encoding.BigEndianUnicode.GetChars(resMsg);
				var j = 0;
				for (j = 0; j < 20; j++) if (cres[j] == 0)
				{
					break;
				}
				if (j > 0)
				{
					return Encoding.BigEndianUnicode.GetString(resMsg, 0, (j) * 2);
				}
				return string.Empty;
			}
		}

        public Boolean IsChangedTextSmsMessage
        {
            get
            {
                return !TextSmsMessage.Equals(OriginalTextSmsMessage);
            }
        }
    }
}
