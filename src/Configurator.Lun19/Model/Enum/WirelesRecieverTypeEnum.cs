using System;

namespace Configurator.Lun19.Model.Enum
{
    [Flags]
     public enum WirelesRecieverTypeEnum  // RRM-0X энумератор
    {      
        Rielta = 0,                      // Рубеж - стационарный (Рубеж-868)    
        Crow = 1,                        // Ворон - автомобильный
        ViSonic = 2,                     // Визион - портативный
        R433M_Jablotron = 3,             // РРМ-303 на 433МГц (протокол Jablotron)
		R433M_Rielta = 4,                // РРМ-303 на 433МГц (протокол Рубеж)
		Astra = 5,                       // Астра Р921М (433МГ) и Р931М (868МГц)
        Ajax = 6,                        // РРМ-404 - Ajax
        AstraRimNew = 7,                 // Астра-Р915М(433 Mhz - Новый вариант (rim))
        RieltaRk = 8,                    // РРМ-405 (Рубеж РК) (868 MHz)
        RieltaRkAxsem = 9,
        ProtectionAndSecurity =10,        // Явор
        // Receiver codes the pages test for; not in the receiver list of RadioViewModel, codes assumed (unique)
        R433 = 11,
        CR_W_96 = 12,
        Silver = 13,
        Arktur = 14,
        Gart4 = 15,
        R868M_Rielta = 16,
        RieltaRk433 = 17,
        AstraRim433 = 18,
        ROSTELEKOM = 19,
        RIM_Sawan = 20,
        RieltaRkNew = 21,
    }
}
