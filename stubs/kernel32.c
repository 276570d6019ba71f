/* Stand-in for the Windows kernel32 library: only GetPrivateProfileString, which
 * TORTERIX reads its .ini file with, since Mono on Linux has no kernel32.
 * Build: gcc -shared -fPIC -o /usr/local/lib/libkernel32.so stubs/kernel32.c && ldconfig */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

static int copy_out(const char *value, char *retVal, int size)
{
    int n = (int)strlen(value);
    if (size <= 0)
        return 0;
    if (n > size - 1)
        n = size - 1;
    memcpy(retVal, value, n);
    retVal[n] = '\0';
    return n;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *retVal, int size, const char *filePath)
{
    char path[4096], line[4096], *p, *eq, *end;
    int inSection = 0;
    FILE *f;

    /* Windows takes a backslash in the path as a separator. */
    snprintf(path, sizeof path, "%s", filePath);
    for (p = path; *p; p++)
        if (*p == '\\')
            *p = '/';

    f = fopen(path, "r");
    if (f != NULL)
    {
        while (fgets(line, sizeof line, f) != NULL)
        {
            p = trim(line);
            if (*p == '[')
            {
                end = strchr(p, ']');
                if (end != NULL)
                    *end = '\0';
                inSection = strcasecmp(trim(p + 1), section) == 0;
            }
            else if (inSection && (eq = strchr(p, '=')) != NULL)
            {
                *eq = '\0';
                if (strcasecmp(trim(p), key) == 0)
                {
                    fclose(f);
                    return copy_out(trim(eq + 1), retVal, size);
                }
            }
        }
        fclose(f);
    }
    return copy_out(def != NULL ? def : "", retVal, size);
}
