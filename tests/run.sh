#!/usr/bin/env bash
# Builds the library and runs its tests under Mono and Xvfb. Installs what is missing from Debian's
# packages, starts MariaDB on localhost when it isn't running, and makes the test database and user.
set -euo pipefail
cd "$(dirname "$0")"
sudo=""
[ "$(id -u)" = 0 ] || sudo="sudo"

packages="mono-devel libmono-system-windows-forms4.0-cil libgdiplus xvfb xauth mariadb-server"
if ! dpkg -s $packages >/dev/null 2>&1; then
    $sudo apt-get update
    DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y $packages
fi

$sudo mysqladmin ping >/dev/null 2>&1 || $sudo service mariadb start
$sudo mysql -e "CREATE DATABASE IF NOT EXISTS exampledll_test;
    CREATE USER IF NOT EXISTS 'exampledll'@'localhost' IDENTIFIED BY 'exampledll';
    GRANT ALL ON exampledll_test.* TO 'exampledll'@'localhost';"

xvfb-run -a dotnet test
