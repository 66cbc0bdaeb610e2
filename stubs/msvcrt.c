/* Stand-in for the Windows C runtime's _getch (msvcrt.dll): one key from the terminal, without
   Enter and without echo; where standard input is no terminal, its next byte; -1 at its end. */
#include <termios.h>
#include <unistd.h>

int _getch(void)
{
    struct termios old, raw;
    unsigned char key;
    int terminal = tcgetattr(0, &old) == 0, n;
    if (terminal)
    {
        raw = old;
        raw.c_lflag &= ~(ICANON | ECHO);
        tcsetattr(0, TCSANOW, &raw);
    }
    n = read(0, &key, 1);
    if (terminal)
        tcsetattr(0, TCSANOW, &old);
    return n == 1 ? key : -1;
}
