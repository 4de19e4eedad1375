#!/usr/bin/env bash
# Stand-in of the Oracle Database server: a local PostgreSQL 15 with the orafce extension
# (DUAL, USER, Oracle-like functions). Installs what is missing, creates/starts the cluster,
# then creates the user, database and extension. Idempotent; quick when already running.
# Settings (environment, localhost defaults):
#   ORACLE_STANDIN_PORT (5432) ORACLE_STANDIN_USER (scott) ORACLE_STANDIN_PASSWORD (tiger)
#   ORACLE_STANDIN_DATABASE (orcl)
set -euo pipefail
PORT="${ORACLE_STANDIN_PORT:-5432}"
DBUSER="${ORACLE_STANDIN_USER:-scott}"
DBPASS="${ORACLE_STANDIN_PASSWORD:-tiger}"
DBNAME="${ORACLE_STANDIN_DATABASE:-orcl}"
export DEBIAN_FRONTEND=noninteractive

if [ ! -x /usr/lib/postgresql/15/bin/postgres ] || [ ! -f /usr/share/postgresql/15/extension/orafce.control ]; then
  apt-get update -qq
  apt-get install -y -qq postgresql-15 postgresql-15-orafce >/dev/null
fi

if ! pg_lsclusters -h 2>/dev/null | awk '$1=="15" && $2=="main"' | grep -q .; then
  pg_createcluster 15 main -p "$PORT" >/dev/null
fi
if ! pg_lsclusters -h | awk '$1=="15" && $2=="main" {print $4}' | grep -q online; then
  sed -i "s/^#\?port = .*/port = $PORT/" /etc/postgresql/15/main/postgresql.conf
  pg_ctlcluster 15 main start
fi

psql_su() { runuser -u postgres -- psql -p "$PORT" -v ON_ERROR_STOP=1 -qAt "$@"; }
for i in $(seq 1 30); do psql_su -c 'select 1' >/dev/null 2>&1 && break; sleep 1; done

# Values go in as psql variables, quoted by psql itself.
if [ -z "$(echo "select 1 from pg_roles where rolname = :'u'" | psql_su -v u="$DBUSER")" ]; then
  echo 'CREATE ROLE :"u" LOGIN;' | psql_su -v u="$DBUSER"
fi
echo "ALTER ROLE :\"u\" PASSWORD :'p';" | psql_su -v u="$DBUSER" -v p="$DBPASS"
if [ -z "$(echo "select 1 from pg_database where datname = :'d'" | psql_su -v d="$DBNAME")" ]; then
  psql_su -v u="$DBUSER" -v d="$DBNAME" <<'SQL'
CREATE DATABASE :"d" OWNER :"u";
SQL
fi
psql_su -d "$DBNAME" -v u="$DBUSER" <<'SQL'
SET client_min_messages = warning;
CREATE EXTENSION IF NOT EXISTS orafce;
GRANT USAGE ON SCHEMA oracle TO :"u";
GRANT SELECT ON ALL TABLES IN SCHEMA oracle TO :"u";
ALTER ROLE :"u" SET search_path = "$user", public, oracle, pg_catalog;
SQL
echo "OracleServer stand-in: PostgreSQL 15 + orafce on localhost:$PORT, database $DBNAME, user $DBUSER"
