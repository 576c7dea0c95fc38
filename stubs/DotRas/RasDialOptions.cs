// Stand-in for the Windows-only DotRas library (RAS dial-up, not on NuGet): only the members
// NorbeRex.CommonLib.Services.RasComunication calls. No dial-up entry exists here: the phone book is empty,
// no connection is active and dialing fails with an exception.

namespace DotRas
{
    public sealed class RasDialOptions
    {
        public RasDialOptions(bool usePrefixSuffix, bool pausedStates, bool setModemSpeaker, bool setSoftwareCompression,
            bool disableConnectedUI, bool disableReconnectUI, bool disableReconnect, bool noUser, bool router, bool customDial)
        {
            UsePrefixSuffix = usePrefixSuffix;
            PausedStates = pausedStates;
            SetModemSpeaker = setModemSpeaker;
            SetSoftwareCompression = setSoftwareCompression;
            DisableConnectedUI = disableConnectedUI;
            DisableReconnectUI = disableReconnectUI;
            DisableReconnect = disableReconnect;
            NoUser = noUser;
            Router = router;
            CustomDial = customDial;
        }

        public bool UsePrefixSuffix { get; }
        public bool PausedStates { get; }
        public bool SetModemSpeaker { get; }
        public bool SetSoftwareCompression { get; }
        public bool DisableConnectedUI { get; }
        public bool DisableReconnectUI { get; }
        public bool DisableReconnect { get; }
        public bool NoUser { get; }
        public bool Router { get; }
        public bool CustomDial { get; }
    }
}
