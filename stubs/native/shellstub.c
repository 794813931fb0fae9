/* Stand-in for the Windows shell32, user32 and kernel32 calls the program makes (SHGetFileInfo,
 * DestroyIcon, SendMessage, QueryDosDevice), which Mono on Linux lacks. App.config maps the DLL
 * names to this library with <dllmap>. SHGetFileInfo hands out a blank 16x16 icon made with
 * libgdiplus, which Mono's Icon.FromHandle accepts. Built by build.sh:
 *   gcc -shared -fPIC -o stubs/native/libshellstub.so stubs/native/shellstub.c -ldl */
#include <dlfcn.h>
#include <stdint.h>
#include <string.h>

typedef int (*CreateBitmapFn)(int, int, int, int, unsigned char *, void **);
typedef int (*CreateHiconFn)(void *, void **);
typedef int (*DisposeImageFn)(void *);

static void *gdiplus(const char *name)
{
    static void *lib;
    if (!lib)
        lib = dlopen("libgdiplus.so.0", RTLD_NOW | RTLD_GLOBAL);
    return lib ? dlsym(lib, name) : NULL;
}

/* SHFILEINFO starts with the HICON; nothing else is filled. Returns 1 on success. */
intptr_t SHGetFileInfo(const void *path, uint32_t attributes, void *info, uint32_t size, uint32_t flags)
{
    static unsigned char pixels[16 * 16 * 4];
    CreateBitmapFn create = (CreateBitmapFn)gdiplus("GdipCreateBitmapFromScan0");
    CreateHiconFn to_icon = (CreateHiconFn)gdiplus("GdipCreateHICONFromBitmap");
    DisposeImageFn dispose = (DisposeImageFn)gdiplus("GdipDisposeImage");
    void *bitmap = NULL, *icon = NULL;
    (void)path; (void)attributes; (void)flags;
    if (!info || size < sizeof(void *) || !create || !to_icon)
        return 0;
    if (create(16, 16, 16 * 4, 0x26200A /* PixelFormat32bppARGB */, pixels, &bitmap) != 0)
        return 0;
    to_icon(bitmap, &icon);
    if (dispose)
        dispose(bitmap);
    memcpy(info, &icon, sizeof(void *));
    return icon ? 1 : 0;
}

int DestroyIcon(void *icon)
{
    DisposeImageFn dispose = (DisposeImageFn)gdiplus("GdipDisposeImage");
    if (icon && dispose)
        dispose(icon);
    return 1;
}

/* No native list view on this platform: messages such as LVM_SETICONSPACING are ignored. */
intptr_t SendMessage(void *window, int message, intptr_t wparam, intptr_t lparam)
{
    (void)window; (void)message; (void)wparam; (void)lparam;
    return 0;
}

/* No DOS device names on this platform: the target is empty, as for an unmapped drive. */
uint32_t QueryDosDevice(const char *device, char *target, int max)
{
    (void)device;
    if (target && max > 0)
        target[0] = 0;
    return 0;
}
