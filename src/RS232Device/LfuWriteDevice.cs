/*
 * Drives an RS-232 device through the base class's ProcessRead and ProcessWrite calls, and
 * supports only writing a configuration, reading device identification and sending a reset. Write
 * splits the configuration into fixed-size chunks and sends each with a command code chosen by
 * device type, holding the shared _syncObject lock for the whole transfer. GetDeviceInfo reads one
 * parameter block, unpacks it into AppParamsLun9cM2 and maps its fields into a DeviceInfo. Read
 * returns null, and the key, IMEI and password queries throw NotSupportedException.
 */
using System;
using System.Diagnostics;
using RS232Device;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Exceptions;
using NorbeRex.SharedResources.Interfaces;
using Configurator.RS232Device.AppParam;

namespace Configurator.RS232Device
{
    public class LfuWriteDevice : LunRs232DeviceBase
    {
        /// <summary>
        /// Holds the last parameter block unpacked by GetDeviceInfo and is overwritten on every
        /// call.
        /// </summary>
        private AppParamsLun9cM2 _deviceParameters;

        public override byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType id, TypeConfigEnum typeConfig)
        {
            return null;
        }

        public override void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize,
            DeviceType id, TypeConfigEnum typeConfig)
        {
            Write(addrFrom, configuration, progress, flashPageSize, id);
        }

        private void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize, DeviceType id)
        {
            // Holding the lock for the whole loop keeps other users of _syncObject from
            // interleaving their traffic with the chunks of one configuration.
            lock (_syncObject)
            {
                uint addr = 0;

                int dataType;
                // Chooses the command code passed to ProcessWrite: 5 for the listed types and for
                // LUN9402, and 9 for every other type.
                switch (id)
                {
                    case DeviceType.LUN9081:
                    case DeviceType.LUN9082:
                    case DeviceType.LUN5011:
                    case DeviceType.LUN5012:
                    case DeviceType.LUN9382:
                    case DeviceType.LUN9381:
                    case DeviceType.LUN9031:
                    case DeviceType.LUN9032:
                    case DeviceType.LUN9033:
                    case DeviceType.LUN9034:
                    case DeviceType.LUN9392:
                    case DeviceType.LUN9391:
                        dataType = 5;
                        break;
                    default:
                        dataType = id == DeviceType.LUN9402 ? 5 : 9;
                        break;
                }

                int dataLength;
                switch (id)
                {
                    case DeviceType.LUN9381:
                    case DeviceType.LUN9382:
                        dataLength = 128; //this RS-232 device can accept only 128 bytes once
                        break;
                    default:
                        dataLength = 1024;
                        break;
                }
                // One buffer is reused for every chunk and is always sent at its full length.
                var data = new byte[dataLength];
                while (addr < configuration.Length)
                {
                    // Gives the bytes to copy for this chunk: with 2500 bytes and 1024-byte chunks
                    // the offsets are 0, 1024 and 2048, and the last chunk copies 2500 - 2048 =
                    // 452 bytes.
                    long dataRealLen = addr + dataLength >= configuration.Length ? configuration.Length - addr : dataLength;
                    Array.Copy(configuration, addr, data, 0, dataRealLen);

                    var result = ProcessWrite(dataType, addr, data);
                    if (result == 0xFF) //0xFF - error code of device disconnect
                        throw new DeviceNotConnectedException(Languages.Language.WriteErrorRs232);

                    // Advances by a whole chunk even after a short last one, so in the example
                    // above progress receives 1024, 2048 and then 3072.
                    addr += (uint)dataLength;
                    progress(Convert.ToInt32(addr));
                }
            }
            Debug.Print(">>>>>>>>>>>>>> {2} Write COM: a[0x{0:X8}] s[{1}]", addrFrom, configuration.Length, id);
        }

        public override IDeviceInfo GetDeviceInfo()
        {
            // Reads from address 0 with length 0, and the reply is both unpacked into the struct
            // and indexed directly below.
            byte[] data = ProcessRead(0, 0);

            // ByteArrayToStruct takes the struct boxed as an object by ref, so the result is
            // unboxed back into the field.
            object obj = _deviceParameters;
            data.ByteArrayToStruct(ref obj);
            _deviceParameters = (AppParamsLun9cM2)obj;

            // Byte 126 of the reply becomes the boot version, and when it reads 0xFF the low byte
            // of the application version is used instead.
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
            return info;
        }

        public override void SendResetCommand(DeviceType id)
        {
            // Only the listed device types get the 0x0d command, and for any other type the method
            // does nothing.
            switch (id)
            {
                case DeviceType.LfuU90C:
                case DeviceType.Lfu2:
                case DeviceType.LUN6611:
                case DeviceType.LUN6612:
                case DeviceType.LUN7822:
                case DeviceType.LUN7821:
                case DeviceType.LUN4011V:
                case DeviceType.LUN4012V:
                case DeviceType.LfuUpg:
                    ProcessWrite(0x0d, 0, null);
                    Debug.Print("Rs232_______LanCom__________________SendResetCommand");
                    break;
            }
        }

        public override uint ReadKey()
        {
            throw new NotSupportedException();
        }

        public override string GetIMEI()
        {
            throw new NotSupportedException();
        }

        public override uint GetPasswordInfo(char[] password, DeviceType id)
        {
            throw new NotSupportedException();
        }
    }
}
