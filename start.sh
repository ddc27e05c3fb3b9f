#!/usr/bin/env bash
# Starts the example host with its stand-ins: the serial cable (/dev/ttyUSB90 <-> /dev/ttyUSB91)
# and the Modbus TCP device on 127.0.0.1:5020 (override with DEVICE_PORT). Builds first if
# needed, runs the example under Mono (under xvfb-run when there is no display) and stops the
# stand-ins when it exits.
set -e
cd "$(dirname "$0")"
here=$PWD
[ -f example/bin/Debug/net48/ModbusExample.exe ] || dotnet build example/Example.csproj
stubs/serial/cable.sh & cable=$!
/usr/bin/python3 stubs/tcp-device/device.py "${DEVICE_PORT:-5020}" & device=$!
trap 'kill $cable $device 2>/dev/null' EXIT
while [ ! -e /dev/ttyUSB91 ]; do sleep 0.2; done
mkdir -p "$here/tmp"
export LD_PRELOAD="$here/stubs/serial/ptyioctl.so" MONO_IOMAP=all PATH="$here/stubs:$PATH" TEMP="$here/tmp" temp="$here/tmp"
cd example/bin/Debug/net48
if [ -n "$DISPLAY" ]; then mono ModbusExample.exe; else xvfb-run -a mono ModbusExample.exe; fi
