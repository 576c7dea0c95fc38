using System;

namespace NorbeRex.Lun11.Model.Enums
{
    /// <summary>
    /// Тип зоны
    /// </summary>
    [Flags]
    public enum ZoneType : byte
    {
        /// <summary>
        /// 24ч
        /// </summary>
        Alarm24 = 0,
        /// <summary>
        /// Охранная
        /// </summary>
        Alarm = 0x1,
        /// <summary>
        /// Охранная с задержкой
        /// </summary>
        Delayed = 0x2,
        /// <summary>
        /// Проходная
        /// </summary>
        ThroughPassage = 0x3,
        /// <summary>
        /// На выезд
        /// </summary>
        StayAtHome = 0x4,
        /// <summary>
        /// Пожарная
        /// </summary>
        Fire = 0x5,
        /// <summary>
        /// Ретранслятор
        /// </summary>
        Repeater = 0x6,
        /// <summary>
        /// Отказ АКБ
        /// </summary>
        Battery = 0x7,
        /// <summary>
        /// Отказ питания
        /// </summary>
        Power = 0x8,
        /// <summary>
        /// Обрыв сирены
        /// </summary>
        Siren = 0x9,
        /// <summary>
        /// Тампер
        /// </summary>
        Tamper = 0xA,        
        /// <summary>
        /// Общая тревога
        /// </summary>
        GeneralAlarm = 0xB,
        /// <summary>
        /// Дублирующая проходная с задержкой
        /// </summary>
        ArmingEdge = 0xC,
        /// <summary>
        /// Не используется
        /// </summary>
        Unused = 0xD, 
        /// <summary>
        /// Тихая тревога
        /// </summary>
        Silent = 0x10,
        /// <summary>
        /// Радиобрелок
        /// </summary>
        RadioKeyFob = 0x20,
        /// <summary>
        /// Охранная и задержка
        /// </summary>
        DelayedOrAlarm = 0x21,
        /// <summary>
        /// Взятие с задержкой по импульсу
        /// </summary>
        ArmingImpulse = 0x22,
        /// <summary>
        /// Снятие по проходной
        /// </summary>
        ArmingTroughPassage = 0x23,
        /// <summary>
        /// Пульт управления ПК-Норд
        /// </summary>
        RC60 = 0x60,

        // Имена, под которыми значения используют страницы LUN-11/LUN-11M
        NotUsed = Unused,
        NC24HourUnsilent = Alarm24,
        Normal = Alarm,
        DelayedWithDelay = Delayed,
        Passage = ThroughPassage,
        PassageWithDelay = ThroughPassage,
        ThroughPassageOrAlarm = DelayedOrAlarm,
        // Кодировка радиозон LUN-11M (0x40 - подтип)
        FireAlarm = Delayed,
        FireDifferential = DelayedOrAlarm,
        MedicalAlarm = RadioKeyFob,
        ActivitySensor = RC60,
        InfraredSensor = Unused,
        // Типы, которых нет в LUN-11 (страница радиозон их только убирает из списка)
        DelayDayOrFireInDelayNight = 0x0E,
        MasterDayAndNightArm = 0x0F,
    }
}
