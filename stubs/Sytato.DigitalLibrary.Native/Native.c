/*
 * Stand-in for Sytato.DigitalLibrary.Native.dll, the native licence and resource-volume engine of
 * Sytato.DigitalLibrary (018's NativeMethods). It holds no licences: it unlocks no feature, knows no
 * licence version, has no pending products and opens no encrypted volume, EFS volume or resource file
 * (so every resource that needs a licence stays closed). Its database key is empty (the licence
 * database is stored plain). Native logging is accepted and does nothing. It patches no resource
 * (PatchResource refuses: no licence). Its stream proxies hold no stream (none is attached; each stream
 * call fails), and a managed stream handed to it is only kept, as nothing here reads it.
 * The other parts: DieselParser.c, SyntaxDatabase.c, JavaScriptContext.c, VideoPlayer.c.
 */
#include "Native.h"

typedef struct { int nKind; } Handle;

static void *NewHandle(int nKind)
{
	Handle *p = (Handle *) malloc(sizeof(Handle));
	p->nKind = nKind;
	return p;
}

/* A BSTR as Mono frees it off Windows: the byte length in the 4 bytes before the characters. */
static uint16_t *EmptyBstr(void)
{
	char *p = (char *) calloc(1, 4 + 2);
	return (uint16_t *) (p + 4);
}

void EnableLogging(void *callback) { (void) callback; }
void DisableLogging(void) { }
void EnableMessageLogging(void *callback) { (void) callback; }
void DisableMessageLogging(void) { }

/* Licence manager core. */
void *LicenseManagerCore_New(const uint16_t *pszPath) { (void) pszPath; return NewHandle(1); }
void LicenseManagerCore_LoadCore(void *p) { (void) p; }
uint16_t *LicenseManagerCore_GetLorvinixUserIdCore(void *p) { (void) p; return NULL; }
uint16_t *LicenseManagerCore_GetServerLicensesVersionCore(void *p) { (void) p; return NULL; }
uint16_t *LicenseManagerCore_GetLocalLicensesVersionCore(void *p) { (void) p; return NULL; }
uint8_t LicenseManagerCore_GetPersonalBookBuilderKey(void *p, uint16_t **pstrCommerceId, uint8_t *pabyKey, int *pnKeyLength)
{
	(void) p; (void) pabyKey; (void) pnKeyLength;
	*pstrCommerceId = NULL;
	return 0;
}
uint16_t *LicenseManagerCore_GetDatabaseEncryptionKey(void *p) { (void) p; return EmptyBstr(); }
int LicenseManagerCore_GetPendingProductCountCore(void *p) { (void) p; return 0; }
void LicenseManagerCore_GetPendingProductCore(void *p, int nProduct, uint16_t **pstrId, uint16_t **pstrName, uint16_t **pstrSerialNumber, int *pnRemainingSeconds)
{
	(void) p; (void) nProduct; (void) pnRemainingSeconds;
	*pstrId = NULL;
	*pstrName = NULL;
	*pstrSerialNumber = NULL;
}
uint8_t LicenseManagerCore_SetSerialNumberCore(void *p, const uint16_t *pszId, const uint16_t *pszSerialNumber, uint16_t **pstrNewId, uint16_t **pstrNewName, uint16_t **pstrCanonicalSerialNumber, int *pnRemainingSeconds)
{
	(void) p; (void) pszId; (void) pszSerialNumber; (void) pnRemainingSeconds;
	*pstrNewId = NULL;
	*pstrNewName = NULL;
	*pstrCanonicalSerialNumber = NULL;
	return 0;
}
uint8_t LicenseManagerCore_DeletePendingProductCore(void *p, const uint16_t *pszId) { (void) p; (void) pszId; return 0; }
uint8_t LicenseManagerCore_IsFeatureUnlockedCore(void *p, const uint16_t *pszCommerceId) { (void) p; (void) pszCommerceId; return 0; }
uint8_t LicenseManagerCore_SetLicensesCore(void *p, void *pStream) { (void) p; (void) pStream; return 0; }
void *LicenseManagerCore_ToLicenseManagerCore(void *p, void *pNewCore) { (void) p; (void) pNewCore; return NewHandle(1); }
void LicenseManagerCore_Delete(void *p) { free(p); }

/* Encrypted volumes: none opens. */
void *EncryptedVolume_New(void) { return NewHandle(2); }
void *EncryptedVolume_CopyCtor(void *p) { (void) p; return NewHandle(2); }
uint8_t EncryptedVolume_Open(void *p, void *pLicenseManager, const uint16_t *pszFilePath) { (void) p; (void) pLicenseManager; (void) pszFilePath; return 0; }
void *EncryptedVolume_OpenFile(void *p, const uint16_t *pszFileName) { (void) p; (void) pszFileName; return NULL; }
void *EncryptedVolume_OpenDatabase(void *p, const uint16_t *pszFileName) { (void) p; (void) pszFileName; return NULL; }
uint16_t *EncryptedVolume_CreateConnectionStringDataSource(void *p, const uint16_t *pszFileName, uint8_t bUseCerod) { (void) p; (void) pszFileName; (void) bUseCerod; return NULL; }
uint16_t *EncryptedVolume_GetResourceId(void *p) { (void) p; return NULL; }
uint16_t *EncryptedVolume_GetResourceVersion(void *p) { (void) p; return NULL; }
uint16_t *EncryptedVolume_GetResourceDriverName(void *p) { (void) p; return NULL; }
uint16_t *EncryptedVolume_GetResourceDriverVersion(void *p) { (void) p; return NULL; }
void EncryptedVolume_Delete(void *p) { free(p); }

/* Resource files and EFS volumes: none opens. */
void *CSytatoFile_New(void) { return NewHandle(3); }
uint8_t CSytatoFile_IsOpen(void *p) { (void) p; return 0; }
void CSytatoFile_CloseFile(void *p) { (void) p; }
uint16_t *CSytatoFile_GetStartPath(void *p) { (void) p; return NULL; }
uint8_t CSytatoFile_OpenFile(void *p, void *pLicenseManager, const uint16_t *pszFile) { (void) p; (void) pLicenseManager; (void) pszFile; return 0; }
void *CSytatoFile_OpenStream(void *p, const uint16_t *pszFile) { (void) p; (void) pszFile; return NULL; }
void CSytatoFile_Delete(void *p) { free(p); }
void *EfsVolumeProxy_New(void) { return NewHandle(4); }
void *EfsVolumeProxy_CopyCtor(void *p) { (void) p; return NewHandle(4); }
uint8_t EfsVolumeProxy_TryOpenFromFile(void *p, void *pLicenseManager, const uint16_t *pszFileName, const uint16_t *pszMetadataPath) { (void) p; (void) pLicenseManager; (void) pszFileName; (void) pszMetadataPath; return 0; }
void *EfsVolumeProxy_TryOpenStream(void *p, const uint16_t *pszFileName) { (void) p; (void) pszFileName; return NULL; }
void EfsVolumeProxy_Delete(void *p) { free(p); }

/* Resource patches: none is applied without a licence. */
uint8_t PatchResource(void *pLicenseManager, const uint16_t *pszSourcePath, const uint16_t *pszPatchPath, const uint16_t *pszOutputPath)
{
	(void) pLicenseManager; (void) pszSourcePath; (void) pszPatchPath; (void) pszOutputPath;
	return 0;
}

/* Stream proxies: no stream is attached, so every stream call fails. */
void *IStreamProxy_New(void) { return NewHandle(5); }
uint8_t IStreamProxy_Attach(void *p, void *pStream) { (void) p; (void) pStream; return 0; }
int IStreamProxy_Flush(void *p) { (void) p; return E_FAIL; }
int IStreamProxy_GetAccessModes(void *p, uint8_t *pbCanRead, uint8_t *pbCanWrite, uint8_t *pbCanSeek)
{
	(void) p;
	*pbCanRead = 0;
	*pbCanWrite = 0;
	*pbCanSeek = 0;
	return E_FAIL;
}
int IStreamProxy_GetLength(void *p, int64_t *pnLength) { (void) p; *pnLength = 0; return E_FAIL; }
int IStreamProxy_GetPosition(void *p, int64_t *pnPosition) { (void) p; *pnPosition = 0; return E_FAIL; }
int IStreamProxy_Read(void *p, void *pBuffer, int nOffset, int nCount, int *pnRead) { (void) p; (void) pBuffer; (void) nOffset; (void) nCount; *pnRead = 0; return E_FAIL; }
int IStreamProxy_ReadByte(void *p, int *pnByte) { (void) p; *pnByte = -1; return E_FAIL; }
int IStreamProxy_Seek(void *p, int64_t nOffset, int nOrigin, int64_t *pnNewPosition) { (void) p; (void) nOffset; (void) nOrigin; *pnNewPosition = 0; return E_FAIL; }
void IStreamProxy_Delete(void *p) { free(p); }

/* Managed streams: the stream's callbacks are kept with it; nothing here reads it. */
typedef struct
{
	void *pfnSeek;
	void *pfnRead;
	void *pfnStat;
} ManagedStream;

void *ManagedStream_New(void *pfnSeek, void *pfnRead, void *pfnStat)
{
	ManagedStream *pStream = (ManagedStream *) malloc(sizeof(ManagedStream));
	pStream->pfnSeek = pfnSeek;
	pStream->pfnRead = pfnRead;
	pStream->pfnStat = pfnStat;
	return pStream;
}
void ManagedStream_Delete(void *p) { free(p); }
