#!/usr/bin/env bash
# Builds the program and its tests, starts the stand-ins, runs the tests and stops what it started.
# Ends with the line "N passed, N failed".
set -e
# The tests get their own databases and mailboxes, made anew each run.
export VENTAS_RUN=${VENTAS_TEST_RUN:-/tmp/ventas-test}
source "$(dirname "$0")/services.sh"
detener_servicios
rm -rf "$VENTAS_RUN"
mkdir -p "$VENTAS_RUN/pids"
instalar
compilar
dotnet build "$RAIZ/tests/Ventas.Tests/Ventas.Tests.csproj" -c Release -nologo -v q
trap detener_servicios EXIT
iniciar_servicios
RUNNER=$(ls -d ~/.nuget/packages/xunit.runner.console/*/tools/net48/xunit.console.exe | tail -n 1)
set +e
cd "$RAIZ/tests/Ventas.Tests/bin/Release/net48"
mono "$RUNNER" Ventas.Tests.dll -noshadow -parallel none -xml "$VENTAS_RUN/resultados.xml"
python3 - "$VENTAS_RUN/resultados.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
print("%s passed, %s failed" % (a.get('passed'), int(a.get('failed')) + int(a.get('errors', '0'))))
sys.exit(1 if int(a.get('failed')) + int(a.get('errors', '0')) else 0)
PY
