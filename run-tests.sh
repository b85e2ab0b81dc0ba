#!/usr/bin/env bash
# Builds and runs the tests; the last line is "N passed, N failed".
cd "$(dirname "$0")"
out=$(mktemp)
dotnet test tests/Tests.csproj 2>&1 | grep -v '^\[' | tee "$out"
summary=$(grep -E "(Passed|Failed)! +- +Failed: +[0-9]+, +Passed: +[0-9]+" "$out" | tail -1)
rm -f "$out"
if [ -z "$summary" ]; then echo "0 passed, 1 failed"; exit 1; fi
failed=$(echo "$summary" | sed -E 's/.*Failed: +([0-9]+).*/\1/')
passed=$(echo "$summary" | sed -E 's/.*Passed: +([0-9]+).*/\1/')
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
