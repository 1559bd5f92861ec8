#!/usr/bin/env bash
# Setup of the stamping-service stand-in (stubs/PacServer), run as root: a local CA and a TLS
# certificate for the service host names, trusted system-wide (ca-certificates-mono copies it into
# Mono's store), the host names mapped to 127.0.0.1, the stand-in's own signing certificate, and a
# sample CSD pair (.cer/.key + password) for trying the programs. Everything goes to stubs/run/.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
run="$here/run"
mkdir -p "$run/csd"
cd "$run"

# Every service host name that a run or a test uses.
HOSTS="pruebas.pac-timbrado.example ws.pac-timbrado.example
pruebas.pac-service.example.timbrado.example ws.pac-service.example.timbrado.example localhost.timbrado.example pruebas.timbrado.example
pruebas.cfdi-service.example pruebas5.stamp-service.example.cfdi-service.example pruebas.stamp-service.example.cfdi-service.example
pruebas.stamping-host.example.cfdi-service.example app2.cfdi-service.example acciones.stamp-service.example
cancela.cancelacion.example pruebas.cancelacion.example cancela.cancelacion-pac.example pruebas.cancelacion-pac.example cancela.example"

if [ ! -f ca.crt ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 3650 -subj "/CN=PacServer local CA" 2>/dev/null
fi
san=$(for h in $HOSTS; do printf 'DNS:%s,' "$h"; done)
san="${san%,}"
if [ ! -f server.crt ] || ! openssl x509 -in server.crt -noout -ext subjectAltName 2>/dev/null | grep -q "cancela.example"; then
  openssl req -newkey rsa:2048 -nodes -keyout server.key -out server.csr -subj "/CN=pac-timbrado.example" 2>/dev/null
  printf 'subjectAltName=%s\nextendedKeyUsage=serverAuth\n' "$san" > server.ext
  openssl x509 -req -in server.csr -CA ca.crt -CAkey ca.key -CAcreateserial -out server.crt -days 825 -extfile server.ext 2>/dev/null
fi
if [ -d /usr/local/share/ca-certificates ]; then
  if ! cmp -s ca.crt /usr/local/share/ca-certificates/pacserver-local-ca.crt; then
    cp ca.crt /usr/local/share/ca-certificates/pacserver-local-ca.crt
    update-ca-certificates >/dev/null 2>&1 || true
    command -v cert-sync >/dev/null && cert-sync /etc/ssl/certs/ca-certificates.crt >/dev/null 2>&1 || true
  fi
fi

# Host names to this machine.
for h in $HOSTS; do
  grep -qE "^127\.0\.0\.1[[:space:]]+$h\$" /etc/hosts || echo "127.0.0.1 $h" >> /etc/hosts
done

# A certificate whose serial is the 20 ASCII digits of its number, as SAT certificates carry it.
serial_hex() { printf '%s' "$1" | od -An -tx1 | tr -d ' \n'; }

# The stand-in's own signing certificate (NoCertificadoSAT, SelloSAT).
if [ ! -f sat.cer ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -keyout sat.key -out sat.pem -days 3650 \
    -set_serial "0x$(serial_hex 30001000000500003456)" \
    -subj "/CN=PacServer stand-in/x500UniqueIdentifier=SPR190613I52/OU=Timbrado/O=PacServer" 2>/dev/null
  openssl x509 -in sat.pem -outform DER -out sat.cer
fi

# Sample CSD pair of the issuer EKU9003173C9: DER certificate and DER PKCS#8 key (PBES2,
# des-ede3-cbc) under the password 12345678a, and the two as a PFX under the same password.
if [ ! -f csd/EKU9003173C9.cer ]; then
  pass=12345678a
  openssl req -x509 -newkey rsa:2048 -nodes -keyout csd/plain.key -out csd/EKU9003173C9.pem -days 1460 \
    -set_serial "0x$(serial_hex 30001000000500003416)" \
    -subj "/CN=ESCUELA KEMPER URGATE SA DE CV/x500UniqueIdentifier=EKU9003173C9 \/ XAXX010101000/serialNumber= \/ XAXX010101000/OU=Matriz/O=ESCUELA KEMPER URGATE SA DE CV" 2>/dev/null
  openssl x509 -in csd/EKU9003173C9.pem -outform DER -out csd/EKU9003173C9.cer
  openssl pkcs8 -topk8 -v2 des3 -in csd/plain.key -outform DER -out csd/EKU9003173C9.key -passout "pass:$pass"
  openssl pkcs12 -export -inkey csd/plain.key -in csd/EKU9003173C9.pem -out csd/EKU9003173C9.pfx -passout "pass:$pass"
  rm -f csd/plain.key
fi
echo "stand-in setup done: $run"
