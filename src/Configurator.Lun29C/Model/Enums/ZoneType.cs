using System;

namespace NorbeRex.Lun29C.Model.Enums
{
    /// <summary>
    /// Тип зоны
    /// </summary>
    [Flags]
    public enum ZoneType : byte
    {
        #region Стандартные константы

        Alarm24 = 0x00, // 24h
        Alarm = 0x01, // Alarm
        Delayed = 0x02, // Delayed
        ThroughPassage = 0x03, // Through passage
        StayAtHome = 0x04, // Stay at home
        Fire = 0x05, // Fire
        Repeater = 0x06, // Repeater
        Battery = 0x07, // Battery
        Power = 0x08, // Power
        Siren = 0x09, // Siren
        Tamper = 0x0A, // Tamper
        GeneralAlarm = 0x0B, // General alarm

        /// <summary>
        /// ОБОЗНАЧЕНИЕ ВХОДА НА ПЦО ПОД ОХРАНУ
        /// </summary>
        ArmingEdge = 0x0C, // Arming edge
        Unused = 0x0D, // Not using
        Silent = 0x10, // Silent

        /// <summary>
        /// ЗОНА РАДИОБРЕЛОКА
        /// </summary>
        RadioKeyFob = 0x20, // Remote Control

        /// <summary>
        /// ШС С ЗАДЕРЖКОЙ/ТИХАЯ ТРЕВОГА
        /// </summary>
        DelayedOrAlarm = 0x21, // delayed Alarm 
        ArmingImpulse = 0x22, // Постановка импульсом +
        ArmingTroughPassage = 0x23, // постановка на охрану с дв.входа с задержкой+

        /// <summary>
        /// ДЛЯ РЕЛЕ RC-60, ОБОЗНАЧАЮЩАЯ ОСОБЕННОСТИ РЕЛЕ RC-60
        /// </summary>
        RC60 = 0x60 // 32 + 64 RC-60
        #endregion
    }
}
