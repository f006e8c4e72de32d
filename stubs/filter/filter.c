/* Stand-in for a Photoshop filter plug-in (.8bf): a shared object with one PIPL resource, listed
   in stub_resources for the stand-in kernel32, and the entry point that the PIPL names. */
#include <stdio.h>
#include "../resources.h"

#define LE32(v) (char)((v) & 0xFF), (char)(((v) >> 8) & 0xFF), (char)(((v) >> 16) & 0xFF), (char)(((v) >> 24) & 0xFF)
#define PROPERTY(key, length) LE32(0x3842494D), LE32(key), LE32(0), LE32(length)

static const char pipl[] = {
	1, 0, LE32(0), LE32(4),
	PROPERTY(0x6B696E64, 4), '8', 'B', 'F', 'M',
	PROPERTY(0x6E616D65, 16), 15, 'S', 't', 'a', 'n', 'd', '-', 'i', 'n', ' ', 'f', 'i', 'l', 't', 'e', 'r',
	PROPERTY(0x63617467, 9), 8, 'S', 't', 'a', 'n', 'd', '-', 'i', 'n', 0, 0, 0,
	PROPERTY(0x77783836, 11), 'P', 'l', 'u', 'g', 'i', 'n', 'M', 'a', 'i', 'n', 0, 0,
};

const struct stub_resource stub_resources[] = {
	{ "PIPL", 16000, pipl, sizeof pipl },
	{ 0 }
};

void PluginMain(short selector, void *params, int *data, short *result)
{
	if (selector == 0)
	{
		printf("stand-in filter: about\n");
		fflush(stdout);
		*result = 0;
	}
}
