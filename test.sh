#!/usr/bin/env bash
# Builds the whole solution, then runs every test assembly under Mono and a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ObroVik.sln -nologo -v q
export MONO_IOMAP=all
export MONO_REGISTRY_PATH="$(mktemp -d)"
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
log="$(mktemp)"
status=0
xvfb-run -a mono "$runner" tests/*/bin/Debug/net48/*.Tests.dll -noshadow 2>&1 | tee "$log" || status=$?
awk '/Total: +[0-9]+, Errors: +[0-9]+, Failed: +[0-9]+, Skipped: +[0-9]+/ && !/GRAND TOTAL/ {
	for (i = 1; i <= NF; i++) { v = $(i + 1); gsub(",", "", v); if ($i == "Total:") t += v; if ($i == "Errors:" || $i == "Failed:") f += v; if ($i == "Skipped:") s += v }
} END { printf "%d passed, %d failed, %d skipped\n", t - f - s, f, s }' "$log"
exit $status
