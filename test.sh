#!/usr/bin/env bash
# Installs what is missing, builds everything and runs all the tests under Xvfb, in out/, with a
# home folder of their own (Mono's registry and the preferences live there).
set -euo pipefail
cd "$(dirname "$0")"
./build.sh
stubs/printer.sh
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all HOME="$(mktemp -d)"
if [ -z "${DISPLAY:-}" ]; then
	Xvfb :97 -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
	trap "kill $!" EXIT
	export DISPLAY=:97
	sleep 2
fi
cd out
timeout 1800 mono "$runner" LormeRio.Tests.dll -parallel none -noappdomain
