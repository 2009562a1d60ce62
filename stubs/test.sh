#!/usr/bin/env bash
# Builds everything and runs all tests, with the UART line stand-in in LD_PRELOAD for the tests
# that open a pty. The tests start their own socat and board stand-in; they need a DISPLAY.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
gcc -shared -fPIC -O2 -o "$top/stubs/uart/libuartline.so" "$top/stubs/uart/uartline.c" -ldl
dotnet build -nologo "$top/Sydano.slnx"
LD_PRELOAD="$top/stubs/uart/libuartline.so" dotnet test --no-build "$top/Sydano.slnx"
