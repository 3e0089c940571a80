#!/usr/bin/env bash
# Builds the WPF program and runs the tests of the database layer against a throwaway MariaDB
# (standing for the online MySQL database) on 127.0.0.1:3309 with src/dpsc.sql loaded.
set -eu
cd "$(dirname "$0")/.."

if ! command -v mariadbd >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends mariadb-server
fi

data=$(mktemp -d)
mariadb-install-db --no-defaults --user="$(id -un)" --datadir="$data/db" --auth-root-authentication-method=normal >/dev/null
mariadbd --no-defaults --user="$(id -un)" --datadir="$data/db" --bind-address=127.0.0.1 --port=3309 \
    --socket="$data/mysql.sock" --pid-file="$data/mysql.pid" > "$data/mariadb.log" 2>&1 &
server=$!
trap 'set +e; kill $server; wait $server; rm -rf "$data"' EXIT

for _ in $(seq 60); do
    mariadb-admin --no-defaults --socket="$data/mysql.sock" -uroot ping >/dev/null 2>&1 && break
    sleep 0.5
done
mariadb --no-defaults --socket="$data/mysql.sock" -uroot <<'SQL'
CREATE DATABASE dpsc CHARACTER SET utf8;
CREATE USER 'dpsc'@'127.0.0.1' IDENTIFIED BY 'dpsc';
GRANT ALL ON dpsc.* TO 'dpsc'@'127.0.0.1';
SQL
mariadb --no-defaults --socket="$data/mysql.sock" -uroot dpsc < src/dpsc.sql

dotnet build src/DatabazeParkourovychSpotu.csproj

set +e
DPSC_SERVER=127.0.0.1 DPSC_PORT=3309 DPSC_USER=dpsc DPSC_PASSWORD=dpsc \
    dotnet test tests/DatabazeParkourovychSpotu.Tests
