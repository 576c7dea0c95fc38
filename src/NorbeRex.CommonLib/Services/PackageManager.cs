/*
 * Builds encrypted outgoing device packets and decodes incoming ones. Each builder takes a command
 * prefix from the command table and lays it, with its parameters, in a 0xFF-filled body.
 * ProcessingPacket then writes a one-byte checksum over "PA", the CP id and the useful bytes,
 * encrypts the body, and prepends a header of a 2-byte length, 'P','A' and the CP id.
 * ProccessingData reverses this: it strips the CP id, decrypts the rest and maps the three-letter
 * ASCII command to a PackageType. The constructor flag fixes the CP id length at 15 or 4 bytes for
 * the whole instance.
 */
using NorbeRex.CommonLib.Infrastucture.Interfaces;
using NorbeRex.CommonLib.Model;
using NorbeRex.CommonLib.Utils;
using NorbeRex.SharedResources.Enums;
using NorbeRex.SharedResources.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;


namespace NorbeRex.CommonLib.Services
{
    public class PackageManager
    {
		/// <summary>
		/// Keyed by the error byte cast to ErrorType; the texts come from the language resources.
		/// </summary>
		private static readonly Dictionary<ErrorType, string> errorMessagesDictionary =
			new Dictionary<ErrorType, string>
			{
				{ErrorType.DeviceArmed, Languages.Language.DeviceArmed },
				{ErrorType.UnknownCommand, Languages.Language.UnknownCommand },
				{ErrorType.UnknownParameters, Languages.Language.UnknownParameters },
				{ErrorType.WrongAddress, Languages.Language.WrongAddress }
			};

		#region Packet identification

		private const char LiteraP = 'P';

		//Read password
		//ascii code  R C P 

		private const char LiteraB = 'B';

		//remote configuration completion "R", "C", "B" and 0x01
		//ascii code  R C B 

		private const char LiteraW = 'W';
		//write config



		private const char LiteraQ = 'Q';
		//get status

		private const char LiteraR = 'R';
		//read config
		private const char LiteraC = 'C';

		//remote configuration
		//ascii code  R C 

		private const string ReadDeviceInfo = "RCH";
		private const string ReadDevicePassword = "RCP";
		private const string RemoteConfigurationRead = "RCR";
		private const string RemoteConfigurationWrite = "RCW";
		private const string RemoteCommandError = "RCE";
		private const string RemoteConfigurationEnd = "RCB";
		private const string RemoteConfigurationGetStatus = "RCQ";

		#endregion
		/// <summary>
		/// An id outside the four mapped errors yields an empty string rather than an exception.
		/// </summary>
		public string GetErrorMessage(byte errorMessageId)
		{
			string message;

			return errorMessagesDictionary.TryGetValue((ErrorType) errorMessageId, out message) 
				? message 
				: string.Empty;
		}

		private readonly ICryptService aesCryptService;
		private const int ConfigDataBlockSize = 512;
		private int cpidLen;
		
		/// <summary>
		/// Every command starts with ASCII R, C and a letter; the read, write and write-end
		/// commands add a fourth byte naming the config type, so their prefix is 4 bytes and the
		/// others 3.
		/// </summary>
		private static readonly Dictionary<SendPackageType, byte[]> commandsByPackageTypeDictionary =
			new Dictionary<SendPackageType, byte[]>
			{
				{SendPackageType.WriteEnd, new[] { Convert.ToByte(LiteraR), Convert.ToByte(LiteraC), Convert.ToByte(LiteraB), (byte)TypeConfigEnum.DataForFlash}},
				{SendPackageType.GetStatus, new[] { Convert.ToByte(LiteraR), Convert.ToByte(LiteraC), Convert.ToByte(LiteraQ)}},
				{SendPackageType.ReadPassword, new[] { Convert.ToByte(LiteraR), Convert.ToByte(LiteraC), Convert.ToByte(LiteraP)}},
				{SendPackageType.ReadCurrentConfig, new[] { Convert.ToByte(LiteraR), Convert.ToByte(LiteraC), Convert.ToByte(LiteraR), (byte)TypeConfigEnum.CurrentConfig}},
				{SendPackageType.ReadDataForFlash, new[] { Convert.ToByte(LiteraR), Convert.ToByte(LiteraC), Convert.ToByte(LiteraR), (byte)TypeConfigEnum.DataForFlash}},
				{SendPackageType.WriteCurrentConfig, new[] { Convert.ToByte(LiteraR), Convert.ToByte(LiteraC), Convert.ToByte(LiteraW), (byte)TypeConfigEnum.CurrentConfig}},
				{SendPackageType.WriteDataForFlash, new[] {Convert.ToByte(LiteraR), Convert.ToByte(LiteraC), Convert.ToByte(LiteraW), (byte) TypeConfigEnum.DataForFlash}}
			};

		public PackageManager(ICryptService aesCryptService, bool webServer)
		{
			// Sets how many CP id bytes every built packet carries and every parsed packet loses.
			cpidLen = webServer ? 15 : 4;
			this.aesCryptService = aesCryptService;
		}

		/// <summary>
		/// After the 3-byte command come the config type at 3, an Int16 address at 4 read in
		/// machine byte order, and data from 6 on; a 6-byte input gives empty data.
		/// </summary>
		private ConfigPacket fillPackageInfoConfigDataFromBytes(byte[] inputBytes)
		{
			var returnPackageInfo = new ConfigPacket
			{
				TypeConfig = (TypeConfigEnum) inputBytes[3],
				CurrentAddrConfig = BitConverter.ToInt16(inputBytes, 4),
				ConfigDataBytes = new byte[inputBytes.Count() - 6]
			};
			Array.Copy(inputBytes, 6, returnPackageInfo.ConfigDataBytes, 0, inputBytes.Count() - 6);
			return returnPackageInfo;
		}

		private byte[] CreatePacketForSend(SendPackageType packageType)
		{
			// A type missing from the table leaves the result null.
			commandsByPackageTypeDictionary.TryGetValue(packageType, out var returnBytes);
			return returnBytes;
		}

		public byte[] CreateGetStatusPacketForSend(byte[] cpIdBytes)
		{
			var packetBytes = CreatePacketForSend(SendPackageType.GetStatus);
			// RCQ plus 13 filler bytes makes 16 bytes, with the checksum landing at index 3.
			var returnBytes = Enumerable.Repeat((byte)0xFF, packetBytes.Length + 2 + 11).ToArray();
			Array.Copy(packetBytes, 0, returnBytes, 0, packetBytes.Count());
			return ProcessingPacket(returnBytes, 3, cpIdBytes);
		}

		public byte[] CreateSaveConfigPacket(byte[] cpIdBytes)
		{
			var packetBytes = CreatePacketForSend(SendPackageType.WriteEnd);
			// RCB and its type byte plus 12 filler bytes make 16 bytes, with the checksum at index
			// 4.
			var returnBytes = Enumerable.Repeat((byte)0xFF, packetBytes.Length + 8 + 4).ToArray();
			Array.Copy(packetBytes, 0, returnBytes, 0, packetBytes.Count());
			return ProcessingPacket(returnBytes, 4, cpIdBytes);
		}

		public byte[] CreatePacketForSend(byte[] cpIdBytes, SendPackageType packageType, char[] password)
		{
			var packetBytes = CreatePacketForSend(packageType);
			var passwordBytes = Encoding.Default.GetBytes(password);
			// With a 3-byte prefix this makes 16 bytes: the password sits at 3 to 6 and the
			// checksum at 7; the encoded password needs at least 4 bytes or the copy throws.
			var returnBytes = Enumerable.Repeat((byte)0xFF, packetBytes.Length + 9 + 4).ToArray();
			Array.Copy(packetBytes, 0, returnBytes, 0, packetBytes.Count());
			Array.Copy(passwordBytes, 0, returnBytes, packetBytes.Count(), 4);
			return ProcessingPacket(returnBytes, 7, cpIdBytes);
		}

		private byte[] ProcessingPacket(byte[] packetBytes, int usefullDataLength, byte[] cpIdBytes)
		{
			usefullDataLength = CalcCRCandEncryptPacketForSend(ref packetBytes, usefullDataLength, cpIdBytes);
			// The 4 + CP id header bytes go before the encrypted body; e.g. a 16-byte ciphertext
			// with a 4-byte CP id gives 24 bytes.
			var returnBytes = Enumerable.Repeat((byte)0xFF, packetBytes.Count() + 4 + cpidLen).ToArray();
			Array.Copy(packetBytes, 0, returnBytes, 4 + cpidLen, packetBytes.Count());
			// The length, then 'P','A', then the CP id overwrite the 0xFF filler in bytes 0 to
			// 4+cpidLen-1.
			AddUsefullDataSize(usefullDataLength, returnBytes);
			MakePackageHeader(returnBytes);
			AddCpId(returnBytes, cpIdBytes);
			return returnBytes;
		}

		private void AddCpId(byte[] returnBytes, byte[] cpIdBytes)
		{
			Array.Copy(cpIdBytes, 0, returnBytes, 4, cpidLen);
		}

		private int CalcCRCandEncryptPacketForSend(ref byte[] packetBytes, int usefullDataLength, byte[] cpIdBytes)
		{
			// The checksum input is "PA", then the CP id, then the useful bytes, so a 3-byte
			// command with a 4-byte CP id hashes 9 bytes.
			var crcData = new byte[usefullDataLength + 2 + cpidLen];
			crcData[0] = (byte) 'P';
			crcData[1] = (byte) 'A';
			Array.Copy(cpIdBytes, 0,  crcData, 2, cpidLen);
			Array.Copy(packetBytes, 0, crcData, 2 + cpidLen,  usefullDataLength);
			var crc32 = new Crc32();
			byte d = crc32.getCrc8(crcData, usefullDataLength + 2 + cpidLen);
			// The checksum goes right after the useful data, so each builder's filler must leave
			// room for it.
			packetBytes[usefullDataLength] = d;
			// The returned length adds the CP id, 4 and the checksum byte: 3 useful bytes give 12
			// with a 4-byte CP id, or 23 with a 15-byte one.
			usefullDataLength = usefullDataLength + cpidLen + 4 + 1;
			// Encryption runs after the checksum is placed, so the checksum ends up inside the
			// ciphertext.
			packetBytes = aesCryptService.EncryptBytes(packetBytes);
			return usefullDataLength;
		}


		private static void AddUsefullDataSize(int usefullDataLength, byte[] returnBytes)
		{
			// Reversing the BitConverter bytes puts the high byte first on little-endian machines,
			// so 12 is written as 00 0C; the ushort cast truncates anything above 65535.
			var fSize = BitConverter.GetBytes((ushort) usefullDataLength).Reverse().ToArray();
			Array.Copy(fSize, 0, returnBytes, 0, 2);
		}

		public byte[] CreatePacketForSend(byte[] cpIdBytes, SendPackageType packageType, short currentAddr)
		{
			var packetBytes = CreatePacketForSend(packageType);
			// With a 4-byte read prefix this makes 16 bytes: the address is written from index 4,
			// and a useful length of 6 puts the checksum at 6.
			var returnBytes = Enumerable.Repeat((byte)0xFF, packetBytes.Count() + 9 + 3).ToArray();
			Array.Copy(packetBytes, 0, returnBytes, 0, packetBytes.Count());
			BytesConverter.ConvertIntToLittleEndianByteArray(currentAddr, returnBytes, 4);
			return ProcessingPacket(returnBytes, 6, cpIdBytes);
		}

		public byte[] CreateWritePacketForSend(byte[] cpIdBytes, SendPackageType packageType, short currentAddr, byte[] inputBuffer)
		{
			var packetBytes = CreatePacketForSend(packageType);
			// 4 + 2 + 512 + 10 = 528 bytes; the data block sits at 6 to 517 and the checksum at
			// 518.
			var returnBytes = Enumerable.Repeat((byte)0xFF, packetBytes.Count() + 2 + ConfigDataBlockSize + 10).ToArray();
			Array.Copy(packetBytes, 0, returnBytes, 0, packetBytes.Count());
			BytesConverter.ConvertIntToLittleEndianByteArray(currentAddr, returnBytes, 4);

			// The last block can be partial: for a 1000-byte buffer at address 512, 488 bytes are
			// copied and the rest stays 0xFF; an address past the end makes the count negative and
			// the copy throws.
			int countDataToCopy = (currentAddr + ConfigDataBlockSize < inputBuffer.Length)
				? ConfigDataBlockSize
				: inputBuffer.Length - currentAddr;

			Array.Copy(inputBuffer, currentAddr, returnBytes, returnBytes.Count() - ConfigDataBlockSize - 10, countDataToCopy);
			return ProcessingPacket(returnBytes, 518, cpIdBytes);
		}

		private static void MakePackageHeader(byte[] returnBytes)
		{
			returnBytes[2] = (byte)'P';
			returnBytes[3] = (byte)'A';
		}

		public PackageInfo ProccessingData(byte[] inputBytes)
		{
			// Input too short to hold a CP id is reported as Unknown with a blank CP id array.
			if (inputBytes.Length < cpidLen)
				return new PackageInfo {CpIdBytes = new byte[cpidLen], TypePackage = PackageType.Unknown};

			var tempBytes = new byte[inputBytes.Length - cpidLen];
			Array.Copy(inputBytes, cpidLen, tempBytes, 0, inputBytes.Length - cpidLen);
			var pInfo = new PackageInfo {CpIdBytes = new byte[cpidLen]};
			Array.Copy(inputBytes, 0, pInfo.CpIdBytes, 0, cpidLen);
			// Only the part after the CP id is decrypted; the CP id itself is sent unencrypted.
			tempBytes = aesCryptService.DecryptBytes(tempBytes);

			if (tempBytes == null || tempBytes.Length < 3)
			{
				pInfo.TypePackage = PackageType.Unknown;
				return pInfo;
			}

			var headerBytes = new byte[3];
			Array.Copy(tempBytes, 0, headerBytes, 0, 3);
			// The first three decrypted bytes, read as text, select the case below.
			string reciveData = Encoding.UTF8.GetString(headerBytes, 0, headerBytes.Length);

			string bytesString = string.Empty;
			foreach (var aByte in tempBytes)
			{
				if (bytesString.Length>0)
					bytesString += " ";
				bytesString += aByte.ToString("X2", System.Globalization.CultureInfo.DefaultThreadCurrentCulture);
			}

			Debug.Print("decode recive bytes {0}", bytesString);
			switch (reciveData)
			{
				case ReadDeviceInfo:
					// Device info needs 12 bytes: type at 3, compatibility at 6, an Int32 config
					// size at 7 to 10, and a password flag at 11 where only 1 means true.
					if (tempBytes.Length < 12)
					{
						pInfo.TypePackage = PackageType.Unknown;
						return pInfo;
					}
					pInfo.TypeDevice = (DeviceType)tempBytes[3];
					pInfo.ParAppCompatibiliy = tempBytes[6];
					pInfo.TypePackage = PackageType.DeviceInfo;
					pInfo.IsNeedPassword = (tempBytes[11] == 1);
					pInfo.ReadSiseConfig = BitConverter.ToInt32(tempBytes, 7);
					return pInfo;
				case ReadDevicePassword:
					if (tempBytes.Length < 4)
					{
						pInfo.TypePackage = PackageType.Unknown;
						return pInfo;
					}
					// A zero status byte means accepted; any other value means denied.
					pInfo.TypePackage = tempBytes[3] == 0 ? PackageType.ReadPasswordAccept : PackageType.ReadPasswordDenied;
					return pInfo;
				case RemoteCommandError:
					pInfo.TypePackage = PackageType.ComError;
					return pInfo;
				case RemoteConfigurationEnd:
					pInfo.TypePackage = PackageType.ConfigurationEnded;
					return pInfo;
				case RemoteConfigurationRead:
					if (tempBytes.Length < 6)
					{
						pInfo.TypePackage = PackageType.Unknown;
						return pInfo;
					}
					pInfo.Packet = fillPackageInfoConfigDataFromBytes(tempBytes);
					Debug.Print("Recive answer configRead currAddr {0},packageType {1}",pInfo.Packet.CurrentAddrConfig, pInfo.Packet.TypeConfig);
					// Config type bytes other than the two known values throw
					// ArgumentOutOfRangeException here instead of returning Unknown.
					pInfo.TypePackage = TypePackageEmun(pInfo.Packet.TypeConfig);
					return pInfo;
				case RemoteConfigurationWrite:
					if (tempBytes.Length < 6)
					{
						pInfo.TypePackage = PackageType.Unknown;
						return pInfo;
					}
					pInfo.Packet = fillPackageInfoConfigDataFromBytes(tempBytes);
					Debug.Print("Recive answer configWrite currAddr {0},packageType {1}", pInfo.Packet.CurrentAddrConfig, pInfo.Packet.TypeConfig);
					pInfo.TypePackage = TypePackageEmunForWrite(pInfo.Packet.TypeConfig);
					return pInfo;
				case RemoteConfigurationGetStatus:
					pInfo.TypePackage = PackageType.GetStatus;
					return pInfo;
				default:
					pInfo.TypePackage = PackageType.Unknown;
					return pInfo;
			}
		}

		/// <summary>
		/// Maps a read reply's config type; the write variant below differs only in returning the
		/// ForWrite types.
		/// </summary>
		private PackageType TypePackageEmun(TypeConfigEnum typeConfigEnum)
		{
			switch (typeConfigEnum)
			{
				case TypeConfigEnum.CurrentConfig:
					return PackageType.ConfigCurrent;
				case TypeConfigEnum.DataForFlash:
					return PackageType.ConfigFlash;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private PackageType TypePackageEmunForWrite(TypeConfigEnum typeConfigEnum)
		{
			switch (typeConfigEnum)
			{
				case TypeConfigEnum.CurrentConfig:
					return PackageType.ConfigCurrentForWrite;
				case TypeConfigEnum.DataForFlash:
					return PackageType.ConfigFlashForWrite;
				default:
					throw new ArgumentOutOfRangeException();
			}

		}
	}
}
