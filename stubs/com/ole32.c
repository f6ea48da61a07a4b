/* Stand-in for Windows COM activation (ole32.dll): Mono turns `new XClass()` of a [ComImport] coclass into
   CoCreateInstance. This asks ComHost.Registry (ComHost.dll beside this library) for the stand-in server whose
   [Guid] is the CLSID and hands out its IUnknown. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <mono/jit/jit.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/debug-helpers.h>
#include <mono/metadata/appdomain.h>

typedef struct { uint32_t a; uint16_t b, c; uint8_t d[8]; } GUID;
#define REGDB_E_CLASSNOTREG 0x80040154
/* Mono's thread-state API (exported, its header not installed): a P/Invoke runs GC-safe, the embedding calls need
   GC-unsafe. */
void *mono_threads_enter_gc_unsafe_region(void **stackdata);
void mono_threads_exit_gc_unsafe_region(void *cookie, void **stackdata);

static int Create(const GUID *clsid, void **ppv);

int CoCreateInstance(const GUID *clsid, void *outer, uint32_t ctx, const GUID *iid, void **ppv) {
  void *stackdata;
  void *cookie = mono_threads_enter_gc_unsafe_region(&stackdata);
  int hr = Create(clsid, ppv);
  mono_threads_exit_gc_unsafe_region(cookie, &stackdata);
  return hr;
}

static int Create(const GUID *clsid, void **ppv) {
  char id[40], so[4096], path[4200];
  Dl_info info;
  /* The caller's application domain (the test runner uses its own), where the object is to live. */
  MonoDomain *dom = mono_domain_get();
  if (!dladdr((void *)Create, &info)) return REGDB_E_CLASSNOTREG;
  snprintf(so, sizeof so, "%s", info.dli_fname);
  snprintf(path, sizeof path, "%s/ComHost.dll", dirname(so));
  MonoAssembly *a = mono_domain_assembly_open(dom, path);
  if (!a) return REGDB_E_CLASSNOTREG;
  MonoMethodDesc *desc = mono_method_desc_new("ComHost.Registry:Create(string)", 1);
  MonoMethod *create = mono_method_desc_search_in_image(desc, mono_assembly_get_image(a));
  mono_method_desc_free(desc);
  if (!create) return REGDB_E_CLASSNOTREG;
  snprintf(id, sizeof id, "%08x-%04x-%04x-%02x%02x-%02x%02x%02x%02x%02x%02x", clsid->a, clsid->b, clsid->c,
    clsid->d[0], clsid->d[1], clsid->d[2], clsid->d[3], clsid->d[4], clsid->d[5], clsid->d[6], clsid->d[7]);
  void *args[1] = { mono_string_new(dom, id) };
  MonoObject *exc = NULL;
  MonoObject *res = mono_runtime_invoke(create, NULL, args, &exc);
  if (exc || !res) return REGDB_E_CLASSNOTREG;
  void *p = *(void **)mono_object_unbox(res);
  if (!p) return REGDB_E_CLASSNOTREG;
  *ppv = p;
  return 0;
}
