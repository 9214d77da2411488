/* Stand-in for the Windows program control.exe (Control Panel), which the programs start to open a
 * panel such as "international". There is no Control Panel here: it says which panel was asked for,
 * on its output and as a line in the stand-ins' log (STUBS_LOG, or stubs.log in the temporary folder). */
#include "stubs.h"

int main(int argc, char **argv) {
	return RecordRequest("control.exe", argc, argv);
}
