#!/usr/bin/env bash
# Builds the whole solution, then runs every test assembly under Mono and a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ObroVik.sln -nologo -v q
export MONO_IOMAP=all
export MONO_REGISTRY_PATH="$(mktemp -d)"
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
# Mono keeps HKEY_CURRENT_USER under $HOME/.mono: a fresh HOME gives the tests a clean one.
export HOME="$(mktemp -d)"
log="$(mktemp)"
status=0
# One process per test assembly, so one assembly's leftover windows or threads can't hold up another.
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
	timeout 900 xvfb-run -a mono "$runner" "$dll" -noshadow 2>&1 | tee -a "$log" || status=$?
done
awk '/Total: +[0-9]+, Errors: +[0-9]+, Failed: +[0-9]+, Skipped: +[0-9]+/ && !/GRAND TOTAL/ {
	for (i = 1; i <= NF; i++) { v = $(i + 1); gsub(",", "", v); if ($i == "Total:") t += v; if ($i == "Errors:" || $i == "Failed:") f += v; if ($i == "Skipped:") s += v }
} END { printf "%d passed, %d failed, %d skipped\n", t - f - s, f, s }' "$log"
exit $status
