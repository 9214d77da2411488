/* Shared by the stand-ins of Windows programs in stubs/: each records the request it was given. */
#include <stdio.h>
#include <stdlib.h>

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
