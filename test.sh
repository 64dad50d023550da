#!/usr/bin/env bash
# Builds every part and runs all tests under Mono (window tests under Xvfb).
# Ends with the line "N passed, N failed"; exits non-zero when a test fails.
set -euo pipefail
cd "$(dirname "$0")"
tests/fetch-mibs.sh
dotnet build NetDevSuite.slnx -c Release -nologo -v q -clp:ErrorsOnly
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
mkdir -p TestResults
rm -f TestResults/results.xml
status=0
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" \
    mono "$runner" tests/*/bin/Release/net48/*.Tests.dll -noshadow -parallel none -xml TestResults/results.xml || status=$?
python3 - TestResults/results.xml <<'PY'
import sys, xml.etree.ElementTree as ET
runs = ET.parse(sys.argv[1]).getroot().findall('assembly')
passed = sum(int(a.get('passed', 0)) for a in runs)
failed = sum(int(a.get('failed', 0)) + int(a.get('errors', 0)) for a in runs)
print('%d passed, %d failed' % (passed, failed))
PY
exit $status
