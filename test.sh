#!/usr/bin/env bash
# The test command: installs what the build and the tests need, starts the example site as
# example/start.sh serves it (which builds QuaviTix and prepares a fresh wiki database), runs the
# tests, and stops the site.
set -euo pipefail
cd "$(dirname "$0")"
scripts/install-packages.sh mono-complete curl

log=$(mktemp)
example/start.sh > "$log" 2>&1 &
site=$!
trap 'kill $site 2>/dev/null; wait $site 2>/dev/null; rm -f "$log"' EXIT

url=http://127.0.0.1:${PORT:-8080}/wiki/
until curl -s -o /dev/null --max-time 120 "$url"; do
    if ! kill -0 $site 2>/dev/null || [ $SECONDS -gt 900 ]; then
        cat "$log"
        echo "The example site did not start" >&2
        exit 1
    fi
    sleep 2
done

dotnet test tests/QuaviTix.Tests
