/*
 * Abstract base for a device configuration proxy that carries the device id, the configuration
 * version and the boot version, and copies a whole configuration section by section. Clone first
 * marks every IsNewZones entry as new, then calls 27 abstract per-section clone methods in a fixed
 * order, so a subclass supplies only the section copies. The original proxy reference and the
 * new-zone flags are marked NonSerialized, so they are left out when the object is serialized.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public abstract class BaseLun11m5ConfigurationProxy
    {
        /// <summary>
        /// Идентификатор устройства
        /// </summary>
        public int DeviceId { get; set; }
        /// <summary>
        /// Версия конфигурации
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// Константная версия прошивки бутлоадера 
        /// </summary>
        public int BootVersion { get; set; }
        /// <summary>
        /// Оригинальная прокси конфигурации
        /// </summary>
        [NonSerialized]
        protected BaseLun11m5ConfigurationProxy OriginalLunConfigurationProxy;

        /// <summary>
        /// Returns the stored reference as is; nothing here assigns it, so it stays null unless a
        /// subclass sets it.
        /// </summary>
        public BaseLun11m5ConfigurationProxy GetOriginalLunConfigurationProxy()
        {
            return OriginalLunConfigurationProxy;
        }

        [NonSerialized]
        protected IsNewZone[] IsNewZones;

        /// <summary>
        /// An override that skips the base call loses both the new-zone marking and every section
        /// copy. An exception in one section stops the sections after it.
        /// </summary>
        public virtual void Clone()
        {
            // IsNewZones may be null; marking is then skipped and the section copies still run.
            if (IsNewZones != null)
                for (int i = 0; i < IsNewZones.Length; i++)
                {
                    IsNewZones[i].IsNew = true;
                }
            CloneGroups();
            CloneGroupStage();
            CloneAdditional();
            CloneFTP();
            CloneFire();
            CloneGPRS();
            CloneCSD();
            CloneVoice();
            CloneSim();
            CloneLind();
            CloneLanCom();
            ClonePCN();
            CloneKeyboard();
            CloneSiren();
            CloneWirelessSystem();
            CloneWireless();
            CloneWirelessSiren();
            CloneWirelessOutputs();
            CloneOut();
            CloneZone();
            CloneExtenders();
            CloneDozor();
            CloneTK();
            CloneSms();
            CloneRemoteConfig();
            CloneRemoteUpdate();
            CloneKeysPasswords();
        }

        /// <summary>
        /// Clone calls each of these section methods once, in the order they are listed.
        /// </summary>
        public abstract void CloneGroups();

        public abstract void CloneGroupStage();

        public abstract void CloneAdditional();

        public abstract void CloneFTP();

        public abstract void CloneFire();

        public abstract void CloneGPRS();

        public abstract void CloneCSD();

        public abstract void CloneVoice();

        public abstract void CloneSim();

        public abstract void CloneLind();

        public abstract void CloneLanCom();

        public abstract void ClonePCN();

        public abstract void CloneKeyboard();

        public abstract void CloneSiren();

        public abstract void CloneWirelessSystem();

        public abstract void CloneWireless();

        public abstract void CloneWirelessSiren();

        public abstract void CloneWirelessOutputs();

        public abstract void CloneOut();

        public abstract void CloneZone();

        public abstract void CloneExtenders();

        public abstract void CloneDozor();

        public abstract void CloneTK();

        public abstract void CloneSms();

        public abstract void CloneRemoteConfig();

        public abstract void CloneRemoteUpdate();

        public abstract void CloneKeysPasswords();
    }
}
