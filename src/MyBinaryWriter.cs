/*
 * Writes values most-significant byte first to match MyBinaryReader. Strings get a 2-byte length
 * and byte arrays a 4-byte length.
 */
using System;
using System.IO;
using System.Text;

public class MyBinaryWriter : BinaryWriter
{
    public MyBinaryWriter(Stream stream)
        : base(stream)
    {
    }

    /// <summary>
    /// 258 is written as 00 00 01 02.
    /// </summary>
    public void WriteInt(int value)
    {
        byte[] dest = new byte[4];
        for (int i = dest.Length - 1; i >= 0; i--)
        {
            dest[i] = (byte)(value & 0xFF);
            value >>= 8;
        }
        this.Write(dest);
    }

    public void WriteShort(short value)
    {

        byte[] bytes = BitConverter.GetBytes(value);
        sortArray(bytes);
        byte[] dest = new byte[2];
        for (int i = dest.Length - 1; i >= 0; i--)
        {
            dest[i] = (byte)(value & 0xFF);
            value >>= 8;
        }
        this.Write(dest);
    }

    /// <summary>
    /// Null is written as an empty string. Casting to short keeps the low 16 bits, so lengths up to
    /// 65535 still read back correctly as unsigned.
    /// </summary>
    public void WriteUTF(string value)
    {
        if (value == null)
        {
            value = "";
        }
        byte[] data = Encoding.UTF8.GetBytes(value);
        int length = data.Length;
        this.WriteShort((short)length);
        this.Write(data);
    }

    /// <summary>
    /// Reverses BitConverter's machine-order bytes, the inverse of readFloat.
    /// </summary>
    public void WriteFloat(float f)
    {
        byte[] bytes = BitConverter.GetBytes(f);
        byte[] data = sortArray(bytes);
        Write(data);
    }

    public void WriteBytes(byte[] bytes)
    {
        this.WriteInt(bytes.Length);
        this.Write(bytes);
    }

    public void WriteBoolean(bool f)
    {
        byte b = f ? (byte) 1 : (byte) 0;
        this.Write(b);
    }

    /// <summary>
    /// Returns a reversed copy and leaves the input array unchanged.
    /// </summary>
    public byte[] sortArray(byte[] temp)
    {
        int len = temp.Length;
        byte[] bytes = new byte[len];
        for (int i = 0; i < len; i++)
        {
            bytes[i] = temp[len - i - 1];
        }
        return bytes;
    }
}
