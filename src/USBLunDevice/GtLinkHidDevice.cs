/*
 * Drives a HID device through fixed-size reports: every exchange writes one report with
 * _ProcessWriteToHid and then takes the reply from _ProcessReadFromHid. Small 6-byte reports carry
 * a report id, a 4-byte address and a command byte, and big 37-byte reports carry the id, the
 * address and 32 data bytes. Read and Write split a range into 32-byte chunks, and Write erases
 * each flash page before its first chunk. GetDeviceInfo reads an info reply, rewrites some id
 * bytes and decodes it through FillDeviceParametersFromArray and FillDeviceInfoFromParameters.
 * Read, Write, reset, IMEI, device-info and key calls lock _syncObject, while the clear-journal,
 * password and address commands do not.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

using NorbeRex.CommonLib;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Exceptions;
using NorbeRex.SharedResources.Interfaces;
using Languages;

namespace usbdevice
{
    public class GtLinkHidDevice : LunHidDeviceBase
    {
        #region Definitions
        /// <summary>
        /// Report ids are written to or compared with byte 0; Read accepts a data reply only when
        /// byte 0 equals ReportFromDeviceBig.
        /// </summary>
        const byte ReportToDeviceSmall = 0x01; // Output
        const byte ReportFromDeviceSmall = 0x02; // Input
        const byte ReportToDeviceBig = 0x03; // Output
        const byte ReportFromDeviceBig = 0x04; // Input

        /// <summary>
        /// Command codes go into byte 5 of a small report; ErrDevice is instead compared with byte
        /// 5 of the reset reply.
        /// </summary>
        private const byte READ_LONG = 0x02;
        private const byte EraseFlash = 0x01;
        const byte ResetDevice = 0x00;
        const byte GetInfo = 0x05;
        const byte GetKey = 0x07;
        const byte SetPassword = 0x08;
        const byte ReadIMEI = 0x09;
        const byte EraseJournal = 0x0a;
        const byte ReadJournal = 0x0b;
        const byte ErrDevice = 0x0c;
        const byte WriteAdrAm11 = 0x0d;

        /// <summary>
        /// Report lengths include the id byte. A small report is id + 4 address bytes + 1 command
        /// byte = 6, and a big one is id + 4 address bytes + HIDDataLength (32) data bytes = 37, so
        /// data always starts at index 5.
        /// </summary>
        const int ReportSmallSize = 6;
        const int ReportBigSize = 37;
        const int HIDDataLength = 32;
        #endregion


        /// <summary>
        /// Builds an outgoing report filled with 0xff, with reportID at index 0 and addr at indices
        /// 1–4 in BitConverter's machine byte order. For example, addr 0x1234 on a little-endian
        /// machine gives 01 34 12 00 00 FF for a small report. Callers then set byte 5 or copy data
        /// from byte 5, and every byte they leave alone stays 0xff.
        /// </summary>
        private byte[] InitBuffer(int addr, byte reportID, byte reportSize)
        {
            var buffer = Enumerable.Repeat((byte)0xff, reportSize).ToArray();
            buffer[0] = reportID;
            BitConverter.GetBytes(addr).CopyTo(buffer, 1);
            return buffer;
        }
        /// <summary>
        /// Sends GetInfo with address 5 and returns the raw reply. It takes no lock itself;
        /// GetDeviceInfo calls it while holding _syncObject.
        /// </summary>
        protected override byte[] ReadDeviceInfo()
        {
            var hidCommand = InitBuffer(5, ReportToDeviceSmall, ReportSmallSize);
            hidCommand[5] = GetInfo;
            _ProcessWriteToHid(hidCommand);
            return _ProcessReadFromHid();
         }

        /// <summary>
        /// Reads configurationLength bytes starting at device address addrFrom, one 32-byte request
        /// per step. It uses ReadJournalRec for Registration configurations and ReadLong for every
        /// other type.
        /// </summary>
        public override byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType id, TypeConfigEnum typeConfig)
        {

            lock (_syncObject)
            {
                // currentAddr is an absolute device address, and currentAddr - addrFrom is the
                // offset into resultBuffer. With configurationLength 0 the loop never runs and an
                // empty array is returned.
                var currentAddr = addrFrom;
                var resultBuffer = new byte[configurationLength];

                while (currentAddr < (configurationLength + addrFrom))
                {
                    // The last chunk is trimmed to what remains; for example, addrFrom 0 and
                    // length 70 give chunks of 32, 32 and 6 bytes.
                    var dataChunkSize = currentAddr + HIDDataLength < (configurationLength + addrFrom)
                                            ? HIDDataLength
                                            : (configurationLength + addrFrom) - currentAddr;
                    var answer = typeConfig != TypeConfigEnum.Registration ? ReadLong(currentAddr) : ReadJournalRec(currentAddr);
                    // A reply counts only if byte 0 is the big-report id, and its payload starts
                    // at index 5, after the id and the 4 address bytes. Any other id aborts the
                    // whole read with an exception naming the address.
                    if (ReportFromDeviceBig == answer[0])
                        Array.Copy(answer, 5, resultBuffer, currentAddr - addrFrom, dataChunkSize);
                    else
                        throw new DeviceNotConnectedException(String.Format(Language.CantReadAddress, currentAddr));

                    // The address always advances by a full 32, even after a short last chunk, so
                    // progress can exceed configurationLength: for length 70 it reports 32, 64 and
                    // then 96.
                    currentAddr += HIDDataLength;
                    progress(currentAddr - addrFrom);

                }

                return resultBuffer;
            }
        }


        /// <summary>
        /// Uses the same request shape as ReadLong but with the ReadJournal command. The reply is
        /// returned unchecked and validated by Read.
        /// </summary>
        private byte[] ReadJournalRec(int currentAddr)
        {

            var hidCommand = InitBuffer(currentAddr, ReportToDeviceSmall, ReportSmallSize);
            hidCommand[5] = ReadJournal;
            _ProcessWriteToHid(hidCommand);
            return _ProcessReadFromHid();
        }

        /// <summary>
        /// typeConfig is ignored, so every configuration type goes through the same paged
        /// erase-and-write path.
        /// </summary>
        public override void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize, DeviceType id, TypeConfigEnum typeConfig)
        {
            Write(addrFrom, configuration, progress, flashPageSize, id);
        }

        /// <summary>
        /// Sends ResetDevice and treats 0 in byte 5 of the reply as success. If byte 5 is
        /// ErrDevice, byte 1 chooses the message (1 for a configuration CRC error, 2 for a keys CRC
        /// error), and any other byte 1 value returns without an exception. Any other nonzero byte
        /// 5 throws with that code in hex.
        /// </summary>
        public override void SendResetCommand(DeviceType id)
        {

            lock (_syncObject)
            {
                var hidCommand = InitBuffer(0x5, ReportToDeviceSmall, ReportSmallSize);
                hidCommand[5] = ResetDevice;

                _ProcessWriteToHid(hidCommand);

                var hidAnswer = _ProcessReadFromHid();

                if (hidAnswer[5] != 0)
                {
                    if (hidAnswer[5] == ErrDevice)
                    {
                        switch (hidAnswer[1])
                        {
                            case 1:
                                throw new DeviceNotConnectedException("CRC error of configuration!");
                            case 2:
                                throw new DeviceNotConnectedException("CRC error of  keys!");
                        }
                    }
                    else throw new DeviceNotConnectedException(string.Format("error of reset{0}", hidAnswer[5].ToString("X")));
                    
                }
            }
            // Debug.Print is conditional on DEBUG, so this trace exists only in debug builds.
            System.Diagnostics.Debug.Print("Usb_________________________SendResetCommand");
        }


        /// <summary>
        /// Sends EraseJournal outside _syncObject and reports success whenever a reply object comes
        /// back; the reply contents are not examined.
        /// </summary>
        public override bool SendClearJournalCommand()
        {
            var hidCommand = InitBuffer(0x05, ReportToDeviceSmall, ReportSmallSize);
            hidCommand[5] = EraseJournal;

            _ProcessWriteToHid(hidCommand);

            var hidAnswer = _ProcessReadFromHid();

            return hidAnswer != null;
        }

        /// <summary>
        /// The IMEI is taken as 15 bytes from index 1 of the reply and decoded as UTF-8, so the
        /// reply must hold at least 16 bytes or GetString throws.
        /// </summary>
        public override string GetIMEI()
        {
            lock (_syncObject)
            {
                var hidCommand = InitBuffer(0x05, ReportToDeviceSmall, ReportSmallSize);
                hidCommand[5] = ReadIMEI;

                _ProcessWriteToHid(hidCommand);

                var hidAnswer = _ProcessReadFromHid();

                return Encoding.UTF8.GetString(hidAnswer, 1, 15);
            }
        }

        /// <summary>
        /// Requests the 32 bytes at currentAddr with the READ_LONG command and returns the reply
        /// for Read to check.
        /// </summary>
        private byte[] ReadLong(int currentAddr)
        {
            var hidCommand = InitBuffer(currentAddr, ReportToDeviceSmall, ReportSmallSize);
            hidCommand[5] = READ_LONG;

            _ProcessWriteToHid(hidCommand);
            return _ProcessReadFromHid();
        }

        /// <summary>
        /// Sends one big report with up to 32 data bytes for address addrFrom and checks the
        /// acknowledgement.
        /// </summary>
        private void WriteLong(int addrFrom, byte[] data)
        {

            // The report is built before the length check, but nothing is sent until after it;
            // data longer than HIDDataLength throws ArgumentException.
            var hidCommand = InitBuffer(addrFrom, ReportToDeviceBig, ReportBigSize);

            if (data.Length > HIDDataLength)
                throw new ArgumentException(String.Format(Language.LengthDataRecordCannotExceed, HIDDataLength));

            // A shorter final chunk leaves the tail of the payload at InitBuffer's 0xff fill.
            data.CopyTo(hidCommand, 5);

            _ProcessWriteToHid(hidCommand);
            var hidAnswer = _ProcessReadFromHid();

            // Byte 5 of the reply must be 0x04; any other value throws with that value in hex.
            if (hidAnswer[5] != 0x04)
                throw new DeviceNotConnectedException(String.Format(Language.WriteError, hidAnswer[5].ToString("X")));

        }

        /// <summary>
        /// Erases the flash page at addr. As in WriteLong, only 0x04 in reply byte 5 counts as
        /// success.
        /// </summary>
        private void ErasePage(int addr)
        {
            var hidCommand = InitBuffer(addr, ReportToDeviceSmall, ReportSmallSize);
            hidCommand[5] = EraseFlash;

            _ProcessWriteToHid(hidCommand);

            var hidAnswer = _ProcessReadFromHid();

            if (hidAnswer[5] != 0x04)
                throw new DeviceNotConnectedException(String.Format(Language.EraseFailure, hidAnswer[5].ToString("X")));
        }

        /// <summary>
        /// Writes configuration from addrFrom onward in 32-byte chunks and erases each page the
        /// first time a chunk falls into it. Page numbers come from the offset, not the absolute
        /// address, and erase addresses are addrFrom plus whole pages.
        /// </summary>
        private void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize, DeviceType id)
        {
            lock (_syncObject)
            {
                // currentAddr is an offset into configuration here, unlike in Read, where it is
                // absolute. CurrentPage starts at -1 so the first chunk always erases page 0. A
                // flashPageSize of 0 makes the division throw DivideByZeroException, and an empty
                // configuration sends nothing.
                var currentAddr = 0;
                var CurrentPage = -1;
                Debug.Print("[{0:X}][{1:d}]", addrFrom, flashPageSize);
                while (currentAddr < configuration.Length)
                {
                    // With flashPageSize 128 and 300 bytes, offsets 0, 128 and 256 trigger erases
                    // at addrFrom, addrFrom+128 and addrFrom+256, and the ten chunks end with 12
                    // bytes at offset 288.
                    if (currentAddr / flashPageSize > CurrentPage)
                    {
                        CurrentPage = currentAddr / flashPageSize;
                        ErasePage(addrFrom + CurrentPage * flashPageSize);
                    }

                    var dataChunkSize = 0;
                    if (currentAddr + HIDDataLength < configuration.Length)
                    {
                        dataChunkSize = HIDDataLength;
                    }
                    else
                    {
                        dataChunkSize = configuration.Length - currentAddr;
                    }

                    var dataChunk = new byte[dataChunkSize];
                    Array.Copy(configuration, currentAddr, dataChunk, 0, dataChunkSize);

                    WriteLong(currentAddr + addrFrom, dataChunk);

                    // progress receives the offset after each chunk, rounded up to a multiple of
                    // 32, so with 300 bytes the final call reports 320.
                    currentAddr += HIDDataLength;
                    progress(currentAddr);
                }
                System.Diagnostics.Debug.Print("Usb_________________________Write[{0:X}]", addrFrom);
            }
        }

        /// <summary>
        /// Copies fields from the decoded DeviceParameters into a new DeviceInfo. AppId feeds both
        /// AppDeviceId (cast to DeviceType) and BootParameters.DeviceId.
        /// </summary>
        static DeviceInfo FillDeviceInfoFromParameters(DeviceParameters deviceParameters)
        {
            var deviceInfo = new DeviceInfo
            {
                AppConfigurator = deviceParameters.AppConfiguratorCompatibility,
                AppDeviceId = (DeviceType)deviceParameters.AppId,
                AppVersion = deviceParameters.AppVersion.ToString(),
                BootParameters = new DeviceHeader
                {
                    BootId = deviceParameters.BootId,
                    BootVersion = deviceParameters.BootVersion,
                    ParAppBoot = deviceParameters.BootAppCompatibility,
                    DeviceId = deviceParameters.AppId
                },

            };

            return deviceInfo;
        }

        public override IDeviceInfo GetDeviceInfo()
        {
            lock (_syncObject)
            {
                var deviceBytes = ReadDeviceInfo();
                byte realAppId = 0;
                byte realBootId = 0;

                // When byte 1 is 0xbc or 0xc0, the received bytes 1 and 7 are kept as RealBootId
                // and RealAppId and then replaced before decoding. Byte 1 becomes 0xaa or 0xa5,
                // and byte 7 becomes that same value if the two received ids were equal, else 0xab
                // or 0xa6. For any other byte 1, both real ids stay 0.
                if (deviceBytes[1] == 0xbc)
                {
                    realBootId = deviceBytes[1];
                    realAppId = deviceBytes[7];
                    deviceBytes[1] = 0xaa;
                    deviceBytes[7] = realBootId == realAppId ? (byte)0xaa : (byte)0xab;
                }
                else if (deviceBytes[1] == 0xc0)
                {
                    realBootId = deviceBytes[1];
                    realAppId = deviceBytes[7];
                    deviceBytes[1] = 0xa5;
                    deviceBytes[7] = realBootId == realAppId ? (byte)0xa5 : (byte)0xa6;
                }


                // Byte 35 must be read before FillDeviceParametersFromArray, which shifts
                // deviceBytes left by one in place.
                var pcnLock = deviceBytes[35];
                var deviceParameters = FillDeviceParametersFromArray(deviceBytes);
                var deviceInfo = FillDeviceInfoFromParameters(deviceParameters);
                deviceInfo.PcnLock = pcnLock;
                // This read happens after that shift, so index 36 holds the byte received at index
                // 37, unless 36 was the last index, which the shift leaves as it was.
                deviceInfo.Locked = deviceBytes[36];
                deviceInfo.RealAppId = (DeviceType)realAppId;
                deviceInfo.RealBootId = (DeviceType)realBootId;
                return deviceInfo;
            }
        }
        /// <summary>
        /// Установка пароля.
        /// </summary>
        /// <param name="password">пароль</param>
        public override UInt32 GetPasswordInfo(char[] password, DeviceType id)
        {
            // Unlike InitBuffer output, this buffer starts zeroed: byte 0 is the id, byte 5 is
            // SetPassword, and the ASCII password bytes are copied from index 1. It takes no lock
            // and returns reply bytes 1–4 as a UInt32 in machine byte order.
            var buf = new byte[ReportSmallSize];
            buf[0] = ReportToDeviceSmall;
            buf[5] = SetPassword;
            var passwordBuf = Encoding.ASCII.GetBytes(password);
            Array.Copy(passwordBuf, 0, buf, 1, passwordBuf.Length);
            _ProcessWriteToHid(buf);
            var result = _ProcessReadFromHid();
            return BitConverter.ToUInt32(result, 1);
        }

        /// <summary>
        /// Считывает регистр состояния прибора.
        /// </summary>
        public override UInt32 ReadKey()
        {
            lock (_syncObject)
            {

                // Sends GetKey with address 0 under the lock and returns reply bytes 1–4 as a
                // UInt32 in machine byte order.
                var buf = InitBuffer(0x0, ReportToDeviceSmall, ReportSmallSize);
                buf[5] = GetKey;

                _ProcessWriteToHid(buf);

                var result = _ProcessReadFromHid();

                return BitConverter.ToUInt32(result, 1);
            }
        }


        /// <summary>
        /// Запись адреса в контроллер
        /// Только для АвтоМетр11 1.1
        /// </summary>
        public override UInt32 WriteAddrAm11(Int32 addr)
        {
            // Only the low byte of addr is sent, in byte 1; for example, addr 300 sends 44. The
            // rest of the buffer stays zero, and this call takes no lock.
            var hidCommand = new byte[ReportSmallSize];
            hidCommand[0] = ReportToDeviceSmall;
            hidCommand[1] = (byte)addr;
            hidCommand[5] = WriteAdrAm11;
            _ProcessWriteToHid(hidCommand);
            Debug.Print("юююююююююююююююююююююююююю");
            var result = _ProcessReadFromHid();
            System.Diagnostics.Debug.Print("addr[{0}]", addr);
            // Returns reply bytes 1–4 as a UInt32 in machine byte order.
            return BitConverter.ToUInt32(result, 1);
        }

        /// <summary>
        /// This override is empty, so calling GetZone has no effect here.
        /// </summary>
        protected override void GetZone()
        {
        }
        protected override DeviceParameters FillDeviceParametersFromArray(byte[] @params)
        {
            Array.Copy(@params, 1, @params, 0, @params.Length - 1);
            var parameters = new DeviceParameters();
            object obj = parameters;
            @params.ByteArrayToStruct(ref obj);
            parameters = (DeviceParameters)obj;
            return parameters;
        }

    }
}
