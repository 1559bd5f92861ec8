#!/usr/bin/env bash
# Builds everything into out/, sets up and starts the service stand-in (stubs/PacServer, as root)
# and the local MariaDB, runs all tests under Mono, and stops the stand-in.
set -euo pipefail
cd "$(dirname "$0")"
bash stubs/setup.sh
dotnet build Enterprise.sln -nologo -v q
dotnet build stubs/PacServer/PacServer.csproj -nologo -v q
# The local MariaDB that the database tests use, with the schema of lib_ss/schema.sql.
if ! mysqladmin ping >/dev/null 2>&1; then service mariadb start >/dev/null; fi
mysql < lib_ss/schema.sql
for h in localhost 127.0.0.1; do
  mysql -e "CREATE USER IF NOT EXISTS 'efact'@'$h' IDENTIFIED BY 'efact'; GRANT ALL ON efact33xf.* TO 'efact'@'$h'; GRANT ALL ON efact.* TO 'efact'@'$h';"
done
pkill -f "PacServer.dll" 2>/dev/null || true
rm -f stubs/run/store.json
dotnet stubs/PacServer/bin/PacServer.dll > stubs/run/pacserver.log 2>&1 &
pac=$!
trap 'kill $pac 2>/dev/null || true' EXIT
for i in $(seq 1 50); do
  curl -s -o /dev/null "http://127.0.0.1/x3/saldo" && break
  sleep 0.2
done
nuget_root=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
rc=0
mono "$nuget_root/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Enterprise.Tests.dll \
  -parallel none -xml tests/bin/results.xml || rc=$?
python3 - <<'PY'
import xml.etree.ElementTree as E
a = E.parse('tests/bin/results.xml').getroot().find('assembly')
print('tests: %s passed, %s failed' % (a.get('passed'), int(a.get('failed')) + int(a.get('errors', 0))))
PY
exit $rc
