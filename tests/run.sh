#!/usr/bin/env bash
# Builds BusMap, its stand-ins and the tests, then runs the tests under Mono (they start the site themselves).
set -e
cd "$(dirname "$0")/.."
./start.sh stop >/dev/null 2>&1 || true
dotnet build -nologo -v q stubs/SqlServer/SqlServerStub.csproj
dotnet build -nologo -v q tests/BusMap.Tests.csproj
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3" -path '*net48/xunit.console.exe' | head -1)
mono "$runner" tests/bin/BusMap.Tests.dll -parallel none "$@"
