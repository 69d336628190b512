#!/usr/bin/env bash
# The start: builds, runs the web servers' replacement (stubs/server) on a free local port, points
# WEB_BASE_URL at it and plays the game (host/), reading commands from standard input.
# As root it runs in a network namespace of its own, so that the game is offline at once (its DNS
# lookups fail without waiting) while 127.0.0.1 still reaches the server.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Game.sln -v q -nologo >&2
export PERSISTENT_DATA_PATH="${PERSISTENT_DATA_PATH:-$PWD/persistent}"
run() {
  port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
  exec 3< <(exec dotnet stubs/server/bin/Debug/net10.0/Server.dll "$port")
  trap "kill $! 2>/dev/null" EXIT
  export WEB_BASE_URL="http://127.0.0.1:$port"
  read -r _ <&3 # the server's "listening on 127.0.0.1:<port>"; its later output is dropped
  cat <&3 > /dev/null &
  dotnet host/bin/Debug/net10.0/Host.dll
}
if [ "$(id -u)" = 0 ] && [ "${1:-}" != "--inside" ] && unshare -n true 2>/dev/null; then
  exec unshare -n bash -c 'ip link set lo up && exec "$0" --inside' "$0"
fi
run
