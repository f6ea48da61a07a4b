#!/usr/bin/env bash
# Builds the whole suite (native pieces included) and runs the tests under Mono and Xvfb.
set -e
cd "$(dirname "$0")"
dotnet build Suite.slnx -nologo -v q
export MONO_IOMAP=all LANG=${LANG:-de_DE.UTF-8}
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/bin/Debug/net48/Suite.Tests.dll "$@"
