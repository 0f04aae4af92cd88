#!/usr/bin/env bash
# Starts the stand-ins for Gmail (SMTP 127.0.0.1:2525, IMAP 127.0.0.1:1143) and Google sign-in
# (HTTP 127.0.0.1:8090), for running the program on this machine. Idempotent; Python 3 stdlib only.
set -euo pipefail
RUN="${VENTAS_RUN:-/tmp/ventas-run}"
export VENTAS_RUN="$RUN"
DIR="$(cd "$(dirname "$0")" && pwd)"
mkdir -p "$RUN/pids" "$RUN/mail"

arrancar() { # name script ports...
  local nombre=$1 script=$2; shift 2
  local pidf="$RUN/pids/$nombre.pid"
  if [ -f "$pidf" ] && kill -0 "$(cat "$pidf")" 2>/dev/null; then return; fi
  nohup python3 "$DIR/$script" >>"$RUN/$nombre.log" 2>&1 &
  echo $! >"$pidf"
  for puerto in "$@"; do
    for _ in $(seq 100); do
      (exec 3<>"/dev/tcp/127.0.0.1/$puerto") 2>/dev/null && continue 2
      kill -0 "$(cat "$pidf")" 2>/dev/null || { echo "$nombre no arrancó, ver $RUN/$nombre.log" >&2; exit 1; }
      sleep 0.1
    done
    echo "$nombre no responde en el puerto $puerto" >&2; exit 1
  done
}

arrancar signin signin_server.py 8090
arrancar mail mail_server.py 2525 1143
echo "mail: smtp 127.0.0.1:2525, imap 127.0.0.1:1143; signin: http://127.0.0.1:8090"
