#!/usr/bin/env bash
# Builds the program and its tests and runs the tests under Mono, in Xvfb, one at a time.
set -e
root="$(cd "$(dirname "$0")" && pwd)"
dotnet build "$root/tests/GenogramMaker.Tests/GenogramMaker.Tests.csproj" -nologo -v q -o "$root/build-tests"
bash "$root/install.sh" "$root/build-tests"
export MONO_IOMAP=all MONO_HELP_VIEWER="$root/stubs/help-viewer"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" "$root/build-tests/GenogramMaker.Tests.dll" -parallel none "$@"
