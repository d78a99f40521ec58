#!/usr/bin/env bash
# The test command: setup, then the stand-in hub on 127.0.0.1:5081 (the tests' App.config) and every test.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh

rm -rf /tmp/cdr-tests
mono stubs/CloudHubStub/bin/Debug/net48/CloudHubStub.exe 5081 /tmp/cdr-tests/hub &
hub=$!
trap 'kill $hub' EXIT
timeout 30 bash -c 'until (echo > /dev/tcp/127.0.0.1/5081) 2>/dev/null; do sleep 1; done'

DISPLAY=:99 MONO_IOMAP=all dotnet test CloudDataRecovery.slnx --no-build
