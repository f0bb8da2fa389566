// Stand-in for the host's InventorServerLoader.dll: it would start the host's apprentice server, Pack and Go or
// the out-of-process server and hand back its COM interface. Here the host's API stand-in
// (Autodesk.Inventor.Interop) is that server: the loader creates its object in the running program through
// mono's embedding API (exported by the mono binary) and hands back Marshal.GetIUnknownForObject of it.
// E_FAIL with no interface when that assembly, class or constructor is not there.
#include <stddef.h>

typedef struct _MonoObject MonoObject;
extern void *mono_domain_get(void);
extern void *mono_get_corlib(void);
extern void *mono_assembly_name_new(const char *name);
extern void mono_assembly_name_free(void *name);
extern void *mono_assembly_load(void *name, const char *basedir, int *status);
extern void *mono_assembly_get_image(void *assembly);
extern void *mono_class_from_name(void *image, const char *nameSpace, const char *name);
extern void *mono_class_get_method_from_name(void *klass, const char *name, int paramCount);
extern MonoObject *mono_object_new(void *domain, void *klass);
extern MonoObject *mono_runtime_invoke(void *method, void *obj, void **params, MonoObject **exc);
extern void *mono_object_unbox(MonoObject *obj);

#define E_FAIL ((int)0x80004005)

static int CreateServer(const char *nameSpace, const char *className, void **dispatch)
{
    int status = 0;
    void *name = mono_assembly_name_new("Autodesk.Inventor.Interop");
    void *assembly = name == NULL ? NULL : mono_assembly_load(name, NULL, &status);
    void *klass = assembly == NULL ? NULL : mono_class_from_name(mono_assembly_get_image(assembly), nameSpace, className);
    void *constructor = klass == NULL ? NULL : mono_class_get_method_from_name(klass, ".ctor", 0);
    void *marshal = mono_class_from_name(mono_get_corlib(), "System.Runtime.InteropServices", "Marshal");
    void *getIUnknown = marshal == NULL ? NULL : mono_class_get_method_from_name(marshal, "GetIUnknownForObject", 1);
    MonoObject *server, *exception = NULL, *unknown;
    void *arguments[1];
    *dispatch = NULL;
    if (name != NULL)
        mono_assembly_name_free(name);
    if (constructor == NULL || getIUnknown == NULL)
        return E_FAIL;
    server = mono_object_new(mono_domain_get(), klass);
    mono_runtime_invoke(constructor, server, NULL, &exception);
    if (exception != NULL)
        return E_FAIL;
    arguments[0] = server;
    unknown = mono_runtime_invoke(getIUnknown, NULL, arguments, &exception);
    if (exception != NULL || unknown == NULL)
        return E_FAIL;
    *dispatch = *(void **)mono_object_unbox(unknown);
    return 0;
}

int LoadApprenticeServer(void **dispatch, int initializeAsc)
{
    (void)initializeAsc;
    return CreateServer("Inventor", "ApprenticeServerComponent", dispatch);
}

int LoadPackAndGo(void **dispatch)
{
    return CreateServer("PackAndGoLib", "PackAndGoComponent", dispatch);
}

int LoadInventorServerOutOfProc(void **dispatch)
{
    return CreateServer("Inventor", "ApplicationObject", dispatch);
}
