#!/usr/bin/env bash
# Prepares the wiki database for the tests and the example site: installs and starts PostgreSQL where
# needed, creates the login and a fresh database, and loads src/Database/QuaviTixWiki.sql into it.
# The login and database are those of the connection strings in tests/QuaviTix.Tests/App.config and
# example/web.config.
set -euo pipefail
cd "$(dirname "$0")/.."
DB_NAME=${DB_NAME:-quavitix} DB_USER=${DB_USER:-quavitix} DB_PASSWORD=${DB_PASSWORD:-quavitix}

scripts/install-packages.sh postgresql

sudo=""
[ "$(id -u)" = 0 ] || sudo=sudo

if [ -z "$(pg_lsclusters -h)" ]; then
    $sudo pg_createcluster "$(ls /usr/lib/postgresql | sort -V | tail -n 1)" main
fi
read -r version cluster _ status _ < <(pg_lsclusters -h | head -n 1)
[ "$status" = online ] || $sudo pg_ctlcluster "$version" "$cluster" start

$sudo runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 <<SQL
DO \$\$ BEGIN
    IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = '$DB_USER') THEN
        CREATE ROLE $DB_USER LOGIN PASSWORD '$DB_PASSWORD';
    END IF;
END \$\$;
DROP DATABASE IF EXISTS $DB_NAME WITH (FORCE);
CREATE DATABASE $DB_NAME OWNER $DB_USER;
SQL

PGPASSWORD=$DB_PASSWORD psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U "$DB_USER" -d "$DB_NAME" -f src/Database/QuaviTixWiki.sql
echo "Database $DB_NAME loaded"
