#!/usr/bin/env bash
# Starts the program against the IO board stand-in: builds everything, links COM7 in the
# program's folder to one end of a socat pty pair, serves the other end with the board stand-in
# (type "3 1" here to set register 3 to 1), and runs the program with the UART line stand-in.
# Without a DISPLAY it starts Xvfb on :99.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
dotnet build -v q -nologo "$top/Sydano.slnx"
gcc -shared -fPIC -O2 -o "$top/stubs/uart/libuartline.so" "$top/stubs/uart/uartline.c" -ldl
cd "$top/004_Sydano/bin/Debug/net48"
pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :99 -screen 0 1280x900x24 >/dev/null 2>&1 & pids+=($!)
  export DISPLAY=:99
fi
socat pty,raw,echo=0,link=COM7 pty,raw,echo=0,link=BOARD & pids+=($!)
while [ ! -e COM7 ] || [ ! -e BOARD ]; do sleep 0.1; done
mono "$top/stubs/IOBoardSim/bin/Debug/net48/IOBoardSim.exe" BOARD <&0 & pids+=($!)
LD_PRELOAD="$top/stubs/uart/libuartline.so" mono Sydano.exe
