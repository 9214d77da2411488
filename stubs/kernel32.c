/* Stand-in for the Windows kernel32.dll function SetLocalTime, which the clock's older calendar calls
 * (Ctrl+click on a day) to set the system date. It does not change this machine's clock: it records the
 * date and time asked for, on its output and as a line in the stand-ins' log (see stubs.h). */
#include "stubs.h"

/* SYSTEMTIME: year, month, day of week, day, hour, minute, second, milliseconds. */
int SetLocalTime(const unsigned short *time) {
	char date[24], clock[24];
	char *argv[] = { "SetLocalTime", date, clock };
	snprintf(date, sizeof date, "%04u-%02u-%02u", time[0], time[1], time[3]);
	snprintf(clock, sizeof clock, "%02u:%02u:%02u", time[4], time[5], time[6]);
	RecordRequest("kernel32 SetLocalTime", 3, argv);
	return 1;
}
