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
# Mono's trust store is a hashed folder of PEM files (the machine's when writable, else the user's): the certificate is
# added beside the others, as cert-sync would replace the store's contents with its list.
store=/usr/share/.mono/new-certs/Trust
[ -w "$store" ] || store="$HOME/.config/.mono/new-certs/Trust"
mkdir -p "$store"
hash=$(openssl x509 -noout -subject_hash -in "$d/server.pem")
# once only: two identical files under one hash make every TLS check fail
known=no
for f in "$store/$hash".*; do cmp -s "$d/server.pem" "$f" && known=yes; done
n=0
while [ -e "$store/$hash.$n" ]; do n=$((n + 1)); done
[ $known = yes ] || cp "$d/server.pem" "$store/$hash.$n"
exec 9>&-
echo "$d/server.pfx"
