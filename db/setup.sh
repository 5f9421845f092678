#!/usr/bin/env bash
# Starts the local PostgreSQL cluster when it is down and (re)creates the demoservice database
# from services.sql. Run as root; safe to run again.
set -euo pipefail
cd "$(dirname "$0")"
command -v pg_lsclusters >/dev/null || { apt-get update && apt-get install -y postgresql; }
read -r version cluster _ status _ < <(pg_lsclusters --no-header | head -n 1)
[ "$status" = online ] || pg_ctlcluster "$version" "$cluster" start
runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 <<'SQL'
DROP DATABASE IF EXISTS demoservice WITH (FORCE);
DROP ROLE IF EXISTS demoservice;
CREATE ROLE demoservice LOGIN PASSWORD 'demoservice';
CREATE DATABASE demoservice OWNER demoservice;
SQL
PGPASSWORD=demoservice psql -q -v ON_ERROR_STOP=1 -h localhost -U demoservice -d demoservice -f services.sql
