#!/usr/bin/env bash
# Starts the game: the game server stand-in (unless one already answers on its port), then the host,
# which reads typed commands. The server it started stops when the game ends.
# Settings: GAME_SERVER_PORT (5080), GAME_SAVE_DIR (./save).
set -e
cd "$(dirname "$0")"
port=${GAME_SERVER_PORT:-5080}
for project in stubs/GameServer/GameServer.csproj host/Host.csproj; do
	built=$(dotnet build -nologo -v q "$project" 2>&1) || { echo "$built"; exit 1; }
done
answers () { (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; }
if ! answers; then
	dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" > "${TMPDIR:-/tmp}/game-server-$port.log" 2>&1 &
	server=$!
	trap 'kill $server 2>/dev/null' EXIT
	until answers; do kill -0 $server || { cat "${TMPDIR:-/tmp}/game-server-$port.log"; exit 1; }; sleep 0.2; done
fi
GAME_SERVER_URL="http://127.0.0.1:$port/" GAME_SAVE_DIR="${GAME_SAVE_DIR:-save}" dotnet host/bin/Debug/net10.0/Host.dll
