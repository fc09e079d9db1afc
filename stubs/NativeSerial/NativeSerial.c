/* Stand-in for the native ReaderAPI.dll that the demo's Business/PortConfig/RS232Reader.cs
 * imports (OpenSerial, CloseSerial), built from this file as libReaderAPINative.so beside
 * RFIDDemo.exe and mapped to that name by the dllmap in RFIDDemo.exe.config.
 * "COMn" is the n-th (from 1) serial device of the machine: the names /dev/ttyACM*, /dev/ttyS*
 * and /dev/ttyUSB* (the ones SerialPort.GetPortNames lists) sorted by name.
 * The baud code is that of ReaderAPI.BaudRate: 0 = 9600, 1 = 19200, 2 = 115200, ... */
#include <dirent.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

static const speed_t speeds[] = { B9600, B19200, B115200, B230400, B460800, B38400, B57600, B921600 };

static int serial(const struct dirent *d)
{
    return !strncmp(d->d_name, "ttyS", 4) || !strncmp(d->d_name, "ttyUSB", 6) || !strncmp(d->d_name, "ttyACM", 6);
}

/* Returns the open device as the handle, or 0 when it can't be opened at that baud. */
intptr_t OpenSerial(const char *portName, int baudRate)
{
    struct dirent **names;
    struct termios tio;
    char path[300] = "";
    int n = 0, i, count, fd;

    /* The name comes as bytes without a terminating zero, so at most three digits are read. */
    if (strncmp(portName, "COM", 3) || baudRate < 0 || baudRate >= (int)(sizeof speeds / sizeof speeds[0]))
        return 0;
    for (i = 3; i < 6 && portName[i] >= '0' && portName[i] <= '9'; i++)
        n = n * 10 + portName[i] - '0';
    count = scandir("/dev", &names, serial, alphasort);
    for (i = 0; i < count; i++)
    {
        if (i == n - 1)
            snprintf(path, sizeof path, "/dev/%s", names[i]->d_name);
        free(names[i]);
    }
    if (count > 0)
        free(names);
    if (!path[0] || (fd = open(path, O_RDWR | O_NOCTTY)) < 0)
        return 0;
    if (tcgetattr(fd, &tio) < 0)
    {
        close(fd);
        return 0;
    }
    cfmakeraw(&tio);
    cfsetispeed(&tio, speeds[baudRate]);
    cfsetospeed(&tio, speeds[baudRate]);
    if (tcsetattr(fd, TCSANOW, &tio) < 0)
    {
        close(fd);
        return 0;
    }
    return fd;
}

/* Closes the device; 0 when it was closed. */
int CloseSerial(intptr_t portHandle)
{
    return close((int)portHandle) == 0 ? 0 : -1;
}
