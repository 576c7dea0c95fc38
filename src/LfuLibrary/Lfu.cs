/*
 * Loads device firmware images from two on-disk formats, validates them and exposes the parsed
 * header values and raw bytes. LoadFromFile picks the format by whether the path contains ".bin":
 * such files go to LoadCompressedFirmware, which reads a text key/value header and, for one device
 * id, CRC-checked application and boot blocks; other files go to LoadLfuFirmware, which parses an
 * XML "firmware" element with positional attributes, hex text and an additive checksum. SaveToFile
 * writes the XML format back, recomputing the checksum the same way the loader verifies it.
 * Failures surface as OpenFirmwareFileException for ".bin" files and as a false return for XML
 * files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Linq;
using Languages;
using NorbeRex.CommonLib.Utils;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;

namespace LfuLibrary
{
    public class LfuFirmware
    {
        private const int PageSize = 128;
        /// <summary>
        /// Key/value pairs from the ".bin" text header; only LoadCompressedFirmware fills it, so it
        /// stays null after an XML load.
        /// </summary>
        private Dictionary<string, string> informalDataDictionary;
        /// <summary>
        /// Path given to the last LoadFromFile call; SaveToFile falls back to it when called with
        /// an empty name.
        /// </summary>
        private string _fileName;
        private DeviceHeader _deviceHeader;
        private int _countBytes;
        private int _countPages;
        private DeviceType _appDeviceId;
        private string _appVersion;
        private byte _appConfigurator;
        /// <summary>
        /// Checksum byte as read from XML, then overwritten by SaveToFile with the value it
        /// computes.
        /// </summary>
        private byte _checkSum;
        private int _baseAddress;
        private byte[] _firmware;

        public Dictionary<string, string> InformalDataDictionary
        {
            get { return informalDataDictionary; }
        }

        public DeviceHeader DeviceHeader
        {
            get { return _deviceHeader; }
        }

        public int CountBytes
        {
            get { return _countBytes; }
            set { _countBytes = value; }
        }

        public int CountPages
        {
            get { return _countPages; }
        }

        public DeviceType AppDeviceId
        {
            get { return _appDeviceId; }
        }

        public string AppVersion
        {
            get { return _appVersion; }
        }

        public byte AppConfigurator
        {
            get { return _appConfigurator; }
        }

        public byte[] Firmware
        {
            get { return _firmware; }
        }

        public int BaseAddress
        {
            get { return _baseAddress; }
        }

        /// <summary>
        /// Reads the whole file at once, sizing the read from FileInfo.Length, which the cast
        /// limits to int range.
        /// </summary>
        private byte[] FileToByteArray(string fileName)
        {
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            BinaryReader binaryReader = new BinaryReader(fs);

            long numBytes = new FileInfo(fileName).Length;
            return binaryReader.ReadBytes((int) numBytes);
        }

        /// <summary>
        /// For ".bin" paths the result is always true, because every error code other than 0 is
        /// turned into an exception; only the XML path can return false.
        /// </summary>
        public bool LoadFromFile(string fileName)
        {
            bool result = true;
            _fileName = fileName;
            if (!fileName.Contains(".bin"))
            {
                result = LoadLfuFirmware(fileName);
            }
            else
            {
                // Return codes: 0 success, 1 unreadable or malformed file, 2 unsupported version.
                switch (LoadCompressedFirmware(fileName))
                {
                    case 1:
                        throw new OpenFirmwareFileException(Language.FileNotOpened);
                    case 2:
                        throw new OpenFirmwareFileException(Language.VersionNotSupported);
                }
            }
            return result;
        }


        private byte LoadCompressedFirmware(string fileName)
        {
            _firmware = FileToByteArray(fileName);
            // The first 252 bytes hold the text header, so a shorter file cannot be parsed.
            if (_firmware.Length < 252)
            {
                return 1;
            }

            // NUL padding is removed so that only the header text is split into CRLF-separated
            // lines.
            string informalTextData = Encoding.Default.GetString(_firmware, 0, 252).Replace("\0", string.Empty);
            informalDataDictionary = new Dictionary<string, string>();
            string[] file = informalTextData.Split(new[] {"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
            
            string deviceIdText;
            string versionText;

            // Because empty entries were already removed by Split, TakeWhile keeps every line.
            foreach (string[] pair in
                file.TakeWhile(pair => !string.IsNullOrEmpty(pair))
                    .Select(pair => pair.Split('=')))
            {
                // A line with no '=' or with more than one '=' rejects the whole file; a repeated
                // key makes Add throw.
                if (pair.Count() == 2)
                {
                    informalDataDictionary.Add(pair[0], pair[1]);
                }
                else
                {
                    return 1;
                }
            }
            
            // The count covers the whole file, header included.
            _countBytes = _firmware.Length;
            informalDataDictionary.TryGetValue("DevID", out deviceIdText);
            if (deviceIdText == null)
            {
                return 1;
            }
            // int.Parse throws on non-numeric text instead of returning an error code.
            _appDeviceId = (DeviceType) int.Parse(deviceIdText);
            _deviceHeader.DeviceId = (int) _appDeviceId;

            // Layout checked here: app length at offset 256, app data from 260, its CRC right
            // after, then boot length, boot data and boot CRC. With lenOfApp = 1000: app data
            // 260..1259, app CRC 1260..1263, boot length 1264..1267, boot data from 1268.
            if (deviceIdText == "123")
            {
                var crc32 = new Crc32();
                byte[] uIntBufSrc = new byte[4];

                //App
                if (_firmware.Length < 260)
                {
                    return 1;
                }
                Array.Copy(_firmware, 256, uIntBufSrc, 0, 4);
                uint lenOfApp = BitConverter.ToUInt32(uIntBufSrc, 0);
                // The long arithmetic keeps a huge length from wrapping; 268 + lenOfApp covers the
                // app data, its CRC and the boot length field that follows.
                if (268L + lenOfApp > _firmware.Length)
                {
                    return 1;
                }
                // The CRC is computed over the app data only and must equal the stored value that
                // follows it.
                uint myCrc = crc32.fast_crc32(_firmware, 260, (int)lenOfApp);
                Array.Copy(_firmware, 260 + lenOfApp, uIntBufSrc, 0, 4);
                uint innerCrcApp = BitConverter.ToUInt32(uIntBufSrc, 0);
                if (innerCrcApp != myCrc)
                {
                    return 1;
                }

                //Boot
                Array.Copy(_firmware, 256 + lenOfApp + 8, uIntBufSrc, 0, 4);
                uint lenOfBoot = BitConverter.ToUInt32(uIntBufSrc, 0);
                // 272 + lenOfApp + lenOfBoot covers the boot data plus its trailing 4-byte CRC.
                if (272L + lenOfApp + lenOfBoot > _firmware.Length)
                {
                    return 1;
                }
                myCrc = crc32.fast_crc32(_firmware, 256 + (int)lenOfApp + 8 + 4, (int)lenOfBoot);
                // 256 + lenOfApp + lenOfBoot + 12 is the first byte after the boot data, where its
                // CRC is stored.
                Array.Copy(_firmware, 256 + lenOfApp + lenOfBoot + 4 + 4 + 4, uIntBufSrc, 0, 4);
                innerCrcApp = BitConverter.ToUInt32(uIntBufSrc, 0);

                if (innerCrcApp != myCrc)
                {
                    return 1;
                }

                informalDataDictionary.TryGetValue("DevVer", out versionText);
                if (versionText == null)
                {
                    return 1;
                }
                // The version is parsed as decimal and compared with 32, so "31" returns 2 and
                // "32" passes.
                if (byte.Parse(versionText) < 0x20)
                {
                    return 2; // ERR VERSION NOT SUPPORTED
                }
                string paramB;
                informalDataDictionary.TryGetValue("CompAppBoot", out paramB);
                if (paramB == null)
                {
                    return 1;
                }
                _deviceHeader.ParAppBoot = int.Parse(paramB);
            }
            else if (deviceIdText == "120")
            {
                string major;
                informalDataDictionary.TryGetValue("MajorVer", out major);
                string minor;
                informalDataDictionary.TryGetValue("MinorVer", out minor);
                // A missing part becomes an empty string, so with only MajorVer = 3 the version is
                // "3.".
                versionText = major + "." + minor;
            }
            else if (deviceIdText == "165" || deviceIdText == "166")
            {
                return 1;
            }
            else
                informalDataDictionary.TryGetValue("VerApp", out versionText);
            // For other device ids a missing VerApp key leaves the version null.
            _appVersion = versionText;
            _baseAddress = 0;
           
            return 0; // NO ERROR
        }

        /// <summary>
        /// Returns true on success and false on any exception, after reporting the message.
        /// </summary>
        private bool LoadLfuFirmware(string fileName)
        {
            XElement firmware = null;
            try
            {
                XDocument lfu = XDocument.Load(fileName);
                firmware = lfu.Element("firmware");
                // Attributes are read by position, not by name, so their order in the file must
                // match the order SaveToFile writes.
                XAttribute[] attributes = firmware.Attributes().ToArray();
                _deviceHeader.Processor = byte.Parse(attributes[0].Value);
                _deviceHeader.DeviceId = byte.Parse(attributes[1].Value);
                _deviceHeader.BootId = byte.Parse(attributes[2].Value);
                _deviceHeader.BootVersion = byte.Parse(attributes[3].Value);
                _deviceHeader.VerSecF = byte.Parse(attributes[4].Value);
                _deviceHeader.Name = attributes[5].Value;
                _deviceHeader.Revision = int.Parse(attributes[6].Value);
                _deviceHeader.Modification = byte.Parse(attributes[7].Value);
                _deviceHeader.KeyId = byte.Parse(attributes[8].Value);
                _deviceHeader.ParAppBoot = byte.Parse(attributes[9].Value);
                _countBytes = int.Parse(attributes[10].Value);
                _countPages = int.Parse(attributes[11].Value);
                _appDeviceId = (DeviceType) int.Parse(attributes[12].Value);
                _appVersion = byte.Parse(attributes[13].Value).ToString();
                _appConfigurator = byte.Parse(attributes[14].Value);
                _checkSum = byte.Parse(attributes[15].Value);
                _baseAddress = int.Parse(attributes[16].Value);


                string strFirmware = firmware.Value;
                // _countBytes is taken from the attribute, so hex text shorter than 2 × CountBytes
                // characters makes Substring throw.
                _firmware = new byte[_countBytes];

                for (int i = 0; i < _countBytes; i++)
                {
                    _firmware[i] = byte.Parse(strFirmware.Substring(i*2, 2), NumberStyles.AllowHexSpecifier);
                }

                // Checksum: the character codes of the first ten attribute values, plus the
                // numeric values of attributes 10 to 14, plus every byte of the hex text.
                int sum = 0;
                for (int i = 0; i < 10; i++)
                {
                    int length = attributes[i].Value.Length;
                    for (int c = 0; c < length; c++)
                        sum += (byte) attributes[i].Value[c];
                }
                int countbytes = int.Parse(attributes[10].Value);
                int countpages = int.Parse(attributes[11].Value);
                int appDeviceIdLfu = int.Parse(attributes[12].Value);
                byte appversion = byte.Parse(attributes[13].Value);
                byte appConfigurator = byte.Parse(attributes[14].Value);
                sum = sum + countbytes + countpages + appDeviceIdLfu + appversion + appConfigurator;

                string value = firmware.Value;
                int valueLength = (firmware.Value).Length/2;
                for (int i = 0; i < valueLength; i++)
                {
                    sum += byte.Parse(value.Substring(i*2, 2), NumberStyles.AllowHexSpecifier);
                }
                // The stored byte must be the negated low byte of the sum; for a sum of 0x1F3
                // (499) it is 0x0D, since 499 + 13 = 512.
                var newcs = ((byte) (0 - sum));
                byte cs = byte.Parse(attributes[15].Value);
                if (cs != newcs)
                {
                    // Writing to a null reference throws, sending control to the catch block,
                    // where a null firmware selects the checksum message.
                    firmware = null;
                    firmware.Value = "111";
                }
                return true;
            }
            catch (Exception ex)
            {
                PlatformID id = Environment.OSVersion.Platform;
                // The message box appears only on Windows platforms; elsewhere the error is only
                // written to debug output.
                switch (id)
                {
                    case PlatformID.Win32S:
                    case PlatformID.Win32Windows:
                    case PlatformID.Win32NT:
                    case PlatformID.WinCE:
                        string message = ex.Message;
                        if (firmware == null)
                        {
                            message = "Error crc lfu";
                        }
                        System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, message, "Error :(",
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                        break;
                }

                System.Diagnostics.Debug.Print("************** Load lfu error: >>> " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// An empty name saves back to the path of the last load.
        /// </summary>
        public void SaveToFile(string fileName = "")
        {
            if (string.Empty == fileName) //Fulls save 
            {
                SaveToFile(_fileName);
                return;
            }

            // Attribute order here matches the positions LoadLfuFirmware reads, and the hex text
            // is element content, so it does not shift attribute indexes.
            var lfu = new XDocument(new XElement("firmware", new object[]
            {
                _firmware.ToHexString(),
                new XAttribute("processor", _deviceHeader.Processor),
                new XAttribute("deviceID", _deviceHeader.DeviceId),
                new XAttribute("bootID", _deviceHeader.BootId),
                new XAttribute("bootVer", _deviceHeader.BootVersion),
                new XAttribute("verSecF", _deviceHeader.VerSecF),
                new XAttribute("name", _deviceHeader.Name),
                new XAttribute("revision", _deviceHeader.Revision),
                new XAttribute("modification", _deviceHeader.Modification),
                new XAttribute("keyID", _deviceHeader.KeyId),
                new XAttribute("ParAppBoot", _deviceHeader.ParAppBoot),
                new XAttribute("CountBytes", _countBytes),
                new XAttribute("CountPages", _countPages),
                new XAttribute("AppDeviceID", (int) _appDeviceId),
                new XAttribute("AppVersion", _appVersion),
                new XAttribute("AppConfigurator", _appConfigurator),
                new XAttribute("checksum", _checkSum),
                new XAttribute("Offset", _baseAddress)
            }));

            // Recomputes the sum the loader checks; the checksum attribute written above holds the
            // old value until it is replaced below.
            XAttribute[] attributes = lfu.Root.Attributes().ToArray();
            int sum = 0;
            for (int i = 0; i < 10; i++)
            {
                string attributeValue = attributes[i].Value;
                for (int c = 0; c < attributeValue.Length; c++)
                    sum += (byte) attributeValue[c];
            }
            for (int i = 10; i < 15; i++)
            {
                int number;
                // Attributes whose values are not plain integers are left out of the sum.
                if (int.TryParse(attributes[i].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    sum += number;
            }
            foreach (byte b in _firmware)
            {
                sum += b;
            }
            // Storing the negated low byte makes sum + checksum a multiple of 256, which is what
            // LoadLfuFirmware verifies.
            _checkSum = (byte) (0 - sum);
            lfu.Root.Attribute("checksum").Value = _checkSum.ToString(CultureInfo.InvariantCulture);

            lfu.Save(fileName);
        }

        /// <summary>
        /// Only the bytes and their count change; header fields keep the values from the last load.
        /// </summary>
        public void LoadFromBuffer(byte[] buffer)
        {
            _firmware = buffer;
            _countBytes = buffer.Length;
        }
    }

    /// <summary>
    /// Raised by LoadFromFile when a ".bin" file fails validation, carrying a localized message;
    /// the protected constructor supports serialization of this Serializable type.
    /// </summary>
    [Serializable]
    public class OpenFirmwareFileException : ApplicationException
    {
        public OpenFirmwareFileException(string message)
            : base(message)
        {
        }

        public OpenFirmwareFileException()
        {
        }

        public OpenFirmwareFileException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected OpenFirmwareFileException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
