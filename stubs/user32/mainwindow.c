/* Stand-in for the main program's window, which SolteTor finds by its title and reports to with
 * WM_COPYDATA. Usage: mainwindow TITLE, with USER32_STUB_WINDOWS naming the folder where
 * stand-in windows live. It prints each message it gets, one line each, until it is stopped. */
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <unistd.h>
#include "window.h"

static char socket_path[108], title_path[4096];

static void close_window(int signal_number)
{
    unlink(title_path);
    unlink(socket_path);
    _exit(0);
}

int main(int argc, char **argv)
{
    const char *dir = getenv(WINDOWS_DIR_VARIABLE);
    if (argc != 2 || dir == NULL) {
        fprintf(stderr, "usage: %s=FOLDER mainwindow TITLE\n", WINDOWS_DIR_VARIABLE);
        return 2;
    }
    struct sockaddr_un address = { .sun_family = AF_UNIX };
    snprintf(socket_path, sizeof socket_path, "%s/%ld", dir, (long)getpid());
    snprintf(title_path, sizeof title_path, "%s/%ld.title", dir, (long)getpid());
    snprintf(address.sun_path, sizeof address.sun_path, "%s", socket_path);
    int s = socket(AF_UNIX, SOCK_DGRAM, 0);
    if (bind(s, (struct sockaddr *)&address, sizeof address) != 0) {
        perror(socket_path);
        return 1;
    }
    signal(SIGINT, close_window);
    signal(SIGTERM, close_window);
    /* The title is written last, so a window that can be found can also be sent to. */
    FILE *f = fopen(title_path, "w");
    if (f == NULL) {
        perror(title_path);
        close_window(0);
    }
    fputs(argv[1], f);
    fclose(f);
    printf("window %ld open: %s\n", (long)getpid(), argv[1]);
    fflush(stdout);
    static char message[65536];
    for (;;) {
        ssize_t n = recv(s, message, sizeof message - 1, 0);
        copydata_header header;
        if (n < (ssize_t)sizeof header)
            continue;
        memcpy(&header, message, sizeof header);
        message[n] = '\0';
        printf("WM_COPYDATA dwData=%lld cbData=%d lpData=%s\n", (long long)header.dwData, header.cbData,
               message + sizeof header);
        fflush(stdout);
    }
}
