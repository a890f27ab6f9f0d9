/*
 * Reads values stored most-significant byte first, matching MyBinaryWriter. Strings carry a 2-byte
 * length and byte arrays a 4-byte length.
 */
using System;
using System.IO;
using System.Text;

public class MyBinaryReader : BinaryReader
{
	public MyBinaryReader(MemoryStream stream) : base(stream)
	{

	}

	public MyBinaryReader(FileStream stream) : base(stream)
	{

	}
	public byte readByte()
	{
		return ReadByte();
	}

	public sbyte readSByte()
	{
		return (sbyte)ReadByte();
	}

	public bool readBoolean()
	{
		return ReadBoolean();
	}

	/// <summary>
	/// The first byte read ends up highest: 0x01 then 0x02 gives 258.
	/// </summary>
	public short readShort()
	{
		int i = 0;
		var bb = new byte[2];
		for (var j = bb.Length - 1; j >= 0; j--)
		{
			bb[j] = ReadByte();
			i <<= 8;
			i |= bb[j] & 0xFF;
		}
		return (short)i;
	}

	public int readInt()
	{
		int i = 0;
		var bb = new byte[4];
		for (var j = bb.Length - 1; j >= 0; j--)
		{
			bb[j] = ReadByte();
			i <<= 8;
			i |= bb[j] & 0xFF;
		}
		return i;
	}

	public long readLong()
	{
		long i = 0;
		var bb = new byte[8];
		for (var j = bb.Length - 1; j >= 0; j--)
		{
			bb[j] = ReadByte();
			i <<= 8;
			i |= bb[j] & 0xFF;
		}
		return i;
	}

	/// <summary>
	/// Reversing turns the big-endian input into the low-byte-first order that BitConverter reads
	/// on little-endian machines.
	/// </summary>
	public float readFloat()
	{
		var bb = new byte[4];
		for (var j = bb.Length - 1; j >= 0; j--)
		{
			bb[j] = ReadByte();
		}
		return BitConverter.ToSingle(bb, 0);
	}

	public string readUTF()
	{
		// The length is read as unsigned, so it ranges from 0 to 65535 bytes.
		int n = 0;
		var bb = new byte[2];
		for (var i = bb.Length - 1; i >= 0; i--)
		{
			bb[i] = ReadByte();
			n <<= 8;
			n |= bb[i] & 0xFF;
		}
		var b = new byte[n];
		for (var i = 0; i < b.Length; i++)
		{
			b[i] = ReadByte();
		}
		return Encoding.UTF8.GetString(b);
	}

	public byte[] readBytes()
	{
		int length = readInt();
		return ReadBytes(length);
	}

	/// <summary>
	/// Reads a length-prefixed blob and wraps it in its own reader for nested data.
	/// </summary>
	public MyBinaryReader readStream()
	{
		return new MyBinaryReader(new MemoryStream(readBytes()));
	}
}
