// Stands in for the control-centre server: a panel registered at the control centre, as the stand-in server
// holds it. Reads return its memory, writes store into it; the SIM parameters read returns its SIM data.
namespace Stubs.ControlCentre
{
    public class RemotePanel
    {
        public RemotePanel(string panelId, string deviceIPorCpId, byte deviceType, byte version, byte[] memory, byte[] keys = null,
            string phoneNumberSim1 = "", string iccIdSim1 = "", string phoneNumberSim2 = "", string iccIdSim2 = "")
        {
            PanelId = panelId;
            DeviceIPorCpId = deviceIPorCpId;
            DeviceType = deviceType;
            Version = version;
            Memory = memory;
            Keys = keys ?? new byte[0];
            PhoneNumberSim1 = phoneNumberSim1;
            IccIdSim1 = iccIdSim1;
            PhoneNumberSim2 = phoneNumberSim2;
            IccIdSim2 = iccIdSim2;
        }

        /// <summary>Object number of the panel at the control centre.</summary>
        public string PanelId { get; }

        /// <summary>IP or CPID of the device, answered to "GetDeviceIPorCpId:".</summary>
        public string DeviceIPorCpId { get; }

        /// <summary>Device type byte of the "M" parameters.</summary>
        public byte DeviceType { get; }

        public byte Version { get; }

        /// <summary>Main configuration memory.</summary>
        public byte[] Memory { get; }

        /// <summary>Keys (additional configuration) memory.</summary>
        public byte[] Keys { get; }

        /// <summary>SIM data answered to the SIM parameters read (a bare "X"); empty when the panel has no such SIM.</summary>
        public string PhoneNumberSim1 { get; }

        public string IccIdSim1 { get; }

        public string PhoneNumberSim2 { get; }

        public string IccIdSim2 { get; }

        /// <summary>Number of ":I" (apply the written configuration) commands received.</summary>
        public int Applied { get; internal set; }
    }
}
