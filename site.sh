#!/bin/bash
# bash site.sh start: builds the site and starts it on http://127.0.0.1:${PORT:-8080}/
# bash site.sh stop: stops it; bash site.sh test: builds, starts, runs the tests, stops.
set -e
cd "$(dirname "$0")"
site=$PWD/AutoSearch run=$PWD/.run port=${PORT:-8080}
case "$1" in
start)
    dotnet build AutoSearch
    mkdir -p "$run/tmp" "$site/App_Data"
    sed "s#RUN#$run#g; s#SITE#$site#g; s#8080#$port#" nginx.conf > "$run/nginx.conf"
    rm -f "$run/fcgi.sock"
    fastcgi-mono-server4 /applications=/:"$site" /socket=unix:"$run/fcgi.sock" > "$run/mono.log" 2>&1 &
    echo $! > "$run/mono.pid"
    nginx -c "$run/nginx.conf"
    for i in $(seq 120); do
        curl -sf -o /dev/null "http://127.0.0.1:$port/" && echo "started: http://127.0.0.1:$port/" && exit 0
        sleep 1
    done
    echo "the site did not answer; see $run/mono.log" >&2; exit 1 ;;
stop)
    [ -f "$run/nginx.pid" ] && kill "$(cat "$run/nginx.pid")" || true
    [ -f "$run/mono.pid" ] && kill "$(cat "$run/mono.pid")" || true
    rm -f "$run/nginx.pid" "$run/mono.pid" ;;
test)
    bash "$0" start
    status=0; dotnet test tests || status=$?
    bash "$0" stop; exit $status ;;
*)
    echo "usage: bash site.sh start|stop|test" >&2; exit 2 ;;
esac
