#!/usr/bin/env bash
# Builds every project of BriveDor.slnx and runs all tests under Mono.
# The last line it prints is "N passed, N failed"; it exits non-zero when the build or a test fails.
set -u
cd "$(dirname "$0")"
if ! dotnet build BriveDor.slnx -nologo -v q; then
    echo "0 passed, 1 failed"
    exit 1
fi
export MONO_IOMAP=all
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
results=tests/bin/results.xml
rm -f "$results"
# The control tests need a display: without one, they run on a virtual X server.
display=(); [ -z "${DISPLAY:-}" ] && display=(xvfb-run -a)
"${display[@]}" mono "$runner" tests/bin/Debug/Tests.dll -noshadow -xml "$results"
rc=$?
passed=$(grep -o 'passed="[0-9]*"' "$results" 2>/dev/null | head -1 | tr -dc 0-9)
failed=$(grep -o ' failed="[0-9]*"' "$results" 2>/dev/null | head -1 | tr -dc 0-9)
errors=$(grep -o ' errors="[0-9]*"' "$results" 2>/dev/null | head -1 | tr -dc 0-9)
failed=$(( ${failed:-0} + ${errors:-0} ))
if [ $rc -ne 0 ] && [ "$failed" -eq 0 ]; then failed=1; fi
echo "${passed:-0} passed, $failed failed"
[ $rc -eq 0 ] && [ "$failed" -eq 0 ]
