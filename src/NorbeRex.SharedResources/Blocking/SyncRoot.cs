/*
 * Exposes one static lock object, HidLock, for callers to synchronize on.
 */
namespace NorbeRex.SharedResources.Blocking
{
	public static class SyncRoot
	{
		public static readonly object HidLock = new object();
	}
}
