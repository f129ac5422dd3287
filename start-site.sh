#!/usr/bin/env bash
# Serves the site at http://localhost:8080/MainPage.aspx: Mono's fastcgi-mono-server4 behind nginx.
# Build it first (see README.md). Ctrl+C or a TERM stops both servers.
site=$(cd "$(dirname "$0")/src/CIT216_Final_Project/CIT216_Final_Project" && pwd)
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    server {
        listen 8080;
        root $site;
        location / {
            fastcgi_pass 127.0.0.1:9000;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
cd "$site"
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9000 &
fastcgi=$!
nginx -c "$run/nginx.conf" &
web=$!
trap 'kill $fastcgi $web; rm -rf "$run"' EXIT
trap exit INT TERM
wait
