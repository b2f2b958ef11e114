#!/bin/bash
# Builds the library, its tests and the example, then runs every test under mono and Xvfb.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q
dotnet build example/Example.csproj -nologo -v q
cd tests/bin/Debug/net48
set +e
xvfb-run -a mono xunit.console.exe Tests.dll -noshadow -parallel none 2>&1 | tee xunit.log
rc=${PIPESTATUS[0]}
awk '/Total:/ { gsub(",", ""); t=$3; e=$5; f=$7; s=$9; printf "%d passed, %d failed, %d skipped\n", t-e-f-s, e+f, s }' xunit.log
exit $rc
