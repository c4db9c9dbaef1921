#!/usr/bin/env bash
# The test command: installs what the build and the tests need, builds everything and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
scripts/install-packages.sh mono-complete
dotnet test tests/QuaviTix.Tests
