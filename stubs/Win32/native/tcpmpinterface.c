/* Stand-in for tcpmpinterface.dll, the interface to the TCPMP media player that shows camera
   streams. There is one player; it keeps what it is given but plays nothing, so once a stream is
   set it reports that the stream could not be opened. Strings are put as UTF-8 and read as UTF-16. */
#include <stdint.h>
#include <string.h>

#define MAX_TEXT 1024

static char szFileName[MAX_TEXT];
static int32_t sdwVolume, sdwPosition, sdwAutoStart, sdwVisible;

static void CopyText(uint16_t *pszDestination, const char *pszSource)
{
    int i;
    for (i = 0; pszSource[i] != 0 && i < MAX_TEXT - 1; i++)
    {
        pszDestination[i] = (unsigned char)pszSource[i];
    }
    pszDestination[i] = 0;
}

uint32_t CreatePlayer(const char *name) { return 1; }
int ClosePlayer(uint32_t handle) { return 1; }
int set_visible(uint32_t handle, int32_t bVisible) { sdwVisible = bVisible; return 1; }
int set_windowrect(uint32_t handle, int32_t left, int32_t top, int32_t right, int32_t bottom) { return 1; }
int get_Duration(uint32_t handle, int32_t *duration) { *duration = 0; return 1; }
int get_CurrentPosition(uint32_t handle, int32_t *position) { *position = sdwPosition; return 1; }
int put_CurrentPosition(uint32_t handle, int32_t position) { sdwPosition = position; return 1; }
int get_Volume(uint32_t handle, int32_t *volume) { *volume = sdwVolume; return 1; }
int put_Volume(uint32_t handle, int32_t volume) { sdwVolume = volume; return 1; }
int get_AutoStart(uint32_t handle, int32_t *flag) { *flag = sdwAutoStart; return 1; }
int put_AutoStart(uint32_t handle, int32_t flag) { sdwAutoStart = flag; return 1; }
int Run(uint32_t handle) { return 1; }
int Pause(uint32_t handle) { return 1; }
int Stop(uint32_t handle) { return 1; }

/* Stopped (0): nothing is played. */
int get_CurrentState(uint32_t handle, int32_t *state) { *state = 0; return 1; }

int get_FileName(uint32_t handle, uint16_t *filename)
{
    CopyText(filename, szFileName);
    return 1;
}

int put_FileName(uint32_t handle, const char *filename)
{
    strncpy(szFileName, filename, MAX_TEXT - 1);
    return 1;
}

int get_LastError(uint32_t handle, uint16_t *error)
{
    CopyText(error, szFileName[0] != 0 ? "Could not open URL!" : "");
    return 1;
}
