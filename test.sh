#!/bin/bash
# Builds the library, its tests and the example, then runs every test under mono and Xvfb.
# Each test class runs in its own process: Mono's Windows Forms keeps windows, timers and the X
# connection per process, and the classes' windows are left out of each other's way.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q
dotnet build example/Example.csproj -nologo -v q
classes=$(grep -ho "^public class [A-Za-z]*Tests\b" tests/*.cs | awk '{print $3}')
cd tests/bin/Debug/net48
rm -f xunit.log
rc=0
for c in $classes; do
    xvfb-run -a mono xunit.console.exe Tests.dll -noshadow -parallel none -class "$c" 2>&1 | tee -a xunit.log || rc=1
done
awk '/Total:/ { gsub(",", ""); t+=$3; e+=$5; f+=$7; s+=$9 } END { printf "%d passed, %d failed, %d skipped\n", t-e-f-s, e+f, s }' xunit.log
exit $rc
