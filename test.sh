#!/usr/bin/env bash
# Builds every part and runs the tests under Mono and Xvfb; ends with "N passed, N failed".
set -eo pipefail
cd "$(dirname "$0")"
dotnet build AldaVio.slnx -v quiet -nologo
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
xvfb-run -a mono "$runner" bin/AldaVio.Tests.dll -parallel none -noshadow | tee /tmp/aldavio-tests.log
code=${PIPESTATUS[0]}
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\).*/\1 \2 \3/p' /tmp/aldavio-tests.log |
    awk '{ print ($1 - $3) " passed, " ($2 + $3) " failed" }'
exit $code
