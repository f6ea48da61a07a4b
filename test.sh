#!/usr/bin/env bash
# Builds the whole suite (native pieces included) and runs the tests under Mono and Xvfb.
set -e
cd "$(dirname "$0")"
dotnet build Suite.slnx -nologo -v q
# ValraFen copies regasm.exe/CasPol.exe from Mono's runtime directory + name (no separator): install the stand-ins there.
for t in regasm CasPol; do install -m 755 stubs/RegTools/$t/bin/Debug/net48/$t.exe /usr/lib/mono/4.5$t.exe; done
export MONO_IOMAP=all LANG=${LANG:-de_DE.UTF-8}
# COM activation stand-in (stubs/com): Mono finds libole32.so, and ComHost.dll beside it, through LD_LIBRARY_PATH.
export LD_LIBRARY_PATH="$PWD/stubs/com/bin/Debug/net48${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/bin/Debug/net48/Suite.Tests.dll "$@"
