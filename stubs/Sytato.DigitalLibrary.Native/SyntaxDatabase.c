/*
 * Stand-in for the syntax database engine of Sytato.DigitalLibrary.Native.dll (018's SyntaxDatabase,
 * EmdrosDatabase_* and EmdrosDatabaseQueryResult_*): the engine is not here, so it opens no database
 * (an invalid handle), makes no query result, runs no MQL query and has no hits, hit labels, converted
 * results or terms; each call answers the failure its managed wrapper checks for.
 */
#include "Native.h"

void *EmdrosDatabaseQueryResult_New(void) { return NULL; }
void EmdrosDatabaseQueryResult_Delete(void *p) { (void) p; }

void *EmdrosDatabase_New(const uint16_t *pszFileName, const uint16_t *pszRasterUnit, const uint16_t *pszRasterForeground, const uint16_t *pszPreviewUnit, const uint16_t *pszPreviewLangs, const uint16_t *pszPreviewForeground)
{
	(void) pszFileName; (void) pszRasterUnit; (void) pszRasterForeground; (void) pszPreviewUnit; (void) pszPreviewLangs; (void) pszPreviewForeground;
	return NULL;
}
uint8_t EmdrosDatabase_ExecuteMQL(void *p, const uint16_t *pszQuery, void **ppResult)
{
	(void) p; (void) pszQuery;
	*ppResult = NULL;
	return 0;
}
uint8_t EmdrosDatabase_GetHitLabels(void *p, void *pResult, const uint16_t *pszOptions, void *pfnIsCanceled, void *pIsCanceledData, int *pnLabels, void **pvecLabels)
{
	(void) p; (void) pResult; (void) pszOptions; (void) pfnIsCanceled; (void) pIsCanceledData;
	*pnLabels = 0;
	*pvecLabels = NULL;
	return 0;
}
int EmdrosDatabase_GetHitCount(void *p, void *pResult) { (void) p; (void) pResult; return 0; }
uint8_t EmdrosDatabase_ConvertResults(void *p, void *pResult, const uint16_t *pszFormat, uint16_t **pstrResult)
{
	(void) p; (void) pResult; (void) pszFormat;
	*pstrResult = NULL;
	return 0;
}
uint8_t EmdrosDatabase_GetTerms(void *p, const uint16_t *pszFeature, const uint16_t *pszTermType, int *pnTerms, void **pvecTerms)
{
	(void) p; (void) pszFeature; (void) pszTermType;
	*pnTerms = 0;
	*pvecTerms = NULL;
	return 0;
}
void EmdrosDatabase_CancelQuery(void *p) { (void) p; }
void EmdrosDatabase_Delete(void *p) { (void) p; }
