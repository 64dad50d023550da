#!/usr/bin/env bash
# Stand-in device for 003 NetDevMonitor: stops the snmpd that start.sh started (by its pid file), nothing else.
set -euo pipefail
run=${NDM_SNMPD_RUN:-/tmp/ndm-snmpd}
if [ -s "$run/snmpd.pid" ]; then
    kill "$(cat "$run/snmpd.pid")" 2>/dev/null || true
    rm -f "$run/snmpd.pid"
fi
