#!/bin/bash
# Builds the module and serves the example host on 127.0.0.1: fastcgi-mono-server4 behind nginx.
# WEBROOT (default: this folder) and PORT (default 8080) choose another web root and port, e.g. for the tests.
# The Akismet stand-in (stubs/AkismetService) listens on PORT + 15; App_Data/Host.config's AkismetServer points at it.
# The update server's stand-in serves the folder UPDATES (default: stubs/UpdateServer) on PORT + 16; UpdateServer points at it.
set -e
cd "$(dirname "$0")"
SRC=$(cd ../src && pwd)
HOST=${WEBROOT:-$PWD}
PORT=${PORT:-8080}
[ -n "$NOBUILD" ] || dotnet build ../src/NorteNor.Modules.PhotoAlbums.csproj -nologo -v q
[ -n "$NOBUILD" ] || dotnet build ../stubs/AkismetService/AkismetService.csproj -nologo -v q
AKISMET_EXE=$(cd ../stubs/AkismetService && pwd)/bin/AkismetService.exe
AKISMET_URL=http://127.0.0.1:$((PORT + 15))/
UPDATES=${UPDATES:-$(cd ../stubs/UpdateServer && pwd)}
cd "$HOST"
mkdir -p DesktopModules App_Data/Mail App_Data/nginx Portals/0
ln -sfn "$SRC" DesktopModules/NorteNor_PhotoAlbums
cat > App_Data/Host.config <<CONF
<appSettings>
  <add key="AkismetServer" value="$AKISMET_URL" />
  <add key="UpdateServer" value="http://127.0.0.1:$((PORT + 16))/Versions.xml" />
</appSettings>
CONF
cat > App_Data/nginx/nginx.conf <<CONF
user root;
worker_processes 1;
pid $HOST/App_Data/nginx/nginx.pid;
error_log $HOST/App_Data/nginx/error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_max_body_size 64m;
    client_body_temp_path $HOST/App_Data/nginx/body;
    fastcgi_temp_path $HOST/App_Data/nginx/fastcgi;
    proxy_temp_path $HOST/App_Data/nginx/proxy;
    uwsgi_temp_path $HOST/App_Data/nginx/uwsgi;
    scgi_temp_path $HOST/App_Data/nginx/scgi;
    server {
        listen 127.0.0.1:$PORT;
        root $HOST;
        location / {
            index Default.aspx;
            include /etc/nginx/fastcgi_params;
            fastcgi_param HTTP_HOST \$http_host;
            fastcgi_index Default.aspx;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$((PORT + 1));
        }
    }
}
CONF
# stop what an earlier start left running
pkill -f "nginx -c $HOST/App_Data/nginx/nginx.conf" || true
pkill -f "fastcgi-mono-server4.exe /applications=/:$HOST/ " || true
pkill -f "AkismetService.exe $AKISMET_URL" || true
pkill -f "http.server $((PORT + 16)) " || true
sleep 1
nohup mono "$AKISMET_EXE" "$AKISMET_URL" > App_Data/akismet.log 2>&1 &
nohup python3 -m http.server $((PORT + 16)) --bind 127.0.0.1 --directory "$UPDATES" > App_Data/updates.log 2>&1 &
for i in $(seq 50); do curl -sf -o /dev/null "$AKISMET_URL" && break; sleep 0.2; done
MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$HOST/" /socket=tcp:127.0.0.1:$((PORT + 1)) \
    > App_Data/fastcgi.log 2>&1 &
nginx -c "$HOST/App_Data/nginx/nginx.conf"
for i in $(seq 90); do curl -sf -o /dev/null "http://127.0.0.1:$PORT/Default.aspx" && break; sleep 1; done
echo "http://127.0.0.1:$PORT/Default.aspx"
