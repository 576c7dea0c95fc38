// Stand-in for the Windows-only DotRas library (RAS dial-up, not on NuGet): only the members
// NorbeRex.CommonLib.Services.RasComunication calls. No dial-up entry exists here: the phone book is empty,
// no connection is active and dialing fails with an exception.

namespace DotRas
{
    public sealed class RasEapOptions
    {
        public RasEapOptions(bool nonInteractive, bool logOn, bool preview)
        {
            NonInteractive = nonInteractive;
            LogOn = logOn;
            Preview = preview;
        }

        public bool NonInteractive { get; }
        public bool LogOn { get; }
        public bool Preview { get; }
    }
}
