#!/usr/bin/env bash
# ./run.sh test: installs what is missing, builds, and runs the tests.
# ./run.sh start: the same set-up, then serves the site at http://127.0.0.1:8080/ until Ctrl-C.
set -eu
cd "$(dirname "$0")"
here=$(pwd)
work=$here/.run
site=$here/Calnevel.WebUI
pids=""
trap 'kill $pids 2>/dev/null || true' EXIT
trap 'exit 130' INT TERM

setup() {
    if ! command -v mono >/dev/null || ! command -v fastcgi-mono-server4 >/dev/null || ! command -v nginx >/dev/null \
        || [ ! -d /usr/lib/mono/gac/Microsoft.Web.Infrastructure ]; then
        apt-get update
        apt-get install -y mono-complete mono-fastcgi-server4 nginx-light libmono-microsoft-web-infrastructure1.0-cil
    fi
    service postgresql start
    su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname = 'calnevel'\"" | grep -q 1 \
        || su postgres -c "psql -c \"CREATE ROLE calnevel LOGIN PASSWORD 'calnevel' CREATEDB\""
    dotnet build Calnevel.slnx
}

# Runs nginx in the background with the licence stand-in and the given server blocks.
nginx_up() {
    mkdir -p "$work"
    cat > "$work/nginx.conf" <<CONF
daemon off;
user root;
pid $work/nginx.pid;
error_log $work/nginx.log;
events {}
http {
    access_log off;
    client_body_temp_path $work/body;
    fastcgi_temp_path $work/fastcgi;
    proxy_temp_path $work/proxy;
    uwsgi_temp_path $work/uwsgi;
    scgi_temp_path $work/scgi;
    include $here/stubs/license-server.conf;
    $1
}
CONF
    nginx -c "$work/nginx.conf" &
    pids="$pids $!"
}

case "${1:-}" in
    test)
        setup
        nginx_up ""
        dotnet test tests/Calnevel.Tests.csproj --no-build
        ;;
    start)
        setup
        nginx_up "server { listen 127.0.0.1:8080; root $site; client_max_body_size 20m;
        location / { fastcgi_pass 127.0.0.1:9000; include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO \"\";
        fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; } }"
        fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9000 &
        pids="$pids $!"
        echo "Calnevel: http://127.0.0.1:8080/ (Ctrl-C to stop)"
        wait
        ;;
    *)
        echo "usage: ./run.sh test|start" >&2
        exit 2
        ;;
esac
