/*
 * A stand-in for Linux of the Windows DLLs that Program calls (KERNEL32, USER32, OLEAUT32, MSVCR100,
 * MSVCP100, mfc100): only the functions it calls, built 32-bit as libwin32.so and found
 * through the dll map of Program.exe.config. What libc does itself (strstr, strchr, strnlen,
 * memmove, malloc, free, fopen) is not written here: the map finds it in libc, which this library
 * links. MessageBoxA and DispatchMessageA stand in for a desktop that is not there.
 */
#define _GNU_SOURCE
#define _FILE_OFFSET_BITS 64
#define _TIME_BITS 64
#include <ctype.h>
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/random.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define WINAPI __attribute__((stdcall))
#define THISCALL __attribute__((thiscall))

/* KERNEL32: pointers are kept encoded with a secret of the process. */
static uint32_t pointer_secret;

static void __attribute__((constructor)) make_pointer_secret(void)
{
	while (pointer_secret == 0 && getrandom(&pointer_secret, sizeof pointer_secret, 0) >= 0)
		;
}

static uint32_t rotate_right(uint32_t value, unsigned bits)
{
	bits &= 31;
	return bits ? (value >> bits) | (value << (32 - bits)) : value;
}

void *WINAPI EncodePointer(void *ptr)
{
	return (void *)rotate_right((uint32_t)ptr ^ pointer_secret, pointer_secret);
}

void *WINAPI DecodePointer(void *ptr)
{
	return (void *)(rotate_right((uint32_t)ptr, 32 - (pointer_secret & 31)) ^ pointer_secret);
}

int WINAPI InterlockedDecrement(int *addend)
{
	return __sync_sub_and_fetch(addend, 1);
}

/* The main image is the .exe that Mono runs: the first argument that ends in .exe. */
static void *map_main_image(void)
{
	static char args[32768];
	const char *path = "/proc/self/exe";
	int fd = open("/proc/self/cmdline", O_RDONLY);
	ssize_t size = fd < 0 ? 0 : read(fd, args, sizeof args - 1);
	if (fd >= 0)
		close(fd);
	for (char *arg = args; size > 0 && arg < args + size; arg += strlen(arg) + 1) {
		size_t length = strlen(arg);
		if (length > 4 && strcasecmp(arg + length - 4, ".exe") == 0) {
			path = arg;
			break;
		}
	}
	struct stat st;
	void *image = NULL;
	fd = open(path, O_RDONLY);
	if (fd >= 0 && fstat(fd, &st) == 0) {
		image = mmap(NULL, st.st_size, PROT_READ, MAP_PRIVATE, fd, 0);
		if (image == MAP_FAILED)
			image = NULL;
	}
	if (fd >= 0)
		close(fd);
	return image;
}

/* Only the main image (name NULL) is known here. */
void *WINAPI GetModuleHandleW(const uint16_t *name)
{
	static void *image;
	if (name != NULL)
		return NULL;
	if (image == NULL)
		image = map_main_image();
	return image;
}

void WINAPI DeleteCriticalSection(void *section)
{
	/* No debug information or semaphore is made for a section here, so releasing it clears it. */
	memset(section, 0, 24);
}

int WINAPI CopyFileA(const char *from, const char *to, int fail_if_exists)
{
	struct stat st;
	int in = open(from, O_RDONLY);
	if (in < 0)
		return 0;
	int out = fstat(in, &st) != 0 ? -1 : open(to, O_WRONLY | O_CREAT | O_TRUNC | (fail_if_exists ? O_EXCL : 0), st.st_mode & 0777);
	if (out < 0) {
		close(in);
		return 0;
	}
	char buffer[65536];
	ssize_t count;
	int ok = 1;
	while ((count = read(in, buffer, sizeof buffer)) > 0)
		if (write(out, buffer, count) != count) {
			ok = 0;
			break;
		}
	close(in);
	if (close(out) != 0 || count < 0)
		ok = 0;
	return ok;
}

int WINAPI MoveFileA(const char *from, const char *to)
{
	if (access(to, F_OK) == 0)
		return 0;
	if (rename(from, to) == 0)
		return 1;
	return errno == EXDEV && CopyFileA(from, to, 1) && unlink(from) == 0;
}

int WINAPI CreateDirectoryA(const char *path, void *security_attributes)
{
	return mkdir(path, 0777) == 0;
}

static char *trim(char *text)
{
	while (isspace((unsigned char)*text))
		text++;
	char *end = text + strlen(text);
	while (end > text && isspace((unsigned char)end[-1]))
		*--end = 0;
	return text;
}

/* Finds key in [section] of an INI file, names compared without case, and copies its value. */
static int profile_value(const char *section, const char *key, const char *file, char *value, size_t size)
{
	char line[1024];
	int in_section = 0, found = 0;
	FILE *f = fopen(file, "r");
	if (f == NULL)
		return 0;
	while (!found && fgets(line, sizeof line, f)) {
		char *text = trim(line);
		char *end = strchr(text, ']');
		char *equals = strchr(text, '=');
		if (*text == '[' && end != NULL) {
			*end = 0;
			in_section = strcasecmp(trim(text + 1), section) == 0;
		} else if (in_section && equals != NULL) {
			*equals = 0;
			if (strcasecmp(trim(text), key) == 0) {
				snprintf(value, size, "%s", trim(equals + 1));
				found = 1;
			}
		}
	}
	fclose(f);
	return found;
}

unsigned WINAPI GetPrivateProfileStringA(const char *section, const char *key, const char *fallback, char *out, unsigned size, const char *file)
{
	char value[1024];
	if (size == 0)
		return 0;
	if (!profile_value(section, key, file, value, sizeof value))
		snprintf(value, sizeof value, "%s", fallback != NULL ? fallback : "");
	snprintf(out, size, "%s", value);
	return strlen(out);
}

unsigned WINAPI GetPrivateProfileIntA(const char *section, const char *key, int fallback, const char *file)
{
	char value[1024];
	return profile_value(section, key, file, value, sizeof value) ? (unsigned)strtol(value, NULL, 10) : (unsigned)fallback;
}

/* USER32: there is no desktop. */
int WINAPI MessageBoxA(void *window, const char *text, const char *caption, unsigned type)
{
	fprintf(stderr, "%s: %s\n", caption != NULL ? caption : "Error", text != NULL ? text : "");
	return 1; /* IDOK */
}

int WINAPI DispatchMessageA(const void *message)
{
	return 0; /* no window to dispatch to */
}

/* OLEAUT32: a BSTR has its byte count in the 4 bytes before the text and two zero bytes after. */
uint16_t *WINAPI SysAllocStringByteLen(const char *text, unsigned length)
{
	uint32_t *block = malloc(4 + length + 2);
	if (block == NULL)
		return NULL;
	block[0] = length;
	char *chars = (char *)(block + 1);
	if (text != NULL)
		memcpy(chars, text, length);
	chars[length] = chars[length + 1] = 0;
	return (uint16_t *)chars;
}

unsigned WINAPI SysStringByteLen(const uint16_t *bstr)
{
	return bstr != NULL ? ((const uint32_t *)bstr)[-1] : 0;
}

#define VT_BSTR 8
/* The types copied by value: VT_EMPTY to VT_BSTR, VT_ERROR, VT_BOOL, VT_DECIMAL, VT_I1 to VT_UINT. */
#define VT_BY_VALUE 0x00FF4DFFu

int WINAPI VariantCopy(void *dest, const void *src)
{
	uint16_t type = *(const uint16_t *)src;
	uint8_t copy[16];
	if (dest == src)
		return 0;
	if (type >= 32 || !(VT_BY_VALUE & (1u << type)))
		return (int)0x80020008; /* DISP_E_BADVARTYPE */
	memcpy(copy, src, sizeof copy);
	uint16_t **bstr = (uint16_t **)(copy + 8);
	if (type == VT_BSTR && *bstr != NULL && (*bstr = SysAllocStringByteLen((const char *)*bstr, SysStringByteLen(*bstr))) == NULL)
		return (int)0x8007000E; /* E_OUTOFMEMORY */
	if (*(uint16_t *)dest == VT_BSTR && *(uint16_t **)((char *)dest + 8) != NULL)
		free(*(uint32_t **)((char *)dest + 8) - 1);
	memcpy(dest, copy, sizeof copy);
	return 0;
}

/* MSVCR100: the C runtime. */
static int app_type, fmode, commode, per_thread_locale = 2;

void __set_app_type(int type)
{
	app_type = type;
}

int *__p__fmode(void)
{
	return &fmode;
}

int *__p__commode(void)
{
	return &commode;
}

/* 1 or -1 gives each thread its own locale, 2 one global locale; answers the setting before. */
int _configthreadlocale(int type)
{
	int before = per_thread_locale;
	if (type == 1 || type == -1)
		per_thread_locale = 1;
	else if (type == 2)
		per_thread_locale = 2;
	return before;
}

void _cexit(void)
{
	fflush(NULL);
}

int _access(const char *path, int mode)
{
	return access(path, mode & 6) == 0 ? 0 : -1;
}

int _fileno(FILE *stream)
{
	return fileno(stream);
}

/* The 32-bit Windows layout of _stat64i32. */
struct stat64i32 {
	uint32_t dev;
	uint16_t ino, mode;
	int16_t nlink, uid, gid, pad;
	uint32_t rdev;
	int32_t size;
	int64_t atime, mtime, ctime;
} __attribute__((packed));
_Static_assert(sizeof(struct stat64i32) == 48, "_stat64i32 is 48 bytes");

int _fstat64i32(int fd, struct stat64i32 *out)
{
	struct stat st;
	if (fstat(fd, &st) != 0)
		return -1;
	struct stat64i32 win = { st.st_dev, st.st_ino, st.st_mode, st.st_nlink, st.st_uid, st.st_gid, 0,
		st.st_rdev, (int32_t)st.st_size, st.st_atime, st.st_mtime, st.st_ctime };
	*out = win;
	return 0;
}

int64_t _time64(int64_t *out)
{
	time_t now = time(NULL);
	if (out != NULL)
		*out = now;
	return now;
}

/* The first nine ints of struct tm are the Windows tm. */
struct tm *_localtime64(const int64_t *when)
{
	time_t value = (time_t)*when;
	return localtime(&value);
}

int memcpy_s(void *dest, size_t dest_size, const void *src, size_t count)
{
	if (count == 0)
		return 0;
	if (dest == NULL)
		return EINVAL;
	if (src == NULL || dest_size < count) {
		memset(dest, 0, dest_size);
		return src == NULL ? EINVAL : ERANGE;
	}
	memcpy(dest, src, count);
	return 0;
}

void __ExceptionPtrCopy(void *dest, const void *src)
{
	memcpy(dest, src, 8);
}

void WINAPI AfxThrowMemoryException(void);

/* operator new and operator delete; the dll map gives their export names. MFC's new throws. */
void *operator_new(unsigned size)
{
	void *block = malloc(size != 0 ? size : 1);
	if (block == NULL)
		AfxThrowMemoryException();
	return block;
}

void operator_delete(void *block)
{
	free(block);
}

/* std::exception: what-text at offset 4, its free flag at offset 8. */
void THISCALL exception_destruct(void *exception)
{
	char **what = (char **)((char *)exception + 4);
	char *free_what = (char *)exception + 8;
	if (*free_what)
		free(*what);
	*what = NULL;
	*free_what = 0;
}

/* MSVCP100: std::locale::facet keeps its references at offset 4. */
void THISCALL facet_incref(void *facet)
{
	__sync_fetch_and_add((int *)((char *)facet + 4), 1);
}

/* mfc100: the shared empty string data (manager, length, allocated length, references, text). Its
   first reference is the library's own, so it is never freed. */
static struct {
	void *manager;
	int length, allocated, references;
	char text[2];
} nil_string = { NULL, 0, 0, 1, { 0, 0 } };

void *THISCALL StringConstruct(char **string)
{
	__sync_fetch_and_add(&nil_string.references, 1);
	*string = nil_string.text;
	return string;
}

/* The C# caller gets the exception through Mono's embedding API. A P/Invoke runs in Mono's GC-safe
   state, where the runtime must not be entered (a contended runtime lock aborts the process), so the
   thread first goes back to the managed state, the one the C# catch runs in. */
static void *mono(const char *name)
{
	return dlsym(RTLD_DEFAULT, name);
}

static void enter_runtime(void)
{
	void *(*unsafe_region)(void **) = mono("mono_threads_enter_gc_unsafe_region_unbalanced");
	void *stack;
	unsafe_region(&stack);
}

void WINAPI AfxThrowMemoryException(void)
{
	void *(*out_of_memory)(void) = mono("mono_get_exception_out_of_memory");
	void (*raise)(void *) = mono("mono_raise_exception");
	enter_runtime();
	raise(out_of_memory());
}

void WINAPI AfxThrowOleException(int hr)
{
	void *(*corlib)(void) = mono("mono_get_corlib");
	void *(*from_name)(void *, const char *, const char *, const char *) = mono("mono_exception_from_name_msg");
	void *(*exception_class)(void) = mono("mono_get_exception_class");
	void *(*method)(void *, const char *, int) = mono("mono_class_get_method_from_name");
	void *(*invoke)(void *, void *, void **, void **) = mono("mono_runtime_invoke");
	void (*raise)(void *) = mono("mono_raise_exception");
	char message[64];
	snprintf(message, sizeof message, "OLE error 0x%08X", (unsigned)hr);
	enter_runtime();
	void *exception = from_name(corlib(), "System.Runtime.InteropServices", "COMException", message);
	void *args[1] = { &hr };
	invoke(method(exception_class(), "set_HResult", 1), exception, args, NULL);
	raise(exception);
}
