#!/usr/bin/env bash
# The start: runs the game's web-server stand-in (stubs/Servers) on 127.0.0.1, then the console host with
# http_proxy pointing at it, so the game's own URLs reach the stand-in; stops the server when the host ends.
# A server already on the port (another player's run.sh) is used as it is, so two players share its store.
set -euo pipefail
cd "$(dirname "$0")"
port=${SERVERS_PORT:-5080}
dotnet build -v q -nologo -clp:NoSummary stubs/Servers/Servers.csproj >&2
dotnet build -v q -nologo -clp:NoSummary host/Host.csproj >&2
if ! curl -s -o /dev/null "http://127.0.0.1:$port/"; then   # else a second player joins the running one
    dotnet stubs/Servers/bin/Debug/net10.0/Servers.dll --urls "http://127.0.0.1:$port" >servers.log 2>&1 &
    server=$!
    trap 'kill $server 2>/dev/null' EXIT
    for _ in $(seq 50); do curl -s -o /dev/null "http://127.0.0.1:$port/" && break; sleep 0.2; done
fi
http_proxy="http://127.0.0.1:$port" HTTP_PROXY="http://127.0.0.1:$port" dotnet host/bin/Debug/net10.0/Host.dll "$@"
