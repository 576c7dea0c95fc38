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
    }
}
