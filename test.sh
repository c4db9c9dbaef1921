#!/usr/bin/env bash
# The test command: installs what the build and the tests need, prepares a fresh wiki database,
# builds everything and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
scripts/install-packages.sh mono-complete
scripts/setup-database.sh
dotnet test tests/QuaviTix.Tests
