/*
 * Defines the common shape of a LUN-27C configuration proxy: device identity and version
 * properties, a reference to a saved copy of the configuration, and a Clone routine. Clone fans
 * out to thirteen abstract methods, one per settings area. Subclasses decide how each area is
 * copied into the saved copy and when that copy is created, so the saved copy can later be
 * compared with the edited one.
 */
#region

using System;
using System.Runtime.InteropServices;

#endregion

namespace NorbeRex.Lun27C.Model
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public abstract class BaseLun27CConfigurationProxy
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
        /// Оригинальная прокси конфигурации (то, что прочитано из прибора или файла)
        /// </summary>
        [NonSerialized]
        protected BaseLun27CConfigurationProxy OriginalLunConfigurationProxy;

        /// <summary>
        /// Returns the saved copy as it is stored; it stays null until a subclass assigns it, as
        /// Lun27CConfigurationProxy does the first time it needs the copy.
        /// </summary>
        public BaseLun27CConfigurationProxy GetOriginalLunConfigurationProxy()
        {
            return OriginalLunConfigurationProxy;
        }

        /// <summary>
        /// Копирует всю текущую конфигурацию в оригинальную
        /// </summary>
        public virtual void Clone()
        {
            // Each call updates only its own area of the saved copy, so a single area can also be
            // snapshotted by calling its method directly.
            CloneCentral();
            ClonePasswords();
            CloneZone();
            ClonePCN();
            CloneSim();
            CloneGPRS();
            CloneVoice();
            CloneWifi();
            CloneSms();
            CloneOut();
            CloneFTP();
            CloneTextsSms();
            CloneAdditional();
        }

        public abstract void CloneCentral();

        public abstract void ClonePasswords();

        public abstract void CloneZone();

        public abstract void ClonePCN();

        public abstract void CloneSim();

        public abstract void CloneGPRS();

        public abstract void CloneVoice();

        public abstract void CloneWifi();

        public abstract void CloneSms();

        public abstract void CloneOut();

        public abstract void CloneFTP();

        public abstract void CloneTextsSms();

        public abstract void CloneAdditional();
    }
}
