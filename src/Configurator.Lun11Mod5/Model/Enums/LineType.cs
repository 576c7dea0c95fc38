/*
 * Byte codes 0 to 7 for how a wired zone line is connected; the members from EOL_1_NO on add no
 * new codes.
 */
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
        GasDetec_4_20mA = 7,
        /// <summary>
        /// The aliases overlap: EOL_2_MIX and EOL_1_NO_1_NC both equal 6, so turning 6 back into a
        /// name may give any of three.
        /// </summary>
        EOL_1_NO = EOL_NO,
        EOL_1_NC = EOL_NC,
        EOL_2_MIX = EOL_NO_NC,
        EOL_1_NO_1_NC = EOL_NO_NC,
        NO_2EOL = EOL_NO,
        NC_2EOL = EOL_NC,
        GasDetector_4_20 = GasDetec_4_20mA,
    }
}
