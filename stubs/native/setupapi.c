/* Stand-in for Windows' setupapi.dll (libsetupapi.so, found by Mono for DllImport("setupapi.dll")
 * on LD_LIBRARY_PATH): a reader of INF text files for the Setup* functions the code calls, and
 * the list of device setup classes (SetupDiBuildClassInfoList, SetupDiClassNameFromGuid) read
 * from the stand-in machine's registry. Mono passes strings as UTF-8 and, for SetLastError=true,
 * reads the error code from errno, which these functions set as Windows sets its last error. */
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

#define EXPORT __attribute__((visibility("default")))
#define INVALID_HANDLE_VALUE ((void *)-1)

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_EXPECTED_SECTION_NAME 0xE0000000
#define ERROR_BAD_SECTION_NAME_LINE 0xE0000001
#define ERROR_LINE_NOT_FOUND 0xE0000102
#define ERROR_INVALID_CLASS 0xE0000209

#define DIBCI_NOINSTALLCLASS 1
#define DIBCI_NODISPLAYCLASS 2

typedef struct {
	char *key;          /* NULL for a line without "key =" (and more than one field) */
	int count;
	char **fields;
} line_t;

typedef struct {
	char *name;         /* lower-case, as SetupEnumInfSections returns it */
	int count, size;
	line_t *lines;
} section_t;

typedef struct {
	unsigned magic;
	char *folder;       /* the INF file's folder, directory id 1 */
	int count, size;
	section_t *sections;
} inf_t;

typedef struct {
	void *Inf;
	void *CurrentInf;
	unsigned Section;
	unsigned Line;
} INFCONTEXT;

typedef struct {
	uint32_t Data1;
	uint16_t Data2, Data3;
	uint8_t Data4[8];
} GUID;

#define INF_MAGIC 0x1AF1AF1Au

static int fail(unsigned error)
{
	errno = (int)error;
	return 0;
}

static int succeed(void)
{
	errno = 0;
	return 1;
}

/* Copies text into a caller's buffer the Windows way: the size needed (with the terminating
 * null) is reported, and a buffer given too small fails with ERROR_INSUFFICIENT_BUFFER. */
static int give(const char *text, char *buffer, unsigned size, unsigned *required)
{
	unsigned length = (unsigned)strlen(text) + 1;
	if (required)
		*required = length;
	if (!buffer)
		return size == 0 ? succeed() : fail(ERROR_INVALID_PARAMETER);
	if (size < length)
		return fail(ERROR_INSUFFICIENT_BUFFER);
	memcpy(buffer, text, length);
	return succeed();
}

/* Windows paths use '\' and ignore case: the file of the machine that a path names. */
static char *resolve(const char *name)
{
	char *path = strdup(name), *out, *component, *rest;
	struct stat st;
	for (char *p = path; *p; p++)
		if (*p == '\\')
			*p = '/';
	if (stat(path, &st) == 0)
		return path;
	out = calloc(strlen(path) + 3, 1);
	strcpy(out, path[0] == '/' ? "" : ".");
	for (component = strtok_r(path, "/", &rest); component; component = strtok_r(NULL, "/", &rest)) {
		size_t end = strlen(out);
		DIR *dir = opendir(end ? out : "/");
		struct dirent *entry;
		const char *found = component;
		while (dir && (entry = readdir(dir)))
			if (strcasecmp(entry->d_name, component) == 0) {
				found = entry->d_name;
				break;
			}
		out[end] = '/';
		strcpy(out + end + 1, found);
		if (dir)
			closedir(dir);
	}
	free(path);
	return out;
}

/* The text of a file: UTF-16 (with its byte order mark) becomes UTF-8, a UTF-8 mark is dropped. */
static char *read_text(FILE *file)
{
	size_t size = 0, length = 0, n;
	char *data = NULL, *text;
	do {
		size = size * 2 + 4096;
		data = realloc(data, size);
		n = fread(data + length, 1, size - length - 1, file);
		length += n;
	} while (length == size - 1);
	data[length] = 0;
	if (length >= 2 && (unsigned char)data[0] == 0xFF && (unsigned char)data[1] == 0xFE) {
		char *out = text = malloc(length * 2 + 1);
		for (size_t i = 2; i + 1 < length; i += 2) {
			unsigned c = (unsigned char)data[i] | (unsigned char)data[i + 1] << 8;
			if (c >= 0xD800 && c < 0xDC00 && i + 3 < length) {
				unsigned low = (unsigned char)data[i + 2] | (unsigned char)data[i + 3] << 8;
				c = 0x10000 + ((c - 0xD800) << 10) + (low - 0xDC00);
				i += 2;
			}
			if (c < 0x80)
				*out++ = (char)c;
			else if (c < 0x800) {
				*out++ = (char)(0xC0 | c >> 6);
				*out++ = (char)(0x80 | (c & 0x3F));
			} else if (c < 0x10000) {
				*out++ = (char)(0xE0 | c >> 12);
				*out++ = (char)(0x80 | (c >> 6 & 0x3F));
				*out++ = (char)(0x80 | (c & 0x3F));
			} else {
				*out++ = (char)(0xF0 | c >> 18);
				*out++ = (char)(0x80 | (c >> 12 & 0x3F));
				*out++ = (char)(0x80 | (c >> 6 & 0x3F));
				*out++ = (char)(0x80 | (c & 0x3F));
			}
		}
		*out = 0;
		free(data);
		return text;
	}
	if (length >= 3 && memcmp(data, "\xEF\xBB\xBF", 3) == 0)
		memmove(data, data + 3, length - 2);
	return data;
}

static section_t *find_section(inf_t *inf, const char *name)
{
	for (int i = 0; i < inf->count; i++)
		if (strcasecmp(inf->sections[i].name, name) == 0)
			return &inf->sections[i];
	return NULL;
}

/* Sections of the same name are one section, as in Windows. */
static section_t *add_section(inf_t *inf, char *name)
{
	section_t *section;
	for (char *p = name; *p; p++)
		*p = (char)tolower((unsigned char)*p);
	if ((section = find_section(inf, name))) {
		free(name);
		return section;
	}
	if (inf->count == inf->size)
		inf->sections = realloc(inf->sections, (inf->size = inf->size * 2 + 8) * sizeof(section_t));
	section = &inf->sections[inf->count++];
	memset(section, 0, sizeof *section);
	section->name = name;
	return section;
}

static void free_inf(inf_t *inf)
{
	for (int i = 0; i < inf->count; i++) {
		section_t *section = &inf->sections[i];
		for (int j = 0; j < section->count; j++) {
			for (int k = 0; k < section->lines[j].count; k++)
				free(section->lines[j].fields[k]);
			free(section->lines[j].fields);
			free(section->lines[j].key);
		}
		free(section->lines);
		free(section->name);
	}
	free(inf->sections);
	free(inf->folder);
	inf->magic = 0;
	free(inf);
}

/* INF syntax: "[section]" headers; lines of "key = field, field ..." or "field, field ...";
 * fields trimmed of blanks unless quoted ("" is a quote inside quotes); ';' starts a comment; a
 * '\' that ends a line joins the next one. Returns 0, or the error with *error_line set. */
static unsigned parse(inf_t *inf, const char *p, unsigned *error_line)
{
	section_t *section = NULL;
	unsigned number = 1;
	size_t capacity = strlen(p) + 1;
	char *field = malloc(capacity);
	while (*p) {
		line_t line = { NULL, 0, NULL };
		size_t length = 0, keep = 0;
		int quoted = 0, started = 0, has_fields = 0;
		unsigned first = number;
		while (*p == ' ' || *p == '\t')
			p++;
		if (*p == '[') {
			const char *end = ++p;
			while (*end && *end != ']' && *end != '\n')
				end++;
			if (*end != ']') {
				free(field);
				*error_line = number;
				return ERROR_BAD_SECTION_NAME_LINE;
			}
			while (p < end && (*p == ' ' || *p == '\t'))
				p++;
			length = (size_t)(end - p);
			while (length && (p[length - 1] == ' ' || p[length - 1] == '\t'))
				length--;
			section = add_section(inf, strndup(p, length));
			p = end + 1;
			while (*p && *p != '\n')
				p++;
			if (*p == '\n')
				p++, number++;
			continue;
		}
		for (;;) {
			char c = *p;
			int end_of_field = 0, end_of_line = 0;
			if (c == 0 || c == '\n' || c == '\r' || (!quoted && c == ';')) {
				if (c == ';')
					while (*p && *p != '\n')
						p++;
				end_of_field = end_of_line = 1;
			} else if (quoted) {
				if (c == '"' && p[1] == '"')
					field[length++] = '"', p++;
				else if (c == '"')
					quoted = 0;
				else
					field[length++] = c;
				keep = length;
				p++;
			} else if (c == '"') {
				quoted = started = 1;
				keep = length;
				p++;
			} else if (c == '\\' && p[1 + strspn(p + 1, " \t\r")] == '\n') {
				p += 1 + strspn(p + 1, " \t\r") + 1;
				number++;
			} else if (c == ',') {
				end_of_field = 1;
				p++;
			} else if (c == '=' && !line.key && line.count == 0) {
				field[keep] = 0;
				line.key = strdup(field);
				length = keep = 0;
				started = 0;
				has_fields = 1;
				p++;
				continue;
			} else {
				if (c != ' ' && c != '\t') {
					if (!started)
						length = keep = 0;
					started = 1;
					field[length++] = c;
					keep = length;
				} else if (started)
					field[length++] = c;
				p++;
			}
			if (end_of_field) {
				if (started || has_fields || c == ',') {
					field[keep] = 0;
					line.fields = realloc(line.fields, (line.count + 1) * sizeof(char *));
					line.fields[line.count++] = strdup(field);
					has_fields = 1;
				}
				length = keep = 0;
				started = 0;
			}
			if (end_of_line)
				break;
		}
		while (*p == '\r')
			p++;
		if (*p == '\n')
			p++, number++;
		if (!line.key && line.count == 0)
			continue;
		if (!section) {
			for (int k = 0; k < line.count; k++)
				free(line.fields[k]);
			free(line.fields);
			free(line.key);
			free(field);
			*error_line = first;
			return ERROR_EXPECTED_SECTION_NAME;
		}
		/* A line of one field and no key has that field as its key too. */
		if (!line.key && line.count == 1)
			line.key = strdup(line.fields[0]);
		if (section->count == section->size)
			section->lines = realloc(section->lines, (section->size = section->size * 2 + 8) * sizeof(line_t));
		section->lines[section->count++] = line;
	}
	free(field);
	return 0;
}

static inf_t *handle(void *h)
{
	inf_t *inf = h;
	if (!inf || h == INVALID_HANDLE_VALUE || inf->magic != INF_MAGIC)
		return NULL;
	return inf;
}

static line_t *context_line(const INFCONTEXT *context)
{
	inf_t *inf = context ? handle(context->CurrentInf) : NULL;
	if (!inf || context->Section >= (unsigned)inf->count || context->Line >= (unsigned)inf->sections[context->Section].count)
		return NULL;
	return &inf->sections[context->Section].lines[context->Line];
}

/* The folder of a directory id (%10% ...) on the stand-in machine, or NULL. */
static char *dirid(inf_t *inf, const char *text, size_t n)
{
	const char *windows = getenv("SystemRoot"), *below;
	char *folder;
	if (n == 0 || strspn(text, "0123456789") != n)
		return NULL;
	switch (atoi(text)) {
	case 1: return strdup(inf->folder);
	case 10: below = ""; break;
	case 11: below = "/System32"; break;
	case 12: below = "/System32/drivers"; break;
	case 17: below = "/inf"; break;
	case 18: below = "/help"; break;
	case 20: below = "/Fonts"; break;
	default: return NULL;
	}
	if (!windows)
		return NULL;
	folder = malloc(strlen(windows) + strlen(below) + 1);
	strcat(strcpy(folder, windows), below);
	return folder;
}

/* %name% is replaced by the value of "name" in [Strings] or the folder of directory id name,
 * "%%" by "%". */
static char *substitute(inf_t *inf, const char *text)
{
	section_t *strings = find_section(inf, "strings");
	size_t size = strlen(text) + 1, length = 0;
	char *out = malloc(size);
	while (*text) {
		const char *value = NULL, *end;
		char *folder = NULL;
		size_t n = 1;
		if (*text == '%' && (end = strchr(text + 1, '%'))) {
			n = (size_t)(end - text) + 1;
			if (n == 2)
				value = "%";
			for (int i = 0; !value && strings && i < strings->count; i++) {
				line_t *line = &strings->lines[i];
				if (line->key && line->count > 0 && strlen(line->key) == n - 2 && strncasecmp(line->key, text + 1, n - 2) == 0)
					value = line->fields[0];
			}
			if (!value)
				value = folder = dirid(inf, text + 1, n - 2);
		}
		if (!value) {
			value = text;
		} else {
			size += strlen(value);
			out = realloc(out, size);
			memcpy(out + length, value, strlen(value));
			length += strlen(value);
			text += n;
			free(folder);
			continue;
		}
		memcpy(out + length, value, n);
		length += n;
		text += n;
	}
	out[length] = 0;
	return out;
}

EXPORT void *SetupOpenInfFileW(const char *file_name, const char *inf_class, unsigned style, unsigned *error_line)
{
	char *path, *text;
	FILE *file;
	inf_t *inf;
	unsigned error;
	if (error_line)
		*error_line = 0;
	if (!file_name) {
		errno = ERROR_INVALID_PARAMETER;
		return INVALID_HANDLE_VALUE;
	}
	if (!strpbrk(file_name, "/\\") && getenv("SystemRoot")) {
		/* A bare file name is one of the Windows inf folder, as Windows looks it up. */
		char *inf_path = malloc(strlen(getenv("SystemRoot")) + strlen(file_name) + 6);
		sprintf(inf_path, "%s/inf/%s", getenv("SystemRoot"), file_name);
		path = resolve(inf_path);
		free(inf_path);
	} else
		path = resolve(file_name);
	file = fopen(path, "rb");
	if (!file) {
		free(path);
		errno = ERROR_FILE_NOT_FOUND;
		return INVALID_HANDLE_VALUE;
	}
	text = read_text(file);
	fclose(file);
	inf = calloc(1, sizeof *inf);
	inf->magic = INF_MAGIC;
	*(strrchr(path, '/') ? strrchr(path, '/') : path) = 0;
	inf->folder = path;
	error = parse(inf, text, error_line ? error_line : &(unsigned){0});
	free(text);
	if (error) {
		free_inf(inf);
		errno = (int)error;
		return INVALID_HANDLE_VALUE;
	}
	errno = 0;
	return inf;
}

EXPORT void SetupCloseInfFile(void *h)
{
	inf_t *inf = handle(h);
	if (inf)
		free_inf(inf);
}

EXPORT int SetupEnumInfSections(void *h, unsigned index, char *buffer, unsigned size, unsigned *required)
{
	inf_t *inf = handle(h);
	if (!inf)
		return fail(ERROR_INVALID_HANDLE);
	if (index >= (unsigned)inf->count)
		return fail(ERROR_NO_MORE_ITEMS);
	return give(inf->sections[index].name, buffer, size, required);
}

EXPORT int SetupFindFirstLine(void *h, const char *section_name, const char *key, INFCONTEXT *context)
{
	inf_t *inf = handle(h);
	section_t *section;
	if (!inf)
		return fail(ERROR_INVALID_HANDLE);
	if (!section_name || !context)
		return fail(ERROR_INVALID_PARAMETER);
	if (!(section = find_section(inf, section_name)))
		return fail(ERROR_LINE_NOT_FOUND);
	for (int i = 0; i < section->count; i++)
		if (!key || (section->lines[i].key && strcasecmp(section->lines[i].key, key) == 0)) {
			context->Inf = context->CurrentInf = inf;
			context->Section = (unsigned)(section - inf->sections);
			context->Line = (unsigned)i;
			return succeed();
		}
	return fail(ERROR_LINE_NOT_FOUND);
}

EXPORT int SetupFindNextLine(const INFCONTEXT *context_in, INFCONTEXT *context_out)
{
	INFCONTEXT next;
	if (!context_line(context_in) || !context_out)
		return fail(ERROR_INVALID_PARAMETER);
	next = *context_in;
	next.Line++;
	if (!context_line(&next))
		return fail(ERROR_LINE_NOT_FOUND);
	*context_out = next;
	return succeed();
}

EXPORT int SetupGetFieldCount(const INFCONTEXT *context)
{
	line_t *line = context_line(context);
	if (!line)
		return fail(ERROR_INVALID_PARAMETER);
	errno = 0;
	return line->count;
}

/* Field 0 is the line's key, 1 ... its fields, with %strings% replaced. */
EXPORT int SetupGetStringField(const INFCONTEXT *context, int index, char *buffer, unsigned size, unsigned *required)
{
	line_t *line = context_line(context);
	char *text;
	int result;
	if (!line || index < 0 || index > line->count || (index == 0 && !line->key))
		return fail(ERROR_INVALID_PARAMETER);
	text = substitute(context->CurrentInf, index == 0 ? line->key : line->fields[index - 1]);
	result = give(text, buffer, size, required);
	free(text);
	errno = result ? 0 : errno;
	return result;
}

/* The device setup classes: the keys HKLM\SYSTEM\ControlSet001\Control\Class\{guid} of the
 * machine's registry as Mono keeps it (folders with values.xml under MONO_REGISTRY_PATH). */
static char *class_folder(void)
{
	const char *registry = getenv("MONO_REGISTRY_PATH");
	char *folder;
	if (!registry)
		return NULL;
	folder = malloc(strlen(registry) + 64);
	sprintf(folder, "%s/LocalMachine/system/controlset001/control/class", registry);
	return folder;
}

/* The value's text in a values.xml, or NULL when the key has no such value. */
static char *registry_value(const char *folder, const char *key, const char *name)
{
	char *path = malloc(strlen(folder) + strlen(key) + 16), *text, *at, pattern[128];
	FILE *file;
	sprintf(path, "%s/%s/values.xml", folder, key);
	file = fopen(path, "rb");
	free(path);
	if (!file)
		return NULL;
	text = read_text(file);
	fclose(file);
	snprintf(pattern, sizeof pattern, "name=\"%s\"", name);
	at = strstr(text, pattern);
	if (at && (at = strchr(at, '>')) && at[-1] != '/') {
		char *end = strchr(++at, '<');
		at = strndup(at, end ? (size_t)(end - at) : strlen(at));
	} else if (at) {
		at = strdup("");
	}
	free(text);
	return at;
}

static int parse_guid(const char *text, GUID *guid)
{
	unsigned d[11];
	if (sscanf(text, "{%8x-%4x-%4x-%2x%2x-%2x%2x%2x%2x%2x%2x}", &d[0], &d[1], &d[2], &d[3], &d[4], &d[5], &d[6], &d[7], &d[8], &d[9], &d[10]) != 11
		|| strlen(text) != 38)
		return 0;
	guid->Data1 = d[0];
	guid->Data2 = (uint16_t)d[1];
	guid->Data3 = (uint16_t)d[2];
	for (int i = 0; i < 8; i++)
		guid->Data4[i] = (uint8_t)d[3 + i];
	return 1;
}

static int compare_names(const void *a, const void *b)
{
	return strcmp(*(char *const *)a, *(char *const *)b);
}

EXPORT int SetupDiBuildClassInfoList(unsigned flags, GUID *list, unsigned size, unsigned *required)
{
	char *folder = class_folder(), **keys = NULL;
	unsigned count = 0, total = 0;
	DIR *dir = folder ? opendir(folder) : NULL;
	struct dirent *entry;
	GUID guid;
	while (dir && (entry = readdir(dir)))
		if (parse_guid(entry->d_name, &guid)) {
			keys = realloc(keys, (total + 1) * sizeof(char *));
			keys[total++] = strdup(entry->d_name);
		}
	if (dir)
		closedir(dir);
	qsort(keys, total, sizeof(char *), compare_names);
	for (unsigned i = 0; i < total; i++) {
		char *no_display = flags & DIBCI_NODISPLAYCLASS ? registry_value(folder, keys[i], "NoDisplayClass") : NULL;
		char *no_install = flags & DIBCI_NOINSTALLCLASS ? registry_value(folder, keys[i], "NoInstallClass") : NULL;
		if (!no_display && !no_install) {
			if (list && count < size)
				parse_guid(keys[i], &list[count]);
			count++;
		}
		free(no_display);
		free(no_install);
		free(keys[i]);
	}
	free(keys);
	free(folder);
	if (required)
		*required = count;
	return count > size ? fail(ERROR_INSUFFICIENT_BUFFER) : succeed();
}

EXPORT int SetupDiClassNameFromGuid(const GUID *guid, char *buffer, unsigned size, unsigned *required)
{
	char *folder = class_folder(), key[40], *name;
	int result;
	if (!guid) {
		free(folder);
		return fail(ERROR_INVALID_PARAMETER);
	}
	snprintf(key, sizeof key, "{%08x-%04x-%04x-%02x%02x-%02x%02x%02x%02x%02x%02x}", guid->Data1, guid->Data2, guid->Data3,
		guid->Data4[0], guid->Data4[1], guid->Data4[2], guid->Data4[3], guid->Data4[4], guid->Data4[5], guid->Data4[6], guid->Data4[7]);
	name = folder ? registry_value(folder, key, "Class") : NULL;
	free(folder);
	if (!name)
		return fail(ERROR_INVALID_CLASS);
	result = give(name, buffer, size, required);
	free(name);
	errno = result ? 0 : errno;
	return result;
}
