#!/bin/bash
# Starts the client: builds what changed, starts the stand-in of the searched sites (stubs/SearchSite)
# unless it already runs, lays out the user's data folder (AppData/install.sh) and runs ProFiClient.exe
# under Mono, on a virtual display (xvfb-run) where there is none.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build -v q -nologo "$root/ProFi.sln" > /dev/null
if ! (exec 3<>/dev/tcp/127.0.0.1/18080) 2>/dev/null; then
    mono "$root/stubs/SearchSite/bin/Debug/net48/SearchSite.exe" > "${TMPDIR:-/tmp}/SearchSite.log" 2>&1 &
    sleep 1
fi
bash "$root/ProFiClient/AppData/install.sh"
cd "$root/ProFiClient/bin/Debug/net48"
export MONO_IOMAP=all
if [ -n "$DISPLAY" ]; then
    exec mono ProFiClient.exe
else
    exec xvfb-run -a mono ProFiClient.exe
fi
