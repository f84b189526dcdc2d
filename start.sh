#!/bin/bash
# Builds and starts the host example on the stand-in engine (under xvfb-run when DISPLAY is not set).
# Usage: ./start.sh [active.seq]
cd "$(dirname "$0")"
./deps.sh || exit 1
dotnet build host/UpdateVICallsHost.csproj -nologo -v q >/dev/null || exit 1
if [ -z "$DISPLAY" ]; then
	exec xvfb-run -a mono host/bin/Debug/net48/UpdateVICallsHost.exe "$@"
fi
exec mono host/bin/Debug/net48/UpdateVICallsHost.exe "$@"
