// Stand-in for what the standalone tools call of Windows' kernel32: loading a DLL of the host's installation
// by path (LoadLibraryExW, GetProcAddress, FreeLibrary, SetDllDirectoryW) loads the stand-in library of that
// file name from this library's own folder (bin/: InventorServerLoader.dll -> libInventorServerLoader.so),
// and GetVersionEx tells the running system's version. Built as libkernel32.so, libKernel32.so and
// libKERNEL32.so: mono matches the name's case.
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <sys/utsname.h>

// The folder of this library, with its trailing slash.
static void OwnFolder(char *folder, size_t size)
{
    Dl_info info;
    char *slash;
    folder[0] = 0;
    if (dladdr((void *)OwnFolder, &info) && info.dli_fname != NULL && strlen(info.dli_fname) < size)
    {
        strcpy(folder, info.dli_fname);
        slash = strrchr(folder, '/');
        slash[1] = 0;
    }
}

// There is nothing to restrict: the stand-in libraries are taken from this library's folder only.
int SetDllDirectoryW(const unsigned short *pathName)
{
    (void)pathName;
    return 1;
}

void *LoadLibraryExW(const unsigned short *fileName, void *file, unsigned int flags)
{
    char name[260], path[4096];
    const unsigned short *start = fileName, *c;
    size_t length = 0;
    (void)file;
    (void)flags;
    for (c = fileName; *c; c++)
    {
        if (*c == '\\' || *c == '/')
            start = c + 1;
    }
    for (c = start; *c && length < sizeof name - 1; c++)
        name[length++] = (char)(*c < 128 ? *c : '_');
    name[length] = 0;
    if (length > 4 && strcasecmp(name + length - 4, ".dll") == 0)
        name[length - 4] = 0;
    OwnFolder(path, sizeof path - sizeof name - 8);
    strcat(path, "lib");
    strcat(path, name);
    strcat(path, ".so");
    return dlopen(path, RTLD_NOW);
}

void *GetProcAddress(void *module, const char *procName)
{
    return module == NULL ? NULL : dlsym(module, procName);
}

int FreeLibrary(void *module)
{
    return module != NULL && dlclose(module) == 0;
}

// OSVERSIONINFO as the caller lays it out: size, major, minor, build, platform, then the service pack text.
struct OsVersionInfo
{
    int size, major, minor, build, platformId;
    char servicePack[128];
};

int GetVersionEx(struct OsVersionInfo *info)
{
    struct utsname system;
    if (uname(&system) != 0)
        return 0;
    info->major = info->minor = info->build = 0;
    sscanf(system.release, "%d.%d.%d", &info->major, &info->minor, &info->build);
    info->platformId = 2; // VER_PLATFORM_WIN32_NT, the family of every current system
    info->servicePack[0] = 0;
    return 1;
}
