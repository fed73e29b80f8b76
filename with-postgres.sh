#!/usr/bin/env bash
# Starts a throwaway PostgreSQL on loopback, runs the command given to it with the connection
# string in PROAD_CONNECTION_STRING, stops the server whatever the command's result and passes
# that result on. Usage: ./with-postgres.sh COMMAND [ARGS...]
set -euo pipefail

if ! command -v pg_ctl >/dev/null && ! ls /usr/lib/postgresql/*/bin/pg_ctl >/dev/null 2>&1; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
bin=$(dirname "$(ls /usr/lib/postgresql/*/bin/pg_ctl 2>/dev/null | sort -V | tail -n 1 || command -v pg_ctl)")

dir=$(mktemp -d)
as_server() {
    if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi
}
[ "$(id -u)" = 0 ] && chown postgres "$dir"
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')

as_server "$bin/initdb" -D "$dir/data" -U postgres -A trust -E UTF8 >/dev/null
as_server "$bin/pg_ctl" -D "$dir/data" -l "$dir/server.log" -w \
    -o "-c listen_addresses=127.0.0.1 -p $port -k $dir" start >/dev/null
stop() {
    as_server "$bin/pg_ctl" -D "$dir/data" -m immediate stop >/dev/null || true
    rm -rf "$dir"
}
trap stop EXIT

export PROAD_CONNECTION_STRING="Host=127.0.0.1;Port=$port;Username=postgres;Database=postgres"
set +e
"$@"
result=$?
set -e
exit $result
