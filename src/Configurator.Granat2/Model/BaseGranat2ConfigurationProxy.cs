namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Базовый класс прокси конфигурации: текущая конфигурация и её исходная копия (для подсветки изменений).
    /// </summary>
    [Serializable]
    public abstract class BaseGranat2ConfigurationProxy
    {
        /// <summary>
        /// Исходная (считанная / загруженная) конфигурация, с которой страницы сравнивают текущую.
        /// </summary>
        [NonSerialized]
        protected BaseGranat2ConfigurationProxy OriginalLunConfigurationProxy;

        public Int32 DeviceId { get; set; }
        public String Version { get; set; }
        public Int32 BootVersion { get; set; }

        /// <summary>
        /// Исходная конфигурация; до первого Clone - конфигурация по умолчанию.
        /// </summary>
        public BaseGranat2ConfigurationProxy GetOriginalLunConfigurationProxy()
        {
            if (OriginalLunConfigurationProxy == null)
                CreateOriginalModel();
            return OriginalLunConfigurationProxy;
        }

        protected abstract void CreateOriginalModel();

        /// <summary>
        /// Копирует всю текущую конфигурацию в исходную.
        /// </summary>
        public virtual void Clone()
        {
            CloneAdditional();
            CloneFTP();
            CloneFire();
            CloneGPRS();
            CloneGroupStage();
            CloneGroups();
            CloneKeysPasswords();
            CloneSim();
            CloneSms();
            CloneWifi();
            CloneWireless();
            CloneWirelessSystem();
        }

        public abstract void CloneAdditional();
        public abstract void CloneFTP();
        public abstract void CloneFire();
        public abstract void CloneGPRS();
        public abstract void CloneGroupStage();
        public abstract void CloneGroups();
        public abstract void CloneKeysPasswords();
        public abstract void CloneSim();
        public abstract void CloneSms();
        public abstract void CloneWifi();
        public abstract void CloneWireless();
        public abstract void CloneWirelessSystem();
    }
}
