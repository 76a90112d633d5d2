/*
 * Stand-in for the native logger that src/Model/Logger.cs imports from ./mudkip_logger.dll.
 * The real library can't be had; this one keeps its two exports. Built with gcc into a shared
 * object named mudkip_logger.dll in the working folder of the tests (see tests/*.csproj).
 */
#include <stdio.h>
#include <string.h>
#include <time.h>

static int _Level = -1;
static char _FileName[4096];

int MudkipLogger_Init(int loglevel, const char *file_name)
{
    if (file_name == NULL || strlen(file_name) >= sizeof(_FileName))
        return -1;
    strcpy(_FileName, file_name);
    _Level = loglevel;
    return 0;
}

int MudkipLogger_Write(int loglevel, const char *message, const char *file, int line, const char *func)
{
    static const char *names[] = { "TRACE", "DEBUG", "INFO", "WARN", "ERROR" };
    char stamp[32];
    time_t now;
    FILE *fp;

    if (_Level < 0 || loglevel < _Level || loglevel < 0 || loglevel > 4)
        return 0;
    fp = fopen(_FileName, "a");
    if (fp == NULL)
        return -1;
    now = time(NULL);
    strftime(stamp, sizeof(stamp), "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(fp, "%s [%s] %s:%d %s: %s\n", stamp, names[loglevel],
            file ? file : "", line, func ? func : "", message ? message : "");
    fclose(fp);
    return 0;
}
