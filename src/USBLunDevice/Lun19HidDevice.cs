/*
 * Exchanges fixed-layout HID reports with a device: InitBuffer builds each request as report type,
 * payload size and command byte, optionally followed by a start address, and the base class's
 * _ProcessWriteToHid/_ProcessReadFromHid pair carries it out. AnalyzeResponce turns any response
 * whose byte 2 is the error command into a DeviceNotConnectedException, using byte 3 as the error
 * code. Read and Write move configuration, user passwords, the journal or firmware in 128-byte
 * pages, each preceded by a first command that lets the device reject the operation; for writes
 * that command also carries the total length and CRC32. Reset, journal clearing, IMEI and key
 * reads hold _syncObject, while the page transfers, GetDeviceInfo and GetPasswordInfo do not lock.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Languages;
using NorbeRex.CommonLib;
using NorbeRex.CommonLib.Utils;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Exceptions;
using NorbeRex.SharedResources.Extensions;
using NorbeRex.SharedResources.Interfaces;
using usbdevice.Model.Enums;

#endregion

namespace usbdevice
{
    /// <summary>
    /// Kласс для обработки устройств с PID 0x5771
    /// </summary>
    public class Lun19HidDevice : LunHidDeviceBase
    {
        #region Commands

        /// <summary>
        /// Command bytes as they appear at index 2 of a buffer; a response with ExecuteError there
        /// is a failure report whose error code sits in byte 3.
        /// </summary>
        private const int GetParams = 0x01;
        private const int GetPassword = 0x02;
        private const int SetTime = 0x03;
        private const int ReadConfig = 0x04;
        private const int ReadUsersPass = 0x05;
        private const int WriteConfig = 0x06;
        private const int WriteUsersPass = 0x07;
        private const int WriteFirmware = 0x08;
        private const int ReadEventsJournal = 0x09;
        private const int ExecuteError = 0x0a;
        private const int Reset = 0x0b;
        private const int EraseJournal = 0x0d;

        #endregion

        /// <summary>
        /// Maps the error code from response byte 3 to a localized message; a code missing here
        /// leaves the exception message null.
        /// </summary>
        private static readonly Dictionary<ErrorCodeEnum, string> errorMessageDictionary =
            new Dictionary<ErrorCodeEnum, string>()
            {
               {ErrorCodeEnum.SYSTEM_ARMED, Language.SystemArmed },
               {ErrorCodeEnum.UNKNOWN_ADDRESS, Language.UnknownAddress},
               {ErrorCodeEnum.UNKNOWN_COMMAND, Language.UnknownCommand},
               {ErrorCodeEnum.UNKNOWN_PARAMS, Language.UnknownParams},
               {ErrorCodeEnum.CRC_NOT_VALID,  Language.CRCNotValid },
               {ErrorCodeEnum.FILESYSTEM_ERROR, Language.FileSystemError},
               {ErrorCodeEnum.ACCES_DENIED, Language.AccessDenied}
            };


        /// <summary>
        /// Payload size written to buffer[1] for each command; the whole buffer is two bytes
        /// longer. Size 5 leaves room for the command plus a four-byte address, and 0x0d adds room
        /// for a length and a CRC. A command absent here gets size 0 through TryGetValue.
        /// </summary>
        private static readonly Dictionary<CommandEnum, int> ReportSizeByCommanDictionary =
            new Dictionary<CommandEnum, int>()
            {
                {CommandEnum.GetParam, 0x01},
                {CommandEnum.CheckPassword, 0x09},
                {CommandEnum.SetTime, 0x09},//9
                {CommandEnum.ReadConfig, 0x05},//0x05
                {CommandEnum.ReadUsers, 0x05 },//0x05
                {CommandEnum.WriteConfigFirstCommand, 0x0d },
                {CommandEnum.WriteUsersFirstCommand, 0x0d },
                {CommandEnum.WriteFirmwareFirstCommand, 0x0d },
                {CommandEnum.ReadJournal, 0x05},
                {CommandEnum.DeviceReset, 0x01},
                {CommandEnum.ClearJournal, 0x01},
                {CommandEnum.ReadKey, 0x01},
                {CommandEnum.GetIMEI, 0x01}
            };

        private const byte ReportIn = 1;
        private const byte ReportOut = 2;

        /// <summary>
        /// Chunk size for paged transfers; page data always starts at offset 7, after type, size,
        /// command and address.
        /// </summary>
        private const int FlasPageSize = 128;

        /// <summary>
        /// Заполняем буфер
        /// </summary>
        /// <param name="reportSize"></param>
        /// <param name="command"></param>
        /// <param name="reportType"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        private byte[] InitBuffer(byte reportSize, byte command, byte reportType, int address = -1)
        {
            // Filled with 0xFF so unused bytes read as 0xFF. For reportSize 5 the buffer is 7
            // bytes: type, 5, command, then four address bytes.
            var result = Enumerable.Repeat((byte)0xff, reportSize + 2).ToArray();
            result[0] = reportType;
            result[1] = reportSize;
            result[2] = command;
            // -1 means no address, so bytes 3 onward stay 0xFF.
            if (address == -1)
                return result;
            // Writes the address in little-endian order starting at index 3.
            address.ConvertIntToLittleEndianByteArray(result, 3);
            return result;
        }

        protected override byte[] ReadDeviceInfo()
        {
            // Payload size 1 carries only the command byte; the raw response is returned without
            // an error check.
            var data = InitBuffer(1, GetParams, ReportIn);
            _ProcessWriteToHid(data);
            data = _ProcessReadFromHid();
            Debug.Print("&&&&&&&&&&&&&&&&& ReadDeviceInfo_Lun19[{0}]", data.Length);
            return data;
        }

        /// <summary>
        /// Перезагрузка устройства
        /// </summary>
        /// <param name="id"></param>
        public override void SendResetCommand(DeviceType id)
        {
            // Goes through ExecCommandByTypeCommand, so an error answer from the device throws
            // instead of returning.
            ExecCommandByTypeCommand(CommandEnum.DeviceReset);
        }

        /// <summary>
        /// Locked send/receive of a single command; the response is used only to detect an error
        /// report.
        /// </summary>
        private void ExecCommandByTypeCommand(CommandEnum deviceCommand)
        {
            lock (_syncObject)
            {
                byte[] sendData = InitBufferByCommand(deviceCommand);
                byte[] response = Read(sendData);
                AnalyzeResponce(response);
            }
        }

        /// <summary>
        /// Отправить команду на очистку журнала
        /// </summary>
        /// <returns></returns>
        public override bool SendClearJournalCommand()
        {
            lock (_syncObject)
            {
                byte[] sendData = InitBufferByCommand(CommandEnum.ClearJournal);
                return AnalyzeResponceClearCommand(Read(sendData));
            }
        }

        /// <summary>
        /// Чтение IMEI
        /// </summary>
        /// <returns></returns>
        public override string GetIMEI()
        {
            lock (_syncObject)
            {
                byte[] dataToWrite = InitBufferByCommand(CommandEnum.GetIMEI);
                _ProcessWriteToHid(dataToWrite);
                var result = _ProcessReadFromHid();
                // Takes 15 bytes from offset 7, where data starts in responses, as the IMEI text;
                // the response is not error-checked.
                return Encoding.UTF8.GetString(result, 7, 15);
            }
        }

        /// <summary>
        /// Validation of clearJournal Responce
        /// if response b[7] == 1 - success
        /// </summary>
        /// <param name="bytes">response</param>
        /// <returns>success</returns>
        private bool AnalyzeResponceClearCommand(byte[] bytes)
        {
            // Success needs both the erase command echoed in byte 2 and status 1 in byte 7; an
            // error response returns false rather than throwing.
            return bytes[2] == EraseJournal && bytes[7] == 0x01;
        }

        /// <summary>
        ///  Чтение
        /// </summary>
        /// <param name="addrFrom"></param>
        /// <param name="configurationLength"></param>
        /// <param name="progress"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public override byte[] Read(int addrFrom, int configurationLength, Action<int> progress, DeviceType ID, TypeConfigEnum typeConfig)
        {
            CommandEnum command;
            // Firmware and any other type are rejected here, since reading is only defined for
            // these three areas.
            switch (typeConfig)
            {
                case TypeConfigEnum.Configuration:
                    command = CommandEnum.ReadConfig;
                    break;
                case TypeConfigEnum.Passwords:
                    command = CommandEnum.ReadUsers;
                    break;
                case TypeConfigEnum.Journal:
                    command = CommandEnum.ReadJournal;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("typeConfig");
            }
            //Если запрашиваем журнал, то не нужно заранее чекать - он может быть пустой
            if (command != CommandEnum.ReadJournal)
            {
                //Первая операция - проверки доступа и размера чтения
                var sendData = InitBufferByCommand(command);
                // For configuration the device supplies the real size in response bytes 7–10,
                // replacing the caller's configurationLength; the command is then sent again so
                // that the second answer is checked for errors.
                if (command == CommandEnum.ReadConfig)
                    configurationLength = BitConverter.ToInt32(Read(sendData), 7);
                //Проверки ошибок
                var result = Read(sendData);
                AnalyzeResponce(result);
            }

            // Pre-filled with 0xFF so pages skipped after an early stop keep 0xFF.
            byte[] config = Enumerable.Repeat((byte)0xff, configurationLength).ToArray(); //место для чтения 
            int start = addrFrom; // с какого адреса
            int end = configurationLength + addrFrom; // по какой адрес
            Debug.Print("SSSSSSSSSSSSSS Config size conf[{0}][{1}]", configurationLength, command);
            while (start < end)
            {
                int currentSizeToAsk; //запрашиваемый объем данных
                // Picks the chunk size. Example: addrFrom 0, length 300 gives chunks 128, 128 and
                // finally 44 at start 256.
                if (start + FlasPageSize < end)
                    currentSizeToAsk = FlasPageSize;
                else
                    //Это конец
                    currentSizeToAsk = end - start;
                //Формируем буфер
                int sizeFromDict = 0;
                // Page requests reuse the command's table size (command plus address), with the
                // absolute address start.
                ReportSizeByCommanDictionary.TryGetValue(command, out sizeFromDict);
                var sendData = InitBuffer((byte)sizeFromDict, (byte)command, ReportIn, start);
                _ProcessWriteToHid(sendData);
                var answer = _ProcessReadFromHid();
                //Анализ ответа - проверка номера номера пакета и прочее
                AnalyzeResponce(answer);

                //Читаем ответ
                byte[] sourceArray = new byte[currentSizeToAsk];
                // The page payload sits at offset 7 of the answer.
                Array.Copy(answer, 7, sourceArray, 0, currentSizeToAsk);
                // For configuration and journal an all-0xFF page counts as the end of the data, so
                // the loop stops and the rest of config stays 0xFF. Passwords are always read in
                // full.
                if (typeConfig != TypeConfigEnum.Passwords &&
                    sourceArray.SequenceEqual(Enumerable.Repeat((byte)0xFF, currentSizeToAsk).ToArray()))
                {
                    //Конец - записано FF
                    start = end; //кончилась конфигурация!!! Поскольку читаем всегда кратным страницам - могут 
                    // быть задействованные поля неопределяемого типа flag - проверим на нулевое начало. т.к. по
                    // начальным параметрам не видно - что файл закончился.
                }
                else
                {
                    //Запрашиваемый регион не FF - заполняем
                    Array.Copy(answer, 7, config, start - addrFrom, currentSizeToAsk);
                    // Always advances a full page, so after a short last chunk start passes end
                    // and the loop ends.
                    start += FlasPageSize;//смещение относительно страницы
                }
                // Reports bytes covered relative to addrFrom, in page steps. For length 300 that
                // is 128, 256, 384, so the last value can exceed the length; after an early stop
                // it equals the length.
                progress(start - addrFrom);
            }
            return config;
        }

        /// <summary>
        /// Запись
        /// </summary>
        /// <param name="addrFrom"></param>
        /// <param name="configuration"></param>
        /// <param name="progress"></param>
        /// <param name="flashPageSize"></param>
        /// <param name="ID"></param>
        /// <param name="typeConfig"></param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public override void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize, DeviceType ID, TypeConfigEnum typeConfig)
        {
            CommandEnum command;
            // Only configuration, passwords and firmware can be written; other types throw before
            // anything is sent.
            switch (typeConfig)
            {
                case TypeConfigEnum.Configuration:
                    command = CommandEnum.WriteConfigFirstCommand;
                    break;
                case TypeConfigEnum.Passwords:
                    command = CommandEnum.WriteUsersFirstCommand;
                    break;
                case TypeConfigEnum.Firmware:
                    command = CommandEnum.WriteFirmwareFirstCommand;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("typeConfig");
            }

            //Буфер для записи - длина в начале
            int start = 0;
            //Первая операция - проверки доступа и размера чтения
            var sendData = InitBufferByCommand(command);
            // The first command carries the total length in bytes 7–10 and the CRC32 of the whole
            // array in bytes 11–14. Its answer must pass AnalyzeResponce before any page is sent.
            configuration.Count().ConvertIntToLittleEndianByteArray(sendData, 0x07);
            Crc32 crc32 = new Crc32();
            uint crc = crc32.fast_crc32(configuration, 0, configuration.Count());
            ((int)crc).ConvertIntToLittleEndianByteArray(sendData, 11);
            var result = Read(sendData);
            AnalyzeResponce(result);
            //Записываем по номерам страниц
            while (start < configuration.Length)
            {
                int currentSizeToAsk; //запрашиваемый объем данных
                // Same split as in Read: full 128-byte pages, then the remainder.
                if (start + FlasPageSize < configuration.Length)
                {
                    currentSizeToAsk = FlasPageSize;//записываем страницами
                }
                else
                {
                    //Это конец
                    currentSizeToAsk = configuration.Length - start;
                }
                // Payload size is chunk plus 5 (command and address). A full page gives 133, a
                // 135-byte buffer, with data at 7..134.
                var sendBuf = InitBuffer((byte)(currentSizeToAsk + 5), (byte)command, ReportIn, start);
                Array.Copy(configuration, start, sendBuf, 0x07, currentSizeToAsk);
                _ProcessWriteToHid(sendBuf);
                // Waits 2 ms after each page write before reading the acknowledgement.
                System.Threading.Thread.Sleep(2);
                var answer = _ProcessReadFromHid();

                AnalyzeResponce(answer);
                start += FlasPageSize;
                // Reports the offset rounded up to whole pages. A 300-byte array reports 128, 256,
                // 384.
                progress(start);
            }
            Debug.Print(">>>>>>>>>>>>> Lun19 Write while end <<<<<<<<<<<<<<<<<");
        }

        /// <summary>
        /// Space-separated uppercase hex, for example {0x0A, 0xFF} becomes "0A FF"; used for debug
        /// output on the error path.
        /// </summary>
        private static string ByteArrayToHexString(byte[] writeBuf)
        {
            var hex = "";
            foreach (var num in writeBuf)
            {
                if (hex.Length > 0)
                    hex += " ";
                hex = hex + num.ToString("X2");
            }
            return hex;
        }

        /// <summary>
        /// Записать и прочитать массив и копировать буфер
        /// </summary>
        /// <param name="buf"></param>
        /// <returns></returns>
        private byte[] Read(byte[] buf)
        {
            _ProcessWriteToHid(buf);
            return _ProcessReadFromHid();
        }

        /// <summary>
        /// Заполняем буфер для команды
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private byte[] InitBufferByCommand(CommandEnum command)
        {
            // The CommandEnum value itself becomes the command byte; an unknown command gets size
            // 0.
            int sizeFromDict = 0;
            ReportSizeByCommanDictionary.TryGetValue(command, out sizeFromDict);
            return InitBuffer((byte)sizeFromDict, (byte)command, ReportIn);
        }

        /// <summary>
        /// Отлавливаем ошибки
        /// </summary>
        /// <param name="response"></param>
        private void AnalyzeResponce(byte[] response)
        {
            // Anything other than ExecuteError in byte 2 passes without checks.
            if (response[2] != ExecuteError)
                return;
            string msg;
            var b = ByteArrayToHexString(response);
            Debug.Print("Analyze Error bytes {0}", b);
            // An unmapped code leaves msg null. Every error, whatever its code, is thrown as
            // DeviceNotConnectedException.
            errorMessageDictionary.TryGetValue((ErrorCodeEnum)response[3], out msg);
            throw new DeviceNotConnectedException(msg);


        }

        /// <summary>
        /// Overload without typeConfig; its body is empty, so calling it sends nothing.
        /// </summary>
        public void Write(int addrFrom, byte[] configuration, Action<int> progress, int flashPageSize, DeviceType id)
        {
        }


        public override IDeviceInfo GetDeviceInfo()
        {
            var sendData = InitBufferByCommand(CommandEnum.GetParam);
            var result = Read(sendData);
            //Проверки ошибок
            AnalyzeResponce(result);
            // Static config size from bytes 12–15; it is only printed.
            uint deviceStaticConfigSize = BitConverter.ToUInt32(result, 12); //DEVICE STATIC CONFIG SIZE
            Debug.Print("SSSSSSSSSSSSSS Config size device[{0}]", deviceStaticConfigSize);
            // Response layout: byte 7 device type, bytes 8 and 9 form the version "major.minor",
            // byte 11 configurator.
            var dev = new DeviceInfo
            {

                AppConfigurator = result[11],
                AppDeviceId = (DeviceType)result[7],
                AppVersion = result[8] + "." + result[9],
            };

            // Inverted: byte 10 equal to 1 gives Locked 0, any other value gives 1.
            dev.Locked = Convert.ToByte(result[10] == 1 ? 0 : 1);
            return dev;
        }

        public override uint GetPasswordInfo(char[] password, DeviceType ID)
        {
            //Длина массива символов пароля должна быть 8 символов (по стандарту с привет.файлом)
            var sendData = InitBufferByCommand(CommandEnum.CheckPassword);
            //Перегоняем char в byte
            byte[] enc = Encoding.ASCII.GetBytes(password);
            // ASCII bytes of the password go into the payload from byte 7; characters outside
            // ASCII become '?'.
            Array.Copy(enc, 0, sendData, 7, enc.Length);
            _ProcessWriteToHid(sendData);
            var result = _ProcessReadFromHid();
            //Проверки ошибок
            AnalyzeResponce(result);
            // Byte 7 of the checked response is returned as the password result.
            return result[7];
        }

        public override uint ReadKey()
        {
            lock (_syncObject)
            {
                var sendData = InitBufferByCommand(CommandEnum.ReadKey);
                _ProcessWriteToHid(sendData);
                var answer = _ProcessReadFromHid();
                // The key is taken from bytes 3–6, not from offset 7 like other data replies, and
                // the answer is not error-checked.
                return BitConverter.ToUInt32(answer, 3);
            }
        }

        public override uint WriteAddrAm11(int addr)
        {
            throw new NotImplementedException();
        }

        protected override void GetZone()
        {
            throw new NotImplementedException();
        }

        protected override DeviceParameters FillDeviceParametersFromArray(byte[] @params)
        {
            throw new NotImplementedException();
        }
    }
}
