// Stand-in for a physical alarm panel of the LUN-19 / LUN-21 family (USB PID 0x5751, 0x5752): answers the HID
// reports of usbdevice.Lun19HidDevice from the panel's own state.
// Report to the panel: [0]=1, [1]=size (bytes from [2]), [2]=command, [3..6]=offset (LE; FF FF FF FF - none),
// [7..]=data. Answer: [0]=2, [1]=size, [2]=command (0x0A and [3]=error code on failure), [3..6]=offset, [7..]=data.
// A write starts with a report without offset carrying the length [7..10] and the CRC-32 [11..14] of the whole
// block; the panel keeps the block only when the pages it then receives add up to that CRC.
using System;
using System.Text;
using usbdevice;
using usbdevice.Model;
using usbdevice.Model.Enums;

namespace Stubs.StandInPanel
{
    public class Lun19PanelProtocol : IPanelProtocol
    {
        private const byte ReportToDevice = 1;
        private const byte ReportFromDevice = 2;
        private const int PageSize = 128;
        private const int NoOffset = -1;

        private WriteSession _session;

        public int ReportLength { get { return 7 + PageSize; } }

        public byte[] Answer(AlarmPanel panel, byte[] request)
        {
            if (request.Length < 3 || request[0] != ReportToDevice)
                return Error(ErrorCodeEnum.UNKNOWN_COMMAND);
            var size = request[1];
            var command = request[2];
            if (size < 1 || size + 2 > request.Length)
                return Error(ErrorCodeEnum.UNKNOWN_PARAMS);
            var offset = size >= 5 ? BitConverter.ToInt32(request, 3) : NoOffset;

            switch ((CommandEnum)command)
            {
                case CommandEnum.GetParam:
                {
                    var answer = Reply(command, NoOffset);
                    answer[7] = (byte)panel.AppId;
                    answer[8] = (byte)(panel.AppVersion >> 8);
                    answer[9] = (byte)panel.AppVersion;
                    answer[10] = (byte)(panel.AccessGranted ? 0 : 1);
                    answer[11] = (byte)panel.AppConfiguratorCompatibility;
                    BitConverter.GetBytes(panel.Configuration.Capacity).CopyTo(answer, 12);
                    return answer;
                }
                case CommandEnum.CheckPassword:
                {
                    var password = Encoding.ASCII.GetString(request, 7, size - 5).TrimEnd('\0', '\xff');
                    var answer = Reply(command, NoOffset);
                    answer[7] = (byte)(panel.Login(password) ? 1 : 0);
                    return answer;
                }
                case CommandEnum.ReadConfig:
                case CommandEnum.ReadUsers:
                case CommandEnum.ReadJournal:
                    return Read(panel, command, offset);
                case CommandEnum.WriteConfigFirstCommand:
                case CommandEnum.WriteUsersFirstCommand:
                case CommandEnum.WriteFirmwareFirstCommand:
                    return offset == NoOffset
                        ? BeginWrite(panel, request, command)
                        : WritePage(panel, request, command, offset, size - 5);
                case CommandEnum.DeviceReset:
                    _session = null;
                    panel.Reset();
                    return Reply(command, NoOffset);
                case CommandEnum.ClearJournal:
                {
                    panel.Journal.Clear();
                    var answer = Reply(command, NoOffset);
                    answer[7] = 1;
                    return answer;
                }
                case CommandEnum.ReadKey:
                {
                    var answer = Reply(command, NoOffset);
                    BitConverter.GetBytes(panel.Key).CopyTo(answer, 3);
                    return answer;
                }
                case CommandEnum.GetIMEI:
                {
                    var answer = Reply(command, NoOffset);
                    var imei = panel.ImeiBytes();
                    Array.Copy(imei, 0, answer, 7, Math.Min(imei.Length, 15));
                    return answer;
                }
                default:
                    return Error(ErrorCodeEnum.UNKNOWN_COMMAND);
            }
        }

        private byte[] Read(AlarmPanel panel, byte command, int offset)
        {
            var region = RegionOf(panel, command);
            var denied = CheckAccess(panel);
            if (denied != null)
                return denied;
            if (offset == NoOffset)
            {
                var answer = Reply(command, NoOffset);
                BitConverter.GetBytes(region.Length).CopyTo(answer, 7);
                return answer;
            }
            if (offset < 0 || offset >= region.Capacity)
                return Error(ErrorCodeEnum.UNKNOWN_ADDRESS);
            var page = Reply(command, offset);
            region.CopyTo(offset, page, 7, PageSize);
            return page;
        }

        private byte[] BeginWrite(AlarmPanel panel, byte[] request, byte command)
        {
            _session = null;
            var denied = CheckAccess(panel);
            if (denied != null)
                return denied;
            if (request.Length < 15)
                return Error(ErrorCodeEnum.UNKNOWN_PARAMS);
            var length = BitConverter.ToInt32(request, 7);
            if (length <= 0 || length > RegionOf(panel, command).Capacity)
                return Error(ErrorCodeEnum.UNKNOWN_PARAMS);
            _session = new WriteSession(command, length, BitConverter.ToUInt32(request, 11));
            return Reply(command, NoOffset);
        }

        private byte[] WritePage(AlarmPanel panel, byte[] request, byte command, int offset, int count)
        {
            if (_session == null || _session.Command != command)
                return Error(ErrorCodeEnum.UNKNOWN_PARAMS);
            if (offset < 0 || count < 0 || offset + count > _session.Data.Length)
                return Error(ErrorCodeEnum.UNKNOWN_ADDRESS);
            Array.Copy(request, 7, _session.Data, offset, count);
            for (var i = offset; i < offset + count; i++)
                _session.Received[i] = true;
            if (Array.TrueForAll(_session.Received, r => r))
            {
                var session = _session;
                _session = null;
                if (Crc32(session.Data) != session.Crc)
                    return Error(ErrorCodeEnum.CRC_NOT_VALID);
                RegionOf(panel, command).Store(session.Data);
            }
            return Reply(command, offset);
        }

        private static PanelRegion RegionOf(AlarmPanel panel, byte command)
        {
            switch ((CommandEnum)command)
            {
                case CommandEnum.ReadConfig:
                case CommandEnum.WriteConfigFirstCommand:
                    return panel.Configuration;
                case CommandEnum.ReadUsers:
                case CommandEnum.WriteUsersFirstCommand:
                    return panel.Users;
                case CommandEnum.WriteFirmwareFirstCommand:
                    return panel.Firmware;
                default:
                    return panel.Journal;
            }
        }

        private byte[] CheckAccess(AlarmPanel panel)
        {
            if (panel.Armed)
                return Error(ErrorCodeEnum.SYSTEM_ARMED);
            if (!panel.AccessGranted)
                return Error(ErrorCodeEnum.ACCES_DENIED);
            return null;
        }

        /// <summary>CRC-32 (reflected polynomial 0xEDB88320) the panel firmware computes over a received block.</summary>
        private static uint Crc32(byte[] data)
        {
            var crc = 0xFFFFFFFF;
            foreach (var b in data)
            {
                crc ^= b;
                for (var bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }

        private byte[] Reply(byte command, int offset)
        {
            var answer = new byte[ReportLength];
            answer[0] = ReportFromDevice;
            answer[1] = (byte)(ReportLength - 2);
            answer[2] = command;
            BitConverter.GetBytes(offset).CopyTo(answer, 3);
            return answer;
        }

        private byte[] Error(ErrorCodeEnum code)
        {
            var answer = new byte[ReportLength];
            answer[0] = ReportFromDevice;
            answer[1] = 2;
            answer[2] = (byte)HidReportCommand.ReportCommand_DeviceErrorCommandExecute;
            answer[3] = (byte)code;
            return answer;
        }

        private sealed class WriteSession
        {
            public WriteSession(byte command, int length, uint crc)
            {
                Command = command;
                Data = new byte[length];
                Received = new bool[length];
                Crc = crc;
            }

            public byte Command { get; private set; }
            public byte[] Data { get; private set; }
            public bool[] Received { get; private set; }
            public uint Crc { get; private set; }
        }
    }
}
