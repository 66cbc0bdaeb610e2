/* Stand-in for the ART2394 board and its driver library (ART2394.dll). The board is the folder
   named by ART2394_BOARD: its digital inputs are read from the file DI, such as 0110, and its
   digital outputs are written to the file DO as one line. While the board is open, the file OPEN
   is there. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
    unsigned char byDOSts;
    int bDOManualCtrl, bOverCompare, bUnderCompare, Level;
} ART2394_PARA_MODE_DO;

static const char *BoardPath(const char *board, const char *name)
{
    static char path[4096];
    snprintf(path, sizeof path, "%s/%s", board, name);
    return path;
}

static FILE *OpenBoardFile(const char *board, const char *name, const char *mode)
{
    return fopen(BoardPath(board, name), mode);
}

void *ART2394_CreateDevice(unsigned short DeviceID)
{
    const char *board = getenv("ART2394_BOARD");
    FILE *di = board ? OpenBoardFile(board, "DI", "r") : NULL;
    if (!di)
        return (void *)-1;
    fclose(di);
    fclose(OpenBoardFile(board, "OPEN", "w"));
    return strdup(board);
}

int ART2394_SetDevDOMode(void *hDevice, ART2394_PARA_MODE_DO *pDOMode)
{
    FILE *dout = OpenBoardFile(hDevice, "DO", "w");
    int i;
    if (!dout)
        return 0;
    for (i = 0; i < 4; i++)
        fprintf(dout, "%u", pDOMode[i].byDOSts);
    fputc('\n', dout);
    return fclose(dout) == 0;
}

int ART2394_GetDeviceDI(void *hDevice, unsigned char *pDISts)
{
    char sts[4];
    FILE *di = OpenBoardFile(hDevice, "DI", "r");
    size_t n = di ? fread(sts, 1, 4, di) : 0;
    int i;
    if (di)
        fclose(di);
    for (i = 0; i < 4; i++)
        if (n < 4 || (sts[i] != '0' && sts[i] != '1'))
            return 0;
    for (i = 0; i < 4; i++)
        pDISts[i] = sts[i] - '0';
    return 1;
}

int ART2394_ReleaseDevice(void *hDevice)
{
    remove(BoardPath(hDevice, "OPEN"));
    free(hDevice);
    return 1;
}
