#!/usr/bin/env bash
# Stand-in for a serial cable: socat links two pseudo-terminals as /dev/ttyUSB90 and /dev/ttyUSB91
# (Mono's SerialPort.GetPortNames lists /dev/ttyUSB* names) and builds ptyioctl.so beside this
# script, which the process that opens a port needs in LD_PRELOAD. Runs until it is killed.
here=$(cd "$(dirname "$0")" && pwd)
[ "$here/ptyioctl.so" -nt "$here/ptyioctl.c" ] || gcc -shared -fPIC -o "$here/ptyioctl.so" "$here/ptyioctl.c" -ldl || exit 1
exec socat pty,raw,echo=0,link=/dev/ttyUSB90 pty,raw,echo=0,link=/dev/ttyUSB91
