#!/usr/bin/env bash
# Starts the stand-ins and then the program (Archivo > Conectar...: server localhost, database Ventas,
# user ventas, password ventas). For Configuración > Certificados digitales... it leaves a test
# certificate in $VENTAS_RUN/certificado_prueba.pfx (password: prueba).
set -e
source "$(dirname "$0")/services.sh"
instalar
compilar
trap detener_servicios EXIT
iniciar_servicios
[ -f "$VENTAS_RUN/certificado_prueba.pfx" ] || bash "$RAIZ/stubs/Sii/certificado.sh" "$VENTAS_RUN/certificado_prueba.pfx" prueba >/dev/null
cd "$RAIZ/src/bin/Release/net48"
mono Ventas.exe
