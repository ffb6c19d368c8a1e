#!/usr/bin/env bash
# Starts the Growl and Graph API stand-ins on the sample data, then FacebookGrowler, and ends the
# stand-ins when the program exits. Build first with `dotnet build`.
set -u
cd "$(dirname "$0")"
python3 stubs/growl_server.py --port 23053 --registrations "${XDG_CONFIG_HOME:-$HOME/.config}/growl_server/registrations.json" &
growl=$!
python3 stubs/graph_server.py stubs/graph-data --port 8086 &
graph=$!
trap 'kill $growl $graph' EXIT
sleep 1
MONO_IOMAP=all FACEBOOK_GRAPH_URL=http://127.0.0.1:8086/ http_proxy=http://127.0.0.1:8086 no_proxy=127.0.0.1,localhost \
    mono src/bin/Debug/net48/FacebookGrowler.exe
