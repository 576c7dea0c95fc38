namespace NorbeRex.SharedResources.Enums
{
    public enum DeviceType
    {
        LunFirst = 0,
        LunSecond = 1,
        Lun9P = 53,
        Lun9PFourCables = 56,
        Lun9C = 62,
        Alet = 68,
        Lun9PTwoCables = 76,
        Lun11CleanBoot = 79,
        Lun11 = 80,
        Lun11HCleanBoot = 100,
        Lun11H = 101,
        Lun11ECleanBoot = 102,
        Lun11E = 103,
        Lun15CleanBoot = 105,
        Lun15 = 106,
        Lun11MCleanBoot = 107,
        Lun11M = 108,
        Lind11MCleanBoot = 109,
        Lind11M = 111,
        Tk17CleanBoot = 112,
        Tk17 = 113,
        LanCom14CleanBoot = 114,
        LanCom14 = 115,
        Lind11LEDCleanBoot = 117,
        Lind11LED = 118,
        Lun19 = 120,
        LanComCleanBoot = 122,
        LanCom = 123,
        Lun9cM2CleanBoot = 129,
        Lun9cM2 = 130,
        Lun23CleanBoot = 131,
        Lun23 = 132,
        Lun11M3CleanBoot = 133,
        Lun11M3 = 134,
        Lun11M4CleanBoot = 136,
        Lun11M4 = 137,

        Lun25CleanBoot = 140,
        Lun25 = 141,
        OrlanM15CleanBoot = 143,
        OrlanM15 = 144,
        Lind120CleanBoot = 142,
        Lind120 = 145,

        Lun11M5CleanBoot = 148,
        Lun11M5 = 149,
        Lun11M6CleanBoot = 150,
        Lun11M6 = 151,

        Lind9M3CleanBoot = 152,
        Lind9M3 = 153,
        Lind25CleanBoot = 154,
        Lind25 = 155,

        LunTKCleanBoot = 167,
        LunTK = 156,

        Lind27CleanBoot = 157,
        Lind27 = 158,

        Lun27CCleanBoot = 159,
        Lun27C = 160,

        Lind29CleanBoot = 161,
        Lind29 = 162,

        Lun31CleanBoot = 163,
        Lun31 = 164,

        Lun25M2CleanBoot = 165,
        Lun25M2 = 166,

        Mon485CleanBoot = 168,
        Mon485 = 169,

        Lun29CCleanBoot = 170,
        Lun29C = 171,

        Lind9M4CleanBoot = 174,
        Lind9M4 = 175,

        Lun33CleanBoot = 176,
        Lun33 = 177,

        MercuryCleanBoot = 186,
        Mercury = 187,

        Lun29C_UC200CleanBoot = 188,
        Lun29C_UC200 = 189,
        Lun25M2_UC200CleanBoot = 192,
        Lun25M2_UC200 = 193,
        Lun11M9CleanBoot = 190,
        Lun11M9 = 191,

        Granat2CleanBoot = 196,
        Granat2 = 197,

		Lun11M10_5GCleanBoot = 198,
		Lun11M10_5G = 199,

        GTLinkCleanBoot = 200,
        GTLink = 201,

        LunTKm2CleanBoot = 202,
        LunTKm2 = 208,

        Lun29Cm2CleanBoot = 204,
        Lun29Cm2 = 209
    }
}
