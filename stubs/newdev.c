/*
 * Stand-in for Windows' newdev.dll (libnewdev.so): UpdateDriverForPlugAndPlayDevices over the
 * devices file of STUBS_STATE. It stages the INF in the driver store through the pnputil.exe
 * stand-in on PATH and records the published INF on the present devices with the hardware id.
 * Errors are Windows error codes in errno, which Mono hands to Marshal.GetLastWin32Error.
 */
#include "state.h"

#include <errno.h>
#include <spawn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/wait.h>
#include <unistd.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_DATA 13
#define ERROR_INVALID_PARAMETER 87
#define ERROR_NO_SUCH_DEVINST 0xE000020B

extern char **environ;

static int has_id(const char *ids, const char *id)
{
    char *list = strdup(ids), *rest = list, *entry;
    int found = 0;
    while (!found && (entry = strsep(&rest, ";")))
        found = strcasecmp(entry, id) == 0;
    free(list);
    return found;
}

/* A present device with the hardware id. */
static int matches(const record *device, const char *id)
{
    return strcmp(device->field[3], "Disconnected") != 0 && has_id(device->field[1], id);
}

/* Runs pnputil.exe /add-driver inf and reads the published name it prints; 0 on success. */
static int stage(const char *inf, char *published, size_t size)
{
    int pipeFds[2];
    pid_t pid;
    char line[1024];
    char *argv[] = { "pnputil.exe", "/add-driver", (char *)inf, NULL };
    posix_spawn_file_actions_t actions;

    published[0] = '\0';
    if (pipe(pipeFds) != 0)
        return ERROR_FILE_NOT_FOUND;
    posix_spawn_file_actions_init(&actions);
    posix_spawn_file_actions_adddup2(&actions, pipeFds[1], 1);
    posix_spawn_file_actions_addclose(&actions, pipeFds[0]);
    int spawned = posix_spawnp(&pid, "pnputil.exe", &actions, NULL, argv, environ);
    posix_spawn_file_actions_destroy(&actions);
    close(pipeFds[1]);
    FILE *output = fdopen(pipeFds[0], "r");
    while (fgets(line, sizeof line, output))
        if (strncmp(line, "Published Name:", 15) == 0)
            snprintf(published, size, "%s", line + 15 + strspn(line + 15, " \t"));
    fclose(output);
    if (spawned != 0)
        return ERROR_FILE_NOT_FOUND;
    waitpid(pid, NULL, 0);
    published[strcspn(published, "\r\n")] = '\0';
    return published[0] ? 0 : ERROR_INVALID_PARAMETER;
}

int UpdateDriverForPlugAndPlayDevices(void *hwndParent, const uint16_t *hardwareId, const uint16_t *fullInfPath,
                                      uint32_t installFlags, int *rebootRequired)
{
    char published[256];
    record *devices;
    int count = state_read("devices", &devices);
    int error = 0, matched = 0;
    char *id = utf16_to_utf8(hardwareId), *inf = utf16_to_utf8(fullInfPath);

    if (count < 0)
        error = ERROR_INVALID_DATA;
    for (int i = 0; i < count; i++)
        matched |= matches(&devices[i], id);
    if (!error && !matched)
        error = ERROR_NO_SUCH_DEVINST;
    if (!error)
        error = stage(inf, published, sizeof published);
    if (!error)
    {
        for (int i = 0; i < count; i++)
            if (matches(&devices[i], id))
                devices[i].field[4] = published;
        if (state_write("devices", devices, count) != 0)
            error = ERROR_INVALID_DATA;
    }
    state_free(devices, count);
    free(id);
    free(inf);
    if (rebootRequired)
        *rebootRequired = !error && state_reboot();
    errno = error;
    return !error;
}
