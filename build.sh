#!/usr/bin/env bash
# Installs what the build and the program need and is missing (Debian packages; NuGet packages
# come with the build), then builds every project into out/.
set -euo pipefail
cd "$(dirname "$0")"
packages=(mono-devel libmono-system-windows-forms4.0-cil libgdiplus xvfb xauth gcc libreoffice-writer-nogui cups printer-driver-cups-pdf poppler-utils)
missing=()
for package in "${packages[@]}"; do
	dpkg-query -W -f='${Status}' "$package" 2>/dev/null | grep -q "ok installed" || missing+=("$package")
done
if [ ${#missing[@]} -gt 0 ]; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends "${missing[@]}"
fi
dotnet build tests/LormeRio.Tests.csproj -nologo -v quiet
