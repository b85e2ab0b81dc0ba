#!/usr/bin/env bash
# Builds and runs the tests; the last line is "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")"
out=$(mktemp)
dotnet test tests/Tests.csproj --logger "console;verbosity=normal" 2>&1 | tee "$out"
code=$?
# With the normal console logger the summary is "Total tests: N", "Passed: N", "Failed: N" lines.
summary=$(grep -E "^ *Total tests: +[0-9]+" "$out" | tail -1)
failed=$(grep -E "^ +Failed: +[0-9]+" "$out" | tail -1 | grep -oE "[0-9]+")
passed=$(grep -E "^ +Passed: +[0-9]+" "$out" | tail -1 | grep -oE "[0-9]+")
failed=${failed:-0}
passed=${passed:-0}
rm -f "$out"
if [ -z "$summary" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$passed passed, $failed failed"
[ "$code" -eq 0 ] && [ "$failed" -eq 0 ]
