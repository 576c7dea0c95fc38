using System;

namespace NorbeRex.Lun11Mod9.Model.Enums
{
    [Flags]
    public enum ZoneType : byte
    {
        /// <summary>
        /// 24ч
        /// </summary>
        Alarm24 = 0,

        /// <summary>
        /// Тревожный
        /// </summary>
        Alarm = 1,

        /// <summary>
        /// Задержанный
        /// </summary>
        Delayed = 2,

        /// <summary>
        /// Проходной
        /// </summary>
        ThroughPassage = 3,

        /// <summary>
        /// На дому
        /// </summary>
        StayAtHome = 4,

        /// <summary>
        /// Пожарный
        /// </summary>
        Fire = 5,

        Repeater = 6,

        /// <summary>
        /// Пульт радиоуправления
        /// </summary>
        WirelessKeyboard = 7,

        /// <summary>
        /// Контроль напряжения
        /// </summary>
        Power = 8,

        /// <summary>
        /// Контроль сирены
        /// </summary>
        Siren = 9,

        /// <summary>
        /// Контроль вскрытия
        /// </summary>
        Tamper = 10,

        /// <summary>
        /// Общий тревожный
        /// </summary>
        GeneralAlarm = 11,

        /// <summary>
        /// Вход охр. постановки по фронту
        /// </summary>
        ArmingEdge = 12,

        /// <summary>
        /// Зона не используется
        /// </summary>
        Unused = 13,

        /// <summary>
        /// Беззвучный
        /// </summary>
        Silent = 16,

        /// <summary>
        /// Брелок радиоуправления
        /// </summary>
        RadioKeyFob = 32,

        DelayedOrAlarm = 33,

        ArmingImpulse = 34,

        ArmingTroughPassage = 35,

        RC60 = 96,

        RepeaterSH = 255,

    }
}
