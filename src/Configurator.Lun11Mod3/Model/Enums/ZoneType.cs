using System;

namespace NorbeRex.Lun11Mod3.Model.Enums
{
    /// <summary>
    /// Тип шлейфа
    /// </summary>
    [Flags]
    public enum ZoneType :byte
    {
        /// <summary>
        /// 24 часовая сигнализация
        /// </summary>
        Alarm24 = 0,
        /// <summary>
        /// Сигнализация
        /// </summary>
        Alarm = 0x01,
        /// <summary>
        /// Задержка на вход
        /// </summary>
        Delayed = 0x02,
        /// <summary>
        /// Проходная
        /// </summary>
        ThroughPassage = 0x03,
        /// <summary>
        /// СтожителиДома
        /// </summary>
        StayAtHome = 0x04,
        /// <summary>
        /// Пожарная
        /// </summary>
        Fire = 0x05,
        /// <summary>
        /// Повторитель
        /// </summary>
        Repeater = 0x06,
        /// <summary>
        /// Беспроводная клавиатура
        /// </summary>
        WirelessKeyboard = 0x07,
        /// <summary>
        /// Питание
        /// </summary>
        Power = 0x08,
        /// <summary>
        /// Сирена
        /// </summary>
        Siren = 0x09,
        /// <summary>
        /// Тампер
        /// </summary>
        Tamper = 0x0A,
        /// <summary>
        /// ОбщаяТревога
        /// </summary>
        GeneralAlarm = 0x0B,
        /// <summary>
        /// ПостановкаНаОхрану
        /// </summary>
        ArmingEdge = 0x0C,
        /// <summary>
        /// Не используется
        /// </summary>
        Unused = 0x0D,
        /// <summary>
        /// Бесшумный
        /// </summary>
        Silent = 0x10,
        /// <summary>
        /// БрелокРадио
        /// </summary>
        RadioKeyFob = 0x20,
        /// <summary>
        /// Задержка/Сигнализация
        /// </summary>
        DelayedOrAlarm = 0x21,
        /// <summary>
        /// ПостановкаНаОхрануИмпульс
        /// </summary>
        ArmingImpulse = 0x22,
        /// <summary>
        /// ПостановкаНаОхрануПроходная
        /// </summary>
        ArmingTroughPassage = 0x23,
        /// <summary>
        /// РЦ60
        /// </summary>
        RC60 = 0x60,
        /// <summary>
        /// ПовторительСЖ
        /// </summary>
        RepeaterSH = 0xFF
    }   
}
