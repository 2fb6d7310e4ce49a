#!/bin/bash
# Builds everything, serves a copy of the example host for the tests (port 8090), runs the tests under Mono.
set -e
cd "$(dirname "$0")/.."
dotnet build tests/NorteNor.Modules.PhotoAlbums.Tests.csproj -nologo -v q
# the Akismet stand-in, which the host start below runs on port 8105 (8090 + 15; tests/App.config)
dotnet build stubs/AkismetService/AkismetService.csproj -nologo -v q
# the tests' web root: the host's files with a database, portal home and licence record of their own
T=$PWD/tests/bin/host
rm -rf "$T" && mkdir -p "$T"
cp -r host/web.config host/Default.aspx host/Global.asax host/site.xml host/controls host/Resources "$T"/
ln -s "$PWD/host/bin" "$T/bin"
# the update server's stand-in serves a copy of its data file, which the tests change
mkdir -p "$T/App_Data" && cp -r stubs/UpdateServer "$T/App_Data/"
WEBROOT=$T PORT=8090 NOBUILD=1 UPDATES=$T/App_Data/UpdateServer bash host/start.sh
# the runner runs the tests in its own application domain, with the tests' configuration as its own
# (System.Web's configuration reads the entry program's file)
cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/* tests/bin/
cp tests/App.config tests/bin/xunit.console.exe.config
set +e
mono tests/bin/xunit.console.exe tests/bin/NorteNor.Modules.PhotoAlbums.Tests.dll -noshadow -noappdomain > tests/bin/result.txt 2>&1
rc=$?
pkill -f "nginx -c $T/App_Data/nginx/nginx.conf"; pkill -f "fastcgi-mono-server4.exe /applications=/:$T/ "
pkill -f "AkismetService.exe http://127.0.0.1:8105/"; pkill -f "http.server 8106 "
cat tests/bin/result.txt
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' tests/bin/result.txt |
    tail -1 | awk '{ printf "%d passed, %d failed, %d skipped\n", $1 - $2 - $3 - $4, $2 + $3, $4 }'
exit $rc
