#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, then runs the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
gcc -shared -fPIC -o stubs/native/libshellstub.so stubs/native/shellstub.c -ldl
gcc -o stubs/native/FileSystemUIComponent stubs/native/launcher.c $(pkg-config --cflags --libs mono-2)
dotnet build -c Release tests/FileSystemUIComponent.Tests.csproj
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1600x1000x24" mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bin/Release/net48/FileSystemUIComponent.Tests.dll -noshadow -parallel none
