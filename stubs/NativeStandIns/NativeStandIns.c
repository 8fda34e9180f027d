/* Stands in for the Windows and native entry points on the Indexer's start-up path that Mono on Linux lacks
   (mapped here by the dllmaps in the *.dll.config / *.exe.config files beside it):
   kernel32 SetThreadExecutionState (030 PowerManagement), user32 GetAsyncKeyState (074's tray menu: no key is held),
   EVRPresenter EnableMessageLogging/DisableMessageLogging (018 DigitalLibraryUtility: the video presenter is not
   here, so nothing logs through the callback). */

#define ES_CONTINUOUS 0x80000000u

static unsigned int s_executionState = ES_CONTINUOUS;

/* Returns the previous state, as Windows does; a continuous state is kept until the next continuous call. */
unsigned int SetThreadExecutionState(unsigned int esFlags)
{
	unsigned int previous = s_executionState;
	if (esFlags & ES_CONTINUOUS)
		s_executionState = esFlags;
	return previous;
}

short GetAsyncKeyState(int vKey)
{
	(void) vKey;
	return 0;
}

void EnableMessageLogging(void *callback) { (void) callback; }
void DisableMessageLogging(void) { }
