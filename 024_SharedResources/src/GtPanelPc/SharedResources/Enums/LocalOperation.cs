namespace NorbeRex.SharedResources.Enums
{
	public enum LocalOperation
	{
		Read,
		WriteAll,
		ReadJournal,
		EraseJournal,
		WriteMainConfig,
		WriteKeysConfig,
		CompareConfigs
	}
}
