using System;

namespace NorbeRex.SharedResources.Extensions
{
	public static class BytesConverter
	{
		/// <summary>
		/// Convert address or databuffer to ByteArray array with Little-Endian conventions.
		/// </summary>
		/// <param name="address">Value to convert.</param>
		/// <param name="buf">Buffer for the result.</param>
		/// <param name="offset">Offset.</param>
		public static void ConvertIntToLittleEndianByteArray(this int address, byte[] buf, int offset)
		{
			if (BitConverter.IsLittleEndian)
			{
				BitConverter.GetBytes(address).CopyTo(buf, offset);
				return;
			}

			byte[] tmp = BitConverter.GetBytes(address);
			Array.Reverse(tmp);
			Array.Copy(tmp, 1, buf, offset, 4);
		}

		public static void ConvertIntToLittleEndianByteArray(short address, byte[] buf, int offset)
		{
			if (BitConverter.IsLittleEndian)
			{
				BitConverter.GetBytes(address).CopyTo(buf, offset);
				return;
			}

			byte[] tmp = BitConverter.GetBytes(address);
			Array.Reverse(tmp);
			Array.Copy(tmp, 1, buf, offset, 2);
		}
	}
}
