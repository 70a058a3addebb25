/* Stand-in for ExchangeAPI.dll, the native library of Exchange's store backup (a host that can't be
 * had here), built as a native library under that name. The stores are the lines
 * "server\storage group\database" of the file named by EXCHANGE_STORES; none when it is unset.
 * The callers pass space-filled strings that these functions fill, as the library does. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define FIELDS 3
#define LINE 600

/* Reads the next "a\b\c" line of the stores file into fields; 0 at the end. */
static int next_store(FILE *file, char fields[FIELDS][LINE])
{
    char line[FIELDS * LINE];
    while (fgets(line, sizeof line, file))
    {
        char *rest = strtok(line, "\r\n"), *part;
        int count = 0;
        for (part = rest ? strtok(rest, "\\") : NULL; part && count < FIELDS; part = strtok(NULL, "\\"))
            snprintf(fields[count++], LINE, "%s", part);
        if (count == FIELDS)
            return 1;
    }
    return 0;
}

static FILE *open_stores(void)
{
    const char *name = getenv("EXCHANGE_STORES");
    return name ? fopen(name, "r") : NULL;
}

/* Copies text into the caller's buffer, within the buffer's own length, and ends it. */
static void fill(uint16_t *buffer, const char *text)
{
    size_t capacity = 0, i;
    while (buffer[capacity])
        capacity++;
    for (i = 0; text[i] && i + 1 < capacity; i++)
        buffer[i] = (unsigned char)text[i];
    buffer[i] = 0;
}

/* The names in column `want` of the stores whose earlier columns match, '#'-joined, each once. */
static int64_t names(const char *server, const char *group, int want, uint16_t *buffer)
{
    char fields[FIELDS][LINE], joined[FIELDS * LINE * 8] = "#";
    FILE *file = open_stores();
    if (!file)
        return 1;
    while (next_store(file, fields))
    {
        char item[LINE + 2];
        size_t end = strlen(joined);
        if ((server && strcmp(fields[0], server)) || (group && strcmp(fields[1], group)))
            continue;
        snprintf(item, sizeof item, "#%s#", fields[want]);
        if (!strstr(joined, item))
            snprintf(joined + end, sizeof joined - end, "%s#", fields[want]);
    }
    fclose(file);
    joined[strlen(joined) - 1] = 0;
    fill(buffer, joined[0] ? joined + 1 : joined);
    return 0;
}

int64_t IsExchangeInstalled(void)
{
    char fields[FIELDS][LINE];
    FILE *file = open_stores();
    int found = file && next_store(file, fields);
    if (file)
        fclose(file);
    return found ? 1 : 0;
}

int32_t LoadExchangeDll(void) { return 1; }
int32_t FreeExchangeDll(void) { return 1; }
int32_t SetPrivilegeBkp(void) { return 1; }
int32_t ReleasePrivilege(void) { return 1; }

int64_t GetServerName(uint16_t *server)
{
    char fields[FIELDS][LINE];
    FILE *file = open_stores();
    int found = file && next_store(file, fields);
    if (file)
        fclose(file);
    if (!found)
        return 1;
    fill(server, fields[0]);
    return 0;
}

int64_t GetBackupRestoreRegistered(uint16_t *server, uint16_t *annotations)
{
    fill(annotations, "Microsoft Information Store");
    return 0;
}

/* Copies a caller's wide string into text, within LINE characters. */
static const char *narrow(const uint16_t *wide, char *text)
{
    size_t i;
    for (i = 0; wide[i] && i + 1 < LINE; i++)
        text[i] = (char)wide[i];
    text[i] = 0;
    return text;
}

int64_t GetInstanceNames(const uint16_t *server, const uint16_t *annotation, uint16_t *instances)
{
    char name[LINE];
    return names(narrow(server, name), NULL, 1, instances);
}

int64_t GetDatabaseDisplaynames(const uint16_t *server, const uint16_t *annotation, const uint16_t *instance, uint16_t *databases)
{
    char name[LINE], group[LINE];
    return names(narrow(server, name), narrow(instance, group), 2, databases);
}
