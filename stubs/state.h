/*
 * Shared by the Windows stand-ins: the machine state they act on, plain text files in the folder
 * named by STUBS_STATE, one record a line, fields split by '|' (devices, drivers, endpoints; a file
 * named reboot while a reboot is pending), and the UTF-16 strings that Windows' wide APIs take.
 */
#ifndef STUBS_STATE_H
#define STUBS_STATE_H

#include <stdint.h>

#define STATE_FIELDS 8

typedef struct
{
    char *line;
    char *field[STATE_FIELDS];
} record;

/* Reads a state file into *records; returns their count, or -1 with errno set. */
int state_read(const char *name, record **records);
/* Writes the records back, fields joined by '|'; returns 0, or -1 with errno set. */
int state_write(const char *name, const record *records, int count);
/* Frees what state_read gave, also after a failed read. */
void state_free(record *records, int count);
/* 1 while the reboot file exists. */
int state_reboot(void);

/* A malloc'd UTF-8 copy of a UTF-16 string, and a malloc'd UTF-16 copy of a UTF-8 one. */
char *utf16_to_utf8(const uint16_t *text);
uint16_t *utf8_to_utf16(const char *text);

#endif
