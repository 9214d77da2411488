/* Shared by the stand-ins in stubs/: the programs record the request they were given, the DLLs that draw reach libgdiplus. */
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>

/* A function of libgdiplus (already loaded by Mono's System.Drawing), or NULL. */
static void *Gdiplus(const char *name) {
	static void *library;
	if (!library) library = dlopen("libgdiplus.so.0", RTLD_LAZY);
	return library ? dlsym(library, name) : NULL;
}

/* Prints "program arguments" and appends it to the stand-ins' log; a request always succeeds. */
static int RecordRequest(const char *program, int argc, char **argv) {
	const char *log = getenv("STUBS_LOG");
	char path[4096];
	if (!log) {
		const char *folder = getenv("TMPDIR");
		snprintf(path, sizeof path, "%s/stubs.log", folder ? folder : "/tmp");
		log = path;
	}
	FILE *files[2] = { stdout, fopen(log, "a") };
	for (int index = 0; index < 2; index++) {
		if (!files[index]) continue;
		fputs(program, files[index]);
		for (int arg = 1; arg < argc; arg++) fprintf(files[index], " %s", argv[arg]);
		fputc('\n', files[index]);
	}
	if (files[1]) fclose(files[1]);
	return 0;
}
