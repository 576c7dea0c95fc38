/*
 * Holds an editable device configuration and pushes chosen groups of its settings into a second
 * proxy stored in OriginalLunConfigurationProxy. The constructor builds a LunTKConfiguration with
 * fixed-size arrays through overridable creation hooks. Each Clone method then copies one settings
 * group, field by field, from this instance's Configuration into the other proxy's Configuration.
 * The copy loops run over this instance's array lengths and index the other side at the same
 * positions, so both sides need arrays at least as long as those built in CreateConfiguration.
 * Only ClonePCN creates the other proxy when it is missing.
 */
#region

using System;
using System.Runtime.InteropServices;

using NorbeRex.LunTK.Extensions;

#endregion

namespace NorbeRex.LunTK.Model
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public class LunTKConfigurationProxy : BaseLunTKConfigurationProxy
    {
        /// <summary>
        /// The model that every Clone method reads from here and writes into on the other proxy. It
        /// is assigned by CreateLunTKConfiguration, and an override may leave it null, which makes
        /// CreateConfiguration stop early.
        /// </summary>
        public LunTKConfiguration Configuration;
       
        /// <summary>
        /// Returns Configuration typed as object. Because the method is virtual, a derived proxy
        /// can return another model instead.
        /// </summary>
        public virtual object GetRealConfiguration()
        {
            return Configuration;
        }

        /// <summary>
        /// Calls the virtual CreateConfiguration, so in a derived class its override runs before
        /// the derived constructor body and cannot rely on fields that body sets.
        /// </summary>
        public LunTKConfigurationProxy()
        {
            CreateConfiguration();
        }

        /// <summary>
        /// This version creates the other proxy only when it is null and always as a plain
        /// LunTKConfigurationProxy, even when called on a derived type. Its constructor gives it
        /// the same array sizes as a fresh instance of this class.
        /// </summary>
        protected virtual void CreateOriginalModel()
        {
            OriginalLunConfigurationProxy = OriginalLunConfigurationProxy ?? (OriginalLunConfigurationProxy = new LunTKConfigurationProxy());
        }

        /// <summary>
        /// Hook that CreateConfiguration calls first; whatever model it assigns is then filled with
        /// arrays.
        /// </summary>
        protected virtual void CreateLunTKConfiguration()
        {
            Configuration = new LunTKConfiguration();
        }

        protected virtual void CreateConfiguration()
        {
            CreateLunTKConfiguration();
            if (Configuration == null)
                return;
            // Two SIM entries, each with two socket slots. CloneGPRS indexes sockets 0 and 1
            // directly, so every SIM entry needs at least two slots.
            Configuration.Sims = new[] {
                                              new SimConfiguration{
                                                                Sockets = new SocketConfiguration[2]
                                                            },
                                              new SimConfiguration{
                                                                Sockets = new SocketConfiguration[2]
                                                            },
                                          };
            // These sizes fix how many elements the Clone loops copy. For example, ClonePCN copies
            // 6 PanelId bytes and 5 entries each of ChannelPrior and ChannelTout, and CloneGPRS
            // copies 2 GprsUpdates entries.
            Configuration.PanelId = new byte[6];
            Configuration.GprsUpdates = new GprsUpdate[2];
            Configuration.ChannelPrior = new byte[5];
            Configuration.ChannelTout = new uint[5];
            Configuration.SendTestWhenSessionStarted = new byte[2];
            Configuration.SntpServer = new char[32];
            Configuration.SmsConfig = new SmsConfiguration()
            {
                Phone_numbers = new DialNumber[5],
                FilterSet = new uint[5],
                CheckBalansCmd = new DialNumber[2],
            };
            Configuration.panelName = new byte[40];
            Configuration.DescriptionZone = new TextDescriptionZone[2];
            // Each zone and each SMS text gets its own 40-byte buffer, so no entry starts with a
            // null txt.
            for (int i = 0; i < Configuration.DescriptionZone.Length; i++) Configuration.DescriptionZone[i].txt = new byte[40];
            Configuration.SmsMessage = new TextSmsMessage[32];
            for (int i = 0; i < Configuration.SmsMessage.Length; i++) Configuration.SmsMessage[i].txt = new byte[40];
            // Both identifier fields start from the same value.
            Configuration.InternalCid = Configuration.ExternalCid = 133;

            Configuration.Res00 = 0;
        }

        /// <summary>
        /// Copies the general settings group into the other proxy's model and does nothing when
        /// that proxy is absent or of another type.
        /// </summary>
        public override void CloneAdditional()
        {
            var originalConfig = OriginalLunConfigurationProxy as LunTKConfigurationProxy;
            if (originalConfig == null)
                return;  var originalConfigconf = originalConfig.Configuration;
            originalConfigconf.EnableRemoteConfig = Configuration.EnableRemoteConfig;
            originalConfigconf.EnableRemoteConfigUSB = Configuration.EnableRemoteConfigUSB;
            originalConfigconf.TimeSyncEnable = Configuration.TimeSyncEnable;
            originalConfigconf.TimeSyncCorrection = Configuration.TimeSyncCorrection;
            originalConfigconf.MasterPassword = Configuration.MasterPassword;
            // This field is not taken from the source but is always set to 1 on the target.
            originalConfigconf.ConfiguratorCapatibility = 1;
            originalConfigconf.WorkModeSleep = Configuration.WorkModeSleep; 
            originalConfigconf.KeyNotificationSound = Configuration.KeyNotificationSound;
            originalConfigconf.KeyNotificationVibro = Configuration.KeyNotificationVibro;
            originalConfigconf.AKB_NotificationSound = Configuration.AKB_NotificationSound;
            originalConfigconf.AKB_NotificationVibro = Configuration.AKB_NotificationVibro;
            originalConfigconf.CodeNotificationSound = Configuration.CodeNotificationSound;
            originalConfigconf.CodeNotificationVibro = Configuration.CodeNotificationVibro;
            originalConfigconf.EnableExternalButton = Configuration.EnableExternalButton;
            // SntpServer is copied char by char into the target's existing array, which must be at
            // least as long as the source; two fresh proxies both have 32 chars.
            if (Configuration.SntpServer != null)
                for (int i = 0; i < Configuration.SntpServer.Length; i++)
                {
                    originalConfigconf.SntpServer[i] = Configuration.SntpServer[i];
                }
            originalConfigconf.SntpDisable = Configuration.SntpDisable;
            originalConfigconf.SntpPort = Configuration.SntpPort;
            originalConfigconf.DstEnable = Configuration.DstEnable;
            originalConfigconf.DstStart.Month = Configuration.DstStart.Month;
            originalConfigconf.DstStart.Week = Configuration.DstStart.Week;
            originalConfigconf.DstStart.Day = Configuration.DstStart.Day;
            originalConfigconf.DstStart.Hour = Configuration.DstStart.Hour;
            originalConfigconf.DstEnd.Month = Configuration.DstEnd.Month;
            originalConfigconf.DstEnd.Week = Configuration.DstEnd.Week;
            originalConfigconf.DstEnd.Day = Configuration.DstEnd.Day;
            originalConfigconf.DstEnd.Hour = Configuration.DstEnd.Hour;
            originalConfigconf.TimeButtonToAlarm = Configuration.TimeButtonToAlarm;
            originalConfigconf.EnablePowerCtrl = Configuration.EnablePowerCtrl;
            originalConfigconf.EnableAkbCtrl = Configuration.EnableAkbCtrl;
            originalConfigconf.DisableSurGardTime = Configuration.DisableSurGardTime;
            // A missing source array is replaced before the loop, so in that case the loop runs
            // over two zones. Each txt is assigned as a reference, so both models then share every
            // zone's byte array rather than holding copies.
            if (Configuration.DescriptionZone == null) Configuration.DescriptionZone = new TextDescriptionZone[ 2];
            for (int i = 0; i < Configuration.DescriptionZone.Length; i++)
                originalConfigconf.DescriptionZone[ i].txt = Configuration.DescriptionZone[ i].txt;
            originalConfigconf.InternalCid = Configuration.InternalCid;
            originalConfigconf.ExternalCid = Configuration.ExternalCid;
        }

        /// <summary>
        /// Copies only the server name and port, and returns without creating the other proxy if it
        /// is missing.
        /// </summary>
        public override void CloneFTP()
        {
            var originalConfig = OriginalLunConfigurationProxy as LunTKConfigurationProxy;
            if (originalConfig == null)
                return;
            originalConfig.Configuration.Ftp.ServerName = Configuration.Ftp.ServerName;
            originalConfig.Configuration.Ftp.Port = Configuration.Ftp.Port;
        }

        public override void CloneGPRS()
        {
            var originalConfig = OriginalLunConfigurationProxy as LunTKConfigurationProxy;
            if (originalConfig == null)
                return;
            // For each SIM index of this model, copies both sockets' address, port, protocol and
            // settings plus the GPRS channel settings. The target must have at least as many SIM
            // entries.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                originalConfig.Configuration.Sims[i].Sockets[0].IP = Configuration.Sims[i].Sockets[0].IP;
                originalConfig.Configuration.Sims[i].Sockets[1].IP = Configuration.Sims[i].Sockets[1].IP;
                originalConfig.Configuration.Sims[i].Sockets[0].Port = Configuration.Sims[i].Sockets[0].Port;
                originalConfig.Configuration.Sims[i].Sockets[1].Port = Configuration.Sims[i].Sockets[1].Port;
                originalConfig.Configuration.Sims[i].Sockets[0].Protocol = Configuration.Sims[i].Sockets[0].Protocol;
                originalConfig.Configuration.Sims[i].Sockets[1].Protocol = Configuration.Sims[i].Sockets[1].Protocol;
                originalConfig.Configuration.Sims[i].Sockets[0].SocketSettings = Configuration.Sims[i].Sockets[0].SocketSettings;
                originalConfig.Configuration.Sims[i].Sockets[1].SocketSettings = Configuration.Sims[i].Sockets[1].SocketSettings;
                originalConfig.Configuration.Sims[i].GPRS.WorkSettings = Configuration.Sims[i].GPRS.WorkSettings;
                originalConfig.Configuration.Sims[i].GPRS.Apn.UserName = Configuration.Sims[i].GPRS.Apn.UserName;
                originalConfig.Configuration.Sims[i].GPRS.Apn.Password = Configuration.Sims[i].GPRS.Apn.Password;
                originalConfig.Configuration.Sims[i].GPRS.Apn.Name = Configuration.Sims[i].GPRS.Apn.Name;
                originalConfig.Configuration.Sims[i].GPRS.AttemptCount = Configuration.Sims[i].GPRS.AttemptCount;
                originalConfig.Configuration.Sims[i].GPRS.ConfirmationTimeout = Configuration.Sims[i].GPRS.ConfirmationTimeout;
            }
            // Only the APN name, user and password of each update entry are copied; a fresh model
            // has two entries.
            for (int i = 0; i < Configuration.GprsUpdates.Length; i++)
            {
                originalConfig.Configuration.GprsUpdates[i].Apn.Name = Configuration.GprsUpdates[i].Apn.Name;
                originalConfig.Configuration.GprsUpdates[i].Apn.UserName = Configuration.GprsUpdates[i].Apn.UserName;
                originalConfig.Configuration.GprsUpdates[i].Apn.Password = Configuration.GprsUpdates[i].Apn.Password;
            }
        }

        public override void CloneVoice()
        {
            LunTKConfigurationProxy originalConfig =  OriginalLunConfigurationProxy as  LunTKConfigurationProxy;
            if (originalConfig == null)
                return;
            // Copies the voice channel fields per SIM. TestTimeout is left out here because
            // ClonePCN copies it.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                originalConfig.Configuration.Sims[i].Voice.FirstPCNOrlan = Configuration.Sims[i].Voice.FirstPCNOrlan;
                originalConfig.Configuration.Sims[i].Voice.SecondPCNOrlan = Configuration.Sims[i].Voice.SecondPCNOrlan;
                originalConfig.Configuration.Sims[i].Voice.AttemptCount = Configuration.Sims[i].Voice.AttemptCount;
                originalConfig.Configuration.Sims[i].Voice.AckTimeout = Configuration.Sims[i].Voice.AckTimeout;
                originalConfig.Configuration.Sims[i].Voice.FirstQueryOrlan = Configuration.Sims[i].Voice.FirstQueryOrlan;
                originalConfig.Configuration.Sims[i].Voice.SecondQueryOrlan = Configuration.Sims[i].Voice.SecondQueryOrlan;
                originalConfig.Configuration.Sims[i].Voice.WorkSettings = Configuration.Sims[i].Voice.WorkSettings;
            }
        }

        public override void CloneSim()
        {
            LunTKConfigurationProxy originalConfig = OriginalLunConfigurationProxy as LunTKConfigurationProxy;
            if (originalConfig == null)
                return;
            // Copies only each SIM's GSMSettings.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                originalConfig.Configuration.Sims[i].GSMSettings = Configuration.Sims[i].GSMSettings;
            }
        }

        public override void ClonePCN()
        {
            // This is the only Clone method that creates the other proxy first. After this call,
            // the cast below yields null only when an existing OriginalLunConfigurationProxy is of
            // another type.
            CreateOriginalModel();
            LunTKConfigurationProxy originalConfig = OriginalLunConfigurationProxy as LunTKConfigurationProxy;
            if (originalConfig == null)
                return;
            for (int i = 0; i < Configuration.ChannelPrior.Length; i++)
            {
                originalConfig.Configuration.ChannelPrior[i] = Configuration.ChannelPrior[i];
            }
            // The test timeouts of both the voice and the GPRS channel of each SIM belong to this
            // group, not to CloneVoice or CloneGPRS.
            for (int i = 0; i < Configuration.Sims.Length; i++ )
            {
                originalConfig.Configuration.Sims[i].Voice.TestTimeout = Configuration.Sims[i].Voice.TestTimeout;
                originalConfig.Configuration.Sims[i].GPRS.TestTimeout = Configuration.Sims[i].GPRS.TestTimeout;
                  
            }
            for (int i = 0; i < Configuration.ChannelTout.Length; i++)
            {
                originalConfig.Configuration.ChannelTout[i] = Configuration.ChannelTout[i];
            }
            // The target's PanelId must hold at least as many bytes as the source; a fresh model
            // has 6.
            for (int i = 0; i < Configuration.PanelId.Length; i++)
            {
                originalConfig.Configuration.PanelId[i] = Configuration.PanelId[i];
            }
            originalConfig.Configuration.CommunicatorMode = Configuration.CommunicatorMode;
            originalConfig.Configuration.locked_voice_disable = Configuration.locked_voice_disable;
        }

        /// <summary>
        /// Copies the SMS group, including the panel name, into the other proxy's model.
        /// </summary>
        public override void CloneSms()
        {
            LunTKConfigurationProxy originalConfig = OriginalLunConfigurationProxy as LunTKConfigurationProxy;
            if (originalConfig == null)
                return;
            // FilterSet is copied element by element, while for both number lists only
            // NumberForDial of each entry is copied.
            for (int i = 0; i < Configuration.SmsConfig.FilterSet.Length; i++) originalConfig.Configuration.SmsConfig.FilterSet[i] = Configuration.SmsConfig.FilterSet[i];
            for (int i = 0; i < Configuration.SmsConfig.Phone_numbers.Length; i++) originalConfig.Configuration.SmsConfig.Phone_numbers[i].NumberForDial = Configuration.SmsConfig.Phone_numbers[i].NumberForDial;
            for (int i = 0; i < Configuration.SmsConfig.CheckBalansCmd.Length; i++) originalConfig.Configuration.SmsConfig.CheckBalansCmd[i].NumberForDial = Configuration.SmsConfig.CheckBalansCmd[i].NumberForDial;
            originalConfig.Configuration.SmsConfig.PhoneEnableBits = Configuration.SmsConfig.PhoneEnableBits;
            originalConfig.Configuration.SmsConfig.SmsTestTout = Configuration.SmsConfig.SmsTestTout;
            originalConfig.Configuration.SmsConfig.lowerLimitBalance = Configuration.SmsConfig.lowerLimitBalance;
            originalConfig.Configuration.SmsConfig.CallToOwnerBits = Configuration.SmsConfig.CallToOwnerBits;
            originalConfig.Configuration.SmsConfig.CallOnlyOnAlarmBits = Configuration.SmsConfig.CallOnlyOnAlarmBits;
            // A null name is replaced by 40 zero bytes before copying. For example, a source
            // without panelName clears all 40 bytes of the target's name.
            if (Configuration.panelName == null) Configuration.panelName = new byte[40];
            for (int i = 0; i < Configuration.panelName.Length; i++) originalConfig.Configuration.panelName[i] = Configuration.panelName[i];
            originalConfig.Configuration.SmsExtendedHeaderEnable = Configuration.SmsExtendedHeaderEnable;
        }

        public override void CloneTextsSms()
        {
           LunTKConfigurationProxy originalConfig = OriginalLunConfigurationProxy as LunTKConfigurationProxy;
            if (originalConfig == null)
                return;
            // A null source array becomes 32 entries before the loop. Each txt is then assigned by
            // reference, so the two models share the message buffers, and edits to one show in the
            // other.
            if (Configuration.SmsMessage == null) Configuration.SmsMessage = new TextSmsMessage[32];
            for (int i = 0; i < Configuration.SmsMessage.Length; i++)
            {
                originalConfig.Configuration.SmsMessage[i].txt = Configuration.SmsMessage[i].txt;
            }
            
        }
    }
}
