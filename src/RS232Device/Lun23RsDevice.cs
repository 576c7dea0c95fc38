/*
 * Reads and writes device memory through the base class's ProcessRead and ProcessWrite, each
 * taking a command byte and an address. Every public override except SendResetCommand holds
 * _syncObject for its exchanges, so calls from several threads do not interleave. Reads fetch
 * 16-byte blocks and keep only the wanted bytes. Writes go in 2048-byte pages for three listed
 * start addresses and one byte per exchange otherwise.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using RS232Device;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Exceptions;
using NorbeRex.SharedResources.Interfaces;
using Configurator.RS232Device.AppParam;

namespace Configurator.RS232Device
{
    public class Lun23RsDevice : LunRs232DeviceBase
    {
        private AppParamsLun23 _deviceParameters;
        /// <summary>
        /// Bytes kept from each read reply, the address step between reads, and the buffer size for
        /// single-byte writes.
        /// </summary>
        private const byte ReadDataLength = 16;

        public override byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType id, TypeConfigEnum typeConfig)
        {
            return Read(addrFrom, configurationLength, progress, id);
        }

        /// <summary>
        /// Example: addrFrom 0x100 and length 40 read blocks at 0x100, 0x110 and 0x120, copying 16,
        /// 16 and 8 bytes into the result at their offset from addrFrom. Progress is reported as
        /// 16, 32 and 48, so the last report can exceed the length.
        /// </summary>
        private byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType id)
        {
            lock (_syncObject)
            {
                int curBlockAddr = addrFrom;
                var targetConfiguration = new byte[configurationLength];
                int endAddr = (configurationLength + addrFrom);

                while (curBlockAddr < endAddr)
                {
                    try
                    {
                        var readBytes = curBlockAddr + ReadDataLength < endAddr ? ReadDataLength : endAddr - curBlockAddr;

                        var data = ProcessRead(0x01, Convert.ToUInt32(curBlockAddr));
                        Array.Copy(data, 0, targetConfiguration, curBlockAddr - addrFrom, readBytes);
                    }
                    catch (Exception)
                    {
                        // Any read or copy failure, including a reply shorter than readBytes,
                        // becomes DeviceNotConnectedException naming the block address.
                        throw new DeviceNotConnectedException(string.Format(Languages.Language.CantReadAddress, curBlockAddr));
                    }
                    curBlockAddr += ReadDataLength;
                    progress(curBlockAddr - addrFrom);
                }
                return targetConfiguration;
            }
        }

        public override void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize,
        DeviceType id, TypeConfigEnum typeConfig)
        {
            Write(addrFrom, configuration, progress, flashPageSize, id);
        }

        /// <summary>
        /// Addresses sent to the device are offsets into configuration counted from 0, not from
        /// addrFrom; progress gets the offset reached after each step.
        /// </summary>
        private void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize, DeviceType id)
        {
            lock (_syncObject)
            {
                uint addr = 0;

                byte[] data;

                switch (addrFrom)
                {
                    case 0x08002000:
                    case 0x0800A000:
                    case 0x08008000:
                        data = new byte[2048];
                        while (addr < configuration.Length)
                        {
                            // Example: 5000 bytes go as pages at 0, 2048 and 4096 holding 2048,
                            // 2048 and 904 bytes, with progress 2048, 4096 and 6144.
                            long dataRealLen = addr + 2048 >= configuration.Length ? configuration.Length - addr : 2048;
                            Array.Copy(configuration, addr, data, 0, dataRealLen);

                            var result = ProcessWrite(0x09, addr, data);
                            if (result == 0xFF) //0xFF - error code of device disconnect
                                throw new DeviceNotConnectedException(Languages.Language.WriteErrorRs232);

                            addr += 2048;

                            progress(Convert.ToInt32(addr));
                        }

                        Thread.Sleep(500);

                        // Sent after the last page and a 500 ms pause, with the page buffer as
                        // payload; its reply is not checked.
                        ProcessWrite(0x0D, 0, data);

                        break;

                    default:
                        data = new byte[ReadDataLength];
                        int typeConfig = addrFrom == 0x800 ? 0x0a : 0x07;
                        while (addr < configuration.Length)
                        {
                            // Each exchange carries one configuration byte in the first slot of a
                            // 16-byte buffer whose other bytes stay zero.
                            data[0] = configuration[addr];
                            var result = ProcessWrite(typeConfig, addr, data);
                            if (result == 0xFF) //0xFF - error code of device disconnect
                                throw new DeviceNotConnectedException(Languages.Language.WriteErrorRs232);

                            addr++;

                            progress(Convert.ToInt32(addr));
                        }

                        break;
                }
            }
            Debug.Print(">>>>>>>>>>>>>> Lun23 Write COM: a[0x{0:X8}] s[{1}]", addrFrom, configuration.Length);
        }

        public override void SendResetCommand(DeviceType id)
        {
            ProcessWrite(0x0B, 0, null);
            Debug.Print("Rs232_______Lun23__________________SendResetCommand");
        }

        public override uint ReadKey()
        {
            lock (_syncObject)
            {
                var data = ProcessRead(0x02, 0);
                // The key is the first four reply bytes, read in the host's byte order.
                return BitConverter.ToUInt32(data, 0);
            }
        }

        public override string GetIMEI()
        {
            lock (_syncObject)
            {
                var data = ProcessRead(0x04, 0);
                // A null reply gives an empty string; otherwise the first 15 bytes are decoded as
                // UTF-8, and a shorter reply throws.
                return data == null ? string.Empty : Encoding.UTF8.GetString(data, 0, 15);
            }
        }

        public override IDeviceInfo GetDeviceInfo()
        {
            lock (_syncObject)
            {
                Debug.Print(">>>+++ GetDeviceInfo()");
                byte[] data = ProcessRead(0, 0);

                // The object variable lets ByteArrayToStruct replace the value through its ref
                // parameter; the cast stores the decoded parameters in _deviceParameters.
                object obj = _deviceParameters;
                data.ByteArrayToStruct(ref obj);
                _deviceParameters = (AppParamsLun23)obj;

                // A boot version byte of 0xFF at offset 126 is overwritten in the reply with the
                // low byte of AppVer, e.g. AppVer 261 gives 5.
                if (data[126] == 0xFF)
                    data[126] = (byte)_deviceParameters.Overall.AppVer;

                var info = new DeviceInfo
                {
                    AppConfigurator = _deviceParameters.Overall.CompAppConf,
                    AppDeviceId = (DeviceType)_deviceParameters.Overall.AppId,
                    AppVersion = _deviceParameters.Overall.AppVer.ToString(),
                    BootParameters = new DeviceHeader
                    {
                        BootId = _deviceParameters.Overall.BootId,
                        BootVersion = data[126],
                        ParAppBoot = _deviceParameters.Overall.CompAppBoot,
                        DeviceId = _deviceParameters.Overall.AppId
                    }
                };
                // Locked is 1 only when offset 127 holds exactly 1, else 0; offset 125 becomes
                // PcnLock.
                info.Locked = (byte)(data[127] == 1 ? 1 : 0);
                info.PcnLock = data[125];

                return info;
            }
        }


        public override uint GetPasswordInfo(char[] password, DeviceType id)
        {
            lock (_syncObject)
            {
                Debug.Print(">>>+++ GetPasswordInfo()");
                var arr = new byte[4];
                // Up to four ASCII password bytes, zero-padded, form the address of command 0x03.
                // For example, "ab" gives 0x00006261 on a little-endian host, while a longer
                // password makes Array.Copy throw outside the try.
                byte[] pass = Encoding.ASCII.GetBytes(password);

                Array.Copy(pass, 0, arr, 0, pass.Length);
                uint addr = BitConverter.ToUInt32(arr, 0);

                try
                {
                    var data = ProcessRead(0x03, addr);
                    // Only reply byte 5 is returned; a failed or short read becomes
                    // DeviceNotConnectedException.
                    return data[5];
                }
                catch (Exception)
                {
                    throw new DeviceNotConnectedException(Languages.Language.WriteErrorRs232);
                }


            }
        }
    }
}
