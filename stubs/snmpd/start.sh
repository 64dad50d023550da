#!/usr/bin/env bash
# Stand-in device for NetDevMonitor: starts Debian's snmpd on udp 127.0.0.1:161 with snmpd.conf from this
# folder, unless something already listens there. Prints "started <pid>" or "already running".
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
run=${NDM_SNMPD_RUN:-/tmp/ndm-snmpd}
if grep -qiE '^ *[0-9]+: (0100007F|00000000):00A1 ' /proc/net/udp; then
    echo "already running"
    exit 0
fi
rm -rf "$run/persist"
mkdir -p "$run/persist" "$run/nomibs"
# MIBDIRS/MIBS keep the agent from looking for MIB files (numeric OIDs only); a fresh persistent dir = clean agent.
MIBDIRS="$run/nomibs" MIBS= SNMP_PERSISTENT_DIR="$run/persist" \
    snmpd -Lf "$run/snmpd.log" -C -c "$here/snmpd.conf" -p "$run/snmpd.pid" udp:127.0.0.1:161
for _ in $(seq 50); do
    [ -s "$run/snmpd.pid" ] && break
    sleep 0.1
done
echo "started $(cat "$run/snmpd.pid")"
