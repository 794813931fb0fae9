/* Stand-in for the Windows program loader: runs FileSystemUIComponent.exe from the folder of
 * this executable with Mono's own entry point, so that other processes see this one under the
 * program's name (as on Windows) instead of "mono-sgen". Program.Main's single-instance check
 * and the ExeName setting find running copies by that name. Built by build.sh:
 *   gcc -o stubs/native/FileSystemUIComponent stubs/native/launcher.c $(pkg-config --cflags --libs mono-2) */
#include <limits.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

int mono_main(int argc, char *argv[]);

int main(int argc, char *argv[])
{
    char path[PATH_MAX];
    ssize_t length = readlink("/proc/self/exe", path, sizeof(path) - 32);
    char **args = calloc(argc + 2, sizeof(char *));
    if (length <= 0 || !args)
        return 1;
    path[length] = '\0';
    strcpy(strrchr(path, '/') + 1, "FileSystemUIComponent.exe");
    args[0] = argv[0];
    args[1] = path;
    memcpy(args + 2, argv + 1, (argc - 1) * sizeof(char *));
    return mono_main(argc + 1, args);
}
