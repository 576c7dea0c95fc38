namespace NorbeRex.Lun11Mod5.Model.Enums
{
	public enum WirelesRecieverTypeEnum
	{
		Unused,
		ViSonic,
		Ajax,
		Astra,
		Rielta,
		Roiscok,
		R433ViSonic,
		Crow,
		Р433МJablotron,
		AstraRIM,
		Ajax_MRR101,
		Rielta_RK,
		Rielta_RK_Axsem,
		AstraRimNew,
		ProtectionAndSecurity,
		LunAir,
	}
}
