using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Interfaces;
using SerialPortDevice;
using Xunit;

namespace Configurator.Tests.Program
{
    public class SerialPortDeviceTests
    {
        /// <summary>
        /// A board behind a virtual COM port answering the frames of SerialPortDeviceMonitor from its own memory.
        /// </summary>
        private sealed class Board : Stream
        {
            public readonly byte[] Memory = Enumerable.Range(0, 600).Select(i => (byte)(i * 7)).ToArray();
            public bool Silent;
            private readonly Queue<byte> _out = new Queue<byte>();

            public override void Write(byte[] buffer, int offset, int count)
            {
                var frame = buffer.Skip(offset).Take(count).ToArray();
                var cmd = frame[1];
                var payload = frame.Skip(4).Take(frame[2] | frame[3] << 8).ToArray();
                if (Silent)
                    return;
                byte[] answer;
                switch (cmd)
                {
                    case SerialPortDeviceMonitor.CmdInfo:
                        answer = BitConverter.GetBytes((ushort)DeviceType.LUN1_2_BOARD_RevA4)
                            .Concat(BitConverter.GetBytes((ushort)12)).Concat(BitConverter.GetBytes((ushort)0))
                            .Concat(BitConverter.GetBytes((ushort)3)).Concat(new byte[] { 1, 0, 0 })
                            .Concat(BitConverter.GetBytes((uint)Memory.Length)).ToArray();
                        break;
                    case SerialPortDeviceMonitor.CmdRead:
                        answer = Memory.Skip(BitConverter.ToInt32(payload, 0)).Take(BitConverter.ToUInt16(payload, 4)).ToArray();
                        break;
                    case SerialPortDeviceMonitor.CmdWrite:
                        Array.Copy(payload, 4, Memory, BitConverter.ToInt32(payload, 0), payload.Length - 4);
                        answer = new byte[0];
                        break;
                    default:
                        answer = new byte[0];
                        break;
                }
                foreach (var b in SerialPortDeviceMonitor.BuildFrame(cmd, answer))
                    _out.Enqueue(b);
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                int n = 0;
                while (n < count && _out.Count > 0)
                    buffer[offset + n++] = _out.Dequeue();
                return n;
            }

            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => 0;
            public override long Position { get; set; }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) => 0;
            public override void SetLength(long value) { }
        }

        [Fact]
        public void SerialPortBoard_ConnectsWhenItsPortAppearsThenReadsWritesAndDropsWhenSilent()
        {
            var board = new Board();
            var ports = new List<string>();
            var monitor = new SerialPortDeviceMonitor(3725, 35, (vid, pid) => vid == 3725 && pid == 35 ? ports : new List<string>(), port => board);
            IDeviceInfo info = null;
            int disconnected = 0;
            monitor.OnGetDeviceInfo += (s, e) => info = e.Value;
            monitor.OnDisconnected += (s, e) => disconnected++;

            monitor.Poll();
            Assert.False(monitor.IsDeviceConnected);
            ports.Add("COM9");
            monitor.Poll();

            Assert.Equal(DeviceType.LUN1_2_BOARD_RevA4, info.AppDeviceId);
            Assert.Equal("12", info.AppVersion);
            Assert.Equal(board.Memory, monitor.ReadConfig(p => { }));
            var config = Enumerable.Repeat((byte)0x5A, 600).ToArray();
            monitor.WriteNewConfig(config, p => { });
            Assert.Equal(config, board.Memory);

            Assert.True(monitor.HeartBeat());
            board.Silent = true;
            monitor.TimeoutMs = 100;
            Assert.False(monitor.HeartBeat());
            Assert.False(monitor.IsDeviceConnected);
            Assert.Equal(1, disconnected);
        }
    }
}
