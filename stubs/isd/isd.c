/*
 * Stand-in for ExtLib\ISD.dll, the voice build library that AudioKonfigTool/ISD.cs imports (the
 * real DLL cannot be had). It holds only the functions the audio configuration window calls, with
 * the struct layouts of ISD.cs, and writes a real mem file from what it is given:
 *  - CreateEP3 gives the library's one instance; EP3Init keeps the build settings.
 *  - EP3CompressVoice reads a 16-bit mono PCM WAV and writes its samples unchanged (no audio
 *    coding) to binFileName; size gets their byte count.
 *  - EP3CreateDownloadFile2 writes the mem file (memFileName of EP3Init): a header block, the
 *    reserved memory entries at their begin addresses, then the voice prompts (read from the
 *    entries' WavOut, as written by EP3CompressVoice) and the voice macro scripts.
 * Header (little endian): u32 entry count, u32 fs, u32 fclk, u8 clock byte, u8 int mem, 2 zero
 * bytes; then one 12-byte record per entry (prompts, reserved memory, macros): u32 begin address,
 * u32 size, u8 message type (0x20 prompt, 0x04 dat file, 0x80 macro), u8 number, u8 sample rate
 * code, u8 compression type. Data begins at the first 4096-byte boundary after the header and
 * after the reserved memory. Paths may use backslashes; they are read with '/'.
 * Each function returns 0 on success and -1 on an error.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define maxFileNameLen 256
#define maxPathNameLen 260

typedef struct {
    char projectDir[maxFileNameLen];
    char resampleDir[maxPathNameLen];
    char binDir[maxPathNameLen];
    char memFileName[maxPathNameLen];
    uint8_t cklCfg;
    double fclk;
    double fs;
    int32_t intMem;
} AppConfigStruct;

typedef struct {
    char WavFile[maxFileNameLen];
    char Tag[maxFileNameLen];
    int32_t Num;
    int32_t NumCmd;
    uint8_t *pVMScript;
} AppVMEntry;

typedef struct {
    int32_t Num;
    char WavFile[maxFileNameLen];
    char WavOut[maxFileNameLen];
    char CompName[maxFileNameLen];
    uint32_t Size;
    int32_t SRCode;
    int32_t CompType;
    uint8_t MessageType;
    uint32_t VPBeginAddress;
} AppVPEntry;

static AppConfigStruct config;
static uint8_t *image;
static uint32_t image_len, image_cap;

/* Opens a file named with '\' or '/' separators. */
static FILE *open_path(const char *name, const char *mode)
{
    char path[4 * maxPathNameLen];
    size_t i;

    for (i = 0; name[i] != 0 && i < sizeof(path) - 1; i++)
        path[i] = (name[i] == '\\') ? '/' : name[i];
    path[i] = 0;
    return fopen(path, mode);
}

/* Reads a whole file; returns its length or -1. */
static long read_file(const char *name, uint8_t **data)
{
    FILE *f = open_path(name, "rb");
    long len;

    if (f == NULL)
        return -1;
    fseek(f, 0, SEEK_END);
    len = ftell(f);
    fseek(f, 0, SEEK_SET);
    *data = malloc(len > 0 ? len : 1);
    if (fread(*data, 1, len, f) != (size_t)len)
        len = -1;
    fclose(f);
    return len;
}

static uint32_t le32(const uint8_t *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }
static uint16_t le16(const uint8_t *p) { return p[0] | p[1] << 8; }
static void put32(uint8_t *p, uint32_t v) { p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24; }

/* Copies len bytes into the image at addr, growing it with zero bytes. */
static void put(uint32_t addr, const uint8_t *data, uint32_t len)
{
    if (addr + len > image_cap) {
        uint32_t cap = (addr + len) * 2;
        image = realloc(image, cap);
        memset(image + image_cap, 0, cap - image_cap);
        image_cap = cap;
    }
    memcpy(image + addr, data, len);
    if (addr + len > image_len)
        image_len = addr + len;
}

static uint32_t align4096(uint32_t v) { return (v + 4095) & ~4095u; }

void *CreateEP3(void)
{
    return &config;
}

int EP3Init(const AppConfigStruct *cfg)
{
    config = *cfg;
    return 0;
}

int EP3CompressVoice(const char *wavFileName, const char *binFileName, const char *compFileName,
                     uint32_t *size, int srCode, int compType)
{
    uint8_t *wav = NULL, *p;
    long len = read_file(wavFileName, &wav);
    int fmt_ok = 0, result = -1;
    FILE *out;

    if (len < 12 || memcmp(wav, "RIFF", 4) != 0 || memcmp(wav + 8, "WAVE", 4) != 0) {
        free(wav);
        return -1;
    }
    /* Chunks: 4-byte id, 4-byte size, data padded to an even length. */
    for (p = wav + 12; p + 8 <= wav + len; p += 8 + ((le32(p + 4) + 1) & ~1u)) {
        uint32_t chunk = le32(p + 4);
        if (p + 8 + chunk > wav + len)
            chunk = (uint32_t)(wav + len - p - 8);
        if (memcmp(p, "fmt ", 4) == 0 && chunk >= 16)
            fmt_ok = le16(p + 8) == 1 && le16(p + 10) == 1 && le16(p + 22) == 16;
        else if (memcmp(p, "data", 4) == 0 && fmt_ok) {
            out = open_path(binFileName, "wb");
            if (out != NULL) {
                if (fwrite(p + 8, 1, chunk, out) == chunk) {
                    *size = chunk;
                    result = 0;
                }
                fclose(out);
            }
            break;
        }
    }
    free(wav);
    return result;
}

int EP3CreateDownloadFile2(int16_t NumOfVP, const AppVPEntry *AVPtable, int16_t NumOfRM,
                           const AppVPEntry *ARMtable, int16_t NumOfVM, const AppVMEntry *AVMtable)
{
    uint32_t count = NumOfVP + NumOfRM + NumOfVM, addr, i;
    uint8_t head[16] = { 0 }, rec[12], *data;
    long len;
    int result = 0;
    FILE *out;

    image = NULL;
    image_len = image_cap = 0;
    put32(head, count);
    put32(head + 4, (uint32_t)config.fs);
    put32(head + 8, (uint32_t)config.fclk);
    head[12] = config.cklCfg;
    head[13] = (uint8_t)config.intMem;
    put(0, head, 16);
    addr = align4096(16 + 12 * count);

    /* Reserved memory at its begin address; a size of 0 takes the file's length. */
    for (i = 0; i < (uint32_t)NumOfRM && result == 0; i++) {
        const AppVPEntry *e = &ARMtable[i];
        uint32_t size;
        len = read_file(e->WavFile, &data);
        if (len < 0) {
            result = -1;
            break;
        }
        size = e->Size != 0 ? e->Size : (uint32_t)len;
        put(e->VPBeginAddress, data, (uint32_t)len < size ? (uint32_t)len : size);
        free(data);
        rec[8] = e->MessageType; rec[9] = e->Num; rec[10] = e->SRCode; rec[11] = e->CompType;
        put32(rec, e->VPBeginAddress);
        put32(rec + 4, size);
        put(16 + 12 * (NumOfVP + i), rec, 12);
        if (align4096(e->VPBeginAddress + size) > addr)
            addr = align4096(e->VPBeginAddress + size);
    }
    /* Voice prompts one after another. */
    for (i = 0; i < (uint32_t)NumOfVP && result == 0; i++) {
        const AppVPEntry *e = &AVPtable[i];
        len = read_file(e->WavOut, &data);
        if (len < 0) {
            result = -1;
            break;
        }
        put(addr, data, (uint32_t)len);
        free(data);
        rec[8] = e->MessageType; rec[9] = e->Num; rec[10] = e->SRCode; rec[11] = e->CompType;
        put32(rec, addr);
        put32(rec + 4, (uint32_t)len);
        put(16 + 12 * i, rec, 12);
        addr += (uint32_t)len;
    }
    /* Voice macro scripts after the prompts. */
    for (i = 0; i < (uint32_t)NumOfVM && result == 0; i++) {
        const AppVMEntry *e = &AVMtable[i];
        put(addr, e->pVMScript, e->NumCmd);
        rec[8] = 0x80; rec[9] = e->Num; rec[10] = 0; rec[11] = 0;
        put32(rec, addr);
        put32(rec + 4, e->NumCmd);
        put(16 + 12 * (NumOfVP + NumOfRM + i), rec, 12);
        addr += e->NumCmd;
    }
    if (result == 0) {
        out = open_path(config.memFileName, "wb");
        if (out == NULL || fwrite(image, 1, image_len, out) != image_len)
            result = -1;
        if (out != NULL)
            fclose(out);
    }
    free(image);
    image = NULL;
    return result;
}
