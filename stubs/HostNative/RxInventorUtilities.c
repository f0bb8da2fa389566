// Stand-in for the host's RxInventorUtilities DLL: is a host process running, and the user's locale name.
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <wchar.h>

// True when a process named like the host program runs on this machine (read from /proc/<pid>/comm).
int IsInventorRunning(void)
{
    DIR *proc = opendir("/proc");
    struct dirent *entry;
    int running = 0;
    if (proc == NULL)
        return 0;
    while (!running && (entry = readdir(proc)) != NULL)
    {
        char path[300], name[64] = "";
        FILE *comm;
        if (entry->d_name[0] < '0' || entry->d_name[0] > '9')
            continue;
        snprintf(path, sizeof path, "/proc/%s/comm", entry->d_name);
        if ((comm = fopen(path, "r")) == NULL)
            continue;
        if (fgets(name, sizeof name, comm) != NULL)
        {
            name[strcspn(name, "\n")] = 0;
            running = strcmp(name, "Inventor") == 0 || strcmp(name, "Inventor.exe") == 0;
        }
        fclose(comm);
    }
    closedir(proc);
    return running;
}

// The locale of LC_ALL or LANG ("de_DE.UTF-8") as a culture name ("de-DE"); false when none is set or it
// does not fit. The buffer is UTF-16, as the caller declares CharSet.Unicode.
int CurrentLocaleName(unsigned short *localeName, int size)
{
    const char *lang = getenv("LC_ALL");
    int i;
    if (lang == NULL || *lang == 0)
        lang = getenv("LANG");
    if (lang == NULL || strlen(lang) < 5 || lang[2] != '_')
        return 0;
    if (size < 6)
        return 0;
    for (i = 0; i < 5; i++)
        localeName[i] = (unsigned short)(i == 2 ? '-' : lang[i]);
    localeName[5] = 0;
    return 1;
}
