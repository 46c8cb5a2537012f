#!/usr/bin/env bash
# Starts the game: builds the host and the game server stand-in, starts the server on a free
# loopback port (from GAME_SERVER_PORT, default 5123, upward), points the scripts at it with
# GAME_SERVER_URL, and runs the host in the foreground with this terminal's input, e.g.
#   ./start.sh            (then type: screen, tap MainUiView OpenWinSign, ..., quit)
#   ./start.sh Main       (start from another scene; InitializeOnLoad sends it to Loading)
# The server stops when the host ends. Its log goes to standard error. The player is kept between
# starts: PlayerPrefs in PLAYERPREFS_FILE (default playerprefs.json here) and the server's users in
# GAME_SERVER_FILE (default gameserver.json here); delete both files for a new player.
set -euo pipefail
cd "$(dirname "$0")"

# Build quietly; show the build's output only if it fails.
for project in stubs/GameServer/GameServer.csproj host/Host.csproj; do
    if ! log=$(dotnet build "$project" -nologo -v q 2>&1); then
        echo "$log" >&2
        exit 1
    fi
done

in_use() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
port=${GAME_SERVER_PORT:-5123}
while in_use "$port"; do port=$((port + 1)); done

dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" "${GAME_SERVER_FILE:-$PWD/gameserver.json}" >&2 &
server=$!
trap 'kill "$server" 2>/dev/null; wait "$server" 2>/dev/null || true' EXIT

# Wait (up to 15 s) for the server to listen.
for _ in $(seq 150); do
    in_use "$port" && break
    kill -0 "$server" 2>/dev/null || { echo "game server failed to start" >&2; exit 1; }
    sleep 0.1
done

export GAME_SERVER_URL="http://127.0.0.1:$port/"
export PLAYERPREFS_FILE="${PLAYERPREFS_FILE:-$PWD/playerprefs.json}"
dotnet host/bin/Debug/net10.0/Host.dll "$@"
