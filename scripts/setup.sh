#!/usr/bin/env bash
# Installs what the build and the programs need (Debian packages), starts Firebird and Xvfb (:99), and builds.
set -euo pipefail
cd "$(dirname "$0")/.."

if ! command -v mono >/dev/null || ! command -v nbackup >/dev/null || ! command -v Xvfb >/dev/null; then
    apt-get update
    echo "firebird3.0-server shared/firebird/sysdba_password/first_install password masterkey" | debconf-set-selections
    DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends \
        mono-complete firebird3.0-server firebird3.0-utils xvfb xauth
fi

mkdir -p /run/firebird3.0
chown firebird:firebird /run/firebird3.0
# -r leaves out the zombies that killed servers may leave behind
pgrep -x -r R,S,D firebird >/dev/null || su -s /bin/sh firebird -c "/usr/sbin/fbguard -daemon -forever"
pgrep -x -r R,S,D Xvfb >/dev/null || (Xvfb :99 -nolock -screen 0 1280x1024x24 >/dev/null 2>&1 &)
timeout 60 bash -c 'until (echo > /dev/tcp/127.0.0.1/3050) 2>/dev/null && [ -e /tmp/.X11-unix/X99 ]; do sleep 1; done'

dotnet build CloudDataRecovery.slnx
