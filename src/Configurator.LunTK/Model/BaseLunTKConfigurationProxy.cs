/*
 * Abstract base for configuration proxies that carry a device id, configuration version and boot
 * version. Clone first marks every IsNewZone entry as new when the array is set, then calls eight
 * abstract hooks in a fixed order, so each subclass supplies the copying for each section.
 */
#region

using System;
using System.Runtime.InteropServices;

#endregion

namespace NorbeRex.LunTK.Model
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public abstract class BaseLunTKConfigurationProxy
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
        protected BaseLunTKConfigurationProxy OriginalLunConfigurationProxy;


        /// <summary>
        /// Returns the stored reference without copying it.
        /// </summary>
        public BaseLunTKConfigurationProxy GetOriginalLunConfigurationProxy()
        {
            return OriginalLunConfigurationProxy;
        }

        /// <summary>
        /// Excluded from serialization; when null, Clone skips the marking step.
        /// </summary>
        [NonSerialized]
        protected IsNewZone[] IsNewZones;

        public virtual void Clone()
        {
            if (IsNewZones != null)
                for (int i = 0; i < IsNewZones.Length; i++)
                {
                    IsNewZones[i].IsNew = true;
                }
            // Hooks run in this order: additional, FTP, GPRS, voice, SIM, PCN, SMS, then SMS
            // texts, so an override can rely on earlier sections having already run.
            CloneAdditional();
            CloneFTP();
            CloneGPRS();
            CloneVoice();
            CloneSim();
            ClonePCN();
            CloneSms();
            CloneTextsSms();
        }

        public abstract void CloneAdditional();

        public abstract void CloneFTP();

        public abstract void CloneGPRS();

        public abstract void CloneVoice();

        public abstract void CloneSim();

        public abstract void ClonePCN();

        public abstract void CloneSms();

        public abstract void CloneTextsSms();
    }
}
