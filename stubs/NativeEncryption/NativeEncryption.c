/*
 * Stand-in for the maker's native NativeEncryption.dll, which cannot be had. It holds only the
 * export the program calls: GetMachineID writes this machine's id, read from /etc/machine-id,
 * into the caller's buffer, bounded by size.
 */
#include <stdio.h>
#include <string.h>

void GetMachineID(char *buffer, int size)
{
    if (buffer == NULL || size <= 0)
    {
        return;
    }

    buffer[0] = '\0';
    FILE *file = fopen("/etc/machine-id", "r");
    if (file == NULL)
    {
        return;
    }

    if (fgets(buffer, size, file) != NULL)
    {
        buffer[strcspn(buffer, "\r\n")] = '\0';
    }

    fclose(file);
}
