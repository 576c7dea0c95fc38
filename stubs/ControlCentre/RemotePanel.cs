// Stands in for the control-centre server: a panel registered at the control centre, as the stand-in server
// holds it. Reads return its memory, writes store into it.
namespace Stubs.ControlCentre
{
    public class RemotePanel
    {
        public RemotePanel(string panelId, string deviceIPorCpId, byte deviceType, byte version, byte[] memory, byte[] keys = null)
        {
            PanelId = panelId;
            DeviceIPorCpId = deviceIPorCpId;
            DeviceType = deviceType;
            Version = version;
            Memory = memory;
            Keys = keys ?? new byte[0];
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

        /// <summary>Number of ":I" (apply the written configuration) commands received.</summary>
        public int Applied { get; internal set; }
    }
}
