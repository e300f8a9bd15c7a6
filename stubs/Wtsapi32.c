/*
 * Stand-in for Windows' Wtsapi32.dll (libWtsapi32.so): WTSQuerySessionInformation and WTSFreeMemory
 * as ApplicationUtils declares them (ANSI). Mono reports every process in session 0, so any session
 * answers with the user running this process (WTSUserName) and the host's name (WTSDomainName), in
 * a buffer that WTSFreeMemory frees, with its byte count including the terminator.
 */
#include <errno.h>
#include <pwd.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define WTSUserName 5
#define WTSDomainName 7
#define ERROR_INVALID_PARAMETER 87

int WTSQuerySessionInformation(void *server, int sessionId, int infoClass, char **buffer, int *bytesReturned)
{
    char text[256] = "";
    struct passwd *user = getpwuid(getuid());
    if (infoClass == WTSUserName && user)
        strncpy(text, user->pw_name, sizeof text - 1);
    else if (infoClass == WTSDomainName)
        gethostname(text, sizeof text - 1);
    else
    {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    *buffer = strdup(text);
    *bytesReturned = (int)strlen(text) + 1;
    return 1;
}

void WTSFreeMemory(void *memory)
{
    free(memory);
}
