#!/usr/bin/env bash
# Starts the game server stand-in on this machine, then the game, which reads typed commands.
set -e
cd "$(dirname "$0")"
port=${GAME_SERVER_PORT:-5080}
dotnet build -v q -nologo stubs/GameServer >&2
dotnet build -v q -nologo src >&2
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" &
server=$!
trap 'kill $server' EXIT
for _ in $(seq 50); do (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
GAME_SERVER=http://127.0.0.1:$port/ dotnet src/bin/Debug/net10.0/Game.dll
