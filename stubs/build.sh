#!/bin/sh
# Builds the stand-in helpers: stubs/out/libptyshim.so (LD_PRELOAD library that lets
# Mono's SerialPort open the pty of the device stand-in). Quick and idempotent.
set -e
here=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$here/out"
if [ ! -f "$here/out/libptyshim.so" ] || [ "$here/ptyshim.c" -nt "$here/out/libptyshim.so" ]; then
    gcc -shared -fPIC -O2 -Wall -o "$here/out/libptyshim.so" "$here/ptyshim.c" -ldl
fi
