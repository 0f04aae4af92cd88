#!/usr/bin/env bash
# Starts the stand-ins and then the program (Archivo > Conectar...: server localhost, database Ventas,
# user ventas, password ventas).
set -e
source "$(dirname "$0")/services.sh"
instalar
compilar
trap detener_servicios EXIT
iniciar_servicios
cd "$RAIZ/src/bin/Release/net48"
mono Ventas.exe
