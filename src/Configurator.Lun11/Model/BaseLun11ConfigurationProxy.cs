#region Usings

using System;
using System.Runtime.InteropServices;

#endregion

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Базовая прокси конфигурации LUN-11 (и производных LUN-11M, LUN-19)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public abstract class BaseLun11ConfigurationProxy
    {
        /// <summary> Максимальное количество клавиатур </summary>
        public const int MaxKeyboards = 16;
        /// <summary> Максимальное количество групп </summary>
        public const int MaxGroups = 16;
        /// <summary> Номер первой зоны клавиатуры (нумерация с 1) </summary>
        public const int KeyboardZoneNumberStart = 129;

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
        protected BaseLun11ConfigurationProxy OriginalLunConfigurationProxy;

        public BaseLun11ConfigurationProxy GetOriginalLunConfigurationProxy()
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
            CloneGroupStage();
            CloneZone();
            CloneExtenders();
            CloneWireless();
            CloneWirelessSiren();
            CloneKeyboard();
            CloneLind();
            ClonePCN();
            CloneSim();
            CloneGPRS();
            CloneCSD();
            CloneVoice();
            CloneLanCom();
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
        public abstract void CloneDozor();
        public abstract void CloneExtenders();
        public abstract void CloneFTP();
        public abstract void CloneFire();
        public abstract void CloneGPRS();
        public abstract void CloneGroupStage();
        public abstract void CloneGroups();
        public abstract void CloneKeyboard();
        public abstract void CloneKeysPasswords();
        public abstract void CloneLanCom();
        public abstract void CloneLind();
        public abstract void CloneOut();
        public abstract void ClonePCN();
        public abstract void CloneRemoteConfig();
        public abstract void CloneRemoteUpdate();
        public abstract void CloneSim();
        public abstract void CloneSiren();
        public abstract void CloneSms();
        public abstract void CloneTK();
        public abstract void CloneVoice();
        public abstract void CloneWireless();
        public abstract void CloneWirelessSiren();
        public abstract void CloneZone();
    }
}
