#!/usr/bin/env bash
# Makes a test digital certificate as SII's certification authorities issue them, for running the
# program on this machine: a .pfx (PKCS#12, 3DES/SHA1 so Mono can read it) with a password, RSA 2048,
# the holder's RUT in the subject (serialNumber) and in subjectAltName otherName 1.3.6.1.4.1.8321.1.
# Usage: certificado.sh RUTA.pfx CONTRASEÑA [RUT=11111111-1] [NOMBRE="USUARIO DE PRUEBA"] [DIAS=730]
set -euo pipefail
[ $# -ge 2 ] || { echo "uso: $0 RUTA.pfx CONTRASEÑA [RUT] [NOMBRE] [DIAS]" >&2; exit 2; }
PFX=$1 CLAVE=$2 RUT=${3:-11111111-1} NOMBRE=${4:-USUARIO DE PRUEBA} DIAS=${5:-730}
TMP=$(mktemp -d); trap 'rm -rf "$TMP"' EXIT
cat >"$TMP/ext.cnf" <<FIN
[ext]
basicConstraints=CA:FALSE
keyUsage=critical,digitalSignature,nonRepudiation,keyEncipherment
extendedKeyUsage=clientAuth,emailProtection
subjectAltName=otherName:1.3.6.1.4.1.8321.1;IA5STRING:$RUT
FIN
openssl req -x509 -newkey rsa:2048 -nodes -sha256 -days "$DIAS" -keyout "$TMP/k.pem" -out "$TMP/c.pem" \
  -subj "/C=CL/O=CERTIFICADO DE PRUEBA/CN=$NOMBRE/serialNumber=$RUT/emailAddress=sistema@empresa.example" \
  -extensions ext -config <(cat /etc/ssl/openssl.cnf "$TMP/ext.cnf") 2>/dev/null
openssl pkcs12 -export -inkey "$TMP/k.pem" -in "$TMP/c.pem" -out "$PFX" -passout "pass:$CLAVE" \
  -name "$NOMBRE" -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1
echo "$PFX"
