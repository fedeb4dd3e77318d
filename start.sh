#!/usr/bin/env bash
# Starts BusMap on this machine: the SQL Server stand-in (stubs/SqlServer), the mail stand-in (aiosmtpd),
# the Mono FastCGI server and nginx. `./start.sh stop` stops them.
# Settings: BUSMAP_HTTP_PORT (8080), BUSMAP_FCGI_PORT (9000), BUSMAP_RUN (run/: database, logs, mail);
# the SQL and SMTP ports are read from src/Web.config. BUSMAP_NOBUILD=1 skips the build.
set -e
cd "$(dirname "$0")"
ROOT=$PWD
RUN=${BUSMAP_RUN:-$ROOT/run}
HTTP_PORT=${BUSMAP_HTTP_PORT:-8080}
FCGI_PORT=${BUSMAP_FCGI_PORT:-9000}
SQL_PORT=$(grep -o 'Data Source=127.0.0.1,[0-9]*' src/Web.config | cut -d, -f2)
SMTP_PORT=$(grep -o '<network host="127.0.0.1" port="[0-9]*"' src/Web.config | grep -o '[0-9]*"$' | tr -d '"')
mkdir -p "$RUN"

stop() {
  for p in nginx fastcgi smtp sql; do
    if [ -f "$RUN/$p.pid" ]; then
      pid=$(cat "$RUN/$p.pid"); kill "$pid" 2>/dev/null || true
      for i in $(seq 1 40); do kill -0 "$pid" 2>/dev/null || break; sleep 0.25; done
      rm -f "$RUN/$p.pid"
    fi
  done
}
wait_port() { for i in $(seq 1 ${2:-120}); do (echo > /dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.5; done; echo "port $1 did not open" >&2; return 1; }

stop
[ "${1:-}" = stop ] && exit 0

if [ "${BUSMAP_NOBUILD:-}" != 1 ]; then
  dotnet build -nologo -v q stubs/SqlServer/SqlServerStub.csproj
  dotnet build -nologo -v q src/BusMapProject.csproj
fi
mkdir -p src/temp src/fb-pics-shared "$RUN/mail/new" "$RUN/mail/cur" "$RUN/mail/tmp"

dotnet stubs/SqlServer/bin/SqlServerStub.dll "$SQL_PORT" "$RUN/busmap.db" src/App_Data/BusMap.sql > "$RUN/sql.log" 2>&1 &
echo $! > "$RUN/sql.pid"
/usr/bin/python3 -m aiosmtpd -n -l "127.0.0.1:$SMTP_PORT" -c aiosmtpd.handlers.Mailbox "$RUN/mail" > "$RUN/smtp.log" 2>&1 &
echo $! > "$RUN/smtp.pid"
wait_port "$SQL_PORT"; wait_port "$SMTP_PORT"

MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"

cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx.run.pid;
error_log $RUN/nginx.error.log;
daemon off;
events { worker_connections 256; }
http {
  access_log off;
  client_body_temp_path $RUN/nginx-body;
  fastcgi_temp_path $RUN/nginx-fastcgi;
  proxy_temp_path $RUN/nginx-proxy;
  uwsgi_temp_path $RUN/nginx-uwsgi;
  scgi_temp_path $RUN/nginx-scgi;
  client_max_body_size 20m;
  server {
    listen 127.0.0.1:$HTTP_PORT;
    root $ROOT/src;
    location /stubs/facebook/ { alias $ROOT/stubs/facebook/; }
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      fastcgi_read_timeout 900s;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
nginx -c "$RUN/nginx.conf" -p "$RUN" > "$RUN/nginx.log" 2>&1 &
echo $! > "$RUN/nginx.pid"
wait_port "$FCGI_PORT"; wait_port "$HTTP_PORT"
echo "BusMap: PC site http://127.0.0.1:$HTTP_PORT/BUS.GUI/PCWebPackage/Default.aspx"
echo "        mobile  http://127.0.0.1:$HTTP_PORT/BUS.GUI/MobileWebPackage/DefaultM.aspx"
echo "        admin   http://127.0.0.1:$HTTP_PORT/BUS.GUI/AdminPackage/LoginUI.aspx"
echo "        mail received: $RUN/mail/new/"
