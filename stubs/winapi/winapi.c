/* Stand-in for the Windows calls of Program.Main's console branch (user32.dll, kernel32).
 * There is no cmd window on this platform: GetForegroundWindow reports none and its process is
 * this one, so the program takes its AllocConsole branch; the process already has a console. */
#include <unistd.h>

void *GetForegroundWindow(void) { return 0; }

unsigned int GetWindowThreadProcessId(void *hWnd, int *lpdwProcessId)
{
    *lpdwProcessId = (int)getpid();
    return 0;
}

int AllocConsole(void) { return 1; }

int AttachConsole(int dwProcessId) { return 1; }
