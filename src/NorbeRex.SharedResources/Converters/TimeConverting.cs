/*
 * Converts between seconds and minutes; seconds to minutes truncates, so 119 gives 1.
 */
namespace NorbeRex.SharedResources.Converters
{
	public static class TimeConverting
	{
		public static uint FromSecondsToMinutes(this uint value)
		{
			return value / 60u;
		}


		public static uint FromMinutesToSeconds(this uint value)
		{
			return value * 60u;
		}
	}
}
