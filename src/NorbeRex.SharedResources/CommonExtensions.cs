using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;

namespace NorbeRex.SharedResources
{
	public static class CommonExtensions
	{

		/// <summary>
		/// Convert bytes array to object.
		/// </summary>
		/// <typeparam name="T">Type that needs to produce for the given byte array.</typeparam>
		/// <param name="arr">The byte array contain the data (in order to fill struct).</param>
		/// <returns>Type T</returns>
		public static T MyByteArrayToStruct<T>(this byte[] arr) where T : struct
		{
			if (arr == null) throw new ArgumentNullException("arr");
			int size = Marshal.SizeOf(typeof(T));
			if (arr.Length < size) throw new ArgumentException(string.Format("Array too small for struct {0} (got {1}, need {2})", typeof(T).Name, arr.Length, size));

			GCHandle gcHandle = GCHandle.Alloc(arr, GCHandleType.Pinned);
			try { return (T)Marshal.PtrToStructure(gcHandle.AddrOfPinnedObject(), typeof(T)); }
			finally { gcHandle.Free(); }
		}
		public static T ByteArrayToStruct<T>(this byte[] arr) where T : class
		{
			int size = Marshal.SizeOf(typeof(T));
			var ptr = Marshal.AllocHGlobal(size);
			Marshal.Copy(arr, 0, ptr, size);
			var ret = (T)Marshal.PtrToStructure(ptr, typeof(T));
			Marshal.FreeHGlobal(ptr);
			return ret;
		}

		/// <summary>
		/// Convert object to byte array.
		/// </summary>
		/// <param name="obj">The structure to convert.</param>
		/// <returns>Byte array</returns>
		public static byte[] StructToByteArray(this object obj)
		{
			int size = Marshal.SizeOf(obj);
			byte[] arr = new byte[size];

			IntPtr ptr = Marshal.AllocHGlobal(size);
			Marshal.Copy(arr, 0, ptr, size); // start from zeros: bytes the marshaler leaves unwritten must not carry garbage
			Marshal.StructureToPtr(obj, ptr, true);
			Marshal.Copy(ptr, arr, 0, size);
			Marshal.FreeHGlobal(ptr);
			return arr;
		}

		/// <summary>
		/// Convert object to byte array.
		/// </summary>
		/// <param name="obj">The serializable object to convert.</param>
		/// <returns>Byte array</returns>
		public static byte[] ObjectToByteArray(this object obj)
		{
			BinaryFormatter bf = new BinaryFormatter();
			using (var ms = new MemoryStream())
			{
				bf.Serialize(ms, obj);
				return ms.ToArray();
			}
		}

		public static object ByteArrayToObject(this byte[] arrBytes)
		{
			using (var memStream = new MemoryStream())
			{
				var binForm = new BinaryFormatter();
				memStream.Write(arrBytes, 0, arrBytes.Length);
				memStream.Seek(0, SeekOrigin.Begin);
				return binForm.Deserialize(memStream);
			}
		}

		/// <summary>
		/// Deserializes a byte array into the given structure object. A shorter
		/// array is padded with 0xFF up to the size of the structure.
		/// </summary>
		public static void ByteArrayToStruct(this byte[] arr, ref object obj)
		{
			int size = Marshal.SizeOf(obj);
			var ptr = Marshal.AllocHGlobal(size);

			if (arr != null && size > arr.Length)
			{
				byte[] temp = Enumerable.Range(1, size).Select(v => (byte)255).ToArray();
				System.Buffer.BlockCopy(arr, 0, temp, 0, arr.Length);
				Marshal.Copy(temp, 0, ptr, size);
			}
			else
			{
				Marshal.Copy(arr, 0, ptr, size);
			}
			obj = Marshal.PtrToStructure(ptr, obj.GetType());
			Marshal.FreeHGlobal(ptr);
		}

		public static string ToHexString(this System.Collections.Generic.IEnumerable<byte> arr)
		{
			// преобразуем вводимые данные в строку из hex чисел
			return arr.Select(item => "0" + item.ToString("X")).Aggregate(string.Empty, (current, s1) => current + s1.Substring(s1.Length - 2, 2));
		}

		public static bool HasFlag(this byte value, byte flag)
		{
			return (value & flag) == flag;
		}

		public static bool SetBit(this byte value, byte bitNumber)
		{
			bool word;
			if ((value & (1 << bitNumber)) > 0)
				word = true;
			else
				word = false;
			return word;
		}

		public static bool IsDigitValue(this string value)
		{
			for (int i = 0; i < value.Length; i++)
			{
				if (!Char.IsDigit(value, i))
				{
					return false;
				}
			}
			return true;
		}
	}
}
