// Stand-in for the Windows-only DotRas library (RAS dial-up, not on NuGet): only the members
// NorbeRex.CommonLib.Services.RasComunication calls. No dial-up entry exists here: the phone book is empty,
// no connection is active and dialing fails with an exception.

namespace DotRas
{
    public sealed class RasHandle
    {
        private RasHandle()
        {
        }
    }
}
