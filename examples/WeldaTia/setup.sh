#!/usr/bin/env bash
# Loopback setup for the WeldaTia example and tests (needs root): points server.example, the name that selects
# MibelixSocket's TLS mode, at this machine in /etc/hosts, makes one self-signed certificate for it (server.pem and a
# PFX that Mono can read) under ~/.config/weldatia, puts it into Mono's trust store and prints the PFX path.
set -e
d="$HOME/.config/weldatia"
mkdir -p "$d"
grep -q '^127\.0\.0\.1[[:space:]].*\bserver\.example\b' /etc/hosts || echo '127.0.0.1 server.example' >> /etc/hosts
# one writer at a time (the tests start several at once)
exec 9>/tmp/mono-trust.lock
flock 9
if [ ! -f "$d/server.pfx" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=server.example \
    -addext subjectAltName=DNS:server.example -keyout "$d/server.key" -out "$d/server.pem" 2>/dev/null
  openssl pkcs12 -export -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -passout pass: \
    -inkey "$d/server.key" -in "$d/server.pem" -out "$d/server.pfx"
fi
bash "$(dirname "$0")/mono-trust.sh" "$d/server.pem"
exec 9>&-
echo "$d/server.pfx"
