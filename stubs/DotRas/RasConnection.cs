// Stand-in for the Windows-only DotRas library (RAS dial-up, not on NuGet): only the members
// NorbeRex.CommonLib.Services.RasComunication calls. No dial-up entry exists here: the phone book is empty,
// no connection is active and dialing fails with an exception.

namespace DotRas
{
    public sealed class RasConnection
    {
        private RasConnection()
        {
        }

        /// <summary>
        /// Active connection of an entry: none exists, so always null.
        /// </summary>
        public static RasConnection GetActiveConnectionByName(string name, string phoneBookPath)
        {
            return null;
        }

        public void HangUp()
        {
        }
    }
}
