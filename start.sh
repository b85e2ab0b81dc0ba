#!/usr/bin/env bash
# Starts the stand-in time and game server on 127.0.0.1 and the game pointed at it; type commands
# (wait S, click PATH, down PATH, up PATH, screen [PATH], pause, resume, back, quit).
cd "$(dirname "$0")"
port=${PORT:-8765}
dotnet build -v q stubs/Server/Server.csproj >/dev/null && dotnet build -v q host/Host.csproj >/dev/null || exit 1
dotnet stubs/Server/bin/Debug/net10.0/Server.dll "$port" >/dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
dotnet host/bin/Debug/net10.0/Host.dll --time-server "http://127.0.0.1:$port/" --game-server "http://127.0.0.1:$port/" "$@"
