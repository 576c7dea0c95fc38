// Stand-in for a physical alarm panel of the LUN-11 / GT-Link family (USB PID 0x5750, 0x5753): answers the
// HID reports of usbdevice.Lun11HidDevice / GtLinkHidDevice from the panel's own state.
// Small report to the panel: [0]=0x01, [1..4]=address (LE), [5]=command; big report: [0]=0x03, [1..4]=address,
// [5..36]=32 data bytes to program. Answers are 37 bytes: 0x04 carries data, 0x02 a status in [5].
using System;
using System.Text;
using NorbeRex.SharedResources;
using usbdevice;

namespace Stubs.StandInPanel
{
    public class Lun11PanelProtocol : IPanelProtocol
    {
        private const byte ReportToDeviceSmall = 0x01;
        private const byte ReportFromDeviceSmall = 0x02;
        private const byte ReportToDeviceBig = 0x03;
        private const byte ReportFromDeviceBig = 0x04;

        private const byte ResetDevice = 0x00;
        private const byte EraseFlash = 0x01;
        private const byte ReadLong = 0x02;
        private const byte GetInfo = 0x05;
        private const byte GetKey = 0x07;
        private const byte SetPassword = 0x08;
        private const byte ReadImei = 0x09;
        private const byte EraseJournal = 0x0a;
        private const byte ReadJournal = 0x0b;
        private const byte ErrDevice = 0x0c;
        private const byte WriteAdrAm11 = 0x0d;

        private const byte Done = 0x04;
        private const int SmallSize = 6;
        private const int DataLength = 32;

        public int ReportLength { get { return 37; } }

        public byte[] Answer(AlarmPanel panel, byte[] request)
        {
            if (request.Length < SmallSize)
                return Status(ErrDevice);
            var address = BitConverter.ToInt32(request, 1);

            if (request[0] == ReportToDeviceBig)
            {
                if (request.Length < 5 + DataLength || !panel.AccessGranted ||
                    !panel.TryProgram(address, request, 5, DataLength))
                    return Status(ErrDevice);
                return Status(Done);
            }
            if (request[0] != ReportToDeviceSmall)
                return Status(ErrDevice);

            switch (request[5])
            {
                case ResetDevice:
                    panel.Reset();
                    return Status(0);
                case EraseFlash:
                    return Status(panel.AccessGranted && panel.TryErasePage(address) ? Done : ErrDevice);
                case ReadLong:
                {
                    var answer = Data(address);
                    if (!panel.AccessGranted || !panel.TryRead(address, answer, 5, DataLength))
                        return Status(ErrDevice);
                    return answer;
                }
                case GetInfo:
                {
                    var answer = NewReport(ReportFromDeviceBig);
                    var parameters = new DeviceParameters
                    {
                        BootId = panel.BootId,
                        BootVersion = panel.BootVersion,
                        BootAppCompatibility = panel.BootAppCompatibility,
                        AppId = panel.AppId,
                        AppVersion = panel.AppVersion,
                        AppConfiguratorCompatibility = panel.AppConfiguratorCompatibility
                    };
                    var bytes = parameters.StructToByteArray();
                    Array.Copy(bytes, 0, answer, 1, bytes.Length);
                    answer[35] = panel.PcnLock;
                    answer[36] = (byte)(panel.AccessGranted ? 1 : 0);
                    return answer;
                }
                case GetKey:
                    return Value(panel.Key);
                case SetPassword:
                {
                    var password = Encoding.ASCII.GetString(request, 1, 4).TrimEnd('\0');
                    return Value(panel.Login(password) ? 1u : 0u);
                }
                case ReadImei:
                {
                    var answer = NewReport(ReportFromDeviceBig);
                    var imei = panel.ImeiBytes();
                    Array.Copy(imei, 0, answer, 1, Math.Min(imei.Length, 15));
                    return answer;
                }
                case EraseJournal:
                    panel.Journal.Clear();
                    return Status(Done);
                case ReadJournal:
                {
                    if (address < 0 || address >= panel.Journal.Capacity)
                        return Status(ErrDevice);
                    var answer = Data(address);
                    panel.Journal.CopyTo(address, answer, 5, DataLength);
                    return answer;
                }
                case WriteAdrAm11:
                    panel.Am11Address = request[1];
                    return Value(panel.Am11Address);
                default:
                    return Status(ErrDevice);
            }
        }

        private byte[] NewReport(byte reportId)
        {
            var report = new byte[ReportLength];
            report[0] = reportId;
            return report;
        }

        private byte[] Status(byte status)
        {
            var report = NewReport(ReportFromDeviceSmall);
            report[5] = status;
            return report;
        }

        private byte[] Value(uint value)
        {
            var report = NewReport(ReportFromDeviceSmall);
            BitConverter.GetBytes(value).CopyTo(report, 1);
            return report;
        }

        private byte[] Data(int address)
        {
            var report = NewReport(ReportFromDeviceBig);
            BitConverter.GetBytes(address).CopyTo(report, 1);
            return report;
        }
    }
}
