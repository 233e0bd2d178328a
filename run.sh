#!/usr/bin/env bash
# Builds and starts MiveNix under Mono (inside Xvfb when there is no display), with the local
# proxy that its main window goes through; the proxy is stopped when the program ends.
set -u
cd "$(dirname "$0")"
dotnet build MiveNix/MiveNix.csproj -nologo -v q || exit 1
out=MiveNix/bin/Debug/net48
work=$(mktemp -d)
trap 'kill $(cat "$work"/*.pid 2>/dev/null) 2>/dev/null; rm -rf "$work"' EXIT
trap 'exit 130' INT TERM
source ./proxy.sh
start_proxy "$work"
# the settings point the program at that proxy
mkdir -p "$out/UserDb"
if ! grep -q ProxyIp "$out/UserDb/Setting.dat" 2>/dev/null; then
  echo "<root><list id=\"Setting\" ProxyIp=\"127.0.0.1:$PROXY_PORT\" /></root>" > "$out/UserDb/Setting.dat"
fi
# Mono's registry starts empty; Windows always has the Run key that 开机时启动软件 writes to
mkdir -p ~/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run
export MONO_IOMAP=all FONTCONFIG_FILE="$(pwd)/fonts.conf"
if [ -n "${DISPLAY:-}" ]; then
  mono "$out/MiveNix.exe" "$@" &
else
  xvfb-run -a -s "-screen 0 1280x1024x24" mono "$out/MiveNix.exe" "$@" &
fi
echo $! > "$work/program.pid"
wait $!
