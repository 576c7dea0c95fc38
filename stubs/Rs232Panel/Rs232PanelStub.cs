// Stand-in for an RS-232 panel (LUN-23 / LUN-25 family and the LFU loader) as the device classes of RS232Device see it
// through LunRs232DeviceBase.Initialize(ProcessRsRead, ProcessRsWrite, DeviceType): the answers that
// RS232DeviceMonitor.ReadData/WtiteData hand over once the COM-port bytes are unpacked. Every answer is computed
// from the request and the stand-in's own memory.
using System;
using System.Collections.Generic;
using System.Text;

namespace Stubs.Rs232Panel
{
    public class Rs232PanelStub
    {
        /// <summary>Code of a written byte/block accepted ('S').</summary>
        public const byte Success = 0x53;

        /// <summary>Code the monitor returns when the device stops answering.</summary>
        public const byte Disconnected = 0xFF;

        public Rs232PanelStub(int memorySize)
        {
            Memory = new byte[memorySize];
            for (var i = 0; i < Memory.Length; i++)
                Memory[i] = 0xFF;
        }

        /// <summary>Configuration memory, absolute addresses (read 0x01 reads it).</summary>
        public byte[] Memory { get; }

        /// <summary>Where byte writes with command 0x0A (device RAM) and 0x07 land: offset 0 of the write is this address.</summary>
        public uint Base0A { get; set; }
        public uint Base07 { get; set; }

        /// <summary>Firmware image written by block commands 0x05 / 0x09, offset = address of the block.</summary>
        public List<byte> Firmware { get; } = new List<byte>();

        /// <summary>Commands received, in order: (command, address, data length).</summary>
        public List<Tuple<int, uint, int>> Log { get; } = new List<Tuple<int, uint, int>>();

        public bool Connected { get; set; } = true;

        /// <summary>Code the panel answers to a written byte/block.</summary>
        public byte WriteAnswer { get; set; } = Success;

        public ushort AppId { get; set; }
        public ushort AppVer { get; set; }
        public ushort CompAppConf { get; set; }
        public ushort CompAppBoot { get; set; }
        public ushort BootId { get; set; }
        public byte BootVersion { get; set; } = 0xFF;
        public byte PcnLock { get; set; }
        public bool Locked { get; set; }
        public uint Key { get; set; }
        public string Imei { get; set; } = "000000000000000";
        public string Password { get; set; } = "0000";
        public int Resets { get; private set; }

        /// <summary>Answer to a read command (ProcessRsRead).</summary>
        public byte[] Read(int param, uint addr)
        {
            Log.Add(Tuple.Create(param, addr, 0));
            if (!Connected)
                return null;

            switch (param)
            {
                case 0x00: // device parameters, AppParamsOverall at the start of 128 bytes
                    var info = new byte[128];
                    Put(info, 0, AppId);
                    Put(info, 2, AppVer);
                    Put(info, 4, CompAppConf);
                    Put(info, 10, CompAppBoot);
                    Put(info, 12, BootId);
                    info[125] = PcnLock;
                    info[126] = BootVersion;
                    info[127] = (byte)(Locked ? 1 : 0);
                    return info;
                case 0x01: // 16 bytes of memory
                    var block = new byte[16];
                    for (var i = 0; i < block.Length; i++)
                        block[i] = addr + i < Memory.Length ? Memory[addr + i] : (byte)0xFF;
                    return block;
                case 0x02: // key register
                    return BitConverter.GetBytes(Key);
                case 0x03: // password check: echo of command and password, then 1 when it is right
                    var answer = new byte[16];
                    answer[0] = 0x0C;
                    Array.Copy(BitConverter.GetBytes(addr), 0, answer, 1, 4);
                    var pass = new byte[4];
                    var ascii = Encoding.ASCII.GetBytes(Password);
                    Array.Copy(ascii, pass, Math.Min(4, ascii.Length));
                    answer[5] = (byte)(BitConverter.ToUInt32(pass, 0) == addr ? 1 : 0);
                    return answer;
                case 0x04: // IMEI, 15 ASCII digits
                    var imei = new byte[16];
                    var digits = Encoding.ASCII.GetBytes(Imei);
                    Array.Copy(digits, imei, Math.Min(15, digits.Length));
                    return imei;
                default:
                    return null;
            }
        }

        /// <summary>Answer to a write command (ProcessRsWrite).</summary>
        public byte Write(int param, uint addr, byte[] data)
        {
            Log.Add(Tuple.Create(param, addr, data == null ? 0 : data.Length));
            if (!Connected)
                return Disconnected;

            switch (param)
            {
                case 0x0A:
                case 0x07:
                    if (WriteAnswer == Success)
                        Memory[(param == 0x0A ? Base0A : Base07) + addr] = data[0];
                    return WriteAnswer;
                case 0x05:
                case 0x09:
                    if (WriteAnswer == Success)
                    {
                        while (Firmware.Count < addr + data.Length)
                            Firmware.Add(0xFF);
                        for (var i = 0; i < data.Length; i++)
                            Firmware[(int)addr + i] = data[i];
                    }

                    return WriteAnswer;
                case 0x0B:
                case 0x0D:
                    Resets++;
                    return Success;
                default:
                    return Success;
            }
        }

        private static void Put(byte[] buffer, int offset, ushort value)
        {
            buffer[offset] = (byte)value;
            buffer[offset + 1] = (byte)(value >> 8);
        }
    }
}
