#!/usr/bin/env bash
# Builds everything and starts the program in its folder beside the IO board stand-in.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
dotnet build -v q -nologo "$top/Sydano.slnx"
cd "$top/Sydano/bin/Debug/net48"
"$top/stubs/with-board.sh" mono Sydano.exe
