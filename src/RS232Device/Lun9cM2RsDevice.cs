/*
 * Talks to the device through the base class's ProcessRead for key, identity and password queries,
 * while reset and IMEI requests throw NotSupportedException. ReadKey and GetPasswordInfo run under
 * _syncObject; GetDeviceInfo calls ProcessRead without taking it.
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
    public class Lun9cM2RsDevice : LunRs232DeviceBase
    {
        private AppParamsLun9cM2 _deviceParameters;

        public override byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType id, TypeConfigEnum typeConfig)
        {
            return null;
        }

        public override void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize,
        DeviceType id, TypeConfigEnum typeConfig)
        {

        }

        public override void SendResetCommand(DeviceType id)
        {
            throw new NotSupportedException();
        }

        public override uint ReadKey()
        {
            lock (_syncObject)
            {
                var data = ProcessRead(0x02, 0);
                // The first four reply bytes form the key, in the host's byte order.
                return BitConverter.ToUInt32(data, 0);
            }
        }

        public override string GetIMEI()
        {
            throw new NotSupportedException();
        }

        public override IDeviceInfo GetDeviceInfo()
        {
            // The reply is decoded into _deviceParameters through an object variable for the ref
            // parameter of ByteArrayToStruct; the boot version is fixed at 1 rather than read from
            // the reply.
            byte[] data = ProcessRead(0, 0);

            object obj = _deviceParameters;
            data.ByteArrayToStruct(ref obj);
            _deviceParameters = (AppParamsLun9cM2)obj;

            var info = new DeviceInfo
            {
                AppConfigurator = _deviceParameters.Overall.CompAppConf,
                AppDeviceId = (DeviceType)_deviceParameters.Overall.AppId,
                AppVersion = _deviceParameters.Overall.AppVer.ToString(),
                BootParameters = new DeviceHeader
                {
                    BootId = _deviceParameters.Overall.BootId,
                    BootVersion = 1,
                    ParAppBoot = _deviceParameters.Overall.CompAppBoot,
                    DeviceId = _deviceParameters.Overall.AppId
                }
            };
            return info;
        }

        public override uint GetPasswordInfo(char[] password, DeviceType id)
        {
            lock (_syncObject)
            {
                Debug.Print(">>>+++ GetPasswordInfo()");
                // A read with command 0 is made and its reply discarded. The result is 1 whatever
                // the password, and a failing read throws from here unchanged.
                ProcessRead(0x00, 0);
                return 1;
            }
        }

    }
}
