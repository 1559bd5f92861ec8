#!/usr/bin/env bash
# Builds everything into out/ and runs all tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Enterprise.sln -nologo -v q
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
