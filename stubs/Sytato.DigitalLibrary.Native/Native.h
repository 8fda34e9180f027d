/*
 * Helpers shared by the parts of the Sytato.DigitalLibrary.Native.dll stand-in: UTF-16 strings (the
 * managed side's LPWStr) and BSTRs as Mono makes and frees them off Windows (the byte length in the
 * 4 bytes before the characters, the block freed from there), and the failure HRESULT its engines return.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define E_FAIL ((int) 0x80004005)

static inline size_t Utf16Length(const uint16_t *psz)
{
	size_t cch = 0;
	while (psz[cch] != 0)
		cch++;
	return cch;
}

/* A BSTR of cch characters, copied from pch when it is not NULL. */
static inline uint16_t *NewBstr(const uint16_t *pch, size_t cch)
{
	char *p = (char *) malloc(4 + (cch + 1) * 2);
	uint32_t cb = (uint32_t) (cch * 2);
	uint16_t *pstr = (uint16_t *) (p + 4);
	memcpy(p, &cb, 4);
	if (pch != NULL && cch != 0)
		memcpy(pstr, pch, cch * 2);
	pstr[cch] = 0;
	return pstr;
}

static inline uint16_t *NewBstrFromAscii(const char *psz)
{
	size_t cch = strlen(psz);
	uint16_t *pstr = NewBstr(NULL, cch);
	size_t i;
	for (i = 0; i < cch; i++)
		pstr[i] = (uint16_t) (unsigned char) psz[i];
	return pstr;
}

static inline size_t BstrLength(const uint16_t *pstr)
{
	uint32_t cb;
	memcpy(&cb, (const char *) pstr - 4, 4);
	return cb / 2;
}

static inline void FreeBstr(uint16_t *pstr)
{
	if (pstr != NULL)
		free((char *) pstr - 4);
}
