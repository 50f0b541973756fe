#!/usr/bin/env bash
# NorneVio's two commands.
#   ./run.sh test   installs what is missing (Mono, Xvfb, aiosmtpd, poppler-utils, Firebird, PostgreSQL), builds everything and runs the tests under Mono
#   ./run.sh start  builds and starts the program (under xvfb-run when there is no display)
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export LANG="${LANG:-en_US.UTF-8}"
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1

install_missing() {
    local need=()
    command -v mono >/dev/null || need+=(mono-complete)
    command -v xvfb-run >/dev/null || need+=(xvfb xauth)
    # The mail tests' SMTP server is Debian's aiosmtpd, run by the system python3.
    /usr/bin/python3 -c 'import aiosmtpd' 2>/dev/null || need+=(python3-aiosmtpd)
    # The network-mode test runs Debian's PostgreSQL server itself (tests/NorneVio.Tests/Start/NetworkModeTests.cs).
    ls /usr/lib/postgresql/*/bin/pg_ctl >/dev/null 2>&1 || need+=(postgresql)
    # The report tests read the PDFs they make back with pdftotext.
    command -v pdftotext >/dev/null || need+=(poppler-utils)
    # Web addresses and folders open through the system's opener (stubs/WindowsShell).
    command -v xdg-open >/dev/null || need+=(xdg-utils)
    # The TO3000 import tests run a private Firebird server (tests/NorneVio.Tests/DataExchange/Data/firebird_server.sh).
    { [ -x /usr/sbin/firebird ] && command -v isql-fb >/dev/null; } || need+=(firebird3.0-server firebird3.0-utils)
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
        # Each area's tests (a folder of tests/NorneVio.Tests) run in a process of their own, as the
        # program runs one application per process.
        : > /tmp/nornevio-tests.log
        status=0
        set +e
        for area in $(find tests/NorneVio.Tests -name '*.cs' -not -path '*/obj/*' -not -path '*/bin/*' -not -path '*/Harness/*' | cut -d/ -f3 | grep -v '\.cs$' | sort -u); do
            timeout 20m xvfb-run -a mono "$runner" tests/NorneVio.Tests/bin/Debug/net48/NorneVio.Tests.dll -parallel none -noshadow \
                -namespace "NorneVio.Tests.$area" 2>&1 | grep -v '^NamedPipeChannelListener' | tee -a /tmp/nornevio-tests.log
            [ "${PIPESTATUS[0]}" = 0 ] || status=1
        done
        set -e
        # The runner's summary as the plain closing line: "tests: N passed, N failed, N skipped".
        sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' /tmp/nornevio-tests.log |
            awk '{t+=$1; e+=$2; f+=$3; s+=$4} END {print "tests: " t-e-f-s " passed, " e+f " failed, " s " skipped"}'
        exit "$status"
        ;;
    start)
        install_missing
        build
        exe=NorneVio.Win/bin/Debug/net48/NorneVio.Win.exe
        # The program starts IExplore.exe and explorer.exe by name: their stand-ins hand on to xdg-open.
        export PATH="$PWD/stubs/WindowsShell:$PATH"
        # The outside services the program calls answer from the stand-in host on 127.0.0.1:18080 (App.config).
        mono stubs/StandInServers/bin/Debug/net48/StandInServers.exe 18080 >/dev/null 2>&1 &
        trap 'kill $! 2>/dev/null' EXIT
        if [ -n "${DISPLAY:-}" ]; then mono "$exe"; else xvfb-run -a mono "$exe"; fi
        ;;
    *)
        echo "usage: $0 test|start" >&2
        exit 2
        ;;
esac
