#!/bin/bash
# Builds and starts the example (under Xvfb when no display is set).
set -e
cd "$(dirname "$0")"
dotnet build example/Example.csproj -nologo -v q
cd example/bin/Debug/net48
if [ -z "$DISPLAY" ]; then exec xvfb-run -a mono Example.exe "$@"; else exec mono Example.exe "$@"; fi
