/* Shared by the User32 stand-in and the stand-in main window: a window is a process listening on
 * a datagram socket named after its pid in the folder that USER32_STUB_WINDOWS names, with its
 * title beside it in <pid>.title. */
#include <stdint.h>

#define WINDOWS_DIR_VARIABLE "USER32_STUB_WINDOWS"

/* One WM_COPYDATA message as it travels to the window: the text's cbData bytes follow. */
typedef struct {
    int64_t dwData;
    int32_t cbData;
} copydata_header;
