namespace NorbeRex.Granat2.Model.Enums
{
    public enum WirelessDeviceTypeEnum
    {
        GtKeypad = 0x2, //клавиатура
        GtRPT = 0x102,  //ретранслятор
        GtMC = 0x202,   //GALL концевик
        GtPIR = 0x302,  //GALL датчик движения
        GtKeyControl = 0x402,
        GtPGB = 0x502,  //GALL датчик разбития
        GtSmoke = 0x607,  //GALL датчик дыма 
        GtFlood = 0x702, //GALL датчик протечки
        GtMC_plus = 0x902, //GALL комбинированное устройство (датчик двери пакетник, датчик движения с камерой)
        GtRelay = 0x3,  //GALL реле
        GtSiren = 0x5,  //GALL сирена
        GtAlarmButton = 0xa02,  //GALL кнопка тревоги
        GtButton = 0xb02, //GALL кнопка
        GtDoorkey = 0xc02,  //GALL тач память
        Unused = 0xFFFF, //не назначено
    }
}
