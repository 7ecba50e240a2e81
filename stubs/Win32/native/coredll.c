/* Stand-in for the Windows CE core library coredll.dll: the entry points the runtime calls, answering
   as an idle Windows CE would. Settings are kept here and never reach this machine's clock or display. */
#include <stdint.h>

typedef struct
{
    uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

static SYSTEMTIME stLocalTime;
static uint32_t dwSipFlags;

/* Registers an application or named event for a system notification. */
int CeRunAppAtEvent(const uint16_t *pwszAppName, int32_t lWhichEvent)
{
    return 1;
}

/* Keeps the local time set; the clock of this machine is not changed. */
int SetLocalTime(const SYSTEMTIME *lpSystemTime)
{
    stLocalTime = *lpSystemTime;
    return 1;
}

/* Returns the number of fonts added. */
int AddFontResource(const uint16_t *lpszFilename)
{
    return 1;
}

int RemoveFontResource(const uint16_t *lpFileName)
{
    return 1;
}

/* Shows (SIPF_ON = 1) or hides the input panel. */
int SipShowIM(uint32_t dwFlag)
{
    dwSipFlags = dwFlag;
    return 1;
}

/* There is no sound device: a sound is neither played nor stopped. */
int PlaySound(const uint16_t *pszSound, void *hmod, uint32_t fdwSound)
{
    return 1;
}
