#!/usr/bin/env bash
# Starts the EBICS bank stand-in on the data folder given (default: data/ beside this script). Makes its self-signed
# certificate for localhost once (ssl/) and adds it to Mono's trust store, so 005's HttpWebRequest trusts the bank
# unchanged. The URL is the url attribute of bank.xml in the data folder, or the environment variable EBICSBANK_URL.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
data="${1:-$here/data}"
ssl="$here/ssl"
# one writer at a time (the tests start several at once)
exec 9>/tmp/mono-trust.lock
flock 9
if [ ! -f "$ssl/server.pfx" ]; then
  mkdir -p "$ssl"
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost/O=EbicsBank stand-in" \
    -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" -keyout "$ssl/server.key" -out "$ssl/server.pem" 2>/dev/null
  openssl pkcs12 -export -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -passout pass: \
    -inkey "$ssl/server.key" -in "$ssl/server.pem" -out "$ssl/server.pfx"
fi
bash "$here/../mono-trust.sh" "$ssl/server.pem"
exec 9>&-
exe="$here/bin/Debug/net48/EbicsBank.exe"
[ -f "$exe" ] || dotnet build "$here/EbicsBank.csproj" -nologo -v q
exec mono "$exe" "$data" "$ssl/server.pfx"
