#!/usr/bin/env bash
# Starts the community-site stand-in (thwack_site.py) in the background on 127.0.0.1:${THWACK_PORT:-8087}
# unless it already answers there. Its monitor folder is ${THWACK_DIR:-/tmp/thwack-site}, seeded from
# monitors/ when empty; the account is ${THWACK_USER:-demo} / ${THWACK_PASSWORD:-thwack}.
# "start.sh stop" stops the one this script started.
set -eu
here="$(cd "$(dirname "$0")" && pwd)"
port="${THWACK_PORT:-8087}"; dir="${THWACK_DIR:-/tmp/thwack-site}"
feed="http://127.0.0.1:$port/productfeeds/contentlibrary.aspx?showfolder=udpollers"
if [ "${1:-}" = stop ]; then
    [ -f "$dir/site.pid" ] && kill "$(cat "$dir/site.pid")" && rm -f "$dir/site.pid"
    exit 0
fi
python3 -c "import urllib.request,sys; urllib.request.urlopen(sys.argv[1], timeout=2)" "$feed" 2>/dev/null && exit 0
mkdir -p "$dir"
ls "$dir"/*.undp >/dev/null 2>&1 || cp "$here"/monitors/*.undp "$dir"/
nohup python3 "$here/thwack_site.py" --port "$port" --folder "$dir" \
    --user "${THWACK_USER:-demo}" --password "${THWACK_PASSWORD:-thwack}" >"$dir/site.log" 2>&1 &
echo $! >"$dir/site.pid"
for _ in $(seq 50); do
    python3 -c "import urllib.request,sys; urllib.request.urlopen(sys.argv[1], timeout=2)" "$feed" 2>/dev/null && exit 0
    sleep 0.1
done
echo "thwack stand-in did not start; see $dir/site.log" >&2; exit 1
