/*
 * Presents one numbered SMS text slot of the device configuration for editing. It shows a
 * localized description chosen by slot, the current text, the text from the original
 * configuration, and whether the two differ. Texts are stored as 40-byte big-endian UTF-16 buffers
 * in the configuration's SmsMessage array: the getters decode up to the first null character, and
 * the setter encodes the text and pads it with zeros. The 1-based Number set in the constructor is
 * the shared index into both the description table and SmsMessage.
 */
using System;
using System.Text;
using NorbeRex.Lun25Mod2.Model;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class TextSmsViewModel : DecoratorViewModelBase
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor; its 107 entries line
        /// up with the indices Number - 1 can take.
        /// </summary>
        private static string[] _descriptionSms;

        #region Private Members

        /// <summary>
        /// Current, editable configuration; the as-cast gives null when the model is another proxy
        /// type, and the text accessors below would then throw.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxy { get { return _model as Lun25m2ConfigurationProxy; } }
        /// <summary>
        /// Configuration copy the model returns as the original, used only as the baseline for
        /// OriginalTextSmsMessage and the change check.
        /// </summary>
        private Lun25m2ConfigurationProxy ConfigProxyOrig { get { return _model.GetOriginalLunConfigurationProxy() as Lun25m2ConfigurationProxy; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Positions 95 to 106 hold the Msg108 to Msg119 resources, so a slot maps to an array
        /// position, not to the number in a resource name; for example Number 96 reads index 95,
        /// Msg108_AutoArming.
        /// </summary>
        static TextSmsViewModel()
        {
            _descriptionSms = new string[107];

            _descriptionSms[0] = Languages.Language.Msg000_SensorRestored;
            _descriptionSms[1] = Languages.Language.Msg001_SensorAlarm;
            _descriptionSms[2] = Languages.Language.Msg002_SensorFault;
            _descriptionSms[3] = Languages.Language.Msg003_BatteryOk;
            _descriptionSms[4] = Languages.Language.Msg004_BatteryFault;
            _descriptionSms[5] = Languages.Language.Msg005_AcPowerOk;
            _descriptionSms[6] = Languages.Language.Msg006_AcPowerFault;
            _descriptionSms[7] = Languages.Language.Msg007_TamperOk;
            _descriptionSms[8] = Languages.Language.Msg008_TamperAlarm;
            _descriptionSms[9] = Languages.Language.Msg009_Arming;
            _descriptionSms[10] = Languages.Language.Msg010_Disarming;
            _descriptionSms[11] = Languages.Language.Msg011_ArmingWithPeople;
            _descriptionSms[12] = Languages.Language.Msg012_QuickArming;
            _descriptionSms[13] = Languages.Language.Msg013_DisarmingFault;
            _descriptionSms[14] = Languages.Language.Msg014_RegularTest;
            _descriptionSms[15] = Languages.Language.Msg015_DeviceStart;
            _descriptionSms[16] = Languages.Language.Msg016_BatteryDischarged;
            _descriptionSms[17] = Languages.Language.Msg017_Alarm;
            _descriptionSms[18] = Languages.Language.Msg018_FireAlarm;
            _descriptionSms[19] = Languages.Language.Msg019_FireReset;
            _descriptionSms[20] = Languages.Language.Msg020_ArmingByKeyfob;
            _descriptionSms[21] = Languages.Language.Msg021_DisarmingByKeyfob;
            _descriptionSms[22] = Languages.Language.Msg022_StayHomeByKeyfob;
            _descriptionSms[23] = Languages.Language.Msg023_ArmStartByKeyfob;
            _descriptionSms[24] = Languages.Language.Msg024_SensorTamperOk;
            _descriptionSms[25] = Languages.Language.Msg025_SensorTamperAlarm;
            _descriptionSms[26] = Languages.Language.Msg026_RadioReceiverFault;
            _descriptionSms[27] = Languages.Language.Msg027_RadioReceiverOk;
            _descriptionSms[28] = Languages.Language.Msg028_BruteforceUserPwd;
            _descriptionSms[29] = Languages.Language.Msg029_BruteforceSysPwd;
            _descriptionSms[30] = Languages.Language.Msg030_DisarmUnderDuress;
            _descriptionSms[31] = Languages.Language.Msg031_LowSimBalance;

            _descriptionSms[32] = Languages.Language.Msg032_Am11_LinkError;
            _descriptionSms[33] = Languages.Language.Msg033_Am11_LinkOk;
            _descriptionSms[34] = Languages.Language.Msg034_LindTmLinkError;
            _descriptionSms[35] = Languages.Language.Msg035_LindTmLinkOk;
            _descriptionSms[36] = Languages.Language.Msg036_TanBusError;
            _descriptionSms[37] = Languages.Language.Msg037_TanBusOk;
            _descriptionSms[38] = Languages.Language.Msg038_JammingAlarm;
            _descriptionSms[39] = Languages.Language.Msg039_FireSensorRestored;
            _descriptionSms[40] = Languages.Language.Msg040_FireSingleTrigger;
            _descriptionSms[41] = Languages.Language.Msg041_FireBreakage;
            _descriptionSms[42] = Languages.Language.Msg042_FireShortcut;
            _descriptionSms[43] = Languages.Language.Msg043_ArmingStart;
            _descriptionSms[44] = Languages.Language.Msg044_SimBalanceError;
            _descriptionSms[45] = Languages.Language.Msg045_RemoteConfComplete;
            _descriptionSms[46] = Languages.Language.Msg046_UnconditionalArming;
            _descriptionSms[47] = Languages.Language.Msg047_Lind_LinkError;
            _descriptionSms[48] = Languages.Language.Msg048_Lind_LinkOk;
            _descriptionSms[49] = Languages.Language.Msg049_AlarmFromKeyfob;
            _descriptionSms[50] = Languages.Language.Msg050_AlarmEndByKeyfob;
            _descriptionSms[51] = Languages.Language.Msg051_OutputIsTurnedOff;
            _descriptionSms[52] = Languages.Language.Msg052_OutputIsTurnedOn;
            _descriptionSms[53] = Languages.Language.Msg053_WirelessZone_mask;
            _descriptionSms[54] = Languages.Language.Msg054_WirelessZone_fault;
            _descriptionSms[55] = Languages.Language.Msg055_Lind25_27_LinkError;
            _descriptionSms[56] = Languages.Language.Msg056_Lind25_27_LinkOk;
            _descriptionSms[57] = Languages.Language.Msg057_ProgrammingEnded;
            _descriptionSms[58] = Languages.Language.Msg058_ProgrammingStarted;
            _descriptionSms[59] = Languages.Language.Msg059_FireAccessEnded;
            _descriptionSms[60] = Languages.Language.Msg060_FireAccessStarted;
            _descriptionSms[61] = Languages.Language.Msg061_BypassChanged;
            _descriptionSms[62] = Languages.Language.Msg062_BypassTurnedOff;
            _descriptionSms[63] = Languages.Language.Msg063_BypassTurnedOn;
            _descriptionSms[64] = Languages.Language.Msg064_DisarmigStart;
            _descriptionSms[65] = Languages.Language.Msg065_PanicButton;
            _descriptionSms[66] = Languages.Language.Msg066_SensorBatteryOk;
            _descriptionSms[67] = Languages.Language.Msg067_SensorBatteryFault;
            _descriptionSms[68] = Languages.Language.Msg068_SirenBatteryOk;
            _descriptionSms[69] = Languages.Language.Msg069_SirenTamperOk;
            _descriptionSms[70] = Languages.Language.Msg070_SirenLinkOk;
            _descriptionSms[71] = Languages.Language.Msg071_SirenBatteryError;
            _descriptionSms[72] = Languages.Language.Msg072_SirenTamperError;
            _descriptionSms[73] = Languages.Language.Msg073_SirenLinkError;
            _descriptionSms[74] = Languages.Language.Msg074_SensorLinkOk;
            _descriptionSms[75] = Languages.Language.Msg075_SensorLinkError;
            _descriptionSms[76] = Languages.Language.Msg076_FireBtnByKeypad;
            _descriptionSms[77] = Languages.Language.Msg077_PanicBtnByKeypad;
            _descriptionSms[78] = Languages.Language.Msg078_Autoarming;
            _descriptionSms[79] = Languages.Language.Msg079_RadioSystemJamming;
            _descriptionSms[80] = Languages.Language.Msg080_PanelShutdown;
            _descriptionSms[81] = Languages.Language.Msg081_TamperLindTmOk;
            _descriptionSms[82] = Languages.Language.Msg082_TamperLindTmAlarm;
            _descriptionSms[83] = Languages.Language.Msg083_ArmingFromPhone;
            _descriptionSms[84] = Languages.Language.Msg084_DisarmingFromPhone;
            _descriptionSms[85] = Languages.Language.Msg085_UpdateDownloaded;
            _descriptionSms[86] = Languages.Language.Msg086_UpdServerNotAvail;
            _descriptionSms[87] = Languages.Language.Msg087_UpdMissingOnSrvr;
            _descriptionSms[88] = Languages.Language.Msg088_UpdMissing;
            _descriptionSms[89] = Languages.Language.Msg089_UpdSuccessful;
            _descriptionSms[90] = Languages.Language.Msg090_UpdIsIncompatible;
            _descriptionSms[91] = Languages.Language.Msg091_UpdDownloadingFail;
            _descriptionSms[92] = Languages.Language.Msg092_ServerLinkError;
            _descriptionSms[93] = Languages.Language.Msg093_AutoArmingFailure;
            _descriptionSms[94] = Languages.Language.Msg094_MedicalAlarm;

            _descriptionSms[95] = Languages.Language.Msg108_AutoArming;
            _descriptionSms[96] = Languages.Language.Msg109_AutoDisarming;
            _descriptionSms[97] = Languages.Language.Msg110_LancomLinkError;
            _descriptionSms[98] = Languages.Language.Msg111_LancomLinkOk;
            _descriptionSms[99] = Languages.Language.Msg112_WiFiLinkError;
            _descriptionSms[100] = Languages.Language.Msg113_WiFiLinkOk;
            _descriptionSms[101] = Languages.Language.Msg114_ZoneTamper;
            _descriptionSms[102] = Languages.Language.Msg115_ZoneTamperRestored;
            _descriptionSms[103] = Languages.Language.Msg116_ZoneFault;
            _descriptionSms[104] = Languages.Language.Msg117_ZoneRestored;
            _descriptionSms[105] = Languages.Language.Msg118_WirelessOutputLinkError;
            _descriptionSms[106] = Languages.Language.Msg119_WirelessOutputLinkOk;
        }

        /// <summary>
        /// number is the 0-based slot; Number becomes 1-based, so slot 0 is Number 1 and slot 106
        /// is Number 107, and every accessor subtracts 1 again.
        /// </summary>
        public TextSmsViewModel(BaseLun25m2ConfigurationProxy model, byte number)
            : base(model)
        {
            Number = number + 1;
            // Runs after Number is set, because every property of this class indexes by Number.
            Update();
        }
        #endregion

        public int Number { get; private set; }

        public string NumDescriptionSms
        {
            get
            {
                // Number - 1 must lie in 0 to 106 to stay inside the 107-entry table.
                return _descriptionSms[Number - 1];
            }
        }
        public string TextSmsMessage
        {
            get
            {
            
                // Raw stored bytes for this slot; a null buffer reads as an empty string.
                Byte[] bb = ConfigProxy.Configuration.SmsMessage[Number - 1].txt;
                if (bb == null) return string.Empty;
                // Decodes the bytes two per character, then scans at most 20 characters for the
                // first null; i ends at that position, or at 20 when none is found. Example:
                // "Test" followed by zero padding decodes to T, e, s, t, '\0' and gives i = 4.
                Char[] cc = Encoding.BigEndianUnicode.GetChars(bb);
                int i = 0;
                for (i = 0; i < 20; ++i)
                    if (cc[i] == '\0')
                        break;
                // i * 2 turns the character count back into a byte count, so the example returns
                // the first 8 bytes as "Test"; a buffer that starts with a null gives i = 0 and an
                // empty string.
                if (i > 0)
                {
                    return Encoding.BigEndianUnicode.GetString(bb, 0, i * 2);
                }
                return string.Empty;
            }
            set
            {
                // Each character becomes 2 big-endian bytes, so a 20-character text needs 40
                // bytes.
                Byte[] bb = Encoding.BigEndianUnicode.GetBytes(value);
                // The buffer is replaced only when this length check passes; otherwise the stored
                // text stays as it was.
                if (Encoding.Default.GetString(bb).Length < 41)
                {
                    // A fresh zero-filled 40-byte buffer, so a shorter text is followed by zeros
                    // that the getter's null scan stops at; for example "Hi" fills 4 bytes and
                    // leaves 36 zeros.
                    ConfigProxy.Configuration.SmsMessage[Number - 1].txt = new Byte[40];
                    Array.Copy(bb, ConfigProxy.Configuration.SmsMessage[Number - 1].txt,
                               bb.Length);
                }
            
                // Raised even when the length check rejected the value, and only for the change
                // flag, not for TextSmsMessage itself.
                OnPropertyChanged("IsChangedTextSmsMessage");
            }
        }
        public string OriginalTextSmsMessage
        {
            get{
                // Same decoding as TextSmsMessage, applied to the original configuration's buffer
                // for the same slot.
                Byte[] bb = ConfigProxyOrig.Configuration.SmsMessage[Number - 1].txt;
                if (bb == null) return string.Empty;
                Char[] cc = Encoding.BigEndianUnicode.GetChars(bb);
                int i = 0;
                for (i = 0; i < 20; ++i)
                    if (cc[i] == '\0')
                        break;
                if (i>0)
                {
                    return Encoding.BigEndianUnicode.GetString(bb, 0, i*2);
                }
                return string.Empty;
            }
            }

        public bool IsChangedTextSmsMessage
        {
            get
            {
                // Compares the decoded strings, so only characters before the first null in each
                // buffer take part; a null buffer and a buffer starting with a null both read as
                // empty and compare equal.
                return !TextSmsMessage.Equals(OriginalTextSmsMessage);
            }
        }

    }
}
