#!/usr/bin/env bash
# Starts the stand-in for Microsoft SQL Server (for running the program on this machine): MariaDB with the
# databases Ventas, Compras, Produccion and DatosComunes, and the TDS server on 127.0.0.1:1433 (+ UDP 1434).
set -e
DIR=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
RAIZ=$(cd "$DIR/../.." && pwd)
RUN=${VENTAS_RUN:-/tmp/ventas-run}
SOCK=$RUN/mariadb.sock
mkdir -p "$RUN/pids"
sql() { mariadb --socket="$SOCK" -u root "$@"; }

if ! sql -e 'select 1' >/dev/null 2>&1; then
    if [ ! -d "$RUN/mariadb/mysql" ]; then
        mariadb-install-db --user=root --datadir="$RUN/mariadb" --skip-test-db --auth-root-authentication-method=socket >/dev/null
    fi
    mariadbd --user=root --datadir="$RUN/mariadb" --socket="$SOCK" --port=3306 --bind-address=127.0.0.1 \
        --sql-mode=MSSQL --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci \
        --pid-file="$RUN/pids/mariadb.pid" >"$RUN/mariadb.log" 2>&1 &
    for i in $(seq 60); do sql -e 'select 1' >/dev/null 2>&1 && break; sleep 0.5; done
    sql -e 'select 1' >/dev/null || { echo "MariaDB no responde (ver $RUN/mariadb.log)" >&2; exit 1; }
fi

cargar() {
    sql -e 'create database Ventas; create database Compras; create database Produccion; create database DatosComunes' || return 1
    for f in $(ls "$RAIZ"/db/*.sql 2>/dev/null | sort); do sql Ventas < "$f" || { echo "error al cargar $f" >&2; return 1; }; done
    for f in $(ls "$DIR"/db/*.sql 2>/dev/null | sort); do sql < "$f" || { echo "error al cargar $f" >&2; return 1; }; done
}
if [ -z "$(sql -N -e "show databases like 'Ventas'")" ] && ! cargar; then
    sql -e 'drop database if exists Ventas; drop database if exists Compras; drop database if exists Produccion; drop database if exists DatosComunes'
    exit 1
fi

if [ -f "$RUN/pids/sqlserver.pid" ] && kill -0 "$(cat "$RUN/pids/sqlserver.pid")" 2>/dev/null; then exit 0; fi
dotnet build "$DIR/SqlServer.csproj" -c Release -nologo -v q -o "$RUN/sqlserver" >/dev/null
nohup dotnet "$RUN/sqlserver/SqlServer.dll" >"$RUN/sqlserver.log" 2>&1 &
echo $! > "$RUN/pids/sqlserver.pid"
for i in $(seq 60); do (echo > /dev/tcp/127.0.0.1/1433) 2>/dev/null && exit 0; sleep 0.5; done
echo "El SQL Server de reemplazo no responde en 1433 (ver $RUN/sqlserver.log)" >&2
exit 1
