/* Stand-in for the Windows winmm.dll (MCI and sndPlaySound), for running the clock under Mono on X11. It plays no sound.
 * mciSendString keeps each alias as a device: its mode and its position move with the clock while it plays, its length
 * comes from the file (WAV header; MP3 frame header and file size), and at the end of a track "play ... notify" sends
 * MM_MCINOTIFY to the notify window. A Mono window handle is its X client window, and Mono's X11 driver turns a
 * ClientMessage of atom _SWF_PostMessageAtom (hwnd, message, wParam, lParam) sent there into that window message.
 * Door commands of a CD drive are appended to the stand-ins' log (see stubs.h). Mapped from "winmm.dll" by <dllmap>. */
#include <pthread.h>
#include <stdint.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <unistd.h>
#include <X11/Xlib.h>
#include "stubs.h"

#define MM_MCINOTIFY 0x3B9
enum { NOTIFY_SUCCESSFUL = 1, NOTIFY_SUPERSEDED = 2, NOTIFY_ABORTED = 4 };
enum { ERR_UNRECOGNIZED_KEYWORD = 259, ERR_UNRECOGNIZED_COMMAND = 261, ERR_INVALID_DEVICE_NAME = 263,
	ERR_FILE_NOT_FOUND = 275, ERR_DUPLICATE_ALIAS = 289, ERR_INVALID_FILE = 296 };
enum { STOPPED, PLAYING, PAUSED };
static const char *modes[] = { "stopped", "playing", "paused" };

typedef struct {
	char alias[128];
	int used, mode, volume;
	double length, position, started; /* ms; position at 'started' (clock ms) while playing */
	Window notify;
} Device;

static Device devices[32];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_t watcher;
static Display *display;

static double Now(void) {
	struct timespec now;
	clock_gettime(CLOCK_MONOTONIC, &now);
	return now.tv_sec * 1000.0 + now.tv_nsec / 1e6;
}

static double Position(Device *device) {
	double position = device->position + (device->mode == PLAYING ? Now() - device->started : 0);
	return position < device->length ? position : device->length;
}

/* Posts MM_MCINOTIFY(code, device id) to the window waiting for the device, if any. */
static void Notify(Device *device, int code) {
	if (!device->notify) return;
	if (!display) display = XOpenDisplay(NULL);
	if (display) {
		XEvent event;
		memset(&event, 0, sizeof event);
		event.xclient.type = ClientMessage;
		event.xclient.window = device->notify;
		event.xclient.message_type = XInternAtom(display, "_SWF_PostMessageAtom", False);
		event.xclient.format = 32;
		event.xclient.data.l[0] = device->notify;
		event.xclient.data.l[1] = MM_MCINOTIFY;
		event.xclient.data.l[2] = code;
		event.xclient.data.l[3] = device - devices + 1;
		XSendEvent(display, device->notify, False, 0, &event);
		XFlush(display);
	}
	device->notify = 0;
}

/* Stops every playing device at its end and notifies it. */
static void *Watch(void *unused) {
	for (;;) {
		pthread_mutex_lock(&lock);
		for (int index = 0; index < 32; index++) {
			Device *device = &devices[index];
			if (device->used && device->mode == PLAYING && Position(device) >= device->length) {
				device->position = device->length;
				device->mode = STOPPED;
				Notify(device, NOTIFY_SUCCESSFUL);
			}
		}
		pthread_mutex_unlock(&lock);
		usleep(10000);
	}
	return NULL;
}

static unsigned Little(const unsigned char *bytes, int count) {
	unsigned value = 0;
	while (count--) value = value << 8 | bytes[count];
	return value;
}

/* Length in ms of a WAV (data size / byte rate) or of an MP3 (size after the ID3 tag / bit rate of the first frame); -1 if neither. */
static double FileLength(FILE *file) {
	unsigned char head[12], chunk[8], frame[4];
	if (fread(head, 1, 12, file) == 12 && !memcmp(head, "RIFF", 4) && !memcmp(head + 8, "WAVE", 4)) {
		unsigned rate = 0;
		while (fread(chunk, 1, 8, file) == 8) {
			unsigned size = Little(chunk + 4, 4);
			if (!memcmp(chunk, "data", 4)) return rate ? size * 1000.0 / rate : -1;
			if (!memcmp(chunk, "fmt ", 4) && size >= 12) {
				unsigned char format[12];
				if (fread(format, 1, 12, file) != 12) break;
				rate = Little(format + 8, 4);
				size -= 12;
			}
			fseek(file, size + (size & 1), SEEK_CUR);
		}
		return -1;
	}
	long start = 0;
	if (!memcmp(head, "ID3", 3)) start = 10 + ((head[6] & 127) << 21 | (head[7] & 127) << 14 | (head[8] & 127) << 7 | (head[9] & 127));
	fseek(file, start, SEEK_SET);
	for (int skipped = 0; skipped < 65536 && fread(frame, 1, 4, file) == 4; skipped++, fseek(file, -3, SEEK_CUR)) {
		int version = frame[1] >> 3 & 3, layer = frame[1] >> 1 & 3, index = frame[2] >> 4;
		if (frame[0] != 0xFF || (frame[1] & 0xE0) != 0xE0 || version == 1 || layer != 1 || index == 0 || index == 15) continue;
		static const int mpeg1[] = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
		static const int mpeg2[] = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
		long offset = ftell(file) - 4;
		fseek(file, 0, SEEK_END);
		return (ftell(file) - offset) * 8.0 / (version == 3 ? mpeg1 : mpeg2)[index];
	}
	return -1;
}

/* The next word of a command, or a "quoted string"; NULL at the end. */
static char *Word(char **rest) {
	char *word = *rest;
	while (*word == ' ') word++;
	if (!*word) return NULL;
	char *end = strchr(word, ' ');
	if (*word == '"') end = strchr(++word, '"');
	if (end) *end++ = 0; else end = word + strlen(word);
	*rest = end;
	return word;
}

static Device *Find(const char *alias) {
	for (int index = 0; index < 32; index++) {
		if (devices[index].used && !strcasecmp(devices[index].alias, alias)) return &devices[index];
	}
	return NULL;
}

static int Open(char *element, char *rest) {
	char *word, *type = "", *alias = element;
	while ((word = Word(&rest))) {
		if (!strcasecmp(word, "type") && (word = Word(&rest))) type = word;
		else if (!strcasecmp(word, "alias") && (word = Word(&rest))) alias = word;
		else if (strcasecmp(word, "shareable") && strcasecmp(word, "wait")) return ERR_UNRECOGNIZED_KEYWORD;
	}
	if (Find(alias)) return ERR_DUPLICATE_ALIAS;
	double length = 0;
	if (strcasecmp(type, "cdaudio")) {
		FILE *file = fopen(element, "rb");
		if (!file) return ERR_FILE_NOT_FOUND;
		length = FileLength(file);
		fclose(file);
		if (length < 0) return ERR_INVALID_FILE;
	}
	for (int index = 0; index < 32; index++) {
		Device *device = &devices[index];
		if (device->used) continue;
		memset(device, 0, sizeof *device);
		device->used = 1;
		device->volume = 1000;
		device->length = length;
		snprintf(device->alias, sizeof device->alias, "%s", alias);
		return 0;
	}
	return ERR_INVALID_DEVICE_NAME;
}

static int Command(char *command, char *returned, unsigned size, Window callback) {
	char *rest = command, *verb = Word(&rest), *name = Word(&rest), *word;
	if (!verb || !name) return ERR_UNRECOGNIZED_COMMAND;
	if (!strcasecmp(verb, "open")) return Open(name, rest);
	Device *device = Find(name);
	if (!device) return ERR_INVALID_DEVICE_NAME;
	int notify = strstr(rest, "notify") != NULL;
	if (!strcasecmp(verb, "close")) {
		Notify(device, NOTIFY_ABORTED);
		device->used = 0;
	} else if (!strcasecmp(verb, "play")) {
		if (device->mode != PLAYING) device->started = Now();
		device->mode = PLAYING;
		if (notify) { Notify(device, NOTIFY_SUPERSEDED); device->notify = callback; }
	} else if (!strcasecmp(verb, "pause")) {
		if (device->mode == PLAYING) { device->position = Position(device); device->mode = PAUSED; }
	} else if (!strcasecmp(verb, "stop")) {
		device->position = Position(device);
		device->mode = STOPPED;
		Notify(device, NOTIFY_ABORTED);
	} else if (!strcasecmp(verb, "resume")) {
		if (device->mode == PAUSED) { device->mode = PLAYING; device->started = Now(); }
	} else if (!strcasecmp(verb, "seek")) {
		if (!(word = Word(&rest)) || strcasecmp(word, "to") || !(word = Word(&rest))) return ERR_UNRECOGNIZED_KEYWORD;
		double position = !strcasecmp(word, "start") ? 0 : !strcasecmp(word, "end") ? device->length : atof(word);
		Notify(device, NOTIFY_ABORTED);
		device->mode = STOPPED;
		device->position = position < device->length ? position : device->length;
	} else if (!strcasecmp(verb, "status")) {
		if (!(word = Word(&rest))) return ERR_UNRECOGNIZED_KEYWORD;
		if (!strcasecmp(word, "mode")) snprintf(returned, size, "%s", modes[device->mode]);
		else if (!strcasecmp(word, "position")) snprintf(returned, size, "%.0f", Position(device));
		else if (!strcasecmp(word, "length")) snprintf(returned, size, "%.0f", device->length);
		else if (!strcasecmp(word, "volume")) snprintf(returned, size, "%d", device->volume);
		else return ERR_UNRECOGNIZED_KEYWORD;
	} else if (!strcasecmp(verb, "setaudio")) {
		if (!(word = Word(&rest)) || strcasecmp(word, "volume") || !(word = Word(&rest)) || strcasecmp(word, "to") || !(word = Word(&rest))) return ERR_UNRECOGNIZED_KEYWORD;
		device->volume = atoi(word);
	} else if (!strcasecmp(verb, "set")) {
		if (!(word = Word(&rest)) || strcasecmp(word, "door") || !(word = Word(&rest)) || (strcasecmp(word, "open") && strcasecmp(word, "closed"))) return ERR_UNRECOGNIZED_KEYWORD;
		char request[256], *argv[] = { NULL, request };
		snprintf(request, sizeof request, "set %s door %s", device->alias, word);
		RecordRequest("winmm", 2, argv);
	} else return ERR_UNRECOGNIZED_COMMAND;
	return 0;
}

/* mciSendString(command, returned, size, callback window): 0 or an MCI error number. Mono passes the strings in UTF-8. */
int mciSendString(const char *command, char *returned, unsigned size, void *callback) {
	char copy[4096];
	snprintf(copy, sizeof copy, "%s", command ? command : "");
	if (returned && size) *returned = 0; else size = 0;
	pthread_mutex_lock(&lock);
	if (!watcher) pthread_create(&watcher, NULL, Watch, NULL);
	int result = Command(copy, returned, size, (Window)(uintptr_t)callback);
	pthread_mutex_unlock(&lock);
	return result;
}

/* sndPlaySound(file name or image in memory, flags): plays nothing; succeeds for a readable file, an image, or NULL (stop). */
int sndPlaySound(const char *sound, unsigned flags) {
	if (!sound || flags & 4) return 1;
	FILE *file = fopen(sound, "rb");
	if (file) fclose(file);
	return file != NULL;
}
