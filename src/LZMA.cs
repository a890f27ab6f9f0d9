/*
 * Static wrappers over a native "lzma" library cover in-memory and file LZMA compression,
 * bsdiff/bspatch file patching, an in-place byte transform, and reading entries out of a zip
 * archive such as an APK. The native calls report success as 0, which the wrappers turn into bools
 * or null results, or in some cases ignore.
 */
using System;
using System.Runtime.InteropServices;

public class LZMA
{
    const string LIBNAME = "lzma";

    [DllImport(LIBNAME, EntryPoint = "lzma_compress", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    static extern int lzma_compress(byte[] indata, uint inlen, byte[] outdata, ref uint outlen);

    [DllImport(LIBNAME, EntryPoint = "lzma_decompress", CallingConvention = CallingConvention.Cdecl)]
    static extern int lzma_decompress(byte[] indata, uint inlen, byte[] outdata, ref uint outlen);

    [DllImport(LIBNAME, EntryPoint = "lzma_compress_file", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    static extern int lzma_compress_file(string infile, string outfile);

    [DllImport(LIBNAME, EntryPoint = "lzma_decompress_file", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    static extern int lzma_decompress_file(string infile, string outfile);

    [DllImport(LIBNAME, EntryPoint = "lzma_set_compress_level", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    static extern void lzma_set_compress_level(uint level);


    [DllImport(LIBNAME, EntryPoint = "bsdiff", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    static extern int bsdiff(string oldfile, string newfile, string patchfile);

    [DllImport(LIBNAME, EntryPoint = "bspatch", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    static extern int bspatch(string oldfile, string patchfile, string newfile);

    [DllImport(LIBNAME, EntryPoint = "enc_or_dec", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    static extern int enc_or_dec(byte[] data, uint len, uint startInStream);

    [DllImport(LIBNAME, EntryPoint = "getFileDataFromZip", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    static extern int getFileDataFromZip(string pszZipFilePath, string pszFileName, byte[] outdata);

    [DllImport(LIBNAME, EntryPoint = "getFileLengthFromZip", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    static extern int getFileLengthFromZip(string pszZipFilePath, string pszFileName);

    public static byte[] Compress(byte[] source)
    {
        // The first size guess is half the input, with a floor of 1000 bytes: 1500 bytes in gives
        // 1000, and 10000 gives 5000.
        uint outlen = (uint)((source.Length < 2000) ? 1000 : (source.Length / 2));
        byte[] buffer = new byte[outlen];
        // Up to three attempts are made; code 9 means the output buffer was too small, and any
        // other non-zero code returns null.
        for (int turn = 0; turn < 3; turn++)
        {
            int result = lzma_compress(source, (uint)source.Length, buffer, ref outlen);
            if (result == 0)
            {
                break;
            }
            else if (result == 9)
            {
                //result is LZMA_OUTBUF_TOO_SMALL
                outlen *= 2;
                buffer = new byte[outlen * 2];  //the outlen here is only response size, we still don't know the size. We double this to ensure lzma_compress will return ERROR != OUTBUFF_TO_SMALL
            }
            else
                return null;
        }
        // outlen, passed by ref, holds the size the native call reports, so only that many bytes
        // are copied out of the larger buffer.
        byte[] ret = new byte[outlen];
        Array.Copy(buffer, 0, ret, 0, outlen);
        return ret;
    }

    public static byte[] Decompress(byte[] source)
    {
        // Bytes 5 to 8 of the input are read as a big-endian length of the decompressed data, so
        // 00 00 01 00 gives 256; the input must therefore hold at least nine bytes.
        uint outlen = ((((uint)source[5] << 24) | ((uint)source[6] << 16) | ((uint)source[7] << 8) | source[8]));
        if (outlen > (200 * 1024 * 1024))      //200MB
            return null;
        byte[] dest = new byte[outlen];
        if (lzma_decompress(source, (uint)source.Length, dest, ref outlen) != 0)
            return null;
        return dest;
    }

    public static bool CompressFile(string infile, string outfile)
    {
        // Each file wrapper returns true only when the native call returns 0.
        return lzma_compress_file(infile, outfile) == 0;
    }

    public static bool DecompressFile(string infile, string outfile)
    {
        return lzma_decompress_file(infile, outfile) == 0;
    }

    public static void SetCompressLevel(uint level)
    {
        lzma_set_compress_level(level);
    }

    public static bool DiffFile(string oldfile, string newfile, string patchfile)
    {
        return bsdiff(oldfile, newfile, patchfile) == 0;
    }

    public static bool PatchFile(string oldfile, string patchfile, string newfile)
    {
        return bspatch(oldfile, patchfile, newfile) == 0;
    }

    public static void EncOrDec(byte[] buf)
    {
        // Transforms buf in place starting from stream offset 0; the native return code is
        // discarded.
        enc_or_dec(buf, (uint)buf.Length, 0);
    }

    public static byte[] LoadFileFromAPK(string apkpath, string name)
    {
        int len = getFileLengthFromZip(apkpath, name);
        // A negative length means the entry could not be read and yields null; a zero-length entry
        // yields an empty array without a data read.
        if (len < 0)
            return null;
        byte[] buf = new byte[len];
        if (len > 0)
            getFileDataFromZip(apkpath, name, buf);
        return buf;
    }

    public static bool FileExistsInAPK(string apkpath, string name)
    {
        // An entry of zero length counts as absent here, while LoadFileFromAPK returns an empty
        // array for it.
        return getFileLengthFromZip(apkpath, name) > 0;
    }

    public static int GetFileLengthInAPK(string apkpath, string name)
    {
        return getFileLengthFromZip(apkpath, name);
    }
}
