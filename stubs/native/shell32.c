/* Stand-in for Windows' shell32.dll (libshell32.so, found by Mono for DllImport("shell32.dll")
 * on LD_LIBRARY_PATH): the special folders (CSIDL) of the stand-in machine, whose Windows folder
 * is $SystemRoot and whose system drive is the folder above it ($DH_MACHINE). Mono passes the
 * path buffer as UTF-8. */
#include <malloc.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define EXPORT __attribute__((visibility("default")))
#define MAX_PATH 260
#define CSIDL_FLAG_MASK 0xFF00
#define S_OK 0
#define E_FAIL ((int)0x80004005)
#define E_INVALIDARG ((int)0x80070057)

/* Each folder below the system drive (the Windows folder's parent); NULL for the virtual
 * folders (Control Panel, Printers, Network ...), which have no path. */
static const char *folder(int csidl)
{
	switch (csidl) {
	case 0: /* CSIDL_DESKTOP */
	case 16: return "Users/User/Desktop";
	case 2: return "Users/User/AppData/Roaming/Microsoft/Windows/Start Menu/Programs";
	case 5: return "Users/User/Documents";
	case 6: return "Users/User/Favorites";
	case 7: return "Users/User/AppData/Roaming/Microsoft/Windows/Start Menu/Programs/Startup";
	case 8: return "Users/User/AppData/Roaming/Microsoft/Windows/Recent";
	case 9: return "Users/User/AppData/Roaming/Microsoft/Windows/SendTo";
	case 11: return "Users/User/AppData/Roaming/Microsoft/Windows/Start Menu";
	case 13: return "Users/User/Music";
	case 14: return "Users/User/Videos";
	case 19: return "Users/User/AppData/Roaming/Microsoft/Windows/Network Shortcuts";
	case 20: return "Windows/Fonts";
	case 21: return "Users/User/AppData/Roaming/Microsoft/Windows/Templates";
	case 22: return "ProgramData/Microsoft/Windows/Start Menu";
	case 23: return "ProgramData/Microsoft/Windows/Start Menu/Programs";
	case 24: return "ProgramData/Microsoft/Windows/Start Menu/Programs/Startup";
	case 25: return "Users/Public/Desktop";
	case 26: return "Users/User/AppData/Roaming";
	case 27: return "Users/User/AppData/Roaming/Microsoft/Windows/Printer Shortcuts";
	case 28: return "Users/User/AppData/Local";
	case 31: return "Users/User/Favorites";
	case 32: return "Users/User/AppData/Local/Microsoft/Windows/Temporary Internet Files";
	case 33: return "Users/User/AppData/Roaming/Microsoft/Windows/Cookies";
	case 34: return "Users/User/AppData/Local/Microsoft/Windows/History";
	case 35: return "ProgramData";
	case 36: return "Windows";
	case 37: return "Windows/System32";
	case 38: return "Program Files";
	case 39: return "Users/User/Pictures";
	case 40: return "Users/User";
	case 41: return "Windows/SysWOW64";
	case 42: return "Program Files (x86)";
	case 43: return "Program Files/Common Files";
	case 44: return "Program Files (x86)/Common Files";
	case 45: return "ProgramData/Microsoft/Windows/Templates";
	case 46: return "Users/Public/Documents";
	case 47: return "ProgramData/Microsoft/Windows/Start Menu/Programs/Administrative Tools";
	case 48: return "Users/User/AppData/Roaming/Microsoft/Windows/Start Menu/Programs/Administrative Tools";
	case 53: return "Users/Public/Music";
	case 54: return "Users/Public/Pictures";
	case 55: return "Users/Public/Videos";
	case 56: return "Windows/Resources";
	case 59: return "Users/User/AppData/Local/Microsoft/Windows/Burn/Burn";
	default: return NULL;
	}
}

static void make_folders(char *path)
{
	for (char *p = path + 1; *p; p++)
		if (*p == '/') {
			*p = 0;
			mkdir(path, 0755);
			*p = '/';
		}
	mkdir(path, 0755);
}

/* Writes the folder's path into buffer: MAX_PATH characters, and never past the end of the
 * buffer, which Mono allocates with malloc for a StringBuilder (a shorter one fails). The
 * machine has its standard folders, so a missing one is made, whatever the caller's create
 * flag. Returns 0, or E_INVALIDARG for a folder without a path. */
static int special_folder(char *buffer, int csidl)
{
	const char *windows = getenv("SystemRoot"), *relative = folder(csidl & ~CSIDL_FLAG_MASK);
	char path[4096];
	size_t room = MAX_PATH;
	if (!buffer || !relative || !windows)
		return E_INVALIDARG;
	/* The system drive is the Windows folder's parent. */
	snprintf(path, sizeof path, "%.*s/%s", (int)(strrchr(windows, '/') ? strrchr(windows, '/') - windows : 0), windows, relative);
	make_folders(path);
	if (malloc_usable_size(buffer) > 0 && malloc_usable_size(buffer) < room)
		room = malloc_usable_size(buffer);
	if (strlen(path) >= room)
		return E_FAIL;
	strcpy(buffer, path);
	return S_OK;
}

EXPORT int SHGetSpecialFolderPath(void *owner, char *path, int csidl, int create)
{
	return special_folder(path, csidl) == S_OK;
}

EXPORT int SHGetFolderPath(void *owner, int csidl, void *token, unsigned flags, char *path)
{
	return special_folder(path, csidl);
}
