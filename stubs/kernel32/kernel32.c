/*
 * Stand-in for the two Windows profile-string calls that IniUtil makes through
 * DllImport("kernel32"): GetPrivateProfileStringW and WritePrivateProfileStringW.
 * For running the program's code on Linux under Mono only; on Windows the real calls are used.
 * Strings arrive as UTF-16; the ini file holds "[section]" and "key=value" lines, written with
 * CRLF as Windows writes them. Section and key names compare without regard to case.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef uint16_t wchar16;

/* UTF-16 to UTF-8; backslashes in paths become slashes. */
static char *to_utf8(const wchar16 *s, int is_path)
{
    size_t n = 0, i = 0, o = 0;
    char *out;
    if (!s) return NULL;
    while (s[n]) n++;
    out = malloc(n * 4 + 1);
    for (i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c <= 0xDBFF && i + 1 < n) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        }
        if (is_path && c == '\\') c = '/';
        if (c < 0x80) out[o++] = (char)c;
        else if (c < 0x800) { out[o++] = 0xC0 | (c >> 6); out[o++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[o++] = 0xE0 | (c >> 12); out[o++] = 0x80 | ((c >> 6) & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
        else { out[o++] = 0xF0 | (c >> 18); out[o++] = 0x80 | ((c >> 12) & 0x3F); out[o++] = 0x80 | ((c >> 6) & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
    }
    out[o] = 0;
    return out;
}

/* UTF-8 to UTF-16 into buf of size units; returns the units written without the terminator. */
static long to_utf16(const char *s, size_t len, wchar16 *buf, long size)
{
    long o = 0;
    size_t i = 0;
    if (size <= 0) return 0;
    while (i < len && o < size - 1) {
        unsigned char b = (unsigned char)s[i];
        uint32_t c;
        int extra = b >= 0xF0 ? 3 : b >= 0xE0 ? 2 : b >= 0xC0 ? 1 : 0;
        c = extra == 3 ? b & 0x07 : extra == 2 ? b & 0x0F : extra == 1 ? b & 0x1F : b;
        for (i++; extra > 0 && i < len; extra--, i++) c = (c << 6) | ((unsigned char)s[i] & 0x3F);
        if (c >= 0x10000) {
            if (o + 2 > size - 1) break;
            c -= 0x10000;
            buf[o++] = (wchar16)(0xD800 + (c >> 10));
            buf[o++] = (wchar16)(0xDC00 + (c & 0x3FF));
        } else {
            buf[o++] = (wchar16)c;
        }
    }
    buf[o] = 0;
    return o;
}

static char *read_file(const char *path, size_t *len)
{
    FILE *f = fopen(path, "rb");
    char *data;
    long n;
    *len = 0;
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    fseek(f, 0, SEEK_SET);
    data = malloc(n + 1);
    *len = fread(data, 1, n, f);
    data[*len] = 0;
    fclose(f);
    return data;
}

/* Trims spaces and tabs at both ends of [*start, *end). */
static void trim(const char **start, const char **end)
{
    while (*start < *end && (**start == ' ' || **start == '\t')) (*start)++;
    while (*end > *start && ((*end)[-1] == ' ' || (*end)[-1] == '\t' || (*end)[-1] == '\r')) (*end)--;
}

static int same(const char *a, const char *a_end, const char *b)
{
    size_t n = strlen(b);
    return (size_t)(a_end - a) == n && strncasecmp(a, b, n) == 0;
}

/*
 * Finds the key in the section. On success sets the value range and the line range of the key;
 * section_end is set to the end of the last line of the section (or NULL if the section is absent).
 */
static int find_key(const char *data, size_t len, const char *section, const char *key,
                    const char **value, const char **value_end,
                    const char **line, const char **line_end, const char **section_end)
{
    const char *p = data, *end = data + len;
    int in_section = 0;
    *section_end = NULL;
    while (p < end) {
        const char *eol = memchr(p, '\n', end - p);
        const char *next = eol ? eol + 1 : end;
        const char *s = p, *e = eol ? eol : end;
        trim(&s, &e);
        if (s < e && *s == '[') {
            const char *name = s + 1, *name_end = memchr(s, ']', e - s);
            if (name_end) {
                trim(&name, &name_end);
                in_section = same(name, name_end, section);
                if (in_section) *section_end = next;
            }
        } else if (in_section) {
            const char *eq = memchr(s, '=', e - s);
            *section_end = next;
            if (eq) {
                const char *k = s, *k_end = eq, *v = eq + 1, *v_end = e;
                trim(&k, &k_end);
                trim(&v, &v_end);
                if (same(k, k_end, key)) {
                    *value = v; *value_end = v_end; *line = p; *line_end = next;
                    return 1;
                }
            }
        }
        p = next;
    }
    return 0;
}

long GetPrivateProfileStringW(const wchar16 *section, const wchar16 *key, const wchar16 *def,
                              wchar16 *ret, int size, const wchar16 *file)
{
    char *path = to_utf8(file, 1), *sec = to_utf8(section, 0), *k = to_utf8(key, 0), *d = to_utf8(def, 0);
    size_t len;
    char *data = path ? read_file(path, &len) : NULL;
    const char *v, *v_end, *line, *line_end, *section_end;
    long n;
    if (data && sec && k && find_key(data, len, sec, k, &v, &v_end, &line, &line_end, &section_end)) {
        n = to_utf16(v, v_end - v, ret, size);
    } else {
        n = to_utf16(d ? d : "", d ? strlen(d) : 0, ret, size);
    }
    free(path); free(sec); free(k); free(d); free(data);
    return n;
}

long WritePrivateProfileStringW(const wchar16 *section, const wchar16 *key, const wchar16 *val,
                                const wchar16 *file)
{
    char *path = to_utf8(file, 1), *sec = to_utf8(section, 0), *k = to_utf8(key, 0), *v8 = to_utf8(val, 0);
    size_t len = 0;
    char *data = path ? read_file(path, &len) : NULL;
    const char *v, *v_end, *line, *line_end, *section_end;
    FILE *f;
    long ok = 0;
    if (!path || !sec || !k || !v8) goto done;
    if (!data) { data = malloc(1); data[0] = 0; }
    f = fopen(path, "wb");
    if (!f) goto done;
    if (find_key(data, len, sec, k, &v, &v_end, &line, &line_end, &section_end)) {
        fwrite(data, 1, line - data, f);
        fprintf(f, "%s=%s\r\n", k, v8);
        fwrite(line_end, 1, data + len - line_end, f);
    } else if (section_end) {
        fwrite(data, 1, section_end - data, f);
        if (section_end > data && section_end[-1] != '\n') fputs("\r\n", f);
        fprintf(f, "%s=%s\r\n", k, v8);
        fwrite(section_end, 1, data + len - section_end, f);
    } else {
        fwrite(data, 1, len, f);
        if (len > 0 && data[len - 1] != '\n') fputs("\r\n", f);
        fprintf(f, "[%s]\r\n%s=%s\r\n", sec, k, v8);
    }
    ok = fclose(f) == 0;
done:
    free(path); free(sec); free(k); free(v8); free(data);
    return ok;
}
