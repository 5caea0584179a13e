#!/bin/bash
# Builds the screen, creates the database from the SQL when it is missing, and serves the site web/ with
# Debian's fastcgi-mono-server4 behind nginx on 127.0.0.1. Usage: ./start.sh [PORT] (default 8080;
# the FastCGI server takes PORT+1). Run again to restart; ./start.sh stop stops both.
set -e
cd "$(dirname "$0")"
ROOT=$PWD
RUN=$ROOT/.run
PORT=${1:-${PORT:-8080}}
mkdir -p "$RUN" web/App_Data
[ -f "$RUN/fcgi.pid" ] && kill "$(cat "$RUN/fcgi.pid")" 2>/dev/null || true
[ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
rm -f "$RUN"/*.pid
[ "$PORT" = stop ] && exit 0
FCGI_PORT=$((PORT + 1))

dotnet build src/UID02807B.csproj -c Release -o web/bin -nologo -v q
DB=web/App_Data/$(basename "$(sed -n 's/.*key="DbName" value="\([^"]*\)".*/\1/p' web/Web.config)")
[ -f "$DB" ] || cat stubs/framework.sql db/UID02807B.sql | sqlite3 "$DB"

fastcgi-mono-server4 /applications=/:"$ROOT/web" /socket=tcp:127.0.0.1:$FCGI_PORT \
  /logfile="$RUN/fcgi.log" /loglevels=Standard > "$RUN/fcgi.out" 2>&1 &
echo $! > "$RUN/fcgi.pid"

cat > "$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx.log;
events {}
http {
  access_log off;
  client_body_temp_path $RUN/body;
  fastcgi_temp_path $RUN/fastcgi;
  server {
    listen 127.0.0.1:$PORT;
    root $ROOT/web;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
CONF
nginx -c "$RUN/nginx.conf"
for i in $(seq 60); do
  curl -sf -o /dev/null "http://127.0.0.1:$PORT/UID02807B.aspx" && break
  sleep 1
done
echo "http://127.0.0.1:$PORT/UID02807B.aspx?ZZLiveBlock=DEMO"
