#!/bin/sh
# Starts the program against the device stand-in (no real meter or modem needed):
#   stubs/start.sh [DATAFILE]        default stubs/tfg2s.dat; stubs/tfg2s-modem.dat puts a modem in front
# Builds what is missing or stale (src/SPISC.csproj, the pty shim), starts socat with the
# stand-in stubs/modbus_slave.py on the port $PORT (default /dev/ttyUSB90, which
# SerialPort.GetPortNames lists), runs the program with the shim preloaded, and stops the
# stand-in when the program exits. Registers written and file records received are in
# stubs/out/state.txt; the stand-in's traffic log is stubs/out/standin.log.
# Puts the Excel stand-in (stubs/excel) next to the exe. Needs: dotnet, mono, socat, gcc, python3,
# python3-pycryptodome (for the secure session of stubs/spigrand.dat), locales (for ru_RU.UTF-8).
set -e
stubs=$(cd "$(dirname "$0")" && pwd)
repo=$(dirname "$stubs")
data=$(realpath "${1:-$stubs/tfg2s.dat}")
port=${PORT:-/dev/ttyUSB90}
exe="$repo/src/bin/Debug/net48/SPISC.exe"

"$stubs/build.sh"
if [ ! -f "$exe" ] || [ -n "$(find "$repo/src" \( -path "$repo/src/bin" -o -path "$repo/src/obj" \) -prune -o -type f -newer "$exe" -print | head -n 1)" ]; then
    dotnet build "$repo/src/SPISC.csproj"
fi
# The Excel stand-in lies next to the exe, where the program's CreateObject("Excel.Application") finds it.
if [ ! -f "$stubs/out/excel/ExcelStandIn.dll" ] || [ "$stubs/excel/ExcelStandIn.cs" -nt "$stubs/out/excel/ExcelStandIn.dll" ]; then
    dotnet build "$stubs/excel/ExcelStandIn.csproj" -o "$stubs/out/excel"
fi
cp "$stubs/out/excel/ExcelStandIn.dll" "$(dirname "$exe")/"

if [ -e "$port" ]; then
    echo "start.sh: $port already exists (another stand-in running?); set PORT=/dev/ttyUSBnn" >&2
    exit 1
fi
rm -f "$stubs/out/state.txt"
# socat splits the EXEC command at blanks: the script is named relative to stubs/.
(cd "$stubs" && exec socat pty,raw,echo=0,link="$port" \
    EXEC:"/usr/bin/python3 modbus_slave.py $data --state $stubs/out/state.txt --log $stubs/out/standin.log") &
socat_pid=$!
trap 'kill $socat_pid 2>/dev/null || true' EXIT INT TERM
i=0
while [ ! -e "$port" ]; do
    i=$((i + 1))
    if [ $i -gt 100 ] || ! kill -0 $socat_pid 2>/dev/null; then
        echo "start.sh: the stand-in did not start" >&2
        exit 1
    fi
    sleep 0.1
done
echo "Device stand-in on $port ($data). Choose that port in the program: 9600 baud, 8 data bits, no parity."

# Mono takes Encoding.Default (the files the program saves) from the C library's locale: where the
# system lacks ru_RU.UTF-8, it is built once into stubs/out/locale (Debian's locales package).
if [ "$(LANG=ru_RU.UTF-8 locale charmap 2>/dev/null)" != UTF-8 ]; then
    mkdir -p "$stubs/out/locale"
    [ -d "$stubs/out/locale/ru_RU.UTF-8" ] || localedef -i ru_RU -f UTF-8 "$stubs/out/locale/ru_RU.UTF-8"
    export LOCPATH="$stubs/out/locale"
fi
cd "$repo/src/bin/Debug/net48"
# The program is written for Russian regional settings (dates dd.MM.yyyy, decimal comma); Mono takes them from LANG.
LANG=ru_RU.UTF-8 LD_PRELOAD="$stubs/out/libptyshim.so" MONO_IOMAP=all mono "$exe"
