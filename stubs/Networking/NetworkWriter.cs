// Stand-in for UNET's NetworkWriter and NetworkReader: the bytes of one message. Fixed-width
// values are little-endian (ushort 2 bytes, float 4, double 8, bool 1 byte 0/1); a packed uint32
// is a varint (7 bits a byte, lowest first, high bit set while more follow, 1 to 5 bytes); a
// string is a packed uint32 holding 0 for null, else its UTF-8 byte count + 1, then those bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        readonly List<byte> buffer = new List<byte>();

        public void Write(ushort value)
        {
            buffer.Add((byte)value);
            buffer.Add((byte)(value >> 8));
        }

        public void Write(bool value)
        {
            buffer.Add(value ? (byte)1 : (byte)0);
        }

        public void Write(float value)
        {
            WriteLittleEndian((ulong)(uint)BitConverter.SingleToInt32Bits(value), 4);
        }

        public void Write(double value)
        {
            WriteLittleEndian((ulong)BitConverter.DoubleToInt64Bits(value), 8);
        }

        /// <summary>
        /// UNET writes a null string as an empty one under a ushort byte count. This stub uses the
        /// packed count + 1 form instead, so null survives the round trip here.
        /// </summary>
        public void Write(string value)
        {
            if (value == null)
            {
                WritePackedUInt32(0);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WritePackedUInt32((uint)bytes.Length + 1);
            buffer.AddRange(bytes);
        }

        /// <summary>
        /// UNET's packed uint32 uses a different scheme, with values up to 240 in one byte. These
        /// bytes therefore match only this stub's reader, not a UNET peer.
        /// </summary>
        public void WritePackedUInt32(uint value)
        {
            while (value >= 0x80)
            {
                buffer.Add((byte)(value | 0x80));
                value >>= 7;
            }
            buffer.Add((byte)value);
        }

        void WriteLittleEndian(ulong value, int count)
        {
            for (int i = 0; i < count; i++)
                buffer.Add((byte)(value >> (8 * i)));
        }

        internal byte[] ToArray()
        {
            return buffer.ToArray();
        }
    }

    public class NetworkReader
    {
        readonly byte[] buffer;
        int position;

        internal NetworkReader(byte[] bytes)
        {
            buffer = bytes;
        }

        public ushort ReadUInt16()
        {
            return (ushort)ReadLittleEndian(2);
        }

        public bool ReadBoolean()
        {
            return ReadByte() != 0;
        }

        public float ReadSingle()
        {
            return BitConverter.Int32BitsToSingle((int)(uint)ReadLittleEndian(4));
        }

        public double ReadDouble()
        {
            return BitConverter.Int64BitsToDouble((long)ReadLittleEndian(8));
        }

        public string ReadString()
        {
            uint marker = ReadPackedUInt32();
            if (marker == 0) return null;
            int count = (int)(marker - 1);
            if (count > buffer.Length - position) throw new EndOfStreamException("NetworkReader: string runs past the end of the message");
            string s = Encoding.UTF8.GetString(buffer, position, count);
            position += count;
            return s;
        }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; shift < 35; shift += 7)
            {
                byte b = ReadByte();
                value |= (uint)(b & 0x7F) << shift;
                if ((b & 0x80) == 0) return value;
            }
            throw new InvalidDataException("NetworkReader: packed uint32 longer than 5 bytes");
        }

        byte ReadByte()
        {
            if (position >= buffer.Length) throw new EndOfStreamException("NetworkReader: read past the end of the message");
            return buffer[position++];
        }

        ulong ReadLittleEndian(int count)
        {
            ulong value = 0;
            for (int i = 0; i < count; i++)
                value |= (ulong)ReadByte() << (8 * i);
            return value;
        }
    }
}
