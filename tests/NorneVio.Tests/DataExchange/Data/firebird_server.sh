#!/usr/bin/env bash
# A private Firebird 3 server (Debian's firebird3.0-server) for the TO3000 import tests, serving on
# 127.0.0.1:3050 (the local server the program's TO3000 import opens) with the default administrator
# login SYSDBA / masterkey that the program uses. Its configuration, security database and lock files
# live in the folder given; the system's own server and its settings are left alone.
#   firebird_server.sh FOLDER   sets the folder up, then runs the server in the foreground
set -euo pipefail
dir=$1
root=$(ls -d /usr/lib/*/firebird/3.0 2>/dev/null | head -n 1)
if [ -z "$root" ] || [ ! -x /usr/sbin/firebird ] || [ ! -f /var/lib/firebird/3.0/system/security3.fdb ]; then
    echo "Firebird 3 is not installed (apt-get install firebird3.0-server)" >&2
    exit 1
fi
mkdir -p "$dir/lock"
for item in firebird.msg plugins intl plugins.conf; do
    ln -sfn "$root/$item" "$dir/$item"
done
cp /var/lib/firebird/3.0/system/security3.fdb "$dir/security3.fdb"
cat > "$dir/firebird.conf" <<CONF
RemoteBindAddress = 127.0.0.1
RemoteServicePort = 3050
SecurityDatabase = $dir/security3.fdb
CONF
echo "security.db = $dir/security3.fdb" > "$dir/databases.conf"
export FIREBIRD="$dir" FIREBIRD_LOCK="$dir/lock" FIREBIRD_TMP="$dir"
# The copied security database's administrator gets the default password (embedded access).
echo "create or alter user SYSDBA password 'masterkey' using plugin Srp; commit;" | isql-fb -q -user SYSDBA "$dir/security3.fdb"
exec /usr/sbin/firebird
