/* Stand-in for Windows' COM activation (ole32's CoCreateInstance) and two installed IFilters,
 * built as libole32.so so that Mono's COM interop finds it for "ole32.dll". It serves a
 * plain-text filter (the file read as UTF-8) and a PDF filter (handing on to poppler's
 * pdftotext); each gives the whole text, as UTF-16, in one text chunk. Any other class answers
 * REGDB_E_CLASSNOTREG. Build: gcc -shared -fPIC -o libole32.so ole32.c */
#include <fcntl.h>
#include <iconv.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/wait.h>
#include <unistd.h>

typedef int32_t HRESULT;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
#define S_OK 0
#define E_FAIL ((HRESULT)0x80004005)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)
#define FILTER_E_END_OF_CHUNKS ((HRESULT)0x80041700)
#define FILTER_E_NO_MORE_TEXT ((HRESULT)0x80041701)
#define FILTER_S_LAST_TEXT ((HRESULT)0x00041709)

static const GUID IID_IUnknown = {0, 0, 0, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IPersistFile = {0x10B, 0, 0, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IFilter = {0x89BCB740, 0x6119, 0x101A, {0xBC, 0xB7, 0x00, 0xDD, 0x01, 0x06, 0x55, 0xAF}};
/* The stand-in's own classes, as stubs/registry registers them. */
static const GUID CLSID_TextFilter = {0x79CB8356, 0xE019, 0x4493, {0x91, 0x0C, 0xEC, 0x95, 0xA7, 0x57, 0xB8, 0xC2}};
static const GUID CLSID_PdfFilter = {0xEA87FCE4, 0xFF81, 0x47C7, {0x97, 0x96, 0xA7, 0xB3, 0x7D, 0x99, 0x81, 0x24}};

typedef struct {
    uint32_t idChunk, breakType, flags, locale;
    GUID guidPropSet;
    uint32_t ulKind;
    void *propid;
    uint32_t idChunkSource, cwcStartSource, cwcLenSource;
} STAT_CHUNK;

/* One object, two vtable pointers: the IFilter one first, the IPersistFile one after it. */
typedef struct Filter {
    void **filterVtbl, **persistVtbl;
    int refs, pdf, chunk;
    uint16_t *text;
    size_t len, pos;
} Filter;

#define FROM_PERSIST(p) ((Filter *)((void ***)(p) - 1))

static HRESULT QueryInterface(Filter *f, const GUID *iid, void **out)
{
    if (!memcmp(iid, &IID_IUnknown, sizeof(GUID)) || !memcmp(iid, &IID_IFilter, sizeof(GUID)))
        *out = &f->filterVtbl;
    else if (!memcmp(iid, &IID_IPersistFile, sizeof(GUID)))
        *out = &f->persistVtbl;
    else {
        *out = NULL;
        return E_NOINTERFACE;
    }
    f->refs++;
    return S_OK;
}

static uint32_t AddRef(Filter *f) { return ++f->refs; }

static uint32_t Release(Filter *f)
{
    if (--f->refs)
        return f->refs;
    free(f->text);
    free(f);
    return 0;
}

static HRESULT Init(Filter *f, uint32_t grfFlags, uint32_t cAttributes, void *aAttributes, uint32_t *pFlags)
{
    f->chunk = 0;
    f->pos = 0;
    *pFlags = 0;
    return S_OK;
}

static HRESULT GetChunk(Filter *f, STAT_CHUNK *stat)
{
    if (f->chunk)
        return FILTER_E_END_OF_CHUNKS;
    memset(stat, 0, sizeof *stat);
    stat->idChunk = stat->idChunkSource = f->chunk = 1;
    stat->flags = 1; /* CHUNK_TEXT */
    return S_OK;
}

static HRESULT GetText(Filter *f, uint32_t *count, uint16_t *buffer)
{
    size_t n = f->len - f->pos;
    if (!n)
        return FILTER_E_NO_MORE_TEXT;
    if (n > *count)
        n = *count;
    memcpy(buffer, f->text + f->pos, n * 2);
    f->pos += n;
    *count = n;
    return f->pos == f->len ? FILTER_S_LAST_TEXT : S_OK;
}

/* Reads all of fd. */
static char *ReadAll(int fd, size_t *len)
{
    size_t size = 4096;
    char *data = malloc(size);
    ssize_t got;
    *len = 0;
    while ((got = read(fd, data + *len, size - *len)) > 0)
        if ((*len += got) == size)
            data = realloc(data, size *= 2);
    return data;
}

static HRESULT Load(void *self, const uint16_t *name, uint32_t mode)
{
    Filter *f = FROM_PERSIST(self);
    char path[4096], *in = (char *)name, *out = path, *utf8;
    size_t inLeft, outLeft = sizeof path - 1, len;
    int fds[2], status = 0;
    for (inLeft = 0; name[inLeft / 2]; inLeft += 2)
        ;
    iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
    iconv(cd, &in, &inLeft, &out, &outLeft);
    iconv_close(cd);
    *out = 0;

    if (f->pdf) {
        if (pipe(fds))
            return E_FAIL;
        pid_t pid = fork();
        if (!pid) {
            dup2(fds[1], 1);
            execlp("pdftotext", "pdftotext", "-q", "-enc", "UTF-8", path, "-", (char *)NULL);
            _exit(127);
        }
        close(fds[1]);
        utf8 = ReadAll(fds[0], &len);
        close(fds[0]);
        waitpid(pid, &status, 0);
    } else {
        int fd = open(path, O_RDONLY);
        if (fd < 0)
            return E_FAIL;
        utf8 = ReadAll(fd, &len);
        close(fd);
    }
    if (status) {
        free(utf8);
        return E_FAIL;
    }

    f->text = malloc(len * 2 + 2);
    in = utf8;
    out = (char *)f->text;
    outLeft = len * 2 + 2;
    cd = iconv_open("UTF-16LE", "UTF-8");
    iconv(cd, &in, &len, &out, &outLeft);
    iconv_close(cd);
    f->len = (out - (char *)f->text) / 2;
    free(utf8);
    return S_OK;
}

static HRESULT PersistQueryInterface(void *self, const GUID *iid, void **out) { return QueryInterface(FROM_PERSIST(self), iid, out); }
static uint32_t PersistAddRef(void *self) { return AddRef(FROM_PERSIST(self)); }
static uint32_t PersistRelease(void *self) { return Release(FROM_PERSIST(self)); }

/* Slots nothing calls stay empty. */
static void *filterVtbl[] = {QueryInterface, AddRef, Release, Init, GetChunk, GetText, NULL, NULL};
static void *persistVtbl[] = {PersistQueryInterface, PersistAddRef, PersistRelease, NULL, NULL, Load, NULL, NULL, NULL};

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **out)
{
    int pdf = !memcmp(clsid, &CLSID_PdfFilter, sizeof(GUID));
    *out = NULL;
    if (!pdf && memcmp(clsid, &CLSID_TextFilter, sizeof(GUID)))
        return REGDB_E_CLASSNOTREG;
    Filter *f = calloc(1, sizeof *f);
    f->filterVtbl = filterVtbl;
    f->persistVtbl = persistVtbl;
    f->pdf = pdf;
    HRESULT hr = QueryInterface(f, iid, out);
    if (hr)
        free(f);
    return hr;
}
