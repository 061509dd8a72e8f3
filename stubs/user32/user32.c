/* Stand-in for Windows' User32.dll, which Mono does not have on Linux: FindWindow and
 * SendMessage with WM_COPYDATA, the calls SolteTor makes to report to the main window. The
 * windows are the stand-in main windows of mainwindow.c; a handle is the window's pid. */
#include <dirent.h>
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <unistd.h>
#include "window.h"

#define WM_COPYDATA 74

typedef struct {
    intptr_t dwData;
    int cbData;
    const char *lpData;
} COPYDATASTRUCT;

/* The first live window whose title is lpWindowName, or 0 when none is open. */
intptr_t FindWindow(const char *lpClassName, const char *lpWindowName)
{
    const char *dir = getenv(WINDOWS_DIR_VARIABLE);
    if (dir == NULL || lpClassName != NULL || lpWindowName == NULL)
        return 0;
    DIR *d = opendir(dir);
    if (d == NULL)
        return 0;
    intptr_t found = 0;
    struct dirent *e;
    while (found == 0 && (e = readdir(d)) != NULL) {
        const char *extension = strrchr(e->d_name, '.');
        if (extension == NULL || strcmp(extension, ".title") != 0)
            continue;
        long pid = atol(e->d_name);
        char path[4096], title[1024];
        snprintf(path, sizeof path, "%s/%s", dir, e->d_name);
        FILE *f = fopen(path, "r");
        if (f == NULL)
            continue;
        size_t n = fread(title, 1, sizeof title - 1, f);
        title[n] = '\0';
        fclose(f);
        if (strcmp(title, lpWindowName) == 0 && kill((pid_t)pid, 0) == 0)
            found = (intptr_t)pid;
    }
    closedir(d);
    return found;
}

/* Hands a WM_COPYDATA message to the window: 1 when it was delivered, 0 otherwise. */
intptr_t SendMessage(intptr_t hWnd, int Msg, int wParam, const COPYDATASTRUCT *lParam)
{
    const char *dir = getenv(WINDOWS_DIR_VARIABLE);
    if (dir == NULL || Msg != WM_COPYDATA || lParam == NULL || lParam->cbData < 0)
        return 0;
    struct sockaddr_un address = { .sun_family = AF_UNIX };
    snprintf(address.sun_path, sizeof address.sun_path, "%s/%ld", dir, (long)hWnd);
    copydata_header header = { lParam->dwData, lParam->cbData };
    size_t size = sizeof header + (size_t)lParam->cbData;
    char *message = malloc(size);
    memcpy(message, &header, sizeof header);
    memcpy(message + sizeof header, lParam->lpData, (size_t)lParam->cbData);
    int s = socket(AF_UNIX, SOCK_DGRAM, 0);
    ssize_t sent = sendto(s, message, size, 0, (struct sockaddr *)&address, sizeof address);
    close(s);
    free(message);
    return sent == (ssize_t)size;
}
