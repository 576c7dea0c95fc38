// Stand-in for a physical alarm panel: the USB HID command set a panel family speaks.
namespace Stubs.StandInPanel
{
    public interface IPanelProtocol
    {
        /// <summary>Length of the panel's input and output reports.</summary>
        int ReportLength { get; }

        /// <summary>The report the panel sends back for a report it received.</summary>
        byte[] Answer(AlarmPanel panel, byte[] request);
    }
}
