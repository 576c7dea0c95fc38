// Stand-in for a physical alarm panel: one storage area of the panel (configuration, users, firmware or journal)
// addressed from 0, holding Length bytes of data within its capacity; unused bytes read as 0xFF (erased flash).
using System;
using System.Linq;

namespace Stubs.StandInPanel
{
    public class PanelRegion
    {
        public PanelRegion(int capacity)
        {
            Data = Enumerable.Repeat((byte)0xff, capacity).ToArray();
        }

        public byte[] Data { get; private set; }
        public int Capacity { get { return Data.Length; } }
        /// <summary>Length of the data stored.</summary>
        public int Length { get; private set; }

        public byte[] Content()
        {
            var result = new byte[Length];
            Array.Copy(Data, result, Length);
            return result;
        }

        /// <summary>Replaces the whole content (used when a write session completes).</summary>
        public void Store(byte[] content)
        {
            Clear();
            Array.Copy(content, Data, content.Length);
            Length = content.Length;
        }

        public void Append(byte[] bytes)
        {
            var count = Math.Min(bytes.Length, Capacity - Length);
            Array.Copy(bytes, 0, Data, Length, count);
            Length += count;
        }

        public void Clear()
        {
            for (var i = 0; i < Data.Length; i++)
                Data[i] = 0xff;
            Length = 0;
        }

        /// <summary>Copies length bytes from offset; bytes past the capacity read as 0xFF.</summary>
        public void CopyTo(int offset, byte[] target, int targetOffset, int length)
        {
            for (var i = 0; i < length; i++)
                target[targetOffset + i] = offset + i < Capacity ? Data[offset + i] : (byte)0xff;
        }
    }
}
