namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum LineType : byte
    {
        NormalOpen = 0,

        NormalClose = 1,

        //Продление_1_к_0
        EOL_NO = 2,

        //Дополнительное_продление_1_к_0
        EOL_2_NO = 3,

        //Дополнительное_продление_0_к_1
        EOL_2_NC = 4,

        //Продление_0_к_1
        EOL_NC = 5,

        //Продление_1_к_0_и_продление_0_к_1	
        EOL_NO_NC = 6,

        //Датчик_(4-20)_мА	
        GasDetec_4_20mA = 7
    }
}
