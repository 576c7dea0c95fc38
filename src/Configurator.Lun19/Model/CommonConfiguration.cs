using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct CommonConfiguration
    {
        public byte USB_config_wopass;           //разрешение конфигурирования ЛУНа по USB без пароля

        public byte ARC_tymesync_enable;         //разрешение корректирования времни прибора со СПИ

        public sbyte ARC_tymesync_correction;    //коррекция времени секунд/месяц

        public uint AdminPass;                   //пароль администратора (младший уровень доступа) 1 - 999999

        public uint MasterPass;                 //пароль инсталлятора (высший уровень доступа)
    }
}
