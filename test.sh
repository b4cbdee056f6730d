#!/usr/bin/env bash
# Installs what is missing (the 32-bit Mono, gcc's 32-bit support), builds Program and its tests,
# and runs the tests under the 32-bit Mono. Safe to run again.
set -euo pipefail
cd "$(dirname "$0")"
sudo=""
[ "$(id -u)" = 0 ] || sudo=sudo

mono_bits() { od -An -tx1 -j4 -N1 "$(readlink -f "$(command -v mono)")" | tr -d ' '; }
if ! dpkg -s mono-devel gcc-multilib libc6:i386 zlib1g:i386 libgssapi-krb5-2:i386 >/dev/null 2>&1 \
	|| ! command -v mono >/dev/null || [ "$(mono_bits)" != 01 ]; then
	$sudo dpkg --add-architecture i386
	$sudo apt-get update -q
	$sudo apt-get install -y -q --no-install-recommends mono-devel libc6:i386 zlib1g:i386 libgssapi-krb5-2:i386 gcc-multilib
	# Lays Debian's i386 Mono runtime over the amd64 one: mono is then 32-bit.
	debs=$(mktemp -d)
	(cd "$debs" && apt-get download mono-runtime-sgen:i386 mono-runtime-common:i386 && for f in *.deb; do $sudo dpkg -x "$f" /; done)
	rm -rf "$debs"
fi

dotnet build tests/Program.Tests/Program.Tests.csproj -nologo -v quiet
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.x86.exe" \
	tests/Program.Tests/bin/Debug/net48/Program.Tests.dll -noshadow
