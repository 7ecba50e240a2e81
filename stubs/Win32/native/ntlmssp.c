/* Stand-in for the Windows CE NTLM security provider Ntlmssp.dll: the user store of the FTP server,
   kept in memory. User names arrive as UTF-8 (Mono's default string marshalling) and are enumerated
   as UTF-16, as the caller reads them. */
#include <stdint.h>
#include <string.h>

#define MAX_USERS 16
#define MAX_NAME 64

static char aszUsers[MAX_USERS][MAX_NAME];
static int sdwUserCount;

static int sdwFindUser(const char *pszUser)
{
    int i;
    for (i = 0; i < sdwUserCount; i++)
    {
        if (strcmp(aszUsers[i], pszUser) == 0)
        {
            return i;
        }
    }
    return -1;
}

int NTLMSetUserInfo(const char *pszUser, const char *pszPassword)
{
    if (sdwFindUser(pszUser) >= 0)
    {
        return 1;
    }
    if (sdwUserCount == MAX_USERS || strlen(pszUser) >= MAX_NAME)
    {
        return 0;
    }
    strcpy(aszUsers[sdwUserCount++], pszUser);
    return 1;
}

int NTLMDeleteUser(const char *pszUser)
{
    int i = sdwFindUser(pszUser);
    if (i < 0)
    {
        return 0;
    }
    memmove(aszUsers[i], aszUsers[i + 1], (size_t)(--sdwUserCount - i) * MAX_NAME);
    return 1;
}

int NTLMEnumUser(uint32_t dwIndex, uint16_t *pszUser, uint32_t *pcchUser)
{
    uint32_t i;
    if (dwIndex >= (uint32_t)sdwUserCount || strlen(aszUsers[dwIndex]) >= *pcchUser)
    {
        return 0;
    }
    for (i = 0; aszUsers[dwIndex][i] != 0; i++)
    {
        pszUser[i] = (unsigned char)aszUsers[dwIndex][i];
    }
    pszUser[i] = 0;
    *pcchUser = i;
    return 1;
}
