using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun23.Model
{
    /// <summary>
    /// Базовая прокси конфигурации LUN-23
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public abstract class BaseLun23ConfigurationProxy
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
        /// Оригинальная прокси конфигурации (снимок для подсветки изменений)
        /// </summary>
        [NonSerialized]
        protected BaseLun23ConfigurationProxy OriginalLunConfigurationProxy;

        public BaseLun23ConfigurationProxy GetOriginalLunConfigurationProxy()
        {
            return OriginalLunConfigurationProxy;
        }

        /// <summary>
        /// Флаги: зона создана (true) или считана (false)
        /// </summary>
        [NonSerialized]
        protected IsNewZone[] IsNewZones;

        /// <summary>
        /// Снять снимок текущей конфигурации в оригинальную модель.
        /// CloneGroups первым: он создаёт оригинальную модель.
        /// </summary>
        public virtual void Clone()
        {
            if (IsNewZones != null)
                for (int i = 0; i < IsNewZones.Length; i++)
                {
                    IsNewZones[i].IsNew = true;
                }
            CloneGroups();
            CloneZone();
            CloneLind();
            ClonePCN();
            CloneSim();
            CloneGPRS();
            CloneCSD();
            CloneVoice();
            CloneSms();
            CloneSiren();
            CloneFire();
            CloneOut();
            CloneFTP();
            CloneRemoteConfig();
            CloneRemoteUpdate();
            CloneAdditional();
        }

        public abstract void CloneAdditional();
        public abstract void CloneCSD();
        public abstract void CloneFTP();
        public abstract void CloneFire();
        public abstract void CloneGPRS();
        public abstract void CloneGroups();
        public abstract void CloneLind();
        public abstract void CloneOut();
        public abstract void ClonePCN();
        public abstract void CloneRemoteConfig();
        public abstract void CloneRemoteUpdate();
        public abstract void CloneSim();
        public abstract void CloneSiren();
        public abstract void CloneSms();
        public abstract void CloneVoice();
        public abstract void CloneZone();
    }
}
