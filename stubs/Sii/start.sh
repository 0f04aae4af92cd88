#!/usr/bin/env bash
# Starts the SII stand-in (seed, token, DTE upload, CAF) on 127.0.0.1:8088, for running the program
# on this machine. Idempotent: builds if needed, starts in the background, waits until it answers.
set -euo pipefail
RUN="${VENTAS_RUN:-/tmp/ventas-run}"
export VENTAS_RUN="$RUN"
DIR="$(cd "$(dirname "$0")" && pwd)"
PUERTO="${SII_PUERTO:-8088}"
PIDF="$RUN/pids/sii.pid"
mkdir -p "$RUN/pids" "$RUN/sii"
if [ -f "$PIDF" ] && kill -0 "$(cat "$PIDF")" 2>/dev/null; then exit 0; fi

DLL="$DIR/bin/Release/net10.0/Sii.dll"
if [ ! -f "$DLL" ] || [ -n "$(find "$DIR" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$DLL")" ]; then
  dotnet build "$DIR/Sii.csproj" -c Release -nologo -v q >>"$RUN/sii.log" 2>&1 || { echo "No se pudo compilar el SII stand-in, ver $RUN/sii.log" >&2; exit 1; }
fi
SII_PUERTO="$PUERTO" nohup dotnet "$DLL" >>"$RUN/sii.log" 2>&1 &
echo $! >"$PIDF"
for _ in $(seq 150); do
  curl -s -o /dev/null "http://127.0.0.1:$PUERTO/" && { echo "SII: http://127.0.0.1:$PUERTO"; exit 0; }
  kill -0 "$(cat "$PIDF")" 2>/dev/null || { echo "El SII stand-in no arrancó, ver $RUN/sii.log" >&2; exit 1; }
  sleep 0.2
done
echo "El SII stand-in no responde en el puerto $PUERTO" >&2; exit 1
