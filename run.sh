#!/usr/bin/env bash
# NorneVio's two commands.
#   ./run.sh test   installs what is missing (Mono, Xvfb), builds everything and runs the tests under Mono
#   ./run.sh start  builds and starts the program (under xvfb-run when there is no display)
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1

install_missing() {
    local need=()
    command -v mono >/dev/null || need+=(mono-complete)
    command -v xvfb-run >/dev/null || need+=(xvfb xauth)
    if [ ${#need[@]} -gt 0 ]; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
    fi
}

build() {
    dotnet build NorneVio.sln -c Debug -nologo -v q -clp:ErrorsOnly
}

case "${1:-}" in
    test)
        install_missing
        build
        runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
        xvfb-run -a mono "$runner" tests/NorneVio.Tests/bin/Debug/net48/NorneVio.Tests.dll -parallel none -noshadow
        ;;
    start)
        install_missing
        build
        exe=003_NorneVioWin/bin/Debug/net48/NorneVio.Win.exe
        if [ -n "${DISPLAY:-}" ]; then mono "$exe"; else xvfb-run -a mono "$exe"; fi
        ;;
    *)
        echo "usage: $0 test|start" >&2
        exit 2
        ;;
esac
