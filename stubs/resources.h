/* Stand-in only: how the stand-in plug-in lists its resources for the stand-in kernel32. */
struct stub_resource
{
	const char *type;
	unsigned short id;
	const void *data;
	unsigned int size;
};
