#!/usr/bin/env bash
# Builds both programs and the tests, then runs the tests under Mono with the xunit console runner,
# loading the built assemblies from tests/bin itself, not from Mono's shadow copies in the temp folder (-noshadow).
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -nologo -v q -clp:ErrorsOnly || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -noshadow | tee tests/bin/result.txt
rc=${PIPESTATUS[0]}
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' tests/bin/result.txt |
  awk '{ print "tests: " ($1 - $2 - $3 - $4) " passed, " ($2 + $3) " failed, " $4 " skipped" }'
exit $rc
