/* Stand-in for the desktop Windows libraries user32.dll, kernel32.dll and ole32.dll: the entry points
   the configurator TouchPanel2V20.dll calls, answering as an idle Windows would. Nothing of this
   machine is read or changed. Strings arrive as UTF-8 (Mono's default string marshalling). */
#include <stdint.h>
#include <stdio.h>

/* user32: no window of this library has the focus, and messages sent to windows are not handled. */
intptr_t GetFocus(void) { return 0; }
intptr_t SendMessage(intptr_t hWnd, int32_t wMsg, intptr_t wParam, intptr_t lParam) { return 0; }
int ShowWindow(intptr_t hWnd, int32_t nCmdShow) { return 0; }

/* No menu item is chosen. */
int TrackPopupMenu(intptr_t hMenu, int32_t wFlags, int32_t x, int32_t y, int32_t nReserved, intptr_t hWnd, void *prcRect)
{
    return 0;
}

/* kernel32: there is no Windows library to load, and no module of the name asked for is loaded. */
intptr_t LoadLibraryEx(const char *pszFileName, intptr_t hFile, uint32_t dwFlags) { return 0; }
int FreeLibrary(intptr_t hModule) { return 1; }
intptr_t GetModuleHandle(const char *pszModuleName) { return 0; }

/* win.ini holds none of the keys asked for. */
int GetProfileInt(const char *pszAppName, const char *pszKeyName, int32_t sdwDefault) { return sdwDefault; }

/* The ANSI code page (LOCALE_IDEFAULTANSICODEPAGE, the only item asked for) of a locale, by its
   primary language; the system and user default locales are those of an English Windows. */
int GetLocaleInfo(uint32_t dwLocale, uint32_t dwType, char *pszData, int32_t cchData)
{
    static const uint16_t awCodePages[][2] =
    {
        { 0x01, 1256 }, { 0x02, 1251 }, { 0x05, 1250 }, { 0x08, 1253 }, { 0x0d, 1255 }, { 0x0e, 1250 },
        { 0x11, 932 }, { 0x12, 949 }, { 0x15, 1250 }, { 0x18, 1250 }, { 0x19, 1251 }, { 0x1a, 1250 },
        { 0x1b, 1250 }, { 0x1e, 874 }, { 0x1f, 1254 }, { 0x22, 1251 }, { 0x24, 1250 }, { 0x25, 1257 },
        { 0x26, 1257 }, { 0x27, 1257 }, { 0x2a, 1258 }
    };
    unsigned int i, uCodePage = 1252;
    if ((dwLocale & 0x3ff) == 0x04)
    {
        /* Chinese: simplified in China and Singapore, traditional elsewhere. */
        uCodePage = ((dwLocale & 0xffff) == 0x0804 || (dwLocale & 0xffff) == 0x1004) ? 936 : 950;
    }
    for (i = 0; i < sizeof(awCodePages) / sizeof(awCodePages[0]); i++)
    {
        if (awCodePages[i][0] == (dwLocale & 0x3ff))
        {
            uCodePage = awCodePages[i][1];
        }
    }
    return snprintf(pszData, (size_t)cchData, "%u", uCodePage) + 1;
}

/* ole32: the clipboard is emptied (S_OK). */
int OleSetClipboard(void *pDataObject) { return 0; }
