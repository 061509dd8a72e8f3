/* Stand-in for Windows' IP Helper (iphlpapi.dll), which does not exist on Linux.
 * It holds only SetTcpEntry, the one call the IxdaVio library makes, and answers it from this
 * machine's own TCP table (/proc/net/tcp) without tearing anything down. */
#include <arpa/inet.h>
#include <stdint.h>
#include <stdio.h>

#define NO_ERROR 0
#define ERROR_INVALID_PARAMETER 87
#define ERROR_NOT_FOUND 1168
#define MIB_TCP_STATE_DELETE_TCB 12

/* The leading fields of MIB_TCPROW: addresses as the native DWORDs, ports in network byte
 * order in the low 16 bits. */
typedef struct {
    uint32_t dwState;
    uint32_t dwLocalAddr;
    uint32_t dwLocalPort;
    uint32_t dwRemoteAddr;
    uint32_t dwRemotePort;
} MIB_TCPROW;

/* 0 when the row is DELETE_TCB and names a connection in the table, else a Win32 error code. */
int SetTcpEntry(const MIB_TCPROW *row)
{
    if (row->dwState != MIB_TCP_STATE_DELETE_TCB)
        return ERROR_INVALID_PARAMETER;
    FILE *f = fopen("/proc/net/tcp", "r");
    if (f == NULL)
        return ERROR_NOT_FOUND;
    char line[512];
    int found = 0;
    /* Each line after the heading reads "sl: LLLLLLLL:PPPP RRRRRRRR:PPPP ...", the addresses
     * printed as the same DWORD the row holds and the ports in host order. */
    fgets(line, sizeof line, f);
    while (!found && fgets(line, sizeof line, f) != NULL) {
        unsigned int localAddr, localPort, remoteAddr, remotePort;
        if (sscanf(line, " %*d: %x:%x %x:%x", &localAddr, &localPort, &remoteAddr, &remotePort) == 4)
            found = localAddr == row->dwLocalAddr && localPort == ntohs((uint16_t)row->dwLocalPort)
                && remoteAddr == row->dwRemoteAddr && remotePort == ntohs((uint16_t)row->dwRemotePort);
    }
    fclose(f);
    return found ? NO_ERROR : ERROR_NOT_FOUND;
}
