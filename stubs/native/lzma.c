/*
 * Stand-in for the native plug-in "lzma" that LZMA.cs imports. The "PIPLZ" format is the 5-byte
 * magic, the uncompressed size as 4 big-endian bytes, then an LZMA stream (.lzma "alone" format),
 * made and read by Debian's liblzma. Files inside a zip (an APK) are read through libzip.
 * bspatch applies a BSDIFF40 patch (bzip2 blocks). enc_or_dec is not implemented.
 */
#include <lzma.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <zip.h>
#include <bzlib.h>

#define OUTBUF_TOO_SMALL 9

static uint32_t level = 6;

void lzma_set_compress_level(uint32_t l)
{
    level = l > 9 ? 9 : l;
}

int lzma_compress(const uint8_t *in, uint32_t inlen, uint8_t *out, uint32_t *outlen)
{
    lzma_options_lzma opt;
    lzma_stream s = LZMA_STREAM_INIT;
    if (*outlen < 9 || lzma_lzma_preset(&opt, level) || lzma_alone_encoder(&s, &opt) != LZMA_OK)
        return *outlen < 9 ? OUTBUF_TOO_SMALL : 1;
    memcpy(out, "PIPLZ", 5);
    out[5] = inlen >> 24; out[6] = inlen >> 16; out[7] = inlen >> 8; out[8] = inlen;
    s.next_in = in; s.avail_in = inlen;
    s.next_out = out + 9; s.avail_out = *outlen - 9;
    lzma_ret r = lzma_code(&s, LZMA_FINISH);
    uint32_t total = 9 + (uint32_t)s.total_out;
    lzma_end(&s);
    if (r == LZMA_STREAM_END) { *outlen = total; return 0; }
    if (r == LZMA_OK || r == LZMA_BUF_ERROR) { *outlen = inlen + inlen / 2 + 1024; return OUTBUF_TOO_SMALL; }
    return 1;
}

int lzma_decompress(const uint8_t *in, uint32_t inlen, uint8_t *out, uint32_t *outlen)
{
    lzma_stream s = LZMA_STREAM_INIT;
    if (inlen < 9 || memcmp(in, "PIPLZ", 5) || lzma_alone_decoder(&s, UINT64_MAX) != LZMA_OK)
        return 1;
    s.next_in = in + 9; s.avail_in = inlen - 9;
    s.next_out = out; s.avail_out = *outlen;
    lzma_ret r = lzma_code(&s, LZMA_FINISH);
    *outlen = (uint32_t)s.total_out;
    lzma_end(&s);
    return r == LZMA_STREAM_END ? 0 : (r == LZMA_BUF_ERROR ? OUTBUF_TOO_SMALL : 1);
}

/* Reads a whole file; the caller frees the buffer. */
static uint8_t *read_all(const char *path, uint32_t *len)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    uint8_t *buf = malloc(n > 0 ? n : 1);
    if (buf && fread(buf, 1, n, f) != (size_t)n) { free(buf); buf = NULL; }
    fclose(f);
    *len = (uint32_t)n;
    return buf;
}

static int write_all(const char *path, const uint8_t *data, uint32_t len)
{
    FILE *f = fopen(path, "wb");
    if (!f) return 1;
    size_t n = fwrite(data, 1, len, f);
    return (fclose(f) != 0 || n != len) ? 1 : 0;
}

int lzma_compress_file(const char *infile, const char *outfile)
{
    uint32_t len, outlen;
    uint8_t *in = read_all(infile, &len);
    if (!in) return 1;
    outlen = len + len / 2 + 1024;
    uint8_t *out = malloc(outlen);
    int r = lzma_compress(in, len, out, &outlen);
    if (r == 0) r = write_all(outfile, out, outlen);
    free(in); free(out);
    return r;
}

int lzma_decompress_file(const char *infile, const char *outfile)
{
    uint32_t len;
    uint8_t *in = read_all(infile, &len);
    if (!in) return 1;
    if (len < 9) { free(in); return 1; }
    uint32_t outlen = (uint32_t)in[5] << 24 | (uint32_t)in[6] << 16 | (uint32_t)in[7] << 8 | in[8];
    uint8_t *out = malloc(outlen ? outlen : 1);
    int r = lzma_decompress(in, len, out, &outlen);
    if (r == 0) r = write_all(outfile, out, outlen);
    free(in); free(out);
    return r;
}

/* Length of an entry of a zip file, or -1 when the zip or the entry is missing. */
int getFileLengthFromZip(const char *zipPath, const char *name)
{
    zip_stat_t st;
    zip_t *z = zip_open(zipPath, ZIP_RDONLY, NULL);
    if (!z) return -1;
    int r = zip_stat(z, name, 0, &st) == 0 ? (int)st.size : -1;
    zip_close(z);
    return r;
}

int getFileDataFromZip(const char *zipPath, const char *name, uint8_t *out)
{
    zip_stat_t st;
    zip_t *z = zip_open(zipPath, ZIP_RDONLY, NULL);
    if (!z) return -1;
    int r = -1;
    zip_file_t *f = zip_stat(z, name, 0, &st) == 0 ? zip_fopen(z, name, 0) : NULL;
    if (f)
    {
        r = (int)zip_fread(f, out, st.size);
        zip_fclose(f);
    }
    zip_close(z);
    return r;
}

static int64_t offtin(const uint8_t *b)
{
    int64_t y = b[7] & 0x7f;
    for (int i = 6; i >= 0; i--) y = y * 256 + b[i];
    return (b[7] & 0x80) ? -y : y;
}

/* Decompresses one bzip2 block of the patch into a new buffer (grown until it fits). */
static uint8_t *bunzip(const uint8_t *in, int64_t inlen, uint32_t size, uint32_t *outlen)
{
    for (size = size ? size : 1024;; size *= 2)
    {
        uint8_t *out = malloc(size);
        unsigned int n = size;
        int r = out ? BZ2_bzBuffToBuffDecompress((char *)out, &n, (char *)in, (unsigned int)inlen, 0, 0) : BZ_MEM_ERROR;
        if (r == BZ_OK)
        {
            *outlen = n;
            return out;
        }
        free(out);
        if (r != BZ_OUTBUFF_FULL || size > 0x40000000u)
            return NULL;
    }
}

int bspatch(const char *oldfile, const char *patchfile, const char *newfile)
{
    uint32_t oldlen = 0, plen = 0, clen = 0, dlen = 0, elen = 0;
    uint8_t *old = read_all(oldfile, &oldlen), *patch = read_all(patchfile, &plen);
    uint8_t *ctrl = NULL, *diff = NULL, *extra = NULL, *out = NULL;
    int r = 1;
    if (!old || !patch || plen < 32 || memcmp(patch, "BSDIFF40", 8)) goto done;
    int64_t cl = offtin(patch + 8), dl = offtin(patch + 16), newlen = offtin(patch + 24);
    if (cl < 0 || dl < 0 || newlen < 0 || 32 + cl + dl > plen) goto done;
    ctrl = bunzip(patch + 32, cl, (uint32_t)(newlen / 4 + 1024), &clen);
    diff = bunzip(patch + 32 + cl, dl, (uint32_t)newlen, &dlen);
    extra = bunzip(patch + 32 + cl + dl, plen - 32 - cl - dl, (uint32_t)newlen, &elen);
    out = malloc(newlen ? newlen : 1);
    if (!ctrl || !diff || !extra) goto done;
    int64_t newpos = 0, oldpos = 0, cp = 0, dp = 0, ep = 0;
    while (newpos < newlen)
    {
        if (cp + 24 > clen) goto done;
        int64_t add = offtin(ctrl + cp), copy = offtin(ctrl + cp + 8), seek = offtin(ctrl + cp + 16);
        cp += 24;
        if (add < 0 || copy < 0 || newpos + add > newlen || dp + add > dlen) goto done;
        for (int64_t i = 0; i < add; i++)
        {
            uint8_t o = (oldpos + i >= 0 && oldpos + i < oldlen) ? old[oldpos + i] : 0;
            out[newpos + i] = diff[dp + i] + o;
        }
        newpos += add; oldpos += add; dp += add;
        if (newpos + copy > newlen || ep + copy > elen) goto done;
        memcpy(out + newpos, extra + ep, copy);
        newpos += copy; ep += copy;
        oldpos += seek;
    }
    r = write_all(newfile, out, (uint32_t)newlen);
done:
    free(old); free(patch); free(ctrl); free(diff); free(extra); free(out);
    return r;
}
