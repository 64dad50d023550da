#!/usr/bin/env bash
# Stand-in device for NetDevMonitor: stops the snmpd that start.sh started (by its pid file), nothing else,
# and waits until udp port 161 is free again, so that a start right after it starts a new agent.
set -euo pipefail
run=${NDM_SNMPD_RUN:-/tmp/ndm-snmpd}
if [ -s "$run/snmpd.pid" ]; then
    kill "$(cat "$run/snmpd.pid")" 2>/dev/null || true
    rm -f "$run/snmpd.pid"
    for _ in $(seq 50); do
        grep -qiE '^ *[0-9]+: (0100007F|00000000):00A1 ' /proc/net/udp || break
        sleep 0.1
    done
fi
