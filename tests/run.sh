#!/bin/bash
# Builds everything and runs the tests under Mono.
set -e
cd "$(dirname "$0")/.."
dotnet build tests/NorteNor.Modules.PhotoAlbums.Tests.csproj -nologo -v q
mkdir -p host/DesktopModules && ln -sfn ../../src host/DesktopModules/NorteNor_PhotoAlbums
# the runner runs the tests in its own application domain, with the tests' configuration as its own
# (System.Web's configuration reads the entry program's file)
cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/* tests/bin/
cp tests/App.config tests/bin/xunit.console.exe.config
set +e
mono tests/bin/xunit.console.exe tests/bin/NorteNor.Modules.PhotoAlbums.Tests.dll -noshadow -noappdomain > tests/bin/result.txt 2>&1
rc=$?
cat tests/bin/result.txt
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' tests/bin/result.txt |
    tail -1 | awk '{ printf "%d passed, %d failed, %d skipped\n", $1 - $2 - $3 - $4, $2 + $3, $4 }'
exit $rc
