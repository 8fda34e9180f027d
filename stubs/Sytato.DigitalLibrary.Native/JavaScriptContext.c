/*
 * Stand-in for the JavaScript engine of Sytato.DigitalLibrary.Native.dll that the citation formats run
 * on (018's ScriptEngine, JavaScriptContext_*): the engine is not here, so it makes no context (an
 * invalid handle) and runs no script: each run returns no value and an error text.
 */
#include "Native.h"

void *JavaScriptContext_New(void) { return NULL; }
uint16_t *JavaScriptContext_ExecuteReturnString(void *p, const uint16_t *pszSource, const uint16_t *pszName, uint16_t **pstrError)
{
	(void) p; (void) pszSource; (void) pszName;
	*pstrError = NewBstrFromAscii("No JavaScript engine is available to run the script.");
	return NULL;
}
void JavaScriptContext_Delete(void *p) { (void) p; }
