/*
 * The macro parser of Sytato.DigitalLibrary.Native.dll (018's DieselParser), written for the stand-in.
 * Parse expands each macro call $(name,argument,...) (macro start '$', open '(', close ')' and
 * delimiter ',', as DieselParser gives them): the calls nested in a call are expanded first, then a
 * macro added with AddMacro is handed with its arguments to the managed callback, and the BSTR it
 * returns takes the call's place. A call of a macro not added stays as written (its nested calls
 * expanded), as does all other text, an unclosed call included. Names match case-sensitively. The
 * variables are kept per parser.
 */
#include "Native.h"

#define c_chMacroStart '$'
#define c_chMacroOpen '('
#define c_chMacroClose ')'
#define c_chMacroDelimiter ','

typedef uint16_t *(*ExecuteDieselMacro)(const uint16_t *pszName, int nParameters, uint16_t **ppszParameters);

typedef struct Entry
{
	uint16_t *pszName;
	uint16_t *pszValue;
	struct Entry *pNext;
} Entry;

typedef struct
{
	ExecuteDieselMacro pfnExecuteMacro;
	Entry *pMacros;
	Entry *pVariables;
} DieselParser;

/* A growing UTF-16 text, always NUL-terminated. */
typedef struct
{
	uint16_t *pch;
	size_t cch;
	size_t cchAlloc;
} Text;

static void Text_Append(Text *pText, const uint16_t *pch, size_t cch)
{
	if (pText->pch == NULL || pText->cch + cch + 1 > pText->cchAlloc)
	{
		size_t cchAlloc = (pText->cch + cch + 1) * 2;
		pText->pch = (uint16_t *) realloc(pText->pch, cchAlloc * 2);
		pText->cchAlloc = cchAlloc;
	}
	if (cch != 0)
		memcpy(pText->pch + pText->cch, pch, cch * 2);
	pText->cch += cch;
	pText->pch[pText->cch] = 0;
}

static void Text_AppendChar(Text *pText, uint16_t ch)
{
	Text_Append(pText, &ch, 1);
}

static uint16_t *CopyString(const uint16_t *psz)
{
	size_t cb;
	uint16_t *pszCopy;
	if (psz == NULL)
		return NULL;
	cb = (Utf16Length(psz) + 1) * 2;
	pszCopy = (uint16_t *) malloc(cb);
	memcpy(pszCopy, psz, cb);
	return pszCopy;
}

static int EqualStrings(const uint16_t *psz1, const uint16_t *psz2)
{
	while (*psz1 != 0 && *psz1 == *psz2)
	{
		psz1++;
		psz2++;
	}
	return *psz1 == *psz2;
}

static Entry **FindEntry(Entry **ppEntry, const uint16_t *pszName)
{
	while (*ppEntry != NULL && !EqualStrings((*ppEntry)->pszName, pszName))
		ppEntry = &(*ppEntry)->pNext;
	return ppEntry;
}

static void FreeEntries(Entry *pEntry)
{
	while (pEntry != NULL)
	{
		Entry *pNext = pEntry->pNext;
		free(pEntry->pszName);
		free(pEntry->pszValue);
		free(pEntry);
		pEntry = pNext;
	}
}

static int IsCallStart(const uint16_t *pch, size_t cch, size_t i)
{
	return pch[i] == c_chMacroStart && i + 1 < cch && pch[i + 1] == c_chMacroOpen;
}

/*
 * Expands the call that starts at *pi (at its macro start) into pOut and moves *pi past its close;
 * returns 0 and leaves both as they are when the call is not closed.
 */
static int ExpandCall(DieselParser *pParser, const uint16_t *pch, size_t cch, size_t *pi, Text *pOut)
{
	Text *pFields = NULL;
	int nFields = 0;
	int nDepth = 0;
	int bClosed = 0;
	size_t i = *pi + 2;
	int nField;

	pFields = (Text *) calloc(1, sizeof(Text));
	nFields = 1;
	Text_Append(&pFields[0], NULL, 0);
	while (i < cch && !bClosed)
	{
		Text *pField = &pFields[nFields - 1];
		uint16_t ch = pch[i];
		if (IsCallStart(pch, cch, i) && ExpandCall(pParser, pch, cch, &i, pField))
			continue;
		if (ch == c_chMacroClose && nDepth == 0)
			bClosed = 1;
		else if (ch == c_chMacroDelimiter && nDepth == 0)
		{
			pFields = (Text *) realloc(pFields, (nFields + 1) * sizeof(Text));
			memset(&pFields[nFields], 0, sizeof(Text));
			Text_Append(&pFields[nFields], NULL, 0);
			nFields++;
		}
		else
		{
			if (ch == c_chMacroOpen)
				nDepth++;
			else if (ch == c_chMacroClose)
				nDepth--;
			Text_AppendChar(pField, ch);
		}
		i++;
	}

	if (bClosed)
	{
		if (*FindEntry(&pParser->pMacros, pFields[0].pch) != NULL)
		{
			uint16_t **ppszParameters = (uint16_t **) malloc(nFields * sizeof(uint16_t *));
			uint16_t *pstrResult;
			for (nField = 1; nField < nFields; nField++)
				ppszParameters[nField - 1] = pFields[nField].pch;
			pstrResult = pParser->pfnExecuteMacro(pFields[0].pch, nFields - 1, ppszParameters);
			if (pstrResult != NULL)
				Text_Append(pOut, pstrResult, BstrLength(pstrResult));
			FreeBstr(pstrResult);
			free(ppszParameters);
		}
		else
		{
			Text_AppendChar(pOut, c_chMacroStart);
			Text_AppendChar(pOut, c_chMacroOpen);
			for (nField = 0; nField < nFields; nField++)
			{
				if (nField != 0)
					Text_AppendChar(pOut, c_chMacroDelimiter);
				Text_Append(pOut, pFields[nField].pch, pFields[nField].cch);
			}
			Text_AppendChar(pOut, c_chMacroClose);
		}
		*pi = i;
	}

	for (nField = 0; nField < nFields; nField++)
		free(pFields[nField].pch);
	free(pFields);
	return bClosed;
}

void *DieselParser_New(ExecuteDieselMacro pfnExecuteMacro)
{
	DieselParser *pParser = (DieselParser *) calloc(1, sizeof(DieselParser));
	pParser->pfnExecuteMacro = pfnExecuteMacro;
	return pParser;
}

void DieselParser_Delete(void *p)
{
	DieselParser *pParser = (DieselParser *) p;
	FreeEntries(pParser->pMacros);
	FreeEntries(pParser->pVariables);
	free(pParser);
}

void DieselParser_AddMacro(void *p, const uint16_t *pszName)
{
	DieselParser *pParser = (DieselParser *) p;
	Entry **ppEntry = FindEntry(&pParser->pMacros, pszName);
	if (*ppEntry == NULL)
	{
		*ppEntry = (Entry *) calloc(1, sizeof(Entry));
		(*ppEntry)->pszName = CopyString(pszName);
	}
}

uint8_t DieselParser_IsMacroDefined(void *p, const uint16_t *pszName)
{
	return *FindEntry(&((DieselParser *) p)->pMacros, pszName) != NULL;
}

uint16_t *DieselParser_GetVariable(void *p, const uint16_t *pszName)
{
	Entry *pEntry = *FindEntry(&((DieselParser *) p)->pVariables, pszName);
	if (pEntry == NULL || pEntry->pszValue == NULL)
		return NULL;
	return NewBstr(pEntry->pszValue, Utf16Length(pEntry->pszValue));
}

void DieselParser_SetVariable(void *p, const uint16_t *pszName, const uint16_t *pszValue)
{
	Entry **ppEntry = FindEntry(&((DieselParser *) p)->pVariables, pszName);
	if (*ppEntry == NULL)
	{
		*ppEntry = (Entry *) calloc(1, sizeof(Entry));
		(*ppEntry)->pszName = CopyString(pszName);
	}
	free((*ppEntry)->pszValue);
	(*ppEntry)->pszValue = CopyString(pszValue);
}

uint8_t DieselParser_ExistsVariable(void *p, const uint16_t *pszName)
{
	return *FindEntry(&((DieselParser *) p)->pVariables, pszName) != NULL;
}

void DieselParser_DeleteVariable(void *p, const uint16_t *pszName)
{
	Entry **ppEntry = FindEntry(&((DieselParser *) p)->pVariables, pszName);
	Entry *pEntry = *ppEntry;
	if (pEntry != NULL)
	{
		*ppEntry = pEntry->pNext;
		pEntry->pNext = NULL;
		FreeEntries(pEntry);
	}
}

uint16_t *DieselParser_Parse(void *p, const uint16_t *psz)
{
	Text text = { NULL, 0, 0 };
	size_t cch, i = 0;
	uint16_t *pstrResult;
	if (psz == NULL)
		return NULL;
	cch = Utf16Length(psz);
	Text_Append(&text, NULL, 0);
	while (i < cch)
	{
		if (IsCallStart(psz, cch, i) && ExpandCall((DieselParser *) p, psz, cch, &i, &text))
			continue;
		Text_AppendChar(&text, psz[i]);
		i++;
	}
	pstrResult = NewBstr(text.pch, text.cch);
	free(text.pch);
	return pstrResult;
}
