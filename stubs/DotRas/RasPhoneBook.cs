// Stand-in for the Windows-only DotRas library (RAS dial-up, not on NuGet): only the members
// NorbeRex.CommonLib.Services.RasComunication calls. No dial-up entry exists here: the phone book is empty,
// no connection is active and dialing fails with an exception.

using System.Collections.Generic;

namespace DotRas
{
    public sealed class RasPhoneBook
    {
        private readonly List<RasEntry> _entries = new List<RasEntry>();

        /// <summary>
        /// Entries of the phone book: always empty, no dial-up entry exists.
        /// </summary>
        public IReadOnlyCollection<RasEntry> Entries => _entries;

        public string Path { get; private set; }

        public void Open()
        {
            Path = GetPhoneBookPath(RasPhoneBookType.User);
        }

        public static string GetPhoneBookPath(RasPhoneBookType phoneBookType)
        {
            return phoneBookType == RasPhoneBookType.AllUsers ? "AllUsers/rasphone.pbk" : "User/rasphone.pbk";
        }
    }
}
