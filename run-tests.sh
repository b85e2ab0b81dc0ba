#!/usr/bin/env bash
# Builds and runs the tests; the last line is "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")"
out=$(mktemp)
dotnet test tests/Tests.csproj --logger "console;verbosity=normal" 2>&1 | tee "$out"
code=$?
summary=$(grep -E "^(Passed|Failed)! +- +Failed: +[0-9]+, +Passed: +[0-9]+" "$out" | tail -1)
failed=$(echo "$summary" | sed -E 's/.*Failed: +([0-9]+).*/\1/')
passed=$(echo "$summary" | sed -E 's/.*Passed: +([0-9]+).*/\1/')
rm -f "$out"
if [ -z "$summary" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$passed passed, $failed failed"
[ "$code" -eq 0 ] && [ "$failed" -eq 0 ]
