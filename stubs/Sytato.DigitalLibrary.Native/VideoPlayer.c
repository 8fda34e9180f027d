/*
 * Stand-in for the media player of Sytato.DigitalLibrary.Native.dll (018's VideoPlayer, VideoPlayer_*),
 * a device: a player that plays nothing. It cannot play videos, loads no media, never plays, and answers
 * each query with the failure HRESULT (values 0); it has no sound, speeds or scene. Unloading reports the
 * shutdown state to the player's callback at once, as there is nothing to unload.
 */
#include "Native.h"

#define c_videoShutdown 102

typedef void (*VideoPlayerCallback)(int nState);

typedef struct
{
	VideoPlayerCallback pfnCallback;
} VideoPlayer;

void *VideoPlayer_Create(VideoPlayerCallback pfnCallback)
{
	VideoPlayer *pPlayer = (VideoPlayer *) malloc(sizeof(VideoPlayer));
	pPlayer->pfnCallback = pfnCallback;
	return pPlayer;
}
uint8_t VideoPlayer_CanPlayVideos(void) { return 0; }
uint8_t VideoPlayer_LoadVideo(void *p, void *pStream, const uint16_t *pszMediaFormat) { (void) p; (void) pStream; (void) pszMediaFormat; return 0; }
void VideoPlayer_UnloadVideo(void *p)
{
	VideoPlayer *pPlayer = (VideoPlayer *) p;
	if (pPlayer->pfnCallback != NULL)
		pPlayer->pfnCallback(c_videoShutdown);
}
void VideoPlayer_Play(void *p) { (void) p; }
void VideoPlayer_Pause(void *p) { (void) p; }
void VideoPlayer_Stop(void *p) { (void) p; }
uint8_t VideoPlayer_IsPlaying(void *p) { (void) p; return 0; }
int VideoPlayer_Duration(void *p, int64_t *pnPosition) { (void) p; *pnPosition = 0; return E_FAIL; }
int VideoPlayer_CurrentPosition(void *p, int64_t *pnPosition) { (void) p; *pnPosition = 0; return E_FAIL; }
void VideoPlayer_Seek(void *p, int64_t nSeekTo) { (void) p; (void) nSeekTo; }
uint8_t VideoPlayer_SupportsSound(void *p) { (void) p; return 0; }
int VideoPlayer_SetVolume(void *p, double newVolume) { (void) p; (void) newVolume; return E_FAIL; }
int VideoPlayer_CurrentVolume(void *p, double *pnVolume) { (void) p; *pnVolume = 0; return E_FAIL; }
int VideoPlayer_SetSpeed(void *p, double newSpeed) { (void) p; (void) newSpeed; return E_FAIL; }
int VideoPlayer_CurrentSpeed(void *p, double *pnSpeed) { (void) p; *pnSpeed = 0; return E_FAIL; }
uint8_t VideoPlayer_SupportsSpeed(void *p, double nSpeed, double *pnSpeed) { (void) p; (void) nSpeed; *pnSpeed = 0; return 0; }
int VideoPlayer_ResizeWindow(void *p, int64_t nWidth, int64_t nHeight) { (void) p; (void) nWidth; (void) nHeight; return E_FAIL; }
void *VideoPlayer_GetScene(void *p) { (void) p; return NULL; }
void VideoPlayer_Delete(void *p) { free(p); }
