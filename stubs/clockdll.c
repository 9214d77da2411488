/* Stand-in for ClockDll.dll, the clock's registration and usage-count library (outside code that cannot be had).
 * It refuses: every export answers false, whatever is asked; nothing lets a start pass it. */

int RegisterSupport(int addUsage) { return 0; }

int ContinueRunning(void) { return 0; }

int CheckUsageCount(void) { return 0; }
