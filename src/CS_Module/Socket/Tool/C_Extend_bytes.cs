/*
 * Byte helpers: little-endian conversion between int and bytes, concatenation and slicing.
 */
using UnityEngine;
namespace CS_Module.Socket.Tool
{
	public static class C_Extend_bytes
	{ 
		/// <summary>
		/// 10进制变256进制
		/// </summary>
		public static byte[] S_10进制到256进制(this int ii, int z位数)
		{
			byte[] data = new byte[z位数];
			for (int i = 0; i < z位数; i++)
			{
				data[i] = (byte)(((ii >> i * 8) & 0xFF));
				// Stops once the remaining value fits in one byte, leaving the later bytes zero:
				// 300 with 4 digits gives 44, 1, 0, 0.
				if (ii >> i * 8 < 256) { break; }
			}

			return data;
		}
		/// <summary>
		/// 256进制变10进制
		/// </summary>
		public static int S_256进制到10进制(this byte[] zData)
		{
			int bit = 0;
			for (int i = 0; i < zData.Length; i++)
			{
				// Byte i weighs 256 to the power i, so 44, 1, 0, 0 decodes to 300.
				bit += zData[i] << 8 * i;
			}
			return bit;
		}
		public static int S_256进制到10进制(this byte[] zData, int z开始位置, int z长度)
		{
			int bit = 0;
			// Same sum over z长度 bytes from z开始位置, without copying a slice first.
			for (int i = 0; i < z长度; i++) { bit += zData[i + z开始位置] << 8 * i; }
			return bit;
		}
		public static byte[] S_Add(this byte[] bytes1, byte[] bytes2)
		{
			byte[] data1 = new byte[bytes1.Length + bytes2.Length];
			System.Array.Copy(bytes1, 0, data1, 0, bytes1.Length);
			System.Array.Copy(bytes2, 0, data1, bytes1.Length, bytes2.Length);
			return data1;
		}
		/// <summary>
		/// 截取数据
		/// </summary>
		public static byte[] S_Intercept(this byte[] zData, int z开始位置, int z截取长度)
		{
			var tempBytes = new byte[z截取长度];
			System.Array.Copy(zData, z开始位置, tempBytes, 0, tempBytes.Length);
			return tempBytes;
		}
	}
}
