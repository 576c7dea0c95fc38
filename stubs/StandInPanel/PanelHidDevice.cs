// Stand-in for a physical alarm panel plugged into USB: the HidSharp HidDevice the configurator finds with
// DeviceList.GetHidDeviceOrNull(vendorID, productID) and opens to talk to the panel.
using System;
using HidSharp;

namespace Stubs.StandInPanel
{
    public class PanelHidDevice : HidDevice
    {
        private readonly object _sync = new object();

        public PanelHidDevice(AlarmPanel panel)
        {
            Panel = panel;
            Protocol = panel.ProductId == AlarmPanel.Lun19ProductId || panel.ProductId == AlarmPanel.Lun21ProductId
                ? (IPanelProtocol)new Lun19PanelProtocol()
                : new Lun11PanelProtocol();
        }

        public AlarmPanel Panel { get; private set; }
        public IPanelProtocol Protocol { get; private set; }

        /// <summary>False once the cable is pulled: open streams fail like a vanished device.</summary>
        public bool Plugged { get; internal set; } = true;

        /// <summary>
        /// Built from vendor, product and Imei rather than being an operating system device path as
        /// in HidSharp.
        /// </summary>
        public override string DevicePath
        {
            get { return string.Format("standin-panel://{0:x4}:{1:x4}/{2}", VendorID, ProductID, Panel.Imei); }
        }

        public override int VendorID { get { return Panel.VendorId; } }
        public override int ProductID { get { return Panel.ProductId; } }
        public override int ReleaseNumberBcd { get { return Panel.AppVersion; } }

        public override string GetFileSystemName()
        {
            return DevicePath;
        }

        public override string GetFriendlyName()
        {
            return "Stand-in alarm panel " + Panel.AppId;
        }

        public override int GetMaxInputReportLength()
        {
            return Protocol.ReportLength;
        }

        public override int GetMaxOutputReportLength()
        {
            return Protocol.ReportLength;
        }

        public override int GetMaxFeatureReportLength()
        {
            return 0;
        }

        protected override DeviceStream OpenDeviceDirectly(OpenConfiguration openConfig)
        {
            if (!Plugged)
                throw new System.IO.IOException("Device is not connected.");
            return new PanelHidStream(this);
        }

        internal byte[] Exchange(byte[] report)
        {
            lock (_sync)
            {
                return Protocol.Answer(Panel, report);
            }
        }
    }
}
