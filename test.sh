#!/bin/bash
# Installs what is missing (Debian's Mono, Windows Forms, libgdiplus, Xvfb), builds, and runs every test under Mono.
# Exits non-zero on any failure; the last line is "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")"
./deps.sh || exit 1
dotnet build tests/UpdateVICalls.Tests.csproj -nologo -v q || exit 1
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net452/xunit.console.exe"
xvfb-run -a mono "$runner" tests/bin/Debug/net48/UpdateVICalls.Tests.dll -noshadow | tee test-output.txt
status=$?
summary=$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' test-output.txt | tail -1)
read -r total errors failed skipped <<< "$(echo "$summary" | grep -o '[0-9]\+' | tr '\n' ' ')"
echo "$((${total:-0} - ${errors:-0} - ${failed:-0} - ${skipped:-0})) passed, $((${failed:-0} + ${errors:-0})) failed"
[ -n "$summary" ] && exit $status || exit 1
