/*
 * Holds a flat set of public settings fields with no behaviour of its own: strings for a remote
 * computer, its password and the interface language, one port number, several on/off switches, a
 * COM port string and a server address name.
 */
using System.Security.Principal;
using NorbeRex.SharedResources;

namespace NorbeRex.CommonLib
{
    public class IniSettings
    {
        public string RemoteConfigurationComputer;
        public string RemoteConfigurationPassword;

        public string InterfaceLanguage;
        public int ControlCenterPort;
        public bool CheckVersionConfig;
        public bool WebPcnModeEnable;
        public string SetComPort;
        public bool CheckVersionDevice;
        public bool ModeExperChanged;
        public bool CheckCloudServer;
        public bool CheckQuickStart;
        public string CloudServerAddressName;
    }
}
