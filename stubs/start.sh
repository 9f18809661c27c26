#!/usr/bin/env bash
# Starts the stand-ins in the background (output in /tmp/backend-stubs/<name>.log), waiting until each listens.
#   bash stubs/start.sh              all of them
#   bash stubs/start.sh memcached    only those named: memcached, sql, http, logging
set -eu
cd "$(dirname "$0")/.."
logs=/tmp/backend-stubs
mkdir -p "$logs"
wanted="${*:-memcached sql http logging}"

start() # name port command...
{
    local name=$1 port=$2; shift 2
    case " $wanted " in *" $name "*) ;; *) return 0 ;; esac
    "$@" > "$logs/$name.log" 2>&1 &
    for _ in $(seq 1 100); do
        (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && { echo "$name listens on $port"; return 0; }
        sleep 0.2
    done
    echo "$name did not start, see $logs/$name.log" >&2
    return 1
}

dotnet build Backend.slnx -v q -nologo > "$logs/build.log" || { cat "$logs/build.log"; exit 1; }
start memcached 11211 memcached -u root -l 127.0.0.1 -p 11211
start sql 1433 mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe src/FV.Data.Politik/schema.sql
start http 9200 mono stubs/HttpFeeds/bin/Debug/net48/HttpFeeds.exe stubs/HttpFeeds/data
start logging 3300 mono stubs/LoggingService/bin/Debug/net48/LoggingService.exe
