#!/usr/bin/env bash
# Builds everything and runs all tests under Mono and Xvfb. The tests start the serial cable and
# the Modbus TCP device from stubs/ themselves; the process that opens a serial port needs the
# pseudo-terminal preload library, and Mono needs MONO_IOMAP=all for the controls' "\" paths.
set -e
cd "$(dirname "$0")"
gcc -shared -fPIC -o stubs/serial/ptyioctl.so stubs/serial/ptyioctl.c -ldl
export LD_PRELOAD="$PWD/stubs/serial/ptyioctl.so" MONO_IOMAP=all
dotnet build OBDAFEN.Modbus.slnx
exec xvfb-run -a dotnet test OBDAFEN.Modbus.slnx --no-build "$@"
