#!/usr/bin/env bash
# bash run.sh: installs what is missing, starts MariaDB, creates the NEWPMS database with its test
# data, starts the stand-in for the outside services (stubs/stub.py), then builds and runs the tests.
# bash run.sh example: the same set-up (the stand-in only where it isn't running), then builds and
# runs the example.
set -euo pipefail
cd "$(dirname "$0")"

need=()
command -v mono >/dev/null || need+=(mono-complete)
[ -x /usr/sbin/mariadbd ] || need+=(mariadb-server)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${need[@]}"
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start

mariadb -e "DROP DATABASE IF EXISTS NEWPMS; CREATE DATABASE NEWPMS CHARACTER SET utf8mb4;
  CREATE USER IF NOT EXISTS 'newpms'@'%' IDENTIFIED BY 'newpms'; GRANT ALL ON NEWPMS.* TO 'newpms'@'%';"
mariadb --default-character-set=utf8mb4 NEWPMS < db/NEWPMS.sql
mariadb --default-character-set=utf8mb4 NEWPMS < tests/testdata.sql

export NOTIFY_LOG=$(mktemp)
trap 'rm -f "$NOTIFY_LOG"' EXIT
if [ "${1:-}" != example ] || ! (exec 3<>/dev/tcp/127.0.0.1/18080) 2>/dev/null; then
  python3 stubs/stub.py 18080 01 test-token "$NOTIFY_LOG" &
  stub=$!
  trap 'kill $stub; rm -f "$NOTIFY_LOG"' EXIT
fi

if [ "${1:-}" = example ]; then
  dotnet build example/example.csproj -nologo -v q
  mono example/bin/Debug/net48/example.exe
else
  dotnet test tests/tests.csproj
fi
