#!/usr/bin/env bash
# Builds the designer and its tests and runs them under Mono and Xvfb. The preview service's
# fixed address is reached through http_proxy, where CloudTests listens; local test servers go
# direct.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/LabelDesigner.Tests -nologo -v quiet
runner="$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3" -name xunit.console.exe -path '*net48*' | head -1)"
export http_proxy=http://127.0.0.1:8799 no_proxy=127.0.0.1,localhost
xvfb-run -a mono "$runner" tests/LabelDesigner.Tests/bin/Debug/net48/LabelDesigner.Tests.dll -noshadow "$@"
