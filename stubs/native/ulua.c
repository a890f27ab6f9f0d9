/*
 * Stand-in for the "async" exports of the native plug-in "ulua" that AsyncUtil (AssetFileManager.cs)
 * imports. Each call does its work inside the call and keeps the result under a request key, which
 * async_req_check_finished then reports as finished. Built together with lzma.c.
 */
#include <openssl/evp.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <zip.h>

int lzma_decompress(const uint8_t *in, uint32_t inlen, uint8_t *out, uint32_t *outlen);
int lzma_decompress_file(const char *infile, const char *outfile);
int bspatch(const char *oldfile, const char *patchfile, const char *newfile);

#define MAX_REQ 1024
static int results[MAX_REQ];
static char used[MAX_REQ];

static int finish(int result)
{
    for (int i = 1; i < MAX_REQ; i++)
    {
        if (!used[i])
        {
            used[i] = 1;
            results[i] = result;
            return i;
        }
    }
    return 0;
}

int async_req_check_finished(int key) { return 1; }
int async_req_get_result(int key) { return key > 0 && key < MAX_REQ ? results[key] : -1; }
void async_req_free_request(int key) { if (key > 0 && key < MAX_REQ) used[key] = 0; }

int lzma_decompress_async(const uint8_t *in, uint32_t inlen, uint8_t *out, uint32_t outlen)
{
    return finish(lzma_decompress(in, inlen, out, &outlen));
}

int lzma_decompress_file_async(const char *infile, const char *outfile)
{
    return finish(lzma_decompress_file(infile, outfile));
}

int load_file_async(const char *path, uint8_t *data, uint32_t len)
{
    FILE *f = fopen(path, "rb");
    if (!f) return finish(1);
    size_t n = fread(data, 1, len, f);
    fclose(f);
    return finish(n == len ? 0 : 1);
}

int save_file_async(const char *path, const uint8_t *data, uint32_t len)
{
    FILE *f = fopen(path, "wb");
    if (!f) return finish(1);
    size_t n = fwrite(data, 1, len, f);
    return finish(fclose(f) != 0 || n != len ? 1 : 0);
}

static int copy_stream(FILE *in, FILE *out)
{
    char buf[65536];
    size_t n;
    while ((n = fread(buf, 1, sizeof buf, in)) > 0)
        if (fwrite(buf, 1, n, out) != n) return 1;
    return ferror(in) ? 1 : 0;
}

int copy_file_async(const char *src, const char *dest)
{
    FILE *in = fopen(src, "rb"), *out = in ? fopen(dest, "wb") : NULL;
    int r = (in && out) ? copy_stream(in, out) : 1;
    if (in) fclose(in);
    if (out && fclose(out) != 0) r = 1;
    return finish(r);
}

int copy_file_from_zip(const char *zipPath, const char *name, const char *outPath)
{
    zip_t *z = zip_open(zipPath, ZIP_RDONLY, NULL);
    if (!z) return 1;
    int r = 1;
    zip_file_t *f = zip_fopen(z, name, 0);
    FILE *out = f ? fopen(outPath, "wb") : NULL;
    if (out)
    {
        char buf[65536];
        zip_int64_t n;
        r = 0;
        while ((n = zip_fread(f, buf, sizeof buf)) > 0)
            if (fwrite(buf, 1, (size_t)n, out) != (size_t)n) r = 1;
        if (n < 0) r = 1;
        if (fclose(out) != 0) r = 1;
    }
    if (f) zip_fclose(f);
    zip_close(z);
    return r;
}

int copy_file_from_zip_async(const char *zipPath, const char *name, const char *outPath)
{
    return finish(copy_file_from_zip(zipPath, name, outPath));
}

int bspatch_async(const char *oldfile, const char *patchfile, const char *outfile)
{
    return finish(bspatch(oldfile, patchfile, outfile));
}

int md5_file_async(const char *path, uint8_t *outmd5)
{
    FILE *f = fopen(path, "rb");
    if (!f) return finish(1);
    EVP_MD_CTX *ctx = EVP_MD_CTX_new();
    EVP_DigestInit_ex(ctx, EVP_md5(), NULL);
    char buf[65536];
    size_t n;
    while ((n = fread(buf, 1, sizeof buf, f)) > 0)
        EVP_DigestUpdate(ctx, buf, n);
    fclose(f);
    unsigned int len = 16;
    EVP_DigestFinal_ex(ctx, outmd5, &len);
    EVP_MD_CTX_free(ctx);
    return finish(0);
}
