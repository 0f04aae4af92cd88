# Common part of test.sh and start.sh: installs what is missing, builds, and starts the stand-ins
# for the hosts the program needs (SQL Server over MariaDB, SII, mail), all on 127.0.0.1.
RAIZ=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
export VENTAS_RUN=${VENTAS_RUN:-/tmp/ventas-run}
export MONO_IOMAP=all
mkdir -p "$VENTAS_RUN/pids"

instalar() {
    local falta=""
    for p in mono-complete xvfb mariadb-server openssl xauth cups printer-driver-cups-pdf fonts-dejavu-core; do
        dpkg -s "$p" >/dev/null 2>&1 || falta="$falta $p"
    done
    if [ -n "$falta" ]; then
        apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $falta >/dev/null
    fi
}

compilar() {
    dotnet build "$RAIZ/src/Ventas.csproj" -c Release -nologo -v q "$@"
}

# The program writes HKCU\Control Panel\International at start; Mono keeps its registry in files.
sembrar_registro() {
    echo 'var k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Control Panel\International"); if (k.GetValue("iFirstDayOfWeek") == null) k.SetValue("iFirstDayOfWeek", "0");' \
        | csharp >/dev/null
}

pantalla() {
    if [ -z "${DISPLAY:-}" ]; then
        Xvfb :77 -screen 0 1280x1024x24 >/dev/null 2>&1 &
        echo $! > "$VENTAS_RUN/pids/xvfb.pid"
        export DISPLAY=:77
        sleep 1
    fi
}

# The default printer is cups-pdf: a print job becomes a PDF under ~/PDF.
impresora() {
    if [ "$(lpstat -r 2>/dev/null)" != "scheduler is running" ]; then
        cupsd -f >/dev/null 2>&1 &
        echo $! > "$VENTAS_RUN/pids/cups.pid"
        for _ in $(seq 40); do [ "$(lpstat -r 2>/dev/null)" = "scheduler is running" ] && break; sleep 0.5; done
    fi
    lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
    lpadmin -d PDF
}

iniciar_servicios() {
    sembrar_registro
    pantalla
    impresora || echo "no se pudo preparar la impresora PDF" >&2
    for s in SqlServer Sii Mail; do
        if [ -f "$RAIZ/stubs/$s/start.sh" ]; then
            bash "$RAIZ/stubs/$s/start.sh" || { echo "no se pudo iniciar stubs/$s" >&2; return 1; }
        fi
    done
}

detener_servicios() {
    for f in "$VENTAS_RUN"/pids/*.pid; do
        [ -f "$f" ] || continue
        kill "$(cat "$f")" 2>/dev/null
        rm -f "$f"
    done
}
