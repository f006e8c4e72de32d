/* Invoke: calls a filter plug-in's entry point for Kernel32.InvokeFunc, as C# can't pass void*. */
#ifdef _WIN32
#define EXPORT __declspec(dllexport)
#else
#define EXPORT
#endif

typedef void (*entry_point)(short selector, void *params, int *data, short *result);

EXPORT void InvokeFunc(void *funcPtr, short selector, void *params, int *data, short *result)
{
	((entry_point)funcPtr)(selector, params, data, result);
}
