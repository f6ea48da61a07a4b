#!/usr/bin/env bash
# Puts a certificate (PEM, the argument) into Mono's trust store for the loopback servers of this checkout (the bank
# stand-in, the WeldaTia example peers). The store (BTLS) is a hashed folder of PEM files, the machine's when writable,
# else the user's; the certificate is added beside the others (cert-sync would replace the store's contents with its
# list), and once only: two identical files under one hash make every TLS check fail. Callers hold /tmp/mono-trust.lock.
set -e
store=/usr/share/.mono/new-certs/Trust
[ -w "$store" ] || store="$HOME/.config/.mono/new-certs/Trust"
mkdir -p "$store"
hash=$(openssl x509 -noout -subject_hash -in "$1")
for f in "$store/$hash".*; do cmp -s "$1" "$f" && exit 0; done
n=0
while [ -e "$store/$hash.$n" ]; do n=$((n + 1)); done
cp "$1" "$store/$hash.$n"
