#!/usr/bin/env bash
# Starts LormeRio from out/ through the launcher in stubs/, which registers the COM stand-ins
# first. Uses the caller's DISPLAY, or an Xvfb of its own on :98 when none is set.
set -euo pipefail
cd "$(dirname "$0")"
[ -f out/LormeRio.Launcher.exe ] || ./build.sh
stubs/printer.sh
export MONO_IOMAP=all
if [ -z "${DISPLAY:-}" ]; then
	Xvfb :98 -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
	trap "kill $!" EXIT
	export DISPLAY=:98
	sleep 2
fi
cd out
mono LormeRio.Launcher.exe "$@"
