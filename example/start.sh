#!/usr/bin/env bash
# Starts the example site: installs what it needs where missing, builds QuaviTix into example/bin,
# prepares a fresh wiki database and serves the site on http://127.0.0.1:$PORT/wiki/ through
# fastcgi-mono-server4 behind nginx, until it is stopped (Ctrl+C); then it stops what it started.
set -euo pipefail
cd "$(dirname "$0")/.."
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9001}

scripts/install-packages.sh mono-complete mono-fastcgi-server4 nginx-light postgresql
[ -f example/node_modules/ckeditor4/ckeditor.js ] ||
    npm install --prefix example --no-save --no-package-lock --no-audit --no-fund ckeditor4@4.22.1
dotnet build src/QuaviTix.csproj -c Release -o example/bin
scripts/setup-database.sh

run=$(mktemp -d)
chmod 755 "$run"
mkdir -m 777 "$run/body" "$run/fastcgi"   # nginx's workers may run as another user
cat > "$run/nginx.conf" <<NGINX
daemon off; pid $run/nginx.pid; error_log $run/error.log; events {}
http {
    access_log off;
    client_body_temp_path $run/body; fastcgi_temp_path $run/fastcgi;
    server {
        listen 127.0.0.1:$PORT;
        location / {
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
NGINX

fastcgi-mono-server4 /applications=/:"$PWD/example" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" &
fastcgi=$!
nginx -e "$run/error.log" -c "$run/nginx.conf" &
server=$!
trap 'kill $server $fastcgi 2>/dev/null; wait; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
echo "QuaviTix example site: http://127.0.0.1:$PORT/wiki/"
wait
