namespace NorbeRex.SharedResources.Converters
{
	public static class TimeConverting
	{
		public static uint FromSecondsToMinutes(uint value)
		{
			return value / 60u;
		}


		public static uint FromMinutesToSeconds(uint value)
		{
			return value * 60u;
		}
	}
}
