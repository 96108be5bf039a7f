/* Stand-in for ExtLib\EP3.dll, the voice build library that MEMFile calls (App.config maps it to
 * ExtLib/libEP3.so). It holds only the calls MEMFile makes, with the struct layouts of
 * AudFlashManager.cs and AppConfig.cs. Its voice codec is plain: EP3CompressVoice writes the WAV's
 * samples as they are. EP3CreateDownloadFile/EP3CreateDownloadFile2 write a mem file of this
 * stand-in's own layout at AppConfig.MemFileName, all numbers little-endian:
 *   0   "VMEM", u16 prompts, u16 reserved entries, u16 macros, u16 0, u32 sample rate
 *   16  per prompt and reserved entry 12 bytes: u8 type (1 prompt, else the MessageType),
 *       u8 0, u16 number, u32 address, u32 size; then per macro 8 bytes: u16 number,
 *       u16 command index, u8 command, u8 data, u16 0
 *   the data of prompts (their .bin), reserved .wav (.bin) and .dat entries (the file) follows,
 *   each from a 4096-byte block boundary; .msg blocks and .nul ranges (at their own address)
 *   are reserved and left erased (0xFF). The file is never larger than MEMFile.MaxMemFileSize.
 * Paths come with '\' separators and are turned into '/' here. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

#define MAX_MEM_FILE_SIZE 2096128u /* MEMFile.MaxMemFileSize */
#define BLOCK 4096u

typedef struct { char ProjectDir[260]; char ProjectName[260]; char cfgFileName[260]; } CEP3;

typedef struct {
    char ProjectDir[256]; char ResampleDir[260]; char BinDir[260]; char MemFileName[260];
    char *ClkCfg; double Fclk; double Fs; int32_t IntMem;
} AppConfig;

typedef struct {
    int32_t Num; char WavFile[256]; char WavOut[256]; char CompName[256];
    uint32_t Size; int32_t SRCode; int32_t CompType; uint8_t MessageType; uint32_t VPBeginAddress;
} AppVPEntry;

typedef struct {
    char WavFile[256]; char Tag[256]; int32_t Num; int32_t NumCmd; uint8_t Cmd; int32_t Data;
} AppVMEntry;

static AppConfig cfg;

static void unix_path(char *dst, const char *src, size_t n)
{
    size_t i;
    for (i = 0; i + 1 < n && src[i]; i++)
        dst[i] = src[i] == '\\' ? '/' : src[i];
    dst[i] = 0;
}

static FILE *open_path(const char *path, const char *mode)
{
    char p[1024];
    unix_path(p, path, sizeof p);
    return fopen(p, mode);
}

int EP3Init(CEP3 *cep3, AppConfig *appCfg)
{
    const char *name, *dot;
    cfg = *appCfg;
    cfg.ClkCfg = NULL;
    unix_path(cfg.MemFileName, appCfg->MemFileName, sizeof cfg.MemFileName);
    name = strrchr(cfg.MemFileName, '/');
    name = name ? name + 1 : cfg.MemFileName;
    dot = strrchr(name, '.');
    memset(cep3, 0, sizeof *cep3);
    snprintf(cep3->ProjectDir, sizeof cep3->ProjectDir, "%s", appCfg->ProjectDir);
    snprintf(cep3->ProjectName, sizeof cep3->ProjectName, "%.*s", (int)(dot ? dot - name : (long)strlen(name)), name);
    return 0;
}

static uint32_t rd32(const unsigned char *b) { return b[0] | b[1] << 8 | b[2] << 16 | (uint32_t)b[3] << 24; }

/* Copies the samples of the WAV's "data" chunk to BinName; Size gets their byte count. */
int EP3CompressVoice(const char *WavFile, const char *BinName, const char *CompName, uint32_t *Size, int SRCode, int CompType)
{
    unsigned char hdr[12], buf[8192];
    uint32_t len, left;
    size_t n;
    FILE *in, *out;
    *Size = 0;
    if (!(in = open_path(WavFile, "rb")))
        return 1;
    if (fread(hdr, 1, 12, in) != 12 || memcmp(hdr, "RIFF", 4) || memcmp(hdr + 8, "WAVE", 4)) {
        fclose(in);
        return 2;
    }
    for (;;) {
        if (fread(hdr, 1, 8, in) != 8) {
            fclose(in);
            return 2;
        }
        len = rd32(hdr + 4);
        if (!memcmp(hdr, "data", 4))
            break;
        fseek(in, (long)(len + (len & 1)), SEEK_CUR);
    }
    if (!(out = open_path(BinName, "wb"))) {
        fclose(in);
        return 3;
    }
    for (left = len; left > 0 && (n = fread(buf, 1, left < sizeof buf ? left : sizeof buf, in)) > 0; left -= n)
        fwrite(buf, 1, n, out);
    fclose(out);
    fclose(in);
    *Size = len - left;
    return 0;
}

static void wr16(unsigned char *b, uint32_t v) { b[0] = v; b[1] = v >> 8; }
static void wr32(unsigned char *b, uint32_t v) { wr16(b, v); wr16(b + 2, v >> 16); }
static uint32_t up(uint32_t v) { return (v + BLOCK - 1) / BLOCK * BLOCK; }

/* First block-aligned address from pos where size bytes miss every .nul range. */
static uint32_t place(uint32_t pos, uint32_t size, int n, const AppVPEntry *rm)
{
    int i, moved = 1;
    while (moved) {
        moved = 0;
        for (i = 0; i < n; i++)
            if (rm[i].MessageType == 0 && rm[i].Size > 0 && pos < rm[i].VPBeginAddress + rm[i].Size && rm[i].VPBeginAddress < pos + size) {
                pos = up(rm[i].VPBeginAddress + rm[i].Size);
                moved = 1;
            }
    }
    return pos;
}

/* Copies the file into the image at pos, at most size bytes; 0 if it cannot be read. */
static int copy_in(unsigned char *img, uint32_t pos, uint32_t size, const char *file)
{
    FILE *f = open_path(file, "rb");
    size_t n;
    if (!f)
        return 0;
    n = fread(img + pos, 1, size, f);
    fclose(f);
    return n > 0;
}

void EP3CreateDownloadFile2(int NumOfVP, AppVPEntry *AVPtable, int NumOfRM, AppVPEntry *ARMtable, int NumOfVM, AppVMEntry *AVMtable)
{
    uint32_t hdr = 16 + 12u * (NumOfVP + NumOfRM) + 8u * NumOfVM, pos = up(hdr), end = hdr, addr, size;
    unsigned char *img = malloc(MAX_MEM_FILE_SIZE + hdr);
    unsigned char *e;
    const AppVPEntry *v;
    int i, fail = 0;
    FILE *f;

    memset(img, 0xFF, MAX_MEM_FILE_SIZE + hdr);
    memset(img, 0, hdr);
    memcpy(img, "VMEM", 4);
    wr16(img + 4, NumOfVP);
    wr16(img + 6, NumOfRM);
    wr16(img + 8, NumOfVM);
    wr32(img + 12, (uint32_t)cfg.Fs);
    for (i = 0; i < NumOfVP + NumOfRM && !fail; i++) {
        v = i < NumOfVP ? &AVPtable[i] : &ARMtable[i - NumOfVP];
        size = v->Size;
        if (i >= NumOfVP && v->MessageType == 0) {
            addr = v->VPBeginAddress;
        } else {
            addr = pos = place(pos, size, NumOfRM, ARMtable);
            pos = up(pos + size);
        }
        if (addr + size > MAX_MEM_FILE_SIZE) {
            fail = 1;
            break;
        }
        if (size == 0)
            ;
        else if (i < NumOfVP || v->MessageType == 32)
            fail = !copy_in(img, addr, size, v->WavOut);
        else if (v->MessageType == 4)
            fail = !copy_in(img, addr, size, v->WavFile);
        if (addr + size > end)
            end = addr + size;
        e = img + 16 + 12 * i;
        e[0] = i < NumOfVP ? 1 : v->MessageType;
        wr16(e + 2, v->Num);
        wr32(e + 4, addr);
        wr32(e + 8, size);
    }
    for (i = 0; i < NumOfVM; i++) {
        e = img + 16 + 12 * (NumOfVP + NumOfRM) + 8 * i;
        wr16(e, AVMtable[i].Num);
        wr16(e + 2, AVMtable[i].NumCmd);
        e[4] = AVMtable[i].Cmd;
        e[5] = (unsigned char)AVMtable[i].Data;
    }
    if (fail || end > MAX_MEM_FILE_SIZE) {
        fprintf(stderr, "EP3: entry %d does not fit in or cannot be read into %s\n", i, cfg.MemFileName);
        remove(cfg.MemFileName);
    } else if ((f = fopen(cfg.MemFileName, "wb"))) {
        fwrite(img, 1, end, f);
        fclose(f);
    }
    free(img);
}

void EP3CreateDownloadFile(int NumOfVP, AppVPEntry *AVPtable)
{
    EP3CreateDownloadFile2(NumOfVP, AVPtable, 0, NULL, 0, NULL);
}
