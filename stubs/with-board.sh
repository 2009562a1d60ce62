#!/usr/bin/env bash
# Runs a command beside the IO board stand-in, in the current folder: COM7 there is one end of a
# socat pty pair and the board stand-in serves the other end, BOARD (type "3 1" on this script's
# standard input to set register 3 to 1). The command runs with the UART line stand-in in
# LD_PRELOAD. Without a DISPLAY it starts Xvfb on :99. Everything stops when the command ends.
set -euo pipefail
stubs=$(cd "$(dirname "$0")" && pwd)
gcc -shared -fPIC -O2 -o "$stubs/uart/libuartline.so" "$stubs/uart/uartline.c" -ldl
pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :99 -screen 0 1280x900x24 >/dev/null 2>&1 & pids+=($!)
  export DISPLAY=:99
fi
socat pty,raw,echo=0,link=COM7 pty,raw,echo=0,link=BOARD & pids+=($!)
while [ ! -e COM7 ] || [ ! -e BOARD ]; do sleep 0.1; done
mono "$stubs/IOBoardSim/bin/Debug/net48/IOBoardSim.exe" BOARD <&0 & pids+=($!)
LD_PRELOAD="$stubs/uart/libuartline.so" "$@"
