#!/bin/bash
# Заглушка (stand-in) оборудования: виртуальный COM порт $GARVEVIA_PORT (пара псевдотерминалов socat),
# библиотека ioctl для Mono (pty_ioctl.c), концентраторы "Гермес" за модемом ExRF (Device/) и сервер данных.
# Запускает рядом с ними заданную команду (программу или тесты) и гасит всё после неё.
#   stubs/start.sh xvfb-run -a dotnet test tests/SollaNor.Tests
set -e
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/Device" -nologo -v q -clp:ErrorsOnly       # собирает и SollaNor.exe
mkdir -p "$here/bin"
gcc -shared -fPIC -O2 -o "$here/bin/libptyioctl.so" "$here/pty_ioctl.c" -ldl
export GARVEVIA_PORT=${GARVEVIA_PORT:-/dev/ttyUSB0}
export GARVEVIA_DIR=$(mktemp -d)
[ -L "$GARVEVIA_PORT" ] && rm -f "$GARVEVIA_PORT"
socat pty,raw,echo=0,link="$GARVEVIA_PORT" pty,raw,echo=0,link="$GARVEVIA_DIR/device" & socat_pid=$!
trap 'kill $socat_pid $dev_pid $srv_pid 2>/dev/null; rm -rf "$GARVEVIA_DIR"' EXIT
while [ ! -e "$GARVEVIA_DIR/device" ]; do sleep 0.1; done
# концентраторы <адрес>:<код устройства>: PM с интерфейсами и IC (GARVEVIA_HERMES="" - ни одного)
mono "$here/Device/bin/Debug/net48/Device.exe" "$GARVEVIA_DIR/device" "$GARVEVIA_DIR" "$here/meters.grm" \
    ${GARVEVIA_HERMES-77700001:4105 77700002:3700} & dev_pid=$!
# сервер данных (data_server.py): принятые файлы - в $GARVEVIA_DIR/server
export GARVEVIA_SERVER_PORT=${GARVEVIA_SERVER_PORT:-8085}
python3 "$here/data_server.py" $GARVEVIA_SERVER_PORT "$GARVEVIA_DIR/server" & srv_pid=$!
LD_PRELOAD="$here/bin/libptyioctl.so" "$@"
