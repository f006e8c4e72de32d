/* Stand-in for Windows' kernel32: the calls that Kernel32.show8BF makes, over dlopen and dlsym.
   A resource is what the loaded library lists in stub_resources (see ../resources.h). */
#include <dlfcn.h>
#include <stdint.h>
#include <string.h>
#include "../resources.h"

typedef int (*enum_name_proc)(void *module, const void *type, void *name, void *param);

void *LoadLibraryEx(const char *path, void *file, unsigned int flags)
{
	return dlopen(path, RTLD_NOW);
}

int FreeLibrary(void *module)
{
	return dlclose(module) == 0;
}

void *GetProcAddress(void *module, const char *name)
{
	return dlsym(module, name);
}

static const struct stub_resource *resources(void *module)
{
	return (const struct stub_resource *)dlsym(module, "stub_resources");
}

/* The type comes as UTF-16; only ASCII type names are compared. */
int EnumResourceNamesW(void *module, const uint16_t *type, enum_name_proc proc, void *param)
{
	const struct stub_resource *r;
	int found = 0;
	for (r = resources(module); r && r->type; r++)
	{
		size_t i = 0;
		while (r->type[i] && type[i] == (uint16_t)r->type[i])
			i++;
		if (r->type[i] == 0 && type[i] == 0)
		{
			found = 1;
			if (!proc(module, type, (void *)(uintptr_t)r->id, param))
				break;
		}
	}
	return found;
}

/* The name is a resource ID (a string name matches none); the type is an ASCII string. */
void *FindResource(void *module, const char *name, const char *type)
{
	const struct stub_resource *r;
	for (r = resources(module); r && r->type; r++)
		if ((uintptr_t)name == r->id && strcmp(type, r->type) == 0)
			return (void *)r;
	return 0;
}

void *LoadResource(void *module, void *info)
{
	return info;
}

void *LockResource(void *data)
{
	return data ? (void *)((const struct stub_resource *)data)->data : 0;
}
