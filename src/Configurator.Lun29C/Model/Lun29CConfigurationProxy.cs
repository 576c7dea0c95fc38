/*
 * Lun29CConfigurationProxy holds the editable LUN-29C configuration and a lazily made original
 * that pages commit into. The constructor runs CreateConfiguration, which allocates every
 * fixed-size array of the main and additional blocks and sets defaults such as ports, zone levels
 * and all-ones codes. The original is another proxy of this type built on first use of Original.
 * Pages never committed therefore keep those defaults in it. Each Clone* override copies one
 * page's fields into the original's own arrays and clones text buffers. ChannelPrior, WorkMode and
 * AltTestingModeEnable are copied by several methods.
 */
#region

using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using NorbeRex.Lun29C.Model.Consts;
using NorbeRex.Lun29C.Model.Enums;

#endregion

namespace NorbeRex.Lun29C.Model
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public class Lun29CConfigurationProxy : BaseLun29CConfigurationProxy
    {
        /// <summary>
        /// Основная конфигурация (0x08071000)
        /// </summary>
        public Lun29CConfiguration Configuration;

        /// <summary>
        /// Дополнительная конфигурация (0x08079000): коды пользователей и телефоны групп
        /// </summary>
        public AdditionalLun29CConfiguration AdditionalConfiguration;

        /// <summary>
        /// Пароли групп: тот же блок 0x08079000, читается отдельно (ключи)
        /// </summary>
        [XmlIgnore]
        public AdditionalLun29CConfiguration Lun29CGroupPasswords
        {
            // Alias of AdditionalConfiguration, so setting either replaces the same object.
            // [XmlIgnore] keeps XmlSerializer from writing that block a second time.
            get { return AdditionalConfiguration; }
            set { AdditionalConfiguration = value; }
        }

        /// <summary>
        /// Returns only the main block; AdditionalConfiguration is not part of it.
        /// </summary>
        public virtual object GetRealConfiguration()
        {
            return Configuration;
        }

        /// <summary>
        /// CreateConfiguration is virtual and runs from here, so an override in a derived class
        /// runs before that class's constructor body.
        /// </summary>
        public Lun29CConfigurationProxy()
        {
            CreateConfiguration();
        }

        protected virtual void CreateOriginalModel()
        {
            // The null-coalescing assignment creates the original only once. The new proxy runs
            // its own constructor, so it starts with every default from CreateConfiguration.
            OriginalLunConfigurationProxy = OriginalLunConfigurationProxy ?? (OriginalLunConfigurationProxy = new Lun29CConfigurationProxy());
        }

        private Lun29CConfigurationProxy Original
        {
            get
            {
                // Each access first makes sure the original exists. The as cast yields null if a
                // subclass stored a proxy of another type.
                CreateOriginalModel();
                return OriginalLunConfigurationProxy as Lun29CConfigurationProxy;
            }
        }

        /// <summary>
        /// Override point. CreateConfiguration stops early if this leaves Configuration null.
        /// </summary>
        protected virtual void CreateLun29CConfiguration()
        {
            Configuration = new Lun29CConfiguration();
        }

        private static TextSmsMessage[] NewTexts(int count)
        {
            // Allocates count text entries and gives each a 40-byte txt buffer; NewTexts(3) yields
            // three entries with three separate arrays.
            var texts = new TextSmsMessage[count];
            for (int i = 0; i < count; i++) texts[i].txt = new byte[40];
            return texts;
        }

        private static SocketConfiguration[] NewSockets()
        {
            // Two sockets, each with its own 32-char IP buffer.
            return new[]
            {
                new SocketConfiguration { IP = new char[32] },
                new SocketConfiguration { IP = new char[32] }
            };
        }

        protected virtual void CreateConfiguration()
        {
            CreateLun29CConfiguration();
            // With no main block nothing else is built, AdditionalConfiguration included.
            if (Configuration == null)
                return;
            Configuration.Sims = new[]
            {
                new SimConfiguration { Sockets = NewSockets() },
                new SimConfiguration { Sockets = NewSockets() }
            };
            Configuration.ChannelPrior = new byte[] { 0, 1, 2 };
            Configuration.SendTestWhenSessionStarted = new byte[2];
            Configuration.SIA_acct = new char[16];
            Configuration.SIA_key = new byte[16];
            // Four-byte address, mask and gateway arrays, and two 32-char domain-name buffers.
            Configuration.Wifi = new WifiConfiguration
            {
                IPAddres = new byte[4],
                SubNetMask = new byte[4],
                GW = new byte[4],
                PcnDomainName = new[]
                {
                    new DomainNameConfig { IP = new char[32] },
                    new DomainNameConfig { IP = new char[32] }
                }
            };
            Configuration.PrimDns = new byte[4];
            Configuration.SecDns = new byte[4];
            // Five phone numbers with five filter sets, and two balance-request commands.
            Configuration.SmsConfig = new SmsConfiguration
            {
                Phone_numbers = new DialNumber[5],
                FilterSet = new uint[5],
                CheckBalansCmd = new DialNumber[2]
            };
            Configuration.panelName = new byte[40];
            Configuration.GprsUpdates = new GprsUpdate[2];
            // The standard FTP control port 21 and SNTP port 123 are the defaults.
            Configuration.Ftp.Port = 21;
            Configuration.SntpServer = new char[32];
            Configuration.SntpPort = 123;
            Configuration.DescriptionPanelZone = NewTexts(64);
            Configuration.DescriptionPanelGroup = NewTexts(8);
            Configuration.DescriptionUser = new TextDescriptionUser[64];
            // Same pattern as NewTexts, written out because the element type is
            // TextDescriptionUser.
            for (int i = 0; i < Configuration.DescriptionUser.Length; i++) Configuration.DescriptionUser[i].txt = new byte[40];
            Configuration.Zones = new ZoneConfiguration[3];
            for (int i = 0; i < Configuration.Zones.Length; i++)
            {
                Configuration.Zones[i].ZoneType = (byte)ZoneType.Unused;
                // Each zone gets its own Level array of MinNo 0, MiddleNo 3700 and HighNo 0xFCB6.
                // Sharing one array would let one zone's edit change all three.
                Configuration.Zones[i].Line.Level = new ushort[] { Lun29CConsts.MinNo, Lun29CConsts.MiddleNo, Lun29CConsts.HighNo };
                Configuration.Zones[i].Line.DebounceValue = Lun29CConsts.Debounce;
                Configuration.Zones[i].Line.ReturnToNormaDebounce = Lun29CConsts.Debounce;
            }
            Configuration.mainNumZone = new byte[] { 253, 254, 255 };
            Configuration.mainZoneGroup = 15;
            Configuration.DescriptionMyGroup = new byte[40];
            Configuration.DescriptionMyZone = NewTexts(3);
            Configuration.Outs = new OutConfiguration[2];
            Configuration.mainNumPM = new byte[] { 8, 9 };
            Configuration.pgmLedGroups = new uint[2];
            Configuration.PSpgmOn = new byte[5];
            Configuration.PSpgmOff = new byte[5];
            Configuration.PmOnDelayTout = new ushort[2];
            Configuration.PmOnTout = new ushort[2];
            Configuration.alarmButtons = new byte[8];
            Configuration.installerCode = uint.MaxValue;    // код инсталлятора не задан
            Configuration.DialProtocol = 1;
            Configuration.SmsMessageOuts = NewTexts(2);
            Configuration.SmsMessage = NewTexts(0x34);
            // Both trailing bytes start as 0xFF.
            Configuration.Res00 = 0xFF;
            Configuration.Res01 = 0xFF;

            // The additional block is always rebuilt here with 10 user codes and 8 group phone
            // numbers.
            AdditionalConfiguration = new AdditionalLun29CConfiguration
            {
                KeyboardPass = new KeyboardPasswords
                {
                    UserPasswords = new uint[10],
                    GroupPhoneNumbers = new ulong[8]
                }
            };
            // Every user code starts at 0xFFFFFFFF, equal to Lun29CConsts.EmptyKeyValue.
            for (int i = 0; i < AdditionalConfiguration.KeyboardPass.UserPasswords.Length; i++)
                AdditionalConfiguration.KeyboardPass.UserPasswords[i] = 0xFFFFFFFF;
            // Every group phone number starts with all 64 bits set.
            for (int i = 0; i < AdditionalConfiguration.KeyboardPass.GroupPhoneNumbers.Length; i++)
                AdditionalConfiguration.KeyboardPass.GroupPhoneNumbers[i] = 0xFFFFFFFFFFFFFFFF;
        }

        #region Copy helpers

        /// <summary>
        /// Copies source into target's own array. target is ref so that a reallocation reaches the
        /// caller's field.
        /// </summary>
        private static void CopyArray<T>(T[] source, ref T[] target)
        {
            // A null source leaves target as it was.
            if (source == null) return;
            // A new array is made only when target is null or of another length. For example, a
            // 3-byte source and a null target give a new 3-byte array; a matching target is
            // reused.
            if (target == null || target.Length != source.Length) target = new T[source.Length];
            // Element-wise copy; for value-type elements this copies each value.
            Array.Copy(source, target, source.Length);
        }

        /// <summary>
        /// Like CopyArray, but each txt buffer is cloned so the original never shares a text array
        /// with the current one.
        /// </summary>
        private static void CopyTexts(TextSmsMessage[] source, ref TextSmsMessage[] target)
        {
            if (source == null) return;
            if (target == null || target.Length != source.Length) target = new TextSmsMessage[source.Length];
            for (int i = 0; i < source.Length; i++)
                target[i].txt = source[i].txt == null ? null : (byte[])source[i].txt.Clone();
        }

        #endregion

        /// <summary>
        /// Commits the control-panel page: panel type, bus address, installer code, alarm buttons,
        /// phone-line and audio settings, panel PGM outputs, the panel name and the panel zone,
        /// group and user texts.
        /// </summary>
        public override void CloneCentral()
        {
            // Lun29CConfiguration is a class, so orig is the original's own object and every
            // assignment below lands in it.
            var orig = Original.Configuration;
            orig.SJumpers = Configuration.SJumpers;
            orig.PESystem_AB = Configuration.PESystem_AB;
            orig.AddrDsc = Configuration.AddrDsc;
            orig.installerCode = Configuration.installerCode;
            CopyArray(Configuration.alarmButtons, ref orig.alarmButtons);
            orig.entryDelayZoneOn = Configuration.entryDelayZoneOn;
            orig.DialMode = Configuration.DialMode;
            orig.DialProtocol = Configuration.DialProtocol;
            orig.DialHandshakeDelay = Configuration.DialHandshakeDelay;
            orig.DialWaitDialing = Configuration.DialWaitDialing;
            orig.durationKissOff = Configuration.durationKissOff;
            orig.dialSwitchTest = Configuration.dialSwitchTest;
            orig.dialSwitch24v = Configuration.dialSwitch24v;
            orig.dialTestTimeout = Configuration.dialTestTimeout;
            orig.audioCodecOn = Configuration.audioCodecOn;
            orig.audioTest = Configuration.audioTest;
            orig.audioCntTest = Configuration.audioCntTest;
            orig.audioEntryNumOn = Configuration.audioEntryNumOn;
            orig.audioVol = Configuration.audioVol;
            // The PGM output fields are copied here as well as in CloneOut, so committing either
            // page carries them over.
            orig.OutsPGM = Configuration.OutsPGM;
            CopyArray(Configuration.mainNumPM, ref orig.mainNumPM);
            CopyArray(Configuration.pgmLedGroups, ref orig.pgmLedGroups);
            CopyArray(Configuration.PSpgmOn, ref orig.PSpgmOn);
            CopyArray(Configuration.PSpgmOff, ref orig.PSpgmOff);
            CopyArray(Configuration.panelName, ref orig.panelName);
            CopyTexts(Configuration.DescriptionPanelZone, ref orig.DescriptionPanelZone);
            CopyTexts(Configuration.DescriptionPanelGroup, ref orig.DescriptionPanelGroup);
            // User texts are copied inline like CopyTexts, because their type is
            // TextDescriptionUser.
            if (Configuration.DescriptionUser != null)
            {
                if (orig.DescriptionUser == null || orig.DescriptionUser.Length != Configuration.DescriptionUser.Length)
                    orig.DescriptionUser = new TextDescriptionUser[Configuration.DescriptionUser.Length];
                for (int i = 0; i < Configuration.DescriptionUser.Length; i++)
                    orig.DescriptionUser[i].txt = Configuration.DescriptionUser[i].txt == null ? null : (byte[])Configuration.DescriptionUser[i].txt.Clone();
            }
        }

        /// <summary>
        /// Commits the arming flags from the CMS and quick arming, then the user codes and group
        /// phone numbers.
        /// </summary>
        public override void ClonePasswords()
        {
            var orig = Original;
            orig.Configuration.enableArmingFromPcn = Configuration.enableArmingFromPcn;
            orig.Configuration.enableDisarmingFromPcn = Configuration.enableDisarmingFromPcn;
            orig.Configuration.quickArm = Configuration.quickArm;
            // Without an additional block only the three flags above are copied. The original's
            // additional block, built by its constructor, is used as the target.
            if (AdditionalConfiguration == null) return;
            CopyArray(AdditionalConfiguration.KeyboardPass.UserPasswords, ref orig.AdditionalConfiguration.KeyboardPass.UserPasswords);
            CopyArray(AdditionalConfiguration.KeyboardPass.GroupPhoneNumbers, ref orig.AdditionalConfiguration.KeyboardPass.GroupPhoneNumbers);
        }

        /// <summary>
        /// Commits the own zones, their numbers and group, and the group and zone texts.
        /// </summary>
        public override void CloneZone()
        {
            var orig = Original.Configuration;
            if (Configuration.Zones != null)
            {
                if (orig.Zones == null || orig.Zones.Length != Configuration.Zones.Length)
                    orig.Zones = new ZoneConfiguration[Configuration.Zones.Length];
                for (int i = 0; i < Configuration.Zones.Length; i++)
                {
                    // Assigning the struct copies the zone by value but leaves Line.Level pointing
                    // at the current array. The next line therefore gives the original a clone.
                    orig.Zones[i] = Configuration.Zones[i];
                    orig.Zones[i].Line.Level = Configuration.Zones[i].Line.Level == null ? null : (ushort[])Configuration.Zones[i].Line.Level.Clone();
                }
            }
            CopyArray(Configuration.mainNumZone, ref orig.mainNumZone);
            orig.mainZoneGroup = Configuration.mainZoneGroup;
            CopyArray(Configuration.DescriptionMyGroup, ref orig.DescriptionMyGroup);
            CopyTexts(Configuration.DescriptionMyZone, ref orig.DescriptionMyZone);
        }

        /// <summary>
        /// Commits the CMS page: channel order, work mode, alternative testing, SIA account and
        /// key, and the GPRS and voice test periods of each SIM.
        /// </summary>
        public override void ClonePCN()
        {
            var orig = Original.Configuration;
            CopyArray(Configuration.ChannelPrior, ref orig.ChannelPrior);
            orig.WorkMode = Configuration.WorkMode;
            orig.AltTestingModeEnable = Configuration.AltTestingModeEnable;
            CopyArray(Configuration.SIA_acct, ref orig.SIA_acct);
            CopyArray(Configuration.SIA_key, ref orig.SIA_key);
            // Indexes orig.Sims by the current SIM count, so the original must hold at least as
            // many SIMs. Both start with two.
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                orig.Sims[i].GPRS.TestTimeout = Configuration.Sims[i].GPRS.TestTimeout;
                orig.Sims[i].Voice.TestTimeout = Configuration.Sims[i].Voice.TestTimeout;
            }
        }

        public override void CloneSim()
        {
            var orig = Original.Configuration;
            // GSM settings are copied by assignment, one SIM at a time.
            for (int i = 0; i < Configuration.Sims.Length; i++)
                orig.Sims[i].GSMSettings = Configuration.Sims[i].GSMSettings;
            CopyArray(Configuration.ChannelPrior, ref orig.ChannelPrior);
        }

        /// <summary>
        /// Commits the GPRS page of both SIMs: sockets, work settings, APN, attempts and
        /// confirmation timeout, plus update APNs. The GPRS test period is left to ClonePCN.
        /// </summary>
        public override void CloneGPRS()
        {
            var orig = Original.Configuration;
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                for (int s = 0; s < Configuration.Sims[i].Sockets.Length; s++)
                {
                    // Each socket is copied by value, then its IP array is cloned so the original
                    // has its own buffer.
                    orig.Sims[i].Sockets[s] = Configuration.Sims[i].Sockets[s];
                    orig.Sims[i].Sockets[s].IP = Configuration.Sims[i].Sockets[s].IP == null ? null : (char[])Configuration.Sims[i].Sockets[s].IP.Clone();
                }
                orig.Sims[i].GPRS.WorkSettings = Configuration.Sims[i].GPRS.WorkSettings;
                // ApnSettings holds only strings, so assignment gives the original an independent
                // copy.
                orig.Sims[i].GPRS.Apn = Configuration.Sims[i].GPRS.Apn;
                orig.Sims[i].GPRS.AttemptCount = Configuration.Sims[i].GPRS.AttemptCount;
                orig.Sims[i].GPRS.ConfirmationTimeout = Configuration.Sims[i].GPRS.ConfirmationTimeout;
            }
            // Indexes the original's update APNs by the current count, which is two in both.
            for (int i = 0; i < Configuration.GprsUpdates.Length; i++)
                orig.GprsUpdates[i].Apn = Configuration.GprsUpdates[i].Apn;
            CopyArray(Configuration.SendTestWhenSessionStarted, ref orig.SendTestWhenSessionStarted);
            orig.AltTestingModeEnable = Configuration.AltTestingModeEnable;
        }

        public override void CloneVoice()
        {
            var orig = Original.Configuration;
            for (int i = 0; i < Configuration.Sims.Length; i++)
            {
                var voice = Configuration.Sims[i].Voice;
                voice.TestTimeout = orig.Sims[i].Voice.TestTimeout; // период теста - страница ПЦН
                // The voice block is copied whole except TestTimeout. For example, a period edited
                // on the CMS page and a voice edit are both kept after Clone(), because ClonePCN
                // has already put the period into the original.
                orig.Sims[i].Voice = voice;
            }
            orig.AltTestingModeEnable = Configuration.AltTestingModeEnable;
        }

        public override void CloneWifi()
        {
            var orig = Original.Configuration;
            var wifi = Configuration.Wifi;
            // The address arrays in the copy are replaced by clones before the copy is stored in
            // the original.
            wifi.IPAddres = wifi.IPAddres == null ? null : (byte[])wifi.IPAddres.Clone();
            wifi.SubNetMask = wifi.SubNetMask == null ? null : (byte[])wifi.SubNetMask.Clone();
            wifi.GW = wifi.GW == null ? null : (byte[])wifi.GW.Clone();
            // A new DomainNameConfig array with cloned IP buffers replaces the shared one.
            if (wifi.PcnDomainName != null)
            {
                var names = new DomainNameConfig[wifi.PcnDomainName.Length];
                for (int i = 0; i < names.Length; i++)
                    names[i].IP = wifi.PcnDomainName[i].IP == null ? null : (char[])wifi.PcnDomainName[i].IP.Clone();
                wifi.PcnDomainName = names;
            }
            // Stores the Wifi copy, whose arrays are now clones, in the original.
            orig.Wifi = wifi;
            CopyArray(Configuration.PrimDns, ref orig.PrimDns);
            CopyArray(Configuration.SecDns, ref orig.SecDns);
            CopyArray(Configuration.ChannelPrior, ref orig.ChannelPrior);
            orig.AltTestingModeEnable = Configuration.AltTestingModeEnable;
        }

        public override void CloneSms()
        {
            var orig = Original.Configuration;
            CopyArray(Configuration.SmsConfig.FilterSet, ref orig.SmsConfig.FilterSet);
            // DialNumber holds only a string, so Array.Copy gives the original independent
            // numbers.
            CopyArray(Configuration.SmsConfig.Phone_numbers, ref orig.SmsConfig.Phone_numbers);
            CopyArray(Configuration.SmsConfig.CheckBalansCmd, ref orig.SmsConfig.CheckBalansCmd);
            orig.SmsConfig.PhoneEnableBits = Configuration.SmsConfig.PhoneEnableBits;
            orig.SmsConfig.CallToOwnerBits = Configuration.SmsConfig.CallToOwnerBits;
            orig.SmsConfig.CallOnlyOnAlarmBits = Configuration.SmsConfig.CallOnlyOnAlarmBits;
            // A missing panel name is first created as 40 zero bytes in the current configuration,
            // so the original always receives a buffer.
            if (Configuration.panelName == null) Configuration.panelName = new byte[40];
            CopyArray(Configuration.panelName, ref orig.panelName);
            orig.SmsExtendedHeaderEnable = Configuration.SmsExtendedHeaderEnable;
            // The work mode is also copied here, since it is edited on the SMS page as well as the
            // CMS page.
            orig.WorkMode = Configuration.WorkMode;
        }

        /// <summary>
        /// Commits the outputs page: outputs, PGM settings, turn-on delay and duration timeouts,
        /// and output texts.
        /// </summary>
        public override void CloneOut()
        {
            var orig = Original.Configuration;
            CopyArray(Configuration.Outs, ref orig.Outs);
            orig.OutsPGM = Configuration.OutsPGM;
            CopyArray(Configuration.mainNumPM, ref orig.mainNumPM);
            CopyArray(Configuration.pgmLedGroups, ref orig.pgmLedGroups);
            CopyArray(Configuration.PSpgmOn, ref orig.PSpgmOn);
            CopyArray(Configuration.PSpgmOff, ref orig.PSpgmOff);
            CopyArray(Configuration.PmOnDelayTout, ref orig.PmOnDelayTout);
            CopyArray(Configuration.PmOnTout, ref orig.PmOnTout);
            CopyTexts(Configuration.SmsMessageOuts, ref orig.SmsMessageOuts);
        }

        /// <summary>
        /// FtpSettings is a string and a ushort, so assignment gives the original an independent
        /// copy.
        /// </summary>
        public override void CloneFTP()
        {
            Original.Configuration.Ftp = Configuration.Ftp;
        }

        public override void CloneTextsSms()
        {
            // A missing SMS text array is first created in the current configuration as 52 empty
            // 40-byte texts, then deep-copied.
            if (Configuration.SmsMessage == null) Configuration.SmsMessage = NewTexts(0x34);
            CopyTexts(Configuration.SmsMessage, ref Original.Configuration.SmsMessage);
        }

        /// <summary>
        /// Commits the additional page: master password, remote and USB configuration, jamming,
        /// time sync and correction, SNTP server and port, and summer time.
        /// </summary>
        public override void CloneAdditional()
        {
            var orig = Original.Configuration;
            orig.MasterPassword = Configuration.MasterPassword;
            orig.EnableRemoteConfig = Configuration.EnableRemoteConfig;
            orig.UsbConfigWithoutPass = Configuration.UsbConfigWithoutPass;
            orig.enableJamming = Configuration.enableJamming;
            orig.TimeSyncEnable = Configuration.TimeSyncEnable;
            orig.TimeSyncCorrection = Configuration.TimeSyncCorrection;
            orig.SntpDisable = Configuration.SntpDisable;
            CopyArray(Configuration.SntpServer, ref orig.SntpServer);
            orig.SntpPort = Configuration.SntpPort;
            orig.DstEnable = Configuration.DstEnable;
            orig.DstStart = Configuration.DstStart;
            orig.DstEnd = Configuration.DstEnd;
        }
    }
}
