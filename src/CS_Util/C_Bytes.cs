/*
 * Converts between ints and byte arrays with the lowest byte first, joins and slices byte arrays,
 * formats a short preview of a byte array, and moves whole contents between streams, byte arrays
 * and files. An int written by S_10进制到256进制 is read back by S_256进制到10进制, because both use the
 * same byte order. The file helpers read or write everything in one call and close their file
 * before returning.
 */
using System;
using System.IO;
using System.Text;

namespace CS_Util
{
    public class C_Bytes
    {
        public static byte[] S_ToBytes(string ss)
        {
            var max = Encoding.UTF8.GetBytes(ss).Length; //最大范围应该增加防止溢出 10位

            return null;
        }

        public static string S_ToString()
        {
            return null;
        }
    }

    public static class C_Extend_Bytes
    {
        public static byte[] S_10进制到256进制(this int ii, int z位数) //[1,int.max]
        {
            // Bytes are written lowest first, and the loop stops once the shifted value is below
            // 256, so the higher slots stay 0. Example: ii = 300 and z位数 = 4 give byte 0 = 300 &
            // 0xff = 44. Then 300 >> 8 = 1 is stored and ends the loop, giving {44, 1, 0, 0}.
            byte[] out_bytes = new byte[z位数]; //原理  4位 byte      每移动右8位取一个数     例如 255 255 255 64  最后一个65 小于256 终止往右移动 ，必定4次

            for (var iU32 = 0; iU32 < z位数; iU32++)
            {
                out_bytes[iU32] = (byte)((ii >> 8 * iU32) & 0xff); //地址位 8位区间 对应对应 的值 恒定在[0,256]                    64
                if ((ii >> 8 * iU32) < 256)
                    break;
            }

            return out_bytes;
        }

        public static int S_256进制到10进制(this byte[] zData)
        {
            var ee = 0;
            for (int i = 0; i < zData.Length; i++)
            {
                // Each byte is shifted by 8 bits per position, so index 0 is the lowest byte: {44,
                // 1} gives 44 + (1 << 8) = 300.
                ee += zData[i] << (8 * i);
            }

            return ee;
        }

        public static int S_256进制到10进制(this byte[] zData, int z开始位置, int z长度)
        {
            var ee = 0;
            for (int i = 0; i < z长度; i++)
            {
                // Same decoding over a window that starts at z开始位置; z开始位置 + z长度 must not exceed
                // the array length.
                ee += zData[i + z开始位置] << (8 * i);
            }

            return ee;
        }

        //合并
        public static byte[] S_Add(this byte[] bytes1, byte[] bytes2)
        {
            byte[] bytes = new byte[bytes1.Length + bytes2.Length];
            Array.Copy(bytes1, 0, bytes, 0, bytes1.Length);
            Array.Copy(bytes2, 0, bytes, bytes1.Length, bytes2.Length);
            return bytes;
        }

        public static byte[] S_Intercept(this byte[] zData, int z开始位置, int z截取长度)
        {
            var _send = new byte[z截取长度];
            Array.Copy(zData, z开始位置, _send, 0, _send.Length);
            return _send;
        }

        public static string S_ToString(this byte[] bytes, byte Length = 6) //正常版本
        {
            var sb = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                // Up to Length leading bytes are written, each followed by a comma. The slot of
                // the final byte is written as ",,," and reaching Length ends the text with ",,".
                // Example: {1, 2, 3} with Length 6 gives "1,2,,,,".
                if (i == bytes.Length - 1)
                {
                    sb.Append(",,,");
                }
                else if (i < Length)
                {
                    sb.Append(bytes[i]);
                    sb.Append(",");
                }
                else
                {
                    sb.Append(",,");
                    break;
                }
            }

            return sb.ToString();
        }

        public static byte[] S_StreamToBytes(this MemoryStream memoryStream)
        {
            byte[] bytes = new byte[memoryStream.Length];
            System.Array.Copy(memoryStream.ToArray(), 0, bytes, 0, (int)memoryStream.Length);
            return bytes;
        }

        public static Stream BytesToStream(byte[] bytes)
        {
            return new MemoryStream(bytes);
        }

        public static void S_StreamToFile(this Stream stream, string fileName)
        {
            byte[] bytes = new byte[stream.Length];
            // 设置当前流的位置为流的开始 
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(bytes, 0, bytes.Length);

            // An existing file at fileName is truncated and overwritten with the stream's full
            // contents.
            FileStream fs = new FileStream(fileName, FileMode.Create); //文件流    若不存在 则创建一个
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(bytes);
            bw.Close();
            fs.Close();
        }

        public static Stream S_FileToStream(string fileName)
        {
            FileStream fileStream =
                new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read); //1表示只读
            // The file is read whole into memory and closed before returning, so the returned
            // MemoryStream holds no file handle.
            byte[] bytes = new byte[fileStream.Length];
            fileStream.Read(bytes, 0, bytes.Length);
            fileStream.Close();
            return new MemoryStream(bytes);
        }
    }
}
