#!/usr/bin/env bash
# Builds everything and runs all the tests under Mono and Xvfb, with a local HTTP proxy
# (proxy.sh) started for the proxy tests and stopped at the end.
# The last line printed is "N passed, N failed". Arguments go to the xunit runner (e.g. -class X).
set -u
cd "$(dirname "$0")/.."
root=$(pwd)
dotnet build MiveNix.slnx -nologo -v q || exit 1
work=$(mktemp -d)
trap 'kill $(cat "$work"/*.pid 2>/dev/null) 2>/dev/null; rm -rf "$work"' EXIT
trap 'exit 130' INT TERM

# local proxy for QuickWeb
source ./proxy.sh
start_proxy "$work" local
export TEST_PROXY=127.0.0.1:$PROXY_PORT

# throwaway MariaDB on 127.0.0.1 for the MySQL provider tests (stopped by the EXIT trap)
db_port=${MYSQL_PORT:-13306}
mariadb-install-db --no-defaults --user=root --datadir="$work/db" --auth-root-authentication-method=normal > "$work/db.log" 2>&1
mariadbd --no-defaults --user=root --datadir="$work/db" --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci --skip-networking=0 --bind-address=127.0.0.1 \
  --port=$db_port --socket="$work/db.sock" --pid-file="$work/mariadb.pid" >> "$work/db.log" 2>&1 &
for i in $(seq 60); do mariadb-admin --no-defaults -S "$work/db.sock" -uroot ping > /dev/null 2>&1 && break; sleep 0.5; done
mariadb --no-defaults -S "$work/db.sock" -uroot -e "CREATE DATABASE testdb; CREATE USER tester@'127.0.0.1' IDENTIFIED BY 'testpw'; GRANT ALL ON testdb.* TO tester@'127.0.0.1';" \
  || { cat "$work/db.log"; exit 1; }
export TEST_MYSQL="Server=127.0.0.1;Port=$db_port;Database=testdb;Uid=tester;Pwd=testpw;SslMode=None"

export MONO_IOMAP=all FONTCONFIG_FILE="$(pwd)/fonts.conf"
cd tests/bin/Debug/net48
# the runner beside the tests, so the program's folder (Application.StartupPath) holds its SysDb
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.* .
# Mono now and then hangs while it shuts down after the run: the summary line counts, under a time limit
timeout 600 xvfb-run -a -s "-screen 0 1280x1024x24" mono xunit.console.exe Tests.dll -noshadow -noappdomain -parallel none "$@" | tee "$work/out.txt"
total=$(grep -oE "Total: [0-9]+" "$work/out.txt" | tail -1 | grep -oE "[0-9]+")
failed=$(grep -oE "Failed: [0-9]+" "$work/out.txt" | tail -1 | grep -oE "[0-9]+")
skipped=$(grep -oE "Skipped: [0-9]+" "$work/out.txt" | tail -1 | grep -oE "[0-9]+")
total=${total:-0}; failed=${failed:-1}; skipped=${skipped:-0}
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$failed" = 0 ] && [ "$total" -gt 0 ]
