/*
 * Stand-in for kernel32's INI-file ("private profile") functions, which quadaDex.Ini imports:
 * GetPrivateProfileString, WritePrivateProfileString, GetPrivateProfileSection and
 * GetPrivateProfileSectionNames. The build compiles it into libprofile.so beside quadaDex.dll,
 * and quadaDex.dll.config maps just these kernel32 entry points to it under Mono.
 *
 * Strings are Mono's ANSI form (UTF-8) and sizes count bytes. Sections and keys match without
 * regard to ASCII case; lines starting with ';' are comments; a '\' in a file name is a path
 * separator. Lists are null-separated and end in a second null, as the Windows calls give them.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { char *text; char **line; size_t n; } Lines;

/* Copy of a null-terminated argument; null stays null. */
static char *arg(const char *p)
{
	return p ? strdup(p) : NULL;
}

static char *unix_path(const char *file)
{
	char *path = strdup(file ? file : ""), *c;
	for (c = path; *c; c++) if (*c == '\\') *c = '/';
	return path;
}

/* Reads the file into lines without their line ends; a missing file has no lines. */
static void load(Lines *f, const char *file)
{
	char *path = unix_path(file), *c;
	FILE *fp = fopen(path, "rb");
	long size;
	f->text = NULL; f->line = NULL; f->n = 0;
	free(path);
	if (!fp) return;
	fseek(fp, 0, SEEK_END);
	size = ftell(fp);
	fseek(fp, 0, SEEK_SET);
	f->text = malloc(size + 1);
	size = (long)fread(f->text, 1, size, fp);
	f->text[size] = 0;
	fclose(fp);
	f->line = malloc((size + 1) * sizeof(char *));
	for (c = f->text; *c; ) {
		char *end = strchr(c, '\n');
		if (end) *end = 0;
		if (*c && c[strlen(c) - 1] == '\r') c[strlen(c) - 1] = 0;
		f->line[f->n++] = c;
		if (!end) break;
		c = end + 1;
	}
}

static void unload(Lines *f)
{
	free(f->text);
	free(f->line);
}

/* Start and length of s without surrounding blanks. */
static const char *trim(const char *s, size_t len, size_t *out)
{
	while (len && isspace((unsigned char)*s)) { s++; len--; }
	while (len && isspace((unsigned char)s[len - 1])) len--;
	*out = len;
	return s;
}

static int same(const char *s, size_t len, const char *name)
{
	return strlen(name) == len && strncasecmp(s, name, len) == 0;
}

/* The name of a "[name]" line, or NULL for any other line. */
static const char *header(const char *l, size_t *len)
{
	const char *end;
	while (isspace((unsigned char)*l)) l++;
	if (*l != '[') return NULL;
	l++;
	end = strchr(l, ']');
	return trim(l, end ? (size_t)(end - l) : strlen(l), len);
}

/* The key of a "key=value" line (and its value, or NULL without '='); NULL for a blank or
 * comment line. */
static const char *entry(const char *l, size_t *klen, const char **v, size_t *vlen)
{
	const char *eq;
	size_t len;
	l = trim(l, strlen(l), &len);
	if (!len || *l == ';') return NULL;
	eq = memchr(l, '=', len);
	*v = eq ? trim(eq + 1, l + len - eq - 1, vlen) : NULL;
	return trim(l, eq ? (size_t)(eq - l) : len, klen);
}

/* Finds the section: its lines are start (after the header) up to end. Without it both are n. */
static int section(const Lines *f, const char *app, size_t *start, size_t *end)
{
	size_t i, len;
	const char *name;
	int found = 0;
	*start = *end = f->n;
	for (i = 0; i < f->n; i++) {
		if (!(name = header(f->line[i], &len))) continue;
		if (found) { *end = i; break; }
		if (same(name, len, app)) { found = 1; *start = i + 1; }
	}
	return found;
}

static int blank(const char *l)
{
	return !l[strspn(l, " \t")];
}

/* A list of null-terminated items closed by one more null; when the buffer is too small the
 * list is cut off, ends in two nulls and the count is size - 2. */
typedef struct { char *buf; size_t size, used; int full; } List;

static void add(List *o, const char *s, size_t n)
{
	if (o->full || o->size < 2) { o->full = 1; return; }
	if (o->used + n + 2 > o->size) {
		if (o->used < o->size - 2) memcpy(o->buf + o->used, s, o->size - 2 - o->used);
		o->buf[o->size - 2] = o->buf[o->size - 1] = 0;
		o->used = o->size - 2;
		o->full = 1;
		return;
	}
	memcpy(o->buf + o->used, s, n);
	o->used += n;
	o->buf[o->used++] = 0;
}

static uint32_t done(List *o)
{
	if (o->size < 2) return 0;
	if (!o->full) {
		o->buf[o->used] = 0;
		if (!o->used) o->buf[1] = 0;
	}
	return (uint32_t)o->used;
}

uint32_t GetPrivateProfileSectionNames(char *buf, uint32_t size, const char *file)
{
	List o = { buf, size, 0, 0 };
	Lines f;
	size_t i, len;
	const char *name;
	load(&f, file);
	for (i = 0; i < f.n; i++)
		if ((name = header(f.line[i], &len))) add(&o, name, len);
	unload(&f);
	return done(&o);
}

/* Lists the section's keys, or with pairs set its "key=value" entries. */
static uint32_t section_list(const char *app, int pairs, char *buf, uint32_t size, const char *file)
{
	List o = { buf, size, 0, 0 };
	Lines f;
	size_t i, start, end, klen, vlen;
	const char *key, *val;
	load(&f, file);
	section(&f, app, &start, &end);
	for (i = start; i < end; i++) {
		if (!(key = entry(f.line[i], &klen, &val, &vlen))) continue;
		if (pairs && val) {
			char *pair = malloc(klen + vlen + 2);
			sprintf(pair, "%.*s=%.*s", (int)klen, key, (int)vlen, val);
			add(&o, pair, klen + vlen + 1);
			free(pair);
		} else {
			add(&o, key, klen);
		}
	}
	unload(&f);
	return done(&o);
}

uint32_t GetPrivateProfileSection(const char *app, char *buf, uint32_t size, const char *file)
{
	return section_list(app, 1, buf, size, file);
}

/* A null section lists the section names, a null key the section's keys; otherwise the key's
 * value (without surrounding blanks or quotes) or else the default (without trailing blanks)
 * is copied, cut off to size - 1 when too long. */
uint32_t GetPrivateProfileString(const char *app_bytes, const char *key_bytes, const char *def_bytes,
	char *buf, uint32_t size, const char *file)
{
	char *app = arg(app_bytes), *key = arg(key_bytes), *def = arg(def_bytes);
	const char *val = NULL, *v, *k;
	size_t len = 0, i, start, end, klen, vlen;
	uint32_t n = 0;
	Lines f;

	if (!app) n = GetPrivateProfileSectionNames(buf, size, file);
	else if (!key) n = section_list(app, 0, buf, size, file);
	else {
		load(&f, file);
		section(&f, app, &start, &end);
		for (i = start; i < end && !val; i++) {
			k = entry(f.line[i], &klen, &v, &vlen);
			if (k && same(k, klen, key)) { val = v ? v : ""; len = v ? vlen : 0; }
		}
		if (val && len >= 2 && (*val == '"' || *val == '\'') && val[len - 1] == *val) { val++; len -= 2; }
		if (!val) {
			val = def ? def : "";
			len = strlen(val);
			while (len && val[len - 1] == ' ') len--;
		}
		if (size) {
			n = (uint32_t)(len < size - 1 ? len : size - 1);
			memcpy(buf, val, n);
			buf[n] = 0;
		}
		unload(&f);
	}
	free(app); free(key); free(def);
	return n;
}

/* Sets the key's value, creating the file, section and key as needed; a null value deletes the
 * key and a null key the whole section. The file is written back with CR LF line ends. */
int WritePrivateProfileString(const char *app_bytes, const char *key_bytes, const char *val_bytes, const char *file)
{
	char *app = arg(app_bytes), *key = arg(key_bytes), *val = arg(val_bytes), *kept = NULL, *path;
	size_t start, end, i, klen, vlen, skip_from = SIZE_MAX, skip_to = SIZE_MAX, at = SIZE_MAX;
	const char *k, *v;
	int found, ok = 0;
	Lines f;
	FILE *fp;

	if (!app) goto out;
	load(&f, file);
	found = section(&f, app, &start, &end);
	if (!key) {
		if (found) { skip_from = start - 1; skip_to = end; }
	} else {
		for (i = start; i < end; i++) {
			k = entry(f.line[i], &klen, &v, &vlen);
			if (k && same(k, klen, key)) break;
		}
		if (i < end) { skip_from = i; skip_to = i + 1; kept = strndup(k, klen); }
		if (val) {
			/* a new key goes after the last line of its section that is not blank */
			at = i;
			if (i == end) while (at > start && blank(f.line[at - 1])) at--;
		}
	}
	ok = 1;
	if (skip_from != SIZE_MAX || at != SIZE_MAX) {
		path = unix_path(file);
		fp = fopen(path, "wb");
		free(path);
		ok = fp != NULL;
		for (i = 0; fp && i <= f.n; i++) {
			if (i == at) {
				if (!found) fprintf(fp, "[%s]\r\n", app);
				fprintf(fp, "%s=%s\r\n", kept ? kept : key, val);
			}
			if (i < f.n && (i < skip_from || i >= skip_to)) fprintf(fp, "%s\r\n", f.line[i]);
		}
		if (fp) ok = fclose(fp) == 0;
	}
	unload(&f);
out:
	free(app); free(key); free(val); free(kept);
	return ok;
}
