/* Stand-in for the Windows program Notepad.exe, the clock's default text editor for property sets (.prs): it starts
 * "Notepad.exe" with the file when no other editor is set. There is no Notepad here: it says which file was asked for,
 * on its output and as a line in the stand-ins' log (STUBS_LOG, or stubs.log in the temporary folder). */
#include "stubs.h"

int main(int argc, char **argv) {
	return RecordRequest("Notepad.exe", argc, argv);
}
