/*
 * Abstract base for a USB HID device: subclasses supply configuration read and write with progress
 * callbacks, reset, journal clearing, device info, password and key queries, while the base holds
 * the connection state. Initialize stores the read and write delegates, the HID device and the
 * stream. It is the only place the stream is assigned, so the private transfer helpers need it
 * called first.
 */
#region

using System;
using HidSharp;
using NorbeRex.CommonLib;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Exceptions;
using NorbeRex.SharedResources.Interfaces;

#endregion

namespace usbdevice
{
    public abstract class LunHidDeviceBase
    {
        /// <summary>
        /// Assigned only by Initialize; protected so subclasses can use the device directly.
        /// </summary>
        protected HidDevice connectedDev;
        private HidStream stream;
        /// <summary>
        /// Gates both private transfers: while false, each throws DeviceNotConnectedException
        /// before touching the stream.
        /// </summary>
        private bool lastState;//Закрываемые устройства

        /// <summary>
        /// Message comes from the localized language resources when the instance is created.
        /// </summary>
        private readonly string notConnected = Languages.Language.NoConnectionToDevice;
 

        #region vars

        /// <summary>
        /// Set by Initialize and exposed read-only through the properties below.
        /// </summary>
        protected ProcessReadFromHid _processReadFromHid;
        protected ProcessWriteToHid _processWriteToHid;

        #endregion

        #region Делегаты

        public delegate byte[] ProcessReadFromHid();

        public delegate void ProcessWriteToHid(byte[] data);

        #endregion

        #region abstract

        protected abstract byte[] ReadDeviceInfo();

        public abstract byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType id,
            TypeConfigEnum typeConfig);

        public abstract void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize,
            DeviceType id, TypeConfigEnum typeConfig);

        public abstract void SendResetCommand(DeviceType id);

        public abstract Boolean SendClearJournalCommand();

        public abstract string GetIMEI();

        #endregion

        #region virtual

        public abstract IDeviceInfo GetDeviceInfo();

        public abstract uint GetPasswordInfo(char[] password, DeviceType ID);
        public abstract uint ReadKey();
        public abstract uint WriteAddrAm11(int addr);
        protected abstract void GetZone();

        protected abstract DeviceParameters FillDeviceParametersFromArray(byte[] @params);

        #endregion


        public ProcessReadFromHid _ProcessReadFromHid
        {
            get { return _processReadFromHid; }
        }

        public ProcessWriteToHid _ProcessWriteToHid
        {
            get { return _processWriteToHid; }
        }

        /// <summary>
        /// Replaces all four fields without null checks, so a second call discards the earlier
        /// stream and delegates.
        /// </summary>
        public void Initialize(ProcessReadFromHid readFromHid, ProcessWriteToHid writeToHid, HidDevice _connectedDev,
            HidStream strm)
        {
            _processReadFromHid = readFromHid;
            _processWriteToHid = writeToHid;
            connectedDev = _connectedDev;
            stream = strm;
        }



        private void SendDataToHid(byte[] data)
        {
            if (!lastState)
                throw new DeviceNotConnectedException(notConnected);
            stream.Write(data);
        }

        private byte[] ReadDataFromHid()
        {
            if (!lastState)
            {
                throw new DeviceNotConnectedException(notConnected);
            }

            // FS устройств - читаем только полный пакет. (привет дрова)
            var data = new byte[37];
            // A 37-byte read that returns fewer than 2 bytes is treated as a lost device;
            // otherwise the whole buffer is returned, and any bytes past the count read stay zero.
            var res = stream.Read(data, 0, data.Length);
            if (res < 2)
                throw new DeviceNotConnectedException(notConnected);
            return data;
        }

        #region statics

        /// <summary>
        /// Static, so one lock object is shared by every instance of every subclass.
        /// </summary>
        public static Object _syncObject = new object();

        #endregion
    }
}
