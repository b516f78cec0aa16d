#!/usr/bin/env bash
# Builds InaPort, the server stand-ins (stubs/CrmServers, which the tests reference) and the tests, then runs them
# with xunit's net48 console runner under Mono.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/InaPort.Tests/InaPort.Tests.csproj -c Release -nologo -v q
out=tests/InaPort.Tests/bin/Release/net48
export MONO_IOMAP=all
set +e
mono "$out/runner/xunit.console.exe" "$out/InaPort.Tests.dll" -noappdomain -nologo | tee "$out/xunit.log"
rc=${PIPESTATUS[0]}
set -e
total=$(grep -E '^=== TEST EXECUTION SUMMARY ===' -A 20 "$out/xunit.log" | grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+' | tail -1)
t=$(echo "$total" | sed -E 's/.*Total: ([0-9]+).*/\1/'); f=$(echo "$total" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
echo "$((t - f)) passed, $f failed"
exit $rc
