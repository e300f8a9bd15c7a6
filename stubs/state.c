/* The stand-ins' shared state files and string conversions; see state.h. */
#include "state.h"

#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

static void state_path(const char *name, char *path, size_t size)
{
    const char *folder = getenv("STUBS_STATE");
    snprintf(path, size, "%s/%s", folder ? folder : ".", name);
}

int state_read(const char *name, record **records)
{
    char path[4096];
    char *buffer = NULL;
    size_t size = 0;
    int count = 0;
    state_path(name, path, sizeof path);
    FILE *file = fopen(path, "r");
    *records = NULL;
    if (!file)
        return -1;
    while (getline(&buffer, &size, file) >= 0)
    {
        buffer[strcspn(buffer, "\r\n")] = '\0';
        if (buffer[0] == '\0')
            continue;
        *records = realloc(*records, (count + 1) * sizeof(record));
        record *entry = &(*records)[count++];
        entry->line = strdup(buffer);
        char *rest = entry->line;
        for (int i = 0; i < STATE_FIELDS; i++)
            entry->field[i] = rest ? strsep(&rest, "|") : "";
    }
    free(buffer);
    fclose(file);
    return count;
}

int state_write(const char *name, const record *records, int count)
{
    char path[4096];
    state_path(name, path, sizeof path);
    FILE *file = fopen(path, "w");
    if (!file)
        return -1;
    for (int i = 0; i < count; i++)
    {
        int last = STATE_FIELDS - 1;
        while (last > 0 && records[i].field[last][0] == '\0')
            last--;
        for (int j = 0; j <= last; j++)
            fprintf(file, j ? "|%s" : "%s", records[i].field[j]);
        fputc('\n', file);
    }
    return fclose(file) == 0 ? 0 : -1;
}

void state_free(record *records, int count)
{
    for (int i = 0; i < count; i++)
        free(records[i].line);
    free(records);
}

int state_reboot(void)
{
    char path[4096];
    state_path("reboot", path, sizeof path);
    return access(path, F_OK) == 0;
}

char *utf16_to_utf8(const uint16_t *text)
{
    size_t length = 0;
    while (text && text[length])
        length++;
    char *result = malloc(length * 3 + 1), *out = result;
    for (size_t i = 0; i < length; i++)
    {
        uint16_t c = text[i];
        if (c < 0x80)
            *out++ = (char)c;
        else if (c < 0x800)
        {
            *out++ = (char)(0xC0 | (c >> 6));
            *out++ = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            *out++ = (char)(0xE0 | (c >> 12));
            *out++ = (char)(0x80 | ((c >> 6) & 0x3F));
            *out++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *out = '\0';
    return result;
}

uint16_t *utf8_to_utf16(const char *text)
{
    const unsigned char *in = (const unsigned char *)text;
    uint16_t *result = malloc((strlen(text) + 1) * sizeof(uint16_t)), *out = result;
    while (*in)
    {
        if (*in < 0x80)
            *out++ = *in++;
        else if ((*in & 0xE0) == 0xC0 && in[1])
        {
            *out++ = (uint16_t)(((in[0] & 0x1F) << 6) | (in[1] & 0x3F));
            in += 2;
        }
        else if (in[1] && in[2])
        {
            *out++ = (uint16_t)(((in[0] & 0x0F) << 12) | ((in[1] & 0x3F) << 6) | (in[2] & 0x3F));
            in += 3;
        }
        else
            break;
    }
    *out = 0;
    return result;
}
