/*
 * Stand-in for two functions of Windows' kernel32.dll, GetPrivateProfileString and
 * WritePrivateProfileString (the "private profile", i.e. INI file, functions), which do not exist
 * on Linux. Written from the two callers' declarations, 002 SwiftCleanse/Ini/INI.cs and
 * 003 Engine/Cleanse/Api/Ini.cs:
 *
 *   [DllImport("kernel32")] long WritePrivateProfileString(string section, string key,
 *                                                          string value, string filePath);
 *   [DllImport("kernel32")] int GetPrivateProfileString(string section, string key,
 *                                 string default, StringBuilder buffer, int size, string filePath);
 *
 * No CharSet is given, so Mono passes every string as a NUL-terminated UTF-8 char* and the
 * StringBuilder as a char buffer that it reads back up to the first NUL. Sizes and counts here are
 * therefore in bytes, like the ANSI ("A") functions of Windows. The write is declared as returning
 * a C# long, so it returns a C long (64 bits on Linux x86_64 and arm64).
 *
 * INI semantics as on Windows: "[section]" headers, "key=value" lines, section and key names
 * compared without regard to case, spaces around names and values ignored, one pair of matching
 * quotes around a value removed on reading, lines starting with ';' are comments. A missing file,
 * section or key gives the default. The value is cut to size-1 bytes (never in the middle of a
 * UTF-8 character) and the number of bytes copied is returned. Writing replaces the value of the
 * key in its section, adds the key at the end of its section when absent, adds the section at the
 * end of the file when absent, and creates the file when absent (not its folder). A NULL key deletes
 * the whole section, a NULL value deletes the key. A NULL section (read) lists the section names,
 * a NULL key (read) lists the section's keys, each NUL-terminated, with a final extra NUL.
 * A '\' in the file path is taken as a folder separator, as on Windows.
 *
 * Build: gcc -shared -fPIC -O2 -Wall -Wextra -o libkernel32.so kernel32.c -lpthread
 */
#include <errno.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

static pthread_mutex_t profile_lock = PTHREAD_MUTEX_INITIALIZER;

/* ---------------------------------------------------------------- helpers */

static int is_space(char c)
{
    return c == ' ' || c == '\t' || c == '\v' || c == '\f';
}

/* Trims [*b, *e) in place. */
static void trim(const char **b, const char **e)
{
    while (*b < *e && is_space(**b))
        (*b)++;
    while (*e > *b && is_space((*e)[-1]))
        (*e)--;
}

/* Case-insensitive comparison of [b, e) with a NUL-terminated name (itself trimmed). */
static int name_equals(const char *b, const char *e, const char *name)
{
    const char *nb = name, *ne = name + strlen(name);
    trim(&nb, &ne);
    size_t len = (size_t)(e - b);
    return len == (size_t)(ne - nb) && strncasecmp(b, nb, len) == 0;
}

/* The path with every '\' turned into '/'. Caller frees. */
static char *unix_path(const char *path)
{
    char *p = strdup(path);
    if (p)
        for (char *q = p; *q; q++)
            if (*q == '\\')
                *q = '/';
    return p;
}

/* Reads a whole file. Returns 1 and a NUL-terminated malloc'd buffer, 0 if the file does not
 * exist, -1 on another error. */
static int read_file(const char *path, char **data, size_t *length)
{
    *data = NULL;
    *length = 0;
    FILE *f = fopen(path, "rb");
    if (!f)
        return errno == ENOENT || errno == ENOTDIR ? 0 : -1;
    size_t cap = 4096, len = 0;
    char *buf = malloc(cap + 1);
    if (!buf) {
        fclose(f);
        return -1;
    }
    for (;;) {
        if (len == cap) {
            char *bigger = realloc(buf, cap * 2 + 1);
            if (!bigger) {
                free(buf);
                fclose(f);
                return -1;
            }
            buf = bigger;
            cap *= 2;
        }
        size_t n = fread(buf + len, 1, cap - len, f);
        len += n;
        if (n == 0)
            break;
    }
    int failed = ferror(f);
    fclose(f);
    if (failed) {
        free(buf);
        return -1;
    }
    buf[len] = '\0';
    *data = buf;
    *length = len;
    return 1;
}

/* One line of the file: [start, end) is its text without the line break, next is where the
 * following line starts. */
typedef struct {
    const char *start, *end, *next;
} line_t;

static int next_line(const char **cursor, const char *limit, line_t *line)
{
    const char *p = *cursor;
    if (p >= limit)
        return 0;
    const char *q = p;
    while (q < limit && *q != '\n' && *q != '\r')
        q++;
    line->start = p;
    line->end = q;
    if (q < limit && *q == '\r')
        q++;
    if (q < limit && *q == '\n')
        q++;
    line->next = q;
    *cursor = q;
    return 1;
}

enum { LINE_BLANK, LINE_COMMENT, LINE_SECTION, LINE_KEY, LINE_OTHER };

/* Classifies a line; for a section gives its name, for a key its name and value (trimmed). */
static int classify(const line_t *line, const char **nb, const char **ne, const char **vb, const char **ve)
{
    const char *b = line->start, *e = line->end;
    trim(&b, &e);
    if (b == e)
        return LINE_BLANK;
    if (*b == ';')
        return LINE_COMMENT;
    if (*b == '[') {
        const char *close = memchr(b, ']', (size_t)(e - b));
        if (close) {
            *nb = b + 1;
            *ne = close;
            trim(nb, ne);
            return LINE_SECTION;
        }
        return LINE_OTHER;
    }
    const char *eq = memchr(b, '=', (size_t)(e - b));
    if (!eq)
        return LINE_OTHER;
    *nb = b;
    *ne = eq;
    trim(nb, ne);
    *vb = eq + 1;
    *ve = e;
    trim(vb, ve);
    return LINE_KEY;
}

/* Copies [b, e) into out (size bytes, size >= 1), cut so that at most size-1 bytes and no partial
 * UTF-8 character are copied. Returns the number of bytes copied. */
static unsigned int copy_out(char *out, unsigned int size, const char *b, const char *e)
{
    size_t n = (size_t)(e - b);
    if (n > (size_t)size - 1) {
        n = (size_t)size - 1;
        while (n > 0 && ((unsigned char)b[n] & 0xC0) == 0x80)
            n--;
    }
    memcpy(out, b, n);
    out[n] = '\0';
    return (unsigned int)n;
}

/* A list of NUL-terminated names ending with an extra NUL, as Windows returns section and key
 * names. When the list does not fit, it is cut and size-2 is returned. */
typedef struct {
    char *out;
    unsigned int size, used;
    int truncated;
} name_list_t;

static void list_add(name_list_t *list, const char *b, const char *e)
{
    if (list->truncated)
        return;
    size_t n = (size_t)(e - b);
    /* room for the name, its NUL and the final NUL */
    if (list->used + n + 2 > list->size) {
        list->truncated = 1;
        if (list->size >= 2) {
            size_t room = list->size - 2 - list->used;
            while (room > 0 && ((unsigned char)b[room] & 0xC0) == 0x80)
                room--;
            memcpy(list->out + list->used, b, room);
            list->used += (unsigned int)room;
        }
        return;
    }
    memcpy(list->out + list->used, b, n);
    list->used += (unsigned int)n;
    list->out[list->used++] = '\0';
}

static unsigned int list_finish(name_list_t *list)
{
    if (list->size == 0)
        return 0;
    if (list->truncated) {
        if (list->size == 1) {
            list->out[0] = '\0';
            return 0;
        }
        list->out[list->size - 2] = '\0';
        list->out[list->size - 1] = '\0';
        return list->size - 2;
    }
    list->out[list->used] = '\0';
    return list->used;
}

/* ---------------------------------------------------------------- read */

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *file)
{
    if (!buffer || size <= 0)
        return 0;
    buffer[0] = '\0';

    char *data = NULL;
    size_t length = 0;
    int found_file = 0;
    if (file) {
        char *path = unix_path(file);
        if (path) {
            pthread_mutex_lock(&profile_lock);
            found_file = read_file(path, &data, &length) > 0;
            pthread_mutex_unlock(&profile_lock);
            free(path);
        }
    }

    const char *text = data ? data : "";
    const char *limit = text + length;
    /* A UTF-8 byte order mark is not part of the first line. */
    if (length >= 3 && memcmp(text, "\xEF\xBB\xBF", 3) == 0)
        text += 3;

    unsigned int result;
    if (!section || !key) {
        /* Names of all sections, or of all keys in the section. */
        name_list_t list = { buffer, (unsigned int)size, 0, 0 };
        const char *cursor = text;
        line_t line;
        int in_section = 0;
        while (found_file && next_line(&cursor, limit, &line)) {
            const char *nb, *ne, *vb, *ve;
            int kind = classify(&line, &nb, &ne, &vb, &ve);
            if (kind == LINE_SECTION) {
                if (!section)
                    list_add(&list, nb, ne);
                else
                    in_section = name_equals(nb, ne, section);
            } else if (kind == LINE_KEY && section && in_section) {
                list_add(&list, nb, ne);
            }
        }
        result = list_finish(&list);
        free(data);
        return (int)result;
    }

    const char *cursor = text;
    line_t line;
    int in_section = 0;
    while (found_file && next_line(&cursor, limit, &line)) {
        const char *nb, *ne, *vb, *ve;
        int kind = classify(&line, &nb, &ne, &vb, &ve);
        if (kind == LINE_SECTION) {
            if (in_section)
                break; /* only the first section of that name is read */
            in_section = name_equals(nb, ne, section);
        } else if (kind == LINE_KEY && in_section && name_equals(nb, ne, key)) {
            if (ve - vb >= 2 && (*vb == '"' || *vb == '\'') && ve[-1] == *vb) {
                vb++;
                ve--;
            }
            result = copy_out(buffer, (unsigned int)size, vb, ve);
            free(data);
            return (int)result;
        }
    }
    free(data);

    /* The default, without its trailing spaces. */
    const char *db = def ? def : "", *de = db + strlen(db);
    while (de > db && is_space(de[-1]))
        de--;
    return (int)copy_out(buffer, (unsigned int)size, db, de);
}

/* ---------------------------------------------------------------- write */

typedef struct {
    char *data;
    size_t len, cap;
    int failed;
} out_t;

static void put(out_t *o, const char *b, size_t n)
{
    if (o->failed)
        return;
    if (o->len + n + 1 > o->cap) {
        size_t cap = o->cap ? o->cap : 4096;
        while (o->len + n + 1 > cap)
            cap *= 2;
        char *bigger = realloc(o->data, cap);
        if (!bigger) {
            o->failed = 1;
            return;
        }
        o->data = bigger;
        o->cap = cap;
    }
    memcpy(o->data + o->len, b, n);
    o->len += n;
}

static void puts_(out_t *o, const char *s)
{
    put(o, s, strlen(s));
}

static void put_key_line(out_t *o, const char *name_b, const char *name_e, const char *value, const char *eol)
{
    put(o, name_b, (size_t)(name_e - name_b));
    puts_(o, "=");
    puts_(o, value);
    puts_(o, eol);
}

long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    if (!section || !file)
        return 0;
    char *path = unix_path(file);
    if (!path)
        return 0;

    pthread_mutex_lock(&profile_lock);

    char *data = NULL;
    size_t length = 0;
    int state = read_file(path, &data, &length);
    if (state < 0) {
        pthread_mutex_unlock(&profile_lock);
        free(path);
        return 0;
    }
    const char *text = data ? data : "";
    const char *limit = text + length;

    /* Keep the file's own line break; a new file gets Windows' CRLF. */
    const char *eol = "\r\n";
    const char *nl = memchr(text, '\n', length);
    if (nl && !(nl > text && nl[-1] == '\r'))
        eol = "\n";

    const char *kb = NULL, *ke = NULL;
    if (key) {
        kb = key;
        ke = key + strlen(key);
        trim(&kb, &ke);
    }
    const char *sb = section, *se = section + strlen(section);
    trim(&sb, &se);

    out_t out = { NULL, 0, 0, 0 };
    const char *cursor = text;
    /* A byte order mark stays where it is. */
    if (length >= 3 && memcmp(text, "\xEF\xBB\xBF", 3) == 0) {
        put(&out, text, 3);
        cursor += 3;
    }

    int in_section = 0, section_done = 0, key_done = 0, changed = 0;
    /* Where the last non-blank line of the section ends in the output, to add a missing key. */
    size_t insert_at = 0;
    line_t line;
    while (next_line(&cursor, limit, &line)) {
        const char *nb, *ne, *vb, *ve;
        int kind = classify(&line, &nb, &ne, &vb, &ve);

        if (kind == LINE_SECTION) {
            if (in_section) {
                /* Leaving the section: the key was not in it. */
                in_section = 0;
                section_done = 1;
            }
            if (!section_done && name_equals(nb, ne, section)) {
                in_section = 1;
                if (!key) {
                    changed = 1; /* delete the section: drop its header and lines */
                    continue;
                }
                put(&out, line.start, (size_t)(line.next - line.start));
                if (line.next == line.end) /* header on the last line without a line break */
                    puts_(&out, eol);
                insert_at = out.len;
                continue;
            }
        }

        if (in_section) {
            if (!key)
                continue; /* deleting the section */
            if (kind == LINE_KEY && !key_done && name_equals(nb, ne, key)) {
                key_done = 1;
                changed = 1;
                if (value) {
                    const char *lead = line.start;
                    put(&out, line.start, (size_t)(nb - lead)); /* indentation */
                    put_key_line(&out, nb, ne, value, eol);
                    insert_at = out.len;
                }
                continue; /* NULL value: the key's line is dropped */
            }
            put(&out, line.start, (size_t)(line.next - line.start));
            if (kind != LINE_BLANK) {
                if (line.next == line.end)
                    puts_(&out, eol);
                insert_at = out.len;
            }
            continue;
        }

        put(&out, line.start, (size_t)(line.next - line.start));
    }
    if (in_section)
        section_done = 1;

    if (key && value && !key_done) {
        changed = 1;
        if (section_done) {
            /* Add the key after the last non-blank line of its section. */
            out_t whole = { NULL, 0, 0, 0 };
            put(&whole, out.data ? out.data : "", insert_at);
            put_key_line(&whole, kb, ke, value, eol);
            put(&whole, (out.data ? out.data : "") + insert_at, out.len - insert_at);
            free(out.data);
            out = whole;
        } else {
            /* Add the section, with the key, at the end of the file. */
            if (out.len > 0 && out.data[out.len - 1] != '\n')
                puts_(&out, eol);
            puts_(&out, "[");
            put(&out, sb, (size_t)(se - sb));
            puts_(&out, "]");
            puts_(&out, eol);
            put_key_line(&out, kb, ke, value, eol);
        }
    }

    long ok = 1;
    if (out.failed) {
        ok = 0;
    } else if (changed) {
        FILE *f = fopen(path, "wb");
        if (!f) {
            ok = 0;
        } else {
            if (out.len > 0 && fwrite(out.data, 1, out.len, f) != out.len)
                ok = 0;
            if (fclose(f) != 0)
                ok = 0;
        }
    }

    pthread_mutex_unlock(&profile_lock);
    free(out.data);
    free(data);
    free(path);
    return ok;
}
